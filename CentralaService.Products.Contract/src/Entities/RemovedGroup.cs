/*
 * Database entity recording a removed group's hierarchy index and modification time, returned by
 * IRemovedGroupDao.
 */
using Midetia.Server.Database;
using System;

namespace CentralaService.Products.Contract.Entities
{
    public class RemovedGroup : DatabaseEntity
    {
        public virtual string HierarchyIndex { get; set; }
        public virtual DateTime ModificationTime { get; set; }
    }
}
