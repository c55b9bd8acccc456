namespace SyreNor
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;

    public partial class SaveData : System.Windows.Forms.Form
    {
        private void FoldertreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Stop redrawing:     
            FoldertreeView.BeginUpdate();
        }

        private void FoldertreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Restart redrawing:     
            FoldertreeView.EndUpdate();

        }
        void unlockform()
        {
            StartBtn.Enabled = false;
            FoldertreeView.Enabled = false;
            optionsButton.Enabled = false;
            DownloadOptions.Enabled = false;
            fastObjectListView1.Enabled= false;
            Timeout = Convert.ToInt32(DelayIntervalComboBox.Text);
            panel1.Visible = true;
            LoadingCircleControl1.Active = true;
        }
        void lockForm()
        {
            StartBtn.Enabled = true;
            FoldertreeView.Enabled = true;
            optionsButton.Enabled = true;
            DownloadOptions.Enabled = true;
            fastObjectListView1.Enabled = true;

            progressBar1.Value = 0;
            ProgressStatus.Text = "";
            panel1.Visible = false;
            LoadingCircleControl1.Active = false;
            CompletLabel.Text = "Sending Completed";

            MessageBox.Show("Data Sending Completed..!",pd.pd_title,MessageBoxButtons.OK,MessageBoxIcon.Information);
            Process.Start(OutputFile);

        }

    }
}
