// Replacement for the C1.C1Zip library (not served by any registry): the entries of a zip file,
// read and changed through System.IO.Compression.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace C1.C1Zip
{
    public class C1ZipEntryCollection : IEnumerable<C1ZipEntry>
    {
        private readonly C1ZipFile zip;

        internal C1ZipEntryCollection(C1ZipFile zip)
        {
            this.zip = zip;
        }

        /// <summary>Compresses the file into the zip under its name without the folder, replacing an entry of that name.</summary>
        public void Add(string fileName)
        {
            string entryName = Path.GetFileName(fileName);
            using (ZipArchive archive = ZipFile.Open(zip.fileName, ZipArchiveMode.Update))
            {
                archive.GetEntry(entryName)?.Delete();
                archive.CreateEntryFromFile(fileName, entryName, CompressionLevel.Optimal);
            }
        }

        /// <summary>Extracts every entry into the folder, overwriting files already there.</summary>
        public void ExtractFolder(string path)
        {
            ZipFile.ExtractToDirectory(zip.fileName, path, true);
        }

        public IEnumerator<C1ZipEntry> GetEnumerator()
        {
            List<C1ZipEntry> entries = new List<C1ZipEntry>();
            using (ZipArchive archive = ZipFile.OpenRead(zip.fileName))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                    entries.Add(new C1ZipEntry(zip, entry.FullName));
            }
            return entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
