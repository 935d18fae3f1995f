using System.IO;

namespace GarmeRo
{
    class ZipUtil
    {
        public static void ExtractZipFile(string archiveFilenameIn, string outFolder, string password = null)
        {
            using (var fsInput = File.Open(archiveFilenameIn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
            }
        }
    }
}
