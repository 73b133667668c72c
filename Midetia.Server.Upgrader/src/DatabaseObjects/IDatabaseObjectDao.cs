using System.Collections.Generic;

namespace Midetia.Server.Upgrader.DatabaseObjects
{
    /// <summary>
    /// Dao interface for database object information.
    /// </summary>
    public interface IDatabaseObjectDao
    {
        /// <summary>
        /// Gets all <see cref="DatabaseObject"/> with given name.
        /// </summary>
        /// <param name="databaseObjectName">Database object name.</param>
        /// <returns>List of all <see cref="DatabaseObject"/> with given <paramref name="databaseObjectName"/>.</returns>
        IList<DatabaseObject> GetByName(string databaseObjectName);

        /// <summary>
        /// Saves deatil of executed <paramref name="databaseObject"/> in database.
        /// </summary>
        /// <param name="databaseObject">Executed database object.</param>
        void Save(DatabaseObject databaseObject);
    }
}
