using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Midetia.Server
{
    public static class AssemblyResolver
    {
        /// <summary>
        /// For an AssemblyResolve handler: the already loaded assembly of that name, else the
        /// first "name.dll" in the directory or its subfolders, else null.
        /// </summary>
        public static Assembly FindDependentAssemblyInDirectory(DirectoryInfo directory, ResolveEventArgs arguments)
        {
            var name = new AssemblyName(arguments.Name).Name;
            var loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
            if (loaded != null)
                return loaded;

            var file = directory.GetFiles(name + ".dll", SearchOption.AllDirectories).FirstOrDefault();
            return file == null ? null : Assembly.LoadFrom(file.FullName);
        }
    }
}
