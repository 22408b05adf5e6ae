/*
 * Compiles the timeline tabs into the device's three panel tables and writes them to the
 * controller. Each tab is a list, and each of its objects other than a "Prelaz" is a panel.
 * LoadPanels fills three tables: a list-pointers table with the index of each list's first panel,
 * a panel-pointers table of 4-byte records that link the panels of a list into a ring, and a
 * panel-memory block holding the compiled panels followed by the text strings they share. Panels
 * are compiled twice: once to learn where the text area starts, and again with the text offsets
 * known. The tables go out in this order: panel pointers, list pointers, panel memory, with a wait
 * on mtResponse after each, while KonvertujTekstZaDisplej supplies text bytes and the small
 * handlers raise completion flags for other table writes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using LORSATRO;
using System.Windows.Forms;
using System.Linq;

namespace DisplayStudio2017 {
    public partial class MainForm : System.Windows.Forms.Form {

        /// <summary>
        /// Returns null when a table parameter is missing, when there are more tabs than
        /// list-pointer records, or when the panels or panel memory do not fit. When hasError is
        /// seen during sending, it returns only the bytes gathered so far. Otherwise it returns the
        /// panel-pointer bytes, then the list pointers, then panel memory, in the same order the
        /// tables were sent.
        /// </summary>
        public byte[] LoadPanels()
        {
            // Bytes are appended only after the matching table has been sent, so an early return
            // holds just the tables already written.
            List<byte> alRezultat = new List<byte>(); // u toku upisa u uredjaj
            // Reset per-load state; iIntFlashAddr stays 0 in this method, so every address written
            // into the pointer records equals a plain offset inside the panel-memory block.
            iOcitanaSirina = 0;
            iOcitanaVisina = 0;
            iIntFlashAddr = 0;
            panelMemoryPos = 0;
            

            // Parametri is used only to check that all three tables are defined; their indices and
            // sizes are read from deviceParameters further down.
            Parametri par = new Parametri();
            par.loadFromV2(deviceParameters);
            par.DeviceIPAddress = sCurrentIPAddress;

            String sTmp = null;

            sTmp = par.VrednostParametra("Table-Panel memory");
            if (sTmp == null)
                return null;
            sTmp = par.VrednostParametra("Table-List pointers");
            if (sTmp == null)
                return null;
            sTmp = par.VrednostParametra("Table-Panel pointers");
            if (sTmp == null)
                return null;
            // Fonts come from the first font-type folder in flData; the same array fills the
            // default text object's font lists and serves the lookup by FontIndex in the last
            // pass.
            DMVFolder fontFolder = flData.Controls.OfType<DMVFolder>().Where(tb => tb.Type == DMVFile.FILETYPE_FONT).FirstOrDefault();
            DMVFile[] fonts = getFiles(fontFolder.Path, fontFolder.Type);

            TptPanelMemory = deviceParameters.GetParamIndex("Table-Panel memory", "Memory");
            TptListPointers = deviceParameters.GetParamIndex("Table-List pointers", "Memory");
            TptPanelPointers = deviceParameters.GetParamIndex("Table-Panel pointers", "Memory");

            DeviceTable tablePanelMemory = new DeviceTable(deviceParameters, TptPanelMemory);
            DeviceTable tableListPointers = new DeviceTable(deviceParameters, TptListPointers);
            DeviceTable tablePanelPointers = new DeviceTable(deviceParameters, TptPanelPointers);

            // One list-pointer record per tab, one panel-pointer record per panel, and the
            // panel-memory record size in bytes, used later to cut memory into rows.
            iListPointersCount = tableListPointers.RecordsNum;
            iListPanelsCount = tablePanelPointers.RecordsNum;
            tslPanelMemory = tablePanelMemory.RecordSize;

            int iKompajliranihPanela = 0;

            // Scratch buffer: compiled panels are written from offset 0 and text strings right
            // after them. A new array is zero-filled, so any byte not written reads as 0.
            bListCompiled = new byte[1000000];
            // startniPanel holds, per list, the index of its first panel record; baPanelPointeri
            // holds 4 bytes per panel record.
            byte[] startniPanel = new byte[iListPointersCount];
            byte[] baPanelPointeri = new byte[iListPanelsCount * 4];

            // Every tab needs its own list-pointer record, so a timeline with more tabs than
            // records cannot be loaded.
            if (tabControlTimeline.TabPages.Count > iListPointersCount)
                return null;

            // Any writer still open is closed before SourceCode.txt is recreated for this load; it
            // is closed again once compilation ends.
            if (swSourceCode != null) {
                swSourceCode.Close();
                swSourceCode = new StreamWriter(Utils.DATA_FOLDER + @"\SourceCode.txt");
            } else {
                swSourceCode = new StreamWriter(Utils.DATA_FOLDER + @"\SourceCode.txt");
            }
           

            // 255 marks list slots that have no tab; these values are sent unchanged in the
            // list-pointers table.
            for (int i = 0; i < iListPointersCount; i++) {
                startniPanel[i] = 255;
            }

            int pomocna = 0; // Koristi se za adresiranje lokacija listovima maticnog panela u pandl pointers tabeli
            int viseListiDaLiIme = 0;
            // First pass: numbers the panels and records where each list starts. Example: tabs
            // holding 3 panels and 1 panel give startniPanel = [0, 3, 255, ...] and pomocna = 4.
            for (int i = 0; i < tabControlTimeline.TabPages.Count; i++) {
                // The number of panels counted before this tab is the record index of the tab's
                // first panel.
                startniPanel[i] = (byte)viseListiDaLiIme;

                FlowLayoutPanel pl = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];

                // An empty tab gets a default text object here, so its list still has a panel to
                // point to.
                if (pl.Controls.Count == 0) {
                    DisplejObjekat newDO = new DisplejObjekat();
                    iBrojac++;
                    newDO.Name = "Objekat" + iBrojac; //Ako dodamo prazan tab i klikne se to je default objekat
                    newDO.AllowDrop = true;
                    newDO.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);
                    newDO.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                    newDO.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);
                    newDO.form1 = this;

                    // svi elementi displejobjekta kopiraju dogadjaje iz displejobjekta
                    newDO.Slika.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);
                    newDO.Ime.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);
                    newDO.lblText.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);
                    newDO.panelPodloga.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);

                    newDO.Slika.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);
                    newDO.Ime.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);
                    newDO.lblText.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);
                    newDO.panelPodloga.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);

                    newDO.Slika.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                    newDO.Ime.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                    newDO.lblText.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                    newDO.panelPodloga.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);

                    newDO.ContextMenuStrip = this.cmsDO;

                    newDO.DragEnter += new System.Windows.Forms.DragEventHandler(displejobjekat_DragEnter);
                    newDO.DragDrop += new System.Windows.Forms.DragEventHandler(displejobjekat_DragDrop);

                    // A new object defaults to text, with image 4 of the media-type image list as
                    // its marker.
                    newDO.TipElementa = "Tekst";
                    newDO.TipTeksta = "Tekst";
                    newDO.pbTipMedija.BackgroundImage = newDO.IListTipMedija.Images[4];

                    // PropText gets the display geometry and colors before PripremiPrikazDispleja
                    // runs. Its font lists are rebuilt in step (name, font bytes and encoding at
                    // the same index), and only then are the background, objects, text image and
                    // duration computed for the new object.
                    PropText prop = new PropText();
                    prop.backgroundImageList = getAllPictureFiles();
                    prop.iSirinaSegmenta = iSirinaSegmenta;
                    prop.iVisinaSegmenta = iVisinaSegmenta;
                    prop.bOblikKrsta = bKrst;
                    prop.bSegmentacijaDispleja = bSegmentacijaDispleja;
                    prop.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                    if (bKrst) {
                        prop.RbojaPozadine = RbojaPozadine;
                        prop.GbojaPozadine = GbojaPozadine;
                        prop.BbojaPozadine = BbojaPozadine;
                    }
                    prop.PripremiPrikazDispleja();
                    prop.BojaPiksela = BojaPiksela;
                    prop.BojaPikselauBajtNiz();
                    prop.mainform = this;
                    prop.cmbFont.Items.Clear();
                    prop.sFontovi.Clear();
                    prop.bFontovi.Clear();
                    prop.iFontEncodings.Clear();
                    prop.DMVFontFiles = fonts;
                    foreach (DMVFile fontFile in fonts) {
                        prop.cmbFont.Items.Add(fontFile.FileName);
                        prop.sFontovi.Add(fontFile.FileName);
                        prop.bFontovi.Add(prop.UcitajFontuBajtNizNoviTip(fontFile.Path));
                        prop.iFontEncodings.Add(fontFile.FontEncoding);
                    }
                    newDO.IndeksMedija = -1;
                    newDO.Ime.Text = this.sTextName;
                    prop.TrenutniDO = newDO;
                    prop.indeksPozadine = -1;
                    prop.UcitajPozadinu();
                    prop.UcitajObjekte();
                    prop.SlikaTeksta();
                    prop.RacunajTrajanje();
                    DodajDisplejObjekat(pl, newDO);
                }

                // Counts this tab's panels and normalizes LoopAfterWipe.
                for (int j = 0; j < pl.Controls.Count; j++) {
                    DisplejObjekat dispobj = (DisplejObjekat)pl.Controls[j];
                    if (dispobj.TipElementa != "Prelaz") {
                        viseListiDaLiIme++; // Koristi se da bi se obelezio broj lista
                        pomocna++; // Koristi se za broj panela
                    }
                    // LoopAfterWipe survives only on an object that directly follows a "Prelaz";
                    // on a tab's first object, or after any other object, it is cleared.
                    if (dispobj.LoopAfterWipe) {
                        if (j == 0) {
                            dispobj.LoopAfterWipe = false;
                        }
                        else {
                            DisplejObjekat dispobj2 = (DisplejObjekat)pl.Controls[j - 1];
                            if (dispobj2.TipElementa != "Prelaz") {
                                dispobj.LoopAfterWipe = false;
                            }
                        }
                    }
                }
            }

            // pomocna now equals the total panel count, which is the number of panel-pointer
            // records the layout below fills.
            if (pomocna > iListPanelsCount) {
                MessageBox.Show("There is not enough list panels memory.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // Second pass: lays out the pointer records and compiles each panel without text
            // information to measure its size. dispSizeSet decides whether a panel opens a record
            // of its own, and PoslednjiobjekatK carries the previous object across tab boundaries.
            bool dispSizeSet = true;
            PoslednjiobjekatK = null;
            viseListiDaLiIme = 0; // Koristi se za adresiranje lokacija panelu maticnog lista u pandl pointers tabeli

            for (int i = 0; i < tabControlTimeline.TabPages.Count; i++) {
                FlowLayoutPanel pl = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];

                for (int j = 0; j < pl.Controls.Count; j++) {

                    DisplejObjekat dispobj = (DisplejObjekat)pl.Controls[j];

                    // Objekat prelaz je 4 bajta-2 bajta first panel adresa, 1 bajt next panel i 1 bajt prev panel
                    if (dispobj.TipElementa == "Prelaz") {
                        // The address is stored high byte first: offset 300 gives 1 and 44. A
                        // "Prelaz" takes the record of the panel after it, and nothing is compiled
                        // for the transition itself, so this address is where that panel will be
                        // compiled.
                        baPanelPointeri[4 * viseListiDaLiIme] = (byte)((iIntFlashAddr + iKompajliranihPanela) / 256);
                        baPanelPointeri[4 * viseListiDaLiIme + 1] = (byte)((iIntFlashAddr + iKompajliranihPanela) % 256);

                        // Ovo je poslednji objekat ove liste a nije jedini objekat u listi
                        if (j == pl.Controls.Count - 2) {
                            // The panel after this transition is the tab's last object, so next
                            // wraps back to the list's first record.
                            baPanelPointeri[4 * viseListiDaLiIme + 2] = startniPanel[i];

                            // With only the transition and one panel in the tab, prev points to
                            // the list's first record, which is this same record.
                            if ((pl.Controls.Count - 1) > 1) {
                                baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(viseListiDaLiIme - 1);
                            }
                            else {
                                baPanelPointeri[4 * viseListiDaLiIme + 3] = startniPanel[i];
                            }
                        }
                        else {
                            // First record of a list: next is the following record, and prev is
                            // the list's last record, which is pomocna - 1 for the final tab and
                            // one before the next tab's first record otherwise. With startniPanel
                            // = [0, 3], record 0 gets prev 2.
                            if (j == 0) {
                                baPanelPointeri[4 * viseListiDaLiIme + 2] = (byte)(viseListiDaLiIme + 1);
                                if (i == tabControlTimeline.TabPages.Count - 1) {
                                    baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(pomocna - 1);
                                }
                                else {
                                    baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(startniPanel[i + 1] - 1);
                                }
                            }
                            // Ovo je objekat u nizu vise od 2 a nije prvi
                            else {
                                // Middle record: next and prev are the neighbouring record
                                // indices.
                                baPanelPointeri[4 * viseListiDaLiIme + 2] = (byte)(viseListiDaLiIme + 1);
                                baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(viseListiDaLiIme - 1);
                            }
                        }
                        viseListiDaLiIme++;
                        PoslednjiobjekatK = dispobj;
                    }

                    else {
                        // A panel directly after a "Prelaz" uses the record the transition already
                        // wrote, so it opens none. Any other panel, including the very first one,
                        // opens its own record.
                        if (PoslednjiobjekatK != null) {
                            if (PoslednjiobjekatK.TipElementa != "Prelaz")
                                dispSizeSet = true;
                            else
                                dispSizeSet = false;
                        }
                        if (dispSizeSet) {

                            // Najpre je potrebno adresirati prvi panel u panel pointer tabeli na adresu iIntFlashAddr + iKompajliranihPanela
                            baPanelPointeri[4 * viseListiDaLiIme] = (byte)((iIntFlashAddr + iKompajliranihPanela) / 256);
                            baPanelPointeri[4 * viseListiDaLiIme + 1] = (byte)((iIntFlashAddr + iKompajliranihPanela) % 256);

                            // Ovo je poslednji objekat ove liste a nije jedini objekat u listi
                            if (j == pl.Controls.Count - 1) {
                                // next wraps to the list's first record, closing the ring. In a
                                // one-panel tab, such as the fourth panel in the example above,
                                // next and prev both point to the record itself (3).
                                baPanelPointeri[4 * viseListiDaLiIme + 2] = startniPanel[i];

                                if (pl.Controls.Count > 1) {
                                    baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(viseListiDaLiIme - 1);
                                }
                                else {
                                    baPanelPointeri[4 * viseListiDaLiIme + 3] = startniPanel[i];
                                }
                            }

                            else {
                                if (j == 0) {
                                    baPanelPointeri[4 * viseListiDaLiIme + 2] = (byte)(viseListiDaLiIme + 1);
                                    if (i == tabControlTimeline.TabPages.Count - 1) {
                                        baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(pomocna - 1);
                                    }
                                    else {
                                        baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(startniPanel[i + 1] - 1);
                                    }
                                }
                                // Ovo je objekat u nizu vise od 2 a nije prvi
                                else {
                                    baPanelPointeri[4 * viseListiDaLiIme + 2] = (byte)(viseListiDaLiIme + 1);
                                    baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(viseListiDaLiIme - 1);
                                }
                            }
                            viseListiDaLiIme++;
                        }

                        // This pass gets no text offsets and a false final flag, and only the
                        // length is used to advance the offset. The last pass recompiles into the
                        // same buffer from offset 0.
                        byte[] bPanel = KompajlerPanela(dispobj, iKompajliranihPanela, 0, 0, false); // kompajler ovog panela
                        PoslednjiobjekatK = dispobj;
                        bPanel.CopyTo(bListCompiled, iKompajliranihPanela); // panel se smesta u memoriju
                        iKompajliranihPanela += bPanel.Length;
                    }
                }
            }

            // Total panel bytes; the text area starts right after the last panel, so 500 panel
            // bytes put the first string at offset 500.
            int tptPanelMemoryPos = iKompajliranihPanela;

            // Third pass: rebuilds the pointer records from scratch and compiles the panels with
            // the text area known.
            int pozicijaTekstualnoObjekat = 0;
            iKompajliranihPanela = 0;
            PoslednjiobjekatK = null;
            dispSizeSet = true;
            viseListiDaLiIme = 0;


            for (int i = 0; i < tabControlTimeline.TabPages.Count; i++) {

                FlowLayoutPanel pl = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];

                for (int j = 0; j < pl.Controls.Count; j++) {
                    DisplejObjekat displejobjekat = (DisplejObjekat)pl.Controls[j];

                    // Objekat prelaz je 4 bajta-2 bajta first panel adresa, 1 bajt next panel i 1 bajt prev panel
                    if (displejobjekat.TipElementa == "Prelaz") {
                        // Same record rules as the second pass. The stored addresses and the text
                        // start hold only if each panel compiles to the same length in both
                        // passes; a longer panel would run into the text area.
                        baPanelPointeri[4 * viseListiDaLiIme] = (byte)((iIntFlashAddr + iKompajliranihPanela) / 256);
                        baPanelPointeri[4 * viseListiDaLiIme + 1] = (byte)((iIntFlashAddr + iKompajliranihPanela) % 256);

                        if (j == pl.Controls.Count - 2) {
                            baPanelPointeri[4 * viseListiDaLiIme + 2] = startniPanel[i];

                            if ((pl.Controls.Count - 1) > 1) {
                                baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(viseListiDaLiIme - 1);
                            }
                            else {
                                baPanelPointeri[4 * viseListiDaLiIme + 3] = startniPanel[i];
                            }
                        }
                        else {
                            if (j == 0) {
                                baPanelPointeri[4 * viseListiDaLiIme + 2] = (byte)(viseListiDaLiIme + 1);
                                if (i == tabControlTimeline.TabPages.Count - 1) {
                                    baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(pomocna - 1);
                                }
                                else {
                                    baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(startniPanel[i + 1] - 1);
                                }
                            }
                            else {
                                baPanelPointeri[4 * viseListiDaLiIme + 2] = (byte)(viseListiDaLiIme + 1);
                                baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(viseListiDaLiIme - 1);
                            }
                        }
                        viseListiDaLiIme++;
                        PoslednjiobjekatK = displejobjekat;
                    }

                    else {
                        if (PoslednjiobjekatK != null) {
                            if (PoslednjiobjekatK.TipElementa != "Prelaz")
                                dispSizeSet = true;
                            else
                                dispSizeSet = false;
                        }
                        if (dispSizeSet) {

                            // Najpre je potrebno adresirati prvi panel u panel pointer tabeli na adresu iIntFlashAddr + iKompajliranihPanela
                            baPanelPointeri[4 * viseListiDaLiIme] = (byte)((iIntFlashAddr + iKompajliranihPanela) / 256);
                            baPanelPointeri[4 * viseListiDaLiIme + 1] = (byte)((iIntFlashAddr + iKompajliranihPanela) % 256);

                            // Ovo je poslednji objekat ove liste a nije jedini objekat u listi
                            if (j == pl.Controls.Count - 1) {
                                baPanelPointeri[4 * viseListiDaLiIme + 2] = startniPanel[i];

                                if (pl.Controls.Count > 1) {
                                    baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(viseListiDaLiIme - 1);
                                }
                                else {
                                    baPanelPointeri[4 * viseListiDaLiIme + 3] = startniPanel[i];
                                }
                            }
                            else {
                                if (j == 0) {
                                    baPanelPointeri[4 * viseListiDaLiIme + 2] = (byte)(viseListiDaLiIme + 1);
                                    if (i == tabControlTimeline.TabPages.Count - 1) {
                                        baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(pomocna - 1);
                                    }
                                    else {
                                        baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(startniPanel[i + 1] - 1);
                                    }
                                }
                                // Ovo je objekat u nizu vise od 2 a nije prvi
                                else {
                                    baPanelPointeri[4 * viseListiDaLiIme + 2] = (byte)(viseListiDaLiIme + 1);
                                    baPanelPointeri[4 * viseListiDaLiIme + 3] = (byte)(viseListiDaLiIme - 1);
                                }
                            }
                            viseListiDaLiIme++;
                        }

                        // Ako je displejobjekat tekst smesta se na stranu gde se kompajliraju tekstovi
                        if (displejobjekat.TipElementa == "Tekst") {
                            // Only plain text objects place strings in the text area; horizontal
                            // lines carry none.
                            if ((displejobjekat.TipTeksta == "Tekst") || (displejobjekat.TipTeksta == "Text")) {
                                for (int k = 0; k < displejobjekat.Textobjects.Count; k++) {
                                    if (displejobjekat.Textobjects[k].Tip != "HorizontalLine") {
                                        // Single throws unless exactly one font file carries the
                                        // object's FontIndex.
                                        DMVFile fl = fonts.Single(s => s.Index == displejobjekat.Textobjects[k].FontIndex);
                                        byte[] tekst = KonvertujTekstZaDisplej(displejobjekat.Textobjects[k].Text, fl.FontEncoding, displejobjekat.Textobjects[k].Tip);
                                        //proveravamo da li je tekst vec postavljen
                                        if (LokacijaTeksta(bListCompiled, tptPanelMemoryPos, pozicijaTekstualnoObjekat, tekst) == -1) {
                                            // LokacijaTeksta returning -1 causes the string to be
                                            // appended at the end of the text area; any other
                                            // result leaves it out, so identical strings are
                                            // stored once.
                                            tekst.CopyTo(bListCompiled, tptPanelMemoryPos + pozicijaTekstualnoObjekat);
                                            // The position advances by the source text length plus
                                            // one: "ABC" placed at 10 moves it to 14.
                                            pozicijaTekstualnoObjekat += displejobjekat.Textobjects[k].Text.Length + 1;
                                        }
                                    }
                                }
                            }
                        }

                        // This compile is the one kept in panel memory. It receives the text
                        // position as it stands after this object's strings were placed, together
                        // with the start of the text area.
                        byte[] objekat = KompajlerPanela(displejobjekat, iKompajliranihPanela,
                            pozicijaTekstualnoObjekat, tptPanelMemoryPos, true);

                        PoslednjiobjekatK = displejobjekat;
                        objekat.CopyTo(bListCompiled, iKompajliranihPanela);
                        iKompajliranihPanela += objekat.Length;

                    }
                }
            }

            // U ovu promenljivu se kopiraju panel memory sa pointerima / tekstovi i ostali stuff
            byte[] maticniRezultat = new byte[(tptPanelMemoryPos + pozicijaTekstualnoObjekat)];

            // Panel memory image: panels followed by text, so 500 panel bytes and 40 text bytes
            // give 540 bytes.
            for (int i = 0; i < (tptPanelMemoryPos + pozicijaTekstualnoObjekat); i++) {
                maticniRezultat[i] = bListCompiled[i];
            }

            // baPanelPointeri se kopira za slanje
            byte[] baPP = new byte[4 * pomocna];
            // Only the pomocna records in use are sent, 4 bytes each.
            for (int i = 0; i < 4 * pomocna; i++) {
                baPP[i] = baPanelPointeri[i];
            }

            // Compilation is finished, so the source-code writer is closed here.
            if (swSourceCode != null) {
                swSourceCode.Close();
                swSourceCode = null;
            }
           
            // Rows needed, rounded up: 540 bytes in 64-byte records give (540 + 63) / 64 = 9 rows,
            // and loading stops if the table has fewer.
            int iTableRows = (maticniRezultat.Length + tslPanelMemory - 1) / tslPanelMemory;
            DeviceTable tabPM = new DeviceTable(deviceParameters, TptPanelMemory);
            if (iTableRows > tabPM.RecordsNum) {
                MessageBox.Show("Insufficient panel memory.", "Load Failed",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // Handlers are removed before being added, so repeated loads do not attach them twice.
            dmvController.Error -= mtLoad_Error;
            dmvController.Finished -= mtLoad_Finished;
            dmvController.Error += new LORSATROController.ErrorOccurred(mtLoad_Error);
            dmvController.Finished += new LORSATROController.MediaToolFinished(mtLoad_Finished);

            // mtResponse is cleared before each send and polled after it.
            mtResponse = false;
            var changes = new List<KeyValuePair<int, int>>();
            var danges = new List<string>();
            // Each 4-byte record becomes two field writes in row i / 4. Field 0 gets the 16-bit
            // address rebuilt from bytes 0 and 1, and field 1 gets the next index; byte 3 is not
            // written to this table but stays in the returned bytes. Example: bytes 1, 44, 2, 0
            // give 300 and 2.
            for (int i = 0; i < baPP.Length; i += 4) {
                
                ushort iLocation = (ushort)((baPP[i] << 8) | baPP[i + 1]);
                // A reported error ends the load here with what has been collected, which is still
                // empty at this point.
                if (hasError) return alRezultat.ToArray();
                changes.Add(new KeyValuePair<int, int>(i / 4, 0));
                danges.Add(iLocation.ToString());
                if (hasError) return alRezultat.ToArray();
                changes.Add(new KeyValuePair<int, int>(i / 4, 1));
                danges.Add(baPP[i + 2].ToString());
            }
            // changes and danges are parallel arrays: the row and field at an index receive the
            // string at the same index, all in one request.
            dmvController.setTableFieldsDisconitguous(TptPanelPointers, changes.ToArray(), danges.ToArray());

            // Ova blokada znaci da se ceka odziv i na ovu komandu
            while (!mtResponse) { }
            // hasError is checked only after the response arrives, so a failure stops the load
            // before the list pointers are sent.
            if (hasError)
                return alRezultat.ToArray();



            // Dodavanje podataka za slanje - sadrzaj panel pointers tabele
            alRezultat.AddRange(baPP);

            mtResponse = false;
            changes.Clear();
            danges.Clear();
            // Slanje liste pointera u list pointers tabelu
            for (int i = 0; i < startniPanel.Length; i++) {
                changes.Add(new KeyValuePair<int, int>(i, 0));
                danges.Add(startniPanel[i].ToString());
            }
            dmvController.setTableFieldsDisconitguous(TptListPointers, changes.ToArray(), danges.ToArray());
            // Ova blokada znaci da se ceka odziv i na ovu komandu
            while (!mtResponse) { }

            // Dodavanje podataka za slanje - sadrzaj liste pointera
            alRezultat.AddRange(startniPanel);

            // Reset before the last table: the response flag and the change lists are cleared
            // again.
            mtResponse = false;
            changes.Clear();
            danges.Clear();

            // Each row is one field of semicolon-separated decimal byte values, padded with 0 past
            // the data. With a record size of 4 and bytes 1 to 6, the rows are "1;2;3;4" and
            // "5;6;0;0".
            for (int i = 0; i < iTableRows; i++) {
                String sRed = "";
                for (int j = 0; j < tslPanelMemory; j++) {
                    if ((i * tslPanelMemory + j) < maticniRezultat.Length) {
                        sRed += maticniRezultat[i * tslPanelMemory + j];
                    }
                    else {
                        sRed += "0";
                    }

                    // No separator follows the last value of a row.
                    if (j != tslPanelMemory - 1) {
                        sRed += ";";
                    }
                }

                if (hasError) return alRezultat.ToArray();
                changes.Add(new KeyValuePair<int, int>(i, 0));
                danges.Add(sRed);
                if (hasError) return alRezultat.ToArray();
            }
            dmvController.setTableFieldsDisconitguous(TptPanelMemory, changes.ToArray(), danges.ToArray());
            // Ova blokada znaci da se ceka odziv i na ovu komandu
            while (!mtResponse) { }

            // Dodavanje podataka za slanje - sadrzaj panel memory tabele
            alRezultat.AddRange(maticniRezultat);

            // Handlers are detached after the last table so they do not fire for unrelated
            // controller work.
            dmvController.Error -= mtLoad_Error;
            dmvController.Finished -= mtLoad_Finished;

            return alRezultat.ToArray();
        }

        /// <summary>
        /// Reports a sequencer error and still raises bTableFieldSet, so the flag signals failure
        /// as well as success.
        /// </summary>
        private void pttSetSeq_Error(string errorMessage) {
            MessageBox.Show("Sequencer not set correctly!");
            bTableFieldSet = true;
        }

        /// <summary>
        /// success is ignored; the handler only raises bSeqSemaphore.
        /// </summary>
        private void ptt_ParameterSet(bool success) {
            bSeqSemaphore = true;

        }

        /// <summary>
        /// Same as ptt_ParameterSet: completion is signalled whatever the outcome.
        /// </summary>
        private void ptt_SeqTableFieldSet(bool success) {
            bSeqSemaphore = true;
        }

        /// <summary>
        /// Reports a panel error and still raises bTableFieldSet, as pttSetSeq_Error does.
        /// </summary>
        private void pttSetPanel_Error(string errorMessage) {
            MessageBox.Show("The panel is not set correctly!");
            this.bTableFieldSet = true;
        }

        /// <summary>
        /// success is ignored; the handler only raises bTableFieldSet.
        /// </summary>
        private void ptt_TableFieldSet(bool success) {
            this.bTableFieldSet = true;
        }

        /// <summary>
        /// Turns one text object's content into display bytes. For "Text", the code-page number
        /// picks the encoding; for "Time", "Date" and "Temperature", the exact format string picks
        /// a fixed byte sequence. Any other type, or a format with no match, returns null.
        /// </summary>
        private byte[] KonvertujTekstZaDisplej(string tekst, int brojenkodinga, string tip) {

            byte[] data = null;
            if (tip == "Text") {
                // 1256: the text goes through Arabization.Arabize, then each UTF-16 character
                // keeps only its low byte. U+0041 encodes as 41 00 and yields 0x41, while a
                // character above U+00FF loses its high byte.
                if (brojenkodinga == 1256) {
                    String rez = Arabization.Arabize(tekst);
                    byte[] b2 = Encoding.Unicode.GetBytes(rez);
                    data = new byte[b2.Length / 2];
                    for (int i = 0; i < data.Length; i++) {
                        data[i] = b2[i * 2];
                    }
                }
                else {
                    // Numbers 1259 to 1262 map to ISO 8859 encodings; any other number goes to
                    // Encoding.GetEncoding as a code page, which throws for a number it does not
                    // support.
                    Encoding enc;
                    if (brojenkodinga == 1259)
                        enc = Encoding.GetEncoding("iso-8859-3");
                    else if (brojenkodinga == 1260)
                        enc = Encoding.GetEncoding("iso-8859-2");
                    else if (brojenkodinga == 1261)
                        enc = Encoding.GetEncoding("iso-8859-1");
                    else if (brojenkodinga == 1262)
                        enc = Encoding.GetEncoding("iso-8859-5");
                    else
                        enc = Encoding.GetEncoding(brojenkodinga);

                    data = enc.GetBytes(tekst);
                }
            }
            // Formats are compared exactly and case-sensitively, so "HH:mm" and "hh:mm AM" select
            // different sequences, and a format outside this set leaves data null.
            if (tip == "Time") {
                if (tekst == "HH:mm:ss") {
                    data = new byte[8];
                    data[0] = 0x01;
                    data[1] = 0x01;
                    data[2] = 0x3A;
                    data[3] = 0x01;
                    data[4] = 0x04;
                    data[5] = 0x3A;
                    data[6] = 0x01;
                    data[7] = 0x05;
                }

                if (tekst == "HH:mm") {
                    data = new byte[5];
                    data[0] = 0x01;
                    data[1] = 0x01;
                    data[2] = 0x3A;
                    data[3] = 0x01;
                    data[4] = 0x04;
                }

                if (tekst == "HH mm") {
                    data = new byte[5];
                    data[0] = 0x01;
                    data[1] = 0x01;
                    data[2] = 0x20;
                    data[3] = 0x01;
                    data[4] = 0x04;
                }

                if (tekst == "hh:mm AM") {
                    data = new byte[8];
                    data[0] = 0x01;
                    data[1] = 0x02;
                    data[2] = 0x3A;
                    data[3] = 0x01;
                    data[4] = 0x04;
                    data[5] = 0x20;
                    data[6] = 0x01;
                    data[7] = 0x03;
                }

                if (tekst == "hh mm AM") {
                    data = new byte[8];
                    data[0] = 0x01;
                    data[1] = 0x02;
                    data[2] = 0x20;
                    data[3] = 0x01;
                    data[4] = 0x04;
                    data[5] = 0x20;
                    data[6] = 0x01;
                    data[7] = 0x03;
                }

                if (tekst == "Nh") {
                    data = new byte[2];
                    data[0] = 0x01;
                    data[1] = 0x0E;
                }

                if (tekst == "Nm") {
                    data = new byte[2];
                    data[0] = 0x01;
                    data[1] = 0x0F;
                }

                if (tekst == "Ns") {
                    data = new byte[2];
                    data[0] = 0x01;
                    data[1] = 0x10;
                }
            }
            // Date formats follow the same rule: exact match only, with a fixed sequence per
            // format.
            if (tip == "Date") {
                if (tekst == "dd.mon") {
                    data = new byte[5];
                    data[0] = 0x01;
                    data[1] = 0x06;
                    data[2] = 0x2E;
                    data[3] = 0x01;
                    data[4] = 0x08;
                }

                if (tekst == "dd.MM.") {
                    data = new byte[6];
                    data[0] = 0x01;
                    data[1] = 0x06;
                    data[2] = 0x2E;
                    data[3] = 0x01;
                    data[4] = 0x07;
                    data[5] = 0x2E;
                }

                if (tekst == "dd.MM.yy") {
                    data = new byte[8];
                    data[0] = 0x01;
                    data[1] = 0x06;
                    data[2] = 0x2E;
                    data[3] = 0x01;
                    data[4] = 0x07;
                    data[5] = 0x2E;
                    data[6] = 0x01;
                    data[7] = 0x0A;
                }

                if (tekst == "dd.MM.yyyy") {
                    data = new byte[8];
                    data[0] = 0x01;
                    data[1] = 0x06;
                    data[2] = 0x2E;
                    data[3] = 0x01;
                    data[4] = 0x07;
                    data[5] = 0x2E;
                    data[6] = 0x01;
                    data[7] = 0x09;
                }

                if (tekst == "dd") {
                    data = new byte[2];
                    data[0] = 0x01;
                    data[1] = 0x06;
                }

                if (tekst == "MM") {
                    data = new byte[2];
                    data[0] = 0x01;
                    data[1] = 0x07;
                }

                if (tekst == "mon") {
                    data = new byte[2];
                    data[0] = 0x01;
                    data[1] = 0x08;
                }

                if (tekst == "yy") {
                    data = new byte[2];
                    data[0] = 0x01;
                    data[1] = 0x0A;
                }

                if (tekst == "yyyy") {
                    data = new byte[2];
                    data[0] = 0x01;
                    data[1] = 0x09;
                }

                if (tekst == "ND") {
                    data = new byte[2];
                    data[0] = 0x01;
                    data[1] = 0x0D;
                }

                if (tekst == "NM") {
                    data = new byte[2];
                    data[0] = 0x01;
                    data[1] = 0x0C;
                }
            }
            // Only the two temperature formats shown produce bytes.
            if (tip == "Temperature") {
                if (tekst == "nn°C") {
                    data = new byte[4];
                    data[0] = 0x01;
                    data[1] = 0x0B;
                    data[2] = 0xB0;
                    data[3] = 0x43;
                }

                if (tekst == "nn°F") {
                    data = new byte[4];
                    data[0] = 0x01;
                    data[1] = 0x0B;
                    data[2] = 0xB0;
                    data[3] = 0x46;
                }
            }

            // null when no branch matched.
            return data;
        }

    }
}
