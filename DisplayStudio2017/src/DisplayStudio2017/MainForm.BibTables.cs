/*
 * Rescales decoded animations and timeline images to a size derived from the display, resolves
 * library files through each folder's order.txt, and imports a .dds2 project archive into the
 * media library. It also clears or fills the device's "Table-Contestants" table, from an Excel
 * sheet when filling. The table handlers build a LORSATROController from the saved connection
 * settings and show the shared pleaseWaitImportExcel window; mt_TableBytesWritten closes that
 * window when setTableBytes reports the write. The .dds2 import extracts the zip to a temporary
 * folder, adds the animations, fonts, images and wipes that each order.txt lists, loads conf.ini
 * and then deletes the folder. mediaSaved reloads every library folder and redraws the timeline
 * thumbnails.
 */
using Gif.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LORSATRO;
using Ionic.Zip;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {

        /// <summary>
        /// Returns null unless bIzmeniDimenzijeAnimacijePrelazi is set; otherwise it decodes all
        /// frames of the file, rescales each one, and re-encodes them as an animated GIF that is
        /// loaded back into memory.
        /// </summary>
        private Image adaptirajSlikuZaDisplayObjekat(String filePath, int type, int width, int height, int frameNo)
        {
            if (bIzmeniDimenzijeAnimacijePrelazi)
            {

                byte[] temp = File.ReadAllBytes(filePath);
                // The payload comes from DMVFile.getDataBytes, and the mode argument is 0 for the
                // types isBWAnimWipe accepts and 1 for all others.
                Image[] anim = LORSATROController.DecompressAnimation(DMVFile.getDataBytes(temp, type), DMVFile.isBWAnimWipe(type) ? 0 : 1, width, height, frameNo);

                for (int i = 0; i < anim.Length; i++)
                {
                    Bitmap adaptedImage = (Bitmap)anim[i];

                    // The target size comes from the display dimensions, not from the frame, so
                    // every frame ends up the same size. With bUmanji the display size is divided
                    // by (iDeliteljAnimacijePrelazi + 1): 128x32 with a divider of 1 gives 64x16.
                    if (bUmanji)
                    {
                        int newW = iSirinaDispleja / (iDeliteljAnimacijePrelazi + 1);
                        int newH = iVisinaDispleja / (iDeliteljAnimacijePrelazi + 1);

                        // Integer division can reach 0, for example 16 / 32, and Bitmap needs
                        // positive dimensions, so each side is clamped to at least 1.
                        if (newW == 0)
                        {
                            newW = 1;
                        }
                        if (newH == 0)
                        {
                            newH = 1;
                        }

                        Bitmap smallBmp = new Bitmap(newW, newH);
                        Graphics graph = Graphics.FromImage(smallBmp);

                        Rectangle ImageSize = new Rectangle(0, 0, adaptedImage.Width, adaptedImage.Height);
                        Rectangle Size = new Rectangle(0, 0, smallBmp.Width, smallBmp.Height);
                        // Nearest neighbour copies each source pixel as a solid block instead of
                        // blending neighbouring colours at the edges.
                        graph.InterpolationMode = InterpolationMode.NearestNeighbor;
                        // The whole source rectangle is stretched into the whole destination, so
                        // the aspect ratio follows the target size and not the frame.
                        graph.DrawImage(adaptedImage, Size, ImageSize, GraphicsUnit.Pixel);

                        anim[i] = smallBmp;
                    }
                    else
                    {
                        // Enlarging multiplies instead: 128x32 with a divider of 1 gives 256x64.
                        int newW = iSirinaDispleja * (iDeliteljAnimacijePrelazi + 1);
                        int newH = iVisinaDispleja * (iDeliteljAnimacijePrelazi + 1);

                        if (newW == 0)
                        {
                            newW = 1;
                        }
                        if (newH == 0)
                        {
                            newH = 1;
                        }

                        Bitmap smallBmp = new Bitmap(newW, newH);
                        Graphics graph = Graphics.FromImage(smallBmp);

                        Rectangle ImageSize = new Rectangle(0, 0, adaptedImage.Width, adaptedImage.Height);
                        Rectangle Size = new Rectangle(0, 0, smallBmp.Width, smallBmp.Height);
                        graph.InterpolationMode = InterpolationMode.NearestNeighbor;
                        graph.DrawImage(adaptedImage, Size, ImageSize, GraphicsUnit.Pixel);

                        anim[i] = smallBmp;
                    }
                }

                // The frames are written at 5 frames per second to a fixed temporary name in
                // DATA_FOLDER, which each call overwrites.
                AnimatedGifEncoder encoder = new AnimatedGifEncoder();
                String fileOut = Utils.DATA_FOLDER + "\\tmpGif.gif";
                encoder.Start(fileOut);
                encoder.SetFrameRate(5.0f);
                foreach (var image in anim)
                    encoder.AddFrame(image);

                encoder.Finish();

                // The bytes are read into memory and the image is built from a MemoryStream, so
                // the file can be deleted right away; loading from the path with Image.FromFile
                // would keep the file locked.
                byte[] data = File.ReadAllBytes(fileOut);

                Image slika = Image.FromStream(new MemoryStream(data));

                File.Delete(fileOut);

                return slika;
            }

            // Callers get null when resizing is off and must handle it.
            return null;
        }

        /// <summary>
        /// index selects a line of the order.txt of the type's library folder, and that line names
        /// the file inside the folder. When there is no order.txt, both the result and filePath are
        /// null.
        /// </summary>
        private byte[] getTFileFromOrderTxt(int index, int type, out String filePath)
        {
            String dataLocation = getFolderOfType(type).Path;
            // "order.txt" is appended without a separator, so the file is found only when the
            // folder's Path already ends with one.
            if (File.Exists(dataLocation + "order.txt"))
            {
                var order = File.ReadAllLines(dataLocation + "order.txt");
                // ReadAllLines gives one entry per line, so index 2 selects the third line; index
                // must be less than the line count.
                String imageLocation = Path.Combine(dataLocation, order[index]);
                filePath = imageLocation;
                return File.ReadAllBytes(imageLocation);
            }
            else
            {
                filePath = null;
                return null;
            }
        }
        /// <summary>
        /// Maps types 1, 2 and 3 to fixed subfolders of DATA_FOLDER\Data; any other type returns an
        /// empty string.
        /// </summary>
        private String getDataLocationForType(int type)
        {
            String dataLocation = "";
            if (type == 1)
            {
                dataLocation = Path.Combine(Utils.DATA_FOLDER, "Data") + "\\1 1C FIXED PICTURE";
            }
            else if (type == 2)
            {
                dataLocation = Path.Combine(Utils.DATA_FOLDER, "Data") + "\\2 1C FIXED WIPE";
            }
            else if (type == 3)
            {
                dataLocation = Path.Combine(Utils.DATA_FOLDER, "Data") + "\\3 1C FIXED ANIMATION";
            }
            return dataLocation;
        }

        /// <summary>
        /// When connected, opens a non-modal TableForm for the device's "Table-Contestants"
        /// parameter. Otherwise it shows a warning whose text and title come from the language
        /// file.
        /// </summary>
        private void showBIBsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!connected)
            {
                String notConnectedMessage = "Please connect to device first.";
                String notConnectedMessageTitle = NOT_CONNECTED;
                // findWordInLanguageFile receives a key and the English text as the fallback.
                notConnectedMessage = Utils.findWordInLanguageFile("not_connected_message", notConnectedMessage);
                notConnectedMessageTitle = Utils.findWordInLanguageFile("not_connected_message_title", notConnectedMessageTitle);
                MessageBox.Show(notConnectedMessage, notConnectedMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                Parametar_v2 par = deviceParameters.ParamList.Find(x => x.Name.Equals("Table-Contestants"));

                // Returns silently when the device parameters have no such table.
                if (par == null)
                {
                    return;
                }

                DeviceTable table = new DeviceTable(deviceParameters, par.Index);
                TableForm tableForm = new TableForm(table, "Table-Contestants", true);
                tableForm.Text = par.Name;
                tableForm.Parametri = deviceParameters;

                // The configured default encoding is applied only when SelectEncodingForm
                // recognises it (index 0 or more); otherwise the form keeps its own encoding.
                int encodingIndex = SelectEncodingForm.getEncodingIndex(Konfigurator.defaultEnconding);
                if (encodingIndex >= 0)
                {
                    tableForm.Enkoding = SelectEncodingForm.getEncoding(Konfigurator.defaultEnconding);
                    tableForm.EnkodingIndex = encodingIndex;
                    tableForm.EncodingName = Konfigurator.defaultEnconding;
                }

                // The table contents are read before the form is shown.
                tableForm.readTable();

                tableForm.Show();
            }
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clears the contestants table on the device by writing zero bytes over its whole size in
        /// one setTableBytes call.
        /// </summary>
        private void clearBIBsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!connected)
            {
                String notConnectedMessage = "Please connect to device first.";
                String notConnectedMessageTitle = NOT_CONNECTED;
                notConnectedMessage = Utils.findWordInLanguageFile("not_connected_message", notConnectedMessage);
                notConnectedMessageTitle = Utils.findWordInLanguageFile("not_connected_message_title", notConnectedMessageTitle);
                MessageBox.Show(notConnectedMessage, notConnectedMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                LORSATROController mt = null;

                // The first true flag wins, in this order: Ethernet over UDP port 51812, then
                // WiFi, then Bluetooth; serial is used when none is set.
                if (Properties.Settings.Default.bEthernet == true)
                    mt = new LORSATROController(Properties.Settings.Default.IPAddress, 51812, UDP51812RecBuffSize);
                else if (Properties.Settings.Default.bWiFi == true)
                    mt = new LORSATROController(300);
                else if (Properties.Settings.Default.bBluetooth == true)
                    mt = new LORSATROController(Properties.Settings.Default.Bluetooth_Address);
                else
                    mt = new LORSATROController(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, SERIAL_BUFFER_SIZE);

                // pleaseWaitImportExcel is a shared field; mt_TableBytesWritten closes it once the
                // controller reports the write.
                pleaseWaitImportExcel = new PleaseWait_v2();
                pleaseWaitImportExcel.Show();

                int index_table_contestants = -1;
                foreach (Parametar_v2 par in deviceParameters.ParamList)
                {
                    if (par.Name == "Table-Contestants")
                    {
                        index_table_contestants = par.Index;
                        break;
                    }
                }
                // The wait window is closed on this error path too, because the write that would
                // close it never starts.
                if (index_table_contestants < 0)
                {
                    String tableContestantsTitle = "Table error";
                    String tableContestantsMessage = "Table-Contestants missing.";
                    tableContestantsMessage = Utils.findWordInLanguageFile("contestans_error", tableContestantsMessage);
                    tableContestantsTitle = Utils.findWordInLanguageFile("contestans_error_title", tableContestantsTitle);
                    MessageBox.Show(tableContestantsMessage, tableContestantsTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    if (pleaseWaitImportExcel != null)
                        pleaseWaitImportExcel.Close();
                    return;
                }

                DeviceTable dt = new DeviceTable(deviceParameters, index_table_contestants);

                // Removing before adding keeps the handler attached only once to this controller.
                mt.TableBytesWritten -= mt_TableBytesWritten;
                mt.TableBytesWritten += mt_TableBytesWritten;

                List<byte> valueBytes = new List<byte>();
                // The buffer covers every record: for example, 4 records of 60 bytes give 240 zero
                // bytes.
                for (int i = 0; i < dt.RecordSize * dt.RecordsNum; i++)
                {
                    valueBytes.Add(Convert.ToByte(0));
                }

                // The write starts at offset 0 of table dt.Index.
                mt.setTableBytes(dt.Index, 0, valueBytes.ToArray());
            }
        }

        /// <summary>
        /// Closes the wait window only when the command queue count reaches 0.
        /// </summary>
        private void mt_TableQueueChanged(int commandsInQueue)
        {
            if (commandsInQueue == 0)
            {
                if (pleaseWaitImportExcel != null)
                    pleaseWaitImportExcel.Invoke(new MethodInvoker(
                        delegate()
                        {
                            // Invoke runs Close on the thread that owns the window, as Windows
                            // Forms controls require.
                            pleaseWaitImportExcel.Close();
                        }
                    ));
            }
        }

        /// <summary>
        /// Closes the wait window on every TableBytesWritten event, through Invoke on the window's
        /// own thread.
        /// </summary>
        private void mt_TableBytesWritten()
        {
            if (pleaseWaitImportExcel != null)
                pleaseWaitImportExcel.Invoke(new MethodInvoker(
                    delegate()
                        {
                            pleaseWaitImportExcel.Close();
                        }
                ));
        }

        /// <summary>
        /// Reads contestants from an Excel sheet and places each one at the record given by its
        /// index column. It then converts the rows with the chosen encoding and writes them to the
        /// device's "Table-Contestants" table from offset 0.
        /// </summary>
        private void writeBIBsFromExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!connected)
            {
                MessageBox.Show("Please connect to device first.", NOT_CONNECTED, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                LORSATROController mt = null;

                if (Properties.Settings.Default.bEthernet == true)
                    mt = new LORSATROController(Properties.Settings.Default.IPAddress, 51812, UDP51812RecBuffSize);
                else if (Properties.Settings.Default.bWiFi == true)
                    mt = new LORSATROController(300);
                else if (Properties.Settings.Default.bBluetooth == true)
                    mt = new LORSATROController(Properties.Settings.Default.Bluetooth_Address);
                else
                    mt = new LORSATROController(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, SERIAL_BUFFER_SIZE);

                SelectEncodingForm form = new SelectEncodingForm();
                // Cancelling the encoding choice aborts before any window is shown or any file is
                // read.
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                mt.Ptt_Encoding = form.Encoding;

                List<String> colNames = null;
                List<String[]> rows = null;

                // This window is created but not shown; after a file is chosen it is closed and a
                // new one is shown.
                pleaseWaitImportExcel = new PleaseWait_v2();

                OpenFileDialog openFileDialog1 = new OpenFileDialog();

                openFileDialog1.Filter = "Excel Files|*.xls;*.xlsx";
                openFileDialog1.FilterIndex = 0;
                openFileDialog1.RestoreDirectory = true;

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    if (pleaseWaitImportExcel != null)
                        pleaseWaitImportExcel.Close();
                    pleaseWaitImportExcel = new PleaseWait_v2();
                    pleaseWaitImportExcel.Show();

                    // Column names come from sheet row 1; data rows start at row 2 and are keyed
                    // by column "A".
                    colNames = DeviceTable.readTableColumnNamesFromFormatedExcel(openFileDialog1.FileName, 1);
                    rows = readTableRowsFromFormatedExcel(openFileDialog1.FileName, 2, "A");
                }
                else { return; }
                if (rows == null || rows.Count == 0)
                {
                    MessageBox.Show("No values read from file.", "File empty", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    if (pleaseWaitImportExcel != null)
                        pleaseWaitImportExcel.Close();
                    return;
                }

                // The entry at position k is the record for contestant number k; position 0 is
                // filled with "~" placeholders so that numbering starts at 1.
                List<String[]> rowsToBeWritten = new List<string[]>();
                int indexExpected = 1;

                String[] av = new String[3];
                av[0] = "~";
                av[1] = "~";
                av[2] = "~";
                rowsToBeWritten.Add(av);


                // Gaps are filled with "~" rows. Indexes 1, 2, 5 give records 0 "~", 1, 2, "~",
                // "~", 5. An index below the expected one is skipped: with 1, 3, 2, the expected
                // index after 3 is 4, so row 2 is dropped.
                for (int i = 0; i < rows.Count; i++)
                {
                    av = new String[3];

                    // The first cell must parse as an integer; int.Parse throws otherwise, and
                    // nothing in this method catches it.
                    int index = int.Parse(rows[i][0]);
                    if (index == indexExpected)
                    {
                        // Missing trailing cells become "~"; only the three cells after the index
                        // are used and any further ones are ignored.
                        av[0] = (rows[i].Length > 1 ? rows[i][1] : "~");
                        av[1] = (rows[i].Length > 2 ? rows[i][2] : "~");
                        av[2] = (rows[i].Length > 3 ? rows[i][3] : "~");
                    }
                    else
                    {
                        int indexDiff = index - indexExpected;
                        if (indexDiff < 0)
                        {
                            continue;
                        }

                        av = new String[3];
                        av[0] = "~";
                        av[1] = "~";
                        av[2] = "~";

                        // Every gap row added here is the same array instance.
                        for (int j = 0; j < indexDiff; j++)
                        {
                            rowsToBeWritten.Add(av);
                            indexExpected++;
                        }

                        av = new String[3];
                        av[0] = (rows[i].Length > 1 ? rows[i][1] : "~");
                        av[1] = (rows[i].Length > 2 ? rows[i][2] : "~");
                        av[2] = (rows[i].Length > 3 ? rows[i][3] : "~");
                    }
                    rowsToBeWritten.Add(av);
                    indexExpected++;
                }
                int index_table_contestants = -1;
                foreach (Parametar_v2 par in deviceParameters.ParamList)
                {
                    if (par.Name == "Table-Contestants")
                    {
                        index_table_contestants = par.Index;
                        break;
                    }
                }
                if (index_table_contestants < 0)
                {
                    MessageBox.Show("Table-Contestants missing.", "Table error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    if (pleaseWaitImportExcel != null)
                        pleaseWaitImportExcel.Close();
                    return;
                }

                DeviceTable dt = new DeviceTable(deviceParameters, index_table_contestants);

                // The result is indexed by record and then by column; it is flattened in that
                // order into a single buffer.
                byte[][][] bytes = DeviceTable.convertTableValuesToBytes(rowsToBeWritten.ToArray(), dt, deviceParameters, form.Encoding);

                List<byte> valueBytes = new List<byte>();
                foreach (byte[][] ba in bytes)
                {
                    foreach (byte[] b2 in ba)
                        valueBytes.AddRange(b2);
                }

                mt.TableBytesWritten -= mt_TableBytesWritten;
                mt.TableBytesWritten += mt_TableBytesWritten;

                mt.setTableBytes(dt.Index, 0, valueBytes.ToArray());
            }
        }

        private void flpMainList_MouseEnter(object sender, EventArgs e)
        {

        }

        private void flpMainList_MouseUp(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Removes the library item's file, found by kind and name as Edit Media finds it, as the
        /// Files tab's Remove does (a font's tile goes with it). Embedded wipes have no file and stay.
        /// </summary>
        private void tsmRemoveElement_Click(object sender, EventArgs e)
        {
            if (POLibrary == null) return;
            // An IndeksUgradjenogPrelaza of 0 or more marks a wipe as built in.
            if (POLibrary.TipElementa == "Prelaz" && POLibrary.IndeksUgradjenogPrelaza >= 0)
            {
                MessageBox.Show(sCantRemoveEmbeddedWipe, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // Only the base name is compared, together with the element kind. Among several files
            // that match, the first one found in flData order is removed.
            string sIme = Path.GetFileNameWithoutExtension(POLibrary.TipElementa == "Font" ? POLibrary.FontFile : POLibrary.MediaFile);
            DMVFile file = flData.Controls.OfType<DMVFolder>().SelectMany(f => getFiles(f.Path, f.Type))
                .FirstOrDefault(f => f.elementType() == POLibrary.TipElementa && f.FileName == sIme);
            if (file == null) return;
            // The file's folder is selected before the deletion. POLibrary is then cleared so the
            // menu no longer refers to the removed item.
            f_WasClicked(getFolderOfType(file.FileType), e);
            file_Delete(file, e);
            POLibrary = null;
        }

        private void flpMainList_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks == 0)
            {

            }
        }

        private void flFiles_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // While dragging from flFiles, the default drag cursors are replaced with cursorSlika.
            e.UseDefaultCursors = false;
            Cursor.Current = cursorSlika;
        }

        private void mediaSaved()
        {
            // The selected folder is captured before the reload so that its contents can be shown
            // again afterwards.
            DMVFolder selectedFolder = getSelectedFolder();

            //load again all folders (and their content)
            foreach (DMVFolder folder in flData.Controls)
            {
                loadFiles(folder.Path, folder.Type);
            }

            //and again display "content" for current folder, if one was shown
            if (selectedFolder != null)
                f_WasClicked(selectedFolder, null);
            // The timeline thumbnails are redrawn last, after the library has been reloaded.
            refreshImagesInTimeline();
        }

        private void refreshImagesInTimeline()
        {
            for (int i = 0; i < tabControlTimeline.TabPages.Count; i++)
            {
                // Each tab page's first control holds the timeline items; every child is cast to
                // DisplejObjekat.
                for (int j = 0; j < tabControlTimeline.TabPages[i].Controls[0].Controls.Count; j++)
                {
                    DisplejObjekat dispOb = (DisplejObjekat)tabControlTimeline.TabPages[i].Controls[0].Controls[j];

                    if (DMVFile.isImage(dispOb.FileType))
                    {
                        Image animImage = null;
                        // Legacy file types load through SlikaKon, and all other types through
                        // SlikaKon_v2 with the type.
                        if (DMVFile.isLegacyFileType(dispOb.FileType)) animImage = SlikaKon(dispOb.MediaFile);
                        else animImage = SlikaKon_v2(dispOb.MediaFile, dispOb.FileType);

                        // This uses the same sizing as adaptirajSlikuZaDisplayObjekat, but for a
                        // single image that is set as the PictureBox's BackgroundImage.
                        if (this.bIzmeniDimenzijeAnimacijePrelazi)
                        {
                            Bitmap adaptedImage = (Bitmap)animImage;

                            if (bUmanji)
                            {
                                int newW = iSirinaDispleja / (iDeliteljAnimacijePrelazi + 1);
                                int newH = iVisinaDispleja / (iDeliteljAnimacijePrelazi + 1);

                                if (newW == 0)
                                {
                                    newW = 1;
                                }
                                if (newH == 0)
                                {
                                    newH = 1;
                                }

                                Bitmap smallBmp = new Bitmap(newW, newH);
                                Graphics graph = Graphics.FromImage(smallBmp);

                                Rectangle ImageSize = new Rectangle(0, 0, adaptedImage.Width, adaptedImage.Height);
                                Rectangle Size = new Rectangle(0, 0, smallBmp.Width, smallBmp.Height);
                                graph.InterpolationMode = InterpolationMode.NearestNeighbor;
                                graph.DrawImage(adaptedImage, Size, ImageSize, GraphicsUnit.Pixel);

                                adaptedImage = smallBmp;
                            }
                            else
                            {
                                int newW = iSirinaDispleja * (iDeliteljAnimacijePrelazi + 1);
                                int newH = iVisinaDispleja * (iDeliteljAnimacijePrelazi + 1);

                                if (newW == 0)
                                {
                                    newW = 1;
                                }
                                if (newH == 0)
                                {
                                    newH = 1;
                                }

                                Bitmap smallBmp = new Bitmap(newW, newH);
                                Graphics graph = Graphics.FromImage(smallBmp);

                                Rectangle ImageSize = new Rectangle(0, 0, adaptedImage.Width, adaptedImage.Height);
                                Rectangle Size = new Rectangle(0, 0, smallBmp.Width, smallBmp.Height);
                                graph.InterpolationMode = InterpolationMode.NearestNeighbor;
                                graph.DrawImage(adaptedImage, Size, ImageSize, GraphicsUnit.Pixel);

                                adaptedImage = smallBmp;
                            }

                            dispOb.Slika.BackgroundImage = adaptedImage;
                        }
                        else
                        {
                            dispOb.Slika.BackgroundImage = animImage;
                        }
                    }
                    else if (DMVFile.isAnimation(dispOb.FileType) || DMVFile.isWipe(dispOb.FileType))
                    {
                        // Animations and wipes get a generated preview shown with Zoom, so it fits
                        // the box while keeping its proportions. Other file types are left as they
                        // are.
                        Image slika = DMVFile.generateFileImage(dispOb.MediaFile, dispOb.FileType);
                        dispOb.Slika.SizeMode = PictureBoxSizeMode.Zoom;
                        dispOb.Slika.Image = slika;
                    }
                }
            }
        }

        /// <summary>
        /// Returns path unchanged if no file exists there. Otherwise it tries "a(1).bmp",
        /// "a(2).bmp" and so on, each built from the original base name, so names never grow into
        /// "a(1)(2)".
        /// </summary>
        private string makeUniqueFileName(string path)
        {
            string dirName = Path.GetDirectoryName(path);
            string fileNameOnly = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);
            int i = 1;
            while (true)
            {
                if (!File.Exists(path))
                {
                    return path;
                }
                path = Path.Combine(dirName, fileNameOnly + "(" + i + ")" + extension);
                i++;
            }
        }

        /// <summary>
        /// Collects files only from supported folders whose control Name contains "PICTURE" and
        /// that hold an order.txt. They are concatenated in flData order, which fixes the indexes
        /// getBackgroundIndex returns.
        /// </summary>
        public List<DMVFile> getAllPictureFiles()
        {
            List<DMVFile> allFiles = new List<DMVFile>();
            foreach (DMVFolder f in flData.Controls)
            {
                if (f.IsSupported)
                {
                    if (f.Name.Contains("PICTURE"))
                    {
                        if (Directory.GetFiles(f.Path, "order.txt").Length > 0)
                        {
                            DMVFile[] arrayOfFiles = getFiles(f.Path, f.Type);
                            allFiles.AddRange(arrayOfFiles);
                        }
                    }
                }
            }
            return allFiles;
        }

        /// <summary>
        /// Index in pictures (getAllPictureFiles) of a text panel's background: the picture its
        /// MediaFile names, as pictures entering a folder shift the later ones' indexes. A panel whose
        /// MediaFile names none keeps its IndeksMedija.
        /// </summary>
        public int getBackgroundIndex(List<DMVFile> pictures, DisplejObjekat dobj)
        {
            // Backslashes are turned into forward slashes on both sides so that one path written
            // with either separator matches; the comparison stays case-sensitive.
            int i = pictures.FindIndex(f => f.Path.Replace('\\', '/') == dobj.MediaFile.Replace('\\', '/'));
            return i >= 0 ? i : dobj.IndeksMedija;
        }

        private void lblConnection_Click(object sender, EventArgs e)
        {

        }

        private void opendds2ProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool backup = true;
            // The chosen .dds2 file is opened through dds2OpenFileDialog.
            dds2OpenFileDialog();
        }

        private void dds2OpenFileDialog()
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = ".dds2 files | *.dds2";
            openFileDialog1.FilterIndex = 2;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                PleaseWait_v2 pw = new PleaseWait_v2();
                pw.Show();
                // Any exception from openDDSv2 is reported with one general message, and the wait
                // window is closed in finally either way.
                try
                {
                    openDDSv2(openFileDialog1.FileName);
                }
                catch
                {
                    MessageBox.Show("Please connect to device or check if your display settings are configured properly.", "DDS2 file could not be opened", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    pw.Close();
                }
            }
        }

        private void openDDSv2(string fileName)
        {
            // The current project is reset before anything from the archive is added.
            noviProjekat(false);

            // The temporary folder is named from the day, month and time down to the second.
            string tmpDir = Utils.DATA_FOLDER + "\\tmpDDSdir_" + DateTime.Now.ToString("ddMM_HHmmss");
            using (ZipFile zip = ZipFile.Read(fileName))
            {
                foreach (ZipEntry entry in zip)
                {
                    // Entries whose path resolves outside tmpDir, such as "..\x", are skipped
                    // rather than extracted.
                    if (!isPathInsideFolder(tmpDir, Path.Combine(tmpDir, entry.FileName)))
                    {
                        continue;
                    }
                    entry.Extract(tmpDir);
                }
            }

            //find bw animations
            string[] order = null;
            // The archive layout read here: lib\animations\static\bw, lib\fonts,
            // lib\images\<static|dynamic>\<bw|trs>, lib\wipes and conf\conf.ini, each library
            // folder listing its files in its own order.txt.
            if (File.Exists(tmpDir + "\\lib\\animations\\static\\bw\\order.txt")) order = File.ReadAllLines(tmpDir + "\\lib\\animations\\static\\bw\\order.txt");
            if (order != null && order.Length > 0)
            {
                DMVFolder dmvf = flData.Controls.OfType<DMVFolder>().Where(tb => tb.Type == DMVFile.FILETYPE_1C_FIXED_ANIMATION).FirstOrDefault();
                List<string> animsPaths = new List<string>();
                foreach (string s in order)
                {
                    string animPath = tmpDir + "\\lib\\animations\\static\\bw\\" + s;
                    // Each order.txt line is checked against its own folder, so a line such as
                    // "..\..\x" is ignored.
                    if (!isPathInsideFolder(tmpDir + "\\lib\\animations\\static\\bw", animPath)) continue;
                    animsPaths.Add(animPath);
                }
                addFiles(animsPaths.ToArray(), dmvf);
            }

            //find fonts
            string[] order2 = null;
            if (File.Exists(tmpDir + "\\lib\\fonts\\order.txt")) order2 = File.ReadAllLines(tmpDir + "\\lib\\fonts\\order.txt");
            if (order2 != null && order2.Length > 0)
            {
                DMVFolder dmvf = flData.Controls.OfType<DMVFolder>().Where(tb => tb.Type == DMVFile.FILETYPE_FONT).FirstOrDefault();
                List<string> files = new List<string>();
                foreach (string s in order2)
                {
                    string path = tmpDir + "\\lib\\fonts\\" + s;
                    if (!isPathInsideFolder(tmpDir + "\\lib\\fonts", path)) continue;

                    byte[] largeFontTableData = File.ReadAllBytes(path);
                    // A font with no suffix that getSuffix recognises gets 4 bytes appended and is
                    // rewritten in place before being added. On a little-endian machine GetBytes
                    // puts the low byte first, so adding [1] and then [0] writes 1252 high byte
                    // first as 0x04, 0xE4, followed by 0 and 2.
                    if (DMVFile.getSuffix(largeFontTableData, 4, false) == null)
                    {
                        List<byte> animDataList = new List<byte>(largeFontTableData);
                        int encoding = 1252;
                        short ss = (short)encoding;
                        byte[] encodingBytes = BitConverter.GetBytes(ss);
                        animDataList.Add(encodingBytes[1]);
                        animDataList.Add(encodingBytes[0]);
                        animDataList.Add((byte)0);
                        animDataList.Add((byte)2);
                        File.WriteAllBytes(path, animDataList.ToArray());
                    }

                    files.Add(path);
                }
                addFiles(files.ToArray(), dmvf);
            }

            // Fonts are reloaded after the imported ones are added and before images, wipes and
            // the project are processed.
            UcitajFontove();

            // The four calls cover static bw, static trs, dynamic bw and dynamic trs, in that
            // order.
            decompressAndInsertImagesFromDDSv2(tmpDir, true, true);
            decompressAndInsertImagesFromDDSv2(tmpDir, false, true);

            decompressAndInsertImagesFromDDSv2(tmpDir, true, false);
            decompressAndInsertImagesFromDDSv2(tmpDir, false, false);



            //find wipes
            string[] order4 = null;
            if (File.Exists(tmpDir + "\\lib\\wipes\\order.txt")) order4 = File.ReadAllLines(tmpDir + "\\lib\\wipes\\order.txt");
            if (order4 != null && order4.Length > 0)
            {
                DMVFolder dmvf = flData.Controls.OfType<DMVFolder>().Where(tb => tb.Type == DMVFile.FILETYPE_1C_FIXED_WIPE).FirstOrDefault();
                List<string> files = new List<string>();
                foreach (string s in order4)
                {
                    string path = tmpDir + "\\lib\\wipes\\" + s;
                    if (!isPathInsideFolder(tmpDir + "\\lib\\wipes", path)) continue;
                    files.Add(path);
                }
                addFiles(files.ToArray(), dmvf);
            }
            // The project configuration is read only after all library items from the archive are
            // in place.
            OpenProjectFromIni(tmpDir + "\\conf\\conf.ini", true);


            //delete tmpdir
            clearFolderContentsAndSubfolders(tmpDir);
            Directory.Delete(tmpDir);
        }

        /// <summary>
        /// Decodes the images listed in lib\images\&lt;static|dynamic&gt;\&lt;bw|trs&gt;\order.txt
        /// under dir, saves each as a .bmp next to its source and adds the bitmaps to the library
        /// folder of the matching type.
        /// </summary>
        private void decompressAndInsertImagesFromDDSv2(string dir, bool isBW, bool isStatic)
        {
            string[] order = null;

            List<string> imagePaths = new List<string>();

            string bwInPath = "";
            string staticInPath = "";

            if (isBW) bwInPath = "bw"; else bwInPath = "trs";
            if (isStatic) staticInPath = "static"; else staticInPath = "dynamic";

            if (File.Exists(dir + "\\lib\\images\\" + staticInPath + "\\" + bwInPath + "\\order.txt")) order = File.ReadAllLines(dir + "\\lib\\images\\" + staticInPath + "\\" + bwInPath + "\\order.txt");
            if (order != null)
            {
                string imagesFolder = dir + "\\lib\\images\\" + staticInPath + "\\" + bwInPath;
                foreach (string s in order)
                {
                    string imagePath = imagesFolder + "\\" + s;
                    if (isPathInsideFolder(imagesFolder, imagePath)) imagePaths.Add(imagePath);
                }
            }
            if (imagePaths.Count > 0)
            {
                // The destination folder type is 1 for static images; for dynamic ones it is 5
                // when isBW is true and 22 otherwise. The decompression type imgType2 depends on
                // isBW alone.
                int imgType = isStatic ? 1 : (isBW ? 5 : 22);
                DMVFolder dmvf = flData.Controls.OfType<DMVFolder>().Where(tb => tb.Type == imgType).FirstOrDefault();
                List<string> images = new List<string>();
                foreach (string s in imagePaths)
                {
                    byte[] bmpData = File.ReadAllBytes(s);
                    // The first four bytes hold width and height as big-endian 16-bit values:
                    // 0x00, 0x80, 0x00, 0x20 gives 128x32.
                    int width = bmpData[0] * 256 + bmpData[1];
                    int height = bmpData[2] * 256 + bmpData[3];
                    byte[] dataToDecompress = null;

                    int imgType2 = isBW ? 5 : 22;
                    // For non-bw images a leading byte 1 is put before the payload, making it one
                    // byte longer than the stored data. Bw payloads are passed on as they are.
                    if (!isBW)
                    {
                        dataToDecompress = new byte[bmpData.Length - 4 + 1];
                        dataToDecompress[0] = 1;
                        Buffer.BlockCopy(bmpData, 4, dataToDecompress, 1, bmpData.Length - 4);
                    }
                    else
                    {
                        dataToDecompress = new byte[bmpData.Length - 4];
                        Buffer.BlockCopy(bmpData, 4, dataToDecompress, 0, bmpData.Length - 4);
                    }

                    Bitmap bmp = LORSATRO.LORSATROController.DecompressImage(dataToDecompress, imgType2, width, height);
                    String fileName = Path.GetFileNameWithoutExtension(s);
                    // The bitmap keeps the source's base name with a .bmp extension, in the same
                    // folder.
                    string outFilePath = Path.GetDirectoryName(s) + "\\" + fileName + ".bmp";
                    bmp.Save(outFilePath);
                    images.Add(outFilePath);
                }
                addFiles(images.ToArray(), dmvf);
            }
        }

        /// <summary>
        /// True only for paths strictly inside folder, compared case-insensitively after full-path
        /// resolution. The base gets exactly one trailing separator, so "tmp2\x" is not taken as
        /// inside "tmp", and folder itself is not inside. For example, "a\b\..\c" resolves to
        /// "a\c", which is outside "a\b".
        /// </summary>
        private static bool isPathInsideFolder(string folder, string path)
        {
            string baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        private void developerModeToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void MainForm_Load(object sender, EventArgs e)
        {

        }

        private void languageToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

}
