// STAND-IN for the Lotus Notes session that writes .nsf databases, which can't be had here. The
// "database" written at <destonationPath>/<name>.nsf is a zip holding one folder per Notes folder and one
// document per item: a mail as .eml, a contact as .vcf, an appointment as .ics. It is not a Notes database.
using System;
using System.IO;
using System.IO.Compression;
using Aspose.Email;
using Aspose.Email.Calendar;
using Aspose.Email.Mapi;

namespace SyreNor
{
    public class ExportNSFLib
    {
        public string destonationPath;
        private ZipArchive database;
        private string folder = "";
        private int count;

        public bool initSession(string password)
        {
            return true;
        }

        public bool BasicFirstTimeInit(string databaseName)
        {
            string path = Path.Combine(destonationPath, databaseName + ".nsf");
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            database = ZipFile.Open(path, ZipArchiveMode.Create);
            return true;
        }

        public bool set_notes_folder(string folderName)
        {
            folder = folderName.Replace('\\', '/').Trim('/');
            return true;
        }

        public void _set_mail(MapiMessage message)
        {
            Add(".eml", path => message.Save(path, SaveOptions.DefaultEml));
        }

        public void _set_contact(MapiContact contact)
        {
            Add(".vcf", path => contact.Save(path, ContactSaveFormat.VCard));
        }

        public void _set_calendar(MapiCalendar calendar, string timeZone)
        {
            Add(".ics", path => calendar.Save(path, AppointmentSaveFormat.Ics));
        }

        public void disconnect()
        {
            database.Dispose();
        }

        private void Add(string extension, Action<string> save)
        {
            string temp = Path.GetTempFileName();
            try
            {
                save(temp);
                count++;
                database.CreateEntryFromFile(temp, folder + "/" + count.ToString("D5") + extension);
            }
            finally
            {
                File.Delete(temp);
            }
        }
    }
}
