using System;
using System.Collections.Generic;

namespace Midetia.Server.Database.Mappings
{
    /// <summary>
    /// Provides NHibernate mappings.
    /// </summary>
    public interface IMappingsProvider
    {
        /// <summary>
        /// Gets NHibernate mapping types.
        /// </summary>
        /// <returns>Collection of mapping types.</returns>
        IEnumerable<Type> GetMappings();
    }
}
