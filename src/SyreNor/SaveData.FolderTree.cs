namespace SyreNor
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;

    public partial class SaveData : System.Windows.Forms.Form
    {
        /// <summary>
        /// Suspends repainting of treeView2 while the selection changes; the matching EndUpdate is
        /// in FoldertreeView_AfterSelect.
        /// </summary>
        private void FoldertreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Stop redrawing:     
            treeView2.BeginUpdate();
        }

        private void FoldertreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Restart redrawing:     
            treeView2.EndUpdate();

        }
        /// <summary>
        /// Disables the inputs and shows the busy panel for the length of a run. It also reads
        /// splitSize from comboBox1, which throws FormatException if the text is not a whole
        /// number.
        /// </summary>
        void unlockform()
        {
            BrowseButton.Enabled = false;
            treeView2.Enabled = false;
            button1.Enabled = false;
            groupBox3.Enabled = false;
            fastObjectListView1.Enabled= false;
            splitSize = Convert.ToInt32(comboBox1.Text);
            panel1.Visible = true;
            loadingCircle1.Active = true;
        }
        /// <summary>
        /// Re-enables the inputs, resets the progress display and reports completion. The message
        /// box blocks, so the destination folder opens only after the user dismisses it.
        /// </summary>
        void lockForm()
        {
            BrowseButton.Enabled = true;
            treeView2.Enabled = true;
            button1.Enabled = true;
            groupBox3.Enabled = true;
            fastObjectListView1.Enabled = true;

            progressBar1.Value = 0;
            label1.Text = "";
            panel1.Visible = false;
            loadingCircle1.Active = false;
            label2.Text = "Sending Completed";

            MessageBox.Show("Data Sending Completed..!",pd.pd_title,MessageBoxButtons.OK,MessageBoxIcon.Information);
            // Opens the output folder with the shell's default handler.
            Process.Start(_destinationPath);

        }

    }
}
