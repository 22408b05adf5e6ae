/*
 * Drives the main window end to end through Start, disposing each window in a finally. Each test
 * builds a MainForm, calls its private handlers by name and checks what the window holds
 * afterwards. Library tiles come from AddToLibrary, fed with small bitmaps from Picture, and go
 * onto the selected list through DodajDMVFileuTimeline. Elements and Labels read that list back,
 * as element controls and as the texts of the flpDisplejVremenskaLinija panel. XTest sends real
 * key, button and pointer events to the X display named by DISPLAY, so the tests that use it need
 * an X server and the libX11 and libXtst libraries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DisplayStudio2017;
using Microsoft.Win32;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// Pictures in a saved project, paste, recent files, keys held on the X display and dragging a
    /// library tile onto a list.
    /// </summary>
    public class ProjectFileTests
    {
        /// <summary>
        /// Each call writes into its own temporary directory, so the same name can be used again.
        /// The bitmap is 16 x 8 with one white pixel at column x of row 3, so pictures made with
        /// different x differ in content; x must be below 16.
        /// </summary>
        static string Picture(string name, int x)
        {
            string bmp = Start.Temp(name + ".bmp");
            using (Bitmap b = new Bitmap(16, 8))
            {
                b.SetPixel(x, 3, Color.White);
                b.Save(bmp, ImageFormat.Bmp);
            }
            return bmp;
        }

        /// <summary>Puts the file into the library folder of the type and returns its tile.</summary>
        static DMVFile AddToLibrary(MainForm form, string file, int type)
        {
            // The folder is clicked before addFiles runs so that flFiles shows this folder's
            // tiles. The new tile is then taken as the last DMVFile there, which holds only if the
            // added file's tile comes last.
            DMVFolder folder = Start.Folder(form, type);
            Start.Call(form, "f_WasClicked", folder, EventArgs.Empty);
            Start.Call(form, "addFiles", new[] { file }, folder);
            return Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().Last();
        }

        static List<DisplejObjekat> Elements(MainForm form)
        {
            // The selected tab's first control is the list panel, and only its DisplejObjekat
            // children are returned, in panel order.
            return Start.Get<TabControl>(form, "tabControlTimeline").SelectedTab.Controls[0].Controls.OfType<DisplejObjekat>().ToList();
        }

        static string[] Labels(MainForm form)
        {
            // Returns the text of every control in the list strip, in order; the tests compare
            // these with the picture names, such as "one" and "two".
            return Start.Get<FlowLayoutPanel>(form, "flpDisplejVremenskaLinija").Controls.Cast<Control>().Select(c => c.Text).ToArray();
        }

        [Fact]
        public void PicturesWipeAndV2ImageAreShownAgainWhenTheSavedProjectIsOpened()
        {
            string project = Start.Temp("pictures.ddsx");
            string bmp = Picture("pic", 2);
            // A GIF of 96 x 16 with two frames serves as the source for the wipe type.
            string gif = Start.Gif("wipe", 96, 16, 2);
            string[] media;
            MainForm form = Start.MainForm();
            try
            {
                // 1C PICTURE, 1C PICTURE V2, 1C WIPE, 1C FIXED PICTURE
                foreach (int type in new[] { 5, 11, 8, 1 })
                {
                    // Type 8 gets the GIF and every other type the same bitmap. Dialogs are closed
                    // because adding a tile to the list may open one.
                    DMVFile tile = AddToLibrary(form, type == 8 ? gif : bmp, type);
                    Start.ClosingDialogs(() => Start.Call(form, "DodajDMVFileuTimeline", tile));
                }
                // The .dds2 import points its fixed pictures into the library this way.
                Elements(form)[3].MediaFile = Start.Call(form, "getDataLocationForType", 1) + "\\pic.t001";
                // Backslashes become slashes before Path.GetFileName because on Unix only '/'
                // separates, and the path set just above is built with "\\".
                media = Elements(form).Select(d => Path.GetFileName(d.MediaFile.Replace('\\', '/'))).ToArray();
                // The names are sorted here, while media keeps element order for the comparison
                // after reopening. The expected names show each library copy named after its
                // source with ".t" and the three-digit type, so the fixed picture ends up as
                // pic.t001.
                Assert.Equal(new[] { "pic.t001", "pic.t005", "pic.t011", "wipe.t008" }, media.OrderBy(m => m));
                Start.ClosingDialogs(() => Start.Call(form, "saveDDSx", project));
            }
            finally
            {
                // The first window is gone before the project is opened, so the second window can
                // only get its elements from the saved file.
                form.Dispose();
            }

            MainForm opened = null;
            // The project path is passed as the window's argument. Because shown must be empty,
            // opening may not raise any message box.
            var shown = Start.ClosingDialogs(() => opened = Start.MainForm(project));
            try
            {
                Assert.Empty(shown);
                List<DisplejObjekat> elements = Elements(opened);
                // The order is compared as well as the names, since media was taken in element
                // order before saving.
                Assert.Equal(media, elements.Select(d => Path.GetFileName(d.MediaFile.Replace('\\', '/'))).ToArray());
                Assert.All(elements, d => Assert.True(File.Exists(d.MediaFile), d.MediaFile));
                // Picture elements ("Slika") pass whether their picture was loaded as Image or as
                // BackgroundImage.
                Assert.All(elements.Where(d => d.TipElementa == "Slika"), d => Assert.NotNull(d.Slika.Image ?? d.Slika.BackgroundImage));
            }
            finally
            {
                opened.Dispose();
            }
        }

        [Fact]
        public void CutElementIsPastedBackAfterTheSelectedOneAndPastedAgainAtTheEnd()
        {
            MainForm form = Start.MainForm();
            try
            {
                foreach (string bmp in new[] { Picture("one", 1), Picture("two", 2) })
                {
                    DMVFile tile = AddToLibrary(form, bmp, 5);
                    Start.ClosingDialogs(() => Start.Call(form, "DodajDMVFileuTimeline", tile));
                }
                List<DisplejObjekat> before = Elements(form);
                // Assigning POTimeline selects the element that the cut handler acts on.
                form.POTimeline = before[1];
                Start.Call(form, "tsmCut_Click", form, EventArgs.Empty);
                Assert.Equal(new[] { "one" }, Labels(form));

                // Selecting the first element makes the first paste land right after it, while the
                // second menu's paste goes at the end. That gives the order one, two, two.
                form.POTimeline = before[0];
                Start.Call(form, "tsmPaste_Click", form, EventArgs.Empty);
                Start.Call(form, "pasteToolStripMenuItem_Click", form, EventArgs.Empty);

                List<DisplejObjekat> after = Elements(form);
                Assert.Equal(new[] { before[0].MediaFile, before[1].MediaFile, before[1].MediaFile }, after.Select(d => d.MediaFile).ToArray());
                Assert.Equal(new[] { 5, 5, 5 }, after.Select(d => d.FileType).ToArray());
                // The two pastes must create separate controls, not one control added twice.
                Assert.NotSame(after[1], after[2]);
                Assert.Equal(new[] { "one", "two", "two" }, Labels(form));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void SavedAndOpenedProjectsAreRecentFilesAMissingOneIsRemovedAndClearOnExitEmptiesThem()
        {
            // Each project gets its own temporary directory, so the two paths differ beyond their
            // file names.
            string first = Start.Temp("first.ddsx"), second = Start.Temp("second.ddsx");
            MainForm form = Start.MainForm();
            try
            {
                // Recent entries are the File menu items tagged with MruStripMenu, and each one's
                // tooltip holds the full path compared below.
                Func<string[]> recent = () => Start.Get<ToolStripMenuItem>(form, "fileToolStripMenuItem").DropDownItems
                    .OfType<ToolStripMenuItem>().Where(i => i.Tag is MruStripMenu).Select(i => i.ToolTipText).ToArray();
                Start.ClosingDialogs(() => Start.Call(form, "saveDDSx", first));
                Start.ClosingDialogs(() => Start.Call(form, "saveDDSx", second));
                Start.ClosingDialogs(() => Start.Call(form, "openDDSx", first));
                // The most recently used project comes first: opening first moved it ahead of
                // second.
                Assert.Equal(new[] { first, second }, recent());

                File.Delete(second);
                // Opening the deleted second project through its menu entry at index 1 removes
                // that entry.
                Start.ClosingDialogs(() => Start.Call(form, "OpenProjectFromMRU", 1, second));
                Assert.Equal(new[] { first }, recent());

                Start.Get<ToolStripMenuItem>(form, "menuClearRegistryOnExit").Checked = true;
                // The closing handler is called directly instead of closing the window, so the
                // window is still there for Dispose in finally.
                Start.Call(form, "Form1_FormClosing", form, new FormClosingEventArgs(CloseReason.UserClosing, false));
                // The check passes whether the MRU key under the current user was removed or only
                // emptied of values.
                using (RegistryKey mru = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ELNENOR\Display Studio 2011\MRU"))
                    Assert.True(mru == null || mru.GetValueNames().Length == 0);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void EnterHeldOnTheDisplayCommitsTheNewListName()
        {
            MainForm form = Start.MainForm();
            try
            {
                TabControl lists = Start.Get<TabControl>(form, "tabControlTimeline");
                TextBox box = Start.Get<TextBox>(form, "tbxTabCaptionPlaceHolder");
                // This shows the text box over the selected tab's caption.
                Start.Call(form, "PrikazitbxTabCaptionPlaceHolder");
                box.Text = "Renamed";
                // An ordinary key leaves the caption as it was.
                Start.Call(form, "tbxTabCaptionPlaceHolder_KeyPress", box, new KeyPressEventArgs('R'));
                Assert.NotEqual("Renamed", lists.SelectedTab.Text);

                // Return is held down on the X display for the whole call, so a handler that reads
                // the live key state sees it pressed. The key is released in finally so no later
                // test starts with it stuck.
                XTest.Key("Return", true);
                try
                {
                    Start.Call(form, "tbxTabCaptionPlaceHolder_KeyPress", box, new KeyPressEventArgs('\r'));
                }
                finally
                {
                    XTest.Key("Return", false);
                }
                Assert.Equal("Renamed", lists.SelectedTab.Text);
                // Committing the name also hides the text box.
                Assert.False(box.Visible);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void LibraryTileDraggedOntoTheListIsAdded()
        {
            MainForm form = Start.MainForm();
            try
            {
                DMVFile tile = AddToLibrary(form, Picture("dragged", 3), 5);
                FlowLayoutPanel list = (FlowLayoutPanel)Start.Get<TabControl>(form, "tabControlTimeline").SelectedTab.Controls[0];
                // Pending events are pumped so layout is settled before the tile and list centres
                // are turned into screen points.
                Application.DoEvents();
                Point from = tile.PointToScreen(new Point(tile.Width / 2, tile.Height / 2));
                Point to = list.PointToScreen(new Point(list.Width / 2, list.Height / 2));

                // The button goes down on the tile; while the drag runs, the pointer moves onto
                // the list and the button comes up there.
                var hand = new System.Threading.Thread(() =>
                {
                    // The wait gives the main thread time to see the press and start the drag
                    // before the pointer moves.
                    System.Threading.Thread.Sleep(500);
                    for (int i = 1; i <= 5; i++)
                    {
                        // The pointer moves in five equal steps, with integer division. For
                        // example, going from x 100 to x 600, step 1 lands at 200 and step 5 at
                        // 600.
                        XTest.Move(from.X + (to.X - from.X) * i / 5, from.Y + (to.Y - from.Y) * i / 5);
                        System.Threading.Thread.Sleep(100);
                    }
                    // Releasing over the list ends the drag there.
                    XTest.Button(false);
                });
                Start.ClosingDialogs(() =>
                {
                    // The press plus a 4-pixel move start the drag on the main thread. The loop
                    // then pumps events for up to 100 x 50 ms, about five seconds, stopping once
                    // the list holds an element.
                    XTest.Move(from.X, from.Y);
                    XTest.Button(true);
                    XTest.Move(from.X + 4, from.Y + 4);
                    hand.Start();
                    for (int i = 0; i < 100 && Elements(form).Count == 0; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                });
                // Joining ensures the helper thread has released the button before the labels are
                // checked.
                hand.Join();
                Assert.Equal(new[] { "dragged" }, Labels(form));
            }
            finally
            {
                // The button is released again even when the test fails, so later tests do not
                // inherit a held button.
                XTest.Button(false);
                form.Dispose();
            }
        }

        /// <summary>A keyboard and pointer on the X display of the tests (DISPLAY), through XTEST.</summary>
        internal static class XTest
        {
            [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
            [DllImport("libX11.so.6")] static extern UIntPtr XStringToKeysym(string name);
            [DllImport("libX11.so.6")] static extern byte XKeysymToKeycode(IntPtr display, UIntPtr keysym);
            [DllImport("libX11.so.6")] static extern int XSync(IntPtr display, int discard);
            [DllImport("libXtst.so.6")] static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, int press, UIntPtr delay);
            [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, int press, UIntPtr delay);
            [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, UIntPtr delay);

            /// <summary>
            /// One connection is opened on first use of the class and shared by every call;
            /// IntPtr.Zero makes Xlib use the DISPLAY variable.
            /// </summary>
            static readonly IntPtr display = XOpenDisplay(IntPtr.Zero);

            public static void Key(string keysym, bool down)
            {
                // The keysym name such as "Return" is turned into a keysym and then into a keycode
                // of the current keyboard mapping. A press value of 1 means down and 0 means up,
                // and a delay of zero sends the event at once.
                XTestFakeKeyEvent(display, XKeysymToKeycode(display, XStringToKeysym(keysym)), down ? 1 : 0, UIntPtr.Zero);
                // XSync flushes the request and waits for the server, so the event has arrived
                // before the method returns; 0 keeps queued events.
                XSync(display, 0);
            }

            public static void Button(bool down)
            {
                // Button 1 is the primary pointer button, matching MouseButtons.Left.
                XTestFakeButtonEvent(display, 1, down ? 1 : 0, UIntPtr.Zero);
                XSync(display, 0);
            }

            public static void Move(int x, int y)
            {
                // Screen -1 means the pointer's current screen; x and y are absolute screen
                // pixels, as PointToScreen gives them.
                XTestFakeMotionEvent(display, -1, x, y, UIntPtr.Zero);
                XSync(display, 0);
            }
        }
    }
}
