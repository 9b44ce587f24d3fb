// Replacement for the C1.C1Zip library (not served by any registry): one entry of a zip file.
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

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
            using (ZipFile archive = zip.Open())
            using (Stream input = archive.GetInputStream(archive.GetEntry(FileName)))
            using (FileStream output = File.Create(destFileName))
            {
                input.CopyTo(output);
            }
        }
    }
}
