using System;
using System.Collections.Generic;

namespace CoreService.Database.Setup
{
    /// <summary>
    /// The cache factory returns null for a key that is not stored.
    /// </summary>
    public interface ISetupCache
    {
        SetupKeyValueOnly GetOrAddValue(CoreService.Database.Contract.Setup.ISetupKey key, Func<SetupKeyValueOnly> factory);

        void AddValue(CoreService.Database.Contract.Setup.ISetupKey key, SetupKeyValueOnly value);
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
    /// The service combines the general and database setup contracts; callers cast ISetup to
    /// IAdditionalDatabaseSetup to reach GetRoot.
    /// </summary>
    public interface ISetupService : CoreService.Database.Contract.Setup.ISetup, CoreService.Database.Contract.Setup.IAdditionalDatabaseSetup
    {
        bool Exists(CoreService.Database.Contract.Setup.ISetupKey key);

        IEnumerable<CoreService.Database.Contract.Setup.ISetupKey> GetChildren(CoreService.Database.Contract.Setup.ISetupKey key);

        T GetValue<T>(CoreService.Database.Contract.Setup.ISetupKey key);

        bool HasValue(CoreService.Database.Contract.Setup.ISetupKey key);

        void SaveKey(CoreService.Database.Contract.Setup.ISetupKey key);

        /// <summary>
        /// Only bool, numeric and string values are accepted.
        /// </summary>
        void SaveKey<T>(CoreService.Database.Contract.Setup.ISetupKey key, T value);
    }
}
