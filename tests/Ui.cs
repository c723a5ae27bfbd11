using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GatewayTools.Tests
{
    /// <summary>Runs UI test bodies on an STA thread, answers modal dialogs, reaches private members.</summary>
    static class Ui
    {
        static Ui()
        {
            // Mono's file dialog opens in the desktop folder when it remembers no folder that
            // still exists, and stops on a message box when that folder is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        }

        public static void Run(Action body)
        {
            Exception error = null;
            var t = new Thread(() =>
            {
                try { body(); }
                catch (Exception ex) { error = ex; }
            }) { IsBackground = true };
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            if (!t.Join(TimeSpan.FromMinutes(3))) throw new TimeoutException("UI test hung");
            if (error != null) throw new Exception(error.Message, error);
        }

        /// <summary>When the next visible form of type T shows (a modal dialog), hands it to act.</summary>
        public static void OnDialog<T>(Action<T> act) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                timer.Stop();
                timer.Dispose();
                act(f);
            };
            timer.Start();
        }

        /// <summary>Pumps messages until cond holds or the time runs out.</summary>
        public static bool WaitFor(Func<bool> cond, int ms = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (cond()) return true;
                Thread.Sleep(20);
            }
            return cond();
        }

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null) return (T)f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, All);
                if (p != null) return (T)p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            MethodInfo m = o.GetType().GetMethods(All)
                .First(x => x.Name == name && x.GetParameters().Length == args.Length);
            try { return m.Invoke(o, args); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        /// <summary>The first control under root with this name.</summary>
        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).First(c => c is T);
        }

        /// <summary>While alive, answers each message box with Yes (keeping its text) and each file
        /// dialog with File.</summary>
        public sealed class Dialogs : IDisposable
        {
            public readonly List<string> Texts = new List<string>();
            public string File;
            readonly HashSet<Form> _answered = new HashSet<Form>();
            readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 50 };

            public Dialogs()
            {
                _timer.Tick += tick;
                _timer.Start();
            }

            void tick(object sender, EventArgs e)
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Visible && !_answered.Contains(x)).ToList())
                {
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        _answered.Add(f);
                        Texts.Add(Ui.Get<string>(f, "msgbox_text"));
                        f.DialogResult = DialogResult.Yes;
                    }
                    else if (f.GetType().Name == "DialogForm")
                    {
                        _answered.Add(f);
                        object dialog = Ui.Get<object>(f, "owner");
                        Ui.Get<ComboBox>(dialog, "fileNameComboBox").Text = File;
                        Ui.Get<Button>(dialog, "openSaveButton").PerformClick();
                    }
                }
            }

            public void Dispose()
            {
                _timer.Dispose();
            }
        }
    }
}
