/*
 * Plays back frames of the edited media in a preview area of the form. Each frame's bytes are
 * expanded into enlarged pixel cells of a 24-bit bitmap, which is then copied to the screen with
 * GDI. Two WinForms timers drive playback: timerPlay acts as a one-shot that starts timerFrame,
 * and timerFrame draws one frame per tick and resets its own interval to hold the chosen FPS. When
 * the last frame has been shown, timerFrame hands control back to timerPlay, so playback loops.
 * Play, Pause, Stop, frame-by-frame mode and the slider share iTrenutniFrejm and the
 * bTimerPlayPauziran and bTimerFramePauziran flags, which decide whether Play resumes or restarts
 * from frame 0. The file also asks to save unsaved changes on window close, handles zoom and the
 * two pixel color pickers, and counts the frames in raw data for each display type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Diagnostics;
namespace DisplayStudio2017
{
    public partial class MediaEditor : Form
    {
        #region Private Section

        #region Drawing Section

        #region Methods

        #region Main Method

        /// <summary>
        /// Expands buffPreview into rgbValuesPreview. Source rows are read bottom-up, each
        /// iSirinaDispleja*3+iRazlikaStrideBuffPreview bytes long. Every display pixel becomes an
        /// iRazmakPreview-wide cell holding an iSirKPreview by iSirKPreview square of its color,
        /// and bytes outside that square keep whatever rgbValuesPreview already holds. Both buffers
        /// must be sized for the current display and zoom before this runs.
        /// </summary>
        private void IscrtajFrejmnaEkranuPreview()
        {
            #region Drawing on Screen

            #region Preview

            // The bitmap is locked only while its bytes are replaced; UnlockBits below must run
            // before RotateFlip or GetHbitmap touch it.
            bmpDataPreview = bmpSlikaPreview.LockBits(rectPreview, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            ptrPreview = bmpDataPreview.Scan0;

            if (bSegmentacijaDispleja == false)
            {
                int i, j, k, l, m, n;

                m = 0;

                l = 0;

                j = 0;

                k = 0;

                // One display row spans iRazmakPreview bitmap rows, each
                // iSirinaDispleja*3*iRazmakPreview bytes plus iRazlikaStrideFrejmPreview padding.
                // Example: width 4, iRazmakPreview 3 and padding 0 give 36-byte bitmap rows and
                // 108 bytes per display row.
                int StrideFramePreview = (iSirinaDispleja * 3 * iRazmakPreview + iRazlikaStrideFrejmPreview) * iRazmakPreview;

                int XIdentiti = 3 * iRazmakPreview;

                // Added after each square row of iSirKPreview*3 bytes so that l lands on the same
                // column one bitmap row lower. With the example above and iSirKPreview 2, this is
                // 6 + 30 = 36, exactly one bitmap row.
                int OduzimanjeX = (iSirinaDispleja * iRazmakPreview - iSirKPreview) * 3 + iRazlikaStrideFrejmPreview;

                // Offset of the last source row; subtracting m rows from it makes display row m
                // come from source row iVisinaDispleja-1-m.
                int YIdentiti = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuffPreview);

                int StrideBuffPreview = iSirinaDispleja * 3 + iRazlikaStrideBuffPreview;

                if (bOblikKrsta == false)
                {
                    for (i = 0; i < iSirinaDispleja; i++)
                    {
                        for (m = 0; m < iVisinaDispleja; m++)
                        {

                            // Source offset of column i in display row m, counted from the bottom
                            // of buffPreview.
                            n = YIdentiti - m * StrideBuffPreview + i * 3;

                            // First byte of the top-left corner of the cell for pixel (i, m) in
                            // the bitmap.
                            l = m * StrideFramePreview + i * XIdentiti;

                            for (j = 0; j < iSirKPreview; j++)
                            {
                                for (k = 0; k < iSirKPreview; k++)
                                {
                                    // The three color bytes are copied in the same order, one cell
                                    // pixel at a time.
                                    rgbValuesPreview[l + 2] = buffPreview[n + 2];

                                    rgbValuesPreview[l + 1] = buffPreview[n + 1];

                                    rgbValuesPreview[l + 0] = buffPreview[n + 0];

                                    l = l + 3;
                                }

                                l = l + OduzimanjeX;
                            }
                        }
                    }
                }
                else
                {
                    for (i = 0; i < iSirinaDispleja; i++)
                    {
                        for (l = 0; l < iVisinaDispleja; l++)
                        {
                            // Draws only a plus-shaped region built from thirds of
                            // iVisinaDispleja: the middle third of columns in every row, and the
                            // left and right thirds only in the middle third of rows. Columns are
                            // also measured against the height, so columns at or beyond
                            // iVisinaDispleja are never drawn. Example: height 9 draws columns 3
                            // to 5 in all rows, and columns 0 to 2 and 6 to 8 only in rows 3 to 5.
                            if ((i < iVisinaDispleja / 3 && l >= iVisinaDispleja / 3 && l < 2 * iVisinaDispleja / 3) || (i >= iVisinaDispleja / 3 && i < 2 * iVisinaDispleja / 3) || ((i >= 2 * iVisinaDispleja / 3) && i < iVisinaDispleja && (l >= iVisinaDispleja / 3 && l < 2 * iVisinaDispleja / 3)))
                            {
                                // Here l is the display row and m the destination offset, the
                                // reverse of the branch above.
                                n = YIdentiti - l * StrideBuffPreview + i * 3;

                                m = l * StrideFramePreview + i * XIdentiti;

                                for (j = 0; j < iSirKPreview; j++)
                                {
                                    for (k = 0; k < iSirKPreview; k++)
                                    {
                                        rgbValuesPreview[m + 2] = buffPreview[n + 2];

                                        rgbValuesPreview[m + 1] = buffPreview[n + 1];

                                        rgbValuesPreview[m + 0] = buffPreview[n + 0];

                                        m = m + 3;
                                    }

                                    m = m + OduzimanjeX;
                                }
                            }
                        }
                    }
                }

            }
            else
            {
                int i, j, k, l, m, n;

                m = 0;

                l = 0;

                j = 0;

                k = 0;

                int StrideFramePreview = ((iSirinaDispleja) * 3 * iRazmakPreview + iRazlikaStrideFrejmPreview) * iRazmakPreview;

                int XIdentiti = 3 * iRazmakPreview;

                // Bitmap rows here also hold iBrojSegmenataPoSirini separators of
                // iSirinaRazdvajaca pixels each, so this step includes their bytes to reach the
                // next bitmap row.
                int OduzimanjeX = (iSirinaDispleja * iRazmakPreview - iSirKPreview + (iBrojSegmenataPoSirini) * iSirinaRazdvajaca) * 3 + iRazlikaStrideFrejmPreview;

                int YIdentiti = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuffPreview);

                int StrideBuffPreview = iSirinaDispleja * 3 + iRazlikaStrideBuffPreview;

                if (bOblikKrsta == false)
                {
                    for (i = 0; i < iSirinaDispleja; i++)
                    {
                        for (m = 0; m < iVisinaDispleja; m++)
                        {
                            n = YIdentiti - m * StrideBuffPreview + i * 3;

                            // Each completed vertical segment (m / iVisinaSegmenta) pushes the
                            // cell down by iSirinaRazdvajaca bitmap rows. Each completed
                            // horizontal segment (i / iSirinaSegmenta) pushes it right by
                            // iSirinaRazdvajaca pixels. Example: iSirinaSegmenta 8 and column 10
                            // give 10 / 8 = 1, so the cell moves one separator width to the right.
                            if (iSirinaSegmenta > 0 && iVisinaSegmenta > 0)
                                l = m * ((iSirinaDispleja * iRazmakPreview * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmPreview) * iRazmakPreview) + m / iVisinaSegmenta * ((iSirinaDispleja * iRazmakPreview * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmPreview) * iSirinaRazdvajaca) + i * XIdentiti + i / iSirinaSegmenta * iSirinaRazdvajaca * 3;

                            // A zero segment size turns off separators in that direction and keeps
                            // division by zero out of the formula; here only columns get gaps.
                            if (iSirinaSegmenta > 0 && iVisinaSegmenta == 0)
                                l = m * ((iSirinaDispleja * iRazmakPreview * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmPreview) * iRazmakPreview) + i * XIdentiti + i / iSirinaSegmenta * iSirinaRazdvajaca * 3;

                            // Only vertical segments: rows get separator gaps and columns stay
                            // packed.
                            if (iSirinaSegmenta == 0 && iVisinaSegmenta > 0)
                                l = m * ((iSirinaDispleja * iRazmakPreview * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmPreview) * iRazmakPreview) + m / iVisinaSegmenta * ((iSirinaDispleja * iRazmakPreview * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmPreview) * iSirinaRazdvajaca) + i * XIdentiti;

                            for (j = 0; j < iSirKPreview; j++)
                            {
                                for (k = 0; k < iSirKPreview; k++)
                                {
                                    rgbValuesPreview[l + 2] = buffPreview[n + 2];

                                    rgbValuesPreview[l + 1] = buffPreview[n + 1];

                                    rgbValuesPreview[l + 0] = buffPreview[n + 0];

                                    l = l + 3;
                                }

                                l = l + OduzimanjeX;
                            }
                        }
                    }
                }
                else
                {
                    for (i = 0; i < iSirinaDispleja; i++)
                    {
                        for (l = 0; l < iVisinaDispleja; l++)
                        {
                            // Same plus-shaped mask as the unsegmented branch, with the separator
                            // offsets applied as above.
                            if ((i < iVisinaDispleja / 3 && l >= iVisinaDispleja / 3 && l < 2 * iVisinaDispleja / 3) || (i >= iVisinaDispleja / 3 && i < 2 * iVisinaDispleja / 3) || ((i >= 2 * iVisinaDispleja / 3) && i < iVisinaDispleja && (l >= iVisinaDispleja / 3 && l < 2 * iVisinaDispleja / 3)))
                            {
                                n = YIdentiti - l * StrideBuffPreview + i * 3;

                                if (iSirinaSegmenta > 0 && iVisinaSegmenta > 0)
                                    m = l * ((iSirinaDispleja * iRazmakPreview * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmPreview) * iRazmakPreview) + l / iVisinaSegmenta * ((iSirinaDispleja * iRazmakPreview * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmPreview) * iSirinaRazdvajaca) + i * XIdentiti + i / iSirinaSegmenta * iSirinaRazdvajaca * 3;

                                if (iSirinaSegmenta > 0 && iVisinaSegmenta == 0)
                                    m = l * ((iSirinaDispleja * iRazmakPreview * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmPreview) * iRazmakPreview) + i * XIdentiti + i / iSirinaSegmenta * iSirinaRazdvajaca * 3;

                                if (iSirinaSegmenta == 0 && iVisinaSegmenta > 0)
                                    m = l * ((iSirinaDispleja * iRazmakPreview * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmPreview) * iRazmakPreview) + l / iVisinaSegmenta * ((iSirinaDispleja * iRazmakPreview * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmPreview) * iSirinaRazdvajaca) + i * XIdentiti;

                                for (j = 0; j < iSirKPreview; j++)
                                {
                                    for (k = 0; k < iSirKPreview; k++)
                                    {
                                        rgbValuesPreview[m + 2] = buffPreview[n + 2];

                                        rgbValuesPreview[m + 1] = buffPreview[n + 1];

                                        rgbValuesPreview[m + 0] = buffPreview[n + 0];

                                        m = m + 3;
                                    }

                                    m = m + OduzimanjeX;
                                }

                            }

                        }

                    }

                }
            }

            // Copies bytesPreview bytes of the rebuilt image into the locked bitmap memory in one
            // call.
            System.Runtime.InteropServices.Marshal.Copy(rgbValuesPreview, 0, ptrPreview, bytesPreview);

            bmpSlikaPreview.UnlockBits(bmpDataPreview);

            // Rotate180FlipX is a vertical mirror, applied only for media type index 2 and only
            // after the bits are unlocked.
            if (tsMediaType.SelectedIndex == 2)
                bmpSlikaPreview.RotateFlip(RotateFlipType.Rotate180FlipX);

            IntPtr hdc_preview = grafikaPreview.GetHdc();

            IntPtr hbitmap_preview = CreateCompatibleDC(hdc_preview);

            // GetHbitmap creates a new GDI bitmap on every call. It is selected into the memory DC
            // and blitted at (iPocetnaXPreview, iPocetnaYPreview) on the preview surface.
            IntPtr hbitmap = SelectObject(hbitmap_preview, bmpSlikaPreview.GetHbitmap());

            MediaEditor.BitBlt(hdc_preview, iPocetnaXPreview, iPocetnaYPreview, bmpSlikaPreview.Width, bmpSlikaPreview.Height, hbitmap_preview, 0, 0, MediaEditor.TernaryRasterOperations.SRCCOPY);

            // Selecting the previous object back returns the GetHbitmap handle. Only then can it
            // be deleted, and skipping DeleteObject or DeleteDC would leak GDI handles on every
            // frame.
            IntPtr hbitmap_preview3 = SelectObject(hbitmap_preview, hbitmap);

            DeleteObject(hbitmap_preview3);

            DeleteDC(hbitmap_preview);

            // grafikaPreview cannot be used for other drawing until its HDC is released.
            grafikaPreview.ReleaseHdc(hdc_preview);

            #endregion

            #endregion
        }

        #endregion

        #endregion

        #endregion

        #region Events

        private void rbPlay_Click(object sender, EventArgs e)
        {
            Play();
        }

        /// <summary>
        /// Draws one frame. In normal playback it then sets the next interval to the frame period
        /// minus the time spent drawing, so drawing cost does not lower the frame rate.
        /// </summary>
        private void timerFrame_Tick(object sender, EventArgs e)
        {
            // A tick that arrives after Pause or Stop disabled the timer draws nothing.
            if (timerFrame.Enabled == true)
            {
                ticks1 = System.Diagnostics.Stopwatch.GetTimestamp();

                labelCurrentFrame.Text = sCurrentFrame + ": " + (iTrenutniFrejm + 1).ToString();

                CrtajFrejm();


                ticks2 = System.Diagnostics.Stopwatch.GetTimestamp();

                if (bFrameByFrameMode == false)
                {
                    interval = ticks2 - ticks1;

                    frekvencija = System.Diagnostics.Stopwatch.Frequency;

                    // The period and the draw time are both in Stopwatch ticks. Example: Frequency
                    // 10,000,000 and FPS 25 give 400,000 ticks; a 100,000-tick draw leaves
                    // 300,000, so the next interval is 30 ms.
                    periodaFrejma = (double)((double)frekvencija / FPS - (double)interval);

                    // Timer.Interval must be at least 1, so a draw that used up or overran the
                    // period schedules the next tick as soon as possible.
                    if ((periodaFrejma / frekvencija * 1000) <= 1)
                    {
                        timerFrame.Interval = 1;
                    }
                    else
                    {
                        timerFrame.Interval = (int)(periodaFrejma / frekvencija * 1000);
                    }
                }
                else
                {
                    // In frame-by-frame mode the timer is kept from firing again; Play sets the
                    // interval back to 1 to show one more frame.
                    timerFrame.Interval = Int32.MaxValue;
                }
            }
        }

        /// <summary>
        /// Shows the frame at iTrenutniFrejm and then advances the index, so afterwards it points
        /// at the next frame to draw.
        /// </summary>
        void CrtajFrejm()
        {
            buffPreview = FrameBajtovi(iTrenutniFrejm);

            IscrtajFrejmnaEkranuPreview();

            // The slider is set before the increment, so it shows the frame just drawn.
            Slajder.Value = iTrenutniFrejm;

            iTrenutniFrejm++;

            // After the last frame, timerFrame stops and timerPlay starts. timerPlay's tick
            // restarts timerFrame from frame 0, so playback loops until Pause or Stop.
            if (iTrenutniFrejm == IzdFr.iBrojFrejmova)
            {
                timerFrame.Stop();

                iTrenutniFrejm = 0;

                iLoop = 0;

                timerPlay.Start();
            }
        }

        /// <summary>
        /// Draws the current frame without changing the slider, the index or the timers.
        /// </summary>
        void CrtajFrejmBezTajmera()
        {
            buffPreview = FrameBajtovi(iTrenutniFrejm);

            IscrtajFrejmnaEkranuPreview();
        }

        /// <summary>
        /// Works as a one-shot starter: it stops itself and starts timerFrame with a 1 ms interval,
        /// so the first frame follows at once.
        /// </summary>
        private void timerPlay_Tick(object sender, EventArgs e)
        {
            if (timerPlay.Enabled == true)
            {
                timerPlay.Interval = 1;

                timerPlay.Stop();

                timerFrame.Interval = 1;

                timerFrame.Start();
            }
        }

        /// <summary>
        /// FPS is parsed from the selected item's text with the current culture; timerFrame_Tick
        /// divides the Stopwatch frequency by it.
        /// </summary>
        private void cmbFrameRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            FPS = Double.Parse(cmbFrameRate.Items[cmbFrameRate.SelectedIndex].ToString());
        }
        #region Helping
        /// <summary>
        /// Handles three cases. In frame-by-frame mode it fires timerFrame once. If Pause left a
        /// timer paused, it re-enables only that timer and keeps the current frame. Otherwise it
        /// starts from frame 0, but only when no timer is already running.
        /// </summary>
        void Play()
        {
            if (bFrameByFrameMode == true)
            {
                timerFrame.Interval = 1;

                timerFrame.Start();
            }
            else
            {
                if (bTimerPlayPauziran == true || bTimerFramePauziran == true)
                {
                    if (bTimerPlayPauziran == true)
                    {
                        timerPlay.Interval = 1;

                        timerPlay.Enabled = true;

                        bTimerPlayPauziran = false;
                    }

                    if (bTimerFramePauziran == true)
                    {
                        timerFrame.Interval = 1;

                        timerFrame.Enabled = true;

                        bTimerFramePauziran = false;
                    }
                }
                else
                {
                    // A second Play while playback runs is ignored rather than restarting it.
                    if (timerPlay.Enabled == true || timerFrame.Enabled == true)
                    {
                        return;
                    }
                    else
                    {
                        timerFrame.Stop();

                        timerFrame.Enabled = false;

                        timerPlay.Stop();

                        timerPlay.Enabled = false;

                        iTrenutniFrejm = 0;

                        iLoop = 0;

                        // With no frames, the transport buttons are disabled and no timer starts.
                        if (IzdFr.iBrojFrejmova > 0)
                        {
                            rbPlay.Enabled = true;

                            rbFrame.Enabled = true;

                            rbStop.Enabled = true;

                            timerPlay.Interval = 1;

                            timerPlay.Start();

                        }
                        else
                        {
                            rbPlay.Enabled = false;

                            rbFrame.Enabled = false;

                            rbStop.Enabled = false;

                            return;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Stops both timers first so no tick draws into a closing form, then closes tsif only when
        /// bTextDijalogOtvoren marks it as open.
        /// </summary>
        private void FrameEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            timerPlay.Stop();

            timerFrame.Stop();

            if (tsif != null)
            {
                if (bTextDijalogOtvoren == true)
                {
                    tsif.Close();
                }
            }
        }

        /// <summary>
        /// 0x0010 is WM_CLOSE. With unsaved changes the user picks Yes (save, then close), No
        /// (close without saving) or Cancel. On Cancel the message never reaches base.WndProc, so
        /// the window stays open; all other messages pass through unchanged.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0010)
            {
                if (bMedijIzmenjen == true)
                {
                    DialogResult drSacuvaj = MessageBox.Show(sSaveMediaText, sSaveMediaCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (drSacuvaj == DialogResult.Yes)
                    {
                        SacuvajMedij();

                        base.WndProc(ref m);
                    }
                    else if (drSacuvaj == DialogResult.No)
                    {
                        base.WndProc(ref m);
                    }
                    else return;
                }
                else base.WndProc(ref m);
            }
            else base.WndProc(ref m);
        }

        /// <summary>
        /// Toggles frame-by-frame mode, mirrors it on the Frame button and unchecks Play.
        /// </summary>
        private void rbFrame_Click(object sender, EventArgs e)
        {
            bFrameByFrameMode = !bFrameByFrameMode;

            rbFrame.Checked = bFrameByFrameMode;

            rbPlay.Checked = false;

            FrameByFrame();
        }

        #region Helping

        /// <summary>
        /// Only entering the mode does work here: the frame timer stops and bTimerPlayPauziran is
        /// set. After leaving the mode, Play re-enables timerPlay and continues from the current
        /// frame; leaving the mode changes nothing in this method.
        /// </summary>
        void FrameByFrame()
        {
            if (bFrameByFrameMode == true)
            {
                // iTrenutniFrejm already points past the last drawn frame, so its value is that
                // frame's 1-based number. Example: after drawing index 4 it is 5 and the label
                // shows 5; values 0 and 1 both show 1.
                if (iTrenutniFrejm - 1 > 0)
                {
                    labelCurrentFrame.Text = sCurrentFrame + ": " + iTrenutniFrejm.ToString();
                }
                else
                {
                    labelCurrentFrame.Text = sCurrentFrame + ": " + "1";
                }

                timerFrame.Stop();

                timerFrame.Enabled = false;

                if (timerPlay.Enabled == true)
                {
                    timerPlay.Interval = 1;
                }

                bTimerPlayPauziran = true;
            }
        }
        #endregion

        private void rbPause_Click(object sender, EventArgs e)
        {
            rbPlay.Checked = false;

            Pause();
        }
        #region Helping

        /// <summary>
        /// Only continuous playback can be paused. Each running timer is disabled and flagged, so
        /// Play re-enables exactly that timer without resetting iTrenutniFrejm.
        /// </summary>
        void Pause()
        {
            if (bFrameByFrameMode == false)
            {
                if (timerPlay.Enabled == true)
                {
                    timerPlay.Enabled = false;

                    bTimerPlayPauziran = true;
                }

                if (timerFrame.Enabled == true)
                {
                    timerFrame.Enabled = false;

                    bTimerFramePauziran = true;
                }
            }
        }
        #endregion

        private void rbStop_Click(object sender, EventArgs e)
        {
            rbPlay.Checked = false;

            Stop();
        }

        #region Helping

        /// <summary>
        /// Resets to frame 0 and clears both pause flags so the next Play starts over. It then
        /// shows a zeroed buffer of the same length with bZaglavljePreview copied to its start.
        /// buffPreview must already exist, and bZaglavljePreview must not be longer than it, or
        /// CopyTo throws.
        /// </summary>
        void Stop()
        {
            iTrenutniFrejm = 0;

            iLoop = 0;

            timerFrame.Stop();

            timerFrame.Enabled = false;

            timerPlay.Stop();

            timerPlay.Enabled = false;

            bTimerPlayPauziran = false;

            bTimerFramePauziran = false;

            buffPreview = new byte[buffPreview.Length];

            bZaglavljePreview.CopyTo(buffPreview, 0);

            IscrtajFrejmnaEkranuPreview();
        }

        #endregion

        /// <summary>
        /// Stop runs first so no timer moves past the chosen frame. Because Stop also clears the
        /// pause flags, a later Play starts from frame 0 rather than from the slider position.
        /// </summary>
        private void Slajder_Scroll(object sender, EventArgs e)
        {
            Stop();

            iTrenutniFrejm = Slajder.Value;

            labelCurrentFrame.Text = sCurrentFrame + ": " + (iTrenutniFrejm + 1).ToString();

            CrtajFrejmBezTajmera();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Zooming in has no upper bound here. Each step raises iRazmak by one, rebuilds the
        /// drawing through PripremiCrtanjeNakonResize, OsveziSlikuINVOKE and ObeleziObjekat, and
        /// returns keyboard focus to panelCrtanje.
        /// </summary>
        private void btnZoomPlus_Click(object sender, EventArgs e)
        {

            iRazmak++;

            PripremiCrtanjeNakonResize();

            OsveziSlikuINVOKE();

            ObeleziObjekat();

            panelCrtanje.Focus();
        }

        private void btnZoomMinus_Click(object sender, EventArgs e)
        {
            // iRazmak never drops below 1.
            if (iRazmak > 1)
            {
                iRazmak--;

                PripremiCrtanjeNakonResize();

                // Unlike zooming in, the whole panel is invalidated before the picture is
                // refreshed.
                panelCrtanje.Invalidate();

                OsveziSlikuINVOKE();

                ObeleziObjekat();

                panelCrtanje.Focus();
            }
        }

        /// <summary>
        /// Clicking the surrounding area gives keyboard focus back to panelCrtanje, and so does
        /// scrolling it below.
        /// </summary>
        private void panelCrtanjePodloga_MouseDown(object sender, MouseEventArgs e)
        {
            panelCrtanje.Focus();
        }

        private void panelCrtanjePodloga_Scroll(object sender, ScrollEventArgs e)
        {
            panelCrtanje.Focus();
        }

        /// <summary>
        /// For grayscale displays this opens a modeless IzborBojeGrayscale for the first color
        /// (bOtvorenaZaLeviTaster true), seeded with mainform.BojaPiksela. That branch leaves
        /// bIzborBojeOtvoren set, so further clicks open no second picker while it stays set.
        /// </summary>
        private void btnPrvaBoja_Click(object sender, EventArgs e)
        {
            if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
            {
                if (bIzborBojeOtvoren == false)
                {
                    bIzborBojeOtvoren = true;
                    IzborBojeGrayscale frm = new IzborBojeGrayscale();
                    frm.mediaeditor = this;
                    frm.bOtvorenaZaLeviTaster = true;
                    frm.panelCurrentColor.BackColor = btnPrvaBoja.BackColor;
                    frm.bBojaPiksela = new byte[3];
                    frm.bBojaPiksela[0] = mainform.BojaPiksela.R;
                    frm.bBojaPiksela[1] = mainform.BojaPiksela.G;
                    frm.bBojaPiksela[2] = mainform.BojaPiksela.B;
                    frm.UbaciGrayscaleBoje();
                    frm.Show();

                }
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                // For RGB, the modal ColorDialog blocks here and its result is not checked. On
                // Cancel, Color keeps the value taken from the button, so the color stays the
                // same. BojaPikselaPrva then gets the button's R, G and B, and the flag is
                // cleared.
                if (bIzborBojeOtvoren == false)
                {
                    bIzborBojeOtvoren = true;

                    ColorDialog CD = new ColorDialog();
                    CD.Color = btnPrvaBoja.BackColor;
                    CD.AllowFullOpen = true;
                    CD.AnyColor = true;
                    CD.FullOpen = true;
                    CD.ShowDialog();
                    btnPrvaBoja.BackColor = CD.Color;

                    BojaPikselaPrva = new byte[3];
                    BojaPikselaPrva[0] = btnPrvaBoja.BackColor.R;
                    BojaPikselaPrva[1] = btnPrvaBoja.BackColor.G;
                    BojaPikselaPrva[2] = btnPrvaBoja.BackColor.B;

                    bIzborBojeOtvoren = false;
                }
            }

        }

        /// <summary>
        /// Works like btnPrvaBoja_Click but for the second color: bOtvorenaZaLeviTaster is false
        /// and the RGB result goes to BojaPikselaDruga.
        /// </summary>
        private void btnDrugaBoja_Click(object sender, EventArgs e)
        {
            if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
            {
                if (bIzborBojeOtvoren == false)
                {
                    bIzborBojeOtvoren = true;
                    IzborBojeGrayscale frm = new IzborBojeGrayscale();
                    frm.mediaeditor = this;
                    frm.bOtvorenaZaLeviTaster = false;
                    frm.panelCurrentColor.BackColor = btnDrugaBoja.BackColor;
                    frm.bBojaPiksela = new byte[3];
                    frm.bBojaPiksela[0] = mainform.BojaPiksela.R;
                    frm.bBojaPiksela[1] = mainform.BojaPiksela.G;
                    frm.bBojaPiksela[2] = mainform.BojaPiksela.B;
                    frm.UbaciGrayscaleBoje();
                    frm.Show();

                }
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                if (bIzborBojeOtvoren == false)
                {
                    bIzborBojeOtvoren = true;

                    ColorDialog CD = new ColorDialog();
                    CD.Color = btnDrugaBoja.BackColor;
                    CD.AllowFullOpen = true;
                    CD.AnyColor = true;
                    CD.FullOpen = true;
                    CD.ShowDialog();
                    btnDrugaBoja.BackColor = CD.Color;

                    BojaPikselaDruga = new byte[3];
                    BojaPikselaDruga[0] = btnDrugaBoja.BackColor.R;
                    BojaPikselaDruga[1] = btnDrugaBoja.BackColor.G;
                    BojaPikselaDruga[2] = btnDrugaBoja.BackColor.B;

                    bIzborBojeOtvoren = false;
                }
            }
        }

        /// <summary>
        /// Clearing bMedijIzmenjen after saving keeps WndProc from asking again on close.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            SacuvajMedij();

            bMedijIzmenjen = false;
        }

        #endregion
        #region Methods

        #region Old version
        #region Create Frames

        /// <summary>
        /// Wraps raw bytes with the display size and works out how many whole frames they hold.
        /// Integer division drops any trailing partial frame, and a zero iVisinaDispleja throws
        /// DivideByZeroException.
        /// </summary>
        IzdvajanjeFrejmova createFrames(byte[] data)
        {
            IzdvajanjeFrejmova ret = new IzdvajanjeFrejmova();

            ret.iVisinaDispleja = iVisinaDispleja;

            ret.iSirinaDispleja = iSirinaDispleja;

            ret.bRawData = data;

            if (mainform.tipdispleja == MainForm.TipDispleja.BW)
            {
                // BW rows are padded to a multiple of 32 pixels at one bit each. Example: width 40
                // rounds to 64 bits, or 8 bytes per row; with height 16 a frame is 128 bytes, so
                // 1024 bytes give 8 frames.
                int BytesCell = (int)(Math.Ceiling(((double)iSirinaDispleja / 32)) * 32);

                ret.iBrojFrejmova = ret.bRawData.Length / (iVisinaDispleja * BytesCell / 8);

                ret.bRed = mainform.BojaPiksela.R;

                ret.bGreen = mainform.BojaPiksela.G;

                ret.bBlue = mainform.BojaPiksela.B;
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
            {
                // Grayscale rows use one byte per pixel, padded to a multiple of 4; for example,
                // width 10 pads to 12 bytes per row.
                int BytesCell = (int)(Math.Ceiling((double)iSirinaDispleja / 4) * 4);

                ret.iBrojFrejmova = ret.bRawData.Length / (iVisinaDispleja * BytesCell);

                ret.bRed = mainform.BojaPiksela.R;

                ret.bGreen = mainform.BojaPiksela.G;

                ret.bBlue = mainform.BojaPiksela.B;
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                int BytesCell = (int)(Math.Ceiling((double)iSirinaDispleja / 4) * 4);

                // RGB uses three bytes per padded pixel and, unlike the two modes above, copies no
                // color from mainform.BojaPiksela.
                ret.iBrojFrejmova = ret.bRawData.Length / (iVisinaDispleja * BytesCell * 3);
            }


            return ret;

        }
        #endregion
        #endregion

        private void splitContainerFrejmLista_SplitterMoved(object sender, SplitterEventArgs e)
        {

        }

        private void fileToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void tsMediaElements_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Releases the designer's components only on explicit disposal, then lets Form release the
        /// rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #endregion
    }
}
