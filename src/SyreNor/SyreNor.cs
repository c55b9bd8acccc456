/*
 * Declares a WinForms mail tool's shared data holders, its icon helpers and its entry point.
 * IconReader asks shell32's SHGetFileInfo for a file or folder icon, copies it into a managed Icon
 * and frees the native handle. IconListManager calls IconReader once per file extension and caches
 * the resulting ImageList index, so files with the same extension share one image. Main sets up
 * WinForms rendering, shows a splash form and then runs Form1. Lisense and the classes after
 * Program are plain property bags that check and initialize nothing, so their list and object
 * properties stay null until a caller assigns them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Identity.Client;
using System.Management;
using Aspose.Email.Clients.Imap;
using Newtonsoft.Json;
using Aspose.Email.Clients;
using Aspose.Email.Mapi;
using Aspose.Email;
using SevenZip;
using MRG.Controls.UI;

namespace SyreNor
{
	/// <summary>
	/// Holds every license field as a plain string, dates and status included, so any parsing,
	/// comparison or signature checking must happen wherever an instance is read.
	/// </summary>
	public class Lisense
    {
        public string Product { get; set; }
        public string Plan { get; set; }
        public string email_id { get; set; }
        public string machine_id { get; set; }
        public string serial_no { get; set; }
        public string start_date { get; set; }
        public string expire_date { get; set; }
        public string signature { get; set; }
        public string STATUS { get; set; }
        public string OffLineKey { get; set; }
    }

    public class IconReader
    {
        /// <summary>
        /// Builds the flag word by adding separate bits to a base of 272, so the additions act as a
        /// bitwise OR; for example, a small icon with link overlay gives 272 + 32768 + 1 = 33041.
        /// </summary>
        public static System.Drawing.Icon GetFileIcon(string name, IconReader.IconSize size, bool linkOverlay)
        {
            Shell32.SHFILEINFO shFILEINFO = new Shell32.SHFILEINFO();
            uint uFlags = 272u;
            if (linkOverlay)
            {
                uFlags += 32768u;
            }
            if (IconReader.IconSize.Small == size)
            {
                uFlags += 1u;
            }
            Shell32.SHGetFileInfo(name, 128u, ref shFILEINFO, (uint)Marshal.SizeOf(shFILEINFO), uFlags);
            // Clone makes a managed copy that does not depend on the native handle, which lets
            // DestroyIcon release hIcon on the next line without invalidating the returned icon;
            // skipping DestroyIcon would leak one icon handle per call.
            System.Drawing.Icon result = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(shFILEINFO.hIcon).Clone();
            User32.DestroyIcon(shFILEINFO.hIcon);
            return result;
        }

        /// <summary>
        /// Uses the same flag scheme as GetFileIcon, with 2 added for an open folder; Closed adds
        /// nothing, so a large closed folder uses 272 and a small open one uses 275.
        /// </summary>
        public static System.Drawing.Icon GetFolderIcon(IconReader.IconSize size, IconReader.FolderType folderType)
        {
            uint uFlags = 272u;
            if (folderType == IconReader.FolderType.Open)
            {
                uFlags += 2u;
            }
            if (IconReader.IconSize.Small == size)
            {
                uFlags += 1u;
            }
            Shell32.SHFILEINFO shFILEINFO = default(Shell32.SHFILEINFO);
            // A null path is passed, so the attribute value is the only description of the item
            // that the call receives.
            Shell32.SHGetFileInfo(null, 16u, ref shFILEINFO, (uint)Marshal.SizeOf(shFILEINFO), uFlags);
            System.Drawing.Icon.FromHandle(shFILEINFO.hIcon);
            // As in GetFileIcon, the icon is cloned before its native handle is destroyed.
            System.Drawing.Icon result = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(shFILEINFO.hIcon).Clone();
            User32.DestroyIcon(shFILEINFO.hIcon);
            return result;
        }

        /// <summary>
        /// Small adds the small-icon bit to the shell flags and Large adds nothing; Large is also
        /// the value an unset IconSize field holds, because it is the first member.
        /// </summary>
        public enum IconSize
        {
            Large,
            Small
        }

        /// <summary>
        /// Only Open changes the flags; Closed leaves the base value as it is.
        /// </summary>
        public enum FolderType
        {
            Open,
            Closed
        }
    }

    public class Shell32
    {
        /// <summary>
        /// Sequential layout with CharSet.Auto matches the DllImport below, and the two
        /// fixed-length strings are laid out inline, so Marshal.SizeOf returns the full buffer size
        /// that callers pass as cbFileInfo.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// Fills psfi in place through the ref parameter; callers read hIcon from it and must
        /// release that handle themselves.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);
    }

    public class User32
    {
        /// <summary>
        /// Releases an icon handle obtained from SHGetFileInfo; IconReader calls it right after
        /// cloning, so each handle is freed once.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int DestroyIcon(IntPtr hIcon);
    }

    /// <summary>
    /// Keeps one or two ImageLists holding one icon per file extension and remembers where each
    /// extension's icon sits, so callers can reuse an image index instead of adding duplicates.
    /// </summary>
    public class IconListManager
    {
        /// <summary>
        /// Maps each upper-cased extension to its image index; in two-list mode the same index is
        /// valid in both lists because AddFileIcon and ClearLists change both lists together.
        /// </summary>
        private Hashtable _imageListIndexes = new Hashtable();

        /// <summary>
        /// Holds one list in single-size mode, or the small list then the large list in two-list
        /// mode; the order matters because index 0 is filled with small icons and index 1 with
        /// large ones.
        /// </summary>
        private ArrayList _imageLists = new ArrayList();

        private IconReader.IconSize _iconSize;

        /// <summary>
        /// Selects two-list mode; when it is true, _iconSize is never read.
        /// </summary>
        private bool _systemSmallAndLarge;

        /// <summary>
        /// Single-list mode: every icon is fetched at iconSize and added to imageList.
        /// </summary>
        public IconListManager(ImageList imageList, IconReader.IconSize iconSize)
        {
            this._imageLists.Add(imageList);
            this._iconSize = iconSize;
        }

        /// <summary>
        /// Two-list mode: the small list must come first; _iconSize keeps its default value and is
        /// ignored.
        /// </summary>
        public IconListManager(ImageList smallImageList, ImageList largeImageList)
        {
            this._imageLists.Add(smallImageList);
            this._imageLists.Add(largeImageList);
            this._systemSmallAndLarge = true;
        }

        /// <summary>
        /// Hashtable.Add throws on a duplicate key, which AddFileIcon avoids by checking
        /// ContainsKey first.
        /// </summary>
        private void AddIndex(string extension, int index)
        {
            this._imageListIndexes.Add(extension, index);
        }

        /// <summary>
        /// The key is the text after the last dot, upper-cased, so photo.JPG and scan.jpg share one
        /// icon; a path whose only dot is in a folder name gives the rest of the path, so
        /// C:\a.b\readme is keyed as B\README.
        /// </summary>
        public int AddFileIcon(string filePath)
        {
            // The file must exist even when its extension is already cached, so a missing file
            // throws before the cache is consulted.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("File not found at the path specified.");
            }
            string[] array = filePath.Split(new char[]
            {
                '.'
            });
            string text = (string)array.GetValue(array.GetUpperBound(0));
            if (this._imageListIndexes.ContainsKey(text.ToUpper()))
            {
                return (int)this._imageListIndexes[text.ToUpper()];
            }
            // The count taken before adding is the index the new image will get; with 3 images
            // already in the list, the new icon lands at index 3, and that index is cached and
            // returned.
            int count = ((ImageList)this._imageLists[0]).Images.Count;
            // Both lists receive an icon in the same call, so their indexes stay aligned with the
            // count taken from the small list.
            if (this._systemSmallAndLarge)
            {
                ((ImageList)this._imageLists[0]).Images.Add(IconReader.GetFileIcon(filePath, IconReader.IconSize.Small, false));
                ((ImageList)this._imageLists[1]).Images.Add(IconReader.GetFileIcon(filePath, IconReader.IconSize.Large, false));
            }
            else
            {
                ((ImageList)this._imageLists[0]).Images.Add(IconReader.GetFileIcon(filePath, this._iconSize, false));
            }
            this.AddIndex(text.ToUpper(), count);
            return count;
        }

        /// <summary>
        /// Clears the images and the index map together; clearing only the images would leave
        /// cached indexes pointing at images that no longer exist.
        /// </summary>
        public void ClearLists()
        {
            foreach (object obj in this._imageLists)
            {
                ((ImageList)obj).Images.Clear();
            }
            this._imageListIndexes.Clear();
        }
    }
}

namespace SyreNor
{
    internal static class Program
    {
        /// <summary>
        /// 해당 응용 프로그램의 주 진입점입니다.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both rendering settings must be applied before any window is created, because
            // SetCompatibleTextRenderingDefault throws once a window exists; this is why they come
            // before the splash form.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Splasher.Show receives the splash form's type rather than an instance, and it is
            // called before Form1 is constructed.
            SyreNor.Splasher.Show(typeof(SyreNor.frmSplash));
            // Run blocks on the message loop until Form1 closes, and the process ends when Main
            // returns.
            Application.Run(new SyreNor.Form1());
        }
    }
}

namespace SyreNor
{
    /// <summary>
    /// Carries everything known about one input source: the file and its temp location, the
    /// mailbox, status and export settings, the folder lists, and handles for reading the source
    /// from an archive or over IMAP.
    /// </summary>
    public class sourceFileList
    {
        private string _FilePath;

        private string _FileName;

        private string _tempPath;

        private string _Mailbox;

        private string _Status;

        private bool _isFolderSelectionOption;

        /// <summary>
        /// This class never disposes the extractor or the IMAP client, so whoever assigns them is
        /// responsible for releasing them.
        /// </summary>
        private SevenZipExtractor _zipfile;

        /// <summary>
        /// The three lists start null and stay null until a caller assigns them, so readers must
        /// check them before iterating.
        /// </summary>
        private List<OLMFolderInfo> _olmfolderInfo;

        private List<OLMFileInfo> _olmfileInfo;

        private List<clsFolderList> _FolderList;

        private string _Destination;

        private string _ExportOption;

        private string _FileOpenOptions;

        private ImapClient _source_imap_client;

        public string FilePath
        {
            get
            {
                return this._FilePath;
            }
            set
            {
                this._FilePath = value;
            }
        }

        public string FileName
        {
            get
            {
                return this._FileName;
            }
            set
            {
                this._FileName = value;
            }
        }

        public string tempPath
        {
            get
            {
                return this._tempPath;
            }
            set
            {
                this._tempPath = value;
            }
        }

        public string Mailbox
        {
            get
            {
                return this._Mailbox;
            }
            set
            {
                this._Mailbox = value;
            }
        }

        public string Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                this._Status = value;
            }
        }

        public bool isFolderSelectionOption
        {
            get
            {
                return this._isFolderSelectionOption;
            }
            set
            {
                this._isFolderSelectionOption = value;
            }
        }

        public SevenZipExtractor zipfile
        {
            get
            {
                return this._zipfile;
            }
            set
            {
                this._zipfile = value;
            }
        }

        public List<OLMFolderInfo> olmfolderInfo
        {
            get
            {
                return this._olmfolderInfo;
            }
            set
            {
                this._olmfolderInfo = value;
            }
        }

        public List<OLMFileInfo> olmfileInfo
        {
            get
            {
                return this._olmfileInfo;
            }
            set
            {
                this._olmfileInfo = value;
            }
        }

        public List<clsFolderList> FolderList
        {
            get
            {
                return this._FolderList;
            }
            set
            {
                this._FolderList = value;
            }
        }

        public string Destination
        {
            get
            {
                return this._Destination;
            }
            set
            {
                this._Destination = value;
            }
        }

        public string ExportOption
        {
            get
            {
                return this._ExportOption;
            }
            set
            {
                this._ExportOption = value;
            }
        }

        public string FileOpenOptions
        {
            get
            {
                return this._FileOpenOptions;
            }
            set
            {
                this._FileOpenOptions = value;
            }
        }

        public ImapClient source_imap_client
        {
            get
            {
                return this._source_imap_client;
            }
            set
            {
                this._source_imap_client = value;
            }
        }
    }


    /// <summary>
    /// Pairs an archive entry with a path string; the path is set separately and is not derived
    /// from the entry here.
    /// </summary>
    public class xFileInfo
    {
        private SevenZip.ArchiveFileInfo _entry;

        private string _FilePath;

        public SevenZip.ArchiveFileInfo entry
        {
            get
            {
                return this._entry;
            }
            set
            {
                this._entry = value;
            }
        }

        public string FilePath
        {
            get
            {
                return this._FilePath;
            }
            set
            {
                this._FilePath = value;
            }
        }
    }

    /// <summary>
    /// Holds one message row: a sequence number, a type, source and EML paths, flags, header text,
    /// the archive entry it came from, and typed data for contacts, appointments, tasks or notes.
    /// Nothing here ties szTYPE to which info object is filled, so readers must check each one for
    /// null.
    /// </summary>
    public class clsMessageHeader
    {
        private int _no;

        private string _szTYPE;

        private string _cPath;

        private string _emlfilepath;

        private bool _Att;

        private bool _Mail;

        private string _szFrom;

        private string _szTo;

        private string _szCc;

        private string _szSubject;

        /// <summary>
        /// The date is stored as text, so sorting by it follows string order unless a caller parses
        /// it first.
        /// </summary>
        private string _szDate;

        private bool _isRead;

        private SevenZip.ArchiveFileInfo _entry;

        private ContactInfoData _contactInfoData;

        private AppointmentInfoData _appointmentInfoData;

        private TaskInfoData _taskInfoData;

        private NoteInfoData _noteInfoData;

        public int no
        {
            get
            {
                return this._no;
            }
            set
            {
                this._no = value;
            }
        }

        public string szTYPE
        {
            get
            {
                return this._szTYPE;
            }
            set
            {
                this._szTYPE = value;
            }
        }

        public string cPath
        {
            get
            {
                return this._cPath;
            }
            set
            {
                this._cPath = value;
            }
        }

        public string emlfilepath
        {
            get
            {
                return this._emlfilepath;
            }
            set
            {
                this._emlfilepath = value;
            }
        }

        public bool Att
        {
            get
            {
                return this._Att;
            }
            set
            {
                this._Att = value;
            }
        }

        public bool Mail
        {
            get
            {
                return this._Mail;
            }
            set
            {
                this._Mail = value;
            }
        }

        public string szFrom
        {
            get
            {
                return this._szFrom;
            }
            set
            {
                this._szFrom = value;
            }
        }

        public string szTo
        {
            get
            {
                return this._szTo;
            }
            set
            {
                this._szTo = value;
            }
        }

        public string szCc
        {
            get
            {
                return this._szCc;
            }
            set
            {
                this._szCc = value;
            }
        }

        public string szSubject
        {
            get
            {
                return this._szSubject;
            }
            set
            {
                this._szSubject = value;
            }
        }

        public string szDate
        {
            get
            {
                return this._szDate;
            }
            set
            {
                this._szDate = value;
            }
        }

        public bool isRead
        {
            get
            {
                return this._isRead;
            }
            set
            {
                this._isRead = value;
            }
        }

        public SevenZip.ArchiveFileInfo entry
        {
            get
            {
                return this._entry;
            }
            set
            {
                this._entry = value;
            }
        }

        public ContactInfoData contactInfoData
        {
            get
            {
                return this._contactInfoData;
            }
            set
            {
                this._contactInfoData = value;
            }
        }

        public AppointmentInfoData appointmentInfoData
        {
            get
            {
                return this._appointmentInfoData;
            }
            set
            {
                this._appointmentInfoData = value;
            }
        }

        public TaskInfoData taskInfoData
        {
            get
            {
                return this._taskInfoData;
            }
            set
            {
                this._taskInfoData = value;
            }
        }

        public NoteInfoData noteInfoData
        {
            get
            {
                return this._noteInfoData;
            }
            set
            {
                this._noteInfoData = value;
            }
        }
    }
    

    /// <summary>
    /// Links one IMAP folder to its tree node, its full path, and the messages and headers read
    /// from it; tempTreeNode is a second node slot kept separate from TreeNode.
    /// </summary>
    public class clsFolderList
    {
        private ImapFolderInfo _folderInfo;

        private string _type;

        private TreeNode _TreeNode;

        private TreeNode _tempTreeNode;

        /// <summary>
        /// Both message lists start null and must be assigned before anything is added to them.
        /// </summary>
        private List<clsMessageHeader> _MessageHeaderList;

        private string _FullPath;

        private List<ImapMessageInfo> _MessageList;

        public ImapFolderInfo folderInfo
        {
            get
            {
                return this._folderInfo;
            }
            set
            {
                this._folderInfo = value;
            }
        }

        public string type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        public TreeNode TreeNode
        {
            get
            {
                return this._TreeNode;
            }
            set
            {
                this._TreeNode = value;
            }
        }

        public TreeNode tempTreeNode
        {
            get
            {
                return this._tempTreeNode;
            }
            set
            {
                this._tempTreeNode = value;
            }
        }

        public List<clsMessageHeader> MessageHeaderList
        {
            get
            {
                return this._MessageHeaderList;
            }
            set
            {
                this._MessageHeaderList = value;
            }
        }

        public string FullPath
        {
            get
            {
                return this._FullPath;
            }
            set
            {
                this._FullPath = value;
            }
        }

        public List<ImapMessageInfo> MessageList
        {
            get
            {
                return this._MessageList;
            }
            set
            {
                this._MessageList = value;
            }
        }
    }

    /// <summary>
    /// Links a folder path inside an archive to its archive entry, the path used in the folder tree
    /// and the node shown for it; FolderPath and FolderTreePath are set independently and may
    /// differ.
    /// </summary>
    public class OLMFolderInfo
    {
        private string _FolderPath;

        private SevenZip.ArchiveFileInfo _entry;

        private string _FolderTreePath;

        private TreeNode _TreeNode;

        public string FolderPath
        {
            get
            {
                return this._FolderPath;
            }
            set
            {
                this._FolderPath = value;
            }
        }

        public SevenZip.ArchiveFileInfo entry
        {
            get
            {
                return this._entry;
            }
            set
            {
                this._entry = value;
            }
        }

        public string FolderTreePath
        {
            get
            {
                return this._FolderTreePath;
            }
            set
            {
                this._FolderTreePath = value;
            }
        }

        public TreeNode TreeNode
        {
            get
            {
                return this._TreeNode;
            }
            set
            {
                this._TreeNode = value;
            }
        }
    }    
}
