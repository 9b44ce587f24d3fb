// Replacement for the C1.C1Zip library (not served by any registry): one entry of a zip file.
using System.IO;
using System.IO.Compression;

namespace C1.C1Zip
{
    public class C1ZipEntry
    {
        private readonly C1ZipFile zip;

        internal C1ZipEntry(C1ZipFile zip, string fileName)
        {
            this.zip = zip;
            FileName = fileName;
        }

        /// <summary>The entry's name inside the zip, with its folder if it has one.</summary>
        public string FileName { get; }

        /// <summary>Writes the entry's contents to the given file, creating its folder and overwriting the file.</summary>
        public void Extract(string destFileName)
        {
            string folder = Path.GetDirectoryName(destFileName);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            using (ZipArchive archive = ZipFile.OpenRead(zip.fileName))
            {
                archive.GetEntry(FileName).ExtractToFile(destFileName, true);
            }
        }
    }
}
