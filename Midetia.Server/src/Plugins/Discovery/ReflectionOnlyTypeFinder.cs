/*
 * Finds the types that match a predicate in a set of assembly files without loading them for
 * execution. FindTypes registers a resolve handler for the duration of the search, loads each file
 * reflection-only and skips files that fail, then reads and filters their types. Dependencies
 * requested along the way go through Resolve, which relies on two static fields. Those fields are
 * set during the search, which is why the whole search runs under one static lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Policy;
using log4net;

namespace Midetia.Server.Plugins.Discovery
{
    public static class ReflectionOnlyTypeFinder
    {
        private static readonly object FindTypesLock = new object();
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ReflectionOnlyTypeFinder));

        // state variables for interaction with Resolve method  
        private static string currentAssemblyDirectoryName;
        /// <summary>
        /// An optional extra root to search for dependencies; null turns off that step of the
        /// resolve chain.
        /// </summary>
        private static DirectoryInfo referenceBackupDirectory;

        public static IList<Type> FindTypes(Func<Type, bool> typePredicate,  IEnumerable<FileInfo> assemblyFilesToLookIn, DirectoryInfo referenceResolutionBackupDirectory = null)
        {
            lock (FindTypesLock)
            {
                // Assigned on every call, so a call without a backup directory clears one left by
                // an earlier search.
                referenceBackupDirectory = referenceResolutionBackupDirectory;

                // Disposing the resolver unsubscribes the handler, so it serves only this search.
                using (var resolver = new ReflectionOnlyAssemblyResolver(Resolve))
                {
                    // ToList forces every file to load before any types are read; files that fail
                    // to load come back as null and are dropped.
                    var assemblies = assemblyFilesToLookIn.Select(TryLoadAssembly).Where(assembly => assembly != null).ToList();
                    var allTypesInAssemblies = assemblies.SelectMany(TryGetTypesFromAssembly).Where(typePredicate).ToList();

                    return allTypesInAssemblies;
                }
            }
        }

        private static Assembly TryLoadAssembly(FileInfo assemblyFile)
        {
            try
            {
                // Set before loading so that dependencies requested during the load are looked for
                // next to this file.
                currentAssemblyDirectoryName = assemblyFile.DirectoryName;
                return Assembly.ReflectionOnlyLoadFrom(assemblyFile.FullName);
            }
            catch (FileLoadException e)
            {
                var path = GetPathRelativeToEntryAssembly(assemblyFile.FullName);
                Logger.DebugFormat("File skipped during reflection-only type finding: {0}. FileLoadException: {1}", path, e.Message);
            }
            catch (BadImageFormatException e)
            {
                string path = GetPathRelativeToEntryAssembly(e.FileName);
                Logger.DebugFormat("File skipped during reflection-only type finding (probably binary file): {0}", path);
            }
            catch (ReflectionTypeLoadException e)
            {
                string path = GetPathRelativeToEntryAssembly(assemblyFile.FullName);
                Logger.DebugFormat("File skipped during reflection-only type finding (probably binary file): {0}", path);

                foreach (Exception exception in e.LoaderExceptions)
                    Logger.DebugFormat("{0}", exception.Message);
            }

            return null;
        }

        private static Assembly Resolve(object sender, ResolveEventArgs args)
        {
            var assemblyFullName = AppDomain.CurrentDomain.ApplyPolicy(args.Name);
            var agumentAssemblyName = new AssemblyName(assemblyFullName);
            string referenceDllFileName = agumentAssemblyName.Name + ".dll";

            // Tries in order: an assembly with the same full name already in the reflection-only
            // context, the directory of the assembly being read, the backup tree, and finally a
            // reflection-only load by name.
            return
                TryResolveFromAlreadyLoadedAssemblies(assemblyFullName) ??
                TryResolveFromSameDirectory(referenceDllFileName) ??
                TryResolveFromBackupReferenceDirectory(referenceDllFileName) ??
                Assembly.ReflectionOnlyLoad(assemblyFullName);
        }

        private static Assembly TryResolveFromAlreadyLoadedAssemblies(string referenceAssemblyFullName)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies();
            return assemblies.FirstOrDefault(ass => ass.FullName == referenceAssemblyFullName);
        }

        private static Assembly TryResolveFromSameDirectory(string referenceDllFileName)
        {
            string referenceDllPath = Path.Combine(currentAssemblyDirectoryName, referenceDllFileName);

            if (!File.Exists(referenceDllPath))
                return null;

            return Assembly.ReflectionOnlyLoadFrom(referenceDllPath);
        }

        private static Assembly TryResolveFromBackupReferenceDirectory(string referenceDllFileName)
        {
            if (referenceBackupDirectory == null)
                return null;

            // Searches all subdirectories and takes the first file with that name, whatever its
            // version.
            FileInfo referenceFileInBackupDirectory = referenceBackupDirectory.GetFiles(referenceDllFileName, SearchOption.AllDirectories)
                                                                              .FirstOrDefault();
            if (referenceFileInBackupDirectory == null)
                return null;

            return Assembly.ReflectionOnlyLoadFrom(referenceFileInBackupDirectory.FullName);
        }

        private static IEnumerable<Type> TryGetTypesFromAssembly(Assembly assembly)
        {
            // Reset to this assembly's own directory, because after all files have loaded the
            // field still holds the last file's directory.
            currentAssemblyDirectoryName = Path.GetDirectoryName(assembly.Location);

            try
            {
                // Reading types can pull in dependencies through Resolve. Failures are caught per
                // assembly and yield no types, so the search goes on.
                return assembly.GetTypes(); 
            }
            catch (TypeLoadException e)
            {
                return LogErrorAndGetEmptyTypes(assembly, e);
            }
            catch (FileNotFoundException e)
            {
                return LogErrorAndGetEmptyTypes(assembly, e); 
            }
            catch (ReflectionTypeLoadException e)
            {
                var t = LogErrorAndGetEmptyTypes(assembly, e);

                foreach (Exception loaderException in e.LoaderExceptions)
                    Logger.Warn(loaderException.Message);

                return t;
            }
        } 

        private static IEnumerable<Type> LogErrorAndGetEmptyTypes(Assembly assembly, Exception assemblyGetTypesException)
        {
            string message = string.Format("Error on reflection-only type finding on getting types from \"{0}\" ({1})", assembly, new Uri(assembly.CodeBase).LocalPath);
            Logger.Warn(message, assemblyGetTypesException);

            // An empty array lets SelectMany continue with the other assemblies.
            return new Type[0];
        }

        private static string GetPathRelativeToEntryAssembly(string filePath)
        {
            var entryAssemblyDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            var fileUri = new Uri(filePath);
            // A trailing separator makes MakeRelativeUri treat the directory as a folder. For
            // example, C:\app and C:\app\plugins\a.dll give plugins\a.dll.
            var entryAssemblyUri = !entryAssemblyDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()) ? new Uri(entryAssemblyDirectory + Path.DirectorySeparatorChar) : new Uri(entryAssemblyDirectory);
            var relativeUnescapedFilePath = Uri.UnescapeDataString(entryAssemblyUri.MakeRelativeUri(fileUri).ToString().Replace('/', Path.DirectorySeparatorChar));

            return relativeUnescapedFilePath;
        }

        /// <summary>
        /// Subscribes the handler on construction and unsubscribes it on Dispose, tying it to a
        /// using block.
        /// </summary>
        private class ReflectionOnlyAssemblyResolver : IDisposable
        { 
            private readonly ResolveEventHandler handler;

            public ReflectionOnlyAssemblyResolver(ResolveEventHandler handler)
            {
                this.handler = handler;
                AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += handler;
            }

            public void Dispose()
            {
                AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= handler;
            }
        }
    }
}
