/*
 * Turns a batch of library entries into new timeline, sequencer or font-panel objects and places
 * each one in the panel its type requires. For each entry the method builds a DisplejObjekat,
 * connects its mouse and drag handlers, and copies the media, font or sequencer data over from the
 * library object. Each type has its own setup: animations and transitions get a duration from a
 * frame count, images may be rescaled to the display size, and text is rendered through a PropText
 * instance. Placement uses the shared selection fields POTimeline and POFonts, and each new object
 * becomes the selection. Every object that is placed gets a timeline label and opens its
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using System.IO.Compression;

using System.Net.Sockets;

using Microsoft.Win32;


using System.Drawing.Imaging;

using System.Media;
using System.Resources;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Handles the entries in list order, and each entry can change POTimeline, which later
        /// entries depend on. For example, with the list [Slika, Prelaz] the image is appended and
        /// selected, so the transition is then inserted just before that image. An empty list only
        /// stops and restarts the main loop.
        /// </summary>
        private void DodajIzLibraryuTimeline(List<LibraryObjekat> libraryobjekti)
        {
                // The main loop is stopped once for the whole batch and restarted once after the
                // last entry, not once for each element.
                UgasiMainLoop();
                for (int i = 0; i < libraryobjekti.Count; i++)
                {
                    LibraryObjekat ElementLibraryObjekat = libraryobjekti[i];
                    // Set only by a branch that actually adds the object to a panel; the label and
                    // properties step at the end depends on it.
                    bool bOdabrani = false;
                    bNovi = false;
                    // Incrementing the shared counter gives each new object a distinct "Objekat"
                    // name across every call.
                    iBrojac++;
                    DisplejObjekat displejobjekat = new DisplejObjekat();
                    displejobjekat.Name = "Objekat" + iBrojac.ToString();
                    displejobjekat.AllowDrop = true;
                    displejobjekat.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                    displejobjekat.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                    displejobjekat.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                    displejobjekat.form1 = this;

                    // In WinForms, mouse events on a child control do not reach the parent, so the
                    // image, name, duration and background children get the same handlers as the
                    // object itself. Without this, clicking on any part of the tile would be
                    // ignored.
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

                    // Only the visible label and the type string are copied for every entry; the
                    // media, font and sequencer fields below are copied only for the types that
                    // use them.
                    displejobjekat.Ime.Text = ElementLibraryObjekat.Labela.Text;
                    displejobjekat.DragEnter += new DragEventHandler(displejobjekat_DragEnter);
                    displejobjekat.DragDrop += new DragEventHandler(displejobjekat_DragDrop);
                    displejobjekat.TipElementa = ElementLibraryObjekat.TipElementa;
                    // Font entries take the else branch at the bottom: they get their own context
                    // menu and go to the font panel, never to a timeline.
                    if (displejobjekat.TipElementa != "Font")
                    {
                        displejobjekat.ContextMenuStrip = cmsDO;
                        if (displejobjekat.TipElementa == "Animacija")
                        {
                            displejobjekat.MediaFile = ElementLibraryObjekat.MediaFile;
                            displejobjekat.IndeksMedija = ElementLibraryObjekat.IndeksMedija;
                            // Animations start at frame rate 1, and the duration shown is computed
                            // from the entry of iGifBrFrAnimacija at this media index, together
                            // with Freeze and Loop.
                            displejobjekat.FrameRate = 1;
                            displejobjekat.Trajanje.Text = TrajanjeAnimPrelaza(displejobjekat.Freeze, iGifBrFrAnimacija[displejobjekat.IndeksMedija], displejobjekat.FrameRate, displejobjekat.Loop) + " s";
                            displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[0];
                        }
                        if (displejobjekat.TipElementa == "Slika")
                        {
                            displejobjekat.MediaFile = ElementLibraryObjekat.MediaFile;
                            displejobjekat.IndeksMedija = ElementLibraryObjekat.IndeksMedija;
                            // When bIzmeniDimenzijeAnimacijePrelazi is set, the thumbnail is
                            // redrawn at a size taken from the display dimensions rather than from
                            // the stored image. Otherwise the image from ListaSlika is used as it
                            // is.
                            if (bIzmeniDimenzijeAnimacijePrelazi)
                            {
                                Bitmap originalnaSlika = (Bitmap)ListaSlika[displejobjekat.IndeksMedija];
                                if (bUmanji == true)
                                {
                                    // Shrinking divides the display size by the divisor plus one.
                                    // For example, a 128x32 display with a divisor of 1 gives
                                    // 64x16, and a divisor of 0 keeps 128x32.
                                    int novaSirina = iSirinaDispleja / (iDeliteljAnimacijePrelazi + 1);
                                    int novaVisina = iVisinaDispleja / (iDeliteljAnimacijePrelazi + 1);

                                    // Clamps the size to at least one pixel because Bitmap throws
                                    // on a zero width or height. This matters when the divisor is
                                    // larger than a display dimension, for example 16 / 20 = 0.
                                    if (novaSirina == 0)
                                    {
                                        novaSirina = 1;
                                    }
                                    if (novaVisina == 0)
                                    {
                                        novaVisina = 1;
                                    }
                                    Bitmap novaSlika = new Bitmap(novaSirina, novaVisina);
                                    Graphics grafika = Graphics.FromImage(novaSlika);
                                    // The whole source is stretched into the whole target, so the
                                    // result takes the display's aspect ratio whatever the source
                                    // proportions are. Nearest-neighbor keeps each pixel sharp
                                    // instead of blending neighbours.
                                    Rectangle srcRect = new Rectangle(0, 0, originalnaSlika.Width, originalnaSlika.Height);
                                    Rectangle destRect = new Rectangle(0, 0, novaSlika.Width, novaSlika.Height);
                                    grafika.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                                    grafika.DrawImage(originalnaSlika, destRect, srcRect, GraphicsUnit.Pixel);
                                    originalnaSlika = novaSlika;
                                }
                                else
                                {
                                    // Enlarging multiplies instead: the same 128x32 display with a
                                    // divisor of 1 gives 256x64. Here a zero size can only come
                                    // from a zero display dimension.
                                    int novaSirina = iSirinaDispleja * (iDeliteljAnimacijePrelazi + 1);
                                    int novaVisina = iVisinaDispleja * (iDeliteljAnimacijePrelazi + 1);

                                    if (novaSirina == 0)
                                    {
                                        novaSirina = 1;
                                    }
                                    if (novaVisina == 0)
                                    {
                                        novaVisina = 1;
                                    }
                                    Bitmap novaSlika = new Bitmap(novaSirina, novaVisina);
                                    Graphics grafika = Graphics.FromImage(novaSlika);
                                    Rectangle srcRect = new Rectangle(0, 0, originalnaSlika.Width, originalnaSlika.Height);
                                    Rectangle destRect = new Rectangle(0, 0, novaSlika.Width, novaSlika.Height);
                                    grafika.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                                    grafika.DrawImage(originalnaSlika, destRect, srcRect, GraphicsUnit.Pixel);
                                    originalnaSlika = novaSlika;

                                }
                                // The rescaled bitmap replaces the local reference and becomes the
                                // thumbnail. The bitmap stored in ListaSlika is not changed.
                                displejobjekat.Slika.BackgroundImage = originalnaSlika;
                            }
                            else
                            {
                                displejobjekat.Slika.BackgroundImage = ListaSlika[displejobjekat.IndeksMedija];
                            }
                            
                            // Images have no frames, so a fixed Freeze of 10 is set, and
                            // TrajanjeSlike computes the displayed duration from it and Loop.
                            displejobjekat.Freeze = 10;
                            displejobjekat.Trajanje.Text = TrajanjeSlike(displejobjekat.Freeze, displejobjekat.Loop) + " s";
                            displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[1];
                        }
                        if (displejobjekat.TipElementa == "Tekst")
                        {
                            // Text can only be rendered with at least one loaded font. With none,
                            // an error is shown and the object is also skipped at placement, which
                            // checks the font panel again.
                            if (flpFonts.Controls.Count > 0)
                            {
                                // A media index of -1 is passed on below as the PropText
                                // background index.
                                displejobjekat.IndeksMedija = -1;
                                displejobjekat.Freeze = 10;
                                displejobjekat.TipTeksta = ElementLibraryObjekat.TipTeksta;

                                // PropText is used here only through its methods, to render the
                                // text and compute its duration. This code never displays it.
                                PropText PT = new PropText();
                                PT.iSirinaSegmenta = iSirinaSegmenta;
                                PT.iVisinaSegmenta = iVisinaSegmenta;
                                PT.bOblikKrsta = bKrst;
                                PT.bSegmentacijaDispleja = bSegmentacijaDispleja;
                                PT.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                                // The background colour components are handed over only in
                                // cross-shaped display mode.
                                if (bKrst == true)
                                {
                                    PT.RbojaPozadine = RbojaPozadine;
                                    PT.GbojaPozadine = GbojaPozadine;
                                    PT.BbojaPozadine = BbojaPozadine;
                                }
                                // The display preview is prepared before the pixel colour is
                                // assigned and converted to bytes, so the conversion uses the main
                                // form's current BojaPiksela.
                                PT.PripremiPrikazDispleja();
                                PT.BojaPiksela = BojaPiksela;
                                PT.BojaPikselauBajtNiz();
                                PT.mainform = this;
                                // The four font lists are cleared and then refilled in panel
                                // order, so position i in cmbFont, sFontovi, bFontovi and
                                // iFontEncodings always describes the same font.
                                PT.cmbFont.Items.Clear();
                                PT.sFontovi.Clear();
                                PT.bFontovi.Clear();
                                PT.iFontEncodings.Clear();
                                for (int i_ = 0; i_ < flpFonts.Controls.Count; i_++)
                                {
                                    DisplejObjekat dispObj = (DisplejObjekat)(flpFonts.Controls[i_]);
                                    PT.cmbFont.Items.Add(dispObj.Ime.Text);
                                    PT.sFontovi.Add(dispObj.FontFile);
                                    PT.bFontovi.Add(PT.UcitajFontuBajtNiz(dispObj.FontFile));
                                    PT.iFontEncodings.Add(dispObj.FontEncoding);
                                }
                                
                                // The order matters: the target object and the background index
                                // must be set before the background and objects are loaded.
                                // Rendering then has to happen before RacunajTrajanje computes the
                                // duration.
                                PT.TrenutniDO = displejobjekat;
                                PT.indeksPozadine = PT.TrenutniDO.IndeksMedija;
                                PT.UcitajPozadinu();
                                PT.UcitajObjekte();
                                PT.SlikaTeksta();
                                PT.RacunajTrajanje();
                                // Only the "Tekst" subtype gets icon 4; any other TipTeksta keeps
                                // the default type icon.
                                if (displejobjekat.TipTeksta == "Tekst")
                                {
                                    displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[4];
                                }
                                // The new text object starts on the first font, with no zoom, no
                                // blinking and no rolling.
                                displejobjekat.FontIndex = 0;
                                displejobjekat.Zoom = 0;
                                displejobjekat.Blinking = false;
                                displejobjekat.RollingText = false;
                            }
                            else
                            {
                                // The object is created but never added, so it gets no label and
                                // no properties window.
                                MessageBox.Show(sAddFont, sError,
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        if (displejobjekat.TipElementa == "SekvencerEfekat")
                        {
                            // Sequencer effects start with a duration shown as zero; their real
                            // parameters are copied from the library after placement below.
                            displejobjekat.Trajanje.Text = "0 s";
                            displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[0];
                        }
                        if (displejobjekat.TipElementa == "Prelaz")
                        {
                            displejobjekat.MediaFile = ElementLibraryObjekat.MediaFile;
                            displejobjekat.IndeksMedija = ElementLibraryObjekat.IndeksMedija;
                            displejobjekat.IndeksUgradjenogPrelaza = ElementLibraryObjekat.IndeksUgradjenogPrelaza;
                            displejobjekat.FrameRate = 1;
                            
                            // A non-negative media index means a transition loaded from a file,
                            // whose duration comes from its frame count in iGifBrFrPrelaza. A
                            // negative index means a built-in transition selected by
                            // IndeksUgradjenogPrelaza.
                            if (displejobjekat.IndeksMedija >= 0)
                            {
                                displejobjekat.Trajanje.Text = TrajanjeAnimPrelaza(displejobjekat.Freeze, iGifBrFrPrelaza[displejobjekat.IndeksMedija], displejobjekat.FrameRate, displejobjekat.Loop) + " s";
                            }
                            else
                            {
                                // For a built-in transition, wipe type 0 uses the display width as
                                // its step count and type 1 uses the display height. Any other
                                // type value leaves the duration text unchanged, and an index past
                                // the array's end uses a count of 0.
                                if (displejobjekat.IndeksUgradjenogPrelaza < iEmbeddedWipeType.Length)
                                {
                                    if (iEmbeddedWipeType[displejobjekat.IndeksUgradjenogPrelaza] == 0)
                                    {
                                        displejobjekat.Trajanje.Text = TrajanjeAnimPrelaza(displejobjekat.Freeze, iSirinaDispleja, displejobjekat.FrameRate, displejobjekat.Loop) + " s";
                                    }
                                    else if (iEmbeddedWipeType[displejobjekat.IndeksUgradjenogPrelaza] == 1)
                                    {
                                        displejobjekat.Trajanje.Text = TrajanjeAnimPrelaza(displejobjekat.Freeze, iVisinaDispleja, displejobjekat.FrameRate, displejobjekat.Loop) + " s";
                                    }

                                }
                                else
                                {
                                    displejobjekat.Trajanje.Text = TrajanjeAnimPrelaza(displejobjekat.Freeze, 0, displejobjekat.FrameRate, displejobjekat.Loop) + " s";
                                }
                                // Built-in transitions have no image of their own, so a fixed icon
                                // from ilSlike is used as the thumbnail.
                                displejobjekat.Slika.BackgroundImage = ilSlike.Images[5];
                            }
                            displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[3];
                            // A transition is only inserted relative to the selected timeline
                            // object. With nothing selected, it is silently dropped.
                            if (POTimeline != null)
                            {
                                FlowLayoutPanel flpPom = (FlowLayoutPanel)(tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0]);
                                FlowLayoutPanel flpPom1 = (FlowLayoutPanel)POTimeline.Parent;
                                // Three conditions must all hold: the selection must be on the
                                // visible timeline tab, it must not itself be a transition, and
                                // the object before it must not be a transition. Because of this,
                                // two transitions never end up next to each other here. Since the
                                // new transition becomes the selection, a second transition in the
                                // same batch is skipped.
                                if ((flpPom1 == flpPom) && POTimeline.TipElementa != "Prelaz" && flpPom.Controls.Count >= 1)
                                {
                                    int iIndeks = flpPom.Controls.IndexOf(POTimeline);
                                    if (iIndeks > 0)
                                    {
                                        DisplejObjekat DOPrethodni = (DisplejObjekat)(flpPom.Controls[iIndeks - 1]);
                                        if (DOPrethodni.TipElementa != "Prelaz")
                                        {
                                            flpPom.Controls.Add(displejobjekat);
                                            // Placing the transition at the selected object's
                                            // index pushes that object one step right. For
                                            // example, [A, B, C] with C selected becomes [A, B, T,
                                            // C].
                                            flpPom.Controls.SetChildIndex(displejobjekat, iIndeks);
                                            bSaveProject = true;
                                            OcistiCopyBaferiDodajNoviObjekat(displejobjekat);
                                            // Draws a 3-pixel highlight border directly on the
                                            // control's surface to mark the new object as
                                            // selected.
                                            Graphics g = displejobjekat.CreateGraphics();
                                            ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                            POTimeline = displejobjekat;
                                            bOdabrani = true;
                                        }
                                    }
                                    else
                                    {
                                        // A selected object at index 0 has no predecessor to
                                        // check, so the transition goes to the front: [A, B]
                                        // becomes [T, A, B].
                                        flpPom.Controls.Add(displejobjekat);
                                        flpPom.Controls.SetChildIndex(displejobjekat, iIndeks);
                                        bSaveProject = true;
                                        OcistiCopyBaferiDodajNoviObjekat(displejobjekat);
                                        Graphics g = displejobjekat.CreateGraphics();
                                        ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                        POTimeline = displejobjekat;
                                        bOdabrani = true;
                                    }
                                }
                            }
                        }
                        else if (ElementLibraryObjekat.TipElementa == "Tekst")
                        {
                            // Text reaches the timeline only when fonts exist, matching the check
                            // made during setup. It is appended at the end of the current tab's
                            // panel.
                            if (flpFonts.Controls.Count > 0)
                            {
                                FlowLayoutPanel flpPom = (FlowLayoutPanel)(tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0]);
                                flpPom.Controls.Add(displejobjekat);
                                bSaveProject = true;
                                OcistiCopyBaferiDodajNoviObjekat(displejobjekat);
                                Graphics g = displejobjekat.CreateGraphics();
                                ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                POTimeline = displejobjekat;
                                bOdabrani = true;
                            }
                        }
                        else if (displejobjekat.TipElementa != "SekvencerEfekat")
                        {
                            // Every other non-font type, such as an animation or image, is
                            // appended to the end of the panel on the selected timeline tab.
                            FlowLayoutPanel flpPom = (FlowLayoutPanel)(tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0]);
                            flpPom.Controls.Add(displejobjekat);
                            bSaveProject = true;
                            OcistiCopyBaferiDodajNoviObjekat(displejobjekat);
                            Graphics g = displejobjekat.CreateGraphics();
                            ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                            POTimeline = displejobjekat;
                            bOdabrani = true;
                        }
                        else
                        {
                            // Sequencer effects go to the panel on the selected sequencer tab
                            // instead, but they still become POTimeline.
                            FlowLayoutPanel flpSekvencer = (FlowLayoutPanel)(tabControlSekvencer.TabPages[tabControlSekvencer.SelectedIndex].Controls[0]);
                            flpSekvencer.Controls.Add(displejobjekat);
                            bSaveProject = true;
                            OcistiCopyBaferiDodajNoviObjekat(displejobjekat);
                            Graphics g = displejobjekat.CreateGraphics();
                            ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                            POTimeline = displejobjekat;
                            bOdabrani = true;

                            SekvencerPodprogramParametri SPP = new SekvencerPodprogramParametri();
                            SPP.BrojParametara = ElementLibraryObjekat.Sep.BrojParametara;
                            // A new array is allocated and filled element by element, so changing
                            // the new object's parameters does not change the library entry's
                            // array.
                            SPP.Parametri = new int[ElementLibraryObjekat.Sep.Parametri.Length];
                            for (int i_ = 0; i_ < SPP.Parametri.Length; i_++)
                            {
                                SPP.Parametri[i_] = ElementLibraryObjekat.Sep.Parametri[i_];
                            }
                            SPP.Podprogram = ElementLibraryObjekat.Sep.Podprogram;
                            SPP.Sekvencerperioda = ElementLibraryObjekat.Sep.Sekvencerperioda;
                            SPP.Trajanje = ElementLibraryObjekat.Sep.Trajanje;

                            displejobjekat.Sep = SPP;
                        }
                    }
                    else
                    {
                        // Fonts have no duration and use the font context menu and a fixed
                        // thumbnail.
                        displejobjekat.ContextMenuStrip = cmsFont;
                        displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[2];
                        displejobjekat.Slika.BackgroundImage = ilSlike.Images[0];
                        displejobjekat.FontFile = ElementLibraryObjekat.FontFile;
                        displejobjekat.FontEncoding = ElementLibraryObjekat.FontEncoding;
                        displejobjekat.Trajanje.Text = "";
                        bool bDozvoljenFont = true;
                        // When wide fonts are off, the font file's width is checked. Widths up to
                        // 8 are accepted and so is a width of exactly 128. A width of 16, for
                        // example, is rejected with a warning.
                        if (bWideFonts == false)
                        {
                            int iSirinaFonta = OdrediSirinuFonta(sPutanjaFontovi + displejobjekat.FontFile);
                            if (iSirinaFonta > 8 && iSirinaFonta != 128)
                            {
                                bDozvoljenFont = false;
                                MessageBox.Show(sWideFontsNotSupportedbyDisplay, sNotAllowed,
                                 MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }

                        if (bDozvoljenFont == true)
                        {
                            if (flpFonts.Controls.Count > 0)
                            {
                                // Fonts are identified by FontFile alone. A duplicate is skipped
                                // without any message, so it gets no label or properties.
                                bool bDuplikat = false;
                                for (int iFlp = 0; iFlp < flpFonts.Controls.Count; iFlp++)
                                {
                                    DisplejObjekat doPom = ((DisplejObjekat)flpFonts.Controls[iFlp]);
                                    if (doPom.FontFile == displejobjekat.FontFile)
                                    {
                                        bDuplikat = true;
                                    }
                                }
                                if (bDuplikat == false)
                                {
                                    flpFonts.Controls.Add(displejobjekat);
                                    bSaveProject = true;
                                    // The previously selected font tile is repainted so that its
                                    // drawn border goes away, since only the new tile should look
                                    // selected.
                                    if ((POFonts != null) & (POFonts != displejobjekat))
                                    {
                                        POFonts.Invalidate();
                                    }
                                    Graphics g = displejobjekat.CreateGraphics();
                                    ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                    POFonts = displejobjekat;
                                    bOdabrani = true;
                                }
                            }
                            else
                            {
                                // An empty font panel cannot hold a duplicate, so the font is
                                // added straight away with the same selection steps.
                                flpFonts.Controls.Add(displejobjekat);
                                bSaveProject = true;
                                if ((POFonts != null) & (POFonts != displejobjekat))
                                {
                                    POFonts.Invalidate();
                                }
                                Graphics g = displejobjekat.CreateGraphics();
                                ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                POFonts = displejobjekat;
                                bOdabrani = true;
                            }
                        }
                    }

                    // Runs once for each object that was actually placed, in list order. Skipped
                    // transitions, duplicate or rejected fonts and text without fonts never get
                    // here.
                    if (bOdabrani == true)
                    {
                        UbaciLabeluNaVremenskuLiniju(displejobjekat);
                        OtvoriProperties(displejobjekat);
                    }

                }
                // The loop is restarted only after every entry has been created and placed.
                UkljuciMainLoop();
        }

    }
}
