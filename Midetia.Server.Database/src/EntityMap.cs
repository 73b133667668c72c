/*
 * Base FluentNHibernate map that maps each entity's Id as a natively generated key stored through
 * ULongUserType.
 */
using System;
using System.Linq.Expressions;
using FluentNHibernate.Mapping;
using Midetia.Server.Database.UserTypes;

namespace Midetia.Server.Database
{
    public abstract class EntityMap<T> : ClassMap<T> where T : IDatabaseEntity
    {
        protected EntityMap()
        {
            // Builds the equivalent of entity => (object)((IDatabaseEntity)entity).Id. The getter
            // comes from the interface, and the id is boxed to fit Func<T, object>.
            var param = Expression.Parameter(typeof(T), "entity");
            var expression =
                Expression.Lambda<Func<T, object>>(
                    Expression.Convert(Expression.Property(Expression.Convert(param, typeof(IDatabaseEntity)),                                                          typeof(IDatabaseEntity).GetMethod("get_Id")),
                    typeof(object)),
                    param);

            Id(expression).GeneratedBy.Native().CustomType<ULongUserType>();
        }
    }
}
