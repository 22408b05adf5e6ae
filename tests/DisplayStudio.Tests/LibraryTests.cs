using System;
using System.Collections.Generic;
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
        static DMVFolder ClickFolder(MainForm form, int type)
        {
            DMVFolder folder = Start.Folder(form, type);
            Start.Call(form, "f_WasClicked", folder, EventArgs.Empty);
            return folder;
        }

        /// <summary>
        /// Runs an action that shows a modal window of type T; once it is shown, works in it as a
        /// user would and closes it. Other modal windows (message boxes) are closed as they come.
        /// </summary>
        static void WorkingIn<T>(Action open, Action<T> work) where T : Form
        {
            List<string> shown = Start.Answering(open, work);
            Assert.True(shown.Any(s => s.StartsWith(typeof(T).Name + ": ")), typeof(T).Name + " was not shown; " + string.Join(" | ", shown));
        }

        [Fact]
        public void BmpAndGifAddedToTheLibraryBecomeDeviceFiles()
        {
            string bmp = Start.Temp("pic.bmp");
            using (Bitmap b = new Bitmap(16, 8))
                b.Save(bmp, ImageFormat.Bmp);
            string gif = Start.Gif("anim", 16, 8, 2);

            MainForm form = Start.MainForm();
            try
            {
                DMVFolder pictures = ClickFolder(form, 5);
                Start.Call(form, "addFiles", new[] { bmp }, pictures);
                byte[] t005 = File.ReadAllBytes(Path.Combine(pictures.Path, "pic.t005"));
                Assert.Equal(new byte[] { 5, 16 / 8, 8 }, t005.Take(3).ToArray());
                Assert.Contains("pic.t005", File.ReadAllLines(Path.Combine(pictures.Path, "order.txt")));
                Assert.Contains(Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>(), f => f.FileName == "pic");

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
            string dnt = Start.DntFile("small", 8, false);

            MainForm form = Start.MainForm();
            try
            {
                DMVFolder fonts = ClickFolder(form, 4);
                Start.Call(form, "addFiles", new[] { dnt }, fonts);
                string t004 = Path.Combine(fonts.Path, "small.t004");
                byte[] before = File.ReadAllBytes(t004);
                // the library's font list, as the program reads it when a project is opened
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
                Assert.Equal(0x40, after[row]);   // column 1, most significant bit first
                // the rest is as it was, but for the checksum in the FAT
                after[row] = 0;
                Assert.Equal(before.Take(6), after.Take(6));
                Assert.Equal(before.Skip(8), after.Skip(8));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void MediaEditorSavesAPixelDrawnInALibraryPicture()
        {
            MainForm form = Start.MainForm();
            try
            {
                // a picture of the display's size, as the editor edits
                int w = Start.Get<int>(form, "iSirinaDispleja"), h = Start.Get<int>(form, "iVisinaDispleja");
                string bmp = Start.Temp("pic.bmp");
                using (Bitmap b = new Bitmap(w, h))
                    b.Save(bmp, ImageFormat.Bmp);
                DMVFolder pictures = ClickFolder(form, 5);
                Start.Call(form, "addFiles", new[] { bmp }, pictures);
                DMVFile tile = Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().Single();
                string t005 = tile.Path;
                bool saved = false;

                // "Edit Media" on the library tile
                WorkingIn<MediaEditor>(() => Start.Call(tile, "tsmEditMedia_Click", tile, EventArgs.Empty), editor =>
                {
                    editor.Saved += () => saved = true;
                    Start.Get<RadioButton>(editor, "rbCrtaj").Checked = true;
                    int cell = Start.Get<int>(editor, "iRazmak");
                    int x0 = Start.Get<int>(editor, "iPocetnaX"), y0 = Start.Get<int>(editor, "iPocetnaY");
                    // the pen on column 3, row 2
                    Start.Call(editor, "panelCrtanje_MouseDown", editor, new MouseEventArgs(MouseButtons.Left, 1, x0 + 3 * cell + cell / 2, y0 + 2 * cell + cell / 2, 0));
                    Start.Call(editor, "saveMediaToolStripMenuItem_Click", editor, EventArgs.Empty);
                });

                Assert.True(saved);
                byte[] file = File.ReadAllBytes(t005);
                Assert.Equal(new byte[] { 5, (byte)(w / 8), (byte)h }, file.Take(3).ToArray());
                using (Bitmap after = (Bitmap)DMVFile.generateFileImage(t005, 5))
                {
                    Assert.NotEqual(Color.Black.ToArgb(), after.GetPixel(3, 2).ToArgb());
                    Assert.Equal(Color.Black.ToArgb(), after.GetPixel(4, 2).ToArgb());
                }
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
