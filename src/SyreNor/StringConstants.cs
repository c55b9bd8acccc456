namespace SyreNor
{
    // The texts and values the export dialog compares with and writes.
    public static class StringConstants
    {
        // source types, as Form1 sets them for an OLM source and an IMAP source
        public const string MailBoxOLM = "OLM";
        public const string MailBoxEMl = "IMAP";

        // the formats of the option list (ExportOption, lower-cased)
        public const string fileProtocolOLM = "pst";
        public const string formatMSG = "msg";
        public const string formatEML = "eml";
        public const string formatEMLX = "emlx";
        public const string formatMBOX = "mbox";
        public const string formatHTML = "html";
        public const string formatMHTML = "mhtml";
        public const string formatPDF = "pdf";
        public const string formatVCF = "vcf";
        public const string formatICS = "ics";
        public const string formatALL = "all";
        public const string formatCSV = "csv";
        public const string formatNSF = "nsf";
        public const string formatDOC = "doc";
        public const string formatDOCX = "docx";
        public const string formatRTF = "rtf";
        public const string formatTXT = "txt";
        public const string formatXPS = "xps";
        public const string formatTIFF = "tiff";
        public const string formatPNG = "png";
        public const string formatJPG = "jpg";

        // licence states, as Form1 sets SoftwareAs
        public const string isFullVersion = "Licensed";
        public const string isDemoVersion = "Trial";

        // names and texts
        public const string logFolderName = "SyreNor_";
        public const string strMigratedMailFolder = "SyreNor";
        public const string strRoot = "Root";
        public const string strArchiveFolder = "Archive";
        public const string strInboxFolder = "Inbox";
        public const string strSentItemFolder = "Sent Items";
        public const string contactFolderName = "Contacts";
        public const string calendarFolderName = "Calendar";
        public const string taskFolderName = "Tasks";
        public const string failedEmailFolderName = "All Folders.mbox";
        /// <summary>
        /// A zero-width space takes no room when shown, so a name marked with it looks unchanged
        /// but compares unequal to the unmarked one.
        /// </summary>
        public const string strHiddenMark = "\u200B";
        public const string strMigratingFolder = "Creating folder: ";
        public const string strMigratingMessage = "Reading folder: ";
        public const string strExportedItem = "Exporting item ";
        public const string strMigrationFinished = "Export completed.";
        public const string strNotExported = "Not exported: ";
    }

    // The product name that the PST store names start with.
    public static class ConfigurationManager
    {
        /// <summary>
        /// Ends with " - ", so an appended name reads e.g. "SyreNor - Inbox".
        /// </summary>
        public static readonly string ApplicationName = "SyreNor - ";
    }

    public static class Miscellaneous
    {
        // The source types, stored encoded in the PST export.
        public static string ConvertUnicodeToASCII(string code)
        {
            // Codes other than these two come back unchanged, and null gives null, since the ==
            // tests are plain string comparisons.
            return code == "v04dd7029" ? StringConstants.MailBoxOLM : code == "u002e037d" ? StringConstants.MailBoxEMl : code;
        }
    }

    // One .msg put into its own PST file.
    public class ProHandleMethods
    {
        // Releases the mail library's licence; the replacement library holds none.
        public void KillAsposeLic()
        {
        }

        public void convertToPST(string msgFile, string saveAsType, string pstPath)
        {
            // An existing file is opened and added to, otherwise a Unicode PST is created, so
            // calls with the same path gather their messages in one store. Disposing closes it
            // before the next call opens it again.
            using (Aspose.Email.Storage.Pst.PersonalStorage pst = System.IO.File.Exists(pstPath)
                ? Aspose.Email.Storage.Pst.PersonalStorage.FromFile(pstPath, true)
                : Aspose.Email.Storage.Pst.PersonalStorage.Create(pstPath, Aspose.Email.Storage.Pst.FileFormatVersion.Unicode))
            {
                // Each message goes straight into the root folder, with no subfolder.
                pst.RootFolder.AddMessage(Aspose.Email.Mapi.MapiMessage.FromFile(msgFile));
            }
        }
    }
}
