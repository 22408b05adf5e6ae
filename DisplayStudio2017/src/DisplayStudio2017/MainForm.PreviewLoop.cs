/*
 * Animates the thumbnails in the library panel and the visible clips on the selected timeline tab,
 * and holds a few form handlers, clip-duration helpers and element export. MainLoop runs until
 * bMainLoopSuspended is set. It waits on the shared _waitHandle, which mmtimer_Tick signals, and
 * refreshes at most six times a second. Each refresh extracts one frame per animation or
 * transition and passes it to OsveziSlikuLibraryObjekta or OsveziSlikuDisplayObjekta, which
 * marshal to the control's thread and blit it with GDI. Form-level counter arrays carry each
 * clip's current frame between refreshes. FrejmovaUSekundi turns a framerate code into frames per
 * second for TrajanjeAnimPrelaza, and IzveziElement writes a library element in the format its
 * file extension names.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Reflection;
using System.Linq;
using LORSATRO;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        #region Events


        #region File_Kontekstni_Meni

        /// <summary>
        /// Closes the main form from the File menu; Close raises FormClosing and FormClosed just as
        /// any other way of closing would.
        /// </summary>
        private void tsExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        #endregion File_Kontekstni_Meni

        #region ...
        /// <summary>
        /// Returns the zero-based line of order.txt, in the first DMVFolder of the given Type,
        /// whose file name matches name with extensions ignored, or -1.
        /// </summary>
        private int getMediaIndexByName(string name, int type)
        {
            // FirstOrDefault takes the first folder control in flData whose Type equals type and
            // yields null when there is none.
            DMVFolder folder = (from DMVFolder tb in flData.Controls.OfType<DMVFolder>() where tb.Type == type select tb).FirstOrDefault();

            // Extensions are stripped on both sides, so "intro.gif" matches a line "intro.bmp";
            // the comparison is otherwise exact and case-sensitive.
            name = Path.GetFileNameWithoutExtension(name);
            if (File.Exists(folder.Path + "order.txt"))
            {
                string[] files = File.ReadAllLines(folder.Path + "\\order.txt");
                for (int i = 0; i < files.Length; i++)
                {
                    if (Path.GetFileNameWithoutExtension(files[i]) == name)
                        return i;
                }
            }
            // -1 covers both a missing order file and a name that no line matches.
            return -1;    
        }
        #endregion

        /// <summary>
        /// Clicking the library moves focus and selection to it and drops the timeline copy
        /// selection.
        /// </summary>
        private void MouseDown(object sender, MouseEventArgs e)
        {
            flpLibrary.Focus();
            bLibraryFocus = true;
            ObeleziLibrary();
            bTimelineFocus = false;
            // Each buffered control is invalidated before the list is cleared, so it repaints
            // without the border that flp_Paint draws; after Clear nothing references them any
            // more.
            for (int i = 0; i < CopyBufferTimeline.Count; i++)
            {
                CopyBufferTimeline[i].Invalidate();
            }
            CopyBufferTimeline.Clear();
            POTimeline = null;
        }
        /// <summary>
        /// Draws a 3-pixel highlight border straight onto every control in CopyBufferTimeline
        /// through CreateGraphics, and prunes null entries as it goes.
        /// </summary>
        private void flp_Paint(object sender, PaintEventArgs e)
        {
            for (int i = 0; i < CopyBufferTimeline.Count; i++)
            {
                if (CopyBufferTimeline[i] != null)
                {
                    Graphics g = CopyBufferTimeline[i].CreateGraphics();
                    ControlPaint.DrawBorder(g, CopyBufferTimeline[i].ClientRectangle, SystemColors.Highlight, 3,
                                    ButtonBorderStyle.Solid, SystemColors.Highlight, 3,
                                    ButtonBorderStyle.Solid, SystemColors.Highlight, 3,
                                    ButtonBorderStyle.Solid, SystemColors.Highlight, 3,
                                    ButtonBorderStyle.Solid);
                    g.Dispose();
                }
                else
                {
                    // After RemoveAt the next entry shifts into slot i, so i is stepped back to
                    // test that slot again instead of skipping it.
                    CopyBufferTimeline.RemoveAt(i);
                    i--;
                }
            }

        }

        private void MainForm_Activated(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Runs the start-up steps when the form is first shown.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            TimeBeginPeriod(1);
            // firstRun makes PrikaziAnimacije and UkljuciMainLoop run once even if Shown is raised
            // again; the three Podesi calls after the block run on every raise.
            if (firstRun)
            {
                firstRun = false;
                PrikaziAnimacije();
                UkljuciMainLoop();
            }
            PodesiModRada();
            PodesiBrzinuSerijskeKomunikacije();
            PodesiOneWireCommunication();
            // TopMost is cleared once set-up is done, so other windows can cover the form again.
            TopMost = false;
        }

        /// <summary>
        /// Returns a new bitmap of the same size as imgPic with every pixel's alpha scaled by
        /// imgOpac; imgPic is left as it was, and the caller owns the returned bitmap.
        /// </summary>
        public static Bitmap SetImgOpacity(Image imgPic, float imgOpac)
        {
            Bitmap bmpPic = new Bitmap(imgPic.Width, imgPic.Height);
            Graphics gfxPic = Graphics.FromImage(bmpPic);
            ColorMatrix cmxPic = new ColorMatrix();
            // A new ColorMatrix is the identity, and Matrix33 is its alpha scale; e.g. 0.5 halves
            // each pixel's alpha, and 1 copies the image unchanged.
            cmxPic.Matrix33 = imgOpac;
            ImageAttributes iaPic = new ImageAttributes();
            iaPic.SetColorMatrix(cmxPic, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            gfxPic.DrawImage(imgPic, new Rectangle(0, 0, bmpPic.Width, bmpPic.Height), 0, 0, imgPic.Width, imgPic.Height, GraphicsUnit.Pixel, iaPic);
            gfxPic.Dispose();
            return bmpPic;
        }
        /// <summary>
        /// Returns field cast to FlowLayoutPanel, reading it on the control's own thread; a control
        /// of any other type throws InvalidCastException in the cast.
        /// </summary>
        private FlowLayoutPanel UcitajFLP(Control field)
        {
            FlowLayoutPanel ret = null;
            if (field.InvokeRequired)
            {
                // Invoke blocks until the delegate has run on the UI thread, so ret is set before
                // the return below; on that thread the recursive call takes the else branch.
                field.Invoke(new MethodInvoker(delegate {
                    ret = UcitajFLP(field);
                }));
            }
                
            else
                ret = (FlowLayoutPanel)field;
            return ret;
        }
        /// <summary>
        /// Reads the tab control's SelectedIndex on its own thread with the same Invoke-and-recurse
        /// pattern as UcitajFLP; ret keeps 0 only until that read replaces it.
        /// </summary>
        private int SelektovaniTapPage(TabControlReorder field)
        {
            int ret = 0;
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate
                {
                    ret = SelektovaniTapPage(field);
                }));
            }
            else
                ret = field.SelectedIndex;
            return ret;
        }

        #endregion Events

        #region Osvezavanje_Slika_OnTimer

        public void MainLoopKOMENTARISAN()
        {
        }

        /// <summary>
        /// Copies bmpslika onto the library object's Slika surface at its top-left corner,
        /// marshalling to the control's thread first when called from another one.
        /// </summary>
        private void OsveziSlikuLibraryObjekta(LibraryObjekat libraryobjekat, Bitmap bmpslika)
        {
            if (libraryobjekat.InvokeRequired)
            {
                libraryobjekat.Invoke(new MethodInvoker(delegate
                {
                    OsveziSlikuLibraryObjekta(libraryobjekat, bmpslika);
                }));
            }
            else
            {
                // These GDI handles are form fields and are kept apart from the DO set used by
                // OsveziSlikuDisplayObjekta, so the two methods never overwrite each other's
                // handles.
                eLO = libraryobjekat.Slika.CreateGraphics();
                pTargetLO = eLO.GetHdc();
                pSourceLO = CreateCompatibleDC(pTargetLO);
                // GetHbitmap creates a new GDI bitmap from bmpslika on each call, and selecting it
                // into the memory DC gives BitBlt a source to copy from.
                pOrigLO = SelectObject(pSourceLO, bmpslika.GetHbitmap());
                BitBlt(pTargetLO, 0, 0, bmpslika.Width, bmpslika.Height, pSourceLO, 0, 0, TernaryRasterOperations.SRCCOPY);
                // Selecting the original object back returns the bitmap made above, which can only
                // be deleted once it is no longer selected into a DC; this keeps each call from
                // leaving a GDI bitmap behind.
                pNewLO = SelectObject(pSourceLO, pOrigLO);
                DeleteObject(pNewLO);
                // The memory DC is deleted, then the target HDC is released, before the Graphics
                // is disposed; ReleaseHdc must come while eLO is still alive.
                DeleteDC(pSourceLO);
                eLO.ReleaseHdc(pTargetLO);
                eLO.Dispose();
            }
        }

        /// <summary>
        /// Same GDI path as OsveziSlikuLibraryObjekta, but it draws onto a timeline object and at
        /// the offset iPomerajX, iPomerajY.
        /// </summary>
        private void OsveziSlikuDisplayObjekta(DisplejObjekat displejobjekat, Bitmap bmpslika)
        {
            if (displejobjekat.InvokeRequired)
            {
                displejobjekat.Invoke(new MethodInvoker(delegate
                {
                    OsveziSlikuDisplayObjekta(displejobjekat, bmpslika);
                }));
            }
            else
            {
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
        }

        /// <summary>
        /// Refresh loop: each pass that is due draws the next frame of every visible animation and
        /// transition in the library, then in the visible part of the selected timeline tab.
        /// </summary>
        public void MainLoop()
        {
            // period is the number of refreshes allowed per second.
            double period = 6;
            // inkrement is how many frames each counter moves per refresh.
            int inkrement = 1;
            // counter starts at 0, so the first pass through the loop is already due and refreshes
            // at once.
            long counter = 0L;
            long tickStamp = 0L;
            // framesFreq is the Stopwatch ticks between refreshes; e.g. with a Frequency of
            // 10,000,000 it is about 1,666,667 ticks, or roughly 166.7 ms.
            double framesFreq = System.Diagnostics.Stopwatch.Frequency / period;
            IzdvajanjeFrejmova ifSelected = new IzdvajanjeFrejmova();
            // The timeline panel is looked up once here and again only when the selected tab index
            // changes further down.
            FlowLayoutPanel flpMain = (FlowLayoutPanel)tabControlTimeline.TabPages[TimeLineSelectedIndex].Controls[0];

            LibraryObjekat lObjekat = null;
            DisplejObjekat dObjekat = null;
            Bitmap bmpSlika = null;

            // The flag is tested here and inside both item loops, so setting it ends the current
            // pass early and then ends the loop.
            while (!bMainLoopSuspended)
            {
                tickStamp = System.Diagnostics.Stopwatch.GetTimestamp();
                // A refresh runs only once framesFreq ticks have passed since the last one began;
                // otherwise the thread waits for the next timer signal.
                if (tickStamp >= counter + framesFreq)
                {
                    framesFreq = System.Diagnostics.Stopwatch.Frequency / period;
                    // counter is taken when this refresh starts, so the next one falls due
                    // framesFreq ticks after this start, however long the drawing takes.
                    counter = System.Diagnostics.Stopwatch.GetTimestamp();


                    #region OsvezavanjeOknoObjekata
                    // Both panes are refreshed only while TimeLineSelectedIndex names an existing
                    // tab.
                    if (TimeLineSelectedIndex < tabControlTimeline.TabPages.Count)
                    {
                        if (bOsveziLibrary)
                        {
                            if (flpLibrary.Controls.Count > 0)
                            {
                                for (int i = 0; i < flpLibrary.Controls.Count; i++)
                                {
                                    if (bMainLoopSuspended)
                                    {
                                        break;
                                    }

                                    // Hidden library controls are skipped, and their frame
                                    // counters do not move.
                                    if (flpLibrary.Controls[i].Visible)
                                    {
                                        // The cast assumes that every control in flpLibrary is a
                                        // LibraryObjekat.
                                        lObjekat = (LibraryObjekat)flpLibrary.Controls[i];
                                        if (lObjekat.TipElementa == "Animacija")
                                        {
                                            // The library lists images first, so i - iBrojSlika is
                                            // the animation slot; e.g. with 3 images, control 5 is
                                            // animation slot 2, and the check keeps that slot
                                            // inside ListaAnimacijaIF.
                                            if (i - iBrojSlika >= 0 && i - iBrojSlika < ListaAnimacijaIF.Count)
                                            {
                                                // A counter below the frame count draws that frame;
                                                // a counter at or past it, which happens when the
                                                // count shrank, is reset to 0 and nothing is drawn
                                                // this pass.
                                                if (iGifTrFrAnimacijaLibrary[i - iBrojSlika] < iGifBrFrAnimacija[i - iBrojSlika])
                                                {
                                                    try
                                                    {
                                                        // tipdispleja selects the BW, Grayscale or RGB
                                                        // extractor; any other value draws nothing, but the
                                                        // counter still advances below.
                                                        if (tipdispleja == TipDispleja.BW)
                                                        {
                                                            bmpSlika = ListaAnimacijaIF[lObjekat.IndeksMedija].IzdvojFrejm(iGifTrFrAnimacijaLibrary[lObjekat.IndeksMedija], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);
                                                            OsveziSlikuLibraryObjekta(lObjekat, bmpSlika);
                                                        }
                                                        else if (tipdispleja == TipDispleja.Grayscale)
                                                        {
                                                            bmpSlika = ListaAnimacijaIF[lObjekat.IndeksMedija].IzdvojFrejmGrayscale(iGifTrFrAnimacijaLibrary[lObjekat.IndeksMedija], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);
                                                            OsveziSlikuLibraryObjekta(lObjekat, bmpSlika);
                                                        }
                                                        else if (tipdispleja == TipDispleja.RGB)
                                                        {
                                                            bmpSlika = ListaAnimacijaIF[lObjekat.IndeksMedija].IzdvojFrejmRGB(iGifTrFrAnimacijaLibrary[lObjekat.IndeksMedija], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);
                                                            OsveziSlikuLibraryObjekta(lObjekat, bmpSlika);
                                                        }
                                                    }
                                                    catch
                                                    {
                                                        // A failed extraction resets the counter to 0, and
                                                        // the increment below then makes it 1, so the next
                                                        // refresh tries frame 1.
                                                        iGifTrFrAnimacijaLibrary[i - iBrojSlika] = 0;
                                                    }
                                                }
                                                else
                                                {
                                                    iGifTrFrAnimacijaLibrary[i - iBrojSlika] = 0;
                                                }
                                                // The counter wraps at the frame count; e.g. with 4
                                                // frames, after frame 3 it becomes 4 and is set back
                                                // to 0, giving 0,1,2,3,0.
                                                iGifTrFrAnimacijaLibrary[i - iBrojSlika] += inkrement;
                                                if (iGifTrFrAnimacijaLibrary[i - iBrojSlika] >= iGifBrFrAnimacija[i - iBrojSlika])
                                                {
                                                    iGifTrFrAnimacijaLibrary[i - iBrojSlika] = 0;
                                                }
                                            }
                                        }

                                        if (lObjekat.TipElementa == "Prelaz")
                                        {
                                            // A negative IndeksMedija leaves the transition
                                            // unanimated.
                                            if (lObjekat.IndeksMedija >= 0)
                                            {
                                                // Transitions come after the images, the animations
                                                // and the built-in transitions; e.g. with 3, 2 and 4
                                                // of those, control 10 is transition slot 1.
                                                if (i - iBrojSlika - iBrojAnimacija - iBrojUgradjenihPrelaza >= 0 && i - iBrojSlika - iBrojAnimacija - iBrojUgradjenihPrelaza < ListaPrelazaIF.Count)
                                                {
                                                    if (iGifTrFrPrelazaLibrary[i - iBrojSlika - iBrojAnimacija - this.iBrojUgradjenihPrelaza] < iGifBrFrPrelaza[i - iBrojSlika - iBrojAnimacija - this.iBrojUgradjenihPrelaza])
                                                    {
                                                        try
                                                        {
                                                            if (tipdispleja == TipDispleja.BW)
                                                            {
                                                                //IzdvajanjeFrejmova.IzdvojFrejm
                                                                bmpSlika = ListaPrelazaIF[lObjekat.IndeksMedija].IzdvojFrejm(iGifTrFrPrelazaLibrary[lObjekat.IndeksMedija], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);
                                                                OsveziSlikuLibraryObjekta(lObjekat, bmpSlika);
                                                            }
                                                            else if (tipdispleja == TipDispleja.Grayscale)
                                                            {
                                                                //IzdvajanjeFrejmova.IzdvojFrejmGrayscale
                                                                bmpSlika = ListaPrelazaIF[lObjekat.IndeksMedija].IzdvojFrejmGrayscale(iGifTrFrPrelazaLibrary[lObjekat.IndeksMedija], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);
                                                                OsveziSlikuLibraryObjekta(lObjekat, bmpSlika);
                                                            }
                                                            else if (tipdispleja == TipDispleja.RGB)
                                                            {
                                                                //IzdvajanjeFrejmova.IzdvojFrejmRGB
                                                                bmpSlika = ListaPrelazaIF[lObjekat.IndeksMedija].IzdvojFrejmRGB(iGifTrFrPrelazaLibrary[lObjekat.IndeksMedija], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);
                                                                OsveziSlikuLibraryObjekta(lObjekat, bmpSlika);
                                                            }
                                                        }
                                                        catch
                                                        {
                                                            iGifTrFrPrelazaLibrary[lObjekat.IndeksMedija] = 0;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        iGifTrFrPrelazaLibrary[lObjekat.IndeksMedija] = 0;
                                                    }
                                                    // The transition counter advances and wraps in the
                                                    // same way as the animation counter above.
                                                    iGifTrFrPrelazaLibrary[lObjekat.IndeksMedija] += inkrement;
                                                    if (iGifTrFrPrelazaLibrary[lObjekat.IndeksMedija] >= iGifBrFrPrelaza[lObjekat.IndeksMedija])
                                                    {
                                                        iGifTrFrPrelazaLibrary[lObjekat.IndeksMedija] = 0;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        #endregion OsvezavanjeOknoObjekata

                        #region OsvezavanjeTimelineOkna
                        // Only the timeline objects scrolled into view are animated.
                        if (bOsveziTimeline)
                        {
                            // When the selected tab changes, the panel is fetched again and the
                            // new index is remembered, so the lookup happens once per change.
                            if (TimeLineSelectedIndex != TimeLineSelectedIndexStari)
                            {
                                TimeLineSelectedIndexStari = TimeLineSelectedIndex;

                                flpMain = (FlowLayoutPanel)tabControlTimeline.TabPages[TimeLineSelectedIndex].Controls[0];
                            }
                            // AutoScrollPosition.X is zero or negative once scrolled, so negating
                            // it gives the pixels scrolled; e.g. -250 becomes 250.
                            iPomerajSkrolBara = -flpMain.AutoScrollPosition.X;
                            iSirinaFLPa = flpMain.Width;
                            // Rounding up counts a partly shown object; e.g. a width of 1000 with
                            // objects of 90 plus a margin of 10 gives 10 visible.
                            iBrojVidljivihDisplejObjekata = (int)Math.Ceiling((decimal)iSirinaFLPa / (decimal)(iSirinaDisplejObjekta + iMargineDisplejObjekta));
                            // Integer division gives the first object at least partly in view;
                            // e.g. 250 / 100 = 2. With 8 controls, the cap below then cuts the 10
                            // visible to 6, so the loop covers objects 2 to 7.
                            iPocetniDisplejObjekat = iPomerajSkrolBara / (iSirinaDisplejObjekta + iMargineDisplejObjekta);
                            // This caps the visible count at the controls from the first visible one
                            // on, so neither a short nor a scrolled timeline is indexed past its end.
                            if (iBrojVidljivihDisplejObjekata + iPocetniDisplejObjekat > flpMain.Controls.Count)
                                iBrojVidljivihDisplejObjekata = flpMain.Controls.Count - iPocetniDisplejObjekat;
                            if (flpMain.Controls.Count > 0)
                            {
                                for (int iy = iPocetniDisplejObjekat; iy < iBrojVidljivihDisplejObjekata + iPocetniDisplejObjekat; iy++)
                                {
                                    if (bMainLoopSuspended)
                                    {
                                        break;
                                    }

                                    // The cast assumes that every control in the timeline panel is
                                    // a DisplejObjekat.
                                    dObjekat = (DisplejObjekat)flpMain.Controls[iy];
                                    if (dObjekat.Visible)
                                    {
                                        if (dObjekat.TipElementa == "Animacija")
                                        {
                                            // Counters are indexed by timeline position iy, while
                                            // frame counts come from the media, so two placements
                                            // of the same animation each keep their own frame.
                                            if (dObjekat.IndeksMedija < ListaAnimacijaIF.Count)
                                            {
                                                // As in the library, a counter at or past the frame
                                                // count is reset without drawing; the extractors
                                                // here also resize, using bUmanji and
                                                // iDeliteljAnimacijePrelazi.
                                                if (iGifTrFrAnimacijaTimeline[iy] < iGifBrFrAnimacija[dObjekat.IndeksMedija])
                                                {
                                                    if (tipdispleja == TipDispleja.BW)
                                                    {
                                                        bmpSlika = ListaAnimacijaIF[dObjekat.IndeksMedija].IzdvojFrejmiPromeniVelicinu(iGifTrFrAnimacijaTimeline[iy], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejmaSaPromenomVelicine, bUmanji, iDeliteljAnimacijePrelazi);
                                                        OsveziSlikuDisplayObjekta(dObjekat, bmpSlika);
                                                    }
                                                    else if (tipdispleja == TipDispleja.Grayscale)
                                                    {
                                                        bmpSlika = ListaAnimacijaIF[dObjekat.IndeksMedija].IzdvojFrejmGrayscaleiPromeniVelicinu(iGifTrFrAnimacijaTimeline[iy], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejmaSaPromenomVelicine, bUmanji, iDeliteljAnimacijePrelazi);
                                                        OsveziSlikuDisplayObjekta(dObjekat, bmpSlika);
                                                    }
                                                    else if (tipdispleja == TipDispleja.RGB)
                                                    {
                                                        bmpSlika = ListaAnimacijaIF[dObjekat.IndeksMedija].IzdvojFrejmRGBiPromeniVelicinu(iGifTrFrAnimacijaTimeline[iy], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejmaSaPromenomVelicine, bUmanji, iDeliteljAnimacijePrelazi);
                                                        OsveziSlikuDisplayObjekta(dObjekat, bmpSlika);
                                                    }
                                                }
                                                else
                                                {
                                                    iGifTrFrAnimacijaTimeline[iy] = 0;
                                                }
                                                // Same wrap as in the library; e.g. with 5 frames
                                                // the counter runs 0 to 4 and back to 0.
                                                iGifTrFrAnimacijaTimeline[iy] += inkrement;
                                                if (iGifTrFrAnimacijaTimeline[iy] >= iGifBrFrAnimacija[dObjekat.IndeksMedija])
                                                {
                                                    iGifTrFrAnimacijaTimeline[iy] = 0;
                                                }
                                            }
                                        }

                                        if (dObjekat.TipElementa == "Prelaz")
                                        {
                                            // Transitions on the timeline check both bounds of
                                            // IndeksMedija before it indexes ListaPrelazaIF and
                                            // iGifBrFrPrelaza.
                                            if (dObjekat.IndeksMedija >= 0 && dObjekat.IndeksMedija < ListaPrelazaIF.Count)
                                            {
                                                if (iGifTrFrPrelazaTimeline[iy] < iGifBrFrPrelaza[dObjekat.IndeksMedija])
                                                {
                                                    if (tipdispleja == TipDispleja.BW)
                                                    {
                                                        // IzdvojFrejmiPromeniVelicinu
                                                        bmpSlika = ListaPrelazaIF[dObjekat.IndeksMedija].IzdvojFrejmiPromeniVelicinu(iGifTrFrPrelazaTimeline[iy], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejmaSaPromenomVelicine, bUmanji, iDeliteljAnimacijePrelazi);
                                                        OsveziSlikuDisplayObjekta(dObjekat, bmpSlika);
                                                    }
                                                    else if (tipdispleja == TipDispleja.Grayscale)
                                                    {
                                                        // IzdvojFrejmGrayscaleiPromeniVelicinu
                                                        bmpSlika = ListaPrelazaIF[dObjekat.IndeksMedija].IzdvojFrejmGrayscaleiPromeniVelicinu(iGifTrFrPrelazaTimeline[iy], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejmaSaPromenomVelicine, bUmanji, iDeliteljAnimacijePrelazi);
                                                        OsveziSlikuDisplayObjekta(dObjekat, bmpSlika);
                                                    }
                                                    else if (tipdispleja == TipDispleja.RGB)
                                                    {
                                                        // IzdvojFrejmRGBiPromeniVelicinu
                                                        bmpSlika = ListaPrelazaIF[dObjekat.IndeksMedija].IzdvojFrejmRGBiPromeniVelicinu(iGifTrFrPrelazaTimeline[iy], iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejmaSaPromenomVelicine, bUmanji, iDeliteljAnimacijePrelazi);
                                                        OsveziSlikuDisplayObjekta(dObjekat, bmpSlika);
                                                    }
                                                }
                                                else
                                                {
                                                    iGifTrFrPrelazaTimeline[iy] = 0;
                                                }
                                                // The transition counter for position iy advances
                                                // and wraps at its media's frame count.
                                                iGifTrFrPrelazaTimeline[iy] += inkrement;
                                                if (iGifTrFrPrelazaTimeline[iy] >= iGifBrFrPrelaza[dObjekat.IndeksMedija])
                                                {
                                                    iGifTrFrPrelazaTimeline[iy] = 0;
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                        #endregion OsvezavanjaFlowLayoutPanela
                    }


                }
                else
                {
                    // The thread blocks until mmtimer_Tick sets the handle, then tests the
                    // timestamp again, so refreshes fall on timer ticks at or after the due time.
                    _waitHandle.WaitOne();
                }
            }
        }

        /// <summary>
        /// Timer callback whose only job is to set the shared wait handle, releasing a MainLoop
        /// blocked in WaitOne.
        /// </summary>
        private static void mmtimer_Tick(object sender, EventArgs e)
        {
            _waitHandle.Set();
        }

        #endregion Osvezavanje_Slika_OnTimer

        #region Funkcije_Program_Menu



        /// <summary>
        /// The frames per second a framerate code (the index of the frame rate lists) stands for.
        /// Codes 0 to 9 select base rates from 60 down to 5 fps, scaled by iFramePeriodRatio and
        /// 128/iFramePeriod. Any other code gives 0.
        /// </summary>
        public double FrejmovaUSekundi(double framerate)
        {
            double framerateFloat = 0;
            // Each code is tested on its own and at most one can match; a non-integer such as 2.5,
            // or a code above 9, returns 0.
            if (framerate == 0)
            {
                // E.g. with iFramePeriodRatio 1 and iFramePeriod 128, code 0 gives 60; with
                // iFramePeriod 64 it gives 120.
                framerateFloat = Math.Round((60d / this.iFramePeriodRatio) * (128d / this.iFramePeriod), 2);
            }
            if (framerate == 1)
            {
                framerateFloat = Math.Round((30d / this.iFramePeriodRatio) * (128d / this.iFramePeriod), 2);
            }
            if (framerate == 2)
            {

                framerateFloat = Math.Round((20d / this.iFramePeriodRatio) * (128d / this.iFramePeriod), 2);
            }
            if (framerate == 3)
            {

                framerateFloat = Math.Round((15d / this.iFramePeriodRatio) * (128d / this.iFramePeriod), 2);
            }
            if (framerate == 4)
            {
                framerateFloat = Math.Round((12d / this.iFramePeriodRatio) * (128d / this.iFramePeriod), 2);
            }
            if (framerate == 5)
            {

                framerateFloat = Math.Round((10d / this.iFramePeriodRatio) * (128d / this.iFramePeriod), 2);
            }
            if (framerate == 6)
            {

                framerateFloat = Math.Round((8d / this.iFramePeriodRatio) * (128d / this.iFramePeriod), 2);
            }
            if (framerate == 7)
            {

                // Rounding keeps two decimals; e.g. code 7 with ratio 3 and period 128 gives 7/3 =
                // 2.333..., returned as 2.33.
                framerateFloat = Math.Round((7d / this.iFramePeriodRatio) * (128d / this.iFramePeriod), 2);
            }
            if (framerate == 8)
            {

                framerateFloat = Math.Round((6d / this.iFramePeriodRatio) * (128d / this.iFramePeriod), 2);
            }
            if (framerate == 9)
            {

                framerateFloat = Math.Round((5d / this.iFramePeriodRatio) * (128d / this.iFramePeriod), 2);
            }
            return framerateFloat;
        }

        /// <summary>
        /// Returns the clip duration in seconds as "s.hh", with freeze and the result's working
        /// value in tenths of a second, at the rate FrejmovaUSekundi gives for the framerate code.
        /// </summary>
        public string TrajanjeAnimPrelaza(double freeze, double numberofframes, double framerate, double loop)
        {
            string ret = "";
            double framerateFloat = FrejmovaUSekundi(framerate);
            // temp is the total in tenths: frames / fps * 10 turns the play time into tenths
            // before the freeze is added, and loop + 1 counts the plays. E.g. freeze 5 with 30
            // frames at 15 fps is 5 + 20 = 25, and loop 1 makes it 50.
            double temp = (freeze + numberofframes / framerateFloat*10) * (loop + 1);
            // The whole seconds are the tenths divided by 10; e.g. 50 gives 5.
            var vtempInt = (int)(temp / 10);
            // The leftover tenths, rounded to one decimal and multiplied by 10, give hundredths of
            // a second; e.g. temp 23.47 leaves 3.47, which rounds to 3.5 and becomes 35, so the
            // result is "2.35".
            var vtempFloatString = (int)(Math.Round(temp % 10, 1) * 10);
            string _vtempFloatString = vtempFloatString.ToString();
            // A single digit is padded so the part after the point always has two digits; e.g. 50
            // leaves 0, which becomes "00", giving "5.00".
            if (_vtempFloatString.Length == 1)
            {
                _vtempFloatString = "0" + _vtempFloatString;
            }
            ret = vtempInt.ToString() + "." + _vtempFloatString;
            return ret;
        }


        /// <summary>
        /// Returns an image's display time in seconds, where freeze is in tenths and loop counts
        /// the repeats after the first showing.
        /// </summary>
        public string TrajanjeSlike(double freeze, int loop)
        {
            string ret = "";
            // A freeze of 0 falls back to dTrajanjeFrejma times 10 as the per-showing time.
            if (freeze == 0)
            {
                freeze = dTrajanjeFrejma * 10;
            }
            // E.g. freeze 15 with loop 2 is 45 tenths, which becomes 4.5 seconds.
            double dTrajanje = freeze* (loop+1);
            dTrajanje /= 10;
            dTrajanje = Math.Round(dTrajanje, 4);
            // ToString uses the current culture, so the decimal separator can differ from the
            // fixed "." that TrajanjeAnimPrelaza writes.
            ret =dTrajanje.ToString();
            return ret;
        }
        #endregion Funkcije_Program_Menu

        #region Drag_Drop
        /// <summary>
        /// Shows a fixed message and exports nothing; the import menu handler below does the same
        /// for import.
        /// </summary>
        private void tsmExportElement_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Nije implementiran eksport!");
        }

        private void tsmAddElement_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Nije implementiran import!");
        }
        /// <summary>
        /// Writes the library element at indeks of the kind sTipElementa names to sFajlIzvoz, with
        /// the output format chosen by the file's extension.
        /// </summary>
        private void IzveziElement(string sFajlIzvoz, int indeks, string sTipElementa)
        {
            if (sTipElementa == "NodeImages")
            {
                // Both image kinds load the source from fajloviSlike, and the loaded bitmap is
                // disposed after saving.
                Bitmap slika = (Bitmap)Image.FromFile(fajloviSlike[indeks].FullName);
                // The extension is the text after the last dot, compared in upper case, so "x.Png"
                // and "x.PNG" both save as PNG; a name with no dot yields the whole name.
                string common = sFajlIzvoz.Substring(sFajlIzvoz.LastIndexOf(".") + 1);
                // Only BMP, JPG, PNG and GIF are written; any other extension, such as "jpeg",
                // saves nothing, though the bitmap is still disposed.
                if (common.ToUpper() == "BMP")
                {
                    slika.Save(sFajlIzvoz, ImageFormat.Bmp);
                }
                else if (common.ToUpper() == "JPG")
                {
                    slika.Save(sFajlIzvoz, ImageFormat.Jpeg);
                }
                else if (common.ToUpper() == "PNG")
                {
                    slika.Save(sFajlIzvoz, ImageFormat.Png);
                }
                else if (common.ToUpper() == "GIF")
                {
                    slika.Save(sFajlIzvoz, ImageFormat.Gif);
                }
                slika.Dispose();
            }
            if (sTipElementa == "NodeFloatingImages")
            {
                Bitmap slika = (Bitmap)Image.FromFile(fajloviSlike[indeks].FullName);
                string common = sFajlIzvoz.Substring(sFajlIzvoz.LastIndexOf(".") + 1);
                if (common.ToUpper() == "BMP")
                {
                    slika.Save(sFajlIzvoz, ImageFormat.Bmp);
                }
                else if (common.ToUpper() == "JPG")
                {
                    slika.Save(sFajlIzvoz, ImageFormat.Jpeg);
                }
                else if (common.ToUpper() == "PNG")
                {
                    slika.Save(sFajlIzvoz, ImageFormat.Png);
                }
                else if (common.ToUpper() == "GIF")
                {
                    slika.Save(sFajlIzvoz, ImageFormat.Gif);
                }
                slika.Dispose();
            }
            if (sTipElementa == "NodeAnimations")
            {
                string common = sFajlIzvoz.Substring(sFajlIzvoz.LastIndexOf(".") + 1);
                if (common.ToUpper() == "AVI")
                {
                    // Animations of both kinds pass 0 as the last argument to the AVI and GIF
                    // writers, and wipes pass 1.
                    NekompresovaniFormatuAvi(sFajlIzvoz, indeks, 0);
                }
                if (common.ToUpper() == "GIF")
                {
                    NekompresovaniFormatuGif(sFajlIzvoz, indeks, 0);
                }
            }
            if (sTipElementa == "NodeFloatingAnimations")
            {
                string common = sFajlIzvoz.Substring(sFajlIzvoz.LastIndexOf(".") + 1);
                if (common.ToUpper() == "AVI")
                {
                    NekompresovaniFormatuAvi(sFajlIzvoz, indeks, 0);
                }
                if (common.ToUpper() == "GIF")
                {
                    NekompresovaniFormatuGif(sFajlIzvoz, indeks, 0);
                }
            }
            if (sTipElementa == "NodeWipes")
            {
                string common = sFajlIzvoz.Substring(sFajlIzvoz.LastIndexOf(".") + 1);
                if (common.ToUpper() == "AVI")
                {
                    NekompresovaniFormatuAvi(sFajlIzvoz, indeks, 1);
                }
                if (common.ToUpper() == "GIF")
                {
                    NekompresovaniFormatuGif(sFajlIzvoz, indeks, 1);
                }
            }
            if (sTipElementa == "NodeFonts")
            {
                // Fonts are copied byte for byte from fajloviFontovi, and an existing file at
                // sFajlIzvoz is overwritten.
                File.Copy(fajloviFontovi[indeks].FullName, sFajlIzvoz, true);
            }
        }
        #endregion Drag-Drop
    }
}
