/*
 * Small helpers that switch Form1's controls between busy and idle states. ShowWaitPanel disables
 * the folder tree, clears the message list and shows the wait panel and spinner, and ResetProgress
 * reverses those steps and zeroes the progress bar. StartMarqueeProgress and StopMarqueeProgress
 * change only the progress bar style and status texts, and BeginTargetTreeUpdate must be paired
 * with EndTargetTreeUpdate around tree changes.
 */
using System;
using System.Windows.Forms;
using System.Net.Security;


using System.Runtime;
using System.Resources;
using System.Runtime.InteropServices;
using System.Management;
using System.Runtime.InteropServices.ComTypes;
using SevenZip;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Identity.Client;
using System.IO.MemoryMappedFiles;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using BrightIdeasSoftware;
using Aspose.Email.Options;

namespace SyreNor
{
    public partial class Form1 : Form
    {
        private void UpdateWindowTitle()
        {
            // Caches the title from pd in PdName before building the caption from it and
            // zdAPegSeIM.
            PdName = pd.pd_title;
            this.Text = PdName + " v" + zdAPegSeIM + " - Starter Edition";
        }

        private void AssignTargetFolderImages()
        {
            folderTreeView.ImageList = folderImageList;
        }

        private void StartMarqueeProgress()
        {
            progressBar.Style = ProgressBarStyle.Marquee;
            statusLabel.Text = "Processing...";
            lblWaitStatus.Text = "Please wait...";
        }

        private void StopMarqueeProgress()
        {
            progressBar.Style = ProgressBarStyle.Blocks;
            statusLabel.Text = "";
            lblWaitStatus.Text = "Completed";
        }

        #region Treeview

        private void BeginTargetTreeUpdate()
        {
            // Suspends tree repainting until EndTargetTreeUpdate runs, so a missing end call
            // leaves the tree without redraws.
            folderTreeView.BeginUpdate();
        }

        private void EndTargetTreeUpdate()
        {
            folderTreeView.EndUpdate();
        }
        #endregion
        #region Properties
        private void ShowWaitPanel()
        {
            folderTreeView.Enabled = false;
            listViewMessageList.ClearObjects();
            waitPanel.Visible = true;
            loadingCircle.Active = true;
            lblPleaseWait.Visible = true;
        }

        private void SetMessageListColumnHeaders()
        {
            columnSender.Text = "Subject";
            columnSubject.Text = "From";
            columnDate.Text = "Date";
        }
        #endregion
        #region ProgressBar
        /// <summary>
        /// Leaves the bar's Style untouched, so StopMarqueeProgress is what returns it from Marquee
        /// to Blocks.
        /// </summary>
        private void ResetProgress()
        {
            progressBar.Value = 0;
            statusLabel.Text = "";
            folderTreeView.Enabled = true;
            waitPanel.Visible = false;
            loadingCircle.Active = false;
            lblPleaseWait.Visible = false;
        }
        #endregion

        #region Architecture
        /// <summary>
        /// Matches the signature of the Windows IsWow64Process call: a process handle in, the WOW64
        /// result out, and success as the return value.
        /// </summary>
        private delegate bool IsWow64ProcessDelegate([System.Runtime.InteropServices.In] IntPtr handle, out bool isWow64Process);
        #endregion
    }
}
