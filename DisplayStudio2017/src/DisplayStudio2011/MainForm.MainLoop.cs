/*
 * Runs the editor's animation preview loop and a few form-level handlers of the main window.
 * MainLoop repeatedly extracts the current frame of each visible animation and wipe in the library
 * panel and in the selected timeline tab, draws it onto the item through GDI BitBlt, and advances
 * per-item frame counters held in shared arrays. Paint handlers draw highlight borders around the
 * items held in the copy buffers, and the export handler writes those library items to a folder
 * after pausing the loop. Two helpers turn stored freeze, frame and loop values into duration
 * strings.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Resources;
using System.Threading;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Requests a minimum Windows timer resolution in milliseconds; called with 1 when the form
        /// is first shown.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "timeBeginPeriod", SetLastError = true)]
        static extern UInt32 TimeBeginPeriod(UInt32 uMilliseconds);

        /// <summary>
        /// GDI bit-block transfer used by the two OsveziSlika methods to copy an extracted frame
        /// onto an item's picture.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hObjSource, int nXSrc, int nYSrc, TernaryRasterOperations dwRop);

        /// <summary>
        /// Creates a memory device context matching the target one, so a GDI bitmap can be selected
        /// into it as the blit source.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Host of flpLibrary; hidden while an export runs and shown again afterwards.
        /// </summary>
        Panel panelLibrary;
        /// <summary>
        /// Library items in a fixed category order; the export offsets and MainLoop's index
        /// arithmetic assume images, then animations, then embedded wipes, then wipes, texts and
        /// fonts.
        /// </summary>
        public FlowLayoutPanel flpLibrary;

        public TabControlReorder tabControlTimeline;
        public TreeView tvElements;

        /// <summary>
        /// When true, MainLoop leaves its outer loop and breaks out of the library and timeline
        /// item loops at their next check.
        /// </summary>
        public bool bMainLoopSuspended = false;

        string sNotAllowed;
        string sCantExportEmbeddedWipe;

        /// <summary>
        /// Frame count of each animation, indexed by media index; the library and timeline counters
        /// wrap to 0 when they reach this value.
        /// </summary>
        public int[] iGifBrFrAnimacija;
        /// <summary>
        /// Current frame of each library animation, indexed by the item's position in flpLibrary
        /// minus the number of images.
        /// </summary>
        int[] iGifTrFrAnimacijaLibrary;
        /// <summary>
        /// Current frame of each timeline item, indexed by the item's position in the selected
        /// timeline panel, not by its media index.
        /// </summary>
        int[] iGifTrFrAnimacijaTimeline;

        /// <summary>
        /// Frame count of each wipe, indexed by media index, used the same way as
        /// iGifBrFrAnimacija.
        /// </summary>
        public int[] iGifBrFrPrelaza;
        int[] iGifTrFrPrelazaLibrary;
        int[] iGifTrFrPrelazaTimeline;

        /// <summary>
        /// Parent folder of the last export target; an empty string makes the next export start in
        /// the user's documents folder.
        /// </summary>
        public string Zadnjifolder = "";

        /// <summary>
        /// Export only proceeds while this is not null.
        /// </summary>
        LibraryObjekat POLibrary = null;
        /// <summary>
        /// Gets a highlight border in flpFonts_Paint when set.
        /// </summary>
        DisplejObjekat POFonts = null;

        public ProjectProgress opensaveprojectprogress;

        public List<IzdvajanjeFrejmova> ListaAnimacijaIF;
        public List<IzdvajanjeFrejmova> ListaPrelazaIF;
        /// <summary>
        /// Width and the two byte buffers below are handed to every frame extraction, so one buffer
        /// is reused for all items in a tick.
        /// </summary>
        int iBitmapSirinaIzdvajanjeFrejma = 0;
        byte[] buffIzdvajanjeFrejma;
        byte[] buffIzdvajanjeFrejmaSaPromenomVelicine;
        
        /// <summary>
        /// These counts split flpLibrary positions into categories, both in MainLoop and when
        /// computing export offsets.
        /// </summary>
        public int iBrojSlika = 0;
        public int iBrojAnimacija = 0;
        public int iBrojPrelaza = 0;
        int iBrojTekstova = 0;
        /// <summary>
        /// Tab the timeline path should draw; MainLoop compares it with TimeLineSelectedIndexStari
        /// to know when to fetch the tab's panel again.
        /// </summary>
        int TimeLineSelectedIndex = 0;
        int TimeLineSelectedIndexStari = 0;

        AktivniPaneli aktivnipanelikontrola;
        ModRada modrada = ModRada.Editovanje;

        public TipDispleja tipdispleja = TipDispleja.Format8bitaPoPikselu;
        int iBrojUgradjenihPrelaza = 0;

        /// <summary>
        /// Selected timeline items; flp_Paint borders them and drops null entries.
        /// </summary>
        List<DisplejObjekat> CopyBufferTimeline = new List<DisplejObjekat>();
        /// <summary>
        /// Selected library items; they are bordered in flpLibrary_Paint and are the set written
        /// out by the export handler.
        /// </summary>
        List<LibraryObjekat> CopyBufferLibrary = new List<LibraryObjekat>();

        /// <summary>
        /// Gate the timeline and library paths of MainLoop; while false, that path does no work on
        /// a tick.
        /// </summary>
        bool bOsveziTimeline = false;
        bool bOsveziLibrary = false;

        /// <summary>
        /// Offset at which a frame is blitted into a display object's picture.
        /// </summary>
        int iPomerajX = 0;
        int iPomerajY = 0;
        /// <summary>
        /// Item width plus iMargineDisplejObjekta gives the slot width MainLoop uses to work out
        /// which timeline items are on screen.
        /// </summary>
        public int iSirinaDisplejObjekta = 0;
        int iMargineDisplejObjekta = 20;

        /// <summary>
        /// Recomputed by MainLoop on every tick from the panel width and scroll position.
        /// </summary>
        int iBrojVidljivihDisplejObjekata = 0;
        int iPocetniDisplejObjekat = 0;
        int iPomerajSkrolBara = 0;
        int iSirinaFLPa = 0;

        /// <summary>
        /// Passed to the resizing extractors for timeline frames.
        /// </summary>
        public int iDeliteljAnimacijePrelazi = 1;
        public bool bUmanji = false;

        /// <summary>
        /// Scratch GDI handles for drawing library items; they are overwritten on each call and
        /// hold nothing between calls.
        /// </summary>
        Graphics eLO;
        IntPtr pTargetLO;
        IntPtr pSourceLO;
        IntPtr pOrigLO;
        IntPtr pNewLO;

        /// <summary>
        /// Same scratch role as the fields above, for drawing display objects.
        /// </summary>
        Graphics eDO;
        IntPtr pTargetDO;
        IntPtr pSourceDO;
        IntPtr pOrigDO;
        IntPtr pNewDO;

        /// <summary>
        /// Used by TrajanjeSlike when an image has a freeze value of 0.
        /// </summary>
        double dTrajanjeFrejma;
        /// <summary>
        /// Both feed the scale factor in TrajanjeAnimPrelaza, which divides by each of them.
        /// </summary>
        public int iFramePeriod;
        public int iFramePeriodRatio;

        bool firstRun = true;

        /// <summary>
        /// Auto-reset event created signaled, so MainLoop's first WaitOne returns at once; each Set
        /// releases a single wait.
        /// </summary>
        static EventWaitHandle _waitHandle = new AutoResetEvent(true);

        #region Form i kontrole

        /// <summary>
        /// In active-panels mode with at least one row, the grid's current cell is selected before
        /// the form closes.
        /// </summary>
        private void tsExit_Click(object sender, EventArgs e)
        {
            if (modrada == ModRada.AktivniPaneli && aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0)
            {
                aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell.Selected = true;
            }
            Close();
        }

        /// <summary>
        /// Draws a 3-pixel highlight border on every library item in the copy buffer and switches
        /// its label to white on the highlight colour.
        /// </summary>
        private void flpLibrary_Paint(object sender, PaintEventArgs e)
        {
            for (int i = 0; i < CopyBufferLibrary.Count; i++)
            {
                Graphics g = CopyBufferLibrary[i].CreateGraphics();

                ControlPaint.DrawBorder(g, CopyBufferLibrary[i].ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                g.Dispose();

                CopyBufferLibrary[i].Labela.BackColor = SystemColors.Highlight;
                CopyBufferLibrary[i].Labela.ForeColor = Color.White;
            }
        }

        /// <summary>
        /// Borders each timeline item in the copy buffer; null entries are removed, and i is
        /// stepped back so the entry that shifts into slot i is not skipped.
        /// </summary>
        private void flp_Paint(object sender, PaintEventArgs e)
        {
            for (int i = 0; i < CopyBufferTimeline.Count; i++)
            {
                if (CopyBufferTimeline[i] != null)
                {
                    Graphics g = CopyBufferTimeline[i].CreateGraphics();

                    ControlPaint.DrawBorder(g, CopyBufferTimeline[i].ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                    g.Dispose();
                }
                else
                {
                    CopyBufferTimeline.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Borders the font item POFonts when one is set.
        /// </summary>
        private void flpFonts_Paint(object sender, PaintEventArgs e)
        {
            if (POFonts != null)
            {
                Graphics g = POFonts.CreateGraphics();

                ControlPaint.DrawBorder(g, POFonts.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                g.Dispose();
            }
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Timer resolution is requested every time the form is shown; animations and the main loop
        /// start only on the first showing, while the mode, serial speed and one-wire settings are
        /// applied each time.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            TimeBeginPeriod(1);

            if (firstRun)
            {
                firstRun = false;
                PrikaziAnimacije();
                UkljuciMainLoop();
            }

            PodesiModRada();

            PodesiBrzinuSerijskeKomunikacije();

            PodesiOneWireCommunication();
        }

        /// <summary>
        /// Returns a new bitmap of the same size, drawn through a colour matrix whose only change
        /// from identity is the alpha scale. For example, 0.5 halves every pixel's alpha and 1
        /// copies the image unchanged. The caller owns the returned bitmap.
        /// </summary>
        public static Bitmap SetImgOpacity(Image imgPic, float imgOpac)
        {
            Bitmap bmpPic = new Bitmap(imgPic.Width, imgPic.Height);
            Graphics gfxPic = Graphics.FromImage(bmpPic);
            System.Drawing.Imaging.ColorMatrix cmxPic = new System.Drawing.Imaging.ColorMatrix();
            cmxPic.Matrix33 = imgOpac;
            System.Drawing.Imaging.ImageAttributes iaPic = new System.Drawing.Imaging.ImageAttributes();
            iaPic.SetColorMatrix(cmxPic, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
            gfxPic.DrawImage(imgPic, new Rectangle(0, 0, bmpPic.Width, bmpPic.Height), 0, 0, imgPic.Width, imgPic.Height, GraphicsUnit.Pixel, iaPic);
            gfxPic.Dispose();
            return bmpPic;
        }

        /// <summary>
        /// On the control's own thread this returns the control cast to FlowLayoutPanel.
        /// </summary>
        FlowLayoutPanel UcitajFLP (Control ctrl)
        {
            FlowLayoutPanel flp = null;

            if (ctrl.InvokeRequired)
            {
                ctrl.Invoke((MethodInvoker)delegate
                {
                    UcitajFLP(ctrl);
                });
            }
            else
            {
                flp = (FlowLayoutPanel)ctrl;
            }

            return flp;
        }

        /// <summary>
        /// On the control's own thread this returns the tab control's selected index.
        /// </summary>
        int SelektovaniTapPage(TabControlReorder ctrl)
        {
            int iIndex = 0;

            if (ctrl.InvokeRequired)
            {
                ctrl.Invoke((MethodInvoker)delegate
                {
                    SelektovaniTapPage(ctrl);
                });
            }
            else
            {
                iIndex = ctrl.SelectedIndex;
            }

            return iIndex;
        }

        public void MainLoopKOMENTARISAN()
        {
        }

        /// <summary>
        /// Re-enters on the control's thread when called from another one. It then selects a GDI
        /// copy of the bitmap into a memory DC, blits it at 0,0 onto the Slika control, and selects
        /// the original object back. That step returns the copied bitmap, which is freed before the
        /// DC is deleted and the window DC is released.
        /// </summary>
        void OsveziSlikuLibraryObjekta(LibraryObjekat libraryobjekat, Bitmap bmpslika)
        {
            if (libraryobjekat.InvokeRequired)
            {
                libraryobjekat.Invoke((MethodInvoker)delegate
                {
                    OsveziSlikuLibraryObjekta(libraryobjekat, bmpslika);
                });

                return;
            }

            eLO = libraryobjekat.Slika.CreateGraphics();
            pTargetLO = eLO.GetHdc();
            pSourceLO = CreateCompatibleDC(pTargetLO);
            pOrigLO = SelectObject(pSourceLO, bmpslika.GetHbitmap());
            BitBlt(pTargetLO, 0, 0, bmpslika.Width, bmpslika.Height, pSourceLO, 0, 0, TernaryRasterOperations.SRCCOPY);
            pNewLO = SelectObject(pSourceLO, pOrigLO);
            DeleteObject(pNewLO);
            DeleteDC(pSourceLO);
            eLO.ReleaseHdc(pTargetLO);
            eLO.Dispose();
        }

        /// <summary>
        /// Works like OsveziSlikuLibraryObjekta, but the frame is placed at iPomerajX, iPomerajY
        /// inside the display object's picture.
        /// </summary>
        void OsveziSlikuDisplayObjekta(DisplejObjekat displejobjekat, Bitmap bmpslika)
        {
            if (displejobjekat.InvokeRequired)
            {
                displejobjekat.Invoke((MethodInvoker)delegate
                {
                    OsveziSlikuDisplayObjekta(displejobjekat, bmpslika);
                });

                return;
            }

            eDO = displejobjekat.Slika.CreateGraphics();
            pTargetDO = eDO.GetHdc();
            pSourceDO = CreateCompatibleDC(pTargetDO);
            pOrigDO = SelectObject(pSourceDO, bmpslika.GetHbitmap());
            BitBlt(pTargetDO, iPomerajX, iPomerajY, bmpslika.Width, bmpslika.Height, pSourceDO, 0, 0, TernaryRasterOperations.SRCCOPY);
            pNewDO = SelectObject(pSourceDO, pOrigDO);
            DeleteObject(pNewDO);
            DeleteDC(pSourceDO);
            eDO.ReleaseHdc(pTargetDO);
            eDO.Dispose();
        }
        
        /// <summary>
        /// Paces itself with Stopwatch ticks. One frame period is Stopwatch.Frequency / 6, which is
        /// 1,666,666 ticks, about 167 ms, at a 10 MHz frequency. When a period has passed it
        /// refreshes the library and the visible timeline items, and otherwise it blocks on
        /// _waitHandle until something signals it. brojokvirazabrzinu is the step each counter
        /// advances per tick.
        /// </summary>
        public void MainLoop()
        {
            double framesPerSecondNew = 6;
            int brojokvirazabrzinu = 1;
            long timestamplast = 0;
            long timestampnext = 0;
            double trajanje = System.Diagnostics.Stopwatch.Frequency / framesPerSecondNew;
            IzdvajanjeFrejmova AktivnoIzdvajanjeFrejmova = new IzdvajanjeFrejmova();
            // Panel of the timeline tab selected at start; it is cached and replaced only when the
            // selected tab index changes.
            FlowLayoutPanel flp = (FlowLayoutPanel)tabControlTimeline.TabPages[TimeLineSelectedIndex].Controls[0];
            LibraryObjekat o = null;
            DisplejObjekat o1 = null;
            Bitmap bmpizdvojeniokvir = null;

            // Runs until bMainLoopSuspended is set, so it blocks whatever thread calls it.
            while (!bMainLoopSuspended)
            {
                timestampnext = Stopwatch.GetTimestamp();
                // Due once at least one frame period has passed since the last refresh.
                if (timestampnext >= timestamplast + trajanje)
                {
                    trajanje = System.Diagnostics.Stopwatch.Frequency / framesPerSecondNew;
                    timestamplast = Stopwatch.GetTimestamp();

                    // Skips all drawing if the stored tab index no longer points at an existing
                    // tab.
                    if (TimeLineSelectedIndex < tabControlTimeline.TabPages.Count)
                    {
                        #region Putanja za Library
                        if (bOsveziLibrary && flpLibrary.Controls.Count > 0)
                        {
                            for (int i = 0; i < flpLibrary.Controls.Count; i++)
                            {
                                if (bMainLoopSuspended == true)
                                    break;

                                // Hidden items are not drawn and their counters do not advance.
                                if (flpLibrary.Controls[i].Visible == true)
                                {
                                    o = (LibraryObjekat)flpLibrary.Controls[i];

                                    #region Osvezi Animacije Library
                                    // The animation counter slot is the item's position minus the
                                    // image count. A position that falls outside the animation
                                    // list is ignored.
                                    if (o.TipElementa == "Animacija" && i - iBrojSlika >= 0 && i - iBrojSlika < ListaAnimacijaIF.Count)
                                    {
                                        // Draws the current frame only while the counter is below
                                        // the frame count; otherwise the counter restarts at 0.
                                        if (iGifTrFrAnimacijaLibrary[i - iBrojSlika] < iGifBrFrAnimacija[i - iBrojSlika])
                                        {
                                            try
                                            {
                                                // The display format decides which extractor builds
                                                // the frame: 8 bits per pixel, grayscale or RGB.
                                                if (tipdispleja == TipDispleja.Format8bitaPoPikselu)
                                                {
                                                    bmpizdvojeniokvir = ListaAnimacijaIF[o.IndeksMedija].IzdvojFrejm(iGifTrFrAnimacijaLibrary[o.IndeksMedija], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);

                                                    OsveziSlikuLibraryObjekta(o, bmpizdvojeniokvir);
                                                }
                                                else if (tipdispleja == TipDispleja.Grayscale)
                                                {
                                                    bmpizdvojeniokvir = ListaAnimacijaIF[o.IndeksMedija].IzdvojFrejmGrayscale(iGifTrFrAnimacijaLibrary[o.IndeksMedija], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);

                                                    OsveziSlikuLibraryObjekta(o, bmpizdvojeniokvir);
                                                }
                                                else if (tipdispleja == TipDispleja.RGB)
                                                {
                                                    bmpizdvojeniokvir = ListaAnimacijaIF[o.IndeksMedija].IzdvojFrejmRGB(iGifTrFrAnimacijaLibrary[o.IndeksMedija], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);

                                                    OsveziSlikuLibraryObjekta(o, bmpizdvojeniokvir);
                                                }
                                            }
                                            catch
                                            {
                                                // A failed extraction or draw puts the counter back
                                                // to 0, and the step below then moves it to 1.
                                                iGifTrFrAnimacijaLibrary[i - iBrojSlika] = 0;
                                            }
                                        }
                                        else
                                        {
                                            iGifTrFrAnimacijaLibrary[i - iBrojSlika] = 0;
                                        }

                                        // Advance and wrap. For a 4-frame animation the counter
                                        // runs 0, 1, 2, 3 and then goes from 4 back to 0.
                                        iGifTrFrAnimacijaLibrary[i - iBrojSlika] += brojokvirazabrzinu;
                                        if (iGifTrFrAnimacijaLibrary[i - iBrojSlika] >= iGifBrFrAnimacija[i - iBrojSlika])
                                        {
                                            iGifTrFrAnimacijaLibrary[i - iBrojSlika] = 0;
                                        }
                                    }
                                    #endregion

                                    #region Osvezi Prelaze Library
                                    // The position guard subtracts the images, animations and
                                    // embedded wipes that precede user wipes in flpLibrary. The
                                    // counter and frame-count reads below use the item's media
                                    // index.
                                    if (o.TipElementa == "Prelaz" && o.IndeksMedija >= 0 && i - iBrojSlika - iBrojAnimacija - iBrojUgradjenihPrelaza >= 0 && i - iBrojSlika - iBrojAnimacija - iBrojUgradjenihPrelaza < ListaPrelazaIF.Count)
                                    {
                                        if (iGifTrFrPrelazaLibrary[i - iBrojSlika - iBrojAnimacija - iBrojUgradjenihPrelaza] < iGifBrFrPrelaza[i - iBrojSlika - iBrojAnimacija - iBrojUgradjenihPrelaza])
                                        {
                                            try
                                            {
                                                if (tipdispleja == TipDispleja.Format8bitaPoPikselu)
                                                {
                                                    bmpizdvojeniokvir = ListaPrelazaIF[o.IndeksMedija].IzdvojFrejm(iGifTrFrPrelazaLibrary[o.IndeksMedija], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);

                                                    OsveziSlikuLibraryObjekta(o, bmpizdvojeniokvir);
                                                }
                                                else if (tipdispleja == TipDispleja.Grayscale)
                                                {
                                                    bmpizdvojeniokvir = ListaPrelazaIF[o.IndeksMedija].IzdvojFrejmGrayscale(iGifTrFrPrelazaLibrary[o.IndeksMedija], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);

                                                    OsveziSlikuLibraryObjekta(o, bmpizdvojeniokvir);
                                                }
                                                else if (tipdispleja == TipDispleja.RGB)
                                                {
                                                    bmpizdvojeniokvir = ListaPrelazaIF[o.IndeksMedija].IzdvojFrejmRGB(iGifTrFrPrelazaLibrary[o.IndeksMedija], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);

                                                    OsveziSlikuLibraryObjekta(o, bmpizdvojeniokvir);
                                                }
                                            }
                                            catch
                                            {
                                                iGifTrFrPrelazaLibrary[o.IndeksMedija] = 0;
                                            }
                                        }
                                        else
                                        {
                                            iGifTrFrPrelazaLibrary[o.IndeksMedija] = 0;
                                        }

                                        iGifTrFrPrelazaLibrary[o.IndeksMedija] += brojokvirazabrzinu;
                                        if (iGifTrFrPrelazaLibrary[o.IndeksMedija] >= iGifBrFrPrelaza[o.IndeksMedija])
                                        {
                                            iGifTrFrPrelazaLibrary[o.IndeksMedija] = 0;
                                        }
                                    }
                                    #endregion
                                }
                            }
                        }
                        #endregion

                        #region Putanja za Timeline
                        // Timeline path: only items currently scrolled into view are refreshed.
                        if (bOsveziTimeline)
                        {
                            if (TimeLineSelectedIndex != TimeLineSelectedIndexStari)
                            {
                                TimeLineSelectedIndexStari = TimeLineSelectedIndex;
                                flp = (FlowLayoutPanel)tabControlTimeline.TabPages[TimeLineSelectedIndex].Controls[0];
                            }

                            // AutoScrollPosition.X is zero or negative when scrolled, so it is
                            // negated to get a pixel offset.
                            iPomerajSkrolBara = -flp.AutoScrollPosition.X;
                            iSirinaFLPa = flp.Width;
                            // Example: width 800 and slot 140 + 20 = 160 give 5 visible slots. A
                            // scroll of 330 gives start slot 2. With 6 items, 5 + 2 exceeds 6, so
                            // the count is cut to 4 and items 2 to 5 are drawn.
                            iBrojVidljivihDisplejObjekata = (int)Math.Ceiling((decimal)(iSirinaFLPa) / (decimal)(iSirinaDisplejObjekta + iMargineDisplejObjekta));
                            iPocetniDisplejObjekat = (int)(iPomerajSkrolBara) / (iSirinaDisplejObjekta + iMargineDisplejObjekta);
                            if (iBrojVidljivihDisplejObjekata + iPocetniDisplejObjekat > flp.Controls.Count)
                            {
                                iBrojVidljivihDisplejObjekata = flp.Controls.Count - iPocetniDisplejObjekat;
                            }

                            int i;
                            if (flp.Controls.Count > 0)
                            {
                                for (i = iPocetniDisplejObjekat; i < iBrojVidljivihDisplejObjekata + iPocetniDisplejObjekat; i++)
                                {
                                    if (bMainLoopSuspended == true)
                                        break;

                                    // Every control on a timeline panel is treated as a
                                    // DisplejObjekat.
                                    o1 = (DisplejObjekat)flp.Controls[i];

                                    if (o1.Visible)
                                    {
                                        #region Osvezavanje Animacija Timeline
                                        // Frame counts come from the media index, while the
                                        // counter is kept per timeline position, so two copies of
                                        // one animation animate independently.
                                        if (o1.TipElementa == "Animacija" && o1.IndeksMedija < ListaAnimacijaIF.Count)
                                        {
                                            if (iGifTrFrAnimacijaTimeline[i] < iGifBrFrAnimacija[o1.IndeksMedija])
                                            {
                                                if (tipdispleja == TipDispleja.Format8bitaPoPikselu)
                                                {
                                                    // Timeline frames go through the resizing
                                                    // extractors, using the shrink flag and divisor
                                                    // fields and the separate resize buffer.
                                                    bmpizdvojeniokvir = ListaAnimacijaIF[o1.IndeksMedija].IzdvojFrejmiPromeniVelicinu(iGifTrFrAnimacijaTimeline[i], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejmaSaPromenomVelicine, bUmanji, iDeliteljAnimacijePrelazi);

                                                    OsveziSlikuDisplayObjekta(o1, bmpizdvojeniokvir);
                                                }
                                                else if (tipdispleja == TipDispleja.Grayscale)
                                                {
                                                    bmpizdvojeniokvir = ListaAnimacijaIF[o1.IndeksMedija].IzdvojFrejmGrayscaleiPromeniVelicinu(iGifTrFrAnimacijaTimeline[i], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejmaSaPromenomVelicine, bUmanji, iDeliteljAnimacijePrelazi);

                                                    OsveziSlikuDisplayObjekta(o1, bmpizdvojeniokvir);
                                                }
                                                else if (tipdispleja == TipDispleja.RGB)
                                                {
                                                    bmpizdvojeniokvir = ListaAnimacijaIF[o1.IndeksMedija].IzdvojFrejmRGBiPromeniVelicinu(iGifTrFrAnimacijaTimeline[i], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejmaSaPromenomVelicine, bUmanji, iDeliteljAnimacijePrelazi);

                                                    OsveziSlikuDisplayObjekta(o1, bmpizdvojeniokvir);
                                                }
                                            }
                                            else
                                            {
                                                iGifTrFrAnimacijaTimeline[i] = 0;
                                            }

                                            iGifTrFrAnimacijaTimeline[i] += brojokvirazabrzinu;
                                            if (iGifTrFrAnimacijaTimeline[i] >= iGifBrFrAnimacija[o1.IndeksMedija])
                                            {
                                                iGifTrFrAnimacijaTimeline[i] = 0;
                                            }
                                        }
                                        #endregion

                                        #region Osvezavanje Prelaza Timeline
                                        // Wipes on the timeline follow the same draw, advance and
                                        // wrap cycle as animations, with their own counter array.
                                        if (o1.TipElementa == "Prelaz" && o1.IndeksMedija >= 0 && o1.IndeksMedija < ListaPrelazaIF.Count)
                                        {
                                            if (iGifTrFrPrelazaTimeline[i] < iGifBrFrPrelaza[o1.IndeksMedija])
                                            {
                                                if (tipdispleja == TipDispleja.Format8bitaPoPikselu)
                                                {
                                                    bmpizdvojeniokvir = ListaPrelazaIF[o1.IndeksMedija].IzdvojFrejmiPromeniVelicinu(iGifTrFrPrelazaTimeline[i], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejmaSaPromenomVelicine, bUmanji, iDeliteljAnimacijePrelazi);

                                                    OsveziSlikuDisplayObjekta(o1, bmpizdvojeniokvir);
                                                }
                                                else if (tipdispleja == TipDispleja.Grayscale)
                                                {
                                                    bmpizdvojeniokvir = ListaPrelazaIF[o1.IndeksMedija].IzdvojFrejmGrayscaleiPromeniVelicinu(iGifTrFrPrelazaTimeline[i], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejmaSaPromenomVelicine, bUmanji, iDeliteljAnimacijePrelazi);

                                                    OsveziSlikuDisplayObjekta(o1, bmpizdvojeniokvir);
                                                }
                                                else if (tipdispleja == TipDispleja.RGB)
                                                {
                                                    bmpizdvojeniokvir = ListaPrelazaIF[o1.IndeksMedija].IzdvojFrejmRGBiPromeniVelicinu(iGifTrFrPrelazaTimeline[i], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejmaSaPromenomVelicine, bUmanji, iDeliteljAnimacijePrelazi);

                                                    OsveziSlikuDisplayObjekta(o1, bmpizdvojeniokvir);
                                                }
                                            }
                                            else
                                            {
                                                iGifTrFrPrelazaTimeline[i] = 0;
                                            }

                                            iGifTrFrPrelazaTimeline[i] += brojokvirazabrzinu;
                                            if (iGifTrFrPrelazaTimeline[i] >= iGifBrFrPrelaza[o1.IndeksMedija])
                                            {
                                                iGifTrFrPrelazaTimeline[i] = 0;
                                            }
                                        }
                                        #endregion
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                }
                else
                {
                    // Not yet due: waits until _waitHandle is set, then checks the time again.
                    _waitHandle.WaitOne();
                }
            }
        }

        /// <summary>
        /// Signals _waitHandle, releasing one wait in MainLoop.
        /// </summary>
        static void mmtimer_Tick(object sender, EventArgs e)
        {
            _waitHandle.Set();
        }

        /// <summary>
        /// framerate is an index from 0 to 8 that selects a base rate of 60, 30, 20, 15, 12, 10, 8,
        /// 7 or 6. That base is divided by iFramePeriodRatio and scaled by 128 / iFramePeriod. Any
        /// other framerate leaves the rate at 0.
        /// </summary>
        public string TrajanjeAnimPrelaza(double freeze, double numberofframes, double framerate, double loop)
        {
            string strTrajanje = "";
            double dodatnaSporost = 0;

            if (framerate == 0)
            {
                dodatnaSporost = Math.Round(60.0 / iFramePeriodRatio * ((128.0 / iFramePeriod)),2);
            }
            if (framerate == 1)
            {
                dodatnaSporost = Math.Round(30.0 / iFramePeriodRatio * ((128.0 / iFramePeriod)), 2);
            }
            if (framerate == 2)
            {
                dodatnaSporost = Math.Round(20.0 / iFramePeriodRatio * ((128.0 / iFramePeriod)), 2);
            }
            if (framerate == 3)
            {
                dodatnaSporost = Math.Round(15.0 / iFramePeriodRatio * ((128.0 / iFramePeriod)), 2);
            }
            if (framerate == 4)
            {
                dodatnaSporost = Math.Round(12.0 / iFramePeriodRatio * ((128.0 / iFramePeriod)), 2);
            }
            if (framerate == 5)
            {
                dodatnaSporost = Math.Round(10.0 / iFramePeriodRatio * ((128.0 / iFramePeriod)), 2);
            }
            if (framerate == 6)
            {
                dodatnaSporost = Math.Round(8.0 / iFramePeriodRatio * ((128.0 / iFramePeriod)), 2);
            }
            if (framerate == 7)
            {
                dodatnaSporost = Math.Round(7.0 / iFramePeriodRatio * ((128.0 / iFramePeriod)), 2);
            }
            if (framerate == 8)
            {
                dodatnaSporost = Math.Round(6.0 / iFramePeriodRatio * ((128.0 / iFramePeriod)), 2);
            }

            // Example: ratio 1, period 128 and framerate 0 give a rate of 60. With 30 frames,
            // freeze 5 and loop 1, the value is (5 + 30 / 60 * 10) * 2 = 20.
            double trajanje = (freeze + (numberofframes / dodatnaSporost) * 10) * (loop + 1);
            // The string shows the value divided by 10 with two fixed digits after a literal dot.
            // 20 gives "2.00", 12.5 gives "1.25" and 10.5 gives "1.05".
            int desno = (int)(trajanje / 10);
            int levo = (int)(Math.Round(trajanje % 10, 1) * 10);
            string strlevo = levo.ToString();

            if (strlevo.Length == 1)
            {
                strlevo = "0" + strlevo;
            }

            strTrajanje = desno.ToString() + "." + strlevo;

            return strTrajanje;
        }

        /// <summary>
        /// A zero freeze falls back to dTrajanjeFrejma * 10. The value times (loop + 1) is divided
        /// by 10 and rounded to 4 places. For example, freeze 25 and loop 1 give "5". Unlike
        /// TrajanjeAnimPrelaza, the separator here follows the current culture.
        /// </summary>
        public string TrajanjeSlike(double freeze, int loop)
        {
            string strTrajanje = "";

            if (freeze == 0)
            {
                freeze = dTrajanjeFrejma * 10;
            }

            double trajanje = freeze * (loop + 1);

            trajanje = trajanje / 10;
            trajanje = Math.Round(trajanje, 4);
            strTrajanje = trajanje.ToString();

            return strTrajanje;
        }
        #endregion

        /// <summary>
        /// Exports the library items in CopyBufferLibrary. The selected tree node picks the
        /// category and, through a format dialog, the extension, and fonts always use .dnt.
        /// Cancelling the format dialog stops the export before the folder dialog appears.
        /// </summary>
        private void tsmExportElement_Click(object sender, EventArgs e)
        {
            if (POLibrary != null)
            {
                FolderBrowserDialog fd = new FolderBrowserDialog();
                string sPodfolder = "";
                string sEkstenzija = "";
                bool bSpremamFajlove = true;

                if (tvElements.SelectedNode.Level == 1)
                {
                    TreeNode treeNode = tvElements.SelectedNode;

                    if (treeNode.Name == "NodeImages")
                    {
                        sPodfolder = "NodeImages";

                        IzborEkstenzije izborekstenzije = new IzborEkstenzije();
                        izborekstenzije.cmbExtension.Items.Add("Bitmap file (*.bmp)");
                        izborekstenzije.cmbExtension.Items.Add("Jpeg file (*.jpg)");
                        izborekstenzije.cmbExtension.Items.Add("Png file (*.png)");
                        izborekstenzije.cmbExtension.Items.Add("Gif file (*.gif)");
                        izborekstenzije.cmbExtension.SelectedIndex = 0;
                        izborekstenzije.ShowDialog();

                        if (izborekstenzije.DialogResult == DialogResult.OK)
                        {
                            // Each dialog's list order fixes the mapping from selected index to
                            // extension, so the items added above and these checks must change
                            // together.
                            if (izborekstenzije.cmbExtension.SelectedIndex == 0)
                            {
                                sEkstenzija = ".bmp";
                            }

                            if (izborekstenzije.cmbExtension.SelectedIndex == 1)
                            {
                                sEkstenzija = ".jpg";
                            }

                            if (izborekstenzije.cmbExtension.SelectedIndex == 2)
                            {
                                sEkstenzija = ".png";
                            }

                            if (izborekstenzije.cmbExtension.SelectedIndex == 3)
                            {
                                sEkstenzija = ".gif";
                            }
                        }
                        else
                        {
                            bSpremamFajlove = false;
                        }
                    }

                    if (treeNode.Name == "NodeAnimations")
                    {
                        sPodfolder = "NodeAnimations";

                        IzborEkstenzije izborekstenzije = new IzborEkstenzije();
                        izborekstenzije.cmbExtension.Items.Add("Avi file (*.avi)");
                        izborekstenzije.cmbExtension.Items.Add("Gif file (*.gif)");
                        izborekstenzije.cmbExtension.SelectedIndex = 0;
                        izborekstenzije.ShowDialog();

                        if (izborekstenzije.DialogResult == DialogResult.OK)
                        {
                            if (izborekstenzije.cmbExtension.SelectedIndex == 0)
                            {
                                sEkstenzija = ".avi";
                            }

                            if (izborekstenzije.cmbExtension.SelectedIndex == 1)
                            {
                                sEkstenzija = ".gif";
                            }
                        }
                        else
                        {
                            bSpremamFajlove = false;
                        }
                    }

                    if (treeNode.Name == "NodeWipes")
                    {
                        sPodfolder = "NodeWipes";

                        IzborEkstenzije izborekstenzije = new IzborEkstenzije();
                        izborekstenzije.cmbExtension.Items.Add("Avi file (*.avi)");
                        izborekstenzije.cmbExtension.Items.Add("Gif file (*.gif)");
                        izborekstenzije.cmbExtension.SelectedIndex = 0;
                        izborekstenzije.ShowDialog();

                        if (izborekstenzije.DialogResult == DialogResult.OK)
                        {
                            if (izborekstenzije.cmbExtension.SelectedIndex == 0)
                            {
                                sEkstenzija = ".avi";
                            }

                            if (izborekstenzije.cmbExtension.SelectedIndex == 1)
                            {
                                sEkstenzija = ".gif";
                            }
                        }
                        else
                        {
                            bSpremamFajlove = false;
                        }
                    }
                }

                if (tvElements.SelectedNode.Level == 0)
                {
                    TreeNode treeNode = tvElements.SelectedNode;

                    if (treeNode.Name == "NodeFonts")
                    {
                        sPodfolder = "NodeFonts";

                        sEkstenzija = ".dnt";
                    }
                }

                if (bSpremamFajlove)
                {
                    // The folder dialog starts at the last export's parent folder, or at the
                    // user's documents folder on the first export.
                    if (Zadnjifolder.Length > 0)
                    {
                        fd.SelectedPath = Zadnjifolder;
                    }
                    else
                    {
                        fd.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }
                    DialogResult result = fd.ShowDialog(this);

                    if (result == DialogResult.OK)
                    {
                        // The preview loop is stopped and the library panel hidden while files are
                        // written, then both are restored at the end.
                        UgasiMainLoop();

                        TreeNode SelektovaniNode = tvElements.SelectedNode;

                        panelLibrary.Visible = false;

                        UkljuciProgres();
                        PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                        // Progress runs from 0 to the number of selected items and steps once per
                        // item, including items that are refused.
                        PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, CopyBufferLibrary.Count);

                        Cursor SelektovaniCursor = Cursor;

                        Cursor = Cursors.WaitCursor;

                        // GetDirectoryName returns null for a root path, so the stored folder
                        // falls back to an empty string.
                        Zadnjifolder = System.IO.Path.GetDirectoryName(fd.SelectedPath);
                        
                        if (Zadnjifolder == null)
                        {
                            Zadnjifolder = "";
                        }

                        // Offset of the category's first item in flpLibrary, subtracted from each
                        // item's position to get its index within the category.
                        int flp_index = 0;

                        if (sPodfolder == "NodeImages")
                        {
                            flp_index = 0;
                        }

                        if (sPodfolder == "NodeAnimations")
                        {
                            flp_index = iBrojSlika;
                        }

                        if (sPodfolder == "NodeWipes")
                        {
                            flp_index = iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza;
                        }

                        if (sPodfolder == "NodeFonts")
                        {
                            flp_index = iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova;
                        }

                        for (int i = 0; i < CopyBufferLibrary.Count; i++)
                        {
                            // A wipe positioned before the user wipes is an embedded one; it gets
                            // a message box and is not exported.
                            if (sPodfolder == "NodeWipes" && flpLibrary.Controls.GetChildIndex(CopyBufferLibrary[i]) - flp_index < 0)
                            {
                                MessageBox.Show(sCantExportEmbeddedWipe, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                if (sPodfolder != "NodeFonts")
                                {
                                    int index = flpLibrary.Controls.GetChildIndex(CopyBufferLibrary[i]) - flp_index;

                                    string sFajl = CopyBufferLibrary[i].MediaFile;

                                    // Images and animations get a 1-based three-digit prefix. For
                                    // example, category index 4 becomes "005_" followed by the
                                    // media file name, while wipes keep the bare media file name.
                                    if (sPodfolder == "NodeImages")
                                    {
                                        sFajl = (index + 1).ToString("D3") + "_" + CopyBufferLibrary[i].MediaFile;
                                    }
                                    else if (sPodfolder == "NodeAnimations")
                                    {
                                        sFajl = (index + 1).ToString("D3") + "_" + CopyBufferLibrary[i].MediaFile;
                                    }

                                    IzveziElement(fd.SelectedPath + "\\" + sFajl + sEkstenzija, index, sPodfolder);
                                }
                                else
                                {
                                    // Fonts are named after the text of their label.
                                    IzveziElement(fd.SelectedPath + "\\" + CopyBufferLibrary[i].Labela.Text + sEkstenzija, flpLibrary.Controls.GetChildIndex(CopyBufferLibrary[i]) - flp_index, sPodfolder);
                                }
                            }

                            PromeniProgresbar(opensaveprojectprogress.pbProgress, i + 1);
                        }

                        Cursor = SelektovaniCursor;

                        panelLibrary.Visible = true;

                        UgasiProgres();

                        // A fixed half-second pause separates the end of the export from the
                        // restart of the preview loop.
                        Thread.Sleep(500);

                        UkljuciMainLoop();

                        // Clearing and then restoring the selected node makes the tree register a
                        // selection change for the same node.
                        tvElements.SelectedNode = null;
                        tvElements.SelectedNode = SelektovaniNode;
                    }
                }
            }
        }
    }
}
