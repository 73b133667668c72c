/*
 * Gathers database object sources from zip archives embedded as resources in the loaded
 * assemblies, then looks them up by name and version. UpdateResources runs at construction and
 * again before each lookup. It scans only assemblies not yet in processedAssemblies, so assemblies
 * loaded later still add their objects. Each zip file entry becomes a (name, version, source)
 * tuple in databaseObjects, with ParseFileName splitting the entry's file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using log4net;

namespace Midetia.Server.Upgrader.DatabaseObjects
{
    public class ResourceDatabaseObjectProvider : IDatabaseObjectProvider
    {
        private const string ResourceFileName = "DbObjectsSources.zip";
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ResourceDatabaseObjectProvider));

        private readonly List<Assembly> processedAssemblies = new List<Assembly>();
        /// <summary>
        /// Each tuple holds the object name, its version and the file's source text, in that order.
        /// Entries are only ever added, and they last as long as the provider.
        /// </summary>
        private readonly List<Tuple<string, string, string>> databaseObjects = new List<Tuple<string, string, string>>();

        public ResourceDatabaseObjectProvider()
        {
            UpdateResources();
        }

        #region Implementation of IDatabaseObjectProvider

        public string GetObjectContent(string name, string version)
        {
            if(string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name parameter is null or empty");
            }

            if(string.IsNullOrEmpty(version))
            {
                throw new ArgumentException("version parameter is null or empty");
            }

            // Refreshing first means an assembly loaded since the last call is searched too.
            UpdateResources();
            // Name and version must match exactly and case-sensitively. No match gives null, while
            // two entries with the same name and version make SingleOrDefault throw.
            return databaseObjects.Where(tuple => tuple.Item1 == name && tuple.Item2 == version)
                                  .Select(tuple => tuple.Item3)
                                  .SingleOrDefault();
        }

        #endregion

        private void UpdateResources()
        {
            try {

                // Dynamic assemblies are left out because reading their manifest resources is not
                // supported. ToList fixes the set of assemblies before the loop adds to
                // processedAssemblies.
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()
                                            .Where(a => !processedAssemblies.Contains(a) && !a.IsDynamic).ToList()) {
                    // The resource must be named after the assembly's simple name. For assembly
                    // Foo.Bar that is Foo.Bar.DbObjectsSources.zip.
                    using (var resourceStream =
                        assembly.GetManifestResourceStream(string.Format("{0}.{1}", assembly.GetName().Name,
                            ResourceFileName))) {

                        if (resourceStream == null) {
                            processedAssemblies.Add(assembly);
                            continue;
                        }
                        /* Setting codepaging for new ZipFile to fix Polish characters issue.
                         * DefaultCodePage is static - so the first execution might not be implemented correctly. */
                        ZipConstants.DefaultCodePage = 65001;
                        using (var zipFile = new ZipFile(resourceStream)) {
                            foreach (ZipEntry zipEntry in zipFile) {
                                // Folders and files not named "name.version.extension" hold no
                                // object source.
                                if (!zipEntry.IsFile || Path.GetFileName(zipEntry.Name).Count(c => c == '.') < 2) {
                                    continue;
                                }
                                string name;
                                string version;
                                // Folder paths inside the zip are dropped, so the same file name
                                // in two folders yields two tuples with equal name and version.
                                ParseFileName(zipEntry.Name, out name, out version);
                                string sourceCode;
                                using (var zipStream = zipFile.GetInputStream(zipEntry))
                                using (var reader = new StreamReader(zipStream)) {
                                    sourceCode = reader.ReadToEnd();
                                }

                                databaseObjects.Add(Tuple.Create(name, version, sourceCode));
                            }
                        }

                        // An assembly is marked processed only after its whole archive has been
                        // read. If reading fails part way, the assembly is scanned again on the
                        // next call.
                        processedAssemblies.Add(assembly);
                    }
                }
            } catch (Exception e) {
                // Any failure is logged and swallowed, and the objects read before it stay in the
                // list.
                Logger.Error("error occured while loading assemblies ", e);
            }
        }

        /// <summary>
        /// For "proc.1.2.sql", name is "proc" (up to the first dot) and version is "1.2" (up to the
        /// last dot). The file name must hold two dots at least.
        /// </summary>
        private void ParseFileName(string fileName, out string name, out string version)
        {
            fileName = Path.GetFileName(fileName);
            if(fileName == null)
            {
                throw new UpgradeException("Could not get filename from string " + fileName);
            }

            name = fileName.Substring(0, fileName.IndexOf('.'));
            // Start is just past the first dot and the length runs to the last dot. For
            // "proc.1.2.sql" the start is 5 and the length is 8 - 4 - 1 = 3, giving "1.2".
            version = fileName.Substring(name.Length+1, fileName.LastIndexOf('.') - name.Length-1);
        }
    }
}
