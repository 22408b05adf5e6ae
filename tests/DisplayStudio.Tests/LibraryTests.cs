using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DisplayStudio2017;
using Xunit;

namespace DisplayStudio.Tests
{
    public class LibraryTests
    {
        static string TempFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ds2017-lib-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static DMVFolder ClickFolder(MainForm form, int type)
        {
            DMVFolder folder = Start.Get<FlowLayoutPanel>(form, "flData").Controls.OfType<DMVFolder>().First(f => f.Type == type);
            Start.Call(form, "f_WasClicked", folder, EventArgs.Empty);
            return folder;
        }

        /// <summary>
        /// Runs an action that shows a modal window of type T; once it is shown, works in it as a
        /// user would and closes it. Message boxes it opens are closed too.
        /// </summary>
        static void WorkingIn<T>(Action open, Action<T> work) where T : Form
        {
            bool done = false;
            Exception failed = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (!f.Modal) continue;
                    if (f is T t && !done)
                    {
                        done = true;
                        try { work(t); } catch (Exception x) { failed = x; }
                    }
                    f.Close();
                    break;
                }
            };
            timer.Start();
            try { open(); }
            finally { timer.Stop(); timer.Dispose(); }
            if (failed != null) throw failed;
            Assert.True(done, typeof(T).Name + " was not shown");
        }

        [Fact]
        public void BmpAndGifAddedToTheLibraryBecomeDeviceFiles()
        {
            string dir = TempFolder();
            string bmp = Path.Combine(dir, "pic.bmp");
            using (Bitmap b = new Bitmap(16, 8))
            {
                b.SetPixel(3, 2, Color.White);
                b.Save(bmp, ImageFormat.Bmp);
            }
            string gif = Path.Combine(dir, "anim.gif");
            using (var creator = AnimatedGif.AnimatedGif.Create(gif, 33, 0))
            {
                for (int i = 0; i < 2; i++)
                    using (Bitmap frame = new Bitmap(16, 8))
                    {
                        frame.SetPixel(i, 0, Color.White);
                        creator.AddFrame(frame);
                    }
            }

            MainForm form = Start.MainForm();
            try
            {
                DMVFolder pictures = ClickFolder(form, 5);
                Start.Call(form, "addFiles", new[] { bmp }, pictures);
                byte[] t005 = File.ReadAllBytes(Path.Combine(pictures.Path, "pic.t005"));
                Assert.Equal(new byte[] { 5, 16 / 8, 8 }, t005.Take(3).ToArray());
                Assert.Contains("pic.t005", File.ReadAllLines(Path.Combine(pictures.Path, "order.txt")));
                Assert.Contains(Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>(), f => f.FileName == "pic.t005");

                DMVFolder animations = ClickFolder(form, 7);
                Start.Call(form, "addFiles", new[] { gif }, animations);
                byte[] t007 = File.ReadAllBytes(Path.Combine(animations.Path, "anim.t007"));
                // type, frame count, then the prefix 0x04 with width and height
                Assert.Equal(new byte[] { 7, 0, 2 }, t007.Take(3).ToArray());
                Assert.Equal(new byte[] { 4, 0, 16, 0, 8 }, t007.Skip(32).Take(5).ToArray());
                Assert.Contains("anim.t007", File.ReadAllLines(Path.Combine(animations.Path, "order.txt")));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void FontEditorSavesAPixelDrawnInALibraryFont()
        {
            // A fixed-width font: width 8, height 8, 224 glyphs of one byte a row, code page 1252.
            string dnt = Path.Combine(TempFolder(), "small.dnt");
            byte[] font = new byte[2 + 224 * 8 + 2];
            font[0] = 8; font[1] = 8;
            font[font.Length - 2] = 0x04; font[font.Length - 1] = 0xE4;
            File.WriteAllBytes(dnt, font);

            MainForm form = Start.MainForm();
            try
            {
                DMVFolder fonts = ClickFolder(form, 4);
                Start.Call(form, "addFiles", new[] { dnt }, fonts);
                string t004 = Path.Combine(fonts.Path, "small.t004");
                byte[] before = File.ReadAllBytes(t004);
                Start.Call(form, "UcitajFontove");
                Start.Call(form, "UbaciFontoveuListu");

                WorkingIn<FontEditorForma>(() => Start.Call(form, "fontEditorToolStripMenuItem_Click", form, EventArgs.Empty), fef =>
                {
                    Start.Get<RadioButton>(fef, "rbCrtaj").Checked = true;
                    int cell = Start.Get<int>(fef, "iRazmakEdit");
                    // the pen on column 1, row 2 of the space character
                    Start.Call(fef, "panelPreview_MouseDown", fef, new MouseEventArgs(MouseButtons.Left, 1, cell + cell / 2, 2 * cell + cell / 2, 0));
                    Start.Call(fef, "btnZapamti_Click", fef, EventArgs.Empty);
                });

                byte[] after = File.ReadAllBytes(t004);
                int row = 32 + 2 + 2;   // FAT, width and height, then row 2 of the first glyph
                Assert.Equal(before.Length, after.Length);
                Assert.NotEqual(0, after[row]);
                after[row] = 0;
                Assert.Equal(before, after);
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
