/*
 * Marker attribute for methods; carries no data, allowed once per method.
 */
namespace Midetia.Server.AccessRights
{
    using System;

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class AllowAnonymousAccessAttribute : Attribute
    {
    }
}
