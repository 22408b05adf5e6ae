/*
 * Two tests each build a 96 by 16 picture lit only in column 0, make it the background of a text
 * panel through Background Selection, and then run Add Test List, which puts other pictures into
 * the library ahead of it. The first test reads the background back from the properties window,
 * the preview, and the panel's media index after a save and reopen. The second compiles the panels
 * and reads the picture index out of the compiled bytes. Helpers on TextAndPreviewTests and Start
 * are reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DisplayStudio2017;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>A text panel's background picture after other pictures enter the library.</summary>
    public class TextBackgroundTests
    {
        /// <summary>A text panel whose background is the first picture of Background Selection.</summary>
        static DisplejObjekat TextOnTheFirstBackground(MainForm form)
        {
            // TextWorkedOn runs the given action on the PropText window and returns the panel it
            // yields. This helper cast expects that panel to be a DisplejObjekat.
            return (DisplejObjekat)Start.Call(typeof(TextAndPreviewTests), "TextWorkedOn", form, (Action<PropText>)(text =>
            {
                Start.Call(text, "btnAddBackground_Click", text, EventArgs.Empty);
                BackgroundSelection selection = Start.Get<BackgroundSelection>(text, "backgroundselection");
                Control picture = Start.Get<FlowLayoutPanel>(selection, "flpBackgrounds").Controls[0];
                // A left mouse down with a click count of two, at point (1,1) of the first picture
                // in the selection panel, picks that picture.
                Start.Call(selection, "pb_MouseDown", picture, new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0));
            }));
        }

        [Fact]
        public void TextBackgroundStaysItsPictureAfterAddTestListAndReopening()
        {
            string project = Start.Temp("project.ddsx");
            MainForm form = Start.MainForm();
            try
            {
                Start.AddFont(form, 12);
                // Column 0 lit: neither Even (odd columns) nor Odd (every even column) of the test list.
                string bmp = (string)Start.Call(typeof(TextAndPreviewTests), "Bmp1", "pic96", 96, 16, (Func<int, int, bool>)((x, y) => x == 0));
                Start.ClosingDialogs(() => Start.Call(form, "addFiles", new[] { bmp }, Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE)));
                DisplejObjekat panel = TextOnTheFirstBackground(form);
                // Even and Odd enter 1C FIXED PICTURE, ahead of 1C PICTURE.
                Start.ClosingDialogs(() => Start.Call(form, "addTestListToolStripMenuItem_Click", form, EventArgs.Empty));

                // Both stay null unless the answering callback runs. In that case the byte-array
                // asserts below fail.
                byte[] lit = null, dark = null;
                Start.Answering<PropText>(() => Start.Call(form, "OtvoriProperties", panel), text =>
                {
                    DisplayPixel[,] pixels = Start.Get<DisplayPixel[,]>(text, "displaypixel");
                    // Row 8 at column 0 falls on the picture's only lit column, and column 2 is
                    // dark. This pair matches pic96 alone, not a picture the test list added.
                    lit = pixels[8, 0].Boje[0];
                    dark = pixels[8, 2].Boje[0];
                });
                Assert.Equal(new byte[] { 255, 255, 255 }, lit);
                Assert.Equal(new byte[] { 0, 0, 0 }, dark);

                // The preview is taken from the first timeline tab, where the panel sits.
                Start.Get<TabControl>(form, "tabControlTimeline").SelectedIndex = 0;
                Start.Call(form, "toolStripButton15_Click_1", form, EventArgs.Empty);
                Bitmap background = (Bitmap)Start.Get<Preview>(form, "preview").elementiliste.Single().Slika;
                // Column 0 and column 2 of row 8 must differ, as they do only in pic96.
                Assert.NotEqual(background.GetPixel(0, 8), background.GetPixel(2, 8));

                Start.ClosingDialogs(() => Start.Call(form, "saveDDSx", project));
                // The opened project replaces the panels, so the panel is found again on the first
                // tab rather than reused.
                Start.ClosingDialogs(() => Start.Call(form, "openDDSx", project));
                DisplejObjekat reopened = Start.Get<TabControl>(form, "tabControlTimeline").TabPages[0].Controls[0].Controls.OfType<DisplejObjekat>().Single();
                List<DMVFile> pictures = (List<DMVFile>)Start.Call(form, "getAllPictureFiles");
                // IndeksMedija is a position in the list that getAllPictureFiles returns. It must
                // still point at pic96 after the test-list pictures shifted that list.
                Assert.Equal("pic96", pictures[reopened.IndeksMedija].FileName);
            }
            finally
            {
                form.Dispose();
                // The project file is deleted even when an assert fails.
                File.Delete(project);
            }
        }

        [Fact]
        public void PictureAndTextBackgroundReachTheSignAsTheirPictureAfterAddTestList()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.AddFont(form, 12);
                string bmp = (string)Start.Call(typeof(TextAndPreviewTests), "Bmp1", "bg96", 96, 16, (Func<int, int, bool>)((x, y) => x == 0));
                DisplejObjekat shown = (DisplejObjekat)Start.Call(typeof(TextAndPreviewTests), "PictureOnTheList", form, bmp, DMVFile.FILETYPE_1C_PICTURE);
                DisplejObjekat panel = TextOnTheFirstBackground(form);
                // Even and Odd enter 1C FIXED PICTURE, ahead of 1C PICTURE.
                Start.ClosingDialogs(() => Start.Call(form, "addTestListToolStripMenuItem_Click", form, EventArgs.Empty));

                // As OK sets it for a blinking text object: the blink frame draws the background again.
                panel.Blinking = true;
                // CLBUF, BLOCK and BACKGRD2 (0x12, 0x00) name the picture by its index among all pictures.
                byte[] code = new[] { shown, panel }.SelectMany(p => (byte[])Start.Call(form, "KompajlerPanela", p, 0, 0, 0, false)).ToArray();
                // This is the same list whose positions the compiled bytes carry.
                List<DMVFile> pictures = (List<DMVFile>)Start.Call(form, "getAllPictureFiles");
                // The code looks for 0x0D 0x05 0x12 0x00 followed by a two-byte index, high byte
                // first; bytes 0x00 0x03 give index 3. The range stops five short of the end, so
                // i+5 is at most the last byte.
                IEnumerable<string> named = Enumerable.Range(0, code.Length - 5).Where(i => code[i] == 0x0D && code[i + 1] == 0x05 && code[i + 2] == 0x12 && code[i + 3] == 0)
                    .Select(i => pictures[code[i + 4] * 256 + code[i + 5]].FileName);
                // Three such references are expected, and every one must name bg96.
                Assert.Equal(new[] { "bg96", "bg96", "bg96" }, named);
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
