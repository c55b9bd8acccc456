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

        // Opens the main window as Program does, going on with the trial at the evaluation dialog.
        public static Form1 OpenMainWindow()
        {
            var form = new Form1();
            Answer<EvaluationsDlg>(dialog => Click(dialog, "btnContinue"));
            form.Show();
            WaitFor(() => Application.OpenForms.OfType<EvaluationsDlg>().Count() == 0);
            return form;
        }
    }
}
