using System.IO;

namespace CoreService.Utils.Contract
{
    public static class FileUtils
    {
        /// <summary>
        /// The file name joined to the folder of the binaries (not the working directory).
        /// </summary>
        public static string GetPathRelativeToExecutingAssembly(string fileName)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(FileUtils).Assembly.Location), fileName);
        }
    }
}
