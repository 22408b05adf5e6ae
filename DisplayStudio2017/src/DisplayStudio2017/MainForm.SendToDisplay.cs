/*
 * Sends display content to a connected device over Ethernet (UDP port 51812), Wi-Fi, Bluetooth or
 * a serial port, picked from the saved settings. LoadDisplay_v2 formats the device memory, calls
 * uploadFiles once for each supported folder on one shared controller, writes the panels and
 * returns the device to work mode. uploadFiles deletes the files of one type, clears that type's
 * library-table flag, sends each file named in order.txt, then sets the flag again with
 * timestamps. Each request and its completion meet through the shared mtResponse and mtError
 * flags, which are reset before the request and checked afterwards through waitMt. Sekvencer
 * builds sequencer scenes, sequence lists and subprogram bytecode from the UI and writes them to
 * three device tables.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Media;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using LORSATRO;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Uploads the files of device file type `type` from folder `path` and returns the
        /// controller's media tool state, or null if any step fails. When uploadAllFiles is false,
        /// it builds its own controller from the settings and seeds it with mtState. When it is
        /// true, it reuses the dmvController the caller already set up. Passing restoreWorkMode as
        /// false leaves the device out of work mode, so a caller can chain several uploads and
        /// switch back once at the end.
        /// </summary>
        private MediaToolState uploadFiles(string path, int type, MediaToolState mtState = null, bool restoreWorkMode = true, bool uploadAllFiles = false)
        {
            // Cleared so that a response left over from an earlier request cannot satisfy the
            // first wait below.
            mtResponse = false;
            mtError = false;
            if (!uploadAllFiles)
            {
                // Ethernet is checked first, then Wi-Fi, then Bluetooth. Serial is used only when
                // none of the three flags is set.
                if (Properties.Settings.Default.bEthernet)
                {
                    dmvController = new LORSATROController(Properties.Settings.Default.IPAddress, 51812, UDP51812RecBuffSize);
                }
                else if (Properties.Settings.Default.bWiFi)
                {
                    dmvController = new LORSATROController(SerialRecBuffSize);
                }
                else if (Properties.Settings.Default.bBluetooth)
                {
                    dmvController = new LORSATROController(Properties.Settings.Default.Bluetooth_Address);
                }
                else
                {
                    dmvController = new LORSATROController(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, SerialRecBuffSize);
                    ZatvoriKomunikaciju();
                }

                if (mtState != null)
                    dmvController.setMediaToolState(mtState);
            }
            // Added on every call, including calls that reuse a controller. On a run that
            // completes they are removed at the end, so the chained calls from LoadDisplay_v2 do
            // not stack handlers.
            dmvController.Finished += mt_Finished;
            dmvController.Error += mt_Error;
            // Mt_FileDeleted is what completes the wait after requestDeleteAllFiles below.
            dmvController.FileDeleted += Mt_FileDeleted;

            // Set false here. The return to work mode is requested explicitly with toWorkMode
            // further down.
            dmvController.RestoreWorkMode = false;

            // Without the library table there is nowhere to record the upload, so the method stops
            // before any request reaches the device.
            int tableIndex = deviceParameters.RedniBrojParametra("Table-Libraries");
            if (tableIndex < 0)
            {
                MessageBox.Show("Table-Libraries not found", "error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            List<string> tableRows = deviceParameters.getTableRows(tableIndex);
            // Rows are found by name: type 2 looks for row "FT2". The "SM" and "DM" rows are used
            // instead on old firmware. IndexOf gives -1 for a missing row, and that row is then
            // skipped.
            int fat0Idx = tableRows.IndexOf("FT" + type);
            int smIdx = tableRows.IndexOf("SM");
            int dmIdx = tableRows.IndexOf("DM");

            List<byte> allFilesBytes = new List<byte>();

            // Taken once, before sending, because the same timestamp is written into two columns
            // of every flagged row at the end.
            string uploadDateString = DateTime.Now.ToString("dd.MM.yy HH:mm:ss");

            Status frm = new Status();
            frm.Show();

            // Removes all files of this type from the device before the new ones are sent.
            dmvController.requestDeleteAllFiles((byte)type);

            if (!waitMt())
                return null;

            // Each entry pairs a (row, column) with the value at the same position in newValues,
            // so the two lists must grow together.
            List<KeyValuePair<int, int>> fields = new List<KeyValuePair<int, int>>();
            List<string> newValues = new List<string>();
            // Column 0 of each row is set to "0" before any file is sent and set back to "1" only
            // after all files and the wait succeed. If the upload stops partway, the row therefore
            // still reads 0. Old firmware keeps this flag in the SM and DM rows instead of a
            // per-type row.
            if (isOldFirmewareType)
            {
                if (smIdx >= 0)
                {
                    fields.Add(new KeyValuePair<int, int>(smIdx, 0));
                    newValues.Add("0");
                }
                if (dmIdx >= 0)
                {
                    fields.Add(new KeyValuePair<int, int>(dmIdx, 0));
                    newValues.Add("0");
                }
            }
            else if (fat0Idx >= 0)
            {
                fields.Add(new KeyValuePair<int, int>(fat0Idx, 0));
                newValues.Add("0");
            }
            // Reset before each request so waitMt reflects only the reply to that request.
            mtResponse = false;
            mtError = false;
            dmvController.setTableFieldsDisconitguous(tableIndex, fields.ToArray(), newValues.ToArray());

            if (!waitMt())
                return null;

            string[] allFiles = null;
            // order.txt decides both which files are sent and in what order, one file name per
            // line, relative to path. path is joined by plain concatenation, so it must already
            // end with a directory separator. If order.txt is absent, no file is sent but the rows
            // are still flagged below.
            if (File.Exists(path + "order.txt"))
            {
                allFiles = File.ReadAllLines(path + "order.txt");

                foreach (var file in allFiles)
                {
                    FileInfo fi = new FileInfo(Path.Combine(path, file));

                    frm.addStatus("Loading: " + fi.Name);
                    frm.Refresh();

                    byte[] FAT;

                    // removeFAT splits each file into its FAT bytes and the remaining payload.
                    // Only the payload is sent and appended to allFilesBytes for the hash below.
                    // FAT[1] and FAT[2] supply the size and address passed to sendFile.
                    byte[] CONTROLED_FAT = DMVFile.removeFAT(File.ReadAllBytes(fi.FullName), out FAT);
                    allFilesBytes.AddRange(CONTROLED_FAT);

                    string fileName = DMVFile.getFileNameFromFAT(FAT);
                    byte size = FAT[1];
                    byte address = FAT[2];

                    mtResponse = false;
                    mtError = false;

                    dmvController.sendFile(fileName, (byte)type, CONTROLED_FAT, size, address, 0);

                    // A failed send stops the upload before the table is flagged.
                    if (!waitMt())
                    {
                        frm.Close();
                        return null;
                    }
                }
            }

            // The second table write marks the rows loaded: column 0 becomes "1" and columns 1 and
            // 2 get the upload time. On newer firmware, column 4 also receives the MD5 hash of all
            // payloads concatenated in order.txt order, so reordering that file changes the hash.
            fields.Clear();
            newValues.Clear();

            mtResponse = false;
            mtError = false;

            if (isOldFirmewareType)
            {
                if (smIdx >= 0)
                {
                    fields.Add(new KeyValuePair<int, int>(smIdx, 0));
                    newValues.Add("1");
                    fields.Add(new KeyValuePair<int, int>(smIdx, 1));
                    newValues.Add(uploadDateString);
                    fields.Add(new KeyValuePair<int, int>(smIdx, 2));
                    newValues.Add(uploadDateString);
                }
                if (dmIdx >= 0)
                {
                    fields.Add(new KeyValuePair<int, int>(dmIdx, 0));
                    newValues.Add("1");
                    fields.Add(new KeyValuePair<int, int>(dmIdx, 1));
                    newValues.Add(uploadDateString);
                    fields.Add(new KeyValuePair<int, int>(dmIdx, 2));
                    newValues.Add(uploadDateString);
                }
            }
            else if (fat0Idx >= 0)
            {
                fields.Add(new KeyValuePair<int, int>(fat0Idx, 0));
                newValues.Add("1");
                fields.Add(new KeyValuePair<int, int>(fat0Idx, 1));
                newValues.Add(uploadDateString);
                fields.Add(new KeyValuePair<int, int>(fat0Idx, 2));
                newValues.Add(uploadDateString);
                fields.Add(new KeyValuePair<int, int>(fat0Idx, 4));
                newValues.Add(Utils.calculateMD5Hash(allFilesBytes.ToArray()));
            }

            // Skipped when no row was found, for example old firmware that has neither an SM nor a
            // DM row.
            if (fields.Count > 0)
            {
                dmvController.setTableFieldsDisconitguous(tableIndex, fields.ToArray(), newValues.ToArray());

                if (!waitMt())
                {
                    frm.Close();
                    return null;
                }
            }

            // Chained uploads pass false, so the device stays out of work mode until the caller
            // has sent every folder.
            if (restoreWorkMode)
            {
                mtResponse = false;
                mtError = false;

                dmvController.toWorkMode();

                if (!waitMt())
                {
                    frm.Close();
                    dmvController.Error -= mt_Error;
                    dmvController.Finished -= mt_Finished;
                    dmvController.FileDeleted -= Mt_FileDeleted;
                    return null;
                }
            }

            frm.Close();
            dmvController.Error -= mt_Error;
            dmvController.Finished -= mt_Finished;
            dmvController.FileDeleted -= Mt_FileDeleted;

            Console.WriteLine("ZAVRSIO SA SLANJEM FAJLA !");

            // The caller can pass this state into the next uploadFiles call or hand it to
            // setMediaToolState.
            return dmvController.getMediaToolState();
        }

        /// <summary>
        /// Completes the wait after a delete request. It records a response, and records an error
        /// when success is false.
        /// </summary>
        private void Mt_FileDeleted(bool success)
        {
            mtResponse = true;
            mtError = !success;
        }

        /// <summary>
        /// Performs a full display load: format memory, upload every supported folder, write
        /// panels, return to work mode. Status text and progress go to loaddisplayform through the
        /// Promeni helpers. Every outcome, error or success, ends with the progress bar at 1000 and
        /// the Close button enabled.
        /// </summary>
        private void LoadDisplay_v2()
        {
            // Formatting on this thread, including the upload timestamp built in uploadFiles,
            // follows en-US conventions whatever the system locale is.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            if (Properties.Settings.Default.bEthernet)
            {
                dmvController = new LORSATROController(Properties.Settings.Default.IPAddress, 51812, UDP51812RecBuffSize);
            }
            else if (Properties.Settings.Default.bWiFi)
            {
                dmvController = new LORSATROController(SerialRecBuffSize);
            }
            else if (Properties.Settings.Default.bBluetooth)
            {
                dmvController = new LORSATROController(Properties.Settings.Default.Bluetooth_Address);
            }
            else
            {
                dmvController = new LORSATROController(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, SerialRecBuffSize);
                ZatvoriKomunikaciju();
            }

            // These handlers serve the format request and the upload-error work-mode switch.
            // mtLoad_Finished sets only mtResponse.
            dmvController.Error += mtLoad_Error;
            dmvController.Finished += mtLoad_Finished;

            mtResponse = false;
            mtError = false;

           dmvController.RestoreWorkMode = false;

            PromeniLabelu(loaddisplayform.labelStatus, "Formatting...");
            PromeniProgresbar(loaddisplayform.pbProgress, 10);

            loaddisplayform.addStatus("Formatting memory...");

            dmvController.formatMemory();

            if (!waitMt())
            {
                loaddisplayform.addStatus("ERROR!");
                PromeniLabelu(loaddisplayform.labelStatus, "Finished with error");
                PromeniProgresbar(loaddisplayform.pbProgress, 1000);
                PromeniButtonEnabled(loaddisplayform.btnClose, true);
                dmvController.Error -= mtLoad_Error;
                dmvController.Finished -= mtLoad_Finished;
                return;
            }

            PromeniLabelu(loaddisplayform.labelStatus, "Loading...");
            loaddisplayform.addStatus("Loading...");
            PromeniProgresbar(loaddisplayform.pbProgress, 0);

            // The state is threaded through the folder loop: each uploadFiles call receives the
            // previous result and returns the next. uploadAllFiles true makes uploadFiles reuse
            // this controller, adding its own handlers next to the mtLoad ones. restoreWorkMode
            // false keeps the device out of work mode between folders.
            MediaToolState mtState = dmvController.getMediaToolState();

            foreach (DMVFolder folder in this.flData.Controls)
            {
                if (folder.IsSupported)
                {
                    mtState = uploadFiles(folder.Path, folder.Type, mtState, false, true);
                    // The loop stops at the first folder whose upload leaves mtError set, and
                    // later folders are not sent.
                    if (mtError) // uploading failed, stop dmv api controller
                    {
                        break;
                    }
                }
            }

            dmvController.setMediaToolState(mtState);

            // After a failed upload the device is sent back to work mode before the panels are
            // written. If even that switch fails, the load ends here with an error.
            if (mtError)
            {
                dmvController.toWorkMode();
                if (!waitMt())
                {
                    loaddisplayform.addStatus("ERROR!");
                    PromeniLabelu(loaddisplayform.labelStatus, "Finished with error");
                    PromeniProgresbar(loaddisplayform.pbProgress, 1000);
                    PromeniButtonEnabled(loaddisplayform.btnClose, true);

                    return;
                }
            }

            PromeniLabelu(loaddisplayform.labelStatus, "Writing Panels...");
            loaddisplayform.addStatus(Environment.NewLine);
            loaddisplayform.addStatus("Writing panels...");

            PromeniProgresbar(loaddisplayform.pbProgress, 50);
            
            // LoadPanels runs between progress values 50 and 100.
            byte[] pocetnaBoja = LoadPanels();

            PromeniProgresbar(loaddisplayform.pbProgress, 100);

            mtResponse = false;
            mtError = false;

            // The mtLoad handlers are swapped for the mt ones before the final toWorkMode, with
            // the flags already reset above.
            dmvController.Finished -= mtLoad_Finished;
            dmvController.Error -= mtLoad_Error;
            dmvController.Error += mt_Error;
            dmvController.Finished += mt_Finished;

            dmvController.toWorkMode();
            // On Wi-Fi, a missing reply to toWorkMode is reported as finished, with a note that
            // the Wi-Fi adapter turned off. On other transports it is reported as an error. The
            // one-second sleep runs before either message.
            if (!waitMt())
            {
                System.Threading.Thread.Sleep(1000);

                if(Properties.Settings.Default.bWiFi)
                {
                    loaddisplayform.addStatus("FINISHED,");
                    loaddisplayform.addStatus("Wi-Fi ADAPTER HAS BEEN TURNED OFF !");
                }
                else
                {
                    loaddisplayform.addStatus("ERROR, CAN NOT CHANGE TO WORK MODE !");

                }
                PromeniLabelu(loaddisplayform.labelStatus, "Finished");
                PromeniProgresbar(loaddisplayform.pbProgress, 1000);
                PromeniButtonEnabled(loaddisplayform.btnClose, true);

                dmvController.Finished -= mtLoad_Finished;
                dmvController.Error -= mt_Error;

                return;
            }

            loaddisplayform.addStatus("FINISHED!");
            PromeniLabelu(loaddisplayform.labelStatus, "Finished");
            PromeniProgresbar(loaddisplayform.pbProgress, 1000);
            PromeniButtonEnabled(loaddisplayform.btnClose, true);

            dmvController.Error -= mt_Error;
            dmvController.Finished -= mt_Finished;
        }

        /// <summary>
        /// Reads the sequencer memory layout from device parameters and builds three byte images
        /// from the UI: scenes, sequence memory (sequences plus subprograms) and list pointers. It
        /// then logs them to a file, checks their sizes against the device limits and writes them
        /// to three device tables. All addresses are stored high byte first.
        /// </summary>
        private void Sekvencer()
        {
            bool sveOK = true;

            // A missing parameter only clears sveOK, so every parameter is still read before the
            // single check further down. Present values go through int.Parse.
            if (deviceParameters.VrednostParametra("ScenesAddr") != null)
            {
                this.iScenesAddr = int.Parse(deviceParameters.VrednostParametra("ScenesAddr"));
            }
            else
            {
                sveOK = false;
            }

            if (deviceParameters.VrednostParametra("ScenesCnt") != null)
            {
                this.iScenesCnt = int.Parse(deviceParameters.VrednostParametra("ScenesCnt"));
            }
            else
            {
                sveOK = false;
            }

            if (deviceParameters.VrednostParametra("SeqMemAddr") != null)
            {
                this.iSeqMemAddr = int.Parse(deviceParameters.VrednostParametra("SeqMemAddr"));
            }
            else
            {
                sveOK = false;
            }

            if (deviceParameters.VrednostParametra("SeqMemSize") != null)
            {
                this.iSeqMemSize = int.Parse(deviceParameters.VrednostParametra("SeqMemSize"));
            }
            else
            {
                sveOK = false;

            }

            if (deviceParameters.VrednostParametra("SeqListAddr") != null)
            {
                this.iSeqListAddr = int.Parse(deviceParameters.VrednostParametra("SeqListAddr"));
            }
            else
            {
                sveOK = false;
            }

            if (deviceParameters.VrednostParametra("SeqListCnt") != null)
            {
                this.iSeqListCnt = int.Parse(deviceParameters.VrednostParametra("SeqListCnt"));
            }
            else
            {
                sveOK = false;
            }

            if (deviceParameters.VrednostParametra("SeqListLoaded") != null)
            {
                this.iSeqListLoaded = int.Parse(deviceParameters.VrednostParametra("SeqListLoaded"));
            }
            else
            {
                sveOK = false;
            }

            // The device type name may carry NUL padding, which is removed and trimmed before
            // comparing. If no configuration name matches, iSekvencerKonfiguracija keeps its
            // previous value.
            if (deviceParameters.GetParamValue("Device type", "Sequencer") != null)
            {
                this.sSekvencerKonfiguracijaIme = deviceParameters.GetParamValue("Device type", "Sequencer");
                if (this.sSekvencerKonfiguracijaIme.Contains("\0"))
                {
                    this.sSekvencerKonfiguracijaIme = this.sSekvencerKonfiguracijaIme.Replace("\0", "");
                }
                this.sSekvencerKonfiguracijaIme = this.sSekvencerKonfiguracijaIme.Trim();
                for (int i = 0; i < listaImenaSekvencerskihKonfiguracija.Count; i++)
                {
                    if (this.sSekvencerKonfiguracijaIme == listaImenaSekvencerskihKonfiguracija[i])
                    {
                        this.iSekvencerKonfiguracija = i;
                        break;
                    }
                }
                UcitajKonfiguracijuSekvencera();
            }
            else
            {
                sveOK = false;
            }

            if (!sveOK)
                return;

            // Outside sequencer mode these three arrays stay empty and are still written to the
            // tables below.
            byte[] scene = new byte[0];
            byte[] memorija = new byte[0];
            byte[] liste = new byte[0];
            int brProgramaUSekvenci = 0;

            if ((this.bSekvencerMod) & (sveOK))
            {
                if (bMemoryMap)
                {
                    this.grupaInternalMemory.Items.Add(this.grupaInternalSequencerLists);
                }

                // Citanje iz ui u byte nizove

                // Sekvencerske scene

                // 1 bajt po kanalu
                scene = new byte[this.iScenesCnt * this.iBrojKanalaSekvencera];

                // The scene image has a fixed size of iScenesCnt × channel count, one byte per
                // channel. Missing scenes and channels stay 0, while extra channels and scenes
                // beyond iScenesCnt are left out here. An oversized scene count is rejected by the
                // check before upload. Example: 4 scenes × 8 channels gives 32 bytes.
                for (int i = 0; i < this.iScenesCnt; i++)
                {
                    if (this.listaScene.Count > i)
                    {
                        for (int j = 0; j < this.iBrojKanalaSekvencera; j++)
                        {
                            if (j < this.listaScene[i].Length)
                            {
                                scene[i * this.iBrojKanalaSekvencera + j] = this.listaScene[i][j];
                            }
                        }
                    }
                }

                if (this.bMemoryMap)
                {
                    TreeListViewItem itemScenesMemory = new TreeListViewItem("Scenes Memory");

                    itemScenesMemory.SubItems.Add(this.iScenesAddr.ToString());
                    itemScenesMemory.SubItems.Add((this.listaScene.Count * this.iBrojKanalaSekvencera).ToString());
                    itemScenesMemory.SubItems.Add(scene.Length.ToString());
                    // Example: 5 scenes of 8 channels against a 32-byte area gives 40 / 32 =
                    // 125.00 %, shown in red.
                    double percent = ((double)(this.listaScene.Count * this.iBrojKanalaSekvencera) / (double)scene.Length) * 100;
                    itemScenesMemory.SubItems.Add(percent.ToString("0.00") + " %");
                    if (percent > 100)
                    {
                        itemScenesMemory.SubItems[4].ForeColor = Color.Red;
                    }

                    grupaInternalMemory.Items.Add(itemScenesMemory);
                }

                // Sekvencerska memorija

                // 3 bajta na pocetku i posle komande

                List<byte> lista = new List<byte>();

                // Sekvencerske liste (pokazivaci)

                // 2 bajta prazna lista je adresa memorije na koju upucuje poslednja komanda goto

                liste = new byte[Math.Max(this.iSeqListCnt, this.tabControlSekvencer.TabPages.Count) * 2];

                // Usage is tab count × 2 against iSeqListCnt × 2. For example, 3 tabs against 2
                // lists shows 150.00 % in red. liste is sized to the larger of the two, so filling
                // it never overruns.
                if (this.bMemoryMap)
                {
                    TreeListViewItem itemListPointers = new TreeListViewItem("List Pointers");
                    
                    itemListPointers.SubItems.Add(this.iSeqListAddr.ToString());
                    itemListPointers.SubItems.Add((this.tabControlSekvencer.TabPages.Count * 2).ToString());
                    itemListPointers.SubItems.Add((this.iSeqListCnt * 2).ToString());
                    double percentListPtr = ((double)(this.tabControlSekvencer.TabPages.Count * 2) / (double)(this.iSeqListCnt * 2)) * 100;
                    itemListPointers.SubItems.Add(percentListPtr.ToString("0.00") + " %");
                    if (percentListPtr > 100)
                    {
                        itemListPointers.SubItems[4].ForeColor = Color.Red;
                    }

                    grupaInternalMemory.Items.Add(itemListPointers);
                }

                // This pass writes a placeholder copy of each tab's sequence at the start of
                // lista. It has the same parameter triplets, a call with address 0, an
                // end-of-sequence for an empty tab and the closing goto. It is exactly as long as
                // the real sequence built later, so the subprogram addresses computed after it are
                // correct. The real bytes overwrite it once those addresses are known.
                for (int i = 0; i < this.tabControlSekvencer.TabPages.Count; i++)
                {
                    // pokazivac na trenutnu listu u memoriji liste
                    int adresaPocetnePomLjeSekvence = this.iSeqMemAddr + lista.Count;
                    // Example: a sequence starting at address 1000 is stored as 3, 232 (3 × 256 +
                    // 232).
                    liste[i * 2] = (byte)(adresaPocetnePomLjeSekvence / 256);
                    liste[i * 2 + 1] = (byte)(adresaPocetnePomLjeSekvence % 256);

                    // Each tab's first control is a FlowLayoutPanel whose children are
                    // DisplejObjekat items, one per subprogram call.
                    FlowLayoutPanel flowLayoutPanelTabControla = (FlowLayoutPanel)this.tabControlSekvencer.TabPages[i].Controls[0];

                    brProgramaUSekvenci = 0;
                    for (int p = 0; p < flowLayoutPanelTabControla.Controls.Count; p++)
                    {


                        DisplejObjekat pom = (DisplejObjekat)flowLayoutPanelTabControla.Controls[p];

                        // inicijalizujem parametre sekvencerskog podprograma
                        for (int j = 0; j < this.listaPodprogrami[pom.Sep.Podprogram].BrojParametara; j++)
                        {
                            // A negative parameter value is skipped, and no set-parameter command
                            // is emitted for it.
                            if (pom.Sep.Parametri[j] >= 0)
                            {
                                lista.Add(this.bCommandSetParameter);
                                lista.Add((byte)j);
                                lista.Add((byte)pom.Sep.Parametri[j]);
                            }
                        }

                        lista.Add(this.bCommandCall);
                        lista.Add((byte)0);
                        lista.Add((byte)0);

                        brProgramaUSekvenci++;
                    }
                    if (brProgramaUSekvenci == 0)
                    {
                        lista.Add(this.bCommandEndOfSequence);
                    }


                    // Every sequence ends with a goto to its own start address.
                    lista.Add(this.bCommandGoto);
                    lista.Add((byte)(adresaPocetnePomLjeSekvence / 256));
                    lista.Add((byte)(adresaPocetnePomLjeSekvence % 256));
                }

                int adresaPocetkaPodprograma = lista.Count;

                List<string> pomListaImenaKomandi = new List<string>();

                // ovde krece konverzija ASM koda u binarni tako da radi sekvencer
                int[] adresaPodprograma = new int[this.listaPodprogrami.Count];
                // Subprograms are placed back to back after all sequences. adresaPodprograma[z] is
                // the absolute start of subprogram z, used later by the real call commands.
                for(int z = 0; z < this.listaPodprogrami.Count; z++)
                {
                    adresaPodprograma[z] = this.iSeqMemAddr + lista.Count;

                    int[] adresaKomande = new int[listaPodprogrami[z].Komande.Count];
                    // The subprogram is emitted twice; the first pass records every line
                    // address, so labels later in the subprogram resolve in the second.
                    int pocetakBajtova = lista.Count;
                    int pocetakImena = pomListaImenaKomandi.Count;
                    for (int prolaz = 0; prolaz < 2; prolaz++)
                    {
                    lista.RemoveRange(pocetakBajtova, lista.Count - pocetakBajtova);
                    pomListaImenaKomandi.RemoveRange(pocetakImena, pomListaImenaKomandi.Count - pocetakImena);
                    for (int i = 0; i < listaPodprogrami[z].Komande.Count; i++)
                    {
                        // Absolute address of line i, which label references resolve to.
                        adresaKomande[i] = this.iSeqMemAddr + lista.Count;
                        string linija = listaPodprogrami[z].Komande[i];
                        string komanda = "";
                        string vrednost = "";
                        // Only the first comma separates the command from its values. Everything
                        // after it is the value list.
                        if (linija.Contains(","))
                        {
                            komanda = linija.Substring(0, linija.IndexOf(","));
                            vrednost = linija.Substring(linija.IndexOf(",") + 1);
                        }
                        else
                        {
                            komanda = linija;
                        }
                        char[] trimChars = { ' ' };
                        komanda = komanda.TrimStart(trimChars);
                        komanda = komanda.TrimEnd(trimChars);

                        // The command is matched case-insensitively against listaKomandi, and the
                        // opcode at the same index in listaVrednostiKomandi is emitted. Text
                        // matching no command emits nothing.
                        for (int j = 0; j < this.listaKomandi.Count; j++)
                        {
                            if (komanda.ToUpper() == this.listaKomandi[j].ToUpper())
                            {
                                lista.Add(this.listaVrednostiKomandi[j]);
                                pomListaImenaKomandi.Add(komanda);
                            }
                        }
                        // pretires da li je labela i dodajes adresu (2bytea)
                        for (int j = 0; j < this.listaPodprogrami[z].Labele.Count; j++)
                        {
                            // Labele is indexed in step with Komande: label j resolves to the
                            // address of line j, emitted high byte first.
                            if (komanda.ToUpper() == this.listaPodprogrami[z].Labele[j].ToUpper())
                            {
                                lista.Add((byte)(adresaKomande[j] / 256));
                                lista.Add((byte)(adresaKomande[j] % 256));
                                pomListaImenaKomandi.Add((adresaKomande[j] / 256).ToString());
                                pomListaImenaKomandi.Add((adresaKomande[j] % 256).ToString());
                            }
                        }

                        // Each value is either a byte 0–255, emitted as one byte, or a label name,
                        // emitted as its two-byte address. A value that is neither, such as 300,
                        // emits nothing.
                        int brVrednosti = 0;
                        while (vrednost.Contains(","))
                        {
                            string pomVrednost = vrednost.Substring(0, vrednost.IndexOf(","));
                            pomVrednost = pomVrednost.TrimStart(trimChars);
                            pomVrednost = pomVrednost.TrimEnd(trimChars);
                            byte byteVrednost = 0;
                            bool tryByte = Byte.TryParse(pomVrednost, out byteVrednost);
                            if (tryByte)
                            {
                                lista.Add(byteVrednost);
                                pomListaImenaKomandi.Add(byteVrednost.ToString());
                            }
                            else
                            {
                                // trazim da li je labela
                                for (int j = 0; j < this.listaPodprogrami[z].Labele.Count; j++)
                                {
                                    if (pomVrednost.ToUpper() == this.listaPodprogrami[z].Labele[j].ToUpper())
                                    {
                                        lista.Add((byte)(adresaKomande[j] / 256));
                                        lista.Add((byte)(adresaKomande[j] % 256));
                                        pomListaImenaKomandi.Add((adresaKomande[j] / 256).ToString());
                                        pomListaImenaKomandi.Add((adresaKomande[j] % 256).ToString());
                                    }
                                }
                            }
                            vrednost = vrednost.Substring(vrednost.IndexOf(",") + 1);
                            brVrednosti++;
                        }
                        // The value after the last comma, or the only value, is handled the same
                        // way.
                        if (vrednost.Length > 0)
                        {
                            vrednost = vrednost.TrimStart(trimChars);
                            vrednost = vrednost.TrimEnd(trimChars);
                            byte byteVrednost = 0;
                            bool tryByte = Byte.TryParse(vrednost, out byteVrednost);
                            if (tryByte)
                            {
                                lista.Add(byteVrednost);
                                pomListaImenaKomandi.Add(byteVrednost.ToString());
                            }
                            else
                            {
                                // trazim da li je labela
                                for (int j = 0; j < this.listaPodprogrami[z].Labele.Count; j++)
                                {
                                    if (vrednost.ToUpper() == this.listaPodprogrami[z].Labele[j].ToUpper())
                                    {
                                        lista.Add((byte)(adresaKomande[j] / 256));
                                        lista.Add((byte)(adresaKomande[j] % 256));
                                        pomListaImenaKomandi.Add((adresaKomande[j] / 256).ToString());
                                        pomListaImenaKomandi.Add((adresaKomande[j] % 256).ToString());
                                    }
                                }
                            }
                        }
                        // kod svaake ilnije koda, mora da se terminiara sa 2 entera i jednim zarezom
                        // osim proslog ukoliko je labela
                        if (komanda.Substring(0, 2).ToUpper() != "L:")
                        {
                            pomListaImenaKomandi.Add(Environment.NewLine);
                        }
                    }
                    }

                    // kod svakog podprograma mora da se terminiara sa 2 entera i jednim zarezom
                    pomListaImenaKomandi.Add(Environment.NewLine);
                }
                
                // kod kraja memorije dodajem END
                lista.Add(0x45);
                lista.Add(0x4E);
                lista.Add(0x44);

                // stavljanje u listu i u pokazivace

                List<byte> listaSekvenci = new List<byte>();

                // This second sequence pass has the same layout as the placeholder, but each call
                // carries the real subprogram address. A readable name log is built alongside.
                List<string> pomListaImenaKomandi2 = new List<string>();

                // Sekvencerske liste (pokazivaci)

                // 2 bajta prazna lista je adresa memorije na koju upucuje poslednja komanda goto

                for (int i = 0; i < this.tabControlSekvencer.TabPages.Count; i++)
                {
                    // pokazivac na trenutnu listu u memoriji liste
                    int adresaPocetnePomLjeSekvence = this.iSeqMemAddr + listaSekvenci.Count;
                    liste[i * 2] = (byte)(adresaPocetnePomLjeSekvence / 256);
                    liste[i * 2 + 1] = (byte)(adresaPocetnePomLjeSekvence % 256);

                    FlowLayoutPanel flowLayoutPanelTabControla = (FlowLayoutPanel)this.tabControlSekvencer.TabPages[i].Controls[0];

                    brProgramaUSekvenci = 0;
                    for (int p = 0; p < flowLayoutPanelTabControla.Controls.Count; p++)
                    {
                        DisplejObjekat pom = (DisplejObjekat)flowLayoutPanelTabControla.Controls[p];

                        pomListaImenaKomandi2.Add(Environment.NewLine);

                        // inicijalizujem parametre sekvencerskog podprograma
                        for (int j = 0; j < this.listaPodprogrami[pom.Sep.Podprogram].BrojParametara; j++)
                        {
                            if (pom.Sep.Parametri[j] >= 0)
                            {
                                listaSekvenci.Add(this.bCommandSetParameter);
                                listaSekvenci.Add((byte)j);
                                listaSekvenci.Add((byte)pom.Sep.Parametri[j]);

                                pomListaImenaKomandi2.Add(sCommandSetParameter);
                                pomListaImenaKomandi2.Add(j.ToString());
                                pomListaImenaKomandi2.Add(pom.Sep.Parametri[j].ToString());
                                pomListaImenaKomandi2.Add(Environment.NewLine);
                            }
                        }

                        listaSekvenci.Add(this.bCommandCall);
                        listaSekvenci.Add((byte)(adresaPodprograma[pom.Sep.Podprogram] / 256));
                        listaSekvenci.Add((byte)(adresaPodprograma[pom.Sep.Podprogram] % 256));

                        pomListaImenaKomandi2.Add(sCommandCall);
                        pomListaImenaKomandi2.Add((adresaPodprograma[pom.Sep.Podprogram] / 256).ToString());
                        pomListaImenaKomandi2.Add((adresaPodprograma[pom.Sep.Podprogram] % 256).ToString());
                        pomListaImenaKomandi2.Add(Environment.NewLine);

                        brProgramaUSekvenci++;
                    }
                    if (brProgramaUSekvenci == 0)
                    {
                        listaSekvenci.Add(this.bCommandEndOfSequence);
                        pomListaImenaKomandi2.Add(sCommandEndOfSequence);
                    }


                    listaSekvenci.Add(this.bCommandGoto);
                    listaSekvenci.Add((byte)(adresaPocetnePomLjeSekvence / 256));
                    listaSekvenci.Add((byte)(adresaPocetnePomLjeSekvence % 256));

                    pomListaImenaKomandi2.Add(Environment.NewLine);
                    pomListaImenaKomandi2.Add(sCommandGoto);
                    pomListaImenaKomandi2.Add((adresaPocetnePomLjeSekvence / 256).ToString());
                    pomListaImenaKomandi2.Add((adresaPocetnePomLjeSekvence % 256).ToString());
                    pomListaImenaKomandi2.Add(Environment.NewLine);


                    if (this.bMemoryMap)
                    {
                        TreeListViewItem itemSequencerList = new TreeListViewItem(this.tabControlSekvencer.TabPages[i].Text);
                        grupaInternalSequencerLists.Items.Add(itemSequencerList);

                        itemSequencerList.SubItems.Add(adresaPocetnePomLjeSekvence.ToString());
                        // Length of this tab's sequence: the bytes emitted so far minus the offset
                        // where this tab began.
                        itemSequencerList.SubItems.Add((listaSekvenci.Count - (adresaPocetnePomLjeSekvence- this.iSeqMemAddr)).ToString());
                        itemSequencerList.SubItems.Add("");
                        itemSequencerList.SubItems.Add("");                       
                    }
                }

                pomListaImenaKomandi2.Add(Environment.NewLine);

                // Overwrites the placeholders at the start of lista with the real sequences. This
                // works because both passes emitted the same byte count per tab.
                for (int i = 0; i < listaSekvenci.Count; i++)
                {
                    lista[i] = listaSekvenci[i];
                }
                
                memorija = new byte[lista.Count];

                // memorija holds the sequences, the subprograms and the closing END bytes. This
                // whole length is checked against iSeqMemSize before upload.
                for (int i = 0; i < memorija.Length; i++)
                {
                    memorija[i] = lista[i];
                }

                if (this.bMemoryMap)
                {
                    this.grupaInternalSequencerLists.SubItems.Add("");
                    this.grupaInternalSequencerLists.SubItems.Add(listaSekvenci.Count.ToString());
                    this.grupaInternalSequencerLists.SubItems.Add(this.iSeqMemSize.ToString());
                    // The map percentage counts only the sequence bytes, not the subprograms.
                    double percent = ((double)listaSekvenci.Count/ (double)iSeqMemSize) * 100;
                    this.grupaInternalSequencerLists.SubItems.Add(percent.ToString("0.00") + " %");
                    if (percent > 100)
                    {
                        this.grupaInternalSequencerLists.SubItems[4].ForeColor = Color.Red;
                    }
                }

                // upis u log sekvencera

                System.IO.StreamWriter sw = new System.IO.StreamWriter(Utils.DATA_FOLDER + "\\SEKVENCER UPISANO.txt");

                // opcija 1 : pisanje binarnih vrednosti u liniji

                string lin = "SCENE: \n";
                // The log is written before the size checks, so it also records content that is
                // then rejected. Values are written as decimal bytes.
                for (int i = 0; i < this.listaScene.Count; i++)
                {
                    lin += ("Scena" + i + "\n");
                    for (int j = 0; j < this.listaScene[i].Length; j++)
                    {

                        lin += this.listaScene[i][j];
                        if (j < this.listaScene[i].Length - 1)
                        {
                            lin += ",";
                        }

                    }
                    lin += ("\n");
                }

                sw.WriteLine(lin);

                lin = "MEMORIJA SEKVENCERA: ";
                for (int i = 0; i < memorija.Length; i++)
                {

                    lin += memorija[i];
                    if (i < memorija.Length - 1)
                    {
                        lin += ",";
                    }

                }
                sw.WriteLine(lin);

                // Sequence commands are listed first, then subprograms. Tokens are separated by
                // commas, except after a newline.
                lin = "MEMORIJA SEKVENCERA (KOMANDE): " + Environment.NewLine;
                for (int i = 0; i < pomListaImenaKomandi2.Count; i++)
                {
                    lin += pomListaImenaKomandi2[i];
                    if (pomListaImenaKomandi2[i] != Environment.NewLine)
                    {
                        lin += ",";
                    }
                }

                for (int i = 0; i < pomListaImenaKomandi.Count; i++)
                {
                    lin += pomListaImenaKomandi[i];
                    if (i < pomListaImenaKomandi.Count - 1)
                    {
                        if (pomListaImenaKomandi[i] != Environment.NewLine)
                        {
                            lin += ",";
                        }
                    }

                }

                sw.Write(lin);
                sw.WriteLine();

                lin = "SEKVENCERSKE LISTE: ";
                // Written as pairs, high byte then low, one pair per list.
                for (int i = 0; i < liste.Length; i++)
                {

                    lin += liste[i];
                    if (i < liste.Length - 1)
                    {
                        lin += ",";
                    }

                }
                sw.WriteLine(lin);



                sw.Close();
            }


            bool uploadSveStaneOk = true;

            // Provera memorija
            if ((this.bSekvencerMod) & (sveOK))
            {
                // Checks run only in sequencer mode. Any failure clears bContinueLoad, shows a
                // message and returns before any table is written.
                if (this.listaScene.Count > this.iScenesCnt)
                {
                    uploadSveStaneOk = false;

                    bContinueLoad = false;
                    PromeniLabelu(loaddisplayform.labelStatus, sNotEnoughMemory);
                    MessageBox.Show(sRemoveSequencerScenes, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Example: with iSeqMemSize 512, an assembled image of 600 bytes is rejected.
                if (memorija.Length > this.iSeqMemSize)
                {
                    uploadSveStaneOk = false;
                    uploadSveStaneOk = false;
                    bContinueLoad = false;
                    PromeniLabelu(loaddisplayform.labelStatus, sNotEnoughMemory);
                    MessageBox.Show(sRemoveSequences, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The pointer table grows past iSeqListCnt * 2 when there are more tabs than the
                // device's list count.
                if (liste.Length > this.iSeqListCnt * 2)
                {
                    uploadSveStaneOk = false;
                    uploadSveStaneOk = false;
                    bContinueLoad = false;
                    PromeniLabelu(loaddisplayform.labelStatus, sNotEnoughMemory);
                    MessageBox.Show(sRemoveLists, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }



            // upisivanje u memoriju

            int tableIndexMemory = deviceParameters.RedniBrojParametra("Table-Seq. memory");
            // The three target tables are found by name in the device parameters.
            int tableIndexList = deviceParameters.RedniBrojParametra("Table-Seq. list");
            int tableIndexScenesMemory = deviceParameters.RedniBrojParametra("Table-Seq. scene memory");

            ParametersAndTablesTool pttSetSeq;

            // Transport priority matches the controller's: Ethernet, Wi-Fi, Bluetooth, then
            // serial.
            if (Properties.Settings.Default.bEthernet)
            {
                // Table writes use the same port, 51812.
                pttSetSeq = new ParametersAndTablesTool(Properties.Settings.Default.IPAddress, 51812, 1000);
            }
            else if (Properties.Settings.Default.bWiFi)
            {
                pttSetSeq = new ParametersAndTablesTool(300);
            }
            else if (Properties.Settings.Default.bBluetooth)
            {
                pttSetSeq = new ParametersAndTablesTool(Properties.Settings.Default.Bluetooth_Address);
            }
            else
            {

                pttSetSeq = new ParametersAndTablesTool(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, 300);
                ZatvoriKomunikaciju();
            }

            this.bSeqSemaphore = false;

            pttSetSeq.ParameterSet += ptt_ParameterSet;
            pttSetSeq.Error += pttSetSeq_Error;

            Parametar_v2 seqListLoaded = deviceParameters.ParamList[deviceParameters.RedniBrojParametra("SeqListLoaded")];

            if (uploadSveStaneOk)
            {
                this.bSeqSemaphore = false;

                this.bSeqSemaphore = false;
                // Writes happen in order: memory, list, scenes. The flag is reset before each
                // write, and the loop spins until bSeqSemaphore turns true, with no timeout or
                // sleep. Each write therefore starts only after the previous one is acknowledged.
                pttSetSeq.setTableBytes(deviceParameters, tableIndexMemory, 0, memorija);
                while (!this.bSeqSemaphore)
                {
                    ;
                }

                this.bSeqSemaphore = false;
                pttSetSeq.setTableBytes(deviceParameters, tableIndexList, 0, liste);
                while (!this.bSeqSemaphore)
                {
                    ;
                }

                this.bSeqSemaphore = false;
                pttSetSeq.setTableBytes(deviceParameters, tableIndexScenesMemory, 0, scene);
                while (!this.bSeqSemaphore)
                {
                    ;
                }

                this.bSeqSemaphore = false;
            }
            // Communication is stopped even when the writes were skipped.
            pttSetSeq.stopCommunication();
        }


        /// <summary>
        /// Completion handler for the mtLoad phase. It sets only mtResponse and leaves mtError
        /// unchanged.
        /// </summary>
        private void mtLoad_Finished()
        {
            mtResponse = true;
        }
    }
}
