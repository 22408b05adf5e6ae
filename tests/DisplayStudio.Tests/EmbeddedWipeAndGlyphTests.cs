/*
 * Two checks, each on a fresh MainForm driven through its private handlers by reflection and
 * disposed in finally. In the first, an embedded wipe taken from the Library tab onto the list
 * must have a name and duration label that match the form's name table and its duration method. In
 * the second, a font file is patched with a known glyph, and that glyph's tile in the font editor
 * is sampled pixel by pixel against the glyph's bits.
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
    /// <summary>
    /// The embedded wipes' names and types from the shipped Settings.ini, and the font editor's
    /// glyph tiles.
    /// </summary>
    public class EmbeddedWipeAndGlyphTests
    {
        [Fact]
        public void EmbeddedWipeOnAListShowsItsNameAndADurationOfItsType()
        {
            MainForm form = Start.MainForm();
            try
            {
                // A static text on the list, then Embedded 3 (vertical) double-clicked in before it
                // from the Library tab; its properties window is confirmed.
                Start.AddFont(form, 8);
                Start.Answering<PropText>(() => Start.Call(form, "button1_Click_2", form, EventArgs.Empty), text => text.btnOk());
                // Index 2 of the embedded wipes is the third one, so both its name table entry and
                // its label on the list carry the number 3.
                LibraryObjekat wipe = Start.Get<FlowLayoutPanel>(form, "flpLibrary").Controls.OfType<LibraryObjekat>().First(l => l.IndeksUgradjenogPrelaza == 2);
                Start.ClosingDialogs(() => Start.Call(form, "DodajIzLibraryuTimeline", new List<LibraryObjekat> { wipe }));

                DisplejObjekat onList = Start.Get<FlowLayoutPanel>(form, "flpMainList").Controls.OfType<DisplejObjekat>().First(d => d.TipElementa == "Prelaz");
                Assert.Equal("Embedded Wipe 3", form.sEmbeddedWipeName[2]);
                Assert.Equal("Embedded 3", onList.Ime.Text);
                Assert.Equal(form.TrajanjeAnimPrelaza(onList.Freeze, Start.Get<int>(form, "iVisinaDispleja"), onList.FrameRate, onList.Loop) + " s", onList.lblText.Text);
                // The same duration computed with a height of 0 must give another text, which
                // shows the label used the display height for this wipe.
                Assert.NotEqual(form.TrajanjeAnimPrelaza(onList.Freeze, 0, onList.FrameRate, onList.Loop) + " s", onList.lblText.Text);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void GlyphTileShowsTheGlyphsPixels()
        {
            MainForm form = Start.MainForm();
            try
            {
                // fontA8x12 with '!': a bar of two columns, a gap, a dot.
                byte[] bang = { 0, 0x18, 0x18, 0x18, 0x18, 0x18, 0x18, 0, 0, 0x18, 0x18, 0 };
                string font = Start.DntFile("fontA8x12", 12, false);
                byte[] dnt = File.ReadAllBytes(font);
                // '!' - 32 is 1, and each glyph takes 12 bytes, one per row, so the glyph is
                // written at byte 2 + 1 * 12 = 14 of the file.
                bang.CopyTo(dnt, 2 + ('!' - 32) * 12);
                File.WriteAllBytes(font, dnt);
                Start.ClosingDialogs(() => Start.Call(form, "addFiles", new[] { font }, Start.Folder(form, DMVFile.FILETYPE_FONT)));

                var wrong = new List<string>();
                Start.Answering<FontEditorForma>(() => Start.Call(form, "fontEditorToolStripMenuItem_Click", form, EventArgs.Empty), fef =>
                {
                    // The tiles are indexed like the glyphs in the file, so tile 1 is '!', the
                    // same index used for the file offset.
                    FontKarakter tile = (FontKarakter)Start.Get<FlowLayoutPanel>(fef, "flpKarakteri").Controls['!' - 32];
                    Bitmap image = (Bitmap)tile.pbKarakter.Image;
                    int step = Start.Get<int>(fef, "iRazmak");
                    for (int y = 0; y < 12; y++)
                        for (int x = 0; x < 8; x++)
                        {
                            // Each glyph pixel is drawn as a block iRazmak pixels wide, so
                            // sampling the top-left corner of each block reads that pixel; any
                            // nonzero colour counts as lit.
                            Color c = image.GetPixel(x * step, y * step);
                            // Bit 7 - x of a row byte is column x, so 0x18 lights columns 3 and 4;
                            // every mismatch is collected so that a failure lists all of them.
                            if ((c.R + c.G + c.B > 0) != ((bang[y] >> (7 - x) & 1) == 1)) wrong.Add(x + "," + y);
                        }
                });
                Assert.Empty(wrong);
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
