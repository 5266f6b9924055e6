using System.IO;

namespace Common.Tools
{
    public static class FilenameTools
    {
        /// <summary>
        /// Creates the folder that the given file path lies in, when it is absent.
        /// </summary>
        public static void EnsureFolder(string filePath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
        }
    }
}
