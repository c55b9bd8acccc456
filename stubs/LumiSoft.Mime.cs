// Replacement for the LumiSoft-style MIME classes (Mime, MimeEntity, AddressList, MailboxAddress), which
// no registry serves: the header file they write is built and written by MimeKit.
using System;
using System.Collections.Generic;

namespace LumiSoft.Net.Mime
{
    public class MailboxAddress
    {
        public MailboxAddress(string displayName, string emailAddress)
        {
            DisplayName = displayName;
            EmailAddress = emailAddress;
        }

        public string DisplayName { get; private set; }
        public string EmailAddress { get; private set; }
    }

    public class AddressList : List<MailboxAddress>
    {
    }

    public class MimeEntity
    {
        public AddressList From { get; set; } = new AddressList();
        public AddressList To { get; set; } = new AddressList();
        public AddressList Cc { get; set; } = new AddressList();
        public AddressList Bcc { get; set; } = new AddressList();
        public DateTime Date { get; set; }
        public string Subject { get; set; }
    }

    public class Mime
    {
        public MimeEntity MainEntity { get; } = new MimeEntity();

        public void ToFile(string fileName)
        {
            var message = new MimeKit.MimeMessage();
            Copy(MainEntity.From, message.From);
            Copy(MainEntity.To, message.To);
            Copy(MainEntity.Cc, message.Cc);
            Copy(MainEntity.Bcc, message.Bcc);
            if (MainEntity.Date != DateTime.MinValue) message.Date = MainEntity.Date;
            message.Subject = MainEntity.Subject ?? "";
            message.WriteTo(fileName);
        }

        private static void Copy(AddressList from, MimeKit.InternetAddressList to)
        {
            if (from == null) return;
            foreach (var address in from)
                to.Add(new MimeKit.MailboxAddress(address.DisplayName ?? "", address.EmailAddress ?? ""));
        }
    }
}
