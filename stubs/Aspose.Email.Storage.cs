// Replacements for Aspose.Email.Storage.Mbox and Aspose.Email.Storage.Pst, which need a paid licence and
// no registry serves.
// - Mbox: a real mboxrd writer; each message is written by MimeKit, the From_ lines and ">From" quoting here.
// - Pst: a STAND-IN. No served package writes Outlook PST files, so PersonalStorage writes, at the .pst
//   path, a zip container: "store.txt" holds the store's display name and one line per folder
//   ("path<TAB>container class"), and each message is an .msg (written by MsgKit) under
//   "folders/<folder path>/". FromFile opens such a container again. It is not an Outlook PST.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Mbox
{
    public abstract class MboxStorageWriter : IDisposable
    {
        private readonly Stream stream;

        protected MboxStorageWriter(string path, bool leaveOpen)
        {
            stream = new FileStream(path, FileMode.Create, FileAccess.Write);
        }

        public void WriteMessage(MailMessage message)
        {
            var mime = message.ToMime();
            var sender = mime.From.Mailboxes.FirstOrDefault()?.Address;
            var date = mime.Date == DateTimeOffset.MinValue ? DateTimeOffset.Now : mime.Date;
            var header = "From " + (string.IsNullOrEmpty(sender) ? "MAILER-DAEMON" : sender) + " " +
                         date.UtcDateTime.ToString("ddd MMM d HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture) + "\n";
            string text;
            using (var buffer = new MemoryStream())
            {
                mime.WriteTo(MimeKit.FormatOptions.Default, buffer);
                text = Encoding.UTF8.GetString(buffer.ToArray()).Replace("\r\n", "\n");
            }
            // mboxrd: every line that starts with any number of '>' followed by "From " gets one more '>'.
            text = Regex.Replace(text, "^(>*From )", ">$1", RegexOptions.Multiline);
            if (!text.EndsWith("\n")) text += "\n";
            var bytes = Encoding.UTF8.GetBytes(header + text + "\n");
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }

    public class MboxrdStorageWriter : MboxStorageWriter
    {
        public MboxrdStorageWriter(string path, bool leaveOpen) : base(path, leaveOpen)
        {
        }
    }
}

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion { Ansi, Unicode }

    public enum StandardIpmFolder { Inbox, Outbox, SentItems, DeletedItems, Appointments, Contacts, Tasks, Notes, Journal }

    public class MessageStore
    {
        internal string DisplayName { get; set; }

        public void ChangeDisplayName(string displayName)
        {
            DisplayName = displayName;
        }
    }

    public class FolderInfo
    {
        internal readonly List<FolderInfo> SubFolders = new List<FolderInfo>();
        internal readonly List<byte[]> Messages = new List<byte[]>();

        internal FolderInfo(string displayName, string containerClass)
        {
            DisplayName = displayName;
            ContainerClass = containerClass;
        }

        public string DisplayName { get; private set; }
        public string ContainerClass { get; private set; }

        public FolderInfo AddSubFolder(string name)
        {
            return AddSubFolder(name, "IPF.Note");
        }

        public FolderInfo AddSubFolder(string name, string containerClass)
        {
            var folder = new FolderInfo(name, containerClass);
            SubFolders.Add(folder);
            return folder;
        }

        public IEnumerable<FolderInfo> EnumerateFolders()
        {
            return SubFolders.ToArray();
        }

        public void AddMessage(MapiMessage message)
        {
            string temp = Path.GetTempFileName();
            try
            {
                message.Save(temp);
                Messages.Add(File.ReadAllBytes(temp));
            }
            finally
            {
                File.Delete(temp);
            }
        }
    }

    public class PersonalStorage : IDisposable
    {
        private readonly string path;

        private PersonalStorage(string path)
        {
            this.path = path;
            RootFolder = new FolderInfo("", "IPF.Note");
            Store = new MessageStore { DisplayName = Path.GetFileNameWithoutExtension(path) };
        }

        public FolderInfo RootFolder { get; private set; }
        public MessageStore Store { get; private set; }

        /// <summary>
        /// The version argument is ignored, so every store gets the same zip layout; in
        /// Aspose.Email this argument chooses between the ANSI and Unicode PST formats.
        /// </summary>
        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            var storage = new PersonalStorage(path);
            storage.Write();
            return storage;
        }

        /// <summary>
        /// The writable argument is ignored, and Dispose rewrites the container even when it is
        /// false; in Aspose.Email, false opens the store read-only.
        /// </summary>
        public static PersonalStorage FromFile(string path, bool writable)
        {
            var storage = new PersonalStorage(path);
            using (var zip = ZipFile.OpenRead(path))
            {
                var folders = new Dictionary<string, FolderInfo> { { "", storage.RootFolder } };
                using (var reader = new StreamReader(zip.GetEntry("store.txt").Open()))
                {
                    storage.Store.DisplayName = reader.ReadLine();
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var parts = line.Split('\t');
                        int cut = parts[0].LastIndexOf('/');
                        var parent = folders[cut < 0 ? "" : parts[0].Substring(0, cut)];
                        folders[parts[0]] = parent.AddSubFolder(parts[0].Substring(cut + 1), parts[1]);
                    }
                }
                foreach (var entry in zip.Entries.Where(e => e.FullName.StartsWith("folders/") && e.FullName.EndsWith(".msg")))
                {
                    var folderPath = entry.FullName.Substring("folders/".Length, entry.FullName.LastIndexOf('/') - "folders/".Length);
                    using (var stream = entry.Open())
                    using (var buffer = new MemoryStream())
                    {
                        stream.CopyTo(buffer);
                        folders[folderPath].Messages.Add(buffer.ToArray());
                    }
                }
            }
            return storage;
        }

        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder kind)
        {
            var existing = RootFolder.SubFolders.FirstOrDefault(f => f.DisplayName == name);
            return existing ?? RootFolder.AddSubFolder(name, ClassOf(kind));
        }

        private static string ClassOf(StandardIpmFolder kind)
        {
            switch (kind)
            {
                case StandardIpmFolder.Appointments: return "IPF.Appointment";
                case StandardIpmFolder.Contacts: return "IPF.Contact";
                case StandardIpmFolder.Tasks: return "IPF.Task";
                case StandardIpmFolder.Notes: return "IPF.StickyNote";
                case StandardIpmFolder.Journal: return "IPF.Journal";
                default: return "IPF.Note";
            }
        }

        private void Write()
        {
            File.Delete(path);
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                var listing = new StringBuilder();
                listing.Append(Store.DisplayName).Append('\n');
                WriteFolder(zip, listing, RootFolder, "");
                using (var writer = new StreamWriter(zip.CreateEntry("store.txt").Open(), new UTF8Encoding(false)))
                    writer.Write(listing.ToString());
            }
        }

        private static void WriteFolder(ZipArchive zip, StringBuilder listing, FolderInfo folder, string folderPath)
        {
            for (int i = 0; i < folder.Messages.Count; i++)
            {
                using (var stream = zip.CreateEntry("folders/" + folderPath + "/" + (i + 1).ToString("D5") + ".msg").Open())
                    stream.Write(folder.Messages[i], 0, folder.Messages[i].Length);
            }
            foreach (var sub in folder.SubFolders)
            {
                string subPath = folderPath.Length == 0 ? sub.DisplayName.Replace('/', '_') : folderPath + "/" + sub.DisplayName.Replace('/', '_');
                listing.Append(subPath).Append('\t').Append(sub.ContainerClass).Append('\n');
                WriteFolder(zip, listing, sub, subPath);
            }
        }

        public void Dispose()
        {
            // Folders and messages live only in memory until this call rewrites the whole zip, so
            // nothing reaches the file if Dispose is skipped; Aspose.Email writes items to the PST
            // file as they are added.
            Write();
        }
    }
}
