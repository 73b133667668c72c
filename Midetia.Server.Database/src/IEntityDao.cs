/*
 * Returns a string description for an entity given its type and unsigned identifier.
 */
using System;

namespace Midetia.Server.Database
{
    public interface IEntityDao
    {
        string GetDescription(Type entityType, ulong entityId);
    }
}
