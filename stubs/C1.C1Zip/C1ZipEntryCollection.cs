// Replacement for the C1.C1Zip library (not served by any registry): the entries of a zip file,
// read and changed through SharpZipLib.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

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
            using (ZipFile archive = zip.Open())
            {
                archive.BeginUpdate();
                ZipEntry old = archive.GetEntry(entryName);
                if (old != null) archive.Delete(old);
                archive.Add(fileName, entryName);
                archive.CommitUpdate();
            }
        }

        /// <summary>Extracts every entry into the folder, overwriting files already there.</summary>
        public void ExtractFolder(string path)
        {
            new FastZip { Password = zip.Password }.ExtractZip(zip.fileName, path, null);
        }

        public IEnumerator<C1ZipEntry> GetEnumerator()
        {
            List<C1ZipEntry> entries = new List<C1ZipEntry>();
            using (ZipFile archive = zip.Open())
            {
                foreach (ZipEntry entry in archive)
                    if (entry.IsFile) entries.Add(new C1ZipEntry(zip, entry.Name));
            }
            return entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
