using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Midetia.Server.Plugins.Discovery
{
    /// <summary>
    ///     Classe odpowiedzialna za odnalezienie typów z paczki "Plugin"
    /// </summary>
    internal class PluginTypeFinder
    {
        private readonly DirectoryInfo pluginsRootDirectory;

        /// <summary>
        /// A null directory is refused at construction so the scan never fails later on a null
        /// folder.
        /// </summary>
        public PluginTypeFinder(DirectoryInfo pluginsRootDirectory)
        {
            if (pluginsRootDirectory == null)
            {
                throw new ArgumentNullException("pluginsRootDirectory");
            }
            this.pluginsRootDirectory = pluginsRootDirectory;
        }

        /// <summary>
        ///     Zwraca wszystkie typu, ktore implementuja plugin <see cref="TPlugin" />
        /// </summary>
        public IList<Type> FindPluginTypes<TPlugin>()
        {
            // Scans every subfolder, so a plugin assembly nested at any depth is picked up; an
            // empty folder yields an empty list.
            var pluginFilePaths = pluginsRootDirectory.GetFiles("*.dll", SearchOption.AllDirectories);

            return
                ReflectionOnlyTypeFinder.FindTypes(IsPlugin<TPlugin>, pluginFilePaths, pluginsRootDirectory);
        }

        /// <summary>
        ///     Czy <see cref="type" /> jest typem <see cref="TPlugin" />
        /// </summary>
        private static bool IsPlugin<TPlugin>(Type type)
        {
            // Interfaces are matched by full name, not by identity, because reflection-only types
            // come from a different load context than the host's own interface type.
            return type.IsClass && !type.IsAbstract && type.GetInterfaces().Any(t => t.FullName == typeof(TPlugin).FullName);
        }
    }
}
