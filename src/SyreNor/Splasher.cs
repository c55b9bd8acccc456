/*
 * Keeps one splash form in a static slot: Show builds the given type through its parameterless
 * constructor and displays it, and Close closes it and empties the slot, so a second Close does
 * nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyreNor
{
    // Shows the splash window while the main window starts; the main window closes it when it loads.
    public static class Splasher
    {
        private static Form splash;

        public static void Show(Type splashFormType)
        {
            splash = (Form)Activator.CreateInstance(splashFormType);
            splash.Show();
            // Paints the form at once, before the thread next handles messages.
            splash.Update();
        }

        public static void Close()
        {
            if (splash != null)
            {
                splash.Close();
                splash = null;
            }
        }
    }

    public class frmSplash : Form
    {
        private Label lblTitle;

        public frmSplash()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.SuspendLayout();
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            this.lblTitle.Font = new Font(FontFamily.GenericSansSerif, 16F, FontStyle.Bold);
            this.lblTitle.Text = System.Configuration.ConfigurationManager.AppSettings["ProductTitle"];
            this.lblTitle.Name = "lblTitle";
            this.ClientSize = new Size(420, 160);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = Color.White;
            this.ShowInTaskbar = false;
            this.Name = "frmSplash";
            this.ResumeLayout(false);
        }
    }
}
