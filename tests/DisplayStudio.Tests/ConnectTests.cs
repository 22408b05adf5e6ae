using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DisplayStudio2017;
using NPOI.XSSF.UserModel;
using SignStandIn;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// The sign jobs of a new user, through the program's own forms, against the sign stand-in on
    /// its fixed ports: connect from the search, Setup IP, BIBs, the Excel start list, remote
    /// control, brightness, the memory dump, upload and download.
    /// </summary>
    public class ConnectTests : IDisposable
    {
        private readonly Sign sign = new Sign();
        private MainForm form;

        /// <summary>
        /// The program's settings (Properties.Settings.Default).
        /// </summary>
        private static readonly System.Configuration.ApplicationSettingsBase settings =
            Start.Get<System.Configuration.ApplicationSettingsBase>(typeof(MainForm).Assembly.GetType("DisplayStudio2017.Properties.Settings"), "Default");

        public ConnectTests()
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
            while (!finished(done))
            {
                Assert.True(watch.ElapsedMilliseconds < 15000, "the job did not finish");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        // the controller's thread may open a message box while Application.OpenForms is read
        private static bool finished(Func<bool> done)
        {
            try { return done(); }
            catch (InvalidOperationException) { return false; }
        }

        /// <summary>
        /// Runs a job while a timer answers the modal windows it opens on this thread as a user
        /// would: the start list window goes to table, a file dialog gets file and Open, the
        /// others their accept button or Close.
        /// </summary>
        private static void Answering(Action job, string file = null, Action<UpisExcelTabeleuDisplej> table = null)
        {
            Start.Answering(job, f =>
            {
                if (f is UpisExcelTabeleuDisplej u)
                    table(u);
                else
                {
                    ComboBox name = f.Controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                    if (name != null) name.Text = file;
                    f.AcceptButton?.PerformClick();
                }
            });
        }

        /// <summary>
        /// Connect as a new user does, with the default settings: search, take the sign found,
        /// Connect.
        /// </summary>
        private void connect()
        {
            settings.Reset();
            CommunicationSingle dialog = new CommunicationSingle { mainform = form };
            dialog.cmbHostIp.Items.AddRange(form.getMyIPs().ToArray());
            dialog.cmbHostIp.SelectedIndex = 0;
            dialog.Show();
            Start.Call(dialog, "btnSearch_Click", dialog, EventArgs.Empty);
            ComboBox found = Start.Get<ComboBox>(dialog, "cmbSearch");
            // the sign's address on the network of the search's host address
            Assert.Equal(new[] { dialog.cmbHostIp.Text }, found.Items.Cast<string>().Select(s => s.Split(' ')[0]));
            Answering(() =>
            {
                Start.Call(dialog, "btnConnect_Click", dialog, EventArgs.Empty);
                waitFor(() => form.Connected);
            });
            dialog.Dispose();
        }

        /// <summary>Connect as the toolbar opens the dialog: search, take the sign, Connect.</summary>
        private void connectFromTheToolbar()
        {
            settings.Reset();
            Start.Answering<CommunicationSingle>(() => Start.Call(form, "optionsToolStripMenuItem_Click", form, EventArgs.Empty), d =>
            {
                Start.Call(d, "btnSearch_Click", d, EventArgs.Empty);
                Start.Call(d, "btnConnect_Click", d, EventArgs.Empty);
                waitFor(() => form.Connected);
            });
        }

        private void upload()
        {
            Start.Answering<LoadDisplayForm>(() => Start.Call(form, "tsLoadDisplay_Click", form, EventArgs.Empty), d =>
            {
                Start.Call(d, "btnLoadDisplay_Click", d, EventArgs.Empty);
                waitFor(() => !form.tredLoadDisplay.IsAlive);
            });
        }

        private static string startList(object[] extra = null)
        {
            string file = Start.Temp("start.xlsx");
            XSSFWorkbook wb = new XSSFWorkbook();
            var sheet = wb.CreateSheet("Start list");
            object[][] rows = { new object[] { "No", "Name", "Nation", "Club" }, new object[] { 1, "Ana Petrovic", "SRB", "AK Partizan" },
                new object[] { 2, "John Smith", "GBR", "Leeds AC" }, new object[] { 4, "Marie Curie", "FRA", "PUC Paris" }, extra };
            for (int r = 0; r < rows.Length && rows[r] != null; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < 4; c++)
                    if (rows[r][c] is int n) row.CreateCell(c).SetCellValue(n); else if (rows[r][c] != null) row.CreateCell(c).SetCellValue((string)rows[r][c]);
            }
            using (FileStream f = File.Create(file))
                wb.Write(f);
            return file;
        }

        [Fact]
        public void ConnectFromTheSearchWithDefaultSettings()
        {
            connect();
            Assert.Equal("1001", form.DeviceSerialNumber);
            Assert.Equal("02-00-00-00-03-E9", settings["MACaddress"]);
        }

        /// <summary>
        /// An animation and a wipe made from GIFs on the Files tab stay in the library on Connect
        /// (its folders follow the sign's file types), and Upload puts each on the sign as its
        /// library payload.
        /// </summary>
        [Fact]
        public void AnimationAndWipeStayInTheLibraryAndUpload()
        {
            string[] files = new[] { 7, 8 }.Select(type =>
            {
                Start.ClosingDialogs(() => Start.Call(form, "addFiles", new[] { Start.Gif("m" + type, 16, 8, 3) }, Start.Folder(form, type)));
                return Path.Combine(Start.Folder(form, type).Path, "m" + type + ".t00" + type);
            }).ToArray();
            // the folders follow the sign's types
            connectFromTheToolbar();
            Assert.All(files, f => Assert.True(File.Exists(f)));

            upload();
            var held = Start.Get<System.Collections.IList>(sign, "fajlovi").Cast<object>().ToDictionary(f => (int)Start.Get<byte>(f, "Tip"), f => Start.Get<byte[]>(f, "Podaci"));
            Assert.All(files, f => Assert.Equal(DMVFile.removeFAT(File.ReadAllBytes(f)), held[f.EndsWith("7") ? 7 : 8]));
        }

        [Fact]
        public void SetupIpSendsTheTypedAddressesToTheSign()
        {
            connect();
            // the sign stands on this machine's network, as the form requires
            string host = form.getMyIPs().Last();
            Start.Call(form, "setupIPAddressToolStripMenuItem_Click", form, EventArgs.Empty);
            SetupIPConfig setup = Application.OpenForms.OfType<SetupIPConfig>().Single();
            string net = host.Substring(0, host.LastIndexOf('.'));
            string mask = Start.Get<TextBox>(setup, "txtBoxHostSubnetMask").Text;

            Start.Call(setup, "BtnChange_Click", setup, EventArgs.Empty);
            Start.Get<TextBox>(setup, "txtBoxDeviceIPAddress").Text = net + ".77";
            Start.Get<TextBox>(setup, "txtBoxDeviceSubnetMask").Text = mask;
            Start.Get<TextBox>(setup, "txtBoxDeviceGateway").Text = net + ".1";
            List<string> shown = Start.ClosingDialogs(() => Start.Call(setup, "BtnChange_Click", setup, EventArgs.Empty));

            Assert.Contains(shown, s => s.Contains("Changes accepted!"));
            waitFor(() => new System.Net.IPAddress(Start.Get<byte[]>(sign, "ipAdresa")).ToString() == net + ".77");
            Assert.Equal(mask, new System.Net.IPAddress(Start.Get<byte[]>(sign, "maska")).ToString());
            Assert.Equal(net + ".1", new System.Net.IPAddress(Start.Get<byte[]>(sign, "gateway")).ToString());
        }

        [Fact]
        public void AnAddressIsTakenOnlyWhenADeviceAnswersWithIt()
        {
            connect();
            SetupIPConfig setup = new SetupIPConfig { mf = form };
            Assert.False((bool)Start.Call(setup, "IsAddressFreeOnNetwork", settings["IPAddress"]));
            sign.Dispose();
            Assert.True((bool)Start.Call(setup, "IsAddressFreeOnNetwork", settings["IPAddress"]));
            setup.Dispose();
        }

        [Fact]
        public void BibsAreWrittenFromExcelShownAndCleared()
        {
            connect();
            Answering(() => Start.Call(form, "writeBIBsFromExcelToolStripMenuItem_Click", form, EventArgs.Empty), startList());
            byte[] bibs = Start.Get<Dictionary<int, byte[]>>(sign, "tabele")[form.DeviceParameters.RedniBrojParametra("Table-Contestants")];
            waitFor(() => bibs[39] != 0);

            string record(int i) => Encoding.ASCII.GetString(bibs, i * 39, 39).Replace("\0", "|");
            Assert.Equal("Ana Petrovic||||||||SRBAK Partizan|||||", record(1));
            Assert.Equal(new string('|', 39), record(3));
            Assert.StartsWith("Marie Curie", record(4));

            Start.Call(form, "showBIBsToolStripMenuItem_Click", form, EventArgs.Empty);
            TableForm shown = Application.OpenForms.OfType<TableForm>().Single();
            waitFor(() => shown.dgvTable.Rows.Count > 4);
            Assert.Equal(new object[] { "Ana Petrovic", "SRB", "AK Partizan" }, shown.dgvTable.Rows[1].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            shown.Dispose();

            Start.Call(form, "clearBIBsToolStripMenuItem_Click", form, EventArgs.Empty);
            waitFor(() => bibs.All(b => b == 0));
        }

        [Fact]
        public void ExcelStartListIsWrittenToTheSignMemory()
        {
            connect();
            string file = startList();
            Answering(() => Start.Call(form, "writeExcelTableToDisplayToolStripMenuItem_Click", form, EventArgs.Empty), file, u =>
            {
                Start.Call(u, "btnOpenFile_Click", u, EventArgs.Empty);
                Start.Call(u, "btnWriteToDisplay_Click", u, EventArgs.Empty);
                // a second Write lands as the first, over an emptied memory
                Array.Clear((byte[])Start.Call(sign, "tabela", 1, 0), 0, 0x4000);
                Start.Call(u, "btnWriteToDisplay_Click", u, EventArgs.Empty);
            });

            // names of 20, nations of 3 and clubs of 16 characters at 0x1000, 0x2000 and 0x3000
            // of the internal memory, by start number; number 3 is a gap
            byte[] xdata = (byte[])Start.Call(sign, "tabela", 1, 0);
            Assert.Equal(new string(' ', 20) + "Ana Petrovic        John Smith          " + new string(' ', 20) + "Marie Curie         ",
                Encoding.ASCII.GetString(xdata, 0x1000, 100));
            Assert.Equal("   SRBGBR   FRA", Encoding.ASCII.GetString(xdata, 0x2000, 15));
            Assert.Equal(0, xdata[0x2000 + 15]);
            Assert.StartsWith(new string(' ', 16) + "AK Partizan", Encoding.ASCII.GetString(xdata, 0x3000, 80));
        }

        [Fact]
        public void DScriptDeleteVarDeletesTheListedFileAtTheCounter()
        {
            connect();
            string folder = Path.Combine(Start.DataFolder, "DScript");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "a.bin"), new byte[] { 1, 2, 3 });
            File.WriteAllBytes(Path.Combine(folder, "b.bin"), new byte[] { 4, 5, 6 });
            Start.Call(form, "toolStripButton12_Click_1", form, EventArgs.Empty);
            DScript ds = Application.OpenForms.OfType<DScript>().Single();
            Start.Get<Control>(ds, "code").Text = "WRITE 4 A a.bin;\nWRITE 4 B b.bin;\nSLEEP 1500;\nLIST 4;\nSLEEP 1000;\nVAR = 1;\nDELETE_VAR;\nSLEEP 1000;\nLIST 4;";
            Start.Call(ds, "runToolStripMenuItem_Click", ds, EventArgs.Empty);
            ListBox output = Start.Get<ListBox>(ds, "lbOutput");
            Func<string[]> listings = () => output.Items.Cast<object>().Select(i => i.ToString()).Where(i => i.Contains("Listed files")).ToArray();
            waitFor(() => listings().Length == 2);
            string after = listings()[1];
            ds.Close();

            Assert.Contains("\r\nA, ", after);
            Assert.DoesNotContain("\r\nB, ", after);
        }

        [Fact]
        public void RemoteControlPlayReachesTheSign()
        {
            connect();
            RemoteControl remote = new RemoteControl(form);
            remote.Show();
            Start.Get<RadioButton>(remote, "rbStop").PerformClick();
            waitFor(() => !Start.Get<bool>(sign, "Playing"));
            Start.Get<RadioButton>(remote, "rbPlay").PerformClick();
            waitFor(() => Start.Get<bool>(sign, "Playing"));
            remote.Dispose();
        }

        [Fact]
        public void RemoteControlBrightnessTypedAndLeftReachesTheSign()
        {
            connect();
            RemoteControl remote = new RemoteControl(form);
            remote.Show();
            NumericUpDown num = Start.Get<NumericUpDown>(remote, "numBrightness");
            foreach (byte typed in new byte[] { 7, 8, 3 })
            {
                // typed into the field and left with Tab
                num.Controls.OfType<TextBox>().Single().Text = typed.ToString();
                Start.Call(num, "OnLeave", EventArgs.Empty);
                waitFor(() => Start.Get<byte[]>(Start.Call(sign, "nadji", "Brightness"), "Value")[0] == typed);
            }
            remote.Dispose();
        }

        [Fact]
        public void UdpTimeoutTypedAsZeroIsSavedAsOneAndPlayReachesTheSign()
        {
            try
            {
                Start.Answering<ProtocolSettings>(() => Start.Call(form, "timerSettingsToolStripMenuItem_Click", form, EventArgs.Empty), dialog =>
                {
                    Start.Get<NumericUpDown>(dialog, "numU_RetTimer").Controls.OfType<TextBox>().Single().Text = "0";
                    Start.Get<Button>(dialog, "btnOK").PerformClick();
                });
                Assert.Equal(1, settings["U_RetTimer"]);
                RemoteControl remote = new RemoteControl(form);
                Start.Get<RadioButton>(remote, "rbStop").PerformClick();
                waitFor(() => !Start.Get<bool>(sign, "Playing"));
                // a 1 ms timeout may end the Stop exchange before its reply, which clears the queue, so Play waits until it has ended
                waitFor(() => Start.Get<bool>(Start.Get<object>(remote, "mt"), "rts"));
                Start.Get<RadioButton>(remote, "rbPlay").PerformClick();
                waitFor(() => Start.Get<bool>(sign, "Playing"));
                remote.Dispose();
            }
            finally
            {
                // the saved settings and LORSATRO's timers back at the defaults for the other tests
                settings.Reset();
                Start.Call(form, "LoadTimers");
            }
        }

        [Fact]
        public void BrightnessSetsTheFixedBrightnessParameter()
        {
            connect();
            string brightness = form.DeviceParameters.GetParamValue("Brightness", "Display");
            BrightnessForm dialog = new BrightnessForm { mainform = form };
            dialog.ExcntBrightness = 40;
            Start.Call(dialog, "btnSetBrightnessSettings_Click", dialog, EventArgs.Empty);
            // the sign's answer is confirmed in a message box of the controller's thread
            Form box = null;
            waitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Success")) != null);
            box.BeginInvoke((MethodInvoker)box.Close);
            waitFor(() => !Application.OpenForms.Cast<Form>().Contains(box));

            Assert.Equal("40", form.DeviceParameters.GetParamValue("Fixed brightness", "Display"));
            Assert.Equal(new byte[] { 40 }, Start.Get<byte[]>(Start.Call(sign, "nadji", "Fixed brightness"), "Value"));
            Assert.Equal(brightness, form.DeviceParameters.GetParamValue("Brightness", "Display"));
            dialog.Dispose();
        }

        [Fact]
        public void MemoryDumpReadsTheFlashAndStopsWhenTheSignIsAway()
        {
            connect();
            // block 0 points at block 1 as the first FAT block, which ends the chain
            ((byte[])Start.Call(sign, "tabela", 3, 0))[1] = 0xFE;
            void dumpTwoBlocks()
            {
                Start.Call(form, "memoryDumpToolStripMenuItem_Click", form, EventArgs.Empty);
                MemDumpForm range = Application.OpenForms.OfType<MemDumpForm>().Single();
                Start.Get<NumericUpDown>(range, "numCount").Value = 2;
                Start.Call(range, "btnOK_Click", range, EventArgs.Empty);
            }
            dumpTwoBlocks();
            string dump = Directory.GetFiles(Utils.DATA_FOLDER, "memdump_*").Single(f => !f.Contains("analyzed"));
            Assert.StartsWith("0000(0x0000): 00 FE 00", File.ReadAllText(dump));
            File.Delete(dump);

            sign.Dispose();
            List<string> shown = Start.ClosingDialogs(dumpTwoBlocks);
            Assert.Contains(shown, s => s.Contains("Could not connect to TCP port"));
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

        private List<DisplejObjekat> mainListObjects()
        {
            return Start.Get<TabControl>(form, "tabControlTimeline").TabPages[0].Controls[0].Controls.OfType<DisplejObjekat>().ToList();
        }

        private List<string> mainList()
        {
            return mainListObjects().Select(d => d.TipElementa + " " + d.FileType + " " + Path.GetFileName(d.MediaFile.Replace('\\', '/')) + " " + d.BrFrejmova
                + " " + d.FrameRate + " " + d.Freeze + " " + d.Loop).ToList();
        }

        /// <summary>
        /// A 1C FIXED PICTURE picture, a 1C PICTURE one (numbered among all pictures), a 1C WIPE
        /// wipe (placed in front of the last element) before a 1C ANIMATION animation with a
        /// freeze, a picture and an animation with a freeze and a loop come back in their order,
        /// each naming its own file, with its frames, frame rate, freeze and loop.
        /// </summary>
        [Fact]
        public void DownloadGivesBackTheListThatUploadWrote()
        {
            connectFromTheToolbar();
            onTheList(bmp("fix"), DMVFile.FILETYPE_1C_FIXED_PICTURE);
            onTheList(bmp("bgA"), DMVFile.FILETYPE_1C_PICTURE);
            onTheList(Start.Gif("animV", 96, 16, 3), DMVFile.FILETYPE_1C_ANIMATION);
            onTheList(Start.Gif("wipeV", 96, 16, 3), DMVFile.FILETYPE_1C_WIPE);
            onTheList(bmp("bgB"), DMVFile.FILETYPE_1C_PICTURE);
            onTheList(Start.Gif("animW", 96, 16, 3), DMVFile.FILETYPE_1C_ANIMATION);
            // the animation behind the wipe with a freeze, the last one with a freeze and a loop
            List<DisplejObjekat> placed = mainListObjects();
            placed[3].Freeze = 5;
            placed[5].Freeze = 12;
            placed[5].Loop = 3;
            List<string> uploaded = mainList();
            Assert.Equal(6, uploaded.Count);
            upload();

            // a fresh start empties the library
            form.Dispose();
            form = Start.MainForm();
            connectFromTheToolbar();
            Start.ClosingDialogs(() => Start.Call(form, "tsLoadFromDisplay_Click", form, EventArgs.Empty));
            Assert.Equal(uploaded, mainList());
        }

        /// <summary>
        /// Texts without a freeze that roll in diagonally from below the display, one from its right
        /// and one from its left, come back on download with their rolling types.
        /// </summary>
        [Fact]
        public void DiagonalRollingTextsFromBelowComeBackOnDownload()
        {
            connectFromTheToolbar();
            Start.AddFont(form, 8);
            foreach (int type in new[] { 6, 7 })
            {
                Start.Answering<PropText>(() => Start.Call(form, "button1_Click_2", form, EventArgs.Empty), t =>
                {
                    t.iscrtajTekst();
                    t.btnOk();
                });
                DisplejObjekat text = mainListObjects().Last();
                text.RollingText = text.Textobjects[0].RollingText = true;
                text.Textobjects[0].RollingType = type;
                text.Freeze = 0;
            }
            upload();

            form.Dispose();
            form = Start.MainForm();
            connectFromTheToolbar();
            Start.ClosingDialogs(() => Start.Call(form, "tsLoadFromDisplay_Click", form, EventArgs.Empty));
            // rolling in up to the bottom of the 16 pixel high display, in the 8 pixel high font
            Assert.Equal(new[] { "6 8", "7 8" }, mainListObjects().Select(d => d.Textobjects.Single().RollingType + " " + d.Textobjects.Single().Ypoz));
        }

        /// <summary>
        /// Get From Display in the connect dialog takes wide fonts as supported only when the
        /// sign's Large font support parameter says so.
        /// </summary>
        [Fact]
        public void GetFromDisplayTakesWideFontsFromTheLargeFontSupportValue()
        {
            Start.Call(sign, "dodaj", (byte)0, (byte)0, "Large font support", new byte[] { 0 });
            settings.Reset();
            CommunicationSingle dialog = new CommunicationSingle { mainform = form };
            dialog.cmbHostIp.Items.AddRange(form.getMyIPs().ToArray());
            dialog.cmbHostIp.SelectedIndex = 0;
            dialog.Show();
            Start.Call(dialog, "btnSearch_Click", dialog, EventArgs.Empty);
            Assert.Contains(Start.ClosingDialogs(() => Start.Call(dialog, "btnGetFromDisplay_Click", dialog, EventArgs.Empty)), s => s.Contains("128x48"));
            Assert.False(dialog.bWideFonts);
            dialog.Dispose();
        }

        /// <summary>
        /// A downloaded panel whose text element has a position command of an unknown kind is
        /// refused by the decompiler, which returns instead of reading the same byte for ever.
        /// </summary>
        [Fact]
        public void PanelWithAnUnknownPositionIsRefusedOnDownload()
        {
            byte[] panel = new byte[64];
            // SEND NEXT, begin headers, 5, then an X position (8) of kind 2
            new byte[] { 0, 13, 5, 8, 2, 0, 0 }.CopyTo(panel, 0);
            object done = null;
            System.Threading.Thread read = new System.Threading.Thread(() => done = Start.Call(form, "DekompajlerPanela", panel, 0)) { IsBackground = true };
            read.Start();
            Assert.True(read.Join(10000), "the decompiler did not return");
            Assert.Equal(false, done);
        }

        /// <summary>A sheet row whose start number cell is empty is left out; the rest is written.</summary>
        [Fact]
        public void ExcelRowWithoutStartNumberIsLeftOutAndTheOthersWritten()
        {
            connect();
            string file = startList(new object[] { null, "Coach Brown", "USA", null });
            Answering(() => Start.Call(form, "writeExcelTableToDisplayToolStripMenuItem_Click", form, EventArgs.Empty), file, u =>
            {
                Start.Call(u, "btnOpenFile_Click", u, EventArgs.Empty);
                Start.Call(u, "btnWriteToDisplay_Click", u, EventArgs.Empty);
            });

            byte[] xdata = (byte[])Start.Call(sign, "tabela", 1, 0);
            Assert.Equal(new string(' ', 20) + "Ana Petrovic        John Smith          " + new string(' ', 20) + "Marie Curie         ",
                Encoding.ASCII.GetString(xdata, 0x1000, 100));
        }

        /// <summary>
        /// A 1C ANIMATION animation with a loop behind a picture put two dozen times on the list,
        /// its code past the first 256 bytes of the panel memory, is uploaded.
        /// </summary>
        [Fact]
        public void LoopedAnimationBehindTwoDozenPanelsUploads()
        {
            connectFromTheToolbar();
            onTheList(bmp("pic"), DMVFile.FILETYPE_1C_PICTURE);
            DMVFile pic = ((DMVFile[])Start.Call(form, "getFiles", Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE).Path, DMVFile.FILETYPE_1C_PICTURE)).Single();
            for (int i = 1; i < 24; i++)
                Start.ClosingDialogs(() => Start.Call(form, "file_WasDoubleClicked", pic, EventArgs.Empty));
            onTheList(Start.Gif("animL", 96, 16, 3), DMVFile.FILETYPE_1C_ANIMATION);
            mainListObjects().Last().Loop = 3;
            string status = null;
            Start.Answering<LoadDisplayForm>(() => Start.Call(form, "tsLoadDisplay_Click", form, EventArgs.Empty), d =>
            {
                Start.Call(d, "btnLoadDisplay_Click", d, EventArgs.Empty);
                waitFor(() => !form.tredLoadDisplay.IsAlive);
                status = Start.Get<TextBox>(d, "tbStatus").Text;
            });
            Assert.Contains("FINISHED!", status);
        }
    }
}
