/*
 * Finds plugin types among the top-level DLLs of the current directory and turns plugin names into
 * those types. It also pulls in their declared dependencies and matching upgrade plugins, and
 * collects upgrade component names from the upgrade assemblies. PluginFinder does the searching
 * and the graph walking, while an IPluginSelector decides which types are business plugins, how a
 * name maps to a type and what a type's display name is. LenientPluginSelector matches loosely on
 * namespace or class name under a configured prefix, while StrictPluginSelector relies only on the
 * BusinessPluginAttribute value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Midetia.Server.Plugins;
using Midetia.Server.Plugins.Configuration;
using Midetia.Server.Plugins.Discovery;
using Midetia.Server.Upgrader.Contract;

namespace CoreService.Bootstrap.Contract.Plugins
{
    /// <summary>
    /// Both implementations here throw from SelectByName unless exactly one type in the list
    /// matches the name.
    /// </summary>
    public interface IPluginSelector
    {
        Type SelectByName(IList<Type> allPlugins, string pluginName);

        bool IsBusiness(Type plugin);

        string GetName(Type plugin);
    }

    public class PluginFinder
    {
        private readonly IPluginSelector _selector;

        private readonly IList<Type> _allPlugins;

        /// <summary>
        /// The current directory is resolved when the finder is built, so the working directory at
        /// that moment decides which DLLs are scanned, and subdirectories are not searched.
        /// </summary>
        public PluginFinder(IPluginSelector selector) : this(selector, new DirectoryInfo(".").GetFiles("*.dll", SearchOption.TopDirectoryOnly))
        {
        }

        internal PluginFinder(IPluginSelector selector, IEnumerable<FileInfo> candidateFiles)
        {
            _selector = selector;
            // Every concrete class implementing IBasePlugin in the candidate files is kept, and
            // the selector narrows this list later, so the files are scanned once per finder.
            _allPlugins = ReflectionOnlyTypeFinder.FindTypes(t => t.ConcreteImplements<IBasePlugin>(), candidateFiles);
        }

        public IList<Type> GetAllBusinessPlugins()
        {
            return _allPlugins.Where(_selector.IsBusiness).ToList();
        }

        public string GetPluginBusinessName(Type plugin)
        {
            return _selector.GetName(plugin);
        }

        /// <summary>
        /// Names resolve in the given order, and a single unresolvable or ambiguous name throws, so
        /// no partial list is returned.
        /// </summary>
        public IList<Type> GetPluginsFromNames(IEnumerable<string> pluginNames)
        {
            return pluginNames.Select(name => _selector.SelectByName(_allPlugins, name)).ToList();
        }

        public IList<Type> GetPluginsFromFile(string pluginsConfigFilePath)
        {
            try
            {
                // Only entries with Activate set contribute names; inactive entries are never
                // looked up, so a bad name there causes no error.
                var pluginNames =
                    PluginsConfiguration
                        .Load(pluginsConfigFilePath)
                        .Plugins.Where(pluginConfig => pluginConfig.Activate)
                        .Select(pluginConfig => pluginConfig.Name);
                return GetPluginsFromNames(pluginNames);
            }
            catch (Exception e)
            {
                // Both load errors and name-resolution errors are wrapped with the file path,
                // because the lazy query is enumerated inside GetPluginsFromNames, which runs
                // within this try.
                throw new Exception("Could not retrieve plugins configuraion from file: " + pluginsConfigFilePath, e);
            }
        }

        /// <summary>
        /// Walks depth-first from each source plugin along the Type values of its
        /// PluginDependencyAttribute entries, keyed by assembly-qualified name. Each type is
        /// therefore added once, and a cycle stops at a type already seen. For A depending on B and
        /// B depending on A: A is added, then B, then the revisit of A stops, giving A and B. The
        /// source plugins are part of the result.
        /// </summary>
        public IList<Type> GetWithDependencies(IEnumerable<Type> sourcePlugins)
        {
            var plugins = new Dictionary<string, Type>();
            // Declared as null first so the lambda can call itself through the variable.
            Action<Type> visit = null;

            visit = p =>
                    {
                        if (!plugins.ContainsKey(p.AssemblyQualifiedName))
                        {
                            plugins.Add(p.AssemblyQualifiedName, p);
                            foreach (var dep in p.GetAttributesValue<Type>(typeof(PluginDependencyAttribute)))
                                visit(dep);
                        }
                    };
            foreach (var sourcePlugin in sourcePlugins)
                visit(sourcePlugin);

            return plugins.Values.ToList();
        }

        public IList<Type> GetUpgradePluginsFor(IEnumerable<Type> sourcePlugins)
        {
            // Full names carry namespace and class but no assembly, so a source and an upgrade
            // type match across different assemblies.
            var sourceNames = sourcePlugins.Select(p => p.FullName).ToList();
            return _allPlugins.Where(t => t.ConcreteImplements<IUpgradePlugin>())
                              .Where(p =>
                              {
                                  // An upgrade plugin belongs to a source plugin when removing every
                                  // "upgrades" (in any case), with an optional preceding dot, from its
                                  // full name gives exactly that source's full name. For example,
                                  // "A.Upgrades.FooPlugin" becomes "A.FooPlugin".
                                  var s = Regex.Replace(p.FullName, @"\.?upgrades", "", RegexOptions.IgnoreCase);
                                  return sourceNames.Contains(s);
                              })
                              .ToList();
        }

        public static IList<string> GetUpgradeComponentNames(IEnumerable<Type> upgradePlugins)
        {
            // The whole assembly file of each upgrade plugin is scanned, so every IUpgrade class
            // in those assemblies counts, not only the plugin types themselves.
            var upgradePluginFiles = upgradePlugins.Select(upgPlugin => new FileInfo(upgPlugin.Assembly.Location));

            // Types without a ComponentName named argument contribute nothing, and duplicate names
            // across assemblies collapse to one entry.
            return ReflectionOnlyTypeFinder.FindTypes(t => t.Implements<IUpgrade>(), upgradePluginFiles)
                                           .SelectMany(upg => upg.GetAttributesNamedValue<string>(typeof(UpgradeClassAttribute), "ComponentName"))
                                           .Distinct()
                                           .ToList();
        }
    }

    public class LenientPluginSelector : IPluginSelector
    {
        /// <summary>
        /// Namespace root used both to recognise business plugins and to complete short plugin
        /// names.
        /// </summary>
        private readonly string _defaultNsPrefix;

        public LenientPluginSelector(string defaultNsPrefix)
        {
            _defaultNsPrefix = defaultNsPrefix;
        }

        public Type SelectByName(IList<Type> allPlugins, string pluginName)
        {
            // Every type is tested, so one name can hit one type by namespace and another by class
            // name, which GetSinglePlugin reports as multiple plugins.
            return allPlugins.Where(p => NameMatches(p, pluginName)).ToList().GetSinglePlugin(pluginName);
        }

        public bool IsBusiness(Type plugin)
        {
            // The trailing dot keeps a prefix like "Core" from matching the namespace "CoreExtra".
            // The type must also be a concrete IPlugin, which is narrower than the IBasePlugin
            // scan.
            return plugin.Namespace.StartsWith(_defaultNsPrefix + ".", StringComparison.InvariantCultureIgnoreCase)
                   && plugin.ConcreteImplements<IPlugin>();
        }

        public string GetName(Type plugin)
        {
            string name = plugin.Name;
            // The suffix test is case-sensitive: "BillingPlugin" gives "Billing", while
            // "BillingPLUGIN" is returned unchanged.
            return name.EndsWith(PluginName) ? name.Substring(0, name.Length - PluginName.Length) : name;
        }

        private bool NameMatches(Type pluginType, string pluginName)
        {
            // Four case-insensitive forms are accepted. With prefix "Core" and name "Billing", a
            // type matches if its namespace is "Billing" or "Core.Billing", or if its class name
            // is "Billing" or "BillingPlugin".
            bool res = String.Compare(pluginName, pluginType.Namespace, StringComparison.InvariantCultureIgnoreCase) == 0
                       || String.Compare(_defaultNsPrefix + "." + pluginName, pluginType.Namespace, StringComparison.InvariantCultureIgnoreCase) == 0
                       || String.Compare(pluginName, pluginType.Name, StringComparison.InvariantCultureIgnoreCase) == 0
                       || String.Compare(pluginName + PluginName, pluginType.Name, StringComparison.InvariantCultureIgnoreCase) == 0;
            return res;
        }

        private const string PluginName = "Plugin";
    }

    public class StrictPluginSelector : IPluginSelector
    {
        public Type SelectByName(IList<Type> allPlugins, string pluginName)
        {
            // A type without BusinessPluginAttribute gets a null name and never equals a non-null
            // requested name; a type carrying several such attributes makes SingleOrDefault throw
            // during the search.
            var names = allPlugins.Select(p => new {Plugin = p, Name = p.GetAttributesValue<String>(typeof(BusinessPluginAttribute)).SingleOrDefault()});

            return names.Where(pn => String.Compare(pn.Name, pluginName, StringComparison.InvariantCultureIgnoreCase) == 0).
                Select(pn => pn.Plugin).
                ToList().
                GetSinglePlugin(pluginName);
        }

        public bool IsBusiness(Type plugin)
        {
            // Any attribute instance counts, and its value is not checked here.
            return plugin.GetAttributesValue<String>(typeof(BusinessPluginAttribute)).Any();
        }

        public string GetName(Type plugin)
        {
            // Succeeds only for a type with exactly one BusinessPluginAttribute; with none or
            // several, Single throws.
            return plugin.GetAttributesValue<String>(typeof(BusinessPluginAttribute)).Single();
        }
    }

    static class PluginSelectorUtils
    {
        /// <summary>
        /// Shared by both selectors to reduce a match list to one type, with the requested name in
        /// the error text for zero or several matches.
        /// </summary>
        public static Type GetSinglePlugin(this IList<Type> matchingPlugins, string pluginName)
        {
            if (matchingPlugins.Count == 0)
                throw new Exception(string.Format("Could not find plugin for: \"{0}\"", pluginName));

            if (matchingPlugins.Count > 1)
                throw new Exception(string.Format("Found multiple plugins for: \"{0}\"", pluginName));

            return matchingPlugins.Single();
        }
    }
}
