using System;
using System.Collections.Generic;
using CoreService.Database.Contract.Setup;

namespace CoreService.Database.Setup
{
    /// <summary>
    /// The cache factory returns null for a key that is not stored.
    /// </summary>
    public interface ISetupCache
    {
        SetupKeyValueOnly GetOrAddValue(ISetupKey key, Func<SetupKeyValueOnly> factory);

        void AddValue(ISetupKey key, SetupKeyValueOnly value);
    }

    /// <summary>
    /// Children are looked up by parent id and name; top-level keys have parent id 0.
    /// </summary>
    public interface ISetupDao
    {
        SetupKeyEntity Get(ulong parentId, string name);

        IEnumerable<SetupKeyEntity> GetChildren(ulong parentId);

        void SaveOrUpdate(SetupKeyEntity entity);
    }

    /// <summary>
    /// The service combines the general and database setup contracts; both declare GetRoot, and
    /// the service's one public GetRoot implements both.
    /// </summary>
    public interface ISetupService : ISetup, IAdditionalDatabaseSetup
    {
        bool Exists(ISetupKey key);

        IEnumerable<ISetupKey> GetChildren(ISetupKey key);

        T GetValue<T>(ISetupKey key);

        bool HasValue(ISetupKey key);

        void SaveKey(ISetupKey key);

        /// <summary>
        /// Only bool, numeric and string values are accepted.
        /// </summary>
        void SaveKey<T>(ISetupKey key, T value);
    }
}
