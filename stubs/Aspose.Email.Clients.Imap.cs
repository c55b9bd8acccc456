// Replacement for Aspose.Email.Clients.Imap (and Aspose.Email.Clients.SecurityOptions), which need a paid
// licence and no registry serves. The IMAP work is handed on to MailKit. As with the original, the client
// connects and logs in on its first use with the Host, Port, Username, Password and SecurityOptions set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;
using MimeKit;

namespace Aspose.Email.Clients
{
    public enum SecurityOptions { None, SSLExplicit, SSLImplicit, SSLAuto, Auto }
}

namespace Aspose.Email.Clients.Imap
{
    public enum ImapFolderType { Regular, Inbox, Sent, Drafts, Trash, Junk, Archive, All, Flagged }

    public class ImapFolderInfo
    {
        internal ImapFolderInfo(IMailFolder folder)
        {
            Name = folder.FullName;
            HasChildren = (folder.Attributes & FolderAttributes.HasChildren) != 0;
            TotalMessageCount = folder.Count;
            FolderType = (folder.Attributes & FolderAttributes.Inbox) != 0 || folder.FullName.Equals("INBOX", StringComparison.OrdinalIgnoreCase) ? ImapFolderType.Inbox
                : (folder.Attributes & FolderAttributes.Sent) != 0 ? ImapFolderType.Sent
                : (folder.Attributes & FolderAttributes.Drafts) != 0 ? ImapFolderType.Drafts
                : (folder.Attributes & FolderAttributes.Trash) != 0 ? ImapFolderType.Trash
                : (folder.Attributes & FolderAttributes.Junk) != 0 ? ImapFolderType.Junk : ImapFolderType.Regular;
        }

        public string Name { get; private set; }
        public bool HasChildren { get; private set; }
        public long TotalMessageCount { get; private set; }
        public ImapFolderType FolderType { get; private set; }
    }

    public class ImapFolderInfoCollection : List<ImapFolderInfo>
    {
    }

    public class ImapMessageInfo
    {
        public int SequenceNumber { get; internal set; }
        public string Subject { get; internal set; }
        public MailAddress From { get; internal set; }
        public DateTime Date { get; internal set; }
    }

    public class ImapMessageInfoCollection : List<ImapMessageInfo>
    {
    }

    // The position of a page; handed back to ListMessagesByPage for the next one.
    public class PageInfo
    {
        internal PageInfo(int offset, int pageSize)
        {
            Offset = offset;
            PageSize = pageSize;
        }

        internal int Offset { get; private set; }
        internal int PageSize { get; private set; }
    }

    public class ImapPageInfo
    {
        public ImapMessageInfoCollection Items { get; internal set; }
        public int TotalCount { get; internal set; }
        public bool LastPage { get; internal set; }
        public PageInfo NextPage { get; internal set; }
    }

    public class ImapClient : IDisposable
    {
        private readonly MailKit.Net.Imap.ImapClient client = new MailKit.Net.Imap.ImapClient();
        private IMailFolder current;

        public string Host { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public SecurityOptions SecurityOptions { get; set; } = SecurityOptions.Auto;

        public string Delimiter
        {
            get { return Connected().PersonalNamespaces.Count > 0 ? Connected().PersonalNamespaces[0].DirectorySeparator.ToString() : "/"; }
        }

        public ImapFolderInfo CurrentFolder
        {
            get { return current == null ? null : new ImapFolderInfo(current); }
        }

        private MailKit.Net.Imap.ImapClient Connected()
        {
            lock (client)
            {
                if (!client.IsConnected)
                {
                    client.Connect(Host, Port, ToMailKit(SecurityOptions));
                }
                if (!client.IsAuthenticated)
                {
                    client.Authenticate(Username, Password);
                }
            }
            return client;
        }

        private static SecureSocketOptions ToMailKit(SecurityOptions options)
        {
            switch (options)
            {
                case SecurityOptions.None: return SecureSocketOptions.None;
                case SecurityOptions.SSLExplicit: return SecureSocketOptions.StartTls;
                case SecurityOptions.SSLImplicit: return SecureSocketOptions.SslOnConnect;
                default: return SecureSocketOptions.Auto;
            }
        }

        private IMailFolder Folder(string name)
        {
            var folder = Connected().GetFolder(name);
            return folder;
        }

        private ImapFolderInfoCollection Infos(IEnumerable<IMailFolder> folders)
        {
            var result = new ImapFolderInfoCollection();
            foreach (var folder in folders.Where(f => f.Exists && (f.Attributes & FolderAttributes.NonExistent) == 0))
            {
                if ((folder.Attributes & FolderAttributes.NoSelect) == 0) folder.Status(StatusItems.Count);
                result.Add(new ImapFolderInfo(folder));
            }
            return result;
        }

        public ImapFolderInfoCollection ListFolders()
        {
            var imap = Connected();
            return Infos(imap.GetFolder(imap.PersonalNamespaces[0]).GetSubfolders(false));
        }

        public ImapFolderInfoCollection ListFolders(string parentFolder)
        {
            return Infos(Folder(parentFolder).GetSubfolders(false));
        }

        public bool ExistFolder(string folderName)
        {
            try
            {
                return Folder(folderName).Exists;
            }
            catch (FolderNotFoundException)
            {
                return false;
            }
        }

        public void CreateFolder(string folderName)
        {
            var imap = Connected();
            string separator = Delimiter;
            int cut = folderName.LastIndexOf(separator, StringComparison.Ordinal);
            var parent = cut < 0 ? imap.GetFolder(imap.PersonalNamespaces[0]) : imap.GetFolder(folderName.Substring(0, cut));
            parent.Create(cut < 0 ? folderName : folderName.Substring(cut + separator.Length), true);
        }

        public ImapFolderInfo GetFolderInfo(string folderName)
        {
            var folder = Folder(folderName);
            folder.Status(StatusItems.Count);
            return new ImapFolderInfo(folder);
        }

        public void SubscribeFolder(string folderName)
        {
            Folder(folderName).Subscribe();
        }

        public void SelectFolder(string folderName)
        {
            var folder = Folder(folderName);
            folder.Open(FolderAccess.ReadWrite);
            current = folder;
        }

        public ImapPageInfo ListMessagesByPage(int pageSize)
        {
            return ListMessagesByPage(new PageInfo(0, pageSize));
        }

        public ImapPageInfo ListMessagesByPage(PageInfo page)
        {
            var folder = current;
            var items = new ImapMessageInfoCollection();
            int total = folder.Count;
            int last = Math.Min(total, page.Offset + page.PageSize) - 1;
            if (page.Offset <= last)
            {
                foreach (var summary in folder.Fetch(page.Offset, last, MessageSummaryItems.Envelope))
                {
                    var from = summary.Envelope.From.Mailboxes.FirstOrDefault();
                    items.Add(new ImapMessageInfo
                    {
                        SequenceNumber = summary.Index + 1,
                        Subject = summary.Envelope.Subject,
                        From = from == null ? null : new MailAddress(from.Address, from.Name),
                        Date = summary.Envelope.Date?.LocalDateTime ?? DateTime.MinValue,
                    });
                }
            }
            return new ImapPageInfo
            {
                Items = items,
                TotalCount = total,
                LastPage = page.Offset + page.PageSize >= total,
                NextPage = new PageInfo(page.Offset + page.PageSize, page.PageSize),
            };
        }

        public MailMessage FetchMessage(int sequenceNumber)
        {
            return MailMessage.FromMime(current.GetMessage(sequenceNumber - 1));
        }

        public void AppendMessage(string folderName, string emlFilePath)
        {
            Folder(folderName).Append(MimeMessage.Load(emlFilePath));
        }

        public void Dispose()
        {
            if (client.IsConnected) client.Disconnect(true);
            client.Dispose();
        }
    }
}
