using System.Linq;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;
using MimeKit;

namespace SyreNor.Tests
{
    // The test accounts on the local Dovecot (tests/dovecot/start), and what they hold.
    internal static class ImapServer
    {
        public const string Host = "127.0.0.1";
        public const string SourceUser = "source@example.com";
        public const string SourcePassword = "source-pass";
        public const string DestUser = "dest@example.com";
        public const string DestPassword = "dest-pass";

        /// <summary>
        /// Uses plain port 143 without TLS. The caller owns and disposes the returned client.
        /// </summary>
        public static ImapClient Connect(string user, string password)
        {
            var client = new ImapClient();
            client.Connect(Host, 143, SecureSocketOptions.None);
            client.Authenticate(user, password);
            return client;
        }

        // Empties the account: INBOX without messages, no other folder.
        public static void Clear(string user, string password)
        {
            using (ImapClient client = Connect(user, password))
            {
                Delete(client.GetFolder(client.PersonalNamespaces[0]));
                // Read-write access is needed to set flags and expunge.
                client.Inbox.Open(FolderAccess.ReadWrite);
                // The guard skips flagging and expunging when there is nothing to remove.
                if (client.Inbox.Count > 0)
                {
                    client.Inbox.AddFlags(Enumerable.Range(0, client.Inbox.Count).ToList(), MessageFlags.Deleted, true);
                    client.Inbox.Expunge();
                }
                client.Disconnect(true);
            }
        }

        /// <summary>
        /// Depth-first, so subfolders go before their parent. INBOX itself is never deleted, but
        /// its subfolders are.
        /// </summary>
        private static void Delete(IMailFolder parent)
        {
            foreach (IMailFolder folder in parent.GetSubfolders(false))
            {
                Delete(folder);
                if (folder.FullName != "INBOX") folder.Delete();
            }
        }

        // The source account: INBOX with two mails (one with an attachment), Projects/Old with one.
        public static void SeedSource()
        {
            // Emptied first, so every seed starts from the same state.
            Clear(SourceUser, SourcePassword);
            using (ImapClient client = Connect(SourceUser, SourcePassword))
            {
                // Projects is created to hold only subfolders, while Old holds messages.
                IMailFolder projects = client.GetFolder(client.PersonalNamespaces[0]).Create("Projects", false);
                IMailFolder old = projects.Create("Old", true);
                client.Inbox.Append(Mail("Alice Sender", "alice@example.com", "Budget 2024", "See the sheet.", "budget.csv", new System.DateTime(2024, 2, 1)));
                client.Inbox.Append(Mail("Bob Builder", "bob@example.com", "Lunch", "Noon?", null, new System.DateTime(2024, 2, 2)));
                old.Append(Mail("Dave Old", "dave@example.com", "Archived plan", "From 2021.", null, new System.DateTime(2021, 6, 1)));
                client.Disconnect(true);
            }
        }

        /// <summary>
        /// Every mail is addressed to the source user. The attachment, when named, always has the
        /// same CSV content.
        /// </summary>
        public static MimeMessage Mail(string name, string address, string subject, string text, string attachment, System.DateTime date)
        {
            var message = new MimeMessage { Subject = subject, Date = date };
            message.From.Add(new MailboxAddress(name, address));
            message.To.Add(new MailboxAddress("Source", SourceUser));
            var body = new BodyBuilder { TextBody = text };
            if (attachment != null) body.Attachments.Add(attachment, System.Text.Encoding.UTF8.GetBytes("year,total\n2024,42\n"));
            message.Body = body.ToMessageBody();
            return message;
        }
    }
}
