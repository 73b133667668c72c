/*
 * Lightweight handle to one node of the hierarchical setup tree, defined by its parent handle and
 * name. It holds no data and forwards every read and write to ISetupService. Navigation only
 * builds new handles in memory, while SetKey, SetVal and Set persist through the service. The root
 * is the handle with a null parent, and a key's path is the chain of names below it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ardalis.GuardClauses;
using CoreService.Database.Contract.Setup;

namespace CoreService.Database.Setup
{
    internal class SetupKey : ISetupKey
    {
        private readonly ISetupService _setupService;
        private readonly ISetupKey _parentKey;
        private readonly string _keyName;

        internal SetupKey(ISetupService setupService, ISetupKey parentKey, string keyName)
        {
            _setupService = setupService;
            _parentKey = parentKey;
            _keyName = keyName;
        }

        #region Reading methods

        public ISetupKey this[string subKeyName]
        {
            get { return GetKey(subKeyName); }
        }

        /// <summary>
        /// Builds one handle per name without touching storage, so the result may not exist.
        /// Example: GetKey("a", "b") on the root yields the key with path \a\b.
        /// </summary>
        public ISetupKey GetKey(params string[] subKeyChain)
        {
            Guard.Against.NullOrEmpty(subKeyChain, nameof(subKeyChain));
            ISetupKey currentKey = this;
            return subKeyChain.Aggregate(
                currentKey,
                (current, subKeyName) => new SetupKey(_setupService, current, subKeyName));
        }

        public T GetVal<T>()
        {
            return _setupService.GetValue<T>(this);
        }

        public ISetupKey GetParent()
        {
            return _parentKey;
        }

        public IList<ISetupKey> GetChildren()
        {
            return _setupService
                .GetChildren(this).ToList();
        }

        public bool Exists()
        {
            return _setupService.Exists(this);
        }

        /// <summary>
        /// Unlike GetKey, each intermediate level is checked for existence, and the check stops at
        /// the first missing one.
        /// </summary>
        public bool HasKey(params string[] subKeyChain)
        {
            Guard.Against.NullOrEmpty(subKeyChain, nameof(subKeyChain));
            var key = (this as ISetupKey);
            foreach (var keyName in subKeyChain)
            {
                key = key.GetKey(keyName);
                if (!_setupService.Exists(key)) return false;
            }

            return true;
        }

        public bool HasVal()
        {
            return _setupService.HasValue(this);
        }

        #endregion

        #region Writing methods.

        /// <summary>
        /// Saves each level in order, so SetKey("a", "b") saves \a and then \a\b, returning the
        /// deepest key.
        /// </summary>
        public ISetupKey SetKey(params string[] subKeyChain)
        {
            Guard.Against.NullOrEmpty(subKeyChain, nameof(subKeyChain));

            ISetupKey currentKey = this;
            return subKeyChain.Aggregate(
                currentKey,
                (current, subKeyName) =>
                {
                    var key = current[subKeyName];
                    _setupService.SaveKey(key);
                    return key;
                });
        }

        public ISetupKey SetVal<T>(T subKeyValue)
        {
            _setupService.SaveKey(this, subKeyValue);
            return this;
        }

        /// <summary>
        /// Returns this parent key, not the child, so further calls chain on the same parent.
        /// </summary>
        public ISetupKey Set<T>(string subKeyName, T subKeyValue)
        {
            Guard.Against.NullOrWhiteSpace(subKeyName, nameof(subKeyName));
            _setupService.SaveKey(GetKey(subKeyName), subKeyValue);
            return this;
        }

        public string GetName()
        {
            return _keyName;
        }

        public IList<string> GetPath()
        {
            var result = new List<string>();
            // Walks up to the key with no parent, whose own name is left out; the root therefore
            // has an empty path.
            for (var key = this as ISetupKey; (key.GetParent()) != null; key = key.GetParent())
            {
                result.Add(key.GetName());
            }

            result.Reverse();
            return result;
        }

        public string GetPathString()
        {
            // Example: names a and b under the root give \a\b; the root itself gives a lone
            // backslash.
            return @"\" + string.Join(@"\", GetPath());
        }

        #endregion

        #region IEnumerable

        /// <summary>
        /// Each enumeration calls the service again through GetChildren.
        /// </summary>
        public IEnumerator<ISetupKey> GetEnumerator()
        {
            return GetChildren().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
