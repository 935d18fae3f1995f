/*
 * Extracts every file entry of a zip archive into outFolder, creating subdirectories from entry
 * names and overwriting existing files. Directory entries are skipped because each file creates
 * its own parent folder. An optional password is set before any entry is read.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace GarmeRo
{
    class ZipUtil
    {
        public static void ExtractZipFile(string archiveFilenameIn, string outFolder, string password = null)
        {
            // FileShare.ReadWrite lets the archive open while another process still holds it open
            // for writing.
            using (var fsInput = File.Open(archiveFilenameIn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var zipFile = new ZipFile(fsInput))
            {
                if (!string.IsNullOrEmpty(password))
                {
                    zipFile.Password = password;
                }
                foreach (ZipEntry zipEntry in zipFile)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }
                    // Entry names are combined as stored, so "bin/a.dll" lands in outFolder's bin
                    // subfolder.
                    string outPath = Path.Combine(outFolder, zipEntry.Name);
                    Directory.CreateDirectory(Path.GetDirectoryName(outPath));
                    using (Stream zipStream = zipFile.GetInputStream(zipEntry))
                    using (Stream fsOutput = File.Create(outPath))
                    {
                        zipStream.CopyTo(fsOutput);
                    }
                }
            }
        }
    }
}
