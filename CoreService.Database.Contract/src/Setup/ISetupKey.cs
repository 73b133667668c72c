namespace CoreService.Database.Contract.Setup
{
    using System.Collections.Generic;

    /// <summary>
    /// A node in the configuration tree. A node may have a value, children, or both. GetKey and the
    /// indexer never return null and look nothing up, so a chain past a missing key still gives a
    /// key; Exists checks it, and HasKey checks a chain. GetVal throws when the key holds
    /// no value, so call HasVal first when a value is optional. SetKey leaves an existing key
    /// untouched and returns it. SetVal and Set return the key they are called on. Numbers are
    /// written in pl-PL format, with ',' as the decimal point. GetPath is the form to
    /// use for recreating a key; GetPathString is only for messages, such as those in the setup
    /// exceptions.
    /// </summary>
    public interface ISetupKey : IEnumerable<ISetupKey>
    {
        /// <summary>
        /// <para>Accesses immediate sub-key.</para>
        /// <para>This is a shorthand method for GetKey(&lt;subKeyName&gt;).</para>
        /// </summary>
        /// <param name="subKeyName">Name of a key, which nested-key needs to be accessed.</param>
        /// <returns>A nested-key.</returns>
        ISetupKey this[string subKeyName] { get; }

        /// <summary>
        /// <para>Accesses nested child key directly i.e. immediate child of me if a single name is passed, otherwise returns sub-keys of child keys.</para>
        /// <para>Eg. <c>GetKey("a")</c>: returns immediate child key with TYPE/NAME = "KEY/a"</para>
        /// <para>Eg. <c>GetKey("a", "b", "c")</c>: returns immediate child key with TYPE = "KEY" and NAME = "a", then one sub-key with TYPE = "KEY" and NAME = "b", then one sub-key with TYPE = "KEY" and NAME = "c"</para>
        /// </summary>
        /// <param name="subKeyChain">List of consecutive keys, which - when chained - are directing to required sub-key. May not be null nor empty.</param>
        /// <returns>The <see cref="ISetupKey"/> at the end of the chain, whether or not it exists; never null.</returns>
        /// <exception cref="System.ArgumentException">Whenever subKeyChain is empty or null.</exception>
        ISetupKey GetKey(params string[] subKeyChain);

        /// <summary>
        /// Gets value of the key. Throws exception if no value is specified on this key path.
        /// </summary>
        /// <returns>Parsed value.</returns>
        /// <seealso cref="ISetupKeyValueProcessor.ProcessKeyValue(string)"/>
        /// <typeparam name="T">Type of the value it needs to retrieve.</typeparam>
        T GetVal<T>();

        /// <summary>
        /// Get immediate parent key.
        /// </summary>
        /// <returns>Immediate parent key.</returns>
        ISetupKey GetParent();

        /// <summary>
        /// Immediate children nodes.
        /// </summary>
        /// <returns>List of immediate child <see cref="ISetupKey"/> instances.</returns>
        IList<ISetupKey> GetChildren();

        /// <summary>
        /// The name of configuration key.
        /// </summary>
        /// <returns>Key name.</returns>
        string GetName();

        /// <summary>
        /// Configuration key path. Can be used to properly recreate the key.
        /// </summary>
        /// <returns>0 to many <see cref="System.String"/> path elements.</returns>
        IList<string> GetPath();

        /// <summary>
        /// Configuration key path in a more illustrative format. Not inteded to recreate the key programmitacally.
        /// </summary>
        /// <returns>Key path formatted in a human-friendly manner.</returns>
        string GetPathString();

        /// <summary>
        /// Checks if current key has been instantiated i.e. there is a key within current when passing sub-key name.
        /// </summary>
        /// <returns><c>true</c> if key exists; otherwise - <c>false</c>.</returns>
        bool Exists();

        /// <summary>
        /// Checks if there is a sub-key present matching specified key-chain.
        /// </summary>
        /// <param name="subKeyChain">Sub-key chain details in a string array format.</param>
        /// <returns><c>true</c> if sub-key chain exists; otherwise - <c>false</c></returns>
        bool HasKey(params string[] subKeyChain);

        /// <summary>
        /// Check if current key has a value.
        /// </summary>
        /// <returns><c>true</c> if current has a value; otherwise - <c>false</c>.</returns>
        bool HasVal();

        /// <summary>
        /// Sets a sub-key. Does nothing if such key already exists.
        /// </summary>
        /// <param name="subKeyChain">Names of the consecutive sub-keys.</param>
        /// <returns>Sub-key with the specified name.</returns>
        ISetupKey SetKey(params string[] subKeyChain);

        /// <summary>
        /// <para>Sets the value of this key, creating the key if it is missing (its parent must exist). A null value is stored as empty text; a value type other than bool, number or string throws before anything is written.</para>
        /// <para>Note for numbers - the value is written in pl-PL format, with ',' as the decimal point.</para>
        /// </summary>
        /// <typeparam name="T">Type of the key value.</typeparam>
        /// <param name="subKeyValue">Value of the sub key.</param>
        /// <returns>This key; never null.</returns>
        ISetupKey SetVal<T>(T subKeyValue);

        /// <summary>
        /// Accesses current key (with SetVal), or sub-key (with SetKey) recursively, and tries to set its value.
        /// </summary>
        /// <typeparam name="T">Type of the key's value</typeparam>
        /// <param name="subKeyName">Name of the sub key to change</param>
        /// <param name="subKeyValue">Value of the sub key to set</param>
        /// <returns>This key (not the sub-key); never null.</returns>
        ISetupKey Set<T>(string subKeyName, T subKeyValue);
    }
}
