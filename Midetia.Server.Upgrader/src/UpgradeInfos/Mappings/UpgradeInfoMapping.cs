/*
 * Maps UpgradeInfo to a table whose name can be changed for the whole process before the mapping
 * is built.
 */
using System;
using Midetia.Server.Database;
using Midetia.Server.Database.UserTypes;
using Midetia.Server.Upgrader.Contract;

namespace Midetia.Server.Upgrader.UpgradeInfos.Mappings
{
    public sealed class UpgradeInfoMapping : EntityMap<UpgradeInfo>
    {
        internal static readonly string DefaultTableName = "upgrade_info";
        /// <summary>
        /// The constructor reads this once, so SetTableName must run before a mapping instance is
        /// created; later calls affect only instances created afterwards.
        /// </summary>
        private static string table = DefaultTableName;

        internal static void SetTableName(string tableName)
        {
            table = tableName;
        }

        public UpgradeInfoMapping()
        {
            Table(table);
            Map(ui => ui.UpgradeNumber, "upgrade_number")
                .CustomType(typeof(UIntUserType));
            Map(ui => ui.Version, "version")
                .CustomType(typeof(UIntUserType));
            Map(ui => ui.ForceNewVersion, "force_new_version");
            Map(ui => ui.ComponentName, "component_name");
        }
    }
}
