using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace SyreNor.Tests
{
    public class LicenceTests
    {
        /// <summary>
        /// The registry path comes from the RegistryKey app setting, under HKEY_CURRENT_USER.
        /// </summary>
        private static string RegistryKeyPath
        {
            get { return System.Configuration.ConfigurationManager.AppSettings["RegistryKey"]; }
        }

        /// <summary>
        /// Writes the trial start as yyyy-MM-dd text. CreateSubKey opens the key or creates it.
        /// </summary>
        private static void SetTrialStart(DateTime day)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryKeyPath))
            {
                key.SetValue("trialstart", day.ToString("yyyy-MM-dd"));
            }
        }

        [Fact]
        public void TrialGoesOnAndTheWindowRunsAsATrial()
        {
            // Three days into the trial still gives "Trial".
            SetTrialStart(DateTime.Today.AddDays(-3));
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();

                Assert.Equal("Trial", Ui.Get<string>(form, "zdAPegSeIM"));
                Assert.True(form.Visible);
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void AKeyEnteredAtStartIsRefusedAndChangesNothing()
        {
            SetTrialStart(DateTime.Today);
            Ui.Run(() =>
            {
                string refusal = null;
                int daysShown = 0;
                // Built directly, so the evaluation dialog's answer is in place before Show brings
                // it up.
                var form = new Form1();
                Ui.Answer<EvaluationsDlg>(dialog =>
                {
                    // The label's first word is the number of days left. A trial started today
                    // shows 15.
                    daysShown = int.Parse(dialog.lb_count_days.Text.Split(' ')[0]);
                    dialog.txtmailaccountname.Text = "someone@example.com";
                    dialog.txtemaillicensekey.Text = "ABCD-1234-EFGH";
                    Ui.AnswerMessageBox("OK", text => refusal = text);
                    Ui.Click(dialog, "btnActivate");
                    // A refused key leaves the dialog open, and Continue is needed to close it.
                    Assert.True(dialog.Visible);
                    Ui.Click(dialog, "btnContinue");
                });
                form.Show();
                Ui.WaitFor(() => Application.OpenForms.OfType<EvaluationsDlg>().Count() == 0);

                Assert.Equal(15, daysShown);
                Assert.Contains("refused", refusal);
                Assert.Equal("Trial", Ui.Get<string>(form, "zdAPegSeIM"));
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryKeyPath))
                {
                    // No licence value was stored.
                    Assert.Null(key.GetValue("license"));
                }
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void AnExpiredTrialRunsAsTrialVersion()
        {
            // Forty days after the start the mode turns to "Trial Version".
            SetTrialStart(DateTime.Today.AddDays(-40));
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();

                Assert.Equal("Trial Version", Ui.Get<string>(form, "zdAPegSeIM"));
                Assert.EndsWith(" Trial Version", form.Text);
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void RegistrationRefusesAKeyAndKeepsTheLicenceRecord()
        {
            SetTrialStart(DateTime.Today);
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                Lisense before = Ui.Get<Lisense>(form, "lc");
                string refusal = null;
                Ui.Answer<Registration>(dialog =>
                {
                    Ui.Get<TextBox>(dialog, "txtEmail").Text = "someone@example.com";
                    Ui.Get<TextBox>(dialog, "txtKey").Text = "ABCD-1234-EFGH";
                    Ui.AnswerMessageBox("OK", text => refusal = text);
                    Ui.Click(dialog, "btnActivate");
                    dialog.Close();
                });

                Ui.Get<ToolStripMenuItem>(form, "registerToolStripMenuItem").PerformClick();

                Assert.Contains("refused", refusal);
                // The same Lisense instance is kept, not replaced by the refused key.
                Assert.Same(before, Ui.Get<Lisense>(form, "lc"));
                Assert.Equal("Trial", before.Plan);
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void ClosingAsksAndNoKeepsTheWindowOpen()
        {
            SetTrialStart(DateTime.Today);
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                string question = null;
                // Answered before Close because the question shows while the window closes.
                Ui.AnswerMessageBox("No", text => question = text);

                form.Close();
                Ui.WaitFor(() => question != null);

                Assert.Equal("Are you sure you want to exit?", question);
                // Still visible means that No cancelled the close.
                Assert.True(form.Visible);
                Ui.Dispose(form);
            });
        }
    }
}
