/*
 * Reads the index tablespace name from a properties-style file. It looks for the one line that
 * starts with "indextablespace=" in any case and keeps the trimmed text after the first '='.
 */
using System.Linq;
using System.IO;
using Midetia.Text;

namespace Midetia.Server.Database.Config
{
    public class DatabasePropertiesIndexTablespaceProvider : IDatabaseIndexTablespaceProvider
    {        
        private string tablespaceName;
        private readonly string filePath;

        public DatabasePropertiesIndexTablespaceProvider(string filePath)
        {
            this.filePath = filePath;
        }

        public string GetIndexTablespaceName()
        {
            // The name is cached only once it is found, so when no line matches, the file is read
            // again on every call.
            if (tablespaceName == null)
            {
                var indexTablespaceLines = LoadConfigurationFileContent();
                var row = indexTablespaceLines
                    .Where(line => !line.IsNullOrWhiteSpace() && line.ToLower().StartsWith("indextablespace="))
                    .SingleOrDefault();

                if (row != null)
                    tablespaceName = row.Substring(row.IndexOf('=') + 1).Trim();
            }

            return tablespaceName;
        }

        /// <summary>
        /// Being virtual, this lets subclasses supply the lines without reading a file.
        /// </summary>
        protected virtual string[] LoadConfigurationFileContent()
        {
            return File.ReadAllLines(filePath);
        }
    }
}
