using System;
using System.Windows.Forms;
using System.Net.Security;


using ZIMBRA = Aspose.Email;
using PROTOCOLS = Aspose.Email.Clients.Imap;
using EWS = Microsoft.Exchange.WebServices.Data;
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
using Paravit;
using Aspose.Email.Options;

namespace SyreNor
{
    public partial class Form1 : Form
    {
        private void UpdateWindowTitle()
        {
            PdName = pd.pd_title;
            this.Text = PdName + " v" + zdAPegSeIM + " - Starter Edition";
        }

        private void AssignTargetFolderImages()
        {
            WMCOxvkwFl.ImageList = bKY33RV11M;
        }

        private void StartMarqueeProgress()
        {
            ehPOc3IIl6.Style = ProgressBarStyle.Marquee;
            tgBOFXFKEL.Text = "Processing...";
            vE83uxGCJx.Text = "Please wait...";
        }

        private void StopMarqueeProgress()
        {
            ehPOc3IIl6.Style = ProgressBarStyle.Blocks;
            tgBOFXFKEL.Text = "";
            vE83uxGCJx.Text = "Completed";
        }

        #region Treeview

        private void BeginTargetTreeUpdate()
        {
            WMCOxvkwFl.BeginUpdate();
        }

        private void EndTargetTreeUpdate()
        {
            WMCOxvkwFl.EndUpdate();
        }
        #endregion
        #region Properties
        private void ShowWaitPanel()
        {
            WMCOxvkwFl.Enabled = false;
            CrlOiuVPoT.ClearObjects();
            EeP3K5F387.Visible = true;
            yv93GeBZ1E.Active = true;
            Mf63WxSo1W.Visible = true;
        }

        private void SetMessageListColumnHeaders()
        {
            GHyOXR65Sx.Text = "Subject";
            tIvOV0kZSI.Text = "From";
            oNxOQvq8nH.Text = "Date";
        }
        #endregion
        #region ProgressBar
        private void ResetProgress()
        {
            ehPOc3IIl6.Value = 0;
            tgBOFXFKEL.Text = "";
            WMCOxvkwFl.Enabled = true;
            EeP3K5F387.Visible = false;
            yv93GeBZ1E.Active = false;
            Mf63WxSo1W.Visible = false;
        }
        #endregion

        #region Architecture
        private delegate bool IsWow64ProcessDelegate([System.Runtime.InteropServices.In] IntPtr handle, out bool isWow64Process);
        #endregion
    }
}
