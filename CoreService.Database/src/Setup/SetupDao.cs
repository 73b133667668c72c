/*
 * Data access for the NewSetup key tree. Each row points to its parent by id, so lookups query by
 * parent id and name or by parent id alone.
 */
using System.Collections.Generic;
using System.Linq;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace CoreService.Database.Setup
{
    public class SetupDao : HibernateDaoSupport, ISetupDao
    {
        public SetupDao(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }

        public SetupKeyEntity Get(ulong parentId, string name)
        {
            // Returns null when no row matches; NHibernate's SingleOrDefault throws if several
            // rows share the same parent and name.
            return HibernateTemplate
                .Execute(
                    session => session
                        .QueryOver<SetupKeyEntity>()
                        .Where(k => k.ParentId == parentId && k.Name == name)
                        .SingleOrDefault());
        }

        public IEnumerable<SetupKeyEntity> GetChildren(ulong parentId)
        {
            return HibernateTemplate
                .Execute(
                    session => session
                        .QueryOver<SetupKeyEntity>()
                        .Where(k => k.ParentId == parentId)
                        .List());
        }

        public void SaveOrUpdate(SetupKeyEntity entity)
        {
            // NHibernate inserts or updates depending on whether the entity is transient; new rows
            // get ids from the autoinc sequence set in SetupKeyMapping.
            HibernateTemplate.SaveOrUpdate(entity);
        }
    }
}
