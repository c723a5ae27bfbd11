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
            onNext(f => f is T, f => act((T)f));
        }

        /// <summary>Like OnDialog&lt;T&gt;, for forms Mono keeps internal ("MessageBoxForm", "DialogForm").</summary>
        public static void OnDialog(string typeName, Action<Form> act)
        {
            onNext(f => f.GetType().Name == typeName, act);
        }

        static void onNext(Func<Form, bool> match, Action<Form> act)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && match(x));
                if (f == null) return;
                timer.Stop();
                timer.Dispose();
                act(f);
            };
            timer.Start();
        }

        /// <summary>Answers the next Mono file dialog (open or save) with path, the way a user types it.</summary>
        public static void AnswerFileDialog(string path)
        {
            OnDialog("DialogForm", f => fillFileDialog(f, path));
        }

        static void fillFileDialog(Form f, string path)
        {
            object dialog = Get<object>(f, "owner");
            Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
            Get<Button>(dialog, "openSaveButton").PerformClick();
        }

        /// <summary>The window's console text (under Mono, MainForm sends Console there).</summary>
        public static string ConsoleText(Form window)
        {
            return Get<TextBox>(window, "textBoxConsole").Text;
        }

        /// <summary>Clicks the window's button field of this name; see the other Click.</summary>
        public static void Click(Form window, string button, string expect, Func<bool> done = null)
        {
            Click(window, Get<object>(window, button), expect, done);
        }

        /// <summary>Clears the window's console, clicks button (a Button or ToolStripButton) and waits
        /// until the console shows expect (unless null) and done (if given) holds.</summary>
        public static void Click(Form window, object button, string expect, Func<bool> done = null)
        {
            Get<TextBox>(window, "textBoxConsole").Clear();
            Call(button, "PerformClick");
            Assert.True(WaitFor(() => (expect == null || ConsoleText(window).Contains(expect)) && (done == null || done()), 30000),
                "waiting for " + expect + ", console:\n" + ConsoleText(window));
        }

        /// <summary>Runs body on a shown window made by create, on an STA thread; afterwards closes
        /// the window and gives Console back its writer.</summary>
        public static void Window<T>(Func<T> create, Action<T> body) where T : Form
        {
            Run(() =>
            {
                TextWriter stdout = Console.Out;
                T f = create();
                try
                {
                    f.Show();
                    body(f);
                }
                finally
                {
                    f.Close();
                    Console.SetOut(stdout);
                }
            });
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
                        fillFileDialog(f, File);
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
