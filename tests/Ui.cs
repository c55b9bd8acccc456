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
        public static void Run(Action test)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try { test(); }
                catch (Exception e) { error = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        // When a form of type T shows (modal or not), hands it to the answer.
        public static void Answer<T>(Action<T> answer) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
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
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Get<T>(object owner, string name)
        {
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

        // Waits for a message box (shown on any thread), closes it and returns its text.
        public static string DismissMessageBox()
        {
            Form box = null;
            WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible)) != null);
            string text = string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text)) + " " + Get<string>(box, "msgbox_text");
            box.Invoke(new MethodInvoker(box.Close));
            return text;
        }

        // When a message box shows on this thread, presses its button and hands its text to seen.
        public static void AnswerMessageBox(string button, Action<string> seen)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                if (box == null) return;
                timer.Stop();
                timer.Dispose();
                seen(Get<string>(box, "msgbox_text"));
                box.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == button).PerformClick();
            };
            timer.Start();
        }

        public static void CallHandler(object owner, string handler)
        {
            owner.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { owner, EventArgs.Empty });
        }

        public static TreeNode FindNode(TreeView tree, string text)
        {
            return tree.Nodes.Cast<TreeNode>().SelectMany(Flatten).FirstOrDefault(n => n.Text == text);
        }

        private static System.Collections.Generic.IEnumerable<TreeNode> Flatten(TreeNode node)
        {
            return new[] { node }.Concat(node.Nodes.Cast<TreeNode>().SelectMany(Flatten));
        }

        // Opens the main window as Program does, going on with the trial at the evaluation dialog.
        public static Form1 OpenMainWindow()
        {
            var form = new Form1();
            Answer<EvaluationsDlg>(dialog => Click(dialog, "btnContinue"));
            form.Show();
            WaitFor(() => Application.OpenForms.OfType<EvaluationsDlg>().Count() == 0);
            return form;
        }

        // Browse: picks the source in the dialog, then waits until the tree is built.
        public static void OpenSource(Form1 form, string path, bool folder)
        {
            Answer<BrowseLoadDialog>(dialog =>
            {
                Get<RadioButton>(dialog, folder ? "rdoFolder" : "rdoFiles").Checked = true;
                dialog.GetType().GetMethod("AddSource", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { path });
                Click(dialog, "btnOk");
            });
            Click(form, "btnBrowse");
            DismissMessageBox();
        }
    }
}
