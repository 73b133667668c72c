/*
 * Reads text embedded as a manifest resource and returns it as a string or parsed XML; each public
 * overload passes a chosen assembly to the private reader.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace Midetia.Resources
{
    public static class ResourceFileLoader
    {
        public static XDocument GetXDocument(string namespacePath, string fileName)
        {
            // Taking the calling assembly here, in the public method, searches the caller's
            // assembly rather than this library's.
            return XDocument.Parse(GetStringContent(namespacePath, fileName, Assembly.GetCallingAssembly()));
        }

        public static string GetStringContent(string namespacePath, string fileName)
        {
            return GetStringContent(namespacePath, fileName, Assembly.GetCallingAssembly());
        }

        public static string GetStringContent(string namespacePath, string fileName, Type testedClassType)
        {
            return GetStringContent(namespacePath, fileName, Assembly.GetAssembly(testedClassType));
        }

        private static string GetStringContent(string namespacePath, string fileName, Assembly assembly)
        {

            // Builds the manifest name; for example "A.B" and "c.xml" give "A.B.c.xml".
            var path = string.Format("{0}.{1}", namespacePath, fileName);
            using (var stream = assembly.GetManifestResourceStream(path))
            {
                // A name with no matching resource yields a null stream, reported with the full
                // name tried.
                if (stream == null)
                {
                    throw new ArgumentException("Failed to load resource: " + path);
                }
var reader = new StreamReader(stream);
                var val = reader.ReadToEnd();
                return val;
            }
        }
    }
}
