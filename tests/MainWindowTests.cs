using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SyreNor.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void CategoryButtonChangesTheCaptionAboveTheFolderTree()
        {
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                var bar = Ui.Get<OutlookStyleControls.OutlookBar>(form, "outlookBar");

                // Single fails the test if no category button, or more than one, is captioned
                // Contacts.
                bar.Controls.OfType<Button>().Single(b => b.Text == "Contacts").PerformClick();

                Assert.Equal("Contacts", Ui.Get<Label>(form, "lblFolderCaption").Text);
                Ui.Dispose(form);
            });
        }
    }
}
