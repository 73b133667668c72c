/*
 * Reflection helpers that check attribute data and interface membership by comparing
 * assembly-qualified names instead of Type identity, so types from a separate load of the same
 * assembly still match. Attributes are read as CustomAttributeData, which yields constructor and
 * named argument values without creating attribute instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CoreService.Bootstrap.Contract.Plugins
{
    static class TypeExtensions
    {
        internal static IEnumerable<T> GetAttributesValue<T>(this Type type, Type attributeType)
        {
            // Takes the first constructor argument of each matching attribute, and First throws
            // for an attribute applied with no constructor arguments.
            return GetCustomAttributeData(type, attributeType).Select(attr => attr.ConstructorArguments.First().Value).Cast<T>();
        }

        internal static IEnumerable<T> GetAttributesNamedValue<T>(this Type type, Type attributeType, string fieldName)
        {
            return GetCustomAttributeData(type, attributeType)
                .SelectMany(attr => attr.NamedArguments)
                .Where(arg => arg.MemberInfo.Name == fieldName)
                .Select(arg => arg.TypedValue.Value).Cast<T>();
        }

        internal static bool Implements<TInterface>(this Type type)
        {
            // Non-class types such as interfaces and structs return false; for classes,
            // GetInterfaces also includes interfaces inherited from base types.
            if (type.IsClass)
            {
                string interfaceName = typeof (TInterface).AssemblyQualifiedName;
                return type.GetInterfaces().Any(t => t.AssemblyQualifiedName == interfaceName);
            }
            return false;
        }

        internal static bool ConcreteImplements<TInterface>(this Type type)
        {
            return Implements<TInterface>(type) && !type.IsAbstract;
        }

        static IEnumerable<CustomAttributeData> GetCustomAttributeData(this Type type, Type attributeType)
        {
            string attributeName = attributeType.AssemblyQualifiedName;

            return CustomAttributeData
                .GetCustomAttributes(type)
                .Where(attr => attr.Constructor.DeclaringType.AssemblyQualifiedName == attributeName);
        }
    }
}
