/*
 * Drives the main form through its Library tab and checks what the tiles' actions leave behind:
 * the timeline list's elements, a Code panel's index, the font folder's order.txt and .t004 files,
 * and the tiles themselves. Private handlers are reached through Start.Call and fields through
 * Start.Get. Modal windows are either worked by Start.Answering or shut by Start.ClosingDialogs.
 * Tests of the menu items call RightClick on a tile first, which opens and closes cmsLibrary on
 * that tile, and only then run the item's handler. Each test builds its own MainForm and disposes
 * it in finally.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DisplayStudio2017;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// The Library tab's tiles: dragging one onto a list, a Code panel's index, and Rename, Sort and
    /// Remove of the menu opened on a tile (cmsLibrary); Rename in the media editor.
    /// </summary>
    public class LibraryTabTests
    {
        /// <summary>Imports .dnt fonts of these names and heights on the Files tab.</summary>
        static void Fonts(MainForm form, params (string name, int height)[] fonts)
        {
            // Each font goes through its own addFiles call on the font folder; fontA8x12 at height
            // 12, for example, becomes fontA8x12.t004 there, as the later assertions expect.
            foreach (var f in fonts)
            {
                string dnt = Start.DntFile(f.name, f.height, false);
                // ClosingDialogs shuts any message box the import raises, so the loop is not
                // blocked.
                Start.ClosingDialogs(() => Start.Call(form, "addFiles", new[] { dnt }, Start.Folder(form, DMVFile.FILETYPE_FONT)));
            }
        }

        static LibraryObjekat[] Tiles(MainForm form)
        {
            // Only LibraryObjekat controls are taken; any other control on flpLibrary is skipped.
            return Start.Get<FlowLayoutPanel>(form, "flpLibrary").Controls.OfType<LibraryObjekat>().ToArray();
        }

        static LibraryObjekat Tile(MainForm form, string label)
        {
            // Single throws when no tile, or more than one tile, carries the label, so a missing
            // or duplicated tile fails the test at once.
            return Tiles(form).Single(l => l.Labela.Text == label);
        }

        /// <summary>Shows the Library tab.</summary>
        static void LibraryTab(MainForm form)
        {
            // The panel's parent is taken as the TabPage and its grandparent as the TabControl.
            // DoEvents lets the tab switch be processed before anything is measured or clicked.
            FlowLayoutPanel library = Start.Get<FlowLayoutPanel>(form, "flpLibrary");
            ((TabControl)library.Parent.Parent).SelectedTab = (TabPage)library.Parent;
            Application.DoEvents();
        }

        /// <summary>
        /// Opens the Library menu on the tile by the message a right click sends it, and closes it.
        /// </summary>
        static void RightClick(MainForm form, LibraryObjekat tile)
        {
            LibraryTab(form);
            // The point lies 5 pixels into the tile, in screen coordinates, because the message
            // carries a screen point.
            Point p = tile.PointToScreen(new Point(5, 5));
            // The point is packed with Y in the high word and X in the low word: (300, 200) gives
            // 200 << 16 | 300 = 13107500. Calling WndProc directly opens the menu without moving
            // the real pointer.
            Start.Call(tile, "WndProc", Message.Create(tile.Handle, 0x007B, tile.Handle, (IntPtr)(p.Y << 16 | p.X)));
            // The menu is closed again. The item handlers the tests call next still act on the
            // tile it was opened on, as the Rename and Remove tests check.
            Start.Get<ContextMenuStrip>(form, "cmsLibrary").Close();
        }

        /// <summary>Puts the Code panel tile on the list, its dialog set to index, and returns it.</summary>
        static DisplejObjekat CodePanel(MainForm form, int index)
        {
            // First, not Single: only the first tile labelled Code panel is used.
            LibraryObjekat tile = Tiles(form).First(t => t.Labela.Text == "Code panel");
            // DodajIzLibraryuTimeline shows a PropDynamicPanel; the callback sets its index and
            // presses OK.
            Start.Answering<PropDynamicPanel>(() => Start.Call(form, "DodajIzLibraryuTimeline", new System.Collections.Generic.List<LibraryObjekat> { tile }), f =>
            {
                Start.Get<NumericUpDown>(f, "numIndex").Value = index;
                Start.Call(f, "btnOK_Click", f, EventArgs.Empty);
            });
            // The element lands in the first timeline page's list, and Single needs it to be the
            // only element there.
            return form.tabControlTimeline.TabPages[0].Controls[0].Controls.OfType<DisplejObjekat>().Single();
        }

        static string[] Order(MainForm form)
        {
            // order.txt holds one file name per line. It is the font folder's order that the
            // Rename, Sort and Remove tests compare against.
            return File.ReadAllLines(Path.Combine(Start.Folder(form, DMVFile.FILETYPE_FONT).Path, "order.txt"));
        }

        [Fact]
        public void CodePanelTileDraggedOntoTheListIsAdded()
        {
            MainForm form = Start.MainForm();
            try
            {
                LibraryTab(form);
                LibraryObjekat tile = Tiles(form).First(t => t.Labela.Text == "Code panel");
                // The selected timeline page's first control is the list the tile is dropped on.
                FlowLayoutPanel list = (FlowLayoutPanel)Start.Get<TabControl>(form, "tabControlTimeline").SelectedTab.Controls[0];
                // Both points are centres in screen coordinates, since XTest moves the real
                // pointer.
                Point from = tile.PointToScreen(new Point(tile.Width / 2, tile.Height / 2));
                Point to = list.PointToScreen(new Point(list.Width / 2, list.Height / 2));

                // As a user's hand: the button goes down on the tile, the pointer moves onto the
                // list while the drag runs, and the button comes up there.
                var hand = new System.Threading.Thread(() =>
                {
                    // The pause gives the main thread, which pumps events below, time to act on
                    // the press before the pointer starts moving.
                    System.Threading.Thread.Sleep(500);
                    for (int i = 1; i <= 5; i++)
                    {
                        // The pointer moves in five steps of a fifth of the way each: from x 100
                        // to x 600 it visits 200, 300, 400, 500 and 600.
                        ProjectFileTests.XTest.Move(from.X + (to.X - from.X) * i / 5, from.Y + (to.Y - from.Y) * i / 5);
                        System.Threading.Thread.Sleep(100);
                    }
                    // Releasing the button over the list ends the drag there.
                    ProjectFileTests.XTest.Button(false);
                });
                Start.ClosingDialogs(() =>
                {
                    ProjectFileTests.XTest.Move(from.X, from.Y);
                    ProjectFileTests.XTest.Button(true);
                    // The pointer moves 4 pixels with the button down, before the hand thread
                    // takes over.
                    ProjectFileTests.XTest.Move(from.X + 4, from.Y + 4);
                    hand.Start();
                    // Events are pumped for up to 100 rounds of 50 ms, about five seconds,
                    // stopping as soon as the list holds a control.
                    for (int i = 0; i < 100 && list.Controls.Count == 0; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                });
                // Join makes sure the button is up again before the list is checked.
                hand.Join();
                Assert.Equal(new[] { "Code panel" }, list.Controls.OfType<DisplejObjekat>().Select(d => d.Ime.Text));
            }
            finally
            {
                // Releasing the button again in finally keeps a failed run from leaving the real
                // mouse button held down.
                ProjectFileTests.XTest.Button(false);
                form.Dispose();
            }
        }

        [Fact]
        public void CodePanelIndexStaysOnASecondOK()
        {
            MainForm form = Start.MainForm();
            try
            {
                // The dialog was set to 42 and the panel keeps 142, so the stored index is 100
                // above the dialog's value.
                DisplejObjekat panel = CodePanel(form, 42);
                // The properties dialog is opened again and OK is pressed without any change; the
                // index must not gain another 100.
                Start.Answering<PropDynamicPanel>(() => Start.Call(form, "OtvoriProperties", panel), f => Start.Call(f, "btnOK_Click", f, EventArgs.Empty));

                Assert.Equal(142, panel.dynamicPanelIndex);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void CopiedAndPastedCodePanelKeepsItsIndex()
        {
            MainForm form = Start.MainForm();
            try
            {
                // POTimeline is the element that Copy acts on.
                form.POTimeline = CodePanel(form, 42);
                Start.Call(form, "tsmCopy_Click", form, EventArgs.Empty);
                Start.Call(form, "tsmPaste_Click", form, EventArgs.Empty);
                // The pasted copy follows the original in the same list, at index 1.
                DisplejObjekat pasted = (DisplejObjekat)form.POTimeline.Parent.Controls[1];
                decimal shown = 0;
                // The dialog is only read here, not confirmed.
                Start.Answering<PropDynamicPanel>(() => Start.Call(form, "OtvoriProperties", pasted), f => shown = Start.Get<NumericUpDown>(f, "numIndex").Value);

                // The label, the dialog's value and the stored value must match the original's:
                // 142 stored, shown as 42.
                Assert.Equal(("Index: 142", 42m, 142), (pasted.lblText.Text, shown, pasted.dynamicPanelIndex));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void MediaEditorSaveAsNewProposesTheNameGivenByRename()
        {
            MainForm form = Start.MainForm();
            try
            {
                // A 96 x 16 picture named tnew becomes the library's only picture file.
                Start.Call(form, "addFiles", new[] { MediaEditorTests.Bmp("tnew", 96, 16) }, Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE));
                DMVFile file = Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().Single();
                var proposed = new System.Collections.Generic.List<string>();
                // Answering hands every modal window to the callback, so the editor and both name
                // dialogs all arrive here.
                Start.Answering(() => Start.Call(file, "tsmEditMedia_Click", file, EventArgs.Empty), f =>
                {
                    if (f is MediaEditor editor)
                    {
                        // Rename and then Save Media As New are run, each opening a
                        // SaveAsNewRenameDialog.
                        Start.Call(editor, "renameCurrentMediaToolStripMenuItem_Click", editor, EventArgs.Empty);
                        Start.Call(editor, "saveMediaAsNewToolStripMenuItem_Click", editor, EventArgs.Empty);
                    }
                    else if (f is SaveAsNewRenameDialog dialog)
                    {
                        // Each name dialog's proposed name is recorded before it is answered.
                        proposed.Add(dialog.tbImeElementa.Text);
                        // Rename gets the new name; Save Media As New is closed.
                        if (proposed.Count == 1)
                        {
                            dialog.tbImeElementa.Text = "tren";
                            Start.Call(dialog, "btnOK_Click", dialog, EventArgs.Empty);
                        }
                    }
                });

                // Save As New proposes tren, the name Rename gave, not the tnew the editor opened
                // with.
                Assert.Equal(new[] { "tnew", "tren" }, proposed);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void RenameOnTheFirstOfTwoFontsRenamesThatFont()
        {
            MainForm form = Start.MainForm();
            try
            {
                Fonts(form, ("fontA8x12", 12), ("fontB8x7", 7));
                // The menu is opened on the first font's tile, so the rename must not touch
                // fontB8x7.
                RightClick(form, Tile(form, "fontA8x12"));
                Start.Answering(() => Start.Call(form, "tsmRenameElement_Click", form, EventArgs.Empty), f =>
                {
                    // The rename window has one text box, and its AcceptButton confirms the new
                    // name.
                    f.Controls.OfType<TextBox>().Single().Text = "FontOne";
                    ((Button)f.AcceptButton).PerformClick();
                });

                // order.txt keeps the renamed font in first place.
                Assert.Equal(new[] { "FontOne.t004", "fontB8x7.t004" }, Order(form));
                // Ordinal sorting puts FontOne before fontB8x7 because upper-case F sorts before
                // lower-case f, which matches the expected array.
                Assert.Equal(new[] { "FontOne.t004", "fontB8x7.t004" }, Directory.GetFiles(Start.Folder(form, DMVFile.FILETYPE_FONT).Path, "*.t004").Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void SortOnAFontTileSortsTheFontsWhilePicturesAreHighlightedAndTheTilesFollow()
        {
            MainForm form = Start.MainForm();
            try
            {
                // zeta is added before alpha, so order.txt starts out unsorted.
                Fonts(form, ("zeta", 12), ("alpha", 7));
                // Folder 5 is clicked so that pictures are highlighted, as the test name says,
                // while the menu is opened on a font tile.
                Start.Call(form, "f_WasClicked", Start.Folder(form, 5), EventArgs.Empty);
                RightClick(form, Tile(form, "zeta"));
                Start.ClosingDialogs(() => Start.Call(form, "ascendingToolStripMenuItem_Click", form, EventArgs.Empty));

                Assert.Equal(new[] { "alpha.t004", "zeta.t004" }, Order(form));
                // The font tiles, whose names the font editor lists, are in the order its fonts are read.
                Assert.Equal(Order(form), Tiles(form).Where(t => t.TipElementa == "Font").Select(t => t.FontFile));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void RemoveElementRemovesAFontButNoEmbeddedWipe()
        {
            MainForm form = Start.MainForm();
            try
            {
                Fonts(form, ("fontA8x12", 12), ("fontB8x7", 7));
                RightClick(form, Tile(form, "fontA8x12"));
                Start.ClosingDialogs(() => Start.Call(form, "tsmRemoveElement_Click", form, EventArgs.Empty));

                // The removed font is gone from order.txt, from the folder, from the tiles and
                // from the form's sFontovi list.
                Assert.Equal(new[] { "fontB8x7.t004" }, Order(form));
                Assert.False(File.Exists(Path.Combine(Start.Folder(form, DMVFile.FILETYPE_FONT).Path, "fontA8x12.t004")));
                Assert.Equal(new[] { "fontB8x7" }, Tiles(form).Where(t => t.TipElementa == "Font").Select(t => t.Labela.Text));
                Assert.Equal(new[] { "fontB8x7.dnt" }, form.sFontovi);

                // Embedded 1 is a wipe tile that the program refuses to remove.
                RightClick(form, Tile(form, "Embedded 1"));
                // ClosingDialogs returns the texts of the windows it closed, and one of them must
                // be the refusal.
                Assert.Contains(Start.ClosingDialogs(() => Start.Call(form, "tsmRemoveElement_Click", form, EventArgs.Empty)), t => t.Contains("You cannot remove embedded wipe"));
                // Tile throws if the tile is gone, so this also checks that it is still there.
                Assert.NotNull(Tile(form, "Embedded 1"));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void CopyingThePanelAfterAWipeLeavesItsLoopAfterWipe()
        {
            MainForm form = Start.MainForm();
            try
            {
                // A font of height 8 is in place before the test list is added.
                Start.AddFont(form, 8);
                Start.ClosingDialogs(() => Start.Call(form, "addTestListToolStripMenuItem_Click", form, EventArgs.Empty));
                // The test list's time panel loops after its wipe; it alone is copied.
                DisplejObjekat time = Start.Get<TabControl>(form, "tabControlTimeline").SelectedTab.Controls[0].Controls.OfType<DisplejObjekat>().Single(d => d.LoopAfterWipe);
                // Clearing the buffer first leaves the time panel as the only copied element.
                form.CopyBufferTimeline.Clear();
                form.POTimeline = time;
                Start.Call(form, "tsmCopy_Click", form, EventArgs.Empty);

                // Copying must leave the original's LoopAfterWipe flag set.
                Assert.True(time.LoopAfterWipe);
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
