/*
 * Rewrites SQL script text by replacing placeholder tokens with the configured bookkeeping table
 * names, their upper-case forms, and an optional index tablespace clause. UpgradeTableNames is an
 * immutable pair of names that the container shares with both this setter and the structure
 * validator.
 */
using System;
using Midetia.Server.Database.Config;

namespace Midetia.Server.Upgrader.DbMaintenance
{
    internal class SqlUpgradeTableNameSetter
    {
        private const string UpgradeInfoPlaceholder = "$upgrade_info$";
        private const string UppercaseUpgradeInfoPlaceholder = "$upgrade_info_uppercase$";
        private const string DatabaseObjectPlaceholder = "$database_object$";
        private const string UppercaseDatabaseObjectPlaceholder = "$database_object_uppercase$";
        private const string IndexTablespacePlaceholder = "$index_tablespace$";

        private readonly UpgradeTableNames upgradeTableNames;
        private readonly IDatabaseIndexTablespaceProvider databaseIndexTablespaceProvider;

        /// <summary>
        /// The tablespace provider is optional. When it is absent, the tablespace placeholder
        /// becomes empty.
        /// </summary>
        public SqlUpgradeTableNameSetter(
            UpgradeTableNames upgradeTableNames, 
            IDatabaseIndexTablespaceProvider databaseIndexTablespaceProvider = null)
        {
            this.upgradeTableNames = upgradeTableNames;
            this.databaseIndexTablespaceProvider = databaseIndexTablespaceProvider;
        }

        /// <summary>
        /// Plain text replacements applied in sequence. The lower-case tokens cannot match inside
        /// the upper-case ones, because "$upgrade_info$" is not a substring of
        /// "$upgrade_info_uppercase$". For example, a name upgrade_info_tbl turns
        /// "$upgrade_info_uppercase$" into UPGRADE_INFO_TBL. A null table name makes ToUpper throw
        /// NullReferenceException.
        /// </summary>
        public string SetNames(string resourceSql)
        {
            return resourceSql
                .Replace(UpgradeInfoPlaceholder, upgradeTableNames.UpgradeInfo)
                .Replace(UppercaseUpgradeInfoPlaceholder, upgradeTableNames.UpgradeInfo.ToUpper())
                .Replace(DatabaseObjectPlaceholder, upgradeTableNames.DatabaseObject)
                .Replace(UppercaseDatabaseObjectPlaceholder, upgradeTableNames.DatabaseObject.ToUpper())
                .Replace(IndexTablespacePlaceholder, GetIndexTablespaceClause());
        }

        /// <summary>
        /// Returns an empty string when there is no provider or the provider reports a null or
        /// empty name. Otherwise, for a name IDX, it returns "using index tablespace IDX". The
        /// provider is asked for the name twice.
        /// </summary>
        private string GetIndexTablespaceClause()
        {
            if (databaseIndexTablespaceProvider == null || 
                string.IsNullOrEmpty(databaseIndexTablespaceProvider.GetIndexTablespaceName()))
            {
                return string.Empty;
            }

            return string.Format("using index tablespace {0}", databaseIndexTablespaceProvider.GetIndexTablespaceName());
        }
    }

    /// <summary>
    /// Immutable pair of table names, fixed at construction.
    /// </summary>
    internal class UpgradeTableNames
    {
        public UpgradeTableNames(string upgradeInfo, string databaseObject)
        {
            UpgradeInfo = upgradeInfo;
            DatabaseObject = databaseObject;
        }

        public string UpgradeInfo { get; private set; }

        public string DatabaseObject { get; private set; }
    }
}
