/*
 * Turns items picked from the library into objects on the main form. DodajIzLibraryuTimeline walks
 * the list and skips floating items. For each remaining item it builds a DisplejObjekat, routes
 * that object's mouse and drag events to the form's shared handlers, and fills in fields by
 * element type. It then places the object in the selected tab of the timeline or sequencer; font
 * items are instead checked for width. An object that is accepted becomes the current selection in
 * POTimeline or POFonts and is passed to UbaciLabeluNaVremenskuLiniju and OtvoriProperties, all
 * between UgasiMainLoop and UkljuciMainLoop.
 */
namespace DisplayStudio2017
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using LORSATRO;

    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Adds the items in list order, so each placed object becomes POTimeline before the next
        /// item is handled. A transition is inserted relative to that current object, which means
        /// earlier items in the same call decide where a later transition goes.
        /// </summary>
        private void DodajIzLibraryuTimeline(List<LibraryObjekat> libraryobjekti)
        {
            // UkljuciMainLoop is called only once, after the whole list has been processed, so
            // every item is added between the two calls.
            UgasiMainLoop();
            int i = 0;
            while (i < libraryobjekti.Count)
            {
                LibraryObjekat lo = libraryobjekti[i];
                // Floating items are skipped entirely: no object is built and iBrojac is not
                // advanced for them.
                if (lo.IsFloating)
                {
                    i++;
                    continue;
                }
                // bFunkcionisi stays false unless a branch below actually places or accepts the
                // object. Only a true value lets the label and properties calls at the end of the
                // loop run.
                bool bFunkcionisi = false;
                bNovi = false;
                // The counter advances for every non-floating item, even one that is later
                // rejected, so names can skip numbers. For example, with iBrojac at 4 the object
                // is named Objekat5, and if it is then rejected the next one is Objekat6.
                iBrojac = iBrojac + 1;

                DisplejObjekat displObj = new DisplejObjekat();
                displObj.TRS = lo.TRS;
                displObj.FloatingX = lo.FloatingX;
                displObj.FloatingY = lo.FloatingY;
                displObj.Name = "Objekat" + iBrojac.ToString();
                displObj.AllowDrop = true;

                // The same three handlers are attached to the object itself and to each of its
                // four child controls. This way, a click, double-click or move over the image,
                // name, text label or background panel reaches the same code as one over the
                // object.
                displObj.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displObj.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displObj.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displObj.form1 = this;

                displObj.Slika.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displObj.Ime.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displObj.lblText.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displObj.panelPodloga.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);

                displObj.Slika.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displObj.Ime.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displObj.lblText.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displObj.panelPodloga.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);

                displObj.Slika.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displObj.Ime.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displObj.lblText.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displObj.panelPodloga.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);


                displObj.Ime.Text = lo.Labela.Text;
                displObj.DragEnter += new DragEventHandler(displejobjekat_DragEnter);
                displObj.DragDrop += new DragEventHandler(displejobjekat_DragDrop);
                displObj.TipElementa = lo.TipElementa;
                // Every type except Font gets the cmsDO menu and goes through the type checks
                // below. Font objects take the else branch at the end, with their own menu and a
                // width check.
                if (displObj.TipElementa != "Font")
                {
                    displObj.ContextMenuStrip = cmsDO;
                    if (displObj.TipElementa == "Animacija")
                    {
                        displObj.MediaFile = lo.MediaFile;
                        displObj.IndeksMedija = lo.IndeksMedija;
                        displObj.FrameRate = 1;
                        // The frame count is looked up in iGifBrFrAnimacija by IndeksMedija, so
                        // the library item's index must be valid for that array. Freeze and Loop
                        // are whatever the new object already holds, because this branch does not
                        // set them.
                        displObj.lblText.Text = TrajanjeAnimPrelaza(displObj.Freeze, iGifBrFrAnimacija[displObj.IndeksMedija], displObj.FrameRate, displObj.Loop) + " s";
                        displObj.pbTipMedija.BackgroundImage = displObj.IListTipMedija.Images[0];
                    }
                    if (displObj.TipElementa == "Slika")
                    {
                        displObj.MediaFile = lo.MediaFile;
                        displObj.IndeksMedija = lo.IndeksMedija;
                        displObj.Slika.BackgroundImage = ListaSlika[displObj.IndeksMedija];
                        // Pictures get a fixed Freeze of 10 before the duration text is computed
                        // from it.
                        displObj.Freeze = 10;
                        displObj.lblText.Text = TrajanjeSlike(displObj.Freeze, displObj.Loop) + " s";
                        displObj.pbTipMedija.BackgroundImage = displObj.IListTipMedija.Images[1];
                    }
                    if (displObj.TipElementa == "Tekst")
                    {
                        // Text has no media, so IndeksMedija is -1. That value is then copied into
                        // indeksPozadine below.
                        displObj.IndeksMedija = -1;
                        displObj.Freeze = 10;
                        displObj.TipTeksta = lo.TipTeksta;
                        // The PropText instance is only filled in and run through its preparation
                        // calls here. This method never shows it; it is used to compute things for
                        // the new text object.
                        PropText propTxt = new PropText();

                        propTxt.backgroundImageList = getAllPictureFiles();
                        propTxt.iSirinaSegmenta = iSirinaSegmenta;
                        propTxt.iVisinaSegmenta = iVisinaSegmenta;
                        propTxt.bOblikKrsta = bKrst;
                        propTxt.bSegmentacijaDispleja = bSegmentacijaDispleja;
                        propTxt.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                        // The background colour is copied only when bKrst is true; otherwise
                        // PropText keeps its own values.
                        if (bKrst == true)
                        {
                            propTxt.RbojaPozadine = RbojaPozadine;
                            propTxt.GbojaPozadine = GbojaPozadine;
                            propTxt.BbojaPozadine = BbojaPozadine;
                        }
                        propTxt.PripremiPrikazDispleja();
                        // BojaPiksela is assigned after PripremiPrikazDispleja and before
                        // BojaPikselauBajtNiz, so the conversion call works on this value.
                        propTxt.BojaPiksela = BojaPiksela;
                        propTxt.BojaPikselauBajtNiz();
                        propTxt.mainform = this;
                        // The combo box and the three font lists are cleared together and then
                        // filled in the same loop. Position n in each of them therefore refers to
                        // the same font file.
                        propTxt.cmbFont.Items.Clear();
                        propTxt.sFontovi.Clear();
                        propTxt.bFontovi.Clear();
                        propTxt.iFontEncodings.Clear();

                        // The first folder control in flData whose Type is the font type is used.
                        // FirstOrDefault gives null when there is none, and the Path read below
                        // then throws, so a font folder must be present.
                        DMVFolder dMVFolder = flData.Controls.OfType<DMVFolder>().Where<DMVFolder>(delegate(DMVFolder tb)
                        {
                            return tb.Type == DMVFile.FILETYPE_FONT;
                        }).FirstOrDefault<DMVFolder>();

                        DMVFile[] dMVFiles1 = getFiles(dMVFolder.Path, dMVFolder.Type);
                        propTxt.DMVFontFiles = dMVFiles1;

                        foreach (DMVFile dmvf in dMVFiles1)
                        {
                            propTxt.cmbFont.Items.Add(dmvf.FileName);
                            propTxt.sFontovi.Add(dmvf.FileName);

                            // Each font file is read into bytes through PropText and stored
                            // alongside its name and encoding.
                            propTxt.bFontovi.Add(propTxt.UcitajFontuBajtNizNoviTip(dmvf.Path));

                            propTxt.iFontEncodings.Add(dmvf.FontEncoding);
                        }
                        // TrenutniDO must be set before the four calls that follow, since they
                        // work on the current object and on indeksPozadine, which is -1 for text.
                        propTxt.TrenutniDO = displObj;
                        propTxt.indeksPozadine = propTxt.TrenutniDO.IndeksMedija;
                        propTxt.UcitajPozadinu();
                        propTxt.UcitajObjekte();
                        propTxt.SlikaTeksta();
                        propTxt.RacunajTrajanje();
                        // The text icon is set only for TipTeksta values Tekst or Text; other text
                        // kinds keep the object's default icon.
                        if ((displObj.TipTeksta == "Tekst")||(displObj.TipTeksta == "Text"))
                        {
                            displObj.pbTipMedija.BackgroundImage = displObj.IListTipMedija.Images[4];
                        }
                        // These defaults are written after the PropText calls, so those calls saw
                        // the values the object had before this point.
                        displObj.FontIndex = 0;
                        displObj.Zoom = 0;
                        displObj.Blinking = false;
                        displObj.RollingText = false;
                    }
                    if (displObj.TipElementa == "DynamicPanel")
                    {
                        displObj.MediaFile = lo.MediaFile;
                        displObj.IndeksMedija = lo.IndeksMedija;
                        displObj.pbTipMedija.BackgroundImage = displObj.IListTipMedija.Images[4];
                        // The panel type is chosen from the library label text: RAM panel gives 0
                        // and Code panel gives 1. Any other label leaves dynamicPanelType
                        // unchanged.
                        if (lo.Labela.Text == "RAM panel")
                        {
                            displObj.dynamicPanelType = 0;
                        }
                        if (lo.Labela.Text == "Code panel")
                        {
                            displObj.dynamicPanelType = 1;
                        }
                    }
                    if (displObj.TipElementa == "SekvencerEfekat")
                    {
                        displObj.lblText.Text = "0 s";
                        displObj.pbTipMedija.BackgroundImage = displObj.IListTipMedija.Images[0];
                    }
                    if (displObj.TipElementa == "Prelaz")
                    {
                        displObj.MediaFile = lo.MediaFile;
                        displObj.IndeksMedija = lo.IndeksMedija;
                        displObj.IndeksUgradjenogPrelaza = lo.IndeksUgradjenogPrelaza;
                        displObj.FrameRate = 1;
                        // A non-negative IndeksMedija means a transition backed by a media file,
                        // and its frame count comes from iGifBrFrPrelaza. A negative index means a
                        // built-in transition chosen by IndeksUgradjenogPrelaza.
                        if (displObj.IndeksMedija >= 0)
                        {
                            displObj.lblText.Text = TrajanjeAnimPrelaza(displObj.Freeze, iGifBrFrPrelaza[displObj.IndeksMedija], displObj.FrameRate, displObj.Loop) + " s";
                        }
                        else
                        {
                            // For built-in transitions the wipe type selects the frame-count
                            // argument: type 0 uses the display width and type 1 uses the display
                            // height. Any other type value leaves the text unset, and an index
                            // beyond iEmbeddedWipeType passes 0.
                            if (displObj.IndeksUgradjenogPrelaza < iEmbeddedWipeType.Length)
                            {
                                if (iEmbeddedWipeType[displObj.IndeksUgradjenogPrelaza] == 0)
                                {
                                    displObj.lblText.Text = TrajanjeAnimPrelaza(displObj.Freeze, iSirinaDispleja, displObj.FrameRate, displObj.Loop) + " s";
                                }
                                else if (iEmbeddedWipeType[displObj.IndeksUgradjenogPrelaza] == 1)
                                {
                                    displObj.lblText.Text = TrajanjeAnimPrelaza(displObj.Freeze, iVisinaDispleja, displObj.FrameRate, displObj.Loop) + " s";
                                }
                            }
                            else
                            {
                                displObj.lblText.Text = TrajanjeAnimPrelaza(displObj.Freeze, 0, displObj.FrameRate, displObj.Loop) + " s";
                            }
                            // Only built-in transitions get the fixed image from ilSlike;
                            // media-backed ones keep the object's default image.
                            displObj.Slika.BackgroundImage = ilSlike.Images[5];
                        }
                        displObj.pbTipMedija.BackgroundImage = displObj.IListTipMedija.Images[3];
                        // A transition is placed only next to an existing current object. If
                        // POTimeline is null, lies outside the selected timeline tab, or is itself
                        // a transition, nothing is added and bFunkcionisi stays false.
                        if (POTimeline != null)
                        {
                            FlowLayoutPanel panelorigpor = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
                            FlowLayoutPanel panelnovi = (FlowLayoutPanel)POTimeline.Parent;
                            if (panelnovi == panelorigpor & POTimeline.TipElementa != "Prelaz")
                            {
                                if (panelorigpor.Controls.Count >= 1)
                                {
                                    // The transition goes in at POTimeline's own index, which
                                    // moves POTimeline one place to the right. For example, with
                                    // [A, B, C] and POTimeline C at index 2, the result is [A, B,
                                    // T, C].
                                    int iindex = panelorigpor.Controls.IndexOf(POTimeline);
                                    if (iindex > 0)
                                    {
                                        // Every child of the panel is assumed to be a
                                        // DisplejObjekat. Insertion is refused when the neighbour
                                        // on the left is already a transition, so two transitions
                                        // never end up side by side this way.
                                        DisplejObjekat doo = (DisplejObjekat)panelorigpor.Controls[iindex - 1];
                                        if (doo.TipElementa != "Prelaz")
                                        {
                                            panelorigpor.Controls.Add(displObj);
                                            panelorigpor.Controls.SetChildIndex(displObj, iindex);
                                            bSaveProject = true;
                                            OcistiCopyBaferiDodajNoviObjekat(displObj);
                                            Graphics g = displObj.CreateGraphics();
                                            ControlPaint.DrawBorder(g, displObj.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                            // The inserted transition becomes POTimeline. A second
                                            // transition later in the same list then fails the
                                            // check above and is not placed.
                                            POTimeline = displObj;
                                            bFunkcionisi = true;
                                        }
                                    }
                                    else
                                    {
                                        // When POTimeline is first in the panel, the transition
                                        // goes in at index 0, ahead of it.
                                        panelorigpor.Controls.Add(displObj);
                                        panelorigpor.Controls.SetChildIndex(displObj, iindex);
                                        bSaveProject = true;
                                        OcistiCopyBaferiDodajNoviObjekat(displObj); 
                                        Graphics g = displObj.CreateGraphics();
                                        ControlPaint.DrawBorder(g, displObj.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                        POTimeline = displObj;
                                        bFunkcionisi = true;
                                    }
                                }
                            }
                        }


                    }
                    else
                    {
                        // Text and every other non-transition type except SekvencerEfekat are
                        // appended at the end of the selected timeline tab's panel.
                        if (lo.TipElementa == "Tekst")
                        {
                            FlowLayoutPanel flowL_layoutPanel1 = (FlowLayoutPanel)this.tabControlTimeline.TabPages[this.tabControlTimeline.SelectedIndex].Controls[0];
                            flowL_layoutPanel1.Controls.Add(displObj);
                            bSaveProject = true;
                            OcistiCopyBaferiDodajNoviObjekat(displObj); 
                            // The border is drawn straight onto the control through
                            // CreateGraphics, so it is not kept; the next repaint of the control
                            // removes it.
                            Graphics g = displObj.CreateGraphics();
                            ControlPaint.DrawBorder(g, displObj.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                            POTimeline = displObj;
                            bFunkcionisi = true;
                        }
                        else
                        {
                            if (displObj.TipElementa != "SekvencerEfekat")
                            {
                                FlowLayoutPanel flowL_layoutPanel1 = (FlowLayoutPanel)this.tabControlTimeline.TabPages[this.tabControlTimeline.SelectedIndex].Controls[0];
                                flowL_layoutPanel1.Controls.Add(displObj);
                                bSaveProject = true;
                                OcistiCopyBaferiDodajNoviObjekat(displObj); 
                                Graphics g = displObj.CreateGraphics();
                                ControlPaint.DrawBorder(g, displObj.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                POTimeline = displObj;
                                bFunkcionisi = true;
                            }
                            else
                            {
                                // SekvencerEfekat objects go to the selected tab of
                                // tabControlSekvencer instead of the timeline.
                                FlowLayoutPanel flowL_layoutPanel1 = (FlowLayoutPanel)this.tabControlSekvencer.TabPages[this.tabControlSekvencer.SelectedIndex].Controls[0];
                                flowL_layoutPanel1.Controls.Add(displObj);
                                bSaveProject = true;
                                OcistiCopyBaferiDodajNoviObjekat(displObj);
                                Graphics g = displObj.CreateGraphics();
                                ControlPaint.DrawBorder(g, displObj.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                POTimeline = displObj;
                                bFunkcionisi = true;
                                SekvencerPodprogramParametri sekvencerparams = new SekvencerPodprogramParametri();
                                sekvencerparams.BrojParametara = lo.Sep.BrojParametara;
                                // The parameter array is copied element by element into a new
                                // array, so the placed object does not share the library item's
                                // array.
                                sekvencerparams.Parametri = new int[lo.Sep.Parametri.Length];
                                for (int idx = 0; idx < sekvencerparams.Parametri.Length; idx++)
                                {
                                    sekvencerparams.Parametri[idx] = lo.Sep.Parametri[idx];
                                }
                                sekvencerparams.Podprogram = lo.Sep.Podprogram;
                                sekvencerparams.Sekvencerperioda = lo.Sep.Sekvencerperioda;
                                sekvencerparams.Trajanje = lo.Sep.Trajanje;
                                displObj.Sep = sekvencerparams;
                            }
                        }
                    }
                }
                else
                {
                    displObj.ContextMenuStrip = cmsFont;
                    displObj.pbTipMedija.BackgroundImage = displObj.IListTipMedija.Images[2];
                    displObj.Slika.BackgroundImage = ilSlike.Images[0];
                    displObj.FontFile = lo.FontFile;
                    displObj.FontEncoding = lo.FontEncoding;
                    displObj.lblText.Text = "";
                    bool bCaptionFolder = true;
                    // The width check runs only when bWideFonts is false. With it true, every font
                    // is accepted.
                    if (!bWideFonts)
                    {
                        int wf = OdrediSirinuFonta(sPutanjaFontoviLegacy + displObj.FontFile);
                        // A width above 8 is rejected unless it is exactly 128. For example, width
                        // 16 is refused with a message, while 8 and 128 are accepted. A rejected
                        // font gets no label or properties call.
                        if (wf > 8 && wf!=128)
                        {
                            bCaptionFolder = false;
                            MessageBox.Show(sWideFontsNotSupportedbyDisplay, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                    if (bCaptionFolder)
                    {
                        bSaveProject = true;
                        // Invalidating the previous font selection repaints it, which clears the
                        // border drawn on it earlier.
                        if (POFonts != null && POFonts != displObj)
                        {
                            POFonts.Invalidate();
                        }
                        Graphics g = displObj.CreateGraphics();
                        ControlPaint.DrawBorder(g, displObj.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                        POFonts = displObj;
                        bFunkcionisi = true;
                    }
                }
                // Only objects that were placed or accepted reach the label and properties calls.
                // Others are dropped, although their number in iBrojac has already been used.
                if (bFunkcionisi == true)
                {
                    UbaciLabeluNaVremenskuLiniju(displObj);
                    OtvoriProperties(displObj);
                }
                i++;
            }
            UkljuciMainLoop();
        }


    }
}
