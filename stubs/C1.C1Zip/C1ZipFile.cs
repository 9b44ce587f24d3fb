// Replacement for the C1.C1Zip library (not served by any registry): a zip file on disk. Only
// the members the program calls; the work is handed to SharpZipLib. Every change is written to
// the file at once.
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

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
                using (ZipFile created = ZipFile.Create(fileName))
                {
                    created.BeginUpdate();
                    created.CommitUpdate();
                }
            }
            Entries = new C1ZipEntryCollection(this);
        }

        /// <summary>The password entries are encrypted with when added and decrypted with when extracted; null for none.</summary>
        public string Password { get; set; }

        public C1ZipEntryCollection Entries { get; }

        /// <summary>Nothing is held open between calls, so there is nothing left to write.</summary>
        public void Close()
        {
        }

        internal ZipFile Open()
        {
            return new ZipFile(fileName) { Password = Password };
        }
    }
}
