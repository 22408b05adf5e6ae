/*
 * Drives the main form and the font editor through their event handlers, which are called by name
 * through Start, to check how the library handles its fonts. Each test writes fixed-width .dnt
 * fonts into one temporary folder shared by the class. It adds them to the FONT folder of a new
 * MainForm, opens Project > Font Editor and works there, then inspects order.txt, the saved files,
 * the library tiles or the editor's own fields. InFontEditor returns the windows that were shown,
 * so a test can also assert that no unexpected dialog appeared. Every test disposes its form in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DisplayStudio2017;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// The library's own fonts: its context menu, fonts added on the Files tab or opened with a
    /// project, and the font editor working on them.
    /// </summary>
    public class FontTests
    {
        /// <summary>
        /// One folder under the system temp path, made unique by a GUID in "N" form (32 hex digits,
        /// no dashes). Every .dnt from Dnt and every saved project is written here, so tests that
        /// reuse a name such as Latin8x8 overwrite the same file.
        /// </summary>
        static readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ds2017-font-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// A fixed-width .dnt font as the import reads it: width, height, 224 glyphs of one row of
        /// bytes each, and the code page high byte first when there is one.
        /// </summary>
        static string Dnt(string name, int width, int height, int codePage)
        {
            // Length of the header and glyph data, which is also where the code page goes: 2
            // header bytes plus 224 glyphs (characters 32 to 255) of height rows, each row (width
            // - 1) / 8 + 1 bytes. Latin8x8 gives 2 + 224 * 8 * 1 = 1794, Narrow6x10 gives 2 + 224
            // * 10 * 1 = 2242, and Wide10x8, at 2 bytes a row, gives 2 + 224 * 8 * 2 = 3586.
            int glyphs = 2 + 224 * height * ((width - 1) / 8 + 1);
            // Two more bytes are added only when a code page is given. A code page of 0 leaves
            // them out, so the import has to ask for one (see AddFonts).
            byte[] font = new byte[glyphs + (codePage > 0 ? 2 : 0)];
            font[0] = (byte)width;
            font[1] = (byte)height;
            // The byte at 2 + 33 * height (266 for an 8-high font) gets 0x80, the leftmost pixel
            // of the first row counted for 'A'. The shift test later expects it as 0x40.
            font[2 + ('A' - 32) * height] = 0x80;
            if (codePage > 0)
            {
                // High byte first: 1250 gives 4 and 226 (0x04, 0xE2), the bytes later tests find
                // near the end of saved fonts.
                font[glyphs] = (byte)(codePage / 256);
                font[glyphs + 1] = (byte)(codePage % 256);
            }
            string path = Path.Combine(dir, name + ".dnt");
            File.WriteAllBytes(path, font);
            return path;
        }

        /// <summary>
        /// Adds fonts on the Files tab, as "Add Element" in the FONT folder does; a font without a
        /// code page asks for one, and the dialog is closed with its default.
        /// </summary>
        static DMVFolder AddFonts(MainForm form, params string[] files)
        {
            // Folder type 4 is the library's font folder. It is clicked first so it is the
            // selected folder when files are added.
            DMVFolder fonts = Start.Folder(form, 4);
            Start.Call(form, "f_WasClicked", fonts, EventArgs.Empty);
            // A font without a code page raises the encoding question. ClosingDialogs closes it,
            // so the font takes the dialog's default, which ImportedFonts... expects to be 1252.
            Start.ClosingDialogs(() => Start.Call(form, "addFiles", files, fonts));
            return fonts;
        }

        static string[] Order(DMVFolder fonts)
        {
            // order.txt lists the folder's files one per line in library order. Tests compare it
            // after save-as, rename and delete.
            return File.ReadAllLines(Path.Combine(fonts.Path, "order.txt"));
        }

        /// <summary>
        /// Project > Font Editor, working in the editor; the dialogs the work opens are confirmed
        /// (a name typed first where one is asked for). Returns the windows shown.
        /// </summary>
        static List<string> InFontEditor(MainForm form, Action<FontEditorForma> work, string name = null)
        {
            // Answering runs the menu handler and passes each window it shows to the callback.
            // Only the editor is given to the work; every other window is confirmed here.
            return Start.Answering(() => Start.Call(form, "fontEditorToolStripMenuItem_Click", form, EventArgs.Empty), f =>
            {
                if (f is FontEditorForma fef) work(fef);
                else
                {
                    // tbImeElementa is the dialog's name box. When no name is passed, the proposed
                    // name stays, which SaveAsNewRefusesTheUnchangedProposedName relies on.
                    if (f is SaveAsNewRenameDialog && name != null) Start.Get<TextBox>(f, "tbImeElementa").Text = name;
                    // A window without an AcceptButton is not clicked here.
                    f.AcceptButton?.PerformClick();
                }
            });
        }

        /// <summary>
        /// For each selected library item, runs the menu's Opening handler and records which of
        /// four entries are available, with + marking a checked one. A wipe with TRS off shows Edit
        /// Media and an unchecked TRS entry. The second wipe, as loaded, shows TRS checked. A
        /// floating picture adds a checked Floating entry. A font shows only Edit Font, and no
        /// window may open.
        /// </summary>
        [Fact]
        public void LibraryMenuShowsTheSelectedItemsOwnEntriesAndState()
        {
            MainForm form = Start.MainForm();
            try
            {
                ContextMenuStrip menu = Start.Get<ContextMenuStrip>(form, "cmsLibrary");
                Func<string, ToolStripItem> item = name => Start.Get<ToolStripItem>(form, name);
                LibraryObjekat[] wipes = Start.Get<FlowLayoutPanel>(form, "flpLibrary").Controls.OfType<LibraryObjekat>().Where(l => l.TipElementa == "Prelaz").ToArray();
                // TRS is cleared on the first wipe only, so its entry shows unchecked while the
                // second wipe's shows checked.
                wipes[0].TRS = false;
                LibraryObjekat picture = new LibraryObjekat { TipElementa = "Slika", IsFloating = true };
                LibraryObjekat font = new LibraryObjekat { TipElementa = "Font" };
                var seen = new List<string>();
                var shown = Start.ClosingDialogs(() =>
                {
                    foreach (LibraryObjekat lo in new[] { wipes[0], wipes[1], picture, font })
                    {
                        // POLibrary holds the item the menu acts on, and the Opening handler
                        // chooses its entries from it.
                        Start.Set(form, "POLibrary", lo);
                        Start.Call(form, "cmsLibrary_Opening", menu, new CancelEventArgs());
                        // Available is read instead of Visible because the menu is never
                        // displayed, and Visible reports false for the items of a menu that is not
                        // shown.
                        seen.Add(string.Join(" ", new[] { "tsmEditFont", "tsmEditMedia", "tRSToolStripMenuItem", "floatingToolStripMenuItem" }
                            .Where(n => item(n).Available).Select(n => n + (item(n) is ToolStripMenuItem m && m.Checked ? "+" : ""))));
                    }
                });
                Assert.Empty(shown);
                Assert.Equal(new[]
                {
                    "tsmEditMedia tRSToolStripMenuItem",
                    "tsmEditMedia tRSToolStripMenuItem+",
                    "tsmEditMedia tRSToolStripMenuItem+ floatingToolStripMenuItem+",
                    "tsmEditFont",
                }, seen);
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// Two fonts are added, one with code page 1250 and one without, so the second takes 1252
        /// from the dialog's default. The editor lists both as .t004 files and starts on the first
        /// one with its code page. The same list comes back after the project is saved and reopened
        /// in a new form.
        /// </summary>
        [Fact]
        public void ImportedFontsAndAnOpenedProjectsFontsReachTheFontEditor()
        {
            string project = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".ddsx");
            string[] names = null;
            int encoding = 0;
            MainForm form = Start.MainForm();
            try
            {
                AddFonts(form, Dnt("Latin8x8", 8, 8, 1250), Dnt("Narrow6x10", 6, 10, 0));
                Assert.Equal(new[] { 1250, 1252 }, Start.Get<FlowLayoutPanel>(form, "flpLibrary").Controls.OfType<LibraryObjekat>()
                    .Where(l => l.TipElementa == "Font").Select(l => l.FontEncoding));
                InFontEditor(form, fef =>
                {
                    names = fef.cmbFont.Items.Cast<string>().ToArray();
                    // The encoding combo's items start at 1250, so index 0 is 1250 and index +
                    // 1250 gives the code page.
                    encoding = 1250 + fef.cmbFontEncodings.SelectedIndex;
                });
                Assert.Equal(new[] { "Latin8x8.t004", "Narrow6x10.t004" }, names);
                Assert.Equal(1250, encoding);
                // The project path holds a fresh GUID, so the project opened below can only be
                // this one.
                Start.ClosingDialogs(() => Start.Call(form, "saveDDSx", project));
            }
            finally
            {
                form.Dispose();
            }

            // Reset so the assertion below can pass only on what the reopened editor lists.
            names = null;
            // A new form, so the fonts can reach it only through the opened project.
            form = Start.MainForm();
            try
            {
                Start.ClosingDialogs(() => Start.Call(form, "openDDSx", project));
                InFontEditor(form, fef => names = fef.cmbFont.Items.Cast<string>().ToArray());
                Assert.Equal(new[] { "Latin8x8.t004", "Narrow6x10.t004" }, names);
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// Saving in the editor updates the main-list objects that use a library font. The text
        /// object pointing at Narrow6x10 gets that font's position in the list (1). The font object
        /// for Narrow6x10.t004 gets the code page chosen before saving, 1253.
        /// </summary>
        [Fact]
        public void SavedFontGivesTextAndFontObjectsItsIndexAndNewEncoding()
        {
            MainForm form = Start.MainForm();
            try
            {
                AddFonts(form, Dnt("Latin8x8", 8, 8, 1250), Dnt("Narrow6x10", 6, 10, 1251));
                FlowLayoutPanel list = Start.Get<FlowLayoutPanel>(form, "flpMainList");
                // The text object names the .dnt the font was imported from, while the font object
                // uses the .t004 name; both are expected to follow the second library font.
                DisplejObjekat text = new DisplejObjekat { TipElementa = "Tekst", FontFile = "Narrow6x10.dnt", FontIndex = 0 };
                DisplejObjekat font = new DisplejObjekat { TipElementa = "Font", FontFile = "Narrow6x10.t004", FontEncoding = 1251 };
                list.Controls.Add(text);
                list.Controls.Add(font);

                var shown = InFontEditor(form, fef =>
                {
                    fef.cmbFont.SelectedIndex = 1;
                    // Index 3, counted from 1250, is 1253.
                    fef.cmbFontEncodings.SelectedIndex = 1253 - 1250;
                    Start.Call(fef, "btnZapamti_Click", fef, EventArgs.Empty);
                });

                // Only the editor itself was shown, so the save neither asked for nor reported
                // anything.
                Assert.Equal(new[] { "FontEditorForma: Font editor" }, shown);
                Assert.Equal(1, text.FontIndex);
                Assert.Equal(1253, font.FontEncoding);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void CodePageChosenForTheComparedFontIsSaved()
        {
            MainForm form = Start.MainForm();
            try
            {
                AddFonts(form, Dnt("Latin8x8", 8, 8, 1250), Dnt("Narrow6x10", 6, 10, 1251));
                InFontEditor(form, fef =>
                {
                    fef.CompareFontsToolStripMenuItem.PerformClick();
                    Start.Get<ComboBox>(fef, "cmbFontEncodings2").SelectedIndex = 1253 - 1250;
                    Start.Call(fef, "btnZapamti_Click", fef, EventArgs.Empty);
                });

                Assert.Equal(new[] { 1250, 1253 }, Start.Get<FlowLayoutPanel>(form, "flpLibrary").Controls.OfType<LibraryObjekat>()
                    .Where(l => l.TipElementa == "Font").Select(l => l.FontEncoding));
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// Three editor sessions: save a copy of the first font as Kopija, rename that third font
        /// to Novo, then delete the first font. order.txt is read after each one. At the end the
        /// folder must hold exactly the two remaining fonts plus order.txt, so deleting also
        /// removes the file.
        /// </summary>
        [Fact]
        public void SaveAsNewRenameAndDeleteChangeTheLibrarysFontFolder()
        {
            MainForm form = Start.MainForm();
            try
            {
                DMVFolder fonts = AddFonts(form, Dnt("Latin8x8", 8, 8, 1250), Dnt("Narrow6x10", 6, 10, 1251));
                string[] afterSave = null, afterRename = null;
                InFontEditor(form, fef => Start.Call(fef, "saveAsToolStripMenuItem_Click", fef, EventArgs.Empty), "Kopija");
                afterSave = Order(fonts);
                InFontEditor(form, fef =>
                {
                    // Index 2 is the copy made in the previous session, which was appended last.
                    fef.cmbFont.SelectedIndex = 2;
                    Start.Call(fef, "renameCurrentFontToolStripMenuItem_Click", fef, EventArgs.Empty);
                }, "Novo");
                afterRename = Order(fonts);
                InFontEditor(form, fef =>
                {
                    fef.cmbFont.SelectedIndex = 0;
                    Start.Call(fef, "deleteCurrentFontToolStripMenuItem_Click", fef, EventArgs.Empty);
                });

                Assert.Equal(new[] { "Latin8x8.t004", "Narrow6x10.t004", "Kopija.t004" }, afterSave);
                Assert.Equal(new[] { "Latin8x8.t004", "Narrow6x10.t004", "Novo.t004" }, afterRename);
                Assert.Equal(new[] { "Narrow6x10.t004", "Novo.t004" }, Order(fonts));
                // GetFiles returns names in no defined order, so they are sorted before comparing.
                Assert.Equal(new[] { "Narrow6x10.t004", "Novo.t004", "order.txt" }, Directory.GetFiles(fonts.Path).Select(Path.GetFileName).OrderBy(n => n));
                // the copy keeps the encoding of the font it was saved from
                Assert.Equal(new[] { 1251, 1250 }, Start.Get<FlowLayoutPanel>(form, "flpLibrary").Controls.OfType<LibraryObjekat>()
                    .Where(l => l.TipElementa == "Font").Select(l => l.FontEncoding));
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// No name is passed, so the dialog is accepted with the name it proposes. The editor
        /// answers with a window whose title ends in Not Allowed, and nothing is added to
        /// order.txt.
        /// </summary>
        [Fact]
        public void SaveAsNewRefusesTheUnchangedProposedName()
        {
            MainForm form = Start.MainForm();
            try
            {
                DMVFolder fonts = AddFonts(form, Dnt("Latin8x8", 8, 8, 1250));
                var shown = InFontEditor(form, fef => Start.Call(fef, "saveAsToolStripMenuItem_Click", fef, EventArgs.Empty));

                Assert.Contains(shown, s => s.EndsWith("Not Allowed"));
                Assert.Equal(new[] { "Latin8x8.t004" }, Order(fonts));
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// Drawing a Windows font asks for a code page through FontEncodingDialog, which is
        /// accepted with its default, and appends one font to the folder.
        /// </summary>
        [Fact]
        public void WindowsFontIsDrawnIntoANewLibraryFont()
        {
            MainForm form = Start.MainForm();
            try
            {
                DMVFolder fonts = AddFonts(form, Dnt("Latin8x8", 8, 8, 1250));
                var shown = InFontEditor(form, fef => Start.Call(fef, "btnCrtajWindowsFont_Click", fef, EventArgs.Empty));

                Assert.Contains(shown, s => s.StartsWith("FontEncodingDialog"));
                string[] order = Order(fonts);
                Assert.Equal(2, order.Length);
                // removeFAT strips the file's header, leaving the font bytes with width and height
                // first.
                byte[] font = DMVFile.removeFAT(File.ReadAllBytes(Path.Combine(fonts.Path, order[1])));
                // a proportional font: each glyph's rows, then its width; the soft hyphen (173) too
                int bytesPerRow = font[0] >= 128 ? font[0] - 127 : 1, height = font[1], glyph = height * bytesPerRow + 1;
                Assert.True(height > 0);
                // Glyph 173 starts 141 glyphs in, and its width byte is the last of its glyph
                // bytes. That width must be nonzero.
                Assert.True(font[2 + (173 - 32) * glyph + glyph - 1] >= 1);
                // The font ends in 04 E2, code page 1250 high byte first, followed by 00 02.
                Assert.Equal(new byte[] { 0x04, 0xE2, 0, 2 }, font.Skip(font.Length - 4));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void LastCharacterOfTheFontIsCopiedAndPasted()
        {
            MainForm form = Start.MainForm();
            try
            {
                // Glyph 255 is the last of the 224 and starts at 2 + 223 * 8 = 1786. Its top row
                // gets 0x3C so that a copy can be recognised after pasting into 'B'.
                string path = Dnt("Latin8x8", 8, 8, 1250);
                byte[] bytes = File.ReadAllBytes(path);
                bytes[2 + (255 - 32) * 8] = 0x3C;
                File.WriteAllBytes(path, bytes);
                AddFonts(form, path);
                byte[] font = null;
                InFontEditor(form, fef =>
                {
                    Control.ControlCollection tiles = Start.Get<FlowLayoutPanel>(fef, "flpKarakteri").Controls;
                    foreach (int code in new[] { 255, 'B' })
                    {
                        // Tiles are in character order from 32, so code - 32 is the tile index;
                        // 255 is tile 223.
                        FontKarakter tile = (FontKarakter)tiles[code - 32];
                        // The tile is selected first, as a left click would do.
                        Start.Call(fef, "pb_Click", tile.pbKarakter, EventArgs.Empty);
                        System.Drawing.Point p = tile.pbKarakter.PointToScreen(new System.Drawing.Point(1, 1));
                        // Sends WM_CONTEXTMENU (0x007B) to the picture box, with the screen point
                        // of its pixel (1, 1) packed into lParam as y in the high 16 bits and x in
                        // the low 16 bits. The tile then opens its copy/paste menu as a right
                        // click would.
                        Start.Call(tile.pbKarakter, "WndProc", Message.Create(tile.pbKarakter.Handle, 0x007B, tile.pbKarakter.Handle, (IntPtr)(p.Y << 16 | p.X)));
                        (code == 255 ? tile.copyToolStripMenuItem : tile.pasteToolStripMenuItem).PerformClick();
                        tile.cmsCopyPaste.Close();
                    }
                    // Read with the .dnt layout: the top row of 'B' is byte 2 + 34 * 8 = 274.
                    font = fef.bFontBajtovi[0];
                });
                Assert.Equal(0x3C, font[2 + ('B' - 32) * 8]);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void ShiftingAllCharactersAlsoShiftsTheLastOfAShortenedFont()
        {
            MainForm form = Start.MainForm();
            try
            {
                // Narrow6x10 has no code page. Byte 2 + 95 * 10 = 952 is the top row of glyph 127
                // and gets the same 0x80 as 'A'.
                string path = Dnt("Narrow6x10", 6, 10, 0);
                byte[] bytes = File.ReadAllBytes(path);
                bytes[2 + (127 - 32) * 10] = 0x80;
                File.WriteAllBytes(path, bytes);
                AddFonts(form, path);
                byte[] font = null;
                InFontEditor(form, fef =>
                {
                    Start.Get<NumericUpDown>(fef, "numPoslednjiKarakter").Value = 127;
                    Start.Call(fef, "btnPomeriDesno_Click", fef, EventArgs.Empty);
                    Start.ClosingDialogs(() => Start.Call(fef, "pb_Click", Start.Get<FlowLayoutPanel>(fef, "flpKarakteri").Controls[0], EventArgs.Empty));
                    font = fef.bFontBajtovi[0];
                });
                // After the last character is set to 127 and everything is shifted right, both
                // 0x80 bytes must read 0x40, one column further right. This includes the new last
                // glyph.
                Assert.Equal(new byte[] { 0x40, 0x40 }, new[] { font[2 + ('A' - 32) * 10], font[2 + (127 - 32) * 10] });
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void FontWithAnotherLastCharacterIsSavedWithItsGlyphsAndCodePage()
        {
            MainForm form = Start.MainForm();
            try
            {
                string path = Dnt("Latin8x8", 8, 8, 1250);
                byte[] bytes = File.ReadAllBytes(path);
                // The bottom row of glyph 127 is 2 + 95 * 8 + 7 = 769. Setting the last character
                // to 127 and then 128 grows the font back by one glyph, so the save writes 97
                // glyphs (32 to 128).
                bytes[2 + (127 - 32) * 8 + 7] = 0x3C;
                File.WriteAllBytes(path, bytes);
                DMVFolder fonts = AddFonts(form, path);
                var shown = InFontEditor(form, fef =>
                {
                    Start.Get<NumericUpDown>(fef, "numPoslednjiKarakter").Value = 127;
                    Start.Get<NumericUpDown>(fef, "numPoslednjiKarakter").Value = 128;
                    Start.Call(fef, "btnZapamti_Click", fef, EventArgs.Empty);
                });

                // Skip(2 + 96 * 8 - 1) also lands on byte 769. The 13 bytes compared are that row,
                // the 8 zero rows of glyph 128, and the four trailing bytes.
                byte[] font = DMVFile.removeFAT(File.ReadAllBytes(Path.Combine(fonts.Path, Order(fonts)[0])));
                Assert.Equal(new[] { "FontEditorForma: Font editor" }, shown);
                // the last old glyph keeps its bytes, the added one is blank, then the code page
                Assert.Equal(new byte[] { 0x3C, 0, 0, 0, 0, 0, 0, 0, 0, 0x04, 0xE2, 0, 2 }, font.Skip(2 + 96 * 8 - 1));
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// Switching compare on shows panelFont2 with the second library font selected and 224
        /// tiles; switching it again hides the panel.
        /// </summary>
        [Fact]
        public void CompareFontsShowsTheSecondFontBesideTheFirst()
        {
            MainForm form = Start.MainForm();
            try
            {
                AddFonts(form, Dnt("Latin8x8", 8, 8, 1250), Dnt("Narrow6x10", 6, 10, 1251));
                var seen = new List<string>();
                InFontEditor(form, fef =>
                {
                    Panel second = Start.Get<Panel>(fef, "panelFont2");
                    fef.CompareFontsToolStripMenuItem.PerformClick();
                    seen.Add(second.Visible + " " + fef.cmbFont2.SelectedItem + " " + Start.Get<FlowLayoutPanel>(fef, "flpKarakteri2").Controls.Count);
                    fef.CompareFontsToolStripMenuItem.PerformClick();
                    seen.Add(second.Visible.ToString());
                });
                Assert.Equal(new[] { "True Narrow6x10.t004 224", "False" }, seen);
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// With three fonts, a click in the second panel after the first font has changed must
        /// leave only that tile raised. 'B', chosen before the change, must lose its border and 'E'
        /// must gain it.
        /// </summary>
        [Fact]
        public void ClickInTheComparedFontAfterTheFirstFontChangesMovesItsOwnSelection()
        {
            MainForm form = Start.MainForm();
            try
            {
                AddFonts(form, Dnt("Latin8x8", 8, 8, 1250), Dnt("Narrow6x10", 6, 10, 1251), Dnt("Wide10x8", 10, 8, 1250));
                string lit = null;
                InFontEditor(form, fef =>
                {
                    Control.ControlCollection tiles = Start.Get<FlowLayoutPanel>(fef, "flpKarakteri2").Controls;
                    fef.CompareFontsToolStripMenuItem.PerformClick();
                    Start.Call(fef, "pb_Click", Start.Get<FlowLayoutPanel>(fef, "flpKarakteri").Controls['A' - 32], EventArgs.Empty);
                    Start.Call(fef, "pb2_Click", tiles['B' - 32], EventArgs.Empty);
                    fef.cmbFont.SelectedIndex = 2;
                    Start.Call(fef, "pb2_Click", tiles['E' - 32], EventArgs.Empty);
                    // A tile counts as selected when its border is Fixed3D, and index i maps back
                    // to character i + 32.
                    lit = new string(tiles.Cast<FontKarakter>().Select((t, i) => t.BorderStyle == BorderStyle.Fixed3D ? (char)(i + 32) : ' ').Where(c => c != ' ').ToArray());
                });
                Assert.Equal("E", lit);
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
