/*
 * Part of MainForm: it rebuilds a project from the contents of a connected display and handles
 * several toolbar and menu actions. LoadFromDisplay_v2 builds a LORSATROController for the
 * transport chosen in the settings and downloads the files of supported folders. It then reads
 * three device tables (list pointers, panel memory bytes and panel pointers) and cuts the panel
 * memory image into one byte block per panel. Each block goes to DekompajlerPanela, and the
 * resulting objects are placed as DisplejObjekat controls on the timeline tab of their list. The
 * controller's Error and Finished events are rewired in stages: the mtLoad_ handlers cover the
 * file download, and the mt_ handlers (plus mtPanelRead_Error and mt_TableProcessed) cover the
 * table reads. The remaining methods open table viewers, the console, the connection, scheduler
 * and parameter dialogs, and add, remove and save lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using System.Reflection;
using System.Windows.Forms.Design;

using LORSATRO;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Runs step by step on one thread: each table read is a requestTable call followed by a
        /// spin on bTableReadFinished, after which the rows are taken from processedTable. Those
        /// fields must therefore be set from elsewhere while this loop waits. The method fills the
        /// existing project (tabs and DekompajliraniDO) and ends by returning the device to work
        /// mode and closing loadfromdisplayform.
        /// </summary>
        private void LoadFromDisplay_v2()
        {
            // The settings flags are checked in a fixed order (Ethernet, WiFi, Bluetooth), and
            // only the first true one is used; if none is set, the serial port settings are used.
            if (Properties.Settings.Default.bEthernet)
            {
                // Ethernet talks to the configured IP address on the fixed port 51812, with the
                // receive buffer size kept in UDP51812RecBuffSize.
                dmvController = new LORSATRO.LORSATROController(Properties.Settings.Default.IPAddress, 51812, this.UDP51812RecBuffSize);
            }
            else if (Properties.Settings.Default.bWiFi)
            {
                dmvController = new LORSATRO.LORSATROController(this.SerialRecBuffSize);
            }
            else if (Properties.Settings.Default.bBluetooth)
            {
                dmvController = new LORSATRO.LORSATROController(Properties.Settings.Default.Bluetooth_Address);
            }
            else
            {
                // Only the serial branch calls ZatvoriKomunikaciju, and it does so after the
                // controller has been constructed.
                dmvController = new LORSATRO.LORSATROController(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, this.SerialRecBuffSize);
                ZatvoriKomunikaciju();
            }

            // Unsubscribing before subscribing keeps each handler attached at most once, even if
            // the same delegates were added earlier.
            dmvController.Error -= mtLoad_Error;
            dmvController.Finished -= mtLoad_Finished;

            dmvController.Error += mtLoad_Error;
            dmvController.Finished += mtLoad_Finished;

            mtResponse = false;

            // The state read here is passed through every downloadFiles call below, and each call
            // returns the state used by the next one.
            dmvController.RestoreWorkMode = false;
            MediaToolState oms = dmvController.getMediaToolState();

            // The cast in foreach requires every control in flData to be a DMVFolder; any other
            // control type throws InvalidCastException.
            foreach (DMVFolder folder in this.flData.Controls)
            {
                mtResponse = false;
                if (folder.IsSupported)
                {
                    // Only folders marked IsSupported are downloaded. The returned MediaToolState
                    // replaces oms for the next folder.
                    oms = downloadFiles(folder.Path, folder.Type, false, oms, true);
                }

                if (folder.Highlight)
                {
                    // Highlighted folders are also loaded into the project, whether or not they
                    // were downloaded above.
                    loadFiles(folder.Path,folder.Type);
                }
            }

            UcitajFontove();

            // GetParamIndex results are treated as missing when negative, which is why each one is
            // checked against zero before a DeviceTable is built.
            this.TptPanelMemory = this.deviceParameters.GetParamIndex("Table-Panel memory", "Memory");
            this.TptListPointers = this.deviceParameters.GetParamIndex("Table-List pointers", "Memory");
            this.TptPanelPointers = this.deviceParameters.GetParamIndex("Table-Panel pointers", "Memory");


            LORSATRO.DeviceTable tablePanelMemory = null;
            LORSATRO.DeviceTable tableListPointers = null;
            LORSATRO.DeviceTable tablePanelPointers = null;
            // Despite its name, fontsLoaded only records whether the panel memory table exists. It
            // decides between the short path that just restores work mode and the full panel read.
            bool fontsLoaded = true;

            if (this.TptPanelMemory >= 0)
                tablePanelMemory = new LORSATRO.DeviceTable(this.deviceParameters, TptPanelMemory);
            else
                fontsLoaded = false;
            if (this.TptListPointers >= 0)
                tableListPointers = new LORSATRO.DeviceTable(this.deviceParameters, TptListPointers);
            if (this.TptPanelPointers >= 0)
                tablePanelPointers = new LORSATRO.DeviceTable(this.deviceParameters, TptPanelPointers);

            // From here on, the load handlers are replaced by mt_Error and mt_Finished, which stay
            // attached until the method finishes or bails out.
            dmvController.Error -= mtLoad_Error;
            dmvController.Finished -= mtLoad_Finished;

            dmvController.Error -= mt_Error;
            dmvController.Finished -= mt_Finished;

            dmvController.Error += mt_Error;
            dmvController.Finished += mt_Finished;

            //ucitavanje bajtova u listu iz panela i kopiranje liste u niz, za manipulaciju da bi se decompilovali podaci

            if (!fontsLoaded)
            {
                // Without a panel memory table there is nothing to rebuild, so the device is only
                // sent back to work mode before the form closes.
                mtResponse = false;
                mtError = false;
                dmvController.toWorkMode();
                // If waitMt reports failure, the method returns here and loadfromdisplayform stays
                // open.
                if (!waitMt()) return;
                Thread.Sleep(200);
                IskljuciFormu(loadfromdisplayform);
            }
            else
            {
                // The first column's mask string gives the cell length, and its first two hex
                // bytes give the MS and LS values that tableCellToBytes uses for every panel
                // memory cell.
                List<KeyValuePair<String, String>> DListColumns = this.deviceParameters.getTableColumns(TptPanelMemory);
                int columnLenght = LORSATRO.DeviceTable.getColumnLength(DListColumns[0].Value);
                String columnMask = DListColumns[0].Value;
                // The mask must decode to at least two bytes, because indexes 0 and 1 are both
                // read.
                int columnMSByte = Utils.hexStringToByteArray(columnMask)[0];
                int columnLSByte = Utils.hexStringToByteArray(columnMask)[1];


                // These two handlers are attached only for the three table reads; after the third
                // read they are removed again.
                dmvController.Error += mtPanelRead_Error;
                dmvController.TableProcessed += mt_TableProcessed;

                // processedTable is cleared before each request so that rows from the previous
                // table cannot be read by mistake.
                this.processedTable = null;
                dmvController.requestTable(tableListPointers.Index, 0, tableListPointers.RecordsNum);
                bTableReadFinished = false;
                while (!bTableReadFinished) ;
                if (this.bTableReadError) return;

                List<byte> pointers_g = new List<byte>();
                // TryParse leaves v at 0 when a cell is not a valid ushort, and only the low byte
                // is kept: "300" becomes 44 (300 % 256).
                foreach (string[] row in processedTable.Rows)
                {
                    ushort v = 0;
                    UInt16.TryParse(row[0], out v);
                    pointers_g.Add((byte)(v % 256));
                }

                // Each pointer is the index, in the panel pointer table, of the first panel of one
                // list; a value of 255 marks the end of the lists.
                byte[] pointers = pointers_g.ToArray();
                processedTable = null;
                dmvController.requestTable(tablePanelMemory.Index, 0, tablePanelMemory.RecordsNum);
                bTableReadFinished = false;
                while (!bTableReadFinished) ;
                if (this.bTableReadError) return;

                List<byte> compiled_display_g = new List<byte>();
                foreach (string[] row in processedTable.Rows)
                {
                    // Cells are converted with the column mask as ASCII and concatenated.
                    // bListCompiledDownload is therefore the whole panel memory image, and every
                    // panel start offset below indexes into it.
                    compiled_display_g.AddRange(LORSATRO.DeviceTable.tableCellToBytes(row[0], columnMSByte, columnLSByte, columnLenght, "ASCII"));
                }
                this.bListCompiledDownload = compiled_display_g.ToArray();
                processedTable = null;

                bTableReadFinished = false;
                dmvController.requestTable(tablePanelPointers.Index, 0, tablePanelPointers.RecordsNum);
                while (!bTableReadFinished) ;
                if (this.bTableReadError) return;
                dmvController.Error -= mtPanelRead_Error;
                dmvController.TableProcessed -= mt_TableProcessed;


                List<byte> indexes = new List<byte>();
                List<int> orignmemory = new List<int>();
                List<int> originpanel = new List<int>();
                // int.Parse, unlike TryParse above, throws on a non-numeric cell, and this loop is
                // outside the try block further down.
                foreach (string[] row in processedTable.Rows)
                {
                    // Each panel takes four bytes in barray: the high and low byte of its memory
                    // offset, a zero, and the low byte of row[1]. For row[0] = "1000" and row[1] =
                    // "5" this gives 3, 232, 0, 5.
                    indexes.Add((byte)(int.Parse(row[0]) / 256));
                    indexes.Add((byte)(int.Parse(row[0]) % 256));
                    indexes.Add((byte)0);
                    indexes.Add((byte)(int.Parse(row[1]) % 256));
                    orignmemory.Add((int.Parse(row[0])));
                    // originpanel keeps row[1] modulo 256 per panel and is only used to measure
                    // the length of the last list.
                    originpanel.Add((int.Parse(row[1])) % 256);
                }
                byte[] barray = indexes.ToArray();
                // reperkod counts the lists found so far, so the first list can reuse the tab that
                // already exists.
                int reperkod = 0;
                List<int> currentlistorign = new List<int>();
                // dekolist[n] is the number of panels in list n and drives both loops below.
                List<int> dekolist = new List<int>(); // dekoding lista

                int panelcounter = 0;
                //pronalazimo svaku listu u displeju
                //u drugoj strukturi smestamo nadji listu
                for (int i = 0; i < pointers.Length; i++)
                {

                    // 255 ends the pointer table, so entries after it are never read.
                    if (pointers[i] == 255)
                    { break; };
                    int duzinaliste = 0;
                    reperkod = reperkod + 1;
                    // A list's length is the gap to the next pointer: pointers 0, 3, 7, 255 give 3
                    // panels for list 0 and 4 for list 1.
                    if (pointers.Length > i + 1 && pointers[i + 1] != 255)
                    {
                        duzinaliste = pointers[i + 1] - pointers[i];
                    }
                    else
                    {
                        // The last list is measured by walking from its first panel while
                        // originpanel[j] > j, and the first entry that fails is counted too. With
                        // originpanel[7..9] = 8, 9, 7, starting at 7, the walk counts 3 panels.
                        int j = pointers[i];
                        while (true)
                        {
                            if (!(originpanel[j] > j))
                            {
                                j = j + 1;
                                duzinaliste = duzinaliste + 1;
                                break;

                            }

                            j = j + 1;
                            duzinaliste = duzinaliste + 1;
                        }
                    }


                    // Only the count of currentlistorign is used later, as the number of lists to
                    // walk.
                    currentlistorign.Add(orignmemory[i]);
                    dekolist.Add(duzinaliste);
                    panelcounter = panelcounter + duzinaliste;
                    // The first list goes on the tab already present; each further list adds a tab
                    // through DodajListu.
                    if (reperkod > 1)
                    {
                        this.DodajListu();
                        // The tab rename is marshalled to the UI thread when needed. The new tab
                        // is named sListName plus the tab count, so the third tab ends with "3".
                        if (tabControlTimeline.InvokeRequired)
                        {
                            tabControlTimeline.Invoke(new MethodInvoker(delegate
                            {
                                tabControlTimeline.TabPages[tabControlTimeline.TabPages.Count - 1].Text = this.sListName + tabControlTimeline.TabPages.Count.ToString();
                            })); ;
                        }
                        else
                            this.tabControlTimeline.TabPages[tabControlTimeline.TabPages.Count - 1].Text = this.sListName + tabControlTimeline.TabPages.Count.ToString();
                    }

                }

                //ova funkcija nalazi duzinu svakog panela u njegovoj listi
                List<int> indeks = new List<int>();
                // duzinapanela[n] is the length of panel n, taken as the difference of consecutive
                // start offsets: starts 0, 12 and 30 give lengths 12 and 18. The last panel's
                // length is found after this loop.
                List<int> duzinapanela = new List<int>();
                // Any exception in this pass is treated as a display without panels: the project
                // is reset, the form closed, a warning shown and the mt_ handlers detached.
                try
                {
                    for (int j = 0; j < currentlistorign.Count; j++)
                    {
                        for (int k = 0; k < dekolist[j]; k++) // petlja za svaki panela date liste
                        {
                            //bytes origin
                            byte[] bPocetakPanela = IskopirajIzNiza(barray, indeks.Count * 4, 2);
                            // The two origin bytes are combined big-endian: 3 and 232 give 3 * 256
                            // + 232 = 1000.
                            int brojliste = bPocetakPanela[0] * 256 + bPocetakPanela[1];
                            indeks.Add(brojliste); // indeks koje panele trenutno odredjjujemo konteksta
                            // The very first panel has no predecessor, so no length is added for
                            // it here.
                            if (j == 0 & k == 0) { }
                            else
                            {
                                duzinapanela.Add(indeks[indeks.Count - 1] - indeks[indeks.Count - 2]); // dodajemo duzinu
                            }

                        }

                    }
                }
                catch
                {
                    noviProjekat(false);
                    IskljuciFormu(this.loadfromdisplayform);
                    String message_noPanelsError = "There are no panels and files to download.";
                    String caption_noPanelsError = "Info";

                    // The English text is the fallback when the language file has no entry for the
                    // key.
                    message_noPanelsError = Utils.findWordInLanguageFile("no_panels_error", message_noPanelsError);

                    MessageBox.Show(message_noPanelsError, caption_noPanelsError, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    dmvController.Error -= mt_Error;
                    dmvController.Finished -= mt_Finished;
                    return;
                }

                // pronalazim pocetak poslednjeg panela
                int c = indeks[indeks.Count - 1];
                // A last panel starting with bytes 0 and 19 is taken as 3 bytes long; c + 1 must
                // still lie inside the image. If no byte 44 follows in the other case, no length
                // is added, and the guard in the placement loop then skips that panel.
                if (this.bListCompiledDownload[c] == 0 && this.bListCompiledDownload[c + 1] == 19)
                {
                    duzinapanela.Add(3); // self panel ce uvek imati duzinu 3
                }
                else
                    for (int k = c; k < this.bListCompiledDownload.Length; k++)
                    {
                        // Otherwise the last panel runs up to and including the first byte 44 from
                        // its start; its length is measured from c.
                        if (this.bListCompiledDownload[k] == 44)
                        {
                            // The length includes the 44 byte itself: a 44 found at c + 9 gives k
                            // + 1 - c = 10.
                            duzinapanela.Add(k + 1 - c);
                            break;
                        }

                    }

                //pakovanje panela kao jednog blok	

                List<byte[]> dekompajlirani_displej = new List<byte[]>();


                // bPanelDekompajliran keeps its previous value when the guard below skips a panel.
                // p indexes DekompajliraniDO, d indexes panels, and adresa is the running byte
                // offset.
                bool bPanelDekompajliran = false;
                int p = 0;
                int d = 0;
                int adresa = 0;
                //dekompajlirani displejevi se nalaze u niz DekompajliraniDO
                DekompajliraniDO.Clear();

                // List i is placed on timeline tab i, so the tabs created above must match
                // dekolist one to one.
                for (int i = 0; i < dekolist.Count; i++)
                {

                    for (int j = 0; j < dekolist[i]; j++)
                    {
                        // A panel is cut out and processed only when both its start offset and its
                        // length are known.
                        if (d < duzinapanela.Count && d < indeks.Count)// dodato zbog lose forimiranih projekata na 1F421 kad je > kada treba da bude odnosno lio pri gresci kada je projekat za 223v1 predhodno bio kreiran 
                        {
                            dekompajlirani_displej.Add(IskopirajIzNiza(this.bListCompiledDownload, indeks[d], duzinapanela[d]));


                            // Each panel is handed to DekompajlerPanela together with its offset
                            // from the first panel. With lengths 12 and 18, adresa is 0, then 12,
                            // then 30.
                            bPanelDekompajliran = DekompajlerPanela(dekompajlirani_displej[d], adresa);
                            adresa = adresa + dekompajlirani_displej[d].Length;
                        }

                        if (bPanelDekompajliran)
                        {
                            // A "Prelaz" entry is consumed together with the object that follows
                            // it in DekompajliraniDO, which is why p advances by 2 on this branch.
                            if (DekompajliraniDO[p].TipElementa == "Prelaz")
                            {
                                // The cast requires each timeline tab to hold its FlowLayoutPanel
                                // as the first control.
                                FlowLayoutPanel flp = (FlowLayoutPanel)this.tabControlTimeline.TabPages[i].Controls[0];
                                DisplejObjekat displejobjekatPrelaz = PripremiDO(DekompajliraniDO[p]);
                                DisplejObjekat displejobjekat2 = PripremiDO(DekompajliraniDO[p + 1]);
                                if (displejobjekatPrelaz != null)
                                {
                                    if (flp.InvokeRequired)
                                        flp.Invoke(new MethodInvoker(delegate
                                        {
                                            flp.Controls.Add(displejobjekatPrelaz);
                                        }));
                                    else
                                        flp.Controls.Add(displejobjekatPrelaz);
                                    UbaciLabeluNaVremenskuLiniju(displejobjekatPrelaz);
                                }
                                if (displejobjekat2 != null)
                                {
                                    if (flp.InvokeRequired)
                                        flp.Invoke(new MethodInvoker(delegate
                                        {
                                            flp.Controls.Add(displejobjekat2);
                                        }));
                                    else
                                        flp.Controls.Add(displejobjekat2);
                                    UbaciLabeluNaVremenskuLiniju(displejobjekat2);
                                    // bSaveProject is set only when the second object of the pair
                                    // is placed.
                                    bSaveProject = true;
                                }
                                else
                                {
                                    // When the object after the transition cannot be built, the
                                    // last control (the transition just added) is removed, and the
                                    // label of the control that is now last is taken off the
                                    // timeline.
                                    if (displejobjekatPrelaz != null)
                                    {
                                        flp.Controls.RemoveAt(flp.Controls.Count - 1);
                                        DisplejObjekat displSlotPoslednjiModel = (DisplejObjekat)flp.Controls[flp.Controls.Count - 1];
                                        UkloniLabeluSaVremenskeLinije(displSlotPoslednjiModel);
                                    }
                                }
                                p = p + 2;
                            }
                            else
                            {
                                DisplejObjekat displejobjekat = PripremiDO(DekompajliraniDO[p]);

                                FlowLayoutPanel flp = (FlowLayoutPanel)this.tabControlTimeline.TabPages[i].Controls[0];
                                if (displejobjekat != null)
                                {
                                    if (flp.InvokeRequired)
                                        flp.Invoke(new MethodInvoker(delegate
                                        {
                                            flp.Controls.Add(displejobjekat);
                                        }));
                                    else
                                        flp.Controls.Add(displejobjekat);
                                    UbaciLabeluNaVremenskuLiniju(displejobjekat);
                                    bSaveProject = true;
                                }


                                p++;
                            }
                        }
                        // d moves on for every panel slot, even skipped ones, so it stays aligned
                        // with indeks and duzinapanela.
                        d = d + 1;
                    }

                }

                // Dynamic panels are added only after every list has been filled.
                UbaciDinamickePaneleUListu();
                mtResponse = false;
                mtError = false;
                // The current media tool state is read and written back before the device is
                // switched to work mode.
                oms = dmvController.getMediaToolState();
                dmvController.setMediaToolState(oms);
                dmvController.toWorkMode();
                // Unlike the short path, the result of waitMt is ignored here, and the form is
                // closed either way.
                waitMt();
                Thread.Sleep(200);
                IskljuciFormu(this.loadfromdisplayform);

                dmvController.Error -= mt_Error;
                dmvController.Finished -= mt_Finished;
                // QUEUE_PACKETS is reset only at the end of the full panel read.
                Utils.QUEUE_PACKETS = false;
            }
        }

        /// <summary>
        /// Calls waitMt and does nothing with its result.
        /// </summary>
        public void pomFunkcija()
        {
            if (!waitMt())
            { }
        }




        /// <summary>
        /// LoadFromDisplay_v2 declares a local with the same name, which shadows this field there,
        /// so that method never assigns it.
        /// </summary>
        public LORSATRO.DeviceTable tablePanelMemory;

        private List<string> mtNameList = new List<string>();
        /// <summary>
        /// The previous file list is replaced, not merged, each time a list arrives.
        /// </summary>
        private void mtLoad_FileListReceived(List<LORSATRO.LORSATROController.ELNENORFileDesc> fileList)
        {
            mtLoadFileList.Clear();
            mtLoadFileList.AddRange(fileList);
        }
        
        /// <summary>
        /// Only the most recently read file descriptor is kept.
        /// </summary>
        private void mtLoad_FileRead(LORSATRO.LORSATROController.ELNENORFileDesc file)
        {
            mtLoadFile = file;
        }

        /// <summary>
        /// Marks the load as failed, aborts the controller and ptt when they exist, and re-enables
        /// the close button of loaddisplayform so the user can dismiss it.
        /// </summary>
        private void mtLoad_Error(String errorMessage, LORSATROController.ErrorCode errorCode)
        {
            hasError = true;
            if (dmvController != null) dmvController.abort();
            if (ptt != null) ptt.abort();
            PromeniButtonEnabled(loaddisplayform.btnClose, true);
            MessageBox.Show(errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        /// <summary>
        /// Every memory viewer first checks connected and shows the localized not-connected
        /// warning. DATA then reads device table 0 in full through readTable.
        /// </summary>
        private void dATAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!connected)
            {
                String message_notConnected = "Please connect to device first.";
                String caption_notConnected = NOT_CONNECTED;

                message_notConnected = Utils.findWordInLanguageFile("not_connected_message", message_notConnected);
                caption_notConnected = Utils.findWordInLanguageFile("not_connected_message_title", caption_notConnected);

                MessageBox.Show(message_notConnected, caption_notConnected, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            LORSATRO.DeviceTable table = new LORSATRO.DeviceTable(this.deviceParameters, 0);
            TableForm tableForm = new TableForm(table, this.deviceSerialNumber, false);
            tableForm.Text = "DATA";
            tableForm.Parametri = this.deviceParameters;
            tableForm.readTable();
            tableForm.Show();
        }

        private void xDATAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!connected)
            {
                String message_notConnected = "Please connect to device first.";
                String caption_notConnected = NOT_CONNECTED;

                message_notConnected = Utils.findWordInLanguageFile("not_connected_message", message_notConnected);
                caption_notConnected = Utils.findWordInLanguageFile("not_connected_message_title", caption_notConnected);
                MessageBox.Show(message_notConnected, caption_notConnected, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            MemDumpForm mdf = new MemDumpForm("XDATA");
            mdf.mainForm = this;
            // XDATA and CODE read a part of tables 1 and 2 starting at firstRec with recNum * 8
            // entries. DISK also multiplies the start by 8, so firstRec 4 and recNum 2 give (4,
            // 16) here and (32, 16) for DISK.
            if (mdf.ShowDialog() == DialogResult.OK)
            {
                LORSATRO.DeviceTable table = new LORSATRO.DeviceTable(this.deviceParameters, 1);
                TableForm tableForm = new TableForm(table, this.deviceSerialNumber, false);
                tableForm.Text = "XDATA";
                tableForm.Parametri = this.deviceParameters;
                tableForm.readTablePart(mdf.firstRec, mdf.recNum*8);
                tableForm.Show();
            }
        }

        private void cODEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!connected)
            {
                String message_notConnected = "Please connect to device first.";
                String caption_notConnected = NOT_CONNECTED;
                message_notConnected = Utils.findWordInLanguageFile("not_connected_message", message_notConnected);
                caption_notConnected = Utils.findWordInLanguageFile("not_connected_message_title", caption_notConnected);
                MessageBox.Show(message_notConnected, caption_notConnected, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            MemDumpForm mdf = new MemDumpForm("CODE");
            mdf.mainForm = this;
            if (mdf.ShowDialog() == DialogResult.OK)
            {
                LORSATRO.DeviceTable table = new LORSATRO.DeviceTable(this.deviceParameters, 2);
                TableForm tableForm = new TableForm(table, this.deviceSerialNumber, false);
                tableForm.Text = "CODE";
                tableForm.Parametri = this.deviceParameters;
                tableForm.readTablePart(mdf.firstRec, mdf.recNum*8);
                tableForm.Show();
            }
        }

        private void dISKToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!connected)
            {
                String message_notConnected = "Please connect to device first.";
                String caption_notConnected = NOT_CONNECTED;
                message_notConnected = Utils.findWordInLanguageFile("not_connected_message", message_notConnected);
                caption_notConnected = Utils.findWordInLanguageFile("not_connected_message_title", caption_notConnected);
                MessageBox.Show(message_notConnected, caption_notConnected, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            MemDumpForm mdf = new MemDumpForm("DISK");
            mdf.mainForm = this;
            if (mdf.ShowDialog() == DialogResult.OK)
            {
                LORSATRO.DeviceTable table = new LORSATRO.DeviceTable(this.deviceParameters, 3);
                TableForm tableForm = new TableForm(table, this.deviceSerialNumber, false);
                tableForm.Text = "DISK";
                tableForm.Parametri = this.deviceParameters;
                tableForm.readTablePart(mdf.firstRec*8, mdf.recNum*8);
                tableForm.Show();
            }
        }



        /// <summary>
        /// The global flag simply mirrors the menu check state.
        /// </summary>
        private void oneTimeRepeatToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            Utils.ONE_TIME_REPEAT = this.oneTimeRepeatToolStripMenuItem.Checked;
        }

        /// <summary>
        /// AttachConsole(-1) attaches to the parent process's console; when that fails,
        /// AllocConsole creates a new one.
        /// </summary>
        private void openConsoleToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            if (!AttachConsole(-1))
                AllocConsole();
        }

        private void closeConsoleToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            // Detaches the process from whatever console it currently uses.
            FreeConsole();
        }

        /// <summary>
        /// Each click builds a new CommunicationSingle, subscribes suported_types_rcv and copies
        /// the current display and memory layout settings into its fields and controls before
        /// showing it.
        /// </summary>
        private void connectToolStripButton_Click(object sender, EventArgs e)
        {
            com = new CommunicationSingle();
            com.mainform = this;
            com.SuportedTypesSend += suported_types_rcv;

            // The dialog's button text is chosen from the current connection state.
            if (connected) com.setConnectButtonText(false);
            else com.setConnectButtonText(true);

            sDeviceIPaddresses = new string[1];
            sDeviceIPaddresses[0] = sCurrentIPAddress;

            // The dialog gets its own copy of the address array, which holds only the current IP
            // address.
            com.sDeviceIPaddresses = new string[sDeviceIPaddresses.Length];
            sDeviceIPaddresses.CopyTo(com.sDeviceIPaddresses, 0);

            com.BojaPiksela = this.BojaPiksela; com.btnPixelColor.BackColor = BojaPiksela;
            com.cbOblikKrsta.Checked = this.bKrst;
            com.numVerticalSegmentsWidth.Value = (Decimal)this.iSirinaSegmenta;
            com.numHorizontalSegmentsHeight.Value = (Decimal)this.iVisinaSegmenta;
            com.cbOneWireCommunication.Checked = this.bOneWireCommunication;
            com.iListPointersAddr = this.iListPointersAddr;
            com.iListPointersCount = this.iListPointersCount;
            com.iListPanelsAddr = this.iListPanelsAddr;
            com.iListPanelsCount = this.iListPanelsCount;
            com.iIntFlashAddr = this.iIntFlashAddr;
            com.iIntFlashSize = this.iIntFlashSize;
            com.iFlashSize = this.iFlashSize;
            com.iFontFlashAddr = this.iFontFlashAddr;
            com.iFontTableAddr = this.iFontTableAddr;
            com.iFontTableCount = this.iFontTableCount;
            com.iFontRAMAddr = this.iFontRAMAddr;
            com.iFontRAMSize = this.iFontRAMSize;
            com.iListTimersAddr = this.iListTimersAddr;
            com.iListTimersCount = this.iListTimersCount;
            com.iMaxPacketSize = this.iPacketSize;
            com.bWideFonts = this.bWideFonts;
            com.iOneWireTimeout = this.iOneWireTimeout;
            com.lblBaudRate.Text = this.sBaudrate + ": " + Properties.Settings.Default.BaudRate.ToString();
            com.sSekvencerKonfiguracijaIme = this.sSekvencerKonfiguracijaIme;
            com.dSekvencerVerzija = this.dSekvencerVerzija;
            com.cmbColorType.Text = Properties.Settings.Default.TipDispleja;
            com.iFramePeriod = this.iFramePeriod;
            com.iFramePeriodRatio = this.iFramePeriodRatio;
            com.bTRS = this.bTRS;
            com.iSignCFG = this.iSignCFG;

            com.cmbHostIp.Items.Clear();
            com.cmbHostIp.Items.AddRange(getMyIPs().ToArray());
            // The first host IP is preselected only when getMyIPs returned at least one address.
            if (com.cmbHostIp.Items.Count > 0) com.cmbHostIp.SelectedIndex = 0;
            com.Show();
        }

        private void toolStripButton2_Click_1(object sender, EventArgs e)
        {
            parametersCall();
        }

        private void toolStripButton13_Click_1(object sender, EventArgs e)
        {
            schedulerCall();
        }

        /// <summary>
        /// Fills SchedulerForma from the tab names and from ListScheduler. Entries whose List index
        /// no longer has a tab are skipped and then removed from ListScheduler. Every kept entry's
        /// Imeliste is refreshed to the current tab text.
        /// </summary>
        private void schedulerCall()
        {
            SchedulerForma sfm = new SchedulerForma();
            sfm.mainform = this;
            sfm.cmbList.Items.Clear();
            for (int i = 0; i < this.tabControlTimeline.TabCount; i++)
            {
                sfm.cmbList.Items.Add(tabControlTimeline.TabPages[i].Text);
            }

            sfm.ListScheduler.Clear();

            for (int i = 0; i < ListScheduler.Count; i++)
            {
                if (ListScheduler[i].List < tabControlTimeline.TabPages.Count)
                {
                    ListViewItem lvi = new ListViewItem();
                    sfm.lvScheduler.Items.Add(lvi);
                    // The dialog receives new Scheduler objects with copied fields, not the
                    // entries of ListScheduler itself.
                    Scheduler s = new Scheduler();
                    sfm.ListScheduler.Add(s);

                    // Rows are reached through the item and schedule just added, so skipped
                    // schedules do not shift them.
                    lvi.Text = tabControlTimeline.TabPages[ListScheduler[i].List].Text;
                    s.Imeliste = tabControlTimeline.TabPages[ListScheduler[i].List].Text;
                    ListScheduler[i].Imeliste = tabControlTimeline.TabPages[ListScheduler[i].List].Text;

                    s.List = ListScheduler[i].List;

                    // Day choices are checked in order (Everyday, Weekends, Workdays, then Monday
                    // to Sunday), and only the first true flag is shown; with none set, the entry
                    // is shown by its Date.
                    if (ListScheduler[i].Everyday)
                    {
                        lvi.SubItems.Add(this.sSchedulerEveryDay);
                        s.Everyday = true;
                    }
                    else
                    {
                        if (ListScheduler[i].Weekends)
                        {
                            lvi.SubItems.Add(sSchedulerWeekends);
                            s.Weekends = true;
                        }
                        else
                        {
                            if (ListScheduler[i].Workdays)
                            {
                                lvi.SubItems.Add(sSchedulerWorkdays);
                                s.Workdays = true;
                            }
                            else if (ListScheduler[i].Mondays)
                            {
                                lvi.SubItems.Add(sSchedulerMondays);
                                s.Mondays = true;
                            }
                            else if (ListScheduler[i].Tuesdays)
                            {
                                lvi.SubItems.Add(sSchedulerTuesdays);
                                s.Tuesdays = true;
                            }
                            else if (ListScheduler[i].Wednesdays)
                            {
                                lvi.SubItems.Add(sSchedulerWednesdays);
                                s.Wednesdays = true;
                            }
                            else if (ListScheduler[i].Thursdays)
                            {
                                lvi.SubItems.Add(sSchedulerThursdays);
                                s.Thursdays = true;
                            }
                            else if (ListScheduler[i].Fridays)
                            {
                                lvi.SubItems.Add(sSchedulerFridays);
                                s.Fridays = true;
                            }
                            else if (ListScheduler[i].Saturdays)
                            {
                                lvi.SubItems.Add(sSchedulerSaturdays);
                                s.Saturdays = true;
                            }
                            else if (ListScheduler[i].Sundays)
                            {
                                lvi.SubItems.Add(sSchedulerSundays);
                                s.Sundays = true;
                            }
                            else
                            {
                                lvi.SubItems.Add(ListScheduler[i].Date.ToShortDateString());
                                s.Date = ListScheduler[i].Date;

                                // For a date entry, every day flag is cleared explicitly on the
                                // copy.
                                s.Everyday = false;
                                s.Weekends = false;
                                s.Workdays = false;
                                s.Mondays = false;
                                s.Tuesdays = false;
                                s.Wednesdays = false;
                                s.Thursdays = false;
                                s.Fridays = false;
                                s.Saturdays = false;
                                s.Sundays = false;
                        }
                    }
                }

                    lvi.SubItems.Add(ListScheduler[i].Time.ToLongTimeString());
                    s.Time = ListScheduler[i].Time;

                    // Any Method value other than SET is shown and copied as INSERT.
                    if (ListScheduler[i].Method == (int)SchedulerForma.Method.SET)
                    {
                        lvi.SubItems.Add(sSchedulerSet);
                        s.Method = (int)SchedulerForma.Method.SET;
                    }
                    else
                    {
                        lvi.SubItems.Add(sSchedulerInsert);
                        s.Method = (int)SchedulerForma.Method.INSERT;
                    }
                }
            }

            // The loop walks backwards so that RemoveAt does not shift entries that have not been
            // checked yet.
            for (int i = ListScheduler.Count - 1; i >= 0; i--)
            {
                if (ListScheduler[i].List >= tabControlTimeline.TabPages.Count)
                {
                    ListScheduler.RemoveAt(i);
                }
            }

            // Selecting index 0 requires at least one timeline tab.
            sfm.cmbList.SelectedIndex = 0;
            sfm.ShowDialog();
        }

        private void toolStripButton12_Click_1(object sender, EventArgs e)
        {
            DScript ds = new DScript(this);
            ds.Show();
        }

        private void toolStripButton11_Click_1(object sender, EventArgs e)
        {
            if (!AttachConsole(-1))
                AllocConsole();

        }

        private void toolStripButton10_Click_1(object sender, EventArgs e)
        {
            remoteControlCall();
        }

        /// <summary>
        /// Only when connected does it reset the project and start the load from the display.
        /// </summary>
        private void downloadCall()
        {
            if (connected)
            {
                noviProjekat(false);
                LoadFromDisplayStart_v2();
            }
            else
            {
                String message_notConnected = "Please connect to device first.";
                String caption_notConnected = NOT_CONNECTED;
                message_notConnected = Utils.findWordInLanguageFile("not_connected_message", message_notConnected);
                caption_notConnected = Utils.findWordInLanguageFile("not_connected_message_title", caption_notConnected);
                MessageBox.Show(message_notConnected, caption_notConnected, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Opens the upload dialog modally after setting verzijaEksternogFlesa to 2 and clearing
        /// bMemoryMap. The address label shows the IP for Ethernet and the port name for every
        /// other transport.
        /// </summary>
        private void uploadCall()
        {
            if (!connected)
            {
                String message_notConnected = "Please connect to device first.";
                String caption_notConnected = NOT_CONNECTED;
                message_notConnected = Utils.findWordInLanguageFile("not_connected_message", message_notConnected);
                caption_notConnected = Utils.findWordInLanguageFile("not_connected_message_title", caption_notConnected);
                MessageBox.Show(message_notConnected, caption_notConnected, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            this.verzijaEksternogFlesa = 2;
            this.bMemoryMap = false;
            loaddisplayform = new LoadDisplayForm();
            loaddisplayform.mainform = this;

            loaddisplayform.pbProgress.Value = 0;
            loaddisplayform.labelStatus.Text = "";
            if (Properties.Settings.Default.bEthernet)
            {
                loaddisplayform.labelAddress.Text = sCurrentIPAddress;
            }
            else
            {
                loaddisplayform.labelAddress.Text = Properties.Settings.Default.PortName;
            }
            loaddisplayform.baktivnipanelimod = false;
            loaddisplayform.cbVerify.Visible = true;
            loaddisplayform.cbVerify.Checked = true;
            // With one-wire communication, verification is turned off and cannot be turned back on
            // in the dialog.
            if (bOneWireCommunication)
            {
                loaddisplayform.cbVerify.Checked = false;
                loaddisplayform.cbVerify.Enabled = false;
            }
            loaddisplayform.ShowDialog();
        }

        private void parametersCall()
        {
            if (connected)
            {


                // For every transport except Ethernet, the communication is closed before the
                // parameter form requests the device parameters.
                if (!Properties.Settings.Default.bEthernet)
                    ZatvoriKomunikaciju();
                ParametriForma_v2 oParametriForma = new ParametriForma_v2(deviceSerialNumber);
                oParametriForma.ParametriV2 = this.deviceParameters;
                oParametriForma.requestDeviceParameters(true);
                oParametriForma.Show();
            }
            else
            {
                String message_notConnected = "Please connect to device first.";
                String caption_notConnected = NOT_CONNECTED;
                message_notConnected = Utils.findWordInLanguageFile("not_connected_message", message_notConnected);
                caption_notConnected = Utils.findWordInLanguageFile("not_connected_message_title", caption_notConnected);
                MessageBox.Show(message_notConnected, caption_notConnected, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }


        }


        private void downloadToolStripButton_Click(object sender, EventArgs e)
        {
            downloadCall();
        }

        private void uploadToolStripButton_Click(object sender, EventArgs e)
        {
            uploadCall();
        }

        /// <summary>
        /// Removes the selected list only when iBrojacListi is above zero and the selected tab is
        /// not the first one. The main loop is stopped while the tabs change.
        /// </summary>
        private void toolStripButton7_Click_2(object sender, EventArgs e)
        {
            if (this.iBrojacListi > 0 & tabControlTimeline.SelectedIndex != 0)
            {
                UgasiMainLoop();
                int sd = tabControlTimeline.SelectedIndex;

                tabControlTimeline.TabPages.RemoveAt(sd);
                if (bSekvencerMod)
                {
                    // In sequencer mode, the sequencer tab at the same index is removed too, so
                    // both tab controls stay aligned.
                    this.tabControlSekvencer.TabPages.RemoveAt(sd);
                    tabControlSekvencer.SelectedIndex = this.tabControlSekvencer.TabPages.Count - 1;
                }

                iBrojacListi = iBrojacListi - 1;
                tabControlTimeline.SelectedIndex = tabControlTimeline.TabPages.Count - 1;
                // The old selected index is saved before the selection moves to the last remaining
                // tab.
                TimeLineSelectedIndexStari = TimeLineSelectedIndex;
                TimeLineSelectedIndex = tabControlTimeline.SelectedIndex;

                UkljuciMainLoop();

            }

        }

        private void toolStripButton6_Click_1(object sender, EventArgs e)
        {
            // If iMaximumNumberOfLists is 32, a click adds a list only while iBrojacListi is at
            // most 30.
            if (this.iBrojacListi < this.iMaximumNumberOfLists - 1)
            {
                UgasiMainLoop();

                this.DodajListu();
                if (bSekvencerMod)
                {
                    this.DodajSekvencerListu();
                }
                UkljuciMainLoop();
            }
            else
            {
                MessageBox.Show("Maximum number of list is 32", "Maximum number excideed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void toolStripButton5_Click_1(object sender, EventArgs e)
        {
            // A file dialog is shown when there is no project file name or the file no longer
            // exists; cancelling it returns without saving.
            if (ProjectFileName == "" || !File.Exists(ProjectFileName))
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = ".ddsx files | *.ddsx";
                sfd.FilterIndex = 2;
                sfd.RestoreDirectory = true;
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    ProjectFileName = sfd.FileName;
                }
                else
                    return;
            }

            saveDDSx(ProjectFileName);
        }

        private void toolStripButton4_Click_1(object sender, EventArgs e)
        {
            ddsxOpenFileDialog();
        }

        private void toolStripButton3_Click_1(object sender, EventArgs e)
        {
            noviProjekat(false);
        }

        private void toolStripButton15_Click_1(object sender, EventArgs e)
        {
            PreviewCall();
        }

        private void timerSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProtocolSettings dialog = new ProtocolSettings();
            dialog.ShowDialog();
        }

        /// <summary>
        /// Stays "NA" until set, and is handed to TableForm and ParametriForma_v2 when they are
        /// created.
        /// </summary>
        private String deviceSerialNumber = "NA";

        public String DeviceSerialNumber
        {
            get { return deviceSerialNumber; }
            set { deviceSerialNumber = value; }
        }


    }
}
