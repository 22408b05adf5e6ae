using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DisplayStudio2017;
using SignStandIn;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// Download from the sign stand-in into a fresh data folder gives back the list that Upload
    /// wrote.
    /// </summary>
    public class DownloadTests : IDisposable
    {
        private readonly Sign sign = new Sign();
        private MainForm form;

        private static readonly System.Configuration.ApplicationSettingsBase settings =
            Start.Get<System.Configuration.ApplicationSettingsBase>(typeof(MainForm).Assembly.GetType("DisplayStudio2017.Properties.Settings"), "Default");

        public DownloadTests()
        {
            sign.Start(51812);
            Assert.Empty(sign.StartOtherPorts());
            form = Start.MainForm();
        }

        public void Dispose()
        {
            form.Dispose();
            sign.Dispose();
            settings.Reload();
        }

        private static void waitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 15000, "the job did not finish");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>Connect as the toolbar opens the dialog: search, take the sign, Connect.</summary>
        private void connect()
        {
            settings.Reset();
            Start.Answering<CommunicationSingle>(() => Start.Call(form, "optionsToolStripMenuItem_Click", form, EventArgs.Empty), d =>
            {
                Start.Call(d, "btnSearch_Click", d, EventArgs.Empty);
                Start.Call(d, "btnConnect_Click", d, EventArgs.Empty);
                waitFor(() => form.Connected);
            });
        }

        /// <summary>The file added to the library folder of the type, double-clicked onto the list.</summary>
        private void onTheList(string file, int type)
        {
            DMVFolder folder = Start.Folder(form, type);
            Start.ClosingDialogs(() => Start.Call(form, "addFiles", new[] { file }, folder));
            DMVFile added = ((DMVFile[])Start.Call(form, "getFiles", folder.Path, type)).Single(f => f.FileName == Path.GetFileNameWithoutExtension(file));
            Start.ClosingDialogs(() => Start.Call(form, "file_WasDoubleClicked", added, EventArgs.Empty));
        }

        private static string bmp(string name)
        {
            string path = Start.Temp(name + ".bmp");
            using (Bitmap b = new Bitmap(96, 16))
            {
                using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Black);
                b.SetPixel(name.Length, 1, Color.White);
                b.Save(path, ImageFormat.Bmp);
            }
            return path;
        }

        private List<string> mainList()
        {
            return Start.Get<TabControl>(form, "tabControlTimeline").TabPages[0].Controls[0].Controls.OfType<DisplejObjekat>()
                .Select(d => d.TipElementa + " " + d.FileType + " " + Path.GetFileName(d.MediaFile.Replace('\\', '/')) + " " + d.BrFrejmova).ToList();
        }

        /// <summary>
        /// A 1C FIXED PICTURE picture, a 1C PICTURE one (numbered among all pictures), a 1C
        /// ANIMATION animation and a 1C WIPE wipe in front of a picture come back in their order,
        /// each naming its own file, with its frames.
        /// </summary>
        [Fact]
        public void DownloadGivesBackTheListThatUploadWrote()
        {
            connect();
            onTheList(bmp("fix"), DMVFile.FILETYPE_1C_FIXED_PICTURE);
            onTheList(bmp("bgA"), DMVFile.FILETYPE_1C_PICTURE);
            onTheList(Start.Gif("animV", 96, 16, 3), DMVFile.FILETYPE_1C_ANIMATION);
            onTheList(Start.Gif("wipeV", 96, 16, 3), DMVFile.FILETYPE_1C_WIPE);
            onTheList(bmp("bgB"), DMVFile.FILETYPE_1C_PICTURE);
            List<string> uploaded = mainList();
            Assert.Equal(5, uploaded.Count);
            Start.Answering<LoadDisplayForm>(() => Start.Call(form, "tsLoadDisplay_Click", form, EventArgs.Empty), d =>
            {
                Start.Call(d, "btnLoadDisplay_Click", d, EventArgs.Empty);
                waitFor(() => !form.tredLoadDisplay.IsAlive);
            });

            // a fresh start empties the library
            form.Dispose();
            form = Start.MainForm();
            connect();
            Start.ClosingDialogs(() => Start.Call(form, "tsLoadFromDisplay_Click", form, EventArgs.Empty));
            Assert.Equal(uploaded, mainList());
        }
    }
}
