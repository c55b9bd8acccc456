using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Microsoft.Win32;

namespace SyreNor
{
    public partial class Form1 : Form
    {
        // Reads back the licence values that SAVE_product_Info writes and sets up the product descriptor.
        private void get_product_Info()
        {
            pd = new Product();
            // CreateSubKey opens the key or creates it when absent, so key is never null here; a
            // missing value reads as "".
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(VxTPcDOKjv))
            {
                pd.pd_license_key = (string)key.GetValue("license", "");
            }
            PdName = pd.pd_title;
        }

        // Reads back the licensed e-mail that SAVE_email_Info writes; the licence counts only once the
        // licence server accepts it, else the program runs as a trial.
        private void get_email_Info()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(VxTPcDOKjv))
            {
                pd.email = (string)key.GetValue("email", "");
            }
            string refusal;
            bool licensed = SyreNor.Licensing.LicenseServer.Activate(pd.email, pd.pd_license_key, out refusal);
            zdAPegSeIM = licensed ? "Licensed" : "Trial";
            lc = new Lisense { Product = pd.pd_title, Plan = zdAPegSeIM, email_id = pd.email, STATUS = zdAPegSeIM };
        }

        // Keeps the picked sources that can be opened: files or folders that exist, each once.
        private void GetCheckListItems()
        {
            // Paths compare case-sensitively, so two entries differing only in letter case both
            // stay; of exact duplicates the first in list order is kept.
            sourceFileListData = sourceFileListData.Where(s => File.Exists(s.FilePath) || Directory.Exists(s.FilePath))
                .GroupBy(s => s.FilePath).Select(g => g.First()).ToList();
        }

        private void BrowseLoadDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            BrowseLoadDialog dialog = (BrowseLoadDialog)sender;
            // A cancelled dialog or an empty pick leaves the loaded tree and message list as they
            // were.
            if (dialog.DialogResult != DialogResult.OK || dialog.sourceFileListData.Count == 0)
            {
                return;
            }
            sourceFileListData = dialog.sourceFileListData;
            isFolderSelectionOption = dialog.isFolderSelectionOption;
            SourceOLMPath = sourceFileListData[0].FilePath;
            FileType = "OLM";
            // Cleared before the worker starts, so nodes and rows from the earlier source never
            // mix with the new ones.
            folderTreeView.Nodes.Clear();
            listViewMessageList.ClearObjects();
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(BkgrdMIG_DoWork);
            worker.RunWorkerAsync();
        }

        // Preview of an OLM item: the file the converter wrote for it is read again.
        private void ShowOlmMessage(clsMessageHeader header)
        {
            ShowMessagePreview(olmConverter.LoadItemAsMapiMessage(header.emlfilepath));
        }

        // Preview of an IMAP message: fetched from the selected folder by its sequence number.
        private void ShowImapMessage(clsMessageHeader header)
        {
            // IMAP sequence numbers count within the selected folder, so the folder is selected
            // again before the fetch.
            source_imap_client.SelectFolder(selectedImapFolder.folderInfo.Name);
            ShowMessagePreview(MapiMessage.FromMailMessage(source_imap_client.FetchMessage(imapMessageList[header.no].SequenceNumber)));
        }

        private void ShowMessagePreview(MapiMessage message)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("From: " + message.SenderName + " <" + message.SenderEmailAddress + ">");
            foreach (IGrouping<MapiRecipientType, MapiRecipient> kind in message.Recipients.GroupBy(r => r.RecipientType))
            {
                // Any recipient type other than Cc or Bcc is listed under "To: ".
                string label = kind.Key == MapiRecipientType.MAPI_CC ? "Cc: " : kind.Key == MapiRecipientType.MAPI_BCC ? "Bcc: " : "To: ";
                text.AppendLine(label + string.Join("; ", kind.Select(r => r.DisplayName + " <" + r.EmailAddress + ">")));
            }
            text.AppendLine("Date: " + message.DeliveryTime);
            text.AppendLine("Subject: " + message.Subject);
            text.AppendLine();
            text.Append(message.Body);
            // CRLF is folded to LF first so mixed endings come out alike: "a\r\nb\nc" gives
            // "a\nb\nc", then Environment.NewLine per break; replacing "\n" alone would turn
            // "\r\n" into "\r\r\n".
            txtMessagePreview.Text = text.ToString().Replace("\r\n", "\n").Replace("\n", Environment.NewLine);

            listViewAttachments.Items.Clear();
            string attachmentFolder = Path.Combine(tempPath, "OLMAttachments", "Preview");
            Directory.CreateDirectory(attachmentFolder);
            foreach (MapiAttachment attachment in message.Attachments)
            {
                // Each attachment gets a folder named by its index (0, 1, 2...), so two
                // attachments with one name don't overwrite each other; GetFileName drops any
                // folder part of the name.
                string file = Path.Combine(attachmentFolder, listViewAttachments.Items.Count.ToString(), Path.GetFileName(attachment.FileName));
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                int icon = -1;
                if (CreateFile(file, attachment.BinaryData))
                {
                    try
                    {
                        icon = iconListManager.AddFileIcon(file);
                    }
                    catch
                    {
                        // The shell's icons can't be had here: the attachment is listed without one.
                    }
                }
                // The row is added even when the file wasn't written; Tag holds the path it was
                // meant for.
                listViewAttachments.Items.Add(new ListViewItem(attachment.FileName, icon) { Tag = file });
            }
        }
    }
}
