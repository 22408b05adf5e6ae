/*
 * Drives the Library tab's context menu on a fresh MainForm through its private handlers, called
 * by reflection. Files are imported through addFiles, and the Library tab is rebuilt by adding the
 * test list. Rename selects a tile with a click and then runs the menu handler while a UI timer
 * answers the modal windows it opens. It fills in the name prompt and collects the text of any
 * other window. The tests then check the renamed files on disk, order.txt and the tiles. The Sort
 * test checks that order.txt, the Files list and a list object's media index all follow the new
 * order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DisplayStudio2017;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// The Library tab's context menu (cmsLibrary): Rename Element and Sort.
    /// </summary>
    public class LibraryMenuTests
    {
        /// <summary>
        /// Imports a font on the Files tab and adds the test list, which builds the Library tab
        /// again from the library folders.
        /// </summary>
        static void FontAndTestList(MainForm form)
        {
            string dnt = Start.DntFile("small", 8, false);
            // Folder 4 is the one whose files end in .t004, as the assertions below read them.
            Start.ClosingDialogs(() => Start.Call(form, "addFiles", new[] { dnt }, Start.Folder(form, 4)));
            Start.ClosingDialogs(() => Start.Call(form, "addTestListToolStripMenuItem_Click", form, EventArgs.Empty));
        }

        static LibraryObjekat Tile(MainForm form, string label)
        {
            // Single also fails the test when two tiles share a label, so every lookup asserts
            // that the label is unique.
            return Start.Get<FlowLayoutPanel>(form, "flpLibrary").Controls.OfType<LibraryObjekat>().Single(l => l.Labela.Text == label);
        }

        /// <summary>
        /// Clicks the tile and chooses Rename Element; types the name into the window that asks
        /// for it and returns the texts of the other windows shown (message boxes, closed).
        /// </summary>
        static List<string> Rename(MainForm form, LibraryObjekat tile, string name)
        {
            // A left click on the tile picks the element that the Rename Element menu item then
            // works on, as a user's click before the context menu would.
            Start.Call(form, "sil_MouseClick", tile, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            var shown = new List<string>();
            // A Windows Forms timer ticks on this thread, so it keeps running while the handler
            // below waits in its modal windows.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The last modal window is the newest one; until one is open, the tick does
                // nothing and waits for the next one.
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal);
                if (f == null) return;
                // A window with a text box is taken as the name prompt, and any other window is
                // treated as a message.
                TextBox box = f.Controls.OfType<TextBox>().FirstOrDefault();
                if (box != null)
                {
                    box.Text = name;
                    ((Button)f.AcceptButton).PerformClick();
                    return;
                }
                // The message text is read from the string fields that the window's own class
                // declares, joined by line breaks. The tests search that text for words such as
                // "same name" or "embedded".
                shown.Add(string.Join("\n", f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(fi => fi.FieldType == typeof(string)).Select(fi => fi.GetValue(f))));
                f.Close();
            };
            timer.Start();
            // The handler returns only after its windows have closed. Stopping the timer in
            // finally keeps a later tick from answering windows of other code, even when the call
            // throws.
            try { Start.Call(form, "tsmRenameElement_Click", form, EventArgs.Empty); }
            finally { timer.Stop(); timer.Dispose(); }
            // An empty list means no message appeared, which the tests read as an accepted rename.
            return shown;
        }

        [Fact]
        public void RenameElementRenamesALibraryFontInItsFolderAndOrderTxt()
        {
            MainForm form = Start.MainForm();
            try
            {
                FontAndTestList(form);
                string fonts = Start.Folder(form, 4).Path;

                Assert.Empty(Rename(form, Tile(form, "small"), "Tiny"));

                // order.txt now names only the renamed file, with its extension kept.
                Assert.Equal(new[] { "Tiny.t004" }, File.ReadAllLines(Path.Combine(fonts, "order.txt")));
                Assert.True(File.Exists(Path.Combine(fonts, "Tiny.t004")));
                Assert.False(File.Exists(Path.Combine(fonts, "small.t004")));
                Assert.Equal("Tiny.t004", Tile(form, "Tiny").FontFile);

                // A name another font of the library has is refused and nothing changes.
                Assert.Contains(Rename(form, Tile(form, "Tiny"), "Tiny"), t => t.Contains("same name"));
                // After the refused rename, order.txt is unchanged.
                Assert.Equal(new[] { "Tiny.t004" }, File.ReadAllLines(Path.Combine(fonts, "order.txt")));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void RenameElementRenamesLibraryPicturesAndAnimationsButNoEmbeddedWipe()
        {
            MainForm form = Start.MainForm();
            try
            {
                // Device files of a picture and an animation, made by the Files tab's import.
                string bmp = Start.Temp("pic.bmp");
                using (Bitmap b = new Bitmap(16, 8))
                    b.Save(bmp, ImageFormat.Bmp);
                string gif = Start.Gif("anim", 16, 8, 2);
                Start.Call(form, "addFiles", new[] { bmp }, Start.Folder(form, 5));
                Start.Call(form, "addFiles", new[] { gif }, Start.Folder(form, 7));
                // The Library tab shows the pictures and animations of the library cache, which
                // holds such device files under .bmp and .gif names.
                string cache = Start.Get<string>(form, "sPutanja").Replace('\\', '/');
                // The tile labels differ: the picture appears as "pic", while the animation
                // appears as "anim.gif", as the Rename calls below look them up.
                File.Copy(Path.Combine(Start.Folder(form, 5).Path, "pic.t005"), Path.Combine(cache, "Images", "pic.bmp"));
                File.Copy(Path.Combine(Start.Folder(form, 7).Path, "anim.t007"), Path.Combine(cache, "Animations", "anim.gif"));
                FontAndTestList(form);

                Assert.Empty(Rename(form, Tile(form, "pic"), "picture"));
                Assert.Empty(Rename(form, Tile(form, "anim.gif"), "moving"));

                // Each cache folder holds only the new name, so the old file was moved rather than
                // copied.
                Assert.Equal(new[] { "picture.bmp" }, Directory.GetFiles(Path.Combine(cache, "Images")).Select(Path.GetFileName));
                Assert.Equal(new[] { "moving.gif" }, Directory.GetFiles(Path.Combine(cache, "Animations")).Select(Path.GetFileName));
                Assert.Equal("moving", Tile(form, "moving").MediaFile);

                // An embedded wipe is refused with a message, and its tile keeps its name.
                Assert.Contains(Rename(form, Tile(form, "Embedded 1"), "wipe"), t => t.Contains("embedded"));
                Assert.NotNull(Tile(form, "Embedded 1"));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void SortOfTheLibraryMenuSortsTheSelectedFolderAndItsListObjectsFollow()
        {
            MainForm form = Start.MainForm();
            try
            {
                DMVFolder pictures = Start.Folder(form, 5);
                // Clicking the pictures folder selects it, so the Sort items act on it and flFiles
                // shows its files.
                Start.Call(form, "f_WasClicked", pictures, EventArgs.Empty);
                foreach (string name in new[] { "zeta", "alpha", "mid" })
                {
                    string bmp = Start.Temp(name + ".bmp");
                    using (Bitmap b = new Bitmap(16, 8))
                        b.Save(bmp, ImageFormat.Bmp);
                    // The files are added as zeta, alpha, mid, so neither sort order matches the
                    // order of adding.
                    Start.Call(form, "addFiles", new[] { bmp }, pictures);
                }
                // "alpha" put into the list shown
                DMVFile alpha = Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().Single(f => f.FileName == "alpha");
                Start.ClosingDialogs(() => Start.Call(form, "file_WasDoubleClicked", alpha, EventArgs.Empty));
                TabControl lists = Start.Get<TabControl>(form, "tabControlTimeline");
                // Single checks that the list holds only alpha.
                DisplejObjekat shown = lists.TabPages[lists.SelectedIndex].Controls[0].Controls.OfType<DisplejObjekat>().Single();
                string order = Path.Combine(pictures.Path, "order.txt");

                Start.ClosingDialogs(() => Start.Call(form, "descendingToolStripMenuItem_Click", form, EventArgs.Empty));
                Assert.Equal(new[] { "zeta.t005", "mid.t005", "alpha.t005" }, File.ReadAllLines(order));
                // Descending puts alpha last, at index 2, and the list object's media index moves
                // with it so that it still points at alpha.
                Assert.Equal(2, shown.IndeksMedija);

                Start.ClosingDialogs(() => Start.Call(form, "ascendingToolStripMenuItem_Click", form, EventArgs.Empty));
                Assert.Equal(new[] { "alpha.t005", "mid.t005", "zeta.t005" }, File.ReadAllLines(order));
                // Ascending brings alpha back to index 0, and the Files list is shown in the same
                // order.
                Assert.Equal(0, shown.IndeksMedija);
                Assert.Equal(new[] { "alpha", "mid", "zeta" }, Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().Select(f => f.FileName));
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
