using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DisplayStudio2017;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// Starts the program as Program.Main does (data folder, its type folders, new MainForm(args)),
    /// with the data folder in a temporary directory that holds the files shipped under Data/,
    /// and reaches the program's private members by name.
    /// </summary>
    static class Start
    {
        static string dataFolder;

        public static string DataFolder
        {
            get
            {
                if (dataFolder == null)
                {
                    dataFolder = Path.Combine(Path.GetTempPath(), "ds2017-tests-" + Guid.NewGuid().ToString("N"));
                    string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
                    foreach (string f in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
                    {
                        string to = Path.Combine(dataFolder, f.Substring(shipped.Length + 1));
                        Directory.CreateDirectory(Path.GetDirectoryName(to));
                        File.Copy(f, to);
                    }
                }
                return dataFolder;
            }
        }

        public static MainForm MainForm(params string[] args)
        {
            Utils.DATA_FOLDER = DataFolder;
            if (!Utils.clearAndInitializeDataFolder()) throw new InvalidOperationException("data folder");
            MainForm form = new MainForm(args);
            // The tests dispose the window without closing it: its refresh thread stops first.
            form.HandleDestroyed += (s, e) => form.UgasiMainLoop();
            form.Show();
            Application.DoEvents();
            return form;
        }

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Call(object target, string method, params object[] args)
        {
            Type t = target as Type ?? target.GetType();
            try
            {
                return t.GetMethod(method, All).Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static T Get<T>(object target, string field)
        {
            Type t = target as Type ?? target.GetType();
            object o = target is Type ? null : target;
            FieldInfo f = t.GetField(field, All);
            return (T)(f != null ? f.GetValue(o) : t.GetProperty(field, All).GetValue(o));
        }

        public static void Set(object target, string field, object value)
        {
            Type t = target as Type ?? target.GetType();
            t.GetField(field, All).SetValue(target is Type ? null : target, value);
        }

        /// <summary>
        /// Runs an action of the program and closes each modal window it opens (message boxes,
        /// dialogs), as a user answering with the window's default; returns the texts those
        /// windows showed.
        /// </summary>
        public static System.Collections.Generic.List<string> ClosingDialogs(Action action)
        {
            var shown = new System.Collections.Generic.List<string>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (!f.Modal || f.InvokeRequired) continue;
                    string text = f.Text;
                    foreach (Control c in f.Controls) text += "\n" + c.Text;
                    // Mono's message box draws its message itself; it is kept in a field.
                    foreach (FieldInfo fi in f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (fi.FieldType == typeof(string)) text += "\n" + fi.GetValue(f);
                    shown.Add(text);
                    f.Close();
                    break;
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return shown;
        }
    }
}
