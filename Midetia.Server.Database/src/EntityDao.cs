using System;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace Midetia.Server.Database
{
    /// <summary>
    /// The same as an HibernateTemplate, but can be used for dependency injection
    /// in the cases where passing around a generic type as a template parameter
    /// becomes impractical.
    /// </summary>
    public class EntityDao : HibernateDaoSupport, IEntityDao
    {
        /// <summary>
        /// Construct the DAO.
        /// </summary>
        /// <param name="hibernateTemplate">
        /// The underlying HibernateTemplate instance to defer operations to.
        /// </param>
        public EntityDao(HibernateTemplate hibernateTemplate)
        {
            // All operations defer to this template and the session factory behind it.
            HibernateTemplate = hibernateTemplate;
        }

        /// <summary>
        /// Load an entity just to get its description (using the <see cref="IDescriptable"/> interface)
        /// </summary>
        /// <param name="entityType">The Type of the entity to load</param>
        /// <param name="entityId">The unique id of the entity in the database</param>
        /// <returns>The description of the entity</returns>
        public String GetDescription(Type entityType, UInt64 entityId)
        {
            // Checked before loading, so a wrong type fails without a database round trip.
            if (!typeof(IDescriptable).IsAssignableFrom(entityType))
                throw new Exception(String.Format("Entity type ('{0}') does not implement IDescriptable", entityType));

            // The id is boxed as object for session.Get, which returns null for a missing row
            // instead of throwing; that case is handled below.
            var entity = (IDescriptable)HibernateTemplate.Execute(session => session.Get(entityType, entityId));
            if (entity == null)
                throw new Exception(String.Format("Entity ('{0}') with id={1} does not exist", entityType, entityId));
            return entity.GetDescription();
        }
    }
}
