/*
 * In-memory cache of setup values keyed by a key's backslash path string. One lock serializes all
 * access, and SetupModule registers it as a single shared instance.
 */
using System;
using System.Collections.Generic;
using CoreService.Database.Contract.Setup;
using CoreService.Utils.Contract;
using log4net;

namespace CoreService.Database.Setup
{
    public class SetupCache : ISetupCache
    {
        private static readonly ILog Logger = CoreLogManager.GetLogger(typeof(SetupCache));

        /// <summary>
        /// Keys are path strings, so two ISetupKey handles with the same path share one entry.
        /// </summary>
        private readonly Dictionary<string, SetupKeyValueOnly> _cache
            = new Dictionary<string, SetupKeyValueOnly>();

        private readonly object _lock = new object();

        public SetupCache()
        {
            Logger.DebugFormat("Constructed new instance of {0}", typeof(SetupCache));
        }

        public SetupKeyValueOnly GetOrAddValue(ISetupKey key, Func<SetupKeyValueOnly> factory)
        {
            lock (_lock)
            {
                var keyPath = key.GetPathString();
                if (_cache.ContainsKey(keyPath)) return _cache[keyPath];
                // The factory runs inside the lock, so callers for any key wait while it runs, and
                // it runs at most once per path. If it throws, nothing is cached.
                var value = factory();
                _cache.Add(keyPath, value);
                return value;
            }
        }

        public void AddValue(ISetupKey key, SetupKeyValueOnly value)
        {
            lock (_lock)
            {    
                // Overwrites an existing entry instead of throwing on a duplicate path.
                _cache[key.GetPathString()] = value; 
            }
        }
    }
}
