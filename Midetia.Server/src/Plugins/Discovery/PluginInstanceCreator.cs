/*
 * Turns types found in reflection-only assemblies into live plugin instances. Types are grouped by
 * assembly, and each assembly is loaded once for execution from its file. The public types whose
 * full names match are then created through their parameterless constructors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Midetia.Server.Plugins.Discovery
{
    class PluginInstanceCreator
    {
        public IEnumerable<TPlugin> CreatePluginIntances<TPlugin>(IEnumerable<Type> pluginTypesReflectionOnly)
        {
            var groupOfReflectionTypesFromSameAssembly = pluginTypesReflectionOnly
                .GroupBy(p => p.Assembly)
                .Select(g => new
                {
                    ReflectionOnlyAssembly = g.Key,
                    PluginTypeNames = g.Select(t => t.FullName).ToArray()
                });

            var pluginLoadTypes = new List<Type>();

            foreach (var assemblyWithTypes in groupOfReflectionTypesFromSameAssembly)
            {
                var pluginAssembly = Assembly.LoadFrom(assemblyWithTypes.ReflectionOnlyAssembly.Location);

                IEnumerable<Type> pluginTypes = pluginAssembly.GetExportedTypes()
                                                              .Where(t => assemblyWithTypes.PluginTypeNames.Contains(t.FullName));

                pluginLoadTypes.AddRange(pluginTypes);
            }

            // Deferred: instances are created during enumeration, afresh each time the result is
            // enumerated, and the cast throws for a type that is not a TPlugin.
            return pluginLoadTypes.Select(pt => (TPlugin)Activator.CreateInstance(pt));
        }
    }
}
