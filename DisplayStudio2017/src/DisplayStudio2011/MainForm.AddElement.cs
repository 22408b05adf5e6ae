/*
 * Builds generated elements and adds them to the display timeline, and handles several editing
 * commands of the main form. DodajElement creates a DisplejObjekat tile for the chosen kind:
 * horizontal or vertical line patterns, time, date, temperature or rolling text, with the time
 * tile preceded by a wipe tile. It then configures a PropText form, which is never shown, with
 * segment geometry, pixel colour and the loaded fonts, runs its loading, SlikaTeksta and
 * RacunajTrajanje steps on the tile, and appends the tile to the selected timeline list.
 * DodajDolarKomande repeats the same PropText sequence for a batch of tiles. The rest covers
 * pasting, renaming timeline and sequencer tabs through an overlaid text box, inserting menu text
 * into the active-panel grid, building the memory map and opening the font editor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.TreeListView;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using ESOTester.Multimedia.AviRender;
using JockerSoft.Media;
using ESOTester.Multimedia;
using AviFile;
using System.Linq;

namespace DisplayStudio2011
{
    partial class MainForm : Form
    {
        /// <summary>
        /// tip picks the generated content: 1 horizontal lines, 2 vertical lines, 3 a "Time"
        /// object, 4 "Date", 5 "Temperature", 6 rolling text. Any other value gives a text tile
        /// with an empty Textobjects list. parnost (0, 1, 2) selects which rows or columns light,
        /// trajanje becomes Freeze, and ponavljanje is used only for tip 3, as Loop. At least one
        /// font must be loaded: without one an error box is shown and no text tile is added,
        /// although for tip 3 the wipe tile has already been placed by then.
        /// </summary>
        private void DodajElement(int tip, int parnost, int trajanje, int visina, int ponavljanje)
        {

            // Both tiles created here go into the first control of the currently selected timeline
            // page, cast to FlowLayoutPanel.
            FlowLayoutPanel flp = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];

            DisplejObjekat displejobjekat = new DisplejObjekat();
            if (tip == 3)
            {

                // Each tile takes the next counter value for a unique name, so for tip 3 with
                // iBrojac at 7 the wipe becomes Objekat8 and the time tile Objekat9.
                iBrojac++;
                // napuni
                displejobjekat = new DisplejObjekat();
                displejobjekat.Name = "Objekat" + iBrojac.ToString();
                displejobjekat.AllowDrop = true;
                // The same click, double-click and move handlers are attached to the tile and to
                // each of its child controls, so they fire wherever the pointer lands on the tile;
                // drag-enter and drop are attached to the tile only.
                displejobjekat.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displejobjekat.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displejobjekat.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displejobjekat.form1 = this;
                displejobjekat.Slika.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displejobjekat.Ime.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displejobjekat.Trajanje.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displejobjekat.panelPodloga.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displejobjekat.Slika.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displejobjekat.Ime.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displejobjekat.Trajanje.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displejobjekat.panelPodloga.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displejobjekat.Slika.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displejobjekat.Ime.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displejobjekat.Trajanje.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displejobjekat.panelPodloga.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                // The label uses the second embedded wipe name when the list has at least two
                // entries, the same index 1 stored in IndeksUgradjenogPrelaza below; otherwise it
                // is sEmbeddedWipe with " 2" appended.
                if (sEmbeddedWipeName.Length >= 2)
                {
                    displejobjekat.Ime.Text = sEmbeddedWipeName[1];
                }
                else
                {
                    displejobjekat.Ime.Text = sEmbeddedWipe + " 2";
                }
                displejobjekat.DragEnter += new DragEventHandler(displejobjekat_DragEnter);
                displejobjekat.DragDrop += new DragEventHandler(displejobjekat_DragDrop);
                displejobjekat.TipElementa = "Prelaz";
                displejobjekat.ContextMenuStrip = cmsDO;

                // podesi object FrameTime na vreme animacije prelaza.
                if (displejobjekat.TipElementa == "Prelaz")
                {
                    // podesi object nema medija
                    displejobjekat.MediaFile = "";
                    // A wipe carries no media file, so its media index is -1.
                    displejobjekat.IndeksMedija = -1;
                    displejobjekat.IndeksUgradjenogPrelaza = 1;

                    // FrameRate is set to 0 first, so TrajanjeAnimPrelaza receives that value; its
                    // result is shown with an " s" suffix.
                    displejobjekat.FrameRate = 0;
                    displejobjekat.Trajanje.Text = TrajanjeAnimPrelaza(0, 0, displejobjekat.FrameRate, 0) + " s";

                    // podesi object sliku
                    displejobjekat.Slika.BackgroundImage = this.ilSlike.Images[5];

                    // napuni listu na vremenskoj liniji
                    displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[3];
                    // Added before the text tile, so in the flow panel the wipe sits directly
                    // ahead of the time element created next.
                    flp.Controls.Add(displejobjekat);
                    UbaciLabeluNaVremenskuLiniju(displejobjekat);
                }
            }
            // inkrement broja tekst objekata


            iBrojac++;
            // napuni
            displejobjekat = new DisplejObjekat();
            displejobjekat.Name = "Objekat" + iBrojac.ToString();
            displejobjekat.AllowDrop = true;
            displejobjekat.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            displejobjekat.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            displejobjekat.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            displejobjekat.form1 = this;
            displejobjekat.Slika.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            displejobjekat.Ime.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            displejobjekat.Trajanje.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            displejobjekat.panelPodloga.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            displejobjekat.Slika.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            displejobjekat.Ime.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            displejobjekat.Trajanje.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            displejobjekat.panelPodloga.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            displejobjekat.Slika.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            displejobjekat.Ime.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            displejobjekat.Trajanje.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            displejobjekat.panelPodloga.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            displejobjekat.Ime.Text = sTextName;
            displejobjekat.DragEnter += new DragEventHandler(displejobjekat_DragEnter);
            displejobjekat.DragDrop += new DragEventHandler(displejobjekat_DragDrop);
            displejobjekat.TipElementa = "Tekst";
            displejobjekat.ContextMenuStrip = cmsDO;


            // -1 means no background image. Only the vertical-line branch replaces it with a real
            // index, and the value is later handed to PropText as indeksPozadine.
            displejobjekat.IndeksMedija = -1;
            // Freeze takes the trajanje argument unchanged.
            displejobjekat.Freeze = trajanje;
            displejobjekat.TipTeksta = "Tekst";

            // ako ima dodat je fontova
            if (flpFonts.Controls.Count > 0)
            {
                if (displejobjekat.TipTeksta == "Tekst")
                {
                    // New text tiles default to the first loaded font. Index 0 of fajloviFontovi
                    // and iFontEncodings is read, so both need at least one entry whenever
                    // flpFonts has a control.
                    displejobjekat.FontIndex = 0;
                    displejobjekat.FontFile = fajloviFontovi[0].Name;
                    displejobjekat.FontEncoding = iFontEncodings[0];
                    displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[4];
                }
                // napravi textobjects listu
                displejobjekat.Textobjects = new List<DisplejObjekat.TextObject>();

                // parnost 0 - parna, 1 - neparna, 2 - obe
                if (tip == 1)
                {
                    // Horisontalne linije
                    for (int i = 0; i < iVisinaDispleja; i++)
                    {
                        // parna ili neparna horisontalna linija
                        if ((parnost == 0 | parnost == 1) & i % 2 == 0)
                        {

                            // For parnost 0 or 1, only even i produce a line: parnost 0 places it
                            // at row i, and parnost 1 at row i + 1 when that row is still inside
                            // the display. On a display 40 rows high this gives rows 0, 2 … 38 or
                            // rows 1, 3 … 39, twenty lines each. With 5 rows, parnost 1 yields
                            // only rows 1 and 3, because i = 4 would give row 5.
                            DisplejObjekat.TextObject to = new DisplejObjekat.TextObject();
                            // Each line gets full intensity 255 and the current BojaPiksela as R,
                            // G, B in BojaObjekta slots 0, 1 and 2.
                            to.Intenzitet = 255;
                            to.BojaObjekta[0] = BojaPiksela.R;
                            to.BojaObjekta[1] = BojaPiksela.G;
                            to.BojaObjekta[2] = BojaPiksela.B;
                            to.Tip = "HorizontalLine";

                            // ovo je parna
                            if (parnost == 0)
                            {
                                // ispod visine displeja
                                if (i < iVisinaDispleja)
                                {
                                    to.Ypoz = i;
                                    displejobjekat.Textobjects.Add(to);
                                }
                            }
                            else if (i + 1 < iVisinaDispleja)
                            {
                                to.Ypoz = i + 1;
                                displejobjekat.Textobjects.Add(to);
                            }
                        }

                        // parnost 2 adds a line for every row, 40 on a 40-row display; a parnost
                        // outside 0–2 adds no line at all.
                        if (parnost == 2)
                        {
                            DisplejObjekat.TextObject to = new DisplejObjekat.TextObject();
                            to.Intenzitet = 255;
                            to.BojaObjekta[0] = BojaPiksela.R;
                            to.BojaObjekta[1] = BojaPiksela.G;
                            to.BojaObjekta[2] = BojaPiksela.B;
                            to.Tip = "HorizontalLine";
                            to.Ypoz = i;
                            displejobjekat.Textobjects.Add(to);

                        }
                    }
                }
                else if (tip == 2)
                {
                    // Vertikalne linije
                    Bitmap b = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
                    // Vertical lines are drawn as an image rather than as text objects. A blank
                    // 24-bit bitmap of the display size is encoded as BMP in memory so that its
                    // pixel bytes can be edited directly.
                    System.IO.MemoryStream ms = new System.IO.MemoryStream();
                    b.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                    byte[] buffer = ms.ToArray();
                    // The first 54 bytes are taken as the BMP file header (14 bytes) plus the info
                    // header (40 bytes); only the pixel data after them is copied out.
                    byte[] pix = new byte[buffer.Length - 54];

                    for (int j = 0; j < buffer.Length - 54; j++)
                    {
                        pix[j] = buffer[54 + j];
                    }

                    int _brick_srcRow = 0;
                    int _brick_correctedEndRow = iVisinaDispleja;
                    int _brick_srcCol = 0;
                    int _brick_correctedEndCol = iSirinaDispleja;
                    // redovi u BMP fajlu su poravnati na 4 bajta
                    int _brick_stride = (iSirinaDispleja * 3 + 3) / 4 * 4;

                    // Rows are padded to a multiple of 4 bytes: width 128 gives 128 × 3 = 384,
                    // which is already aligned, while width 5 gives 15, rounded up to 16. BMP
                    // stores rows bottom-up, so display row 0 of a 40-row image lands at offset 39
                    // × stride. Each pixel is three bytes in blue, green, red order.
                    for (int row = _brick_srcRow; row < _brick_correctedEndRow; row++)
                    {
                        for (int col = _brick_srcCol; col < _brick_correctedEndCol; col++)
                        {
                            // parnost 0 lights the even columns 0, 2, 4 …, parnost 1 the odd
                            // columns 1, 3, 5 …, and parnost 2 all columns. Every lit byte is set
                            // to 255, so vertical lines are white whatever BojaPiksela holds.
                            if (parnost == 0)
                            {
                                if (col % 2 == 0)
                                {
                                    int index = ((_brick_correctedEndRow - 1 - row + _brick_srcRow) * _brick_stride) + (col * 3);
                                    pix[index + 2] = 255;
                                    pix[index + 1] = 255;
                                    pix[index + 0] = 255;
                                }
                            }
                            else if (parnost == 2 || col % 2 != 0)
                            {
                                int index = ((_brick_correctedEndRow - 1 - row + _brick_srcRow) * _brick_stride) + (col * 3);
                                pix[index + 2] = 255;
                                pix[index + 1] = 255;
                                pix[index + 0] = 255;
                            }
                        }
                    }


                    // The edited pixels are written back at the same offsets, leaving the 54
                    // header bytes intact, and the buffer is decoded again as a Bitmap.
                    pix.CopyTo(buffer, 54);

                    Stream stream = new MemoryStream(buffer);
                    Image img = new Bitmap(stream);
                    // mora da se upise privremeni fajl

                    if (parnost == 1)
                    {
                        // The file names count columns from one: parnost 1 lights the second,
                        // fourth … columns and is stored as Even, while parnost 0 lights the
                        // first, third … and is stored as Odd. The image goes to a temporary file
                        // in sPutanja because UcitajElement is given a path; the file is deleted
                        // once loading is done.
                        img.Save(sPutanja + "\\Even.bmp", ImageFormat.Bmp);
                        UcitajElement(sPutanja + "\\Even.bmp", "NodeImages");
                        File.Delete(sPutanja + "\\Even.bmp");
                        // fajloviSlike is read after UcitajElement has run, and its last index
                        // becomes the tile's media index. With 8 entries the index is 7 and
                        // MediaFile ends in Images\007Even.bmp, the number padded to three digits.
                        displejobjekat.IndeksMedija = fajloviSlike.Length - 1;
                        displejobjekat.MediaFile = sPutanja + "\\Images\\" + (fajloviSlike.Length - 1).ToString().PadLeft(3, '0') + "Even.bmp";
                    }
                    else if (parnost == 0)
                    {
                        img.Save(sPutanja + "\\Odd.bmp", ImageFormat.Bmp);
                        UcitajElement(sPutanja + "\\Odd.bmp", "NodeImages");
                        File.Delete(sPutanja + "\\Odd.bmp");
                        displejobjekat.IndeksMedija = fajloviSlike.Length - 1;
                        displejobjekat.MediaFile = sPutanja + "\\Images\\" + (fajloviSlike.Length - 1).ToString().PadLeft(3, '0') + "Odd.bmp";
                    }
                    else if (parnost == 2)
                    {
                        img.Save(sPutanja + "\\Both.bmp", ImageFormat.Bmp);
                        UcitajElement(sPutanja + "\\Both.bmp", "NodeImages");
                        File.Delete(sPutanja + "\\Both.bmp");
                        displejobjekat.IndeksMedija = fajloviSlike.Length - 1;
                        displejobjekat.MediaFile = sPutanja + "\\Images\\" + (fajloviSlike.Length - 1).ToString().PadLeft(3, '0') + "Both.bmp";
                    }
                    // Runs for any parnost, including a value for which no image was created.
                    UcitajBiblioteku();
                }
                else if (tip == 3)
                {
                    // Vreme
                    DisplejObjekat.TextObject to = new DisplejObjekat.TextObject();
                    to.Intenzitet = 255;
                    to.BojaObjekta[0] = BojaPiksela.R;
                    to.BojaObjekta[1] = BojaPiksela.G;
                    to.BojaObjekta[2] = BojaPiksela.B;
                    to.Tip = "Time";
                    // The "HH:mm:ss" text starts at 0,0 and is centred later by CentrirajObjekat,
                    // as the date and temperature objects are.
                    to.Text = "HH:mm:ss";
                    to.Ypoz = 0;
                    to.Xpoz = 0;
                    // Only the time element sets Loop, from ponavljanje, and LoopAfterWipe. This
                    // is also the only tip that placed a wipe tile ahead of its text tile.
                    displejobjekat.Loop = ponavljanje;
                    displejobjekat.LoopAfterWipe = true;
                    displejobjekat.Textobjects.Add(to);
                }
                else if (tip == 4)
                {
                    // Datum
                    DisplejObjekat.TextObject to = new DisplejObjekat.TextObject();
                    to.Intenzitet = 255;
                    to.BojaObjekta[0] = BojaPiksela.R;
                    to.BojaObjekta[1] = BojaPiksela.G;
                    to.BojaObjekta[2] = BojaPiksela.B;
                    to.Tip = "Date";
                    to.Text = "dd.mon";
                    to.Ypoz = 0;
                    to.Xpoz = 0;
                    displejobjekat.Textobjects.Add(to);
                }
                else if (tip == 5)
                {
                    DisplejObjekat.TextObject to = new DisplejObjekat.TextObject();
                    to.Intenzitet = 255;
                    to.BojaObjekta[0] = BojaPiksela.R;
                    to.BojaObjekta[1] = BojaPiksela.G;
                    to.BojaObjekta[2] = BojaPiksela.B;
                    to.Tip = "Temperature";
                    to.Text = "nn°C";
                    to.Ypoz = 0;
                    to.Xpoz = 0;
                    displejobjekat.Textobjects.Add(to);
                }
                else if (tip == 6)
                {
                    // Karaktersko ili pixel rolovanje
                    displejobjekat.RollingText = true;
                    // The tile's RollingSpeed is 8 while its single text object's own RollingSpeed
                    // is 0, with RollingType 0. Xpoz is left at the TextObject default and no
                    // centring is applied.
                    displejobjekat.RollingType = 0;
                    displejobjekat.RollingSpeed = 8;

                    DisplejObjekat.TextObject to = new DisplejObjekat.TextObject();
                    to.Intenzitet = 255;
                    to.BojaObjekta[0] = BojaPiksela.R;
                    to.BojaObjekta[1] = BojaPiksela.G;
                    to.BojaObjekta[2] = BojaPiksela.B;
                    to.Tip = "Text";
                    to.RollingText = true;
                    to.RollingSpeed = 0;
                    to.Ypoz = 0;
                    to.Text = "Text";
                    displejobjekat.Textobjects.Add(to);
                }

                // The form is only configured and used here, never shown. Segment sizes, cross
                // mode and spacing ratio are set first, and the background colours only in cross
                // mode. PripremiPrikazDispleja runs before the pixel colour is assigned and
                // converted with BojaPikselauBajtNiz.
                PropText formtext = new PropText();

                // dimenzije segmenta
                formtext.iSirinaSegmenta = iSirinaSegmenta;
                formtext.iVisinaSegmenta = iVisinaSegmenta;
                formtext.bOblikKrsta = bKrst;
                formtext.bSegmentacijaDispleja = bSegmentacijaDispleja;
                formtext.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                if (bKrst)
                {
                    formtext.RbojaPozadine = RbojaPozadine;
                    formtext.GbojaPozadine = GbojaPozadine;
                    formtext.BbojaPozadine = BbojaPozadine;
                }
                formtext.PripremiPrikazDispleja();

                // neophodno nakon podesavanja
                formtext.BojaPiksela = BojaPiksela;
                formtext.BojaPikselauBajtNiz();

                // dodeli da pokazuje na ovu formu
                formtext.mainform = this;

                // ucitaj fontove u combo combo

                formtext.cmbFont.Items.Clear();
                formtext.sFontovi.Clear();
                formtext.bFontovi.Clear();
                formtext.iFontEncodings.Clear();

                // The four font collections are cleared and refilled in flpFonts order, so index i
                // in cmbFont, sFontovi, bFontovi and iFontEncodings refers to the same font, and
                // FontIndex 0 set above selects the first one. UcitajFontuBajtNiz is called once
                // per font.
                for (int i = 0; i < flpFonts.Controls.Count; i++)
                {
                    DisplejObjekat dojFontovi = (DisplejObjekat)flpFonts.Controls[i];
                    formtext.cmbFont.Items.Add(dojFontovi.Ime.Text);
                    formtext.sFontovi.Add(dojFontovi.FontFile);
                    formtext.bFontovi.Add(formtext.UcitajFontuBajtNiz(dojFontovi.FontFile));
                    formtext.iFontEncodings.Add(dojFontovi.FontEncoding);
                }


                // podesi formu
                formtext.TrenutniDO = displejobjekat;

                // TrenutniDO has to be set before this point, because its IndeksMedija (-1 unless
                // vertical lines were made) becomes indeksPozadine before UcitajPozadinu and
                // UcitajObjekte run.
                formtext.indeksPozadine = formtext.TrenutniDO.IndeksMedija;
                formtext.UcitajPozadinu();
                formtext.UcitajObjekte();
                // Time, date and temperature objects are centred after the objects are loaded;
                // lines and rolling text keep their own positions.
                if (tip == 3)
                {
                    formtext.CentrirajObjekat();
                }
                if (tip == 4)
                {
                    formtext.CentrirajObjekat();
                }
                if (tip == 5)
                {
                    formtext.CentrirajObjekat();
                }

                // SlikaTeksta and RacunajTrajanje run on the fully configured tile before it is
                // added to the list and given its timeline label.
                formtext.SlikaTeksta();
                formtext.RacunajTrajanje();
                flp.Controls.Add(displejobjekat);
                UbaciLabeluNaVremenskuLiniju(displejobjekat);
            }
            else
            {
                // A new form that is never shown, with TopMost set, is passed as the owner so that
                // the error box appears in front of other windows.
                Form box = new System.Windows.Forms.Form();
                box.TopMost = true;
                MessageBox.Show(box, sAddFont,
                    sError,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
            }

        }


        /// <summary>
        /// paste ctrl-v
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // The paste goes to the timeline list when the Timeline tab is active. It goes to the
            // sequencer list only in sequencer mode with the Sequencer tab active. On any other
            // tab flp stays null and nothing is pasted.
            FlowLayoutPanel flp = null;

            if (tabProject.SelectedTab == tabTimeLine)
            {
                flp = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
            }
            else if (bSekvencerMod && tabProject.SelectedTab == tabSequencer)
            {    // ako se tabproject je tab Sekvencer
                flp = (FlowLayoutPanel)tabControlSekvencer.TabPages[tabControlSekvencer.SelectedIndex].Controls[0];
            }


            if (flp != null)
            {
                // Passing the current control count appends the pasted tiles after the last one;
                // with 5 tiles the index is 5.
                int index = flp.Controls.Count;
                UradiPasteDisplejObjekata(index);
            }
        }




        #region Rename second config tab  and lists

        private void tabControlTimeline_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            PrikazitbxTabCaptionPlaceHolder();
        }

        private void tabControlSekvencer_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            PrikazitbxTabCaptionPlaceHolderSekvencer();
        }


        /// <summary>
        /// The text box is laid over the selected tab header. GetTabRect is relative to the tab
        /// control, so the control's Location is added, with a 2-pixel inset. With the control at
        /// (10, 50) and a tab rectangle at (80, 2) of 70 × 18, the box goes to (92, 54) with size
        /// 68 × 20. The positions line up when the box and the tab control share the same parent.
        /// </summary>
        private void PrikazitbxTabCaptionPlaceHolder()
        {

            Rectangle r = tabControlTimeline.GetTabRect(tabControlTimeline.SelectedIndex);


            tbxTabCaptionPlaceHolder.Location = new Point(tabControlTimeline.Location.X + r.X + 2, tabControlTimeline.Location.Y + r.Y + 2);
            tbxTabCaptionPlaceHolder.Size = new Size(r.Size.Width - 2, r.Height + 2);
            tbxTabCaptionPlaceHolder.Text = tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Text;
            // Focus is taken so that leaving the box later raises Leave, which commits the text;
            // SelectAll lets typing replace the old caption.
            tbxTabCaptionPlaceHolder.Show();
            tbxTabCaptionPlaceHolder.BringToFront();
            tbxTabCaptionPlaceHolder.Focus();
            tbxTabCaptionPlaceHolder.SelectAll();
        }

        /// <summary>
        /// Same placement as for the timeline, over the selected sequencer tab header.
        /// </summary>
        private void PrikazitbxTabCaptionPlaceHolderSekvencer()
        {

            Rectangle r = tabControlSekvencer.GetTabRect(tabControlSekvencer.SelectedIndex);

            tbxTabCaptionPlaceHolderSekvencer.Location = new Point(tabControlSekvencer.Location.X + r.X + 2, tabControlSekvencer.Location.Y + r.Y + 2);
            tbxTabCaptionPlaceHolderSekvencer.Size = new Size(r.Size.Width - 2, r.Height + 2);
            tbxTabCaptionPlaceHolderSekvencer.Text = tabControlSekvencer.TabPages[tabControlSekvencer.SelectedIndex].Text;

            tbxTabCaptionPlaceHolderSekvencer.Show();
            tbxTabCaptionPlaceHolderSekvencer.BringToFront();
            tbxTabCaptionPlaceHolderSekvencer.Focus();
            tbxTabCaptionPlaceHolderSekvencer.SelectAll();
        }

        /// <summary>
        /// Leaving the box by any route, such as a click elsewhere, also writes its text to the
        /// tab, so there is no separate cancel. The guard skips the write when no tab is selected.
        /// </summary>
        private void tbxTabCaptionPlaceHolder_Leave(object sender, EventArgs e)
        {
            if (tabControlTimeline.SelectedIndex >= 0)
            {
                tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Text = tbxTabCaptionPlaceHolder.Text;
                tbxTabCaptionPlaceHolder.Hide();
            }
        }

        /// <summary>
        /// Return is detected through IsKeyPressed rather than through e.KeyChar; other keys only
        /// edit the box.
        /// </summary>
        private void tbxTabCaptionPlaceHolder_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((tabControlTimeline.SelectedIndex >= 0) && (IsKeyPressed(Keys.Return)))
            {
                tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Text = tbxTabCaptionPlaceHolder.Text;
                tbxTabCaptionPlaceHolder.Hide();
            }
        }

        /// <summary>
        /// Sequencer counterparts of the two handlers above; they write to the selected sequencer
        /// tab.
        /// </summary>
        private void tbxTabCaptionPlaceHolderSekvencer_Leave(object sender, EventArgs e)
        {
            if (tabControlSekvencer.SelectedIndex >= 0)
            {
                tabControlSekvencer.TabPages[tabControlSekvencer.SelectedIndex].Text = tbxTabCaptionPlaceHolderSekvencer.Text;
                tbxTabCaptionPlaceHolderSekvencer.Hide();
            }
        }

        private void tbxTabCaptionPlaceHolderSekvencer_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((tabControlSekvencer.SelectedIndex >= 0) && (IsKeyPressed(Keys.Return)))
            {
                tabControlSekvencer.TabPages[tabControlSekvencer.SelectedIndex].Text = tbxTabCaptionPlaceHolderSekvencer.Text;
                tbxTabCaptionPlaceHolderSekvencer.Hide();
            }
        }

        /// <summary>
        /// Each call adds another subscription to these events, so it should be run once per form.
        /// The box starts hidden and borderless with the tab font, so it blends with the caption it
        /// covers.
        /// </summary>
        private void PodesiTabTextBox()
        {
            tbxTabCaptionPlaceHolder.BorderStyle = BorderStyle.None;
            tbxTabCaptionPlaceHolder.Font = tabControlTimeline.Font;
            tbxTabCaptionPlaceHolder.Visible = false;
            tbxTabCaptionPlaceHolder.Leave += new System.EventHandler(this.tbxTabCaptionPlaceHolder_Leave);
            tbxTabCaptionPlaceHolder.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxTabCaptionPlaceHolder_KeyPress);
            tabControlTimeline.MouseDoubleClick += new MouseEventHandler(tabControlTimeline_MouseDoubleClick);
        }

        public void PodesiTabTextBoxSekvencer()
        {
            tbxTabCaptionPlaceHolderSekvencer.BorderStyle = BorderStyle.None;
            tbxTabCaptionPlaceHolderSekvencer.Font = tabControlSekvencer.Font;
            tbxTabCaptionPlaceHolderSekvencer.Visible = false;
            tbxTabCaptionPlaceHolderSekvencer.Leave += new System.EventHandler(this.tbxTabCaptionPlaceHolderSekvencer_Leave);
            tbxTabCaptionPlaceHolderSekvencer.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxTabCaptionPlaceHolderSekvencer_KeyPress);
            tabControlSekvencer.MouseDoubleClick += new MouseEventHandler(tabControlSekvencer_MouseDoubleClick);
        }
        #endregion

        /// <summary>
        /// Appends the clicked menu item's text to the current cell of the active-panel grid, but
        /// only when rows exist and the cell is past column index 10. Existing text is kept with no
        /// separator, so "AB" plus item text "C" gives "ABC". Cell 0 of row 0 is selected before
        /// the edit, and c is selected again afterwards.
        /// </summary>
        private void TimeDateTemperatureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem t = (ToolStripMenuItem)sender;
            DataGridViewCell c = aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell;
            if (c != null)
            {
                if ((aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0) && (c.ColumnIndex > 10))
                {
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[0].Cells[0].Selected = true;
                    if (c.Value != null)
                    {
                        c.Value = c.Value.ToString() + t.Text;
                    }
                    else
                    {
                        c.Value = t.Text;
                    }
                    c.Selected = true;
                }
            }

        }

        /// <summary>
        /// Index 0 of tabProject is the timeline and index 2 the sequencer, the latter only in
        /// sequencer mode; on other tabs nothing happens.
        /// </summary>
        private void renameListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tabProject.SelectedIndex == 0)
            {
                PrikazitbxTabCaptionPlaceHolder();
            }
            else if (bSekvencerMod && tabProject.SelectedIndex == 2)
            {
                PrikazitbxTabCaptionPlaceHolderSekvencer();
            }
        }


        /// <summary>
        /// The main loop stays stopped for the whole run and restarts only after the modal map
        /// window closes. When bSourceCode is set, SourceCode.txt beside the executable is created
        /// or overwritten and stays open through LoadDisplay, then is closed and released. The tree
        /// and every group are cleared first so that a repeated run starts empty. bMemoryMap is set
        /// before LoadDisplay and is not cleared in this method.
        /// </summary>
        private void PokreniMemorijskuMapu()
        {
            UgasiMainLoop();
            if (bSourceCode)
            {
                swSourceCode = new System.IO.StreamWriter(System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\" + "SourceCode.txt");
            }
            bMemoryMap = true;
            memorymap = new MemoryMap();
            memorymap.mainform = this;
            memorymap.tlvMemorijskaMapa.Sorting = SortOrder.None;
            memorymap.tlvMemorijskaMapa.Items.Clear();
            grupaProject.Items.Clear();
            grupaExternalMemory.Items.Clear();
            grupaExternalMedia.Items.Clear();
            grupaExternalMediaAnimations.Items.Clear();
            grupaExternalMediaWipes.Items.Clear();
            grupaExternalMediaImages.Items.Clear();
            grupaExternalFonts.Items.Clear();
            grupaInternalMemory.Items.Clear();
            grupaInternalLists.Items.Clear();
            grupaInternalFonts.Items.Clear();
            grupaInternalSequencerLists.Items.Clear();

            // show the progressbar
            UkljuciProgres();
            LoadDisplay();
            UgasiProgres();
            if (bSourceCode)
            {
                swSourceCode.Close();
                swSourceCode = null;
            }
            memorymap.tlvMemorijskaMapa.ExpandAll();
            memorymap.TopMost = true;
            memorymap.ShowDialog();
            UkljuciMainLoop();

        }


        /// <summary>
        /// In active-panel mode with rows present, the current cell is selected again before the
        /// map is built.
        /// </summary>
        private void tsMemoryMap_Click(object sender, EventArgs e)
        {
            if (modrada == ModRada.AktivniPaneli && aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0)
            {
                aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell.Selected = true;
            }
            PokreniMemorijskuMapu();
        }


        /// <summary>
        /// Adds iNumber / iStep tiles by integer division, so iNumber 10 with iStep 3 gives 3
        /// tiles, and iStep 0 throws DivideByZeroException. Each pass repeats the wiring and
        /// PropText sequence of DodajElement for a fresh tile. Every tile goes to the timeline page
        /// at iBrojacListi rather than to the selected one.
        /// </summary>
        public void DodajDolarKomande(string sKomanda, int iStart, int iNumber, int iStep, int iFormat)
        {
            int iBroj = iNumber / iStep;
            for (int i = 0; i < iBroj; i++)
            {
                DisplejObjekat displejobjekat = new DisplejObjekat();

                bNovi = false;
                iBrojac++;
                // napuni
                displejobjekat.Name = "Objekat" + iBrojac.ToString();
                displejobjekat.AllowDrop = true;
                displejobjekat.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displejobjekat.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displejobjekat.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displejobjekat.form1 = this;
                displejobjekat.Slika.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displejobjekat.Ime.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displejobjekat.Trajanje.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displejobjekat.panelPodloga.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displejobjekat.Slika.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displejobjekat.Ime.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displejobjekat.Trajanje.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displejobjekat.panelPodloga.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displejobjekat.Slika.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displejobjekat.Ime.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displejobjekat.Trajanje.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displejobjekat.panelPodloga.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displejobjekat.ContextMenuStrip = cmsDO;
                displejobjekat.DragEnter += new DragEventHandler(displejobjekat_DragEnter);
                displejobjekat.DragDrop += new DragEventHandler(displejobjekat_DragDrop);
                if (displejobjekat.TipTeksta == "Tekst")
                {
                    displejobjekat.Ime.Text = "Text";
                }

                PropText formtext = new PropText();

                // dimenzije segmenta
                formtext.iSirinaSegmenta = iSirinaSegmenta;
                formtext.iVisinaSegmenta = iVisinaSegmenta;
                formtext.bOblikKrsta = bKrst;
                formtext.bSegmentacijaDispleja = bSegmentacijaDispleja;
                formtext.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                if (bKrst)
                {
                    formtext.RbojaPozadine = RbojaPozadine;
                    formtext.GbojaPozadine = GbojaPozadine;
                    formtext.BbojaPozadine = BbojaPozadine;
                }
                formtext.PripremiPrikazDispleja();

                // neophodno nakon podesavanja
                formtext.BojaPiksela = BojaPiksela;
                formtext.BojaPikselauBajtNiz();

                // The thumbnail starts as a blank display-sized bitmap, or as a clone of the
                // tile's media image when IndeksMedija is 0 or more, so the image stored in
                // ListaSlika is left unchanged.
                Bitmap _slikaTeksta = new Bitmap(iSirinaDispleja, iVisinaDispleja);
                if (displejobjekat.IndeksMedija >= 0)
                {
                    _slikaTeksta = (Bitmap)(((Bitmap)ListaSlika[displejobjekat.IndeksMedija]).Clone());
                }

                displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[4];
                if (iSirinaDispleja > iSirinaDisplejObjekta)
                {
                    // Wider displays shrink the thumbnail by 1 / (iNum + 1): a 128 × 40 display
                    // with iSirinaDisplejObjekta 60 gives iNum 2, so the thumbnail is 42 × 13.
                    // Each side is held to at least 1 pixel. Nearest-neighbour sampling keeps
                    // pixel edges hard instead of blending them.
                    int iNum = iSirinaDispleja / iSirinaDisplejObjekta;
                    int kolona = (iSirinaDispleja / (iNum + 1));
                    int visina = (iVisinaDispleja / (iNum + 1));
                    if (kolona == 0)
                    {
                        kolona = 1;
                    }
                    if (visina == 0)
                    {
                        visina = 1;
                    }
                    Bitmap img1 = new Bitmap(kolona, visina);
                    Graphics _Draw = Graphics.FromImage(img1);
                    Rectangle source = new Rectangle(0, 0, _slikaTeksta.Width, _slikaTeksta.Height);
                    Rectangle destination = new Rectangle(0, 0, img1.Width, img1.Height);

                    _Draw.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

                    _Draw.DrawImage(_slikaTeksta, destination, source, GraphicsUnit.Pixel);
                    _slikaTeksta = img1;
                    displejobjekat.Slika.Width = kolona;
                    displejobjekat.Slika.Height = visina;

                }
                displejobjekat.Slika.BackgroundImage = _slikaTeksta;

                // dodeli da pokazuje na ovu formu
                formtext.mainform = this;

                // ucitaj fontove u combo combo

                formtext.cmbFont.Items.Clear();
                formtext.sFontovi.Clear();
                formtext.bFontovi.Clear();
                formtext.iFontEncodings.Clear();

                for (int j = 0; j < flpFonts.Controls.Count; j++)
                {
                    DisplejObjekat dojFontovi = (DisplejObjekat)flpFonts.Controls[j];
                    formtext.cmbFont.Items.Add(dojFontovi.Ime.Text);
                    formtext.sFontovi.Add(dojFontovi.FontFile);
                    formtext.bFontovi.Add(formtext.UcitajFontuBajtNiz(dojFontovi.FontFile));
                    formtext.iFontEncodings.Add(dojFontovi.FontEncoding);
                }


                // podesi formu
                formtext.TrenutniDO = displejobjekat;

                formtext.indeksPozadine = formtext.TrenutniDO.IndeksMedija;
                formtext.UcitajPozadinu();
                formtext.UcitajObjekte();
                formtext.SlikaTeksta();
                formtext.RacunajTrajanje();
                FlowLayoutPanel flp = (FlowLayoutPanel)tabControlTimeline.TabPages[iBrojacListi].Controls[0];
                flp.Controls.Add(displejobjekat);
            }
        }

        private void tsDollarCommands_Click(object sender, EventArgs e)
        {
            DollarCommands dollarcommands = new DollarCommands();

            dollarcommands.mainform = this;
            dollarcommands.ShowDialog();
        }

        /// <summary>
        /// Runs only when POLibrary is set. Only library entries of type Font are offered. sFontovi
        /// and iFontEncodings are filled in the same order as the two combo boxes, which keeps
        /// their indexes aligned.
        /// </summary>
        private void tsmEditFont_Click(object sender, EventArgs e)
        {
            if (POLibrary != null)
            {
                FontEditorForma fontEditor = new FontEditorForma();
                fontEditor.BojaPiksela = BojaPiksela;
                fontEditor.BojaPikselauBajtNiz();

                fontEditor.mainform = this;
                fontEditor.BojaPiksela = BojaPiksela;
                fontEditor.BojaPikselauBajtNiz();
                fontEditor.iFontEncodings.Clear();

                for (int i = 0; i < flpLibrary.Controls.Count; i++)
                {
                    LibraryObjekat lObj = (LibraryObjekat)flpLibrary.Controls[i];
                    if (lObj.TipElementa == "Font")
                    {
                        // The first three characters and the ".dnt" ending are cut, so
                        // "012Mono.dnt" shows as "Mono". A name without ".dnt", or with fewer than
                        // three characters before it, makes Substring throw
                        // ArgumentOutOfRangeException.
                        string sImeFonta = lObj.FontFile;
                        int iImeDoKraja = sImeFonta.LastIndexOf(".dnt");
                        sImeFonta = sImeFonta.Substring(3, iImeDoKraja - 3);
                        fontEditor.cmbFont.Items.Add(sImeFonta);
                        fontEditor.cmbFont2.Items.Add(sImeFonta);

                        fontEditor.sFontovi.Add(lObj.FontFile);
                        fontEditor.iFontEncodings.Add(lObj.FontEncoding);
                    }
                }

                fontEditor.DodajFontove();

                // zadnji opened character
                fontEditor.iRbrKaraktera = 32;

                // prva grupa je rbrfont = 0
                if (fontEditor.cmbFont.Items.Count > 0)
                {
                    // The current library font is trimmed the same way, preselected in cmbFont and
                    // drawn with CrtajDNTFont(0, 0).
                    string sImeFonta = POLibrary.FontFile;
                    int iImeDoKraja = sImeFonta.LastIndexOf(".dnt");
                    sImeFonta = sImeFonta.Substring(3, iImeDoKraja - 3);
                    fontEditor.cmbFont.SelectedItem = sImeFonta;
                    fontEditor.CrtajDNTFont(0, 0);
                }

                // ako je samo jedan font onda ne moze poredjivanje
                if (fontEditor.cmbFont.Items.Count == 1)
                {
                    fontEditor.CompareFontsToolStripMenuItem.Enabled = false;
                }
                // Zadnjifolder is passed on before ObeleziPrviFontKarakter runs and the editor
                // opens modally.
                fontEditor.Zadnjifolder = Zadnjifolder;
                fontEditor.ObeleziPrviFontKarakter();

                fontEditor.ShowDialog();
            }
        }

    }

}
