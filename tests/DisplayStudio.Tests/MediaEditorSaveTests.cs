/*
 * Opens the media editor, from the main form or from a library tile, and checks the files and list
 * elements that its saves, imports, renames and exports leave behind. MediaEditorTests.InEditor
 * runs the editor with a callback and, for the name the editor asks for, a function giving that
 * name. Start.Answering is used instead where several windows must be told apart, such as the
 * editor, a file dialog and a Yes prompt. Two tests switch the display to RGB through Settings.ini
 * before building the form and set it back in finally, so that the colour setting does not reach
 * other tests.
 */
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
    /// <summary>
    /// The media editor saving what it makes: a new one-frame animation, a frame imported from a
    /// picture of another size, and a renamed picture that an opened project's list shows.
    /// </summary>
    public class MediaEditorSaveTests
    {
        [Fact]
        public void NewMediaOnAnimationsSavesAOneFrameAnimation()
        {
            MainForm form = Start.MainForm();
            try
            {
                // a picture only: no animation yet, the first animation folder takes the new one
                Start.Call(form, "addFiles", new[] { MediaEditorTests.Bmp("SQ96", 96, 16) }, Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE));
                // The new animation is expected in the fixed-animation folder that Start.Folder
                // returns.
                DMVFolder animations = Start.Folder(form, DMVFile.FILETYPE_1C_FIXED_ANIMATION);

                MediaEditorTests.InEditor(() => Start.Call(form, "mediaEditorToolStripMenuItem_Click", form, EventArgs.Empty), editor =>
                {
                    // Index 0 of the media type box is chosen before New Media, which proposes the
                    // name NEWANIM.
                    editor.tsMediaType.SelectedIndex = 0;
                    Start.Call(editor, "newMediaToolStripMenuItem_Click", editor, EventArgs.Empty);
                    Assert.Equal("NEWANIM", editor.tsMediaElements.Text);
                }, () => "NEWANIM");

                // order.txt lists only the new file.
                Assert.Equal(new[] { "NEWANIM.t003" }, File.ReadAllLines(Path.Combine(animations.Path, "order.txt")));
                // one frame, and the GIF the save passes it through is gone
                Assert.Equal(1, File.ReadAllBytes(Path.Combine(animations.Path, "NEWANIM.t003"))[2]);
                Assert.False(File.Exists(Path.Combine(Utils.DATA_FOLDER, "NEWANIM.gif")));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void PictureOfAnotherSizeImportedAsFrameIsScaledToTheDisplay()
        {
            MainForm form = Start.MainForm();
            try
            {
                // A two-frame 96 x 16 animation is added to the animation folder first.
                Start.Call(form, "addFiles", new[] { Start.Gif("anim", 96, 16, 2) }, Start.Folder(form, DMVFile.FILETYPE_1C_ANIMATION));
                // 32 x 16 with its last column lit, for a 96 x 16 display
                string frame = MediaEditorTests.Bmp("small", 32, 16, Enumerable.Range(0, 16).Select(y => new Point(31, y)).ToArray());
                // lit stays null if the editor never shows, and then the final Equal fails.
                bool[] lit = null;

                // the editor, the file dialog, and Yes to "convert this file to display resolution"
                Start.Answering(() => Start.Call(form, "mediaEditorToolStripMenuItem_Click", form, EventArgs.Empty), top =>
                {
                    // Ampersands are removed because button texts can carry mnemonic markers.
                    Button yes = Start.AllControls(top).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                    // Only a plain ComboBox in DropDown style is taken as the file name box;
                    // derived combo box types are excluded.
                    ComboBox fileName = Start.AllControls(top).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                    // The editor is checked first, so its own controls are never mistaken for the
                    // prompt or the file dialog.
                    if (top is MediaEditor editor)
                    {
                        editor.tsMediaType.SelectedIndex = 0;
                        Start.Call(editor, "importImageAsFrameToolStripMenuItem_Click", editor, EventArgs.Empty);
                        // The frame at index 1 of the frame strip is shown, so its pixels are
                        // loaded into displaypixel.
                        Start.Call(editor, "PrikaziFrejmPreview", editor.flpFrejmovi.Controls[1]);
                        DisplayPixel[,] pixels = Start.Get<DisplayPixel[,]>(editor, "displaypixel");
                        // displaypixel is indexed row first, then column; row 7 is read at columns
                        // 31 and 95, and lit means all three colour bytes are 255.
                        lit = new[] { 31, 95 }.Select(x => pixels[7, x].Boje[0].SequenceEqual(new byte[] { 255, 255, 255 })).ToArray();
                    }
                    else if (yes != null)
                        yes.PerformClick();
                    else if (fileName != null)
                    {
                        // The path of the 32 x 16 picture is typed in, then Open is pressed.
                        fileName.Text = frame;
                        Start.AllControls(top).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
                    }
                });

                // Column 31 is dark and column 95 is lit. The picture's lit last column of 32
                // landed on the display's last column of 96, so the picture was stretched to the
                // display rather than placed at its own size.
                Assert.Equal(new[] { false, true }, lit);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void RenamingThePictureOfAnOpenedProjectRenamesItsListElement()
        {
            string project = Start.Temp("project.ddsx");
            MainForm form = Start.MainForm();
            try
            {
                // The picture is put on the list and the project is saved; the form is then
                // disposed before the project is reopened.
                Start.Call(form, "addFiles", new[] { MediaEditorTests.Bmp("SQ96", 96, 16) }, Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE));
                DMVFile tile = Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().Single();
                Start.ClosingDialogs(() => Start.Call(form, "DodajDMVFileuTimeline", tile));
                Start.ClosingDialogs(() => Start.Call(form, "saveDDSx", project));
            }
            finally
            {
                form.Dispose();
            }

            MainForm opened = null;
            // The project is reopened in a new form, and message boxes raised while it loads are
            // closed.
            Start.ClosingDialogs(() => opened = Start.MainForm(project));
            try
            {
                // Rename is run on the editor's current media and answered with RENAMED.
                MediaEditorTests.InEditor(() => Start.Call(opened, "mediaEditorToolStripMenuItem_Click", opened, EventArgs.Empty),
                    editor => Start.Call(editor, "renameCurrentMediaToolStripMenuItem_Click", editor, EventArgs.Empty), () => "RENAMED");

                DisplejObjekat element = opened.tabControlTimeline.TabPages[0].Controls[0].Controls.OfType<DisplejObjekat>().Single();
                // The list element's media path must point at the renamed .t005 file, and that
                // file must exist.
                Assert.Equal("RENAMED.t005", Path.GetFileName(element.MediaFile.Replace('\\', '/')));
                Assert.True(File.Exists(element.MediaFile), element.MediaFile);
            }
            finally
            {
                opened.Dispose();
            }
        }

        /// <summary>The display's Color Type as the Connect dialog keeps it over a restart (null: BW).</summary>
        static void ColorType(string type)
        {
            // The finally blocks pass null here to set the type back.
            Utils.WritePrivateProfileString("Displays", "ColorType", type, Start.DataFolder + "\\Settings.ini");
        }

        /// <summary>A 96 x 16 24-bit picture, black with the column x in the colour c.</summary>
        static string Trs(string name, int x, Color c)
        {
            string path = Start.Temp(name + ".bmp");
            using (Bitmap b = new Bitmap(96, 16, PixelFormat.Format24bppRgb))
            {
                // The picture is cleared to black first, then one full column of 16 rows is
                // coloured.
                using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Black);
                for (int y = 0; y < 16; y++) b.SetPixel(x, y, c);
                b.Save(path, ImageFormat.Bmp);
            }
            return path;
        }

        [Fact]
        public void EditMediaOnAnRgbDisplayOpensOnTheChosenTrsPictureBeside1CMedia()
        {
            ColorType("RGB");
            MainForm form = Start.MainForm();
            try
            {
                // One 1C picture and two TRS pictures are added: RED is lit in column 1 and GREEN
                // in column 2, and GREEN's tile is the one opened.
                Start.Call(form, "addFiles", new[] { MediaEditorTests.Bmp("ONEC", 96, 16) }, Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE));
                Start.Call(form, "addFiles", new[] { Trs("RED", 1, Color.Red), Trs("GREEN", 2, Color.Lime) }, Start.Folder(form, DMVFile.FILETYPE_TRS_PICTURE));
                DMVFile tile = Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().Single(f => f.FileName == "GREEN");

                // the 1C picture, which the editor cannot take in the RGB layout, is left out
                MediaEditorTests.InEditor(() => Start.Call(tile, "tsmEditMedia_Click", tile, EventArgs.Empty), editor =>
                {
                    // Only the TRS pictures are listed, in the order they were added, and the
                    // opened one is selected.
                    Assert.Equal(new[] { "RED", "GREEN" }, editor.tsMediaElements.Items.Cast<string>());
                    Assert.Equal("GREEN", editor.tsMediaElements.Text);
                });
            }
            finally
            {
                form.Dispose();
                ColorType(null);
            }
        }

        [Fact]
        public void ExportOnAnRgbDisplayWritesTheSavedPictureInItsColours()
        {
            ColorType("RGB");
            MainForm form = Start.MainForm();
            string bmp = Start.Temp("out.bmp");
            try
            {
                Start.Call(form, "addFiles", new[] { Trs("RED", 1, Color.Red) }, Start.Folder(form, DMVFile.FILETYPE_TRS_PICTURE));
                DMVFile tile = Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().Single();

                MediaEditorTests.InEditor(() => Start.Call(tile, "tsmEditMedia_Click", tile, EventArgs.Empty), editor =>
                {
                    // a green cell drawn at column 20, row 8, saved, then exported
                    editor.BojaPikselaPrva = new byte[] { 0, 255, 0 };
                    Start.Get<RadioButton>(editor, "rbCrtaj").Checked = true;
                    int cell = Start.Get<int>(editor, "iRazmak");
                    // The click lands in the middle of cell (20, 8): with a cell of 6 and an
                    // origin x of 10, x is 10 + 120 + 3 = 133.
                    Start.Call(editor, "panelCrtanje_MouseDown", editor, new MouseEventArgs(MouseButtons.Left, 1, Start.Get<int>(editor, "iPocetnaX") + 20 * cell + cell / 2, Start.Get<int>(editor, "iPocetnaY") + 8 * cell + cell / 2, 0));
                    // The picture is saved before it is exported, so the export is of the saved
                    // picture, as the test name says.
                    Start.Call(editor, "saveMediaToolStripMenuItem_Click", editor, EventArgs.Empty);
                    // Export Media with bmp chosen in its file dialog
                    Start.Call(editor, "IzveziElement", bmp, "NodeImages");
                });

                // in the TRS colours: red, green and black are 255,1,1 / 0,255,0 / 1,1,1
                using (Bitmap b = new Bitmap(bmp))
                    Assert.Equal(new[] { Color.FromArgb(255, 1, 1), Color.Lime, Color.FromArgb(1, 1, 1) }.Select(c => c.ToArgb()), new[] { b.GetPixel(1, 5), b.GetPixel(20, 8), b.GetPixel(21, 8) }.Select(c => c.ToArgb()));
            }
            finally
            {
                form.Dispose();
                // Resetting the colour type in finally keeps RGB from reaching later tests.
                ColorType(null);
            }
        }
    }
}
