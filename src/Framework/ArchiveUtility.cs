using System;
using System.IO;
using System.IO.Compression;

namespace Framework
{
    public static class ArchiveUtility
    {
        /// <summary>
        /// Extracts every entry under outDir, creating folders and overwriting files. Runs on a
        /// worker thread, so it uses no Unity API. False on any failure, or an entry outside outDir.
        /// </summary>
        public static bool ExtractZip(string zipFile, string outDir)
        {
            try
            {
                string root = Path.GetFullPath(outDir).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
                using (ZipArchive zip = ZipFile.OpenRead(zipFile))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        string path = Path.GetFullPath(Path.Combine(root, entry.FullName));
                        if (!path.StartsWith(root)) return false;
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        if (entry.Name.Length > 0) entry.ExtractToFile(path, true);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
