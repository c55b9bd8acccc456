/*
 * Loads mail archives (.olm or .7z files) or already-extracted folders into folderTreeView,
 * together with licence, registry and string helpers. On load the form prepares its icon lists
 * and, when zdAPegSeIM is "Trial", shows an evaluation dialog whose result updates pd and the
 * title. BkgrdMIG_DoWork runs off the UI thread and gives each selected source its own root node
 * and temp folder. It then calls OpenOLMFile, which runs OLMFile (opens the archive), ReadOLMFile
 * (lists folder and file records) and ExtractFolderInfo (builds nodes through CreateSubPathOne).
 * The fields olmfolderInfo, olmfileInfo and FolderList are reset for each source and then copied
 * onto it, so sources must be processed one after another.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Net.Mail;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using CsvHelper;
 
namespace SyreNor
{
    public partial class Form1 : Form
    {
         
        /// <summary>
        /// Hashes the password with MD5 over its Encoding.Default bytes and returns 32 lowercase
        /// hex characters, two per byte ("x2" turns 0x0A into "0a"). Encoding.Default depends on
        /// the runtime and machine, so a password with non-ASCII characters can give different
        /// hashes on different systems.
        /// </summary>
        private string CreatePasswordCheck(string lstrPassword)
        {
            string lstrHash;
            byte[] lsthhash;
            StringBuilder sb = new StringBuilder();
            lsthhash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.Default.GetBytes(lstrPassword));
            for (int i = 0; i < lsthhash.Length; i++)
            {
                sb.Append(lsthhash[i].ToString("x2"));
            }
            lstrHash = sb.ToString();
            return lstrHash;
        }
        /// <summary>
        /// CreateSubKey opens the subkey named by VxTPcDOKjv under HKEY_CURRENT_USER, or creates it
        /// if it is missing, and then overwrites its "license" string value with KEY.
        /// </summary>
        private void SAVE_product_Info(string KEY)
        {
            string stringRootPath = VxTPcDOKjv;
            RegistryKey rKey = Registry.CurrentUser.CreateSubKey(stringRootPath);
            rKey.SetValue("license", KEY, RegistryValueKind.String);
        }

        /// <summary>
        /// Uses the same subkey as SAVE_product_Info but writes the "email" value, so the two
        /// values sit side by side.
        /// </summary>
        private void SAVE_email_Info(string UserName)
        {
            string stringRootPath = VxTPcDOKjv;
            RegistryKey rKey = Registry.CurrentUser.CreateSubKey(stringRootPath);
            rKey.SetValue("email", UserName, RegistryValueKind.String);
        }

        /// <summary>
        /// Both ends are inclusive, so a date exactly equal to startTime or endTime counts as
        /// inside. If startTime is later than endTime, no date can pass both tests and the result
        /// is false.
        /// </summary>
        private bool InTimePeriodFile(DateTime date, DateTime startTime, DateTime endTime)
        {
            if ((date >= startTime) && (date <= endTime))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Expects base64 text whose first four bytes are an Int32 giving the uncompressed length
        /// in the machine's byte order, followed by GZip data. For example, a prefix of 05 00 00 00
        /// on a little-endian machine sizes the buffer to 5 bytes, and that buffer is decoded as
        /// UTF-8.
        /// </summary>
        private static string UnCompressStringFunFile(String str)
        {
            byte[] bytes = Convert.FromBase64String(str);

            using (MemoryStream stream = new MemoryStream())
            {
                int msgLength = BitConverter.ToInt32(bytes, 0);
                // The four-byte length prefix is left out of the copy, so the GZip reader starts
                // right at the compressed header.
                stream.Write(bytes, 4, bytes.Length - 4);

                byte[] buffer = new byte[msgLength];

                // Write leaves the stream positioned at its end; without rewinding, the
                // decompressor would read nothing.
                stream.Position = 0;
                using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(stream, System.IO.Compression.CompressionMode.Decompress))
                {
                    // Only one Read call fills the buffer, and the buffer's size comes from the
                    // prefix rather than from the compressed data.
                    zip.Read(buffer, 0, buffer.Length);
                }

                return Encoding.UTF8.GetString(buffer);
            }
        }
        /// <summary>
        /// Encrypts the UTF-16 bytes of the text with AES and returns base64. Key and IV both come
        /// from Rfc2898DeriveBytes (PBKDF2) over a fixed passphrase and a fixed 13-byte salt, so
        /// the same input always gives the same output. DecryptFile must use exactly the same
        /// derivation to read it back.
        /// </summary>
        private static string EncryptFile(string plainText)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(plainText);
            using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
            {
                var EncryptionKey = "kovai";
                System.Security.Cryptography.Rfc2898DeriveBytes pdb = new System.Security.Cryptography.Rfc2898DeriveBytes(EncryptionKey, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
                // GetBytes continues one derived stream: the first 32 bytes become the 256-bit key
                // and the next 16 bytes the IV. Swapping these two calls, here or in DecryptFile,
                // would produce different values and break decryption.
                aes.Key = pdb.GetBytes(32);
                aes.IV = pdb.GetBytes(16);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, aes.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write))
                    {
                        cs.Write(bytes, 0, bytes.Length);
                        // Closing the CryptoStream writes the final padded block into ms; ToArray
                        // is called only after this, so no block is missing.
                        cs.Close();
                    }
                    plainText = Convert.ToBase64String(ms.ToArray());
                }
            }
            return plainText;
        }

        /// <summary>
        /// Reverses EncryptFile: base64 is decoded, the key and IV are derived the same way, the
        /// bytes are decrypted, and the result is read as UTF-16 to match Encoding.Unicode on the
        /// encrypting side.
        /// </summary>
        private static string DecryptFile(string encryptedText)
        {
            var EncryptionKey = "kovai";
            // Base64 never contains spaces, so any space here is treated as a '+' that an earlier
            // decoding step (such as form or URL decoding) turned into a space.
            encryptedText = encryptedText.Replace(" ", "+");
            byte[] bytes = Convert.FromBase64String(encryptedText);
            using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
            {
                System.Security.Cryptography.Rfc2898DeriveBytes pdb = new System.Security.Cryptography.Rfc2898DeriveBytes(EncryptionKey, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
                aes.Key = pdb.GetBytes(32);
                aes.IV = pdb.GetBytes(16);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, aes.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write))
                    {
                        cs.Write(bytes, 0, bytes.Length);
                        cs.Close();
                    }
                    encryptedText = Encoding.Unicode.GetString(ms.ToArray());
                }
            }
            return encryptedText;
        }
        /// <summary>
        /// Sets Checked to val on every node below tn, depth first. The base case and the loop both
        /// return false, so the recursion never returns true and never stops early. Each assignment
        /// to Checked can raise the tree's check events for that node.
        /// </summary>
        private bool CHECK_PATH(TreeNode tn, bool val)
        {
            if (tn.Nodes.Count == 0)
            {
                return false;
            }
            else
            {
                foreach (TreeNode tn1 in tn.Nodes)
                {
                    tn1.Checked = val;
                    if (CHECK_PATH(tn1, val))
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        private void Form1_Load(object sender, EventArgs e)
        {
            MethodInvoker mi = new MethodInvoker(() =>
            {
            });
             
            folderTreeView.Invoke(mi);
            try
            {
             
               
                // Both image lists use 32-bit colour and 16x16 images. They are handed to
                // IconListManager and attached to listViewAttachments only after these settings
                // are made. Any error here is swallowed, so loading continues without icons.
                smallIconList.ColorDepth = ColorDepth.Depth32Bit;
                largeIconList.ColorDepth = ColorDepth.Depth32Bit;
                smallIconList.ImageSize = new Size(
                16, 16);
                largeIconList.ImageSize = new Size(
                16, 16);
                iconListManager = new IconListManager(smallIconList, largeIconList);
                listViewAttachments.SmallImageList = smallIconList;
                listViewAttachments.LargeImageList = largeIconList;
            }
            catch
            {
            }

            // GetTempPath ends with a directory separator, which lets BkgrdMIG_DoWork append "UNM"
            // plus a number directly to form each source's temp folder.
            tempPath = System.IO.Path.GetTempPath();

            get_product_Info();
            get_email_Info();

            // Only the exact value "Trial" opens the modal evaluation dialog. The FormClosed
            // handler reads registrationForm.validity and handles three values: "valid", "cancel"
            // and "expirepd".
            if (zdAPegSeIM == "Trial")
            {
                EvaluationsDlg registrationForm = new EvaluationsDlg();
                registrationForm.Owner = this;
                registrationForm.pd = pd;
                registrationForm.StartPosition = FormStartPosition.CenterParent;
                registrationForm.FormClosed += (ss, ee) =>
                {
                    if (registrationForm.validity == "valid")
                    {
                        zdAPegSeIM = registrationForm.txtmailaccountname.Text;
                        // The reserved values "Trial" and "Licensed", as well as an empty or null
                        // name, leave pd.email unchanged.
                        if (zdAPegSeIM == "Trial" || zdAPegSeIM == "Licensed" || zdAPegSeIM == "" || zdAPegSeIM == null)
                        {
                        }
                        else
                        {
                            // Keeps the text before the first occurrence of "to". For example, "x
                            // to y" becomes "x " (with its trailing space), and that value is
                            // stored in both zdAPegSeIM and pd.email.
                            zdAPegSeIM = zdAPegSeIM.Split(new string[] { "to" }, StringSplitOptions.None)[0];

                            pd.email = zdAPegSeIM;
                        }
                        pd.pd_license_key = registrationForm.txtemaillicensekey.Text;
                        pd.pd_days_remains = registrationForm.lb_count_days.Text;
                    }
                    else if (registrationForm.validity == "cancel")
                    {
                        // Closing the main form from the dialog's close handler ends the session
                        // when the user cancels the evaluation dialog.
                        this.Close();
                    }
                    else if (registrationForm.validity == "expirepd")
                    {
                        // The title depends on how pd.pd_bit compares with reg_bit. The four
                        // listed offsets keep the plain pd.pd_title; any other value appends
                        // GlobalConfig.pd_version and " Trial Version".
                        zdAPegSeIM = "Trial Version";
                        if (pd.pd_bit == reg_bit + 80)
                        {
                            this.Text = pd.pd_title;
                        }
                        else if(pd.pd_bit==reg_bit + 160)
                        {
                            this.Text = pd.pd_title ;
                        }
                        else if (pd.pd_bit == reg_bit + 240)
                        {
                            this.Text = pd.pd_title;
                        }
                        else if (pd.pd_bit == reg_bit + 400)
                        {
                            this.Text = pd.pd_title;
                        }
                        else
                        {
                            this.Text = pd.pd_title + " " + GlobalConfig.pd_version + " Trial Version";
                        }
                        pd.pd_license_key = registrationForm.txtemaillicensekey.Text;
                        pd.email = registrationForm.txtmailaccountname.Text;
                        pd.pd_license_key = registrationForm.txtemaillicensekey.Text;
                    }
                };
                // ShowDialog blocks Form1_Load, and the FormClosed handler above runs before
                // ShowDialog returns.
                registrationForm.ShowDialog();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// For an archive source, OLMFile must run first: it fills source.zipfile, which
        /// ReadOLMFile then lists, and ReadOLMFile fills source.olmfolderInfo, which
        /// ExtractFolderInfo reads. Folder sources skip OLMFile and the converter setup.
        /// isTreeLoaded is set after either path, because the called methods catch their own
        /// exceptions instead of passing them up.
        /// </summary>
        private void OpenOLMFile(sourceFileList source, TreeNode RootNode)
        { 
            if (source.isFolderSelectionOption == false)
            {
                
                OLMFile(source);
                ReadOLMFile(source, RootNode);
                ExtractFolderInfo(RootNode, source);
                // Stores the extractor in the zipfile field as well as passing it to olmConverter,
                // together with the current ignoreMetafile setting.
                olmConverter.SetZipFile(zipfile = source.zipfile);
                olmConverter.SetIgnoreMetafile(ignoreMetafile);

            }
            else
            {
                ReadOLMFile(source, RootNode);
                ExtractFolderInfo(RootNode, source);
            }

            isTreeLoaded = true;
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread, so every control access below goes through Invoke
        /// when InvokeRequired is true. Sources are numbered from 1 in list order; that number
        /// names each temp folder, giving UNM1, UNM2 and so on.
        /// </summary>
        private void BkgrdMIG_DoWork(object sender, DoWorkEventArgs e)
        {
            TreeNode handler=null;
            int ImportCount = 0;

           GetCheckListItems();
            foreach (sourceFileList data in sourceFileListData)
            {
               
                ImportCount = ImportCount + 1;
                int imageindex=0;   
                // An existing file that was not chosen as a folder takes the archive path, which
                // also disables menuStrip. Folder sources and missing files take the second
                // branch, which does the same work without disabling the menu.
                if (System.IO.File.Exists(data.FilePath) && (!(data.isFolderSelectionOption)))
                {
                    try
                    {
                        if (folderTreeView.InvokeRequired)
                            folderTreeView.Invoke((MethodInvoker)delegate
                            {
                                menuStrip.Enabled = false;
                                waitPanel.Visible = true;
                                loadingCircle.Active = true;
                                lblWaitStatus.Text = "Loading.."
                                ;
                                // Invoke is synchronous, so handler already holds the new root
                                // node when OpenOLMFile runs below. If Add throws, handler keeps
                                // its value from the previous source, or null for the first one.
                                handler = folderTreeView.Nodes.Add(data.FilePath, data.FilePath, imageindex, imageindex);
                            });
                        else
                        {
                            menuStrip.Enabled = false;
                            waitPanel.Visible = true;
                            loadingCircle.Active = true;
                            lblWaitStatus.Text = "Loading..";
                            handler = folderTreeView.Nodes.Add(data.FilePath, data.FilePath, imageindex, imageindex);
                        }

                       
                    }
                    catch
                    {
                    }

                    try
                    {
                        // Example: with a temp path of "C:\Temp\" and the second source, this
                        // gives "C:\Temp\UNM2", which the next line turns into "C:/Temp/UNM2".
                        // OLMFile later adds a random subfolder under it.
                        data.tempPath = tempPath + @"UNM" + ImportCount.ToString();

                        data.tempPath = data.tempPath.Replace("\\", "/");
                       
                        // Exceptions are swallowed for each source, so one unreadable source does
                        // not stop the ones after it.
                        OpenOLMFile(data, handler);
                    }
                    catch
                    {

                    }

                    continue;
                }
                else
                {
                    try
                    {
                        if (folderTreeView.InvokeRequired)
                            folderTreeView.Invoke((MethodInvoker)delegate
                           {
                               waitPanel.Visible = true;
                               loadingCircle.Active = true;
                               lblWaitStatus.Text = "Loading.."
                               ;
                               handler = folderTreeView.Nodes.Add(data.FilePath, data.FilePath, imageindex, imageindex);
                           });
                        else
                        {
                            waitPanel.Visible = true;
                            loadingCircle.Active = true;
                            lblWaitStatus.Text = "Loading..";
                            handler = folderTreeView.Nodes.Add(data.FilePath, data.FilePath, imageindex, imageindex);
                        }

                       
                    }
                    catch
                    {
                    }
                    try
                    {
                        data.tempPath = tempPath + @"UNM" + ImportCount.ToString();
                        data.tempPath = data.tempPath.Replace("\\", "/");
                        
                        OpenOLMFile(data, handler);
                    }
                    catch
                    {

                    }
                    
                    continue;
                }
            }
        
            // Runs once after all sources: it re-enables the menu, hides the wait panel and
            // expands every node that CreateSubPathOne added.
            if (folderTreeView.InvokeRequired)
                folderTreeView.Invoke((MethodInvoker)delegate
                {
                    menuStrip.Enabled = true;
                    statusLabel.Visible = false;
                    folderTreeView.ExpandAll();
                    waitPanel.Visible = false;
                    loadingCircle.Active = false;

                });
            else
            {
                menuStrip.Enabled = true;
                statusLabel.Visible = false;
                folderTreeView.ExpandAll();
                waitPanel.Visible = false;
                loadingCircle.Active = false;
            }
            

            // Invoke blocks the worker until the modal message box is dismissed, so DoWork does
            // not finish before the user closes it.
            folderTreeView.Invoke((MethodInvoker)(() => MessageBox.Show("Conversion Completed. Please drag & drop your items.", pd.pd_title)));
        }
        /// <summary>
        /// Starts a hidden process from zPath and blocks the calling thread until it exits. Any
        /// exception, including a failure to start, is shown in a message box instead of being
        /// thrown.
        /// </summary>
        public void ExtractFile(string sourceArchive, string destination)
        {
            string zPath = System.Windows.Forms.Application.StartupPath + "";
            try
            {
                System.Diagnostics.ProcessStartInfo pro = new System.Diagnostics.ProcessStartInfo();
                pro.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                pro.FileName = zPath;
                pro.Arguments = string.Format("", sourceArchive, destination);
                System.Diagnostics.Process x = System.Diagnostics.Process.Start(pro);
                x.WaitForExit();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
        }
        /// <summary>
        /// Prepares one archive source. It disposes any earlier extractor and points SevenZip at
        /// the native library. It then clears the source's old temp folder, creates a fresh random
        /// subfolder and opens a new extractor. Any failure is only shown in statusLabel, so
        /// callers continue with whatever state source has at that point.
        /// </summary>
        public void OLMFile(sourceFileList source)
        {
       
             try
            {
                if (source.zipfile != null)
                {
                    source.zipfile.Dispose();
                }

                String path = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

                // The x64 library is used only when the OS is 64-bit and the process itself runs
                // 64-bit (IntPtr.Size == 8). A 32-bit process on a 64-bit OS loads
                // Components\7z.dll instead.
                if (IsOS64Bit() == true && IntPtr.Size == 8)
                {
                    SevenZip.SevenZipCompressor.SetLibraryPath(Path.Combine(path, "Components", "x64", "7z.dll"));
                }
                else
                {
                    SevenZip.SevenZipCompressor.SetLibraryPath(Path.Combine(path, "Components", "7z.dll"));
                }

                if (Directory.Exists(@source.tempPath))
                {
                    try
                    {
                        DirectoryInfo di = new DirectoryInfo(@source.tempPath);
                        RecursiveDelete(di);
                    }
                    catch
                    {
                    }
                }
                if (folderTreeView.InvokeRequired)
                    folderTreeView.Invoke((MethodInvoker)delegate
                    {
                        progressBar.Style = ProgressBarStyle.Marquee;
                        statusLabel.Text = "Uncompressing..."
                        ;
                        lblWaitStatus.Text = "Please wait.. Un-zipping source file";
                    });
                else
                {
                    progressBar.Style = ProgressBarStyle.Marquee;
                    statusLabel.Text = "Uncompressing...";
                    lblWaitStatus.Text = "Please wait.. Un-zipping source file";
                }

                try
                {
                    string pdSubPath;
                    // Example: "C:/Temp/UNM1" becomes "C:/Temp/UNM1/abcde", five lowercase letters
                    // from RandomString. source.tempPath is replaced with this subfolder, so
                    // calling OLMFile again would nest one level deeper.
                    pdSubPath = source.tempPath + @"/" + RandomString(5, true);
                    pdSubPath = pdSubPath.Replace("\\", "/");
                    Directory.CreateDirectory(@pdSubPath);
                    source.tempPath = pdSubPath;
                }
                catch
                {

                }

                //********Extracting the Zip File/Folder**********//

                string ext = Path.GetExtension(source.FilePath);
                // The extension test is case-insensitive, and ".olm" and ".7z" are opened the same
                // way. Any other extension opens no new extractor.
                if (ext.ToLower() == ".olm")
                {
                    source.zipfile = new SevenZip.SevenZipExtractor(source.FilePath);
                   
                }
                else if (ext.ToLower() == ".7z")
                {
                    source.zipfile = new SevenZip.SevenZipExtractor(source.FilePath);
                }

                if (folderTreeView.InvokeRequired)
                    folderTreeView.Invoke((MethodInvoker)delegate
                    {
                        progressBar.Style = ProgressBarStyle.Blocks;
                        statusLabel.Text = "";
                        lblWaitStatus.Text = "Please wait.. Securing mail items ";

                    });
                else
                {
                    progressBar.Style = ProgressBarStyle.Blocks;
                    statusLabel.Text = "";
                    lblWaitStatus.Text = "Please wait.. Securing mail items ";
                }
            }
            catch (Exception ex)
            {
                if (folderTreeView.InvokeRequired)
                    folderTreeView.Invoke((MethodInvoker)delegate
                    {
                        statusLabel.Text = ex.Message;
                    });
                else
                {
                    statusLabel.Text = ex.Message;
                }
            }
        }
        /// <summary>
        /// Each character is floor(26 * r + 65) with r in [0, 1), so it falls between 65 ('A') and
        /// 90 ('Z'). For example, r = 0.5 gives 78, which is 'N'. The result is lowercased when
        /// lowerCase is true.
        /// </summary>
        public  string RandomString(int size, bool lowerCase)
        {
            StringBuilder builder = new StringBuilder();
            Random random = new Random();
            char ch;
            for (int i = 0; i < size; i++)
            {
                ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
                builder.Append(ch);
            }
            if (lowerCase)
                return builder.ToString().ToLower();
            return builder.ToString();
        }
        /// <summary>
        /// Compares each folder path exactly and case-sensitively, and keeps scanning after a
        /// match. The loop after the entry scan in ReadOLMFile calls it once per file record, so
        /// that step costs files × folders comparisons.
        /// </summary>
        private bool check_folder_path_list(string FolderPath1)
        {
            bool retval = false;
            foreach (OLMFolderInfo item in olmfolderInfo)
            {
                try
                {
                    if (item.FolderPath == FolderPath1)
                    {
                        retval = true;
                    }
                }
                catch
                {
                }
            }
            return retval;
        }
        /// <summary>
        /// Rebuilds olmfolderInfo and olmfileInfo from scratch and copies them onto source. Archive
        /// directory entries become folder records. Each file entry becomes a file record whose
        /// FolderPath is its path without "/" plus its name; for example, "a/b/m1.xml" gives "a/b".
        /// Folders that are known only from file paths are added at the end. A folder source
        /// instead starts with one record for the chosen folder, tied to RootNode, and walks it
        /// with ReadNestedFolders.
        /// </summary>
        public  void ReadOLMFile(sourceFileList source, TreeNode RootNode)
        {
            try
            {

                olmfolderInfo = new List<OLMFolderInfo>();
                olmfileInfo = new List<OLMFileInfo>();

                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }

                if (source.isFolderSelectionOption == false)
                {
                    if (source.zipfile != null)
                    {
                        foreach (var entry in source.zipfile.ArchiveFileData)
                        {
                            try
                            {
                                // Directory entries with an empty name are skipped. Any entry that
                                // throws is skipped by itself, and the loop goes on with the next
                                // one.
                                if (entry.IsDirectory)
                                {

                                    try
                                    {
                                        if (!string.IsNullOrEmpty(entry.FileName))
                                        {
                                                var FolderInfo = new OLMFolderInfo();
                                                FolderInfo.FolderPath = entry.FileName;
                                                FolderInfo.entry = entry;
                                                olmfolderInfo.Add(FolderInfo);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                try
                                {
                                    // When ignoreMetafile is true, files under an attachments path
                                    // are kept only if their name contains ".xml" or ".rtf"
                                    // anywhere; all other files are kept whatever their path.
                                    if ((entry.FileName.ToLower().Contains(@"com.microsoft.__attachments") && ignoreMetafile == true))
                                    {
                                        if (entry.FileName.ToLower().Contains(@".xml"))
                                        {
                                            var FileInfo = new OLMFileInfo();
                                            FileInfo.FullFilePath = entry.FileName;
                                            FileInfo.entry = entry;
                                            string fileNameWitoutExt = Path.GetFileName(entry.FileName);
                                            FileInfo.FileName = fileNameWitoutExt;

                                            FileInfo.FolderPath = FileInfo.FullFilePath.Replace(@"/" + fileNameWitoutExt, "");
                                            // An entry at the archive top level has no "/" before
                                            // its name, so Replace changes nothing and FolderPath
                                            // equals the name. For example, "m1.xml" then gets
                                            // folder "Archive" and full path "Archive/m1.xml".
                                            if (FileInfo.FolderPath == fileNameWitoutExt)
                                            {
                                                FileInfo.FolderPath = "Archive";
                                                FileInfo.FullFilePath = FileInfo.FolderPath + @"/" + entry.FileName;
                                            }
                                            try
                                            {
                                                // Only the text before the first '!' is kept, so
                                                // "a/b!c" becomes "a/b".
                                                if (FileInfo.FolderPath.Contains("!"))
                                                {
                                                    string[] foldList = FileInfo.FolderPath.Split('!');
                                                    FileInfo.FolderPath = foldList[0];
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            olmfileInfo.Add(FileInfo);
                                        }
                                        else if (entry.FileName.ToLower().Contains(@".rtf"))
                                        {
                                            var FileInfo = new OLMFileInfo();
                                            FileInfo.FullFilePath = entry.FileName;
                                            FileInfo.entry = entry;
                                            string fileNameWitoutExt = Path.GetFileName(entry.FileName);
                                            FileInfo.FileName = fileNameWitoutExt;

                                            FileInfo.FolderPath = FileInfo.FullFilePath.Replace(@"/" + fileNameWitoutExt, "");
                                            if (FileInfo.FolderPath == fileNameWitoutExt)
                                            {
                                                FileInfo.FolderPath = "Archive";
                                                FileInfo.FullFilePath = FileInfo.FolderPath + @"/" + entry.FileName;
                                            }
                                            try
                                            {
                                                if (FileInfo.FolderPath.Contains("!"))
                                                {
                                                    string[] foldList = FileInfo.FolderPath.Split('!');
                                                    FileInfo.FolderPath = foldList[0];
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            olmfileInfo.Add(FileInfo);
                                        }
                                    }
                                    else
                                    {
                                        var FileInfo = new OLMFileInfo();
                                        FileInfo.FullFilePath = entry.FileName;
                                        FileInfo.entry = entry;
                                        string fileNameWitoutExt = Path.GetFileName(entry.FileName);
                                        FileInfo.FileName = fileNameWitoutExt;

                                        FileInfo.FolderPath = FileInfo.FullFilePath.Replace(@"/" + fileNameWitoutExt, "");
                                        if (FileInfo.FolderPath == fileNameWitoutExt)
                                        {
                                            FileInfo.FolderPath = "Archive";
                                            FileInfo.FullFilePath = FileInfo.FolderPath + @"/" + entry.FileName;
                                        }
                                        try
                                        {
                                            if (FileInfo.FolderPath.Contains("!"))
                                            {
                                                string[] foldList = FileInfo.FolderPath.Split('!');
                                                FileInfo.FolderPath = foldList[0];
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        olmfileInfo.Add(FileInfo);



                                    }

                                }
                                catch
                                {
                                }
                                }

                                if (folderTreeView.InvokeRequired)
                                    folderTreeView.Invoke((MethodInvoker)delegate
                                    {
                                        statusLabel.Text = entry.FileName;
                                    });
                                else
                                {
                                    statusLabel.Text = entry.FileName;
                                }
                            }
                            catch
                            {
                            }
                        }
                        // Folder records added here have no entry or TreeNode, only the FolderPath
                        // taken from the files.
                        if (olmfileInfo.Count > 0)
                        {
                            foreach (OLMFileInfo item in olmfileInfo)
                            {
                                try
                                {
                                    if (!(check_folder_path_list(item.FolderPath)))
                                    {
                                        var FolderInfo = new OLMFolderInfo();
                                        FolderInfo.FolderPath = item.FolderPath;
                                        olmfolderInfo.Add(FolderInfo);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        source.olmfileInfo = olmfileInfo;
                        source.olmfolderInfo = olmfolderInfo;
                    }
                }
                else
                {
                    
                    var FolderInfo = new OLMFolderInfo();
                    FolderInfo.FolderPath = source.FilePath;
                    FolderInfo.TreeNode = RootNode;
                    olmfolderInfo.Add(FolderInfo);
                    ReadNestedFolders(source.FilePath);
                    source.olmfileInfo = olmfileInfo;
                    source.olmfolderInfo = olmfolderInfo;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Rebuilds a path segment by segment with Path.Combine, cutting each segment at its first
        /// '!'. A segment containing ':' gets a separator appended, because Combine("C:", "data")
        /// gives the drive-relative "C:data". Example: "C:\data\Inbox!x\sub" becomes "C:\", then
        /// "C:\data", then "C:\data\Inbox", then "C:\data\Inbox\sub". A leading "/" in the input is
        /// kept.
        /// </summary>
        private string GetRelativePath(string source)
        {
            string retval = source.StartsWith("/") ? "/" : "";
           
            foreach (var subfolder in source.Split(Path.DirectorySeparatorChar))
            {
                string subf = subfolder;
                if (subfolder.Contains(@":"))
                {
                    subf = subfolder + Path.DirectorySeparatorChar;
                }
                if (subfolder.Contains("!"))
                {
                    subf = subfolder.Split('!')[0];
                }
              
                retval = Path.Combine(retval, subf);
            }
            return retval;
        }
        /// <summary>
        /// Walks the directory depth first. Files are added as records with no archive entry, and
        /// each subfolder is added once (checked by check_folder_path_dupicate) before its own
        /// contents are read. A failure inside one subfolder skips only that subtree. Both lists
        /// are the shared fields that ReadOLMFile has just reset.
        /// </summary>
        private void ReadNestedFolders(string directory)
        {
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(@directory);
                foreach (FileInfo file in dirInfo.GetFiles())
                {

                    var FileInfo = new OLMFileInfo();
                    FileInfo.FullFilePath = file.FullName;
                    string fileNameWitoutExt = Path.GetFileName(file.FullName);
                        FileInfo.FileName = fileNameWitoutExt;

                        // Removes the directory separator and file name, so "C:\x\y\m.eml" gives
                        // FolderPath "C:\x\y".
                        FileInfo.FolderPath = FileInfo.FullFilePath.Replace(Path.DirectorySeparatorChar + fileNameWitoutExt, "");
                        if (FileInfo.FolderPath == fileNameWitoutExt)
                        {
                            FileInfo.FolderPath = "Archive";
                            FileInfo.FullFilePath = FileInfo.FolderPath + @"/" + file.FullName;
                        }
                        try
                        {
                            if (FileInfo.FolderPath.Contains("!"))
                            {
                                FileInfo.FolderPath = GetRelativePath(FileInfo.FolderPath);
                            }
                        }
                        catch
                        {
                        }
                        olmfileInfo.Add(FileInfo);

                }
                foreach (DirectoryInfo dir in dirInfo.GetDirectories())
                {
                    try
                    {
                       
                      
                        var FolderInfo = new OLMFolderInfo();
                        FolderInfo.FolderPath = GetRelativePath(dir.FullName);
                        FolderInfo.FolderTreePath = FolderInfo.FolderPath;
                            if (!(check_folder_path_dupicate(FolderInfo)))
                            {
                                olmfolderInfo.Add(FolderInfo);                                
                            }
                        ReadNestedFolders(dir.FullName);
                    

                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same exact, case-sensitive path comparison as check_folder_path_list, but it stops at
        /// the first match.
        /// </summary>
        private bool check_folder_path_dupicate(OLMFolderInfo item)
        {
            bool retval = false;
            foreach (OLMFolderInfo item1 in olmfolderInfo)
            {
                if (item1.FolderPath == item.FolderPath)
                {
                    retval = true;
                    break;
                }
            }

            return retval;
        }
        /// <summary>
        /// Turns each folder record into a path using '\' as separator and hands it to
        /// CreateSubPathOne. Example: "A/com.microsoft.__storages/root/B" becomes
        /// "A\com.microsoft.__storages\root\B", then "A\\root\B", then "A\\\B"; empty parts are
        /// skipped later, so nodes A and B are built. The removals apply to any matching substring,
        /// including inside folder names.
        /// </summary>
        public void ExtractFolderInfo(TreeNode RootNode, sourceFileList source)
        {
            FolderList = new List<clsFolderList>();
            foreach (OLMFolderInfo item in source.olmfolderInfo)
            {
                string TreePath = item.FolderPath;
                if (source.isFolderSelectionOption)
                {
                    // For folder sources the chosen folder's own path is removed, so tree paths
                    // start below it; the root record itself becomes empty and is skipped further
                    // down.
                    TreePath = TreePath.Replace(source.FilePath + Path.DirectorySeparatorChar, "").Replace(source.FilePath, "");
                }

                TreePath = TreePath.Replace('/', '\\');
                TreePath = TreePath.Replace("com.microsoft.__storages", "");
                TreePath = TreePath.Replace("root", "");
                // This runs after '/' has become '\', so the "/" that replaces "!ipm_" stays
                // inside a single node label instead of splitting the path.
                TreePath = TreePath.Replace("!ipm_", @"/");

                item.FolderTreePath = TreePath;
                if(source.isFolderSelectionOption==false)
                { 
                    CreateSubPathOne(RootNode, TreePath, '\\', item);
                }
                else
                {
                    TreePath = TreePath.Replace(source.FilePath, "");
                    if(!string.IsNullOrEmpty(TreePath))
                    { 
                        CreateSubPathOne(RootNode, TreePath, '\\', item);
                    }
                }
            }
            // The finished list moves onto source, and the field gets a new empty list, so the
            // next source does not add to this one's list.
            source.FolderList = FolderList;
            FolderList = new List<clsFolderList>();
           
        }
        /// <summary>
        /// Walks path one part at a time on the UI thread, building an aggregated key such as "A\"
        /// and then "A\B\". It looks the key up anywhere under RootNode and creates a checked node
        /// under the previous one only if the key is missing. Each new node is also recorded in
        /// FolderList. Example: "A\B" and then "A\C" give one A node with children B and C.
        /// item.TreeNode gets the deepest node, or null when path has no non-empty parts.
        /// </summary>
        private void CreateSubPathOne(TreeNode RootNode, string path, char pathSeparator, OLMFolderInfo item)
        {
            TreeNode lastNode = null;
            string subPathAgg = string.Empty;

            MethodInvoker buildPath = delegate
            {
                statusLabel.Text = path;
                foreach (string subPath in path.Split(pathSeparator))
                {
                    if (subPath != "")
                    {
                        subPathAgg = subPathAgg + subPath + pathSeparator.ToString();
                        TreeNode[] nodes = RootNode.Nodes.Find(subPathAgg, true);
                        if (nodes.Length == 0)
                        {
                            int imageindex = GetFolderImageIndex(subPath, subPath);
                            if (lastNode == null)
                            {
                                lastNode = RootNode.Nodes.Add(subPathAgg, subPath, imageindex, imageindex);
                            }
                            else
                            {
                                lastNode = lastNode.Nodes.Add(subPathAgg, subPath, imageindex, imageindex);
                            }
                            lastNode.Checked = true;
                            clsFolderList newList = new clsFolderList();
                            // FullPath is built from node texts joined by the tree's
                            // PathSeparator, starting with the root node's text, which is the
                            // source path.
                            newList.FullPath = lastNode.FullPath;
                            newList.type = GetFolderContainerClass(subPath);
                            newList.TreeNode = lastNode;
                            FolderList.Add(newList);
                        }
                        else
                        {
                            lastNode = nodes[0];
                        }
                    }
                }
                item.TreeNode = lastNode;
            };

            // Invoke runs buildPath synchronously on the UI thread, so item.TreeNode and
            // FolderList are updated before this method returns, whichever way it is called.
            if (folderTreeView.InvokeRequired)
            {
                folderTreeView.Invoke(buildPath);
                return;
            }
            buildPath();
        }
        
    }
}
