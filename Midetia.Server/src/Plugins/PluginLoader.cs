/*
 * Finds plugin types in DLLs under a directory, merges them with plugin instances the caller
 * passes in, orders them by declared dependencies and activation order, and registers the Autofac
 * modules of the chosen plugins. LoadPlugins runs the pipeline: PluginTypeFinder finds the types,
 * the private helpers merge them, remove duplicates and read attributes, PluginInstanceCreator
 * builds the instances, the loader strategy filters them and PluginRegistrar registers them. Types
 * and instances are matched by full type name throughout, and when two share a name the one found
 * on disk is kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;
using Autofac;
using Midetia.Server.Plugins.Discovery;
using Midetia.Server.Plugins.Validation;

namespace Midetia.Server.Plugins
{
    public class PluginLoader
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PluginLoader));

        /// <summary>
        /// pluginsToRegister receives the list after loader-strategy filtering but before
        /// PluginRegistrar drops plugins whose CanActivate is false, so it can hold plugins that
        /// are missing from the returned sequence.
        /// </summary>
        public IEnumerable<TPlugin> LoadPlugins<TPlugin>(IEnumerable<TPlugin> explicitPlugins, DirectoryInfo pluginsRootDirectory,
                                                         ContainerBuilder containerBuilder, out IEnumerable<TPlugin> pluginsToRegister,
                                                         IPluginLoaderStrategy pluginLoaderStrategy = null, string[] args = null,
                                                         IPluginValidationStrategy pluginValidationStrategy = null) where TPlugin : IBasePlugin
        {
            // Scans every DLL under the root recursively and keeps concrete classes that implement
            // an interface whose full name equals TPlugin's.
            IList<Type> pluginReflectionTypes = GetPluginTypesFromRelfection<TPlugin>(pluginsRootDirectory);
            // Discovered types come first here, and the later deduplication keeps the first entry
            // for each name, so a discovered type wins over an explicit one with the same name.
            IEnumerable<Type> allPluginsTypes = GetPluginsType(explicitPlugins, pluginReflectionTypes);

            if (pluginValidationStrategy != null)
            {
                // The validator receives the list with duplicates still present.
                pluginValidationStrategy.Validate(allPluginsTypes, Logger);
            }

            IList<Type> distinctPluginTypes = RemoveDuplicatedPlugins(allPluginsTypes);

            //TopologicalSort - do zachowania kolejnosci zaleznosci wewnatrz pluginu
            var sortedAllPluginsByDependency =
                TopologicalSorter.Sort(distinctPluginTypes, t => GetDependencies(t, distinctPluginTypes)).Reverse();

            // The dependency order is reversed, then the stable OrderBy groups types by activation
            // order. Types with equal order values keep their relative dependency order, and types
            // without the attribute count as 0.
            List<Type> sortedAllPluginsTypes = sortedAllPluginsByDependency.OrderBy(SortByActivationOrder).ToList();

            // Maps each full name to its final position. For example, sorted types [A, B, C] give
            // A→0, B→1, C→2. The names are unique because the types were deduplicated at 112.
            Dictionary<string, int> sortedAllPluginsTypesOrderDictionary = sortedAllPluginsTypes.ToDictionary(
                pluginType => pluginType.FullName,
                sortedAllPluginsTypes.IndexOf);

            // Instances are created only from discovered types, because explicit plugins arrive
            // already built.
            var pluginIntances = new PluginInstanceCreator().CreatePluginIntances<TPlugin>(pluginReflectionTypes);

            // Instances are ordered by their type's position in the map. Because OrderBy is
            // stable, a discovered instance stays ahead of an explicit one whose type has the same
            // name.
            var allPlugins = new List<TPlugin>(pluginIntances).Concat(explicitPlugins ?? new List<TPlugin>()).OrderBy(plugin => sortedAllPluginsTypesOrderDictionary[plugin.GetType().FullName]);

            // Keeps the first instance for each type name, so in that case the explicit instance
            // is dropped.
            IList<TPlugin> distinctPlugins = RemoveDuplicatedPlugins(allPlugins);

            pluginsToRegister = pluginLoaderStrategy != null
                                        ? GetPluginsToRegister(distinctPlugins, pluginLoaderStrategy)
                                        : distinctPlugins;

            var loadedPlugins = new PluginRegistrar().RegisterPlugins(containerBuilder, pluginsToRegister);

            return loadedPlugins;
        }

        private int SortByActivationOrder(Type plugin)
        {
            // Matches on the assembly-qualified name of the attribute constructor's declaring type
            // instead of comparing Type objects. SingleOrDefault throws if a type carries more
            // than one matching attribute.
            var atribute = CustomAttributeData.GetCustomAttributes(plugin).SingleOrDefault(att => att.Constructor.DeclaringType
                .AssemblyQualifiedName == typeof(PluginActivationBehaviorAttribute).AssemblyQualifiedName);

            if (atribute == null)
            {
                return 0;
            }

            // The first constructor argument is read as an ActivationOrder value and converted to
            // int to serve as the sort key.
            return (int)(ActivationOrder)atribute.ConstructorArguments.First().Value;
        }

        /// <summary>
        /// Runs the same discovery and merge as LoadPlugins, with no deduplication, sorting or
        /// registration. Without a validation strategy it still scans the directory but logs
        /// nothing.
        /// </summary>
        public void LogAvailablePlugins<TPlugin>(IEnumerable<TPlugin> explicitPlugins, DirectoryInfo pluginsRootDirectory,
                                               IPluginValidationStrategy pluginValidationStrategy = null) where TPlugin : IBasePlugin
        {
            IList<Type> pluginReflectionTypes = GetPluginTypesFromRelfection<TPlugin>(pluginsRootDirectory);
            IEnumerable<Type> allPluginsTypes = GetPluginsType(explicitPlugins, pluginReflectionTypes);

            if (pluginValidationStrategy != null)
            {
                pluginValidationStrategy.LogAvailablePlugins(allPluginsTypes, Logger);
            }
        }

        /// <summary>
        /// Returns a materialized list with the discovered types first, then the types of the
        /// explicit plugins in their given order. A null explicitPlugins adds nothing.
        /// </summary>
        private static IEnumerable<Type> GetPluginsType<TPlugin>(IEnumerable<TPlugin> explicitPlugins, IList<Type> pluginTypesReflectionOnly) where TPlugin : IBasePlugin
        {
            IList<Type> explicitPluginsTypes = GetExplicitPluginsTypes(explicitPlugins);
            return pluginTypesReflectionOnly.Concat(explicitPluginsTypes).ToList();
        }

        private static IList<Type> GetExplicitPluginsTypes<TPlugin>(IEnumerable<TPlugin> explicitPlugins)
            where TPlugin : IBasePlugin
        {
            if (explicitPlugins != null)
            {
                return explicitPlugins.Select(plugin => plugin.GetType()).ToList();
            }
            return new List<Type>();
        }

        private static IList<Type> GetPluginTypesFromRelfection<TPlugin>(DirectoryInfo pluginsRootDirectory)
            where TPlugin : IBasePlugin
        {
            var pluginTypeFinder = new PluginTypeFinder(pluginsRootDirectory);
            IList<Type> pluginTypes = pluginTypeFinder.FindPluginTypes<TPlugin>();
            return pluginTypes;
        }

        /// <summary>
        ///     Laduje <see cref="TPlugin" /> z folderu.
        /// </summary>
        public IEnumerable<TPlugin> LoadPlugins<TPlugin>(IEnumerable<TPlugin> explicitPlugins,
                                                         DirectoryInfo pluginsRootDirectory,
                                                         ContainerBuilder containerBuilder,
                                                         IPluginLoaderStrategy pluginLoaderStrategy = null,
                                                         string[] args = null) where TPlugin : IBasePlugin
        {
            IEnumerable<TPlugin> pluginsToRegister;
            // This overload passes no validation strategy, so no validation runs, and it discards
            // pluginsToRegister.
            return LoadPlugins(explicitPlugins, pluginsRootDirectory, containerBuilder, out pluginsToRegister, pluginLoaderStrategy, args);
        }

        private static IList<TPlugin> GetPluginsToRegister<TPlugin>(IEnumerable<TPlugin> allPluginsTypes,
                                                        IPluginLoaderStrategy pluginLoaderStrategy) where TPlugin : IBasePlugin
        {
            // Keeps the plugins the strategy accepts, in their incoming order.
            return allPluginsTypes.Where(plugin => pluginLoaderStrategy.CanBeLoaded(plugin)).ToList();
        }

        /// <summary>
        ///     Usuwa duplikaty pluginow (na podstawie nazwy typu)
        /// </summary>
        private static IList<TPlugin> RemoveDuplicatedPlugins<TPlugin>(IEnumerable<TPlugin> allPluginsTypes) where TPlugin : IBasePlugin
        {
          // GroupBy yields groups in order of first appearance, so input order is preserved and
          // the earliest instance of each type name survives. For example, [A1, B, A2] becomes
          // [A1, B].
          return allPluginsTypes.GroupBy(pluginType => pluginType.GetType().FullName)
          .Select(group => group.First()).ToList();
        }

        /// <summary>
        ///     Usuwa duplikaty pluginow (na podstawie nazwy typu)
        /// </summary>
        private static IList<Type> RemoveDuplicatedPlugins(IEnumerable<Type> allPluginsTypes)
        {
            return allPluginsTypes.GroupBy(pluginType => pluginType.FullName)
                .Select(group => group.First()).ToList();
        }

        /// <summary>
        ///     Zwraca zaleznosci <see cref="reflectionOnlyPluginType" /> na podstawie atrybutu <see cref="PluginDependencyAttribute" />
        ///     .
        /// </summary>
        /// <param name="reflectionOnlyPluginType">Plugin, na podstawie ktorego jest zwracana lista zaleznosci.</param>
        /// <param name="allPluginTypes">Wszystkie pluginy z zasymulowanych zaleznosci.</param>
        /// <returns>Lista zaleznosci</returns>
        private static IEnumerable<Type> GetDependencies(Type reflectionOnlyPluginType, IList<Type> allPluginTypes)
        {
            // Only PluginDependencyAttribute usages with exactly one constructor argument of type
            // Type count as dependencies. Other forms of the attribute are ignored.
            var dependencies = reflectionOnlyPluginType.GetCustomAttributesData().Where(cad => cad.Constructor.DeclaringType
                .AssemblyQualifiedName == typeof(PluginDependencyAttribute).AssemblyQualifiedName && cad.ConstructorArguments.Count == 1
                && cad.ConstructorArguments[0].ArgumentType == typeof(Type))
                .Select(cad => (Type)cad.ConstructorArguments[0].Value);

            var realPluginDependencies = new List<Type>();
            foreach (var dependancyPluginType in dependencies)
            {
                var pluginType = dependancyPluginType;
                // Resolves each dependency by assembly-qualified name against the deduplicated
                // plugin types. A dependency not found there is logged as an error.
                Type availablePluginType = allPluginTypes.FirstOrDefault(t => t.AssemblyQualifiedName == pluginType.AssemblyQualifiedName);
                if (availablePluginType == null)
                {
                    Logger.Error(string.Format("Didn't find dependency {0} of {1} plugin", pluginType, reflectionOnlyPluginType.FullName));
                }
                realPluginDependencies.Add(availablePluginType);
            }
            return realPluginDependencies;
        }
    }
}
