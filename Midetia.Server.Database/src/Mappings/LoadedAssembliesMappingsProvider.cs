/*
 * Finds Fluent NHibernate mapping types by reflection. LoadedAssembliesMappingsProvider scans the
 * assemblies already loaded in the current AppDomain and filters them with chained regex include
 * and exclude patterns on each assembly's full name. FilteredMappingsProvider scans the one
 * assembly that contains a type argument and filters its types with a predicate. Both pass
 * exported types through MappingTypeVerifier, which keeps concrete, non-generic types implementing
 * a Fluent NHibernate mapping interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using FluentNHibernate;
using FluentNHibernate.Mapping;
using FluentNHibernate.Mapping.Providers;

namespace Midetia.Server.Database.Mappings
{
    public class LoadedAssembliesMappingsProvider : IMappingsProvider
    {
        private readonly IList<string> matchPatterns;
        private readonly IList<string> ignorePatterns;

        public LoadedAssembliesMappingsProvider()
        {
            matchPatterns = new List<string>();
            ignorePatterns = new List<string>();
        }

        /// <summary>
        /// The list of loaded assemblies is taken when this runs, but filtering is deferred.
        /// Patterns added before the result is enumerated therefore still apply, and assemblies
        /// loaded later are missed.
        /// </summary>
        public IEnumerable<Type> GetMappings()
        {
            var assemblies = GetAssembliesWithMappings();

            return assemblies
                .SelectMany(a => a.GetExportedTypes())
                .Where(MappingTypeVerifier.IsMappingType);
        }

        /// <summary>
        /// Returns this so calls chain, e.g. new
        /// LoadedAssembliesMappingsProvider().Match("^App").Ignore("Tests").
        /// </summary>
        public LoadedAssembliesMappingsProvider Match(string assemblyNameRegexPattern)
        {
            matchPatterns.Add(assemblyNameRegexPattern);
            return this;
        }

        public LoadedAssembliesMappingsProvider Ignore(string assemblyNameRegexPattern)
        {
            ignorePatterns.Add(assemblyNameRegexPattern);
            return this;
        }

        private IEnumerable<Assembly> GetAssembliesWithMappings()
        {
            // Fluent NHibernate's own assembly is skipped, and dynamic assemblies are skipped
            // because GetExportedTypes throws NotSupportedException for them.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies()
                .Where(ass => ass != typeof(IMappingProvider).Assembly)
                .Where(ass => !ass.IsDynamic)
                .Where(ass => IsMatchedAssembly(ass.FullName));
            return assemblies;
        }

        private bool IsMatchedAssembly(string assemblyName)
        {
            // With no match patterns every assembly is included. Exclusion is checked afterwards,
            // so an ignore pattern wins over a match. Example: match "^App" and ignore "Tests"
            // keeps "App.Core, Version=..." and drops "App.Tests, Version=...".
            bool isIncluded = matchPatterns.Count==0 || IsMatchedByAny(assemblyName, matchPatterns);
            if (!isIncluded)
            {
                return false;
            }
            bool isExcluded = IsMatchedByAny(assemblyName, ignorePatterns);
            return !isExcluded;
        }

        private static bool IsMatchedByAny(string input, IEnumerable<string> patterns)
        {
            // Patterns are unanchored, so they can hit anywhere in the full name, including the
            // version and culture parts. A new Regex is built per pattern per assembly, and an
            // invalid pattern throws only at enumeration.
            return patterns.Select(p => new Regex(p)).Any(r => r.IsMatch(input));
        }
       

    }

    public class FilteredMappingsProvider : IMappingsProvider
    {
        private readonly Assembly assembly;
        private readonly Func<Type, bool> predicate;

        public static IMappingsProvider Match<TAssemblyType>(Func<Type,bool> predicate)
        {
            return new FilteredMappingsProvider(typeof (TAssemblyType).Assembly, predicate);
        }

        public static IMappingsProvider MatchTypeNamespace<TAssemblyType>()
        {
            Type type = typeof(TAssemblyType);
            if (type.Namespace == null)
            {
                string msg = string.Format("Type {0} does not belong to any namespace",type);
                throw new ArgumentException(msg);
            }
            // StartsWith on the full name also accepts sibling namespaces sharing the prefix, e.g.
            // namespace App.Map also matches types in App.Mappings.
            return new FilteredMappingsProvider(type.Assembly, t => t.FullName.StartsWith(type.Namespace));
        }

        public static IMappingsProvider MatchNamespace<TAssemblyType>(string text)
        {
            // Contains matches the text anywhere in the full type name, including the type's own
            // name.
            return new FilteredMappingsProvider(typeof(TAssemblyType).Assembly, t => t.FullName.Contains(text));
        }

        public IEnumerable<Type> GetMappings()
        {
            return assembly.GetExportedTypes()
                .Where(MappingTypeVerifier.IsMappingType)
                .Where(t => predicate(t));
        }

        private FilteredMappingsProvider(Assembly assembly, Func<Type, bool> predicate)
        {
            this.assembly = assembly;
            this.predicate = predicate;
        }
    }

    /// <summary>
    /// Generic and abstract types are rejected first, because only concrete closed classes can be
    /// instantiated as mappings. The remaining types qualify if they implement any one of the four
    /// provider interfaces.
    /// </summary>
    class MappingTypeVerifier
    {
        public static bool IsMappingType(Type type)
        {
            if (type.IsGenericType || type.IsAbstract)
            {
                return false;
            }

            return typeof(IMappingProvider).IsAssignableFrom(type) ||
                   typeof(IIndeterminateSubclassMappingProvider).IsAssignableFrom(type) ||
                   typeof(IExternalComponentMappingProvider).IsAssignableFrom(type) ||
                   typeof(IFilterDefinition).IsAssignableFrom(type);
        }

    }
}
