using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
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

        /// <summary>
        /// Runs an action of the program and works in each modal window it opens on this thread,
        /// from that window's own loop, as a user would: answer gets the window, and a window it
        /// leaves open is closed after it. Returns the type and title of every window shown.
        /// </summary>
        public static List<string> Answering(Action open, Action<Form> answer)
        {
            var seen = new HashSet<Form>();
            var shown = new List<string>();
            Exception failed = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !f.InvokeRequired);
                if (top == null || !seen.Add(top)) return;
                shown.Add(top.GetType().Name + ": " + top.Text);
                top.BeginInvoke((Action)(() =>
                {
                    try { answer(top); } catch (Exception x) { failed = failed ?? x; }
                    if (!top.IsDisposed && top.Visible) top.Close();
                }));
            };
            timer.Start();
            try { open(); }
            finally { timer.Stop(); timer.Dispose(); }
            if (failed != null) throw new Exception(failed.ToString());
            return shown;
        }

        /// <summary>As Answering, with answer working in the windows of type T; others are closed.</summary>
        public static List<string> Answering<T>(Action open, Action<T> answer) where T : Form
        {
            return Answering(open, f => { if (f is T t) answer(t); });
        }

        /// <summary>A path named name in a fresh temporary directory.</summary>
        public static string Temp(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "ds2017-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// A GIF of the given frames and size, in a fresh temporary directory: black frames, frame
        /// i with its column i lit.
        /// </summary>
        public static string Gif(string name, int w, int h, int frames)
        {
            string path = Temp(name + ".gif");
            using (var gif = AnimatedGif.AnimatedGif.Create(path, 33, 0))
                for (int i = 0; i < frames; i++)
                    using (Bitmap frame = new Bitmap(w, h))
                    {
                        using (Graphics g = Graphics.FromImage(frame)) g.Clear(Color.Black);
                        for (int y = 0; y < h; y++) frame.SetPixel(i, y, Color.White);
                        gif.AddFrame(frame);
                    }
            return path;
        }

        /// <summary>The Files tab's library folder of the type.</summary>
        public static DMVFolder Folder(MainForm form, int type)
        {
            return Get<FlowLayoutPanel>(form, "flData").Controls.OfType<DMVFolder>().First(f => f.Type == type);
        }

        /// <summary>
        /// A fixed-width .dnt font file, name.dnt: width 8, height, 224 glyphs of one byte a row,
        /// every pixel lit or every one dark, code page 1252.
        /// </summary>
        public static string DntFile(string name, int height, bool lit)
        {
            byte[] dnt = Enumerable.Repeat(lit ? (byte)0xFF : (byte)0, 2 + 224 * height + 2).ToArray();
            dnt[0] = 8;
            dnt[1] = (byte)height;
            dnt[dnt.Length - 2] = 0x04;
            dnt[dnt.Length - 1] = 0xE4;
            string path = Temp(name + ".dnt");
            File.WriteAllBytes(path, dnt);
            return path;
        }

        /// <summary>An 8 x height font whose characters light every pixel, added to the library.</summary>
        public static void AddFont(MainForm form, int height)
        {
            string font = DntFile("font", height, true);
            ClosingDialogs(() => Call(form, "addFiles", new[] { font }, Folder(form, DMVFile.FILETYPE_FONT)));
            File.Delete(font);
        }

        /// <summary>The controls in c, and theirs, at every depth.</summary>
        public static IEnumerable<Control> AllControls(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(AllControls(x)));
        }
    }
}
