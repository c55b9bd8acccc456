using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace SyreNor.Tests
{
    // Runs a window test on its own STA thread and pumps its messages; answers modal dialogs.
    internal static class Ui
    {
        /// <summary>
        /// Queue of tests, consumed one at a time by the single UI thread for the life of the
        /// process.
        /// </summary>
        private static readonly System.Collections.Concurrent.BlockingCollection<Action> Work = new System.Collections.Concurrent.BlockingCollection<Action>();
        private static Thread uiThread;

        // Every window test runs on one STA thread, as the program's windows do.
        public static void Run(Action test)
        {
            // Created on the first Run and reused; as a background thread it never keeps the test
            // process alive.
            if (uiThread == null)
            {
                uiThread = new Thread(() =>
                {
                    foreach (Action work in Work.GetConsumingEnumerable()) work();
                });
                uiThread.SetApartmentState(ApartmentState.STA);
                uiThread.IsBackground = true;
                uiThread.Start();
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                // A failure is caught on the UI thread and rethrown on the caller with its stack;
                // done is set in finally so a throwing test still releases the caller.
                Work.Add(() =>
                {
                    try { test(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        // When a form of type T shows (modal or not), hands it to the answer.
        public static void Answer<T>(Action<T> answer) where T : Form
        {
            // A Windows Forms timer ticks on this thread's message loop, also inside a modal
            // dialog's loop, so it can reach a form shown with ShowDialog. It polls every 50 ms
            // and keeps running if no such form ever shows.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                // Stopped before the answer runs, so a tick during the answer's own message
                // pumping never hands over the same form twice.
                timer.Stop();
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }

        public static void WaitFor(Func<bool> done, int seconds = 60)
        {
            DateTime until = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.Now > until) throw new TimeoutException("The window did not get there in time.");
                // Pumping messages lets timers, answers and handlers run while the UI thread
                // waits.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Get<T>(object owner, string name)
        {
            // Base types are walked because GetField does not return private fields declared on a
            // base class.
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static void Set(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(owner, value);
        }

        public static void Click(object owner, string buttonName)
        {
            Get<Button>(owner, buttonName).PerformClick();
        }

        // When a message box shows on this thread, presses its button and hands its text to seen.
        public static void AnswerMessageBox(string button, Action<string> seen)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Mono's message box is found by its type name, and its text is read from its
                // private field.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                if (box == null) return;
                timer.Stop();
                timer.Dispose();
                // seen runs before the button is pressed, so a box answer armed inside seen is
                // already ticking when this box closes.
                seen(Get<string>(box, "msgbox_text"));
                // The ampersand of a mnemonic is removed before comparing captions.
                box.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == button).PerformClick();
            };
            timer.Start();
        }

        // Disposes the main window with the dialogs it owns (Mono fails to finalize an owned form).
        public static void Dispose(Form form)
        {
            foreach (Form owned in form.OwnedForms) owned.Dispose();
            form.Dispose();
        }

        public static void CallHandler(object owner, string handler)
        {
            // Only non-public instance methods are found; the handler gets the owner as sender and
            // EventArgs.Empty.
            owner.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { owner, EventArgs.Empty });
        }

        public static TreeNode FindNode(TreeView tree, string text)
        {
            return tree.Nodes.Cast<TreeNode>().SelectMany(Flatten).FirstOrDefault(n => n.Text == text);
        }

        private static System.Collections.Generic.IEnumerable<TreeNode> Flatten(TreeNode node)
        {
            // Depth first, a parent before its children, so FindNode returns the first match in
            // that order.
            return new[] { node }.Concat(node.Nodes.Cast<TreeNode>().SelectMany(Flatten));
        }

        // Opens the main window as Program does, going on with the trial at the evaluation dialog.
        public static Form1 OpenMainWindow()
        {
            var form = new Form1();
            // Armed before Show, since the evaluation dialog may appear while Show runs.
            Answer<EvaluationsDlg>(dialog => Click(dialog, "btnContinue"));
            form.Show();
            WaitFor(() => Application.OpenForms.OfType<EvaluationsDlg>().Count() == 0);
            return form;
        }

        // Export: opens the export dialog from the main window, picks the format, the destination and the
        // options, presses Start and returns the message the dialog ends with.
        public static string Export(Form1 form, string format, string destination, Action<SaveData> options = null)
        {
            string finished = null;
            Answer<SaveData>(dialog =>
            {
                var formats = Get<BrightIdeasSoftware.FastObjectListView>(dialog, "fastObjectListView1");
                formats.Items.Cast<BrightIdeasSoftware.OLVListItem>().Single(i => ((ExportDataOption)i.RowObject).ExportOption == format).Selected = true;
                if (destination != null)
                {
                    // The destination is written straight into the dialog's field.
                    Set(dialog, "_destinationPath", destination);
                }
                options?.Invoke(dialog);
                AnswerMessageBox("OK", notice =>
                {
                    // With a destination, the first box is a notice and the second one carries the
                    // final message; without one, the first box is the end.
                    if (destination != null) AnswerMessageBox("OK", text => finished = text);
                    else finished = notice;
                });
                Click(dialog, "BrowseButton");
                // This runs inside the answer's tick; WaitFor keeps pumping messages so the export
                // can go on meanwhile.
                WaitFor(() => finished != null);
                dialog.Close();
            });
            Get<ToolStripMenuItem>(form, "saveToolStripMenuItem").PerformClick();
            return finished;
        }

        // Browse: picks the source in the dialog, then waits until the tree is built.
        public static void OpenSource(Form1 form, string path, bool folder)
        {
            Answer<BrowseLoadDialog>(dialog =>
            {
                Get<RadioButton>(dialog, folder ? "rdoFolder" : "rdoFiles").Checked = true;
                // AddSource is private, so it is invoked by reflection.
                dialog.GetType().GetMethod("AddSource", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { path });
                Click(dialog, "btnOk");
            });
            string finished = null;
            // The box the main window shows once loading ends is what marks the tree as built.
            AnswerMessageBox("OK", text => finished = text);
            Click(form, "btnBrowse");
            WaitFor(() => finished != null);
        }
    }
}
