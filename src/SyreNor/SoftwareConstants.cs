namespace SyreNor
{
    // The texts, folder names, folder and item classes that the Office 365 migration compares with.
    public static class SoftwareConstants
    {
        // source types, as Form1 sets them for an OLM source and an IMAP source
        public const string Blaze_Apps_Others_String_Olm = "OLM";
        /// <summary>
        /// These two values equal StringConstants.MailBoxOLM and MailBoxEMl, which
        /// Miscellaneous.ConvertUnicodeToASCII returns, so a change here has to be made there too
        /// or the source types stop matching.
        /// </summary>
        public const string Blaze_Apps_Others_String_Msg = "IMAP";

        // item classes (IPM.*) and folder classes (IPF.*)
        public const string Blaze_Apps_MessageClass_Note = "IPM.Note";
        /// <summary>
        /// The string, not the name, decides what is matched from here on: this one is the contact
        /// folder class.
        /// </summary>
        public const string Blaze_Apps_MessageClass_Task = "IPF.Contact";
        public const string Blaze_Apps_MessageClass_Note_MsTNy_NoAs = "IPM.Contact";
        public const string Blaze_Apps_Others_String_Activity = "IPF.Appointment";
        public const string Blaze_Apps_Others_String_ActivityTy_NoAs = "IPM.Appointment";
        public const string Blaze_Apps_Others_String_Unknown = "IPF.Task";
        public const string Blaze_Apps_Others_String_Disk = "IPM.Task";
        public const string Blaze_Apps_Others_String_Journal = "IPF.Journal";
        public const string Blaze_Apps_Others_String_Mail = "IPM.Activity";
        /// <summary>
        /// Same value as Blaze_Apps_TreeOLM_Active, so a test against either one matches the same
        /// folders.
        /// </summary>
        public const string Blaze_Apps_MessageClassTy_See_NoAs = "IPF.StickyNote";
        public const string Blaze_Apps_TreeOLM_Active = "IPF.StickyNote";
        public const string Blaze_Apps_TreeOLM_SuggestedContacts = "IPM.StickyNote";

        // folder categories of the tree (lower-case parts of the folder classes)
        public const string Blaze_Apps_File_Converter = "All";
        public const string Blaze_Apps_TreeOLM_Mail = "Mail";
        /// <summary>
        /// These are lower-case while Mail and All are not, so a case-sensitive search for
        /// "contact" in "IPF.Contact" finds nothing.
        /// </summary>
        public const string Blaze_Apps_TreeOLM_Inbox = "note";
        public const string Blaze_Apps_TreeOLM_Contacts = "contact";
        public const string Blaze_Apps_TreeOLM_Calender = "appointment";
        public const string Blaze_Apps_TreeOLM_Task = "task";
        public const string Blaze_Apps_TreeOLM_Social = "journal";

        // folder names
        public const string Blaze_Apps_TreeOLM_ArchiveFolders_Txt = "Archive Folders";
        public const string Blaze_Apps_TreeOLM_Archive = "Archive";
        public const string Blaze_Apps_TreeOLM_RSS = "RSS";
        public const string Blaze_Apps_TreeOLM_RSSFeeds = "RSS Feeds";
        public const string Blaze_Apps_TreeOLM_Drafts = "Drafts";
        public const string Blaze_Apps_TreeOLM_Templates = "Templates";
        public const string Blaze_Apps_TreeOLM_QuickSteps = "Quick Step Settings";
        public const string Blaze_Apps_TreeOLM_Sent = "Sent Items";
        public const string Blaze_Apps_Outlook_Folder_Contacts_String = "Contacts";
        public const string Blaze_Apps_TreeOLM_Calendar = "Calendar";
        public const string Blaze_Apps_TreeOLM_Journal = "Journal";
        public const string Blaze_Apps_TreeOLM_Notes = "Notes";
        public const string Blaze_Apps_TreeOLM_ConversationHistory = "Conversation History";
        public const string Blaze_Apps_TreeOLM_SyncIssues = "Sync Issues";
        public const string Blaze_Apps_TreeOLM_RecoverableItems = "Recoverable Items";
        public const string Blaze_Apps_TreeOLM_Junk = "Junk Email";
        public const string Blaze_Apps_TreeOLM_SearchFolders = "Search Folders";
        public const string Blaze_Apps_TreeOLM_CachedCalendar = "Cached Calendar";
        public const string Blaze_Apps_TreeOLM_CachedJournal = "Cached Journal";
        public const string Blaze_Apps_TreeOLM_CachedContacts = "Cached Contacts";
        public const string Blaze_Apps_TreeOLM_CachedTasks = "Cached Tasks";
        public const string Blaze_Apps_Outlook_Meeting_Requests_Folder = "Meeting Requests";

        // texts
        public const string Blaze_Apps_Encoding = "UTF-8";
        public const string Blaze_Apps_Others_String_Ready = "Ready";
        public const string Blaze_Apps_Status_Running = "Running";
        public const string Blaze_Apps_Status_Completing = "Migrating (";
        public const string Blaze_Apps_Status_Migration_Completed = "Completed";
        public const string Blaze_Apps_Status_Process_Complete = "Migration completed.";
        /// <summary>
        /// Ends with a space, so an appended name stays apart, e.g. "Not migrated: " plus "Inbox"
        /// gives "Not migrated: Inbox".
        /// </summary>
        public const string Blaze_Apps_Status_Not_Migrated = "Not migrated: ";
        public const string Blaze_Apps_TreeOLM_Running = "Migrating folder: ";
        public const string Blaze_Apps_TreeOLM_Notes_AcMs = "Migration finished";
        public const string Blaze_Apps_Category_Title_Folder = "Reading folder: ";
    }
}
