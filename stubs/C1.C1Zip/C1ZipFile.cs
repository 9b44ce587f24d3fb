// Replacement for the C1.C1Zip library (not served by any registry): a zip file on disk. Only
// the members the program calls; the work is handed to System.IO.Compression. Every change is
// written to the file at once.
using System.IO;
using System.IO.Compression;

namespace C1.C1Zip
{
    public class C1ZipFile
    {
        internal readonly string fileName;

        /// <summary>Opens the zip file, creating an empty one when it does not exist.</summary>
        public C1ZipFile(string fileName)
        {
            this.fileName = fileName;
            if (!File.Exists(fileName))
            {
                using (ZipFile.Open(fileName, ZipArchiveMode.Create)) { }
            }
            Entries = new C1ZipEntryCollection(this);
        }

        public C1ZipEntryCollection Entries { get; }

        /// <summary>Nothing is held open between calls, so there is nothing left to write.</summary>
        public void Close()
        {
        }
    }
}
