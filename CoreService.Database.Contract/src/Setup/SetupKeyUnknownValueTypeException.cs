namespace CoreService.Database.Contract.Setup
{
    using System;

    /// <summary>
    /// Raised for a key whose value type is not recognised; only the key path appears in the
    /// message.
    /// </summary>
    public class SetupKeyUnknownValueTypeException : Exception
    {
        /// <summary>Initializes a new instance of the <see cref="SetupKeyUnknownValueTypeException" /> class.</summary>
        public SetupKeyUnknownValueTypeException(ISetupKey key)
            : base($"Unknown value type {key.GetPathString()}")
        {
        }
    }
}
