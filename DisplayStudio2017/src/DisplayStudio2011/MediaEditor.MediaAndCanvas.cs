/*
 * Exports the current media element to AVI, GIF, BMP or JPEG, and runs the media editor's drawing
 * surface. The export menu handler picks a file filter from the media type combo. IzveziElement
 * then routes by node type and file extension, either to the AVI or GIF writers or to a one-frame
 * image save. The AVI and GIF writers rebuild each frame as a BMP in memory from a shared header
 * plus a slice of the animation bytes. The two selection handlers keep the type combo, the element
 * list and the enabled state of the editing controls in step, and offer to save unsaved changes
 * first. FrameEditor_Shown sizes the grid of square cells, then calls PripremiPodatkeoSlici before
 * PraznaSlika, because the second writes into the bitmap, buffer and Graphics that the first
 * creates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace DisplayStudio2011
{
    public partial class MediaEditor : Form
    {
        /// <summary>
        /// Set only while tsMediaType_SelectedIndexChanged puts the previous type back after
        /// Cancel. The event raised by that assignment then returns at once instead of prompting
        /// again.
        /// </summary>
        private bool bVracanjeTipaMedija = false;

        /// <summary>
        /// Index 0 sets the node type name NodeAnimations, 1 sets NodeWipes and 2 sets NodeImages,
        /// each with its own file filter. IzveziElement routes on that name. Any other index leaves
        /// sTipElementa empty, so the dialog still opens but nothing is written.
        /// </summary>
        private void exportMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            string sTipElementa = "";
            bool b = true;

            if (this.tsMediaType.SelectedIndex == 0)
            {
                saveFileDialog.DefaultExt = "avi";
                saveFileDialog.Filter =
                    "Avi file (*.avi)|*.avi" +
                    "|Gif file (*.gif)|*.gif";
                
                sTipElementa = "NodeAnimations";
            }
            if (this.tsMediaType.SelectedIndex == 1)
            {
                saveFileDialog.DefaultExt = "avi";

                saveFileDialog.Filter =
                    "Avi file (*.avi)|*.avi" +
                    "|Gif file (*.gif)|*.gif";
                
                sTipElementa = "NodeWipes";
            }
            if (this.tsMediaType.SelectedIndex == 2)
            {
                saveFileDialog.DefaultExt = "bmp";
                
                saveFileDialog.Filter =
                    "Bitmap file (*.bmp)|*.bmp" +
                    "|Jpeg file (*.jpg)|*.jpg";
                
                sTipElementa = "NodeImages";
            }


            if (b == true)
            {
                saveFileDialog.AddExtension = true;
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.CheckPathExists = true;
                // The suggested file name is the current media's name. AddExtension appends the
                // selected filter's extension when the user types none.
                saveFileDialog.FileName = sImeMedija;
                // FilterIndex 1 makes the first listed format, AVI or BMP, the default.
                saveFileDialog.FilterIndex = 1;
                // Zadnjifolder holds the folder of the last export, so the next dialog opens
                // there. When it is empty, the dialog falls back to the user's documents folder.
                if (Zadnjifolder.Length > 0)
                {
                    saveFileDialog.InitialDirectory = Zadnjifolder;
                }
                else
                {
                    saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.ValidateNames = true;
                saveFileDialog.Title = "Save As...";

                DialogResult result = saveFileDialog.ShowDialog(this);

                if (result == DialogResult.OK)
                {
                    Cursor OriginalCursor = this.Cursor;
                    // The wait cursor covers the whole export, which runs synchronously on the UI
                    // thread.
                    this.Cursor = Cursors.WaitCursor;
                    Zadnjifolder = Path.GetDirectoryName(saveFileDialog.FileName);
                    IzveziElement(saveFileDialog.FileName, sTipElementa);
                    this.Cursor = OriginalCursor;
                }
            }
        }


        /// <summary>
        /// Chooses the writer from the node type name and from the text after the last dot of the
        /// path, compared in upper case. A path with no dot makes LastIndexOf return -1, so the
        /// whole path becomes the extension and matches no format; nothing is written.
        /// </summary>
        private void IzveziElement(string sFajlIzvoz, string sTipElementa)
        {
            if (sTipElementa == "NodeAnimations")
            {
                // For clip.Avi the substring after the last dot is Avi, which ToUpper turns into
                // AVI.
                string sEksAnim = sFajlIzvoz.Substring(sFajlIzvoz.LastIndexOf(".") + 1);

                if (sEksAnim.ToUpper() == "AVI")
                    NekompresovaniFormatuAvi(sFajlIzvoz);

                if (sEksAnim.ToUpper() == "GIF")
                    NekompresovaniFormatuGif(sFajlIzvoz);
            }
            if (sTipElementa == "NodeWipes")
            {
                string sEksPrel = sFajlIzvoz.Substring(sFajlIzvoz.LastIndexOf(".") + 1);

                if (sEksPrel.ToUpper() == "AVI")
                    NekompresovaniFormatuAvi(sFajlIzvoz);

                if (sEksPrel.ToUpper() == "GIF")
                    NekompresovaniFormatuGif(sFajlIzvoz);
            }
            if (sTipElementa == "NodeImages")
            {
                // For a still image, the extractor is switched to white pixels with bOblikKrsta
                // off, just for frame 0. Afterwards its colour is restored from BojaPikselaPrva
                // (captured in FrameEditor_Shown) and bOblikKrsta from the form's field, so the
                // editor's own rendering keeps its settings.
                IzdFr.bRed = 255;
                IzdFr.bGreen = 255;
                IzdFr.bBlue = 255;
                IzdFr.bOblikKrsta = false;

                Bitmap bmpSlika = IzdFr.IzdvojFrejm(0);

                // Rotate180FlipX is the same transform as RotateNoneFlipY, a vertical flip: the
                // frame's rows are turned upside down before saving.
                bmpSlika.RotateFlip(RotateFlipType.Rotate180FlipX);

                string sEksSlike = sFajlIzvoz.Substring(sFajlIzvoz.LastIndexOf(".") + 1);

                if (sEksSlike.ToUpper() == "BMP")
                    bmpSlika.Save(sFajlIzvoz, ImageFormat.Bmp);

                if (sEksSlike.ToUpper() == "JPG")
                    bmpSlika.Save(sFajlIzvoz, ImageFormat.Jpeg);

                IzdFr.bRed = BojaPikselaPrva[0];
                IzdFr.bGreen = BojaPikselaPrva[1];
                IzdFr.bBlue = BojaPikselaPrva[2];
                IzdFr.bOblikKrsta = bOblikKrsta;
            }
        }


        /// <summary>
        /// Builds each frame as a complete BMP file in memory: the shared header bBMPZaglavlje,
        /// then iBrojBajtovaFrejma bytes taken from bAnimacijaBajtovi at frame index times frame
        /// size. With 6144-byte frames, frame 3 starts at byte 18432. The first frame is decoded
        /// and passed to AddVideoStream to create the 30 fps stream, and the loop adds the rest
        /// from index 1. Any exception, from decoding or from the AVI library, is caught and turned
        /// into a false return.
        /// </summary>
        private bool NekompresovaniFormatuAvi(string sFileName)
        {
            bool b = true;
            try
            {
                // One buffer is reused for every frame; each frame overwrites only the pixel part
                // after the header.
                byte[] frame = new byte[bBMPZaglavlje.Length + this.iBrojBajtovaFrejma];
                bBMPZaglavlje.CopyTo(frame, 0);
                IskopirajIzNiza(bAnimacijaBajtovi, 0, this.iBrojBajtovaFrejma).CopyTo(frame, bBMPZaglavlje.Length);
                // Every pixel with any nonzero channel becomes pure white and black pixels stay
                // black, so (0, 12, 0) turns into (255, 255, 255). The loop starts at 54, the size
                // of a standard BMP file header plus info header, and steps three bytes per pixel.
                for (int k = 54; k < frame.Length; k += 3)
                {
                    if (!(frame[k] == 0) | !(frame[k + 1] == 0) | !(frame[k + 2] == 0))
                    {
                        frame[k] = 255;
                        frame[k + 1] = 255;
                        frame[k + 2] = 255;
                    }
                }

                // A fresh MemoryStream over the same array lets Bitmap parse the header and pixels
                // as if reading a file.
                Stream stream = new MemoryStream(frame);
                Bitmap bmpSlika = new Bitmap(stream);

                AviFile.AviManager aviManager = new AviFile.AviManager(sFileName, false);
                double fps = 30.0;
                AviFile.VideoStream aviStream = aviManager.AddVideoStream(true, fps, bmpSlika);
                for (int j = 1; j < IzdFr.iBrojFrejmova; j++) //Ovaj prvi frejm je upisan kao prvi frejm u avi fajl
                {
                    IskopirajIzNiza(bAnimacijaBajtovi, j * this.iBrojBajtovaFrejma, this.iBrojBajtovaFrejma).CopyTo(frame, bBMPZaglavlje.Length);
                    for (int k = 54; k < frame.Length; k += 3)
                    {
                        if (!(frame[k] == 0) | !(frame[k + 1] == 0) | !(frame[k + 2] == 0))
                        {
                            frame[k] = 255;
                            frame[k + 1] = 255;
                            frame[k + 2] = 255;
                        }
                    }

                    stream = new MemoryStream(frame);
                    bmpSlika = new Bitmap(stream);                    
                    aviStream.AddFrame(bmpSlika);
                }

                // Close finishes writing the AVI. It is skipped when an exception is raised
                // earlier, because control jumps straight to the catch.
                aviManager.Close();
            }
            catch
            {
                b = false;
            }
            return b;
        }

        /// <summary>
        /// Writes every frame, from index 0, into an animated GIF, using the same black-and-white
        /// conversion as the AVI path. A delay of 33 ms per frame is about 30 frames per second,
        /// matching the AVI rate, and SetRepeat(0) asks the encoder to loop forever. There is no
        /// try block, so exceptions from the encoder or from bitmap decoding reach the caller; the
        /// method returns true whenever it completes.
        /// </summary>
        private bool NekompresovaniFormatuGif(string sFileName)
        {
            bool b = true;
            Gif.Components.AnimatedGifEncoder enc = new Gif.Components.AnimatedGifEncoder();
            // Start opens the output file; Finish, after the loop, completes the GIF.
            enc.Start(sFileName);
            enc.SetDelay(33);
            enc.SetRepeat(0);


            // The header is copied once; each pass overwrites only the pixel bytes after it.
            byte[] frame = new byte[bBMPZaglavlje.Length + this.iBrojBajtovaFrejma];
            bBMPZaglavlje.CopyTo(frame, 0);
            Stream stream = null;
            Bitmap bmpSlika = null;

            for (int i = 0; i < IzdFr.iBrojFrejmova; i++)
            {
                IskopirajIzNiza(bAnimacijaBajtovi, i * this.iBrojBajtovaFrejma, this.iBrojBajtovaFrejma).CopyTo(frame, bBMPZaglavlje.Length);
                // Same rule as the AVI writer: any nonzero channel makes the whole pixel white.
                for (int k = 54; k < frame.Length; k += 3)
                {
                    if (!(frame[k] == 0) | !(frame[k + 1] == 0) | !(frame[k + 2] == 0))
                    {
                        frame[k] = 255;
                        frame[k + 1] = 255;
                        frame[k + 2] = 255;
                    }
                }

                stream = new MemoryStream(frame);
                bmpSlika = new Bitmap(stream);

                enc.AddFrame(bmpSlika);
            }
            enc.Finish();

            return b;
        }

        /// <summary>
        /// Returns at once while bVracanjeTipaMedija is set, because restoring SelectedIndex after
        /// Cancel raises this event again. Once the prompt is settled, the element combo is
        /// refilled from the name list for the chosen type. iPoslednjiIndeksMediaType is updated
        /// last, so a later Cancel can put this type back.
        /// </summary>
        private void tsMediaType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing No discards the pending changes. Cancel puts the previous media type back
            // and keeps the changes.
            if (bVracanjeTipaMedija)
                return;

            if (bMedijIzmenjen)
            {
                DialogResult DialogResult = MessageBox.Show(sSaveMediaText, sSaveMediaCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                if (DialogResult == DialogResult.Cancel)
                {
                    // The flag brackets the assignment, so the nested SelectedIndexChanged skips
                    // the prompt and the rebuild; iPoslednjiIndeksMediaType stays unchanged.
                    bVracanjeTipaMedija = true;
                    tsMediaType.SelectedIndex = iPoslednjiIndeksMediaType;
                    bVracanjeTipaMedija = false;
                    return;
                }

                // Cleared for both Yes and No before any save, so the flag is already false when
                // SacuvajMedij runs.
                bMedijIzmenjen = false;
                
                if (DialogResult == DialogResult.Yes)
                {
                    SacuvajMedij();
                }
            }

            // Setting tsMediaElements.SelectedIndex to 0 below raises
            // tsMediaElements_SelectedIndexChanged, which loads the first element of the new type
            // and lists its frames. bMedijIzmenjen was cleared above, so that handler does not
            // prompt a second time.
            tsMediaElements.Items.Clear();
            
            if (tsMediaType.SelectedIndex == 0)
            {
                for (int i = 0; i < sImenaAnimacija.Count; i++)
                    tsMediaElements.Items.Add(sImenaAnimacija[i]);

                // With at least one element, the drawing, preview, playback, frame and media-menu
                // controls are enabled. An empty list hides the frame strip, drawing panel and
                // preview panel, and disables the same controls.
                if (sImenaAnimacija.Count > 0)
                {
                    tsMediaElements.SelectedIndex = 0;
                    flpFrejmovi.Visible = true;
                    panelCrtanje.Enabled = true;
                    panelCrtanje.Visible = true;
                    panelAlatke.Enabled = true;
                    rbPlay.Enabled = true;
                    rbFrame.Enabled = true;
                    rbStop.Enabled = true;
                    cmbFrameRate.Enabled = true;
                    panelPreview.Visible = true;
                    btnDodajFrejm.Enabled = true;
                    btnOduzmiFrejm.Enabled = true;
                    Slajder.Enabled = true;
                    saveMediaToolStripMenuItem.Enabled = true;
                    saveMediaAsNewToolStripMenuItem.Enabled = true;
                    renameCurrentMediaToolStripMenuItem.Enabled = true;
                    deleteCurrentMediaToolStripMenuItem.Enabled = true;
                    exportMediaToolStripMenuItem.Enabled = true;
                }
                else
                {
                    flpFrejmovi.Visible = false;
                    panelCrtanje.Enabled = false;
                    panelCrtanje.Visible = false;
                    panelAlatke.Enabled = false;
                    rbPlay.Enabled = false;
                    rbFrame.Enabled = false;
                    rbStop.Enabled = false;
                    cmbFrameRate.Enabled = false;
                    panelPreview.Visible = false;
                    btnDodajFrejm.Enabled = false;
                    btnOduzmiFrejm.Enabled = false;
                    Slajder.Enabled = false;
                    saveMediaToolStripMenuItem.Enabled = false;
                    saveMediaAsNewToolStripMenuItem.Enabled = false;
                    renameCurrentMediaToolStripMenuItem.Enabled = false;
                    deleteCurrentMediaToolStripMenuItem.Enabled = false;
                    exportMediaToolStripMenuItem.Enabled = false;
                }
            }

            // Same handling for the wipe names in sImenaPrelaza.
            if (tsMediaType.SelectedIndex == 1)
            {
                for (int i = 0; i < sImenaPrelaza.Count; i++)
                    tsMediaElements.Items.Add(sImenaPrelaza[i]);

                if (sImenaPrelaza.Count > 0)
                {
                    tsMediaElements.SelectedIndex = 0;
                    flpFrejmovi.Visible = true;
                    panelCrtanje.Enabled = true;
                    panelCrtanje.Visible = true;
                    panelAlatke.Enabled = true;
                    rbPlay.Enabled = true;
                    rbFrame.Enabled = true;
                    rbStop.Enabled = true;
                    cmbFrameRate.Enabled = true;
                    panelPreview.Visible = true;
                    btnDodajFrejm.Enabled = true;
                    btnOduzmiFrejm.Enabled = true;
                    Slajder.Enabled = true;
                    saveMediaToolStripMenuItem.Enabled = true;
                    saveMediaAsNewToolStripMenuItem.Enabled = true;
                    renameCurrentMediaToolStripMenuItem.Enabled = true;
                    deleteCurrentMediaToolStripMenuItem.Enabled = true;
                    exportMediaToolStripMenuItem.Enabled = true;
                }
                else
                {
                    flpFrejmovi.Visible = false;
                    panelCrtanje.Enabled = false;
                    panelCrtanje.Visible = false;
                    panelAlatke.Enabled = false;
                    panelPreview.Visible = false;
                    rbPlay.Enabled = false;
                    rbFrame.Enabled = false;
                    rbStop.Enabled = false;
                    cmbFrameRate.Enabled = false;
                    panelPreview.Visible = false;
                    btnDodajFrejm.Enabled = false;
                    btnOduzmiFrejm.Enabled = false;
                    Slajder.Enabled = false;
                    saveMediaToolStripMenuItem.Enabled = false;
                    saveMediaAsNewToolStripMenuItem.Enabled = false;
                    renameCurrentMediaToolStripMenuItem.Enabled = false;
                    deleteCurrentMediaToolStripMenuItem.Enabled = false;
                    exportMediaToolStripMenuItem.Enabled = false;
                }
            }

            // Same handling for the image names in sImenaSlika.
            if (tsMediaType.SelectedIndex == 2)
            {
                for (int i = 0; i < sImenaSlika.Count; i++)
                    tsMediaElements.Items.Add(sImenaSlika[i]);

                if (sImenaSlika.Count > 0)
                {
                    tsMediaElements.SelectedIndex = 0;
                    flpFrejmovi.Visible = true;
                    panelCrtanje.Enabled = true;
                    panelCrtanje.Visible = true;
                    panelAlatke.Enabled = true;
                    rbPlay.Enabled = true;
                    rbFrame.Enabled = true;
                    rbStop.Enabled = true;
                    cmbFrameRate.Enabled = true;
                    panelPreview.Visible = true;
                    btnDodajFrejm.Enabled = true;
                    btnOduzmiFrejm.Enabled = true;
                    Slajder.Enabled = true;
                    saveMediaToolStripMenuItem.Enabled = true;
                    saveMediaAsNewToolStripMenuItem.Enabled = true;
                    renameCurrentMediaToolStripMenuItem.Enabled = true;
                    deleteCurrentMediaToolStripMenuItem.Enabled = true;
                    exportMediaToolStripMenuItem.Enabled = true;
                }
                else
                {
                    flpFrejmovi.Visible = false;
                    panelCrtanje.Enabled = false;
                    panelCrtanje.Visible = false;
                    panelAlatke.Enabled = false;
                    rbPlay.Enabled = false;
                    rbFrame.Enabled = false;
                    rbStop.Enabled = false;
                    cmbFrameRate.Enabled = false;
                    panelPreview.Visible = false;
                    btnDodajFrejm.Enabled = false;
                    btnOduzmiFrejm.Enabled = false;
                    Slajder.Enabled = false;
                    saveMediaToolStripMenuItem.Enabled = false;
                    saveMediaAsNewToolStripMenuItem.Enabled = false;
                    renameCurrentMediaToolStripMenuItem.Enabled = false;
                    deleteCurrentMediaToolStripMenuItem.Enabled = false;
                    exportMediaToolStripMenuItem.Enabled = false;
                }
            }

            // Stored only after the list is rebuilt, so it is the index the Cancel branch restores
            // next time.
            iPoslednjiIndeksMediaType = tsMediaType.SelectedIndex;
        }

        /// <summary>
        /// Loads the selected element and shows its first frame, but only once FrameEditor_Shown
        /// has set bFormaPrikazana; selections made before then do nothing. The selected index
        /// addresses both the mainform file list and the matching name list, so both lists must
        /// hold the same media in the same order.
        /// </summary>
        private void tsMediaElements_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bFormaPrikazana)
            {
                if (bMedijIzmenjen)
                {
                    // The flag is cleared before the prompt and only Yes saves. Both No and Cancel
                    // go on to load the newly selected element.
                    bMedijIzmenjen = false;

                    DialogResult DialogResult = MessageBox.Show(sSaveMediaText, sSaveMediaCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (DialogResult == DialogResult.Yes)
                    {
                        SacuvajMedij();
                    }
                }


                if (tsMediaType.SelectedIndex == 0)
                {
                    sImeFajlaMedija = mainform.fajloviAnimacije[tsMediaElements.SelectedIndex].Name;
                    sImeMedija = sImenaAnimacija[tsMediaElements.SelectedIndex];
                    // Animations and wipes load through UcitajAnimacijaPrelaz, images through
                    // UcitajSlika. The result replaces IzdFr, which the frame views and the export
                    // read.
                    IzdFr = mainform.UcitajAnimacijaPrelaz(mainform.fajloviAnimacije[tsMediaElements.SelectedIndex].FullName);

                    // The first load builds the frame controls with IzlistajFrejmove; later loads
                    // refresh the existing ones with OsveziListuFrejmova. Controls[0] below needs
                    // at least one frame control, or the index throws.
                    if (bFrejmoviVecIzlistani == true)
                    {
                        OsveziListuFrejmova();
                    }
                    else
                    {
                        IzlistajFrejmove();
                    }
                    FrameKontrola FC1 = (FrameKontrola)flpFrejmovi.Controls[0];
                    PrikaziFrejmPreview(FC1);
                    // The current frame follows the slider's value, then the grid is redrawn once,
                    // without the playback timer.
                    iTrenutniFrejm = Slajder.Value;
                    CrtajFrejmBezTajmera();
                }

                if (tsMediaType.SelectedIndex == 1)
                {
                    sImeFajlaMedija = mainform.fajloviPrelazi[tsMediaElements.SelectedIndex].Name;
                    sImeMedija = sImenaPrelaza[tsMediaElements.SelectedIndex];
                    IzdFr = mainform.UcitajAnimacijaPrelaz(mainform.fajloviPrelazi[tsMediaElements.SelectedIndex].FullName);

                    if (bFrejmoviVecIzlistani == true)
                    {
                        OsveziListuFrejmova();
                    }
                    else
                    {
                        IzlistajFrejmove();
                    }
                    FrameKontrola FC1 = (FrameKontrola)flpFrejmovi.Controls[0];
                    PrikaziFrejmPreview(FC1);
                    iTrenutniFrejm = Slajder.Value;
                    CrtajFrejmBezTajmera();
                }

                if (tsMediaType.SelectedIndex == 2)
                {
                    sImeFajlaMedija = mainform.fajloviSlike[tsMediaElements.SelectedIndex].Name;
                    sImeMedija = sImenaSlika[tsMediaElements.SelectedIndex];
                    IzdFr = mainform.UcitajSlika(mainform.fajloviSlike[tsMediaElements.SelectedIndex].FullName);

                    if (bFrejmoviVecIzlistani == true)
                    {
                        OsveziListuFrejmova();
                    }
                    else
                    {
                        IzlistajFrejmove();
                    }
                    FrameKontrola FC1 = (FrameKontrola)flpFrejmovi.Controls[0];
                    PrikaziFrejmPreview(FC1);
                    iTrenutniFrejm = Slajder.Value;
                    CrtajFrejmBezTajmera();
                }

                // Recorded after loading. The frame strip and drawing panel are shown again in
                // case an empty list hid them.
                iPoslednjiIndeksMediaElement = tsMediaElements.SelectedIndex;
                flpFrejmovi.Visible = true;
                panelCrtanje.Enabled = true;
                panelCrtanje.Visible = true;
            }
        }


        /// <summary>
        /// Runs when the form is shown and sets up everything the drawing depends on. The original
        /// pixel colour from mainform is copied into BojaPikselaPrva so the image export can
        /// restore it. The cell arrays are indexed [row, column], that is [y, x]. Each cell gets
        /// empty colour and layer lists, which PraznaSlika fills.
        /// </summary>
        private void FrameEditor_Shown(object sender, EventArgs e)
        {
            bFormaPrikazana = true;

            BojaPikselaPrva[0] = mainform.BojaPiksela.R;
            BojaPikselaPrva[1] = mainform.BojaPiksela.G;
            BojaPikselaPrva[2] = mainform.BojaPiksela.B;
            
            displaypixel = new DisplayPixel[iVisinaDispleja, iSirinaDispleja];
            Layer = new int[iVisinaDispleja, iSirinaDispleja];

            for (int x = 0; x < iSirinaDispleja; x++)
            {
                for (int y = 0; y < iVisinaDispleja; y++)
                {
                    displaypixel[y, x].Boje = new List<byte[]>();
                    displaypixel[y, x].Layers = new List<bool>();
                }
            }

            // The cell pitch is the smaller of the per-cell width and height that fit the panel.
            // The square takes four fifths of the pitch, floored, and the gap a quarter of the
            // square, rounded up. A 640 x 320 panel with a 64 x 32 display gives 10 and 10, so the
            // pitch is 10, the square 8 and the gap 2. A pitch of 7 gives 5.6 floored to 5, then
            // 1.25 rounded up to 2.
            int iSirKvadrata = panelCrtanje.Width / iSirinaDispleja;
            int iVisKvadrata = panelCrtanje.Height / iVisinaDispleja;
            iRazmak = Math.Min(iSirKvadrata, iVisKvadrata);
            double dSirKvadrata = (((double)iRazmak * 4F) / 5F);
            iSirK = (int)Math.Floor(dSirKvadrata);
            double dSirRazmaka = ((double)iSirK / 4F);
            iSirR = (int)Math.Ceiling(dSirRazmaka);

            // A pitch of 0 or 1 floors the square to 0. It is raised to 1 so each cell still draws
            // a pixel, while the gap, computed from the 0, stays 0.
            if (iSirK == 0)
                iSirK = 1;

            // The pitch is recomputed from the rounded parts, so the grid spacing is exactly
            // square plus gap, even where that differs from the fitted value.
            iRazmak = iSirK + iSirR;

            // The starting offsets centre the grid in the panel; in the 640 x 320 example both are
            // 0.
            iPocetnaX = (panelCrtanje.Width - iSirinaDispleja * iRazmak) / 2;
            iPocetnaY = (panelCrtanje.Height - iVisinaDispleja * iRazmak) / 2;


            // Order matters. PripremiPodatkeoSlici creates the Graphics, bitmap, rect and byte
            // buffer that PraznaSlika locks and writes. PraznaSlika also needs the cell lists
            // created above and the sizes just computed.
            PripremiPodatkeoSlici();
            PraznaSlika();


            // Without segmentation, the preview grid is sized by the same rule as the drawing
            // grid: a four-fifths square and a quarter-square gap.
            if (bSegmentacijaDispleja == false)
            {
                int iSirKvadrataPreview = panelPreview.Width / iSirinaDispleja;
                int iVisKvadrataPreview = panelPreview.Height / iVisinaDispleja;

                iRazmakPreview = Math.Min(iSirKvadrataPreview, iVisKvadrataPreview);

                double dSirKvadrataPreview = (((double)iRazmakPreview * 4F) / 5F);
                iSirKPreview = (int)Math.Floor(dSirKvadrataPreview);
                double dSirRazmakaPreview = ((double)iSirKPreview / 4F);
                iSirRPreview = (int)Math.Ceiling(dSirRazmakaPreview);

                if (iSirKPreview == 0)
                    iSirKPreview = 1;

                iRazmakPreview = iSirKPreview + iSirRPreview;

                iPocetnaXPreview = (panelPreview.Width - iSirinaDispleja * iRazmakPreview) / 2;
                iPocetnaYPreview = (panelPreview.Height - iVisinaDispleja * iRazmakPreview) / 2;
            }
            
            else
            {
                // Separator counts are (size - 1) / segment size. A width of 64 with 32-wide
                // segments gives 63 / 32 = 1 separator, while a width of exactly 32 gives 0. A
                // segment size of 0 means no separators.
                if (iSirinaSegmenta > 0)
                    iBrojSegmenataPoSirini = (iSirinaDispleja - 1) / iSirinaSegmenta;
                else
                    iBrojSegmenataPoSirini = 0;
                if (iVisinaSegmenta > 0)
                    iBrojSegmenataPoVisini = (iVisinaDispleja - 1) / iVisinaSegmenta;
                else
                    iBrojSegmenataPoVisini = 0;

                // The separator allowance, dOdnosRazmakRazdvajac times the separator count
                // truncated to an integer, is added to the cell count before the panel size is
                // divided.
                int iSirKvadrataPreview = panelPreview.Width / (iSirinaDispleja + (int)(dOdnosRazmakRazdvajac * (decimal)iBrojSegmenataPoSirini));
                int iVisKvadrataPreview = panelPreview.Height / (iVisinaDispleja + (int)(dOdnosRazmakRazdvajac * (decimal)iBrojSegmenataPoVisini));

                iRazmakPreview = Math.Min(iSirKvadrataPreview, iVisKvadrataPreview);

                double dSirKvadrataPreview = (((double)iRazmakPreview * 4F) / 5F);
                iSirKPreview = (int)Math.Floor(dSirKvadrataPreview);
                double dSirRazmakaPreview = ((double)iSirKPreview / 4F);
                iSirRPreview = (int)Math.Ceiling(dSirRazmakaPreview);

                if (iSirKPreview == 0)
                    iSirKPreview = 1;

                iRazmakPreview = iSirKPreview + iSirRPreview;

                // The separator width in pixels is the same ratio times the final pitch,
                // truncated: a ratio of 0.5 and a pitch of 10 give 5 pixels. The offsets then
                // centre the cells plus the separators in the preview panel.
                iSirinaRazdvajaca = (int)(dOdnosRazmakRazdvajac * (decimal)iRazmakPreview);
                iPocetnaXPreview = (panelPreview.Width - iSirinaDispleja * iRazmakPreview - iBrojSegmenataPoSirini * iSirinaRazdvajaca) / 2;
                iPocetnaYPreview = (panelPreview.Height - iVisinaDispleja * iRazmakPreview - iBrojSegmenataPoVisini * iSirinaRazdvajaca) / 2;
            }


            // The preview buffers are prepared only after the preview sizes are known.
            PripremiPodatkeoSliciPreview();
            PripremiIzdvajanjeFrejmovaPreview();

            // Stopwatch.Frequency is the number of ticks per second, kept for converting elapsed
            // ticks into time.
            frekvencija = System.Diagnostics.Stopwatch.Frequency;


            // If frame controls already exist, the first frame is previewed, the slider is reset
            // to 0 and the grid is drawn once. The label counts frames from 1, so iTrenutniFrejm 0
            // reads as 1.
            if (flpFrejmovi.Controls.Count > 0)
            {
                FrameKontrola FC1 = (FrameKontrola)flpFrejmovi.Controls[0];
                PrikaziFrejmPreview(FC1);
                Slajder.Value = 0;
                labelCurrentFrame.Text = sCurrentFrame + ": " + (iTrenutniFrejm + 1).ToString();
                CrtajFrejmBezTajmera();
            }
        }

        /// <summary>
        /// Lets another thread redraw the grid. Off the panel's thread it Invokes itself
        /// synchronously on that thread, where the else branch calls OsveziSliku.
        /// </summary>
        private void OsveziSlikuINVOKE()
        {
            if (panelCrtanje.InvokeRequired)
            {
                panelCrtanje.Invoke(new MethodInvoker(() =>
                {
                    OsveziSlikuINVOKE();
                }));
            }
            else
            {
                OsveziSliku();
            }
        }

        /// <summary>
        /// Redraws every cell from colour layer Sloj, and needs PripremiPodatkeoSlici to have run.
        /// Sloj must be a valid index into every cell's Boje list. Each cell's iSirK x iSirK square
        /// is written into rgbValues, the whole buffer is copied into the locked bitmap, and the
        /// bitmap is blitted onto the panel at (iPocetnaX, iPocetnaY). Gap bytes between squares
        /// are not written here, so they keep whatever the buffer already held.
        /// </summary>
        public void OsveziSliku()
        {
            bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            //Dobavljanje ptr koji upućuje na početak indeksa 0
            ptr = bmpData.Scan0;

            //This code is specific to a bitmap with 24 bits per pixels.
            int j = 0;
            int j2 = 0;
            int j3 = 0;
            int j4 = 0;
            int jArrayIndex = 0;
            // jOffset moves down one cell row (iRazmak scan lines) and jOffset2 moves right one
            // cell column (three bytes times iRazmak). With pitch 10, square 8 and a 1920-byte
            // stride, column 2 of row 1 starts at 1 x 19200 + 2 x 30 = 19260. After each 24-byte
            // run, the index jumps 1896 bytes to the next scan line.
            int jOffset = bmpData.Stride * iRazmak;
            int jOffset2 = 3 * iRazmak;
            // After a cell's line of iSirK pixels, this many bytes reach the same column on the
            // next scan line, using the stride reported by LockBits.
            int jOffset3 = bmpData.Stride - iSirK * 3;
            byte[] boja = null;

            while (j < iSirinaDispleja)
            {
                j2 = 0;

                while (j2 < iVisinaDispleja)
                {
                    // The outer loop walks columns and the inner loop rows, matching the [row,
                    // column] indexing of displaypixel.
                    boja = displaypixel[j2, j].Boje[Sloj];

                    jArrayIndex = j2 * jOffset + j * jOffset2;

                    j3 = 0;

                    while (j3 < iSirK)
                    {
                        j4 = 0;

                        while (j4 < iSirK)
                        {
                            // Colours are stored red, green, blue, but 24bpp pixel data is blue,
                            // green, red. So index 0 goes to byte +2 and index 2 to byte +0.
                            rgbValues[jArrayIndex + 2] = boja[0];
                            rgbValues[jArrayIndex + 1] = boja[1];
                            rgbValues[jArrayIndex] = boja[2];

                            jArrayIndex = jArrayIndex + 3;
                            j4 = j4 + 1;
                        }

                        jArrayIndex = jArrayIndex + jOffset3;
                        j3 = j3 + 1;
                    }

                    j2 = j2 + 1;
                }

                j = j + 1;
            }

            //Kopiranje boja piksela iz rgbValues u objekat bitmapData
            //Copy the RGB values back to the bitmap
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
            //Unlock the bits
            bmpSlika.UnlockBits(bmpData);

            // The blit goes through GDI. A memory DC holds the HBITMAP from GetHbitmap, and BitBlt
            // copies it with SRCCOPY. Putting the previous bitmap back makes SelectObject return
            // this frame's HBITMAP, which is then deleted. ReleaseHdc must follow GetHdc before
            // grafika is used again.
            IntPtr hdc = grafika.GetHdc();
            IntPtr hMemDC = CreateCompatibleDC(hdc);
            IntPtr hPrevBmp = SelectObject(hMemDC, bmpSlika.GetHbitmap());
            BitBlt(hdc, iPocetnaX, iPocetnaY, bmpSlika.Width, bmpSlika.Height, hMemDC, 0, 0, TernaryRasterOperations.SRCCOPY);
            IntPtr Result = SelectObject(hMemDC, hPrevBmp);
            DeleteObject(Result);
            DeleteDC(hMemDC);
            grafika.ReleaseHdc(hdc);
        }

        /// <summary>
        /// Creates the drawing resources for the current grid size: a Graphics on panelCrtanje, a
        /// bitmap of columns x pitch by rows x pitch pixels, its full rect, and rgbValues sized for
        /// the 24bpp lock. The whole buffer is set to grey 128 and copied in. Calling it again, as
        /// the resize path does, replaces all of these and leaves rgbValues all grey until cells
        /// are drawn again.
        /// </summary>
        public void PripremiPodatkeoSlici()
        {            
            grafika = panelCrtanje.CreateGraphics();
            bmpSlika = new Bitmap(iSirinaDispleja * iRazmak, iVisinaDispleja * iRazmak);
              //Kreiranje pravougaonika iste dimenzije kao i bitmapa
            rect = new Rectangle(0, 0, bmpSlika.Width, bmpSlika.Height);

            bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            ptr = bmpData.Scan0;

            // Stride is the number of bytes per scan line, which for 24bpp is padded to a multiple
            // of four, so the buffer size uses stride rather than width x 3.
            bytes = bmpData.Stride * bmpSlika.Height;
            rgbValues = new byte[bytes];

            for (int i = 0; i < rgbValues.Length; i++)
            {
                rgbValues[i] = (byte)128;
            }

            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
            //Unlock the bits
            bmpSlika.UnlockBits(bmpData);
        }

        /// <summary>
        /// Resets every cell to a single black layer and paints the grid black. Each cell gets
        /// Layer 0, a Boje list holding just {0, 0, 0} and a Layers list holding just true.
        /// UkupnoPostojecihSlojeva becomes 1, so earlier layers are dropped. Square addressing and
        /// the GDI blit work the same as in OsveziSliku.
        /// </summary>
        public void PraznaSlika()
        {
            bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            //Dobavljanje ptr koji upućuje na početak indeksa 0
            ptr = bmpData.Scan0;

            int j = 0;
            int j2 = 0;
            int j3 = 0;
            int j4 = 0;
            int jArrayIndex = 0;
            int jOffset = bmpData.Stride * iRazmak;
            int jOffset2 = 3 * iRazmak;
            int jOffset3 = bmpData.Stride - iSirK * 3;
            UkupnoPostojecihSlojeva = 1;

            while (j < iSirinaDispleja)
            {
                j2 = 0;

                while (j2 < iVisinaDispleja)
                {
                    // glX and glY are the positions where this loop writes the square in the
                    // bitmap, column x pitch and row x pitch, before the iPocetnaX/iPocetnaY blit
                    // offset is added.
                    displaypixel[j2, j].pixel.glX = j * iRazmak;
                    displaypixel[j2, j].pixel.glY = j2 * iRazmak;
                    displaypixel[j2, j].pixel.duzina = iSirK;
                    displaypixel[j2, j].Layer = 0;
                    displaypixel[j2, j].Boje.Clear();
                    displaypixel[j2, j].Boje.Add(new byte[] { 0, 0, 0 });
                    displaypixel[j2, j].Layers.Clear();
                    displaypixel[j2, j].Layers.Add(true);

                    jArrayIndex = j2 * jOffset + j * jOffset2;

                    j3 = 0;

                    while (j3 < iSirK)
                    {
                        j4 = 0;

                        while (j4 < iSirK)
                        {
                            rgbValues[jArrayIndex + 2] = 0;
                            rgbValues[jArrayIndex + 1] = 0;
                            rgbValues[jArrayIndex] = 0;

                            jArrayIndex = jArrayIndex + 3;
                            j4 = j4 + 1;
                        }

                        jArrayIndex = jArrayIndex + jOffset3;
                        j3 = j3 + 1;
                    }

                    j2 = j2 + 1;
                }

                j = j + 1;
            }

            //Kopiranje boja piksela iz rgbValues u objekat bitmapData
            //Copy the RGB values back to the bitmap
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
            //Unlock the bits
            bmpSlika.UnlockBits(bmpData);

            IntPtr hdc = grafika.GetHdc();
            IntPtr hMemDC = CreateCompatibleDC(hdc);
            IntPtr hPrevBmp = SelectObject(hMemDC, bmpSlika.GetHbitmap());
            BitBlt(hdc, iPocetnaX, iPocetnaY, bmpSlika.Width, bmpSlika.Height, hMemDC, 0, 0, TernaryRasterOperations.SRCCOPY);
            IntPtr Result = SelectObject(hMemDC, hPrevBmp);
            DeleteObject(Result);
            DeleteDC(hMemDC);
            grafika.ReleaseHdc(hdc);
        }

        private void panelCrtanjePodloga_Resize(object sender, EventArgs e)
        {
            // Resizing the host panel re-runs the layout through PripremiCrtanjeNakonResize.
            PripremiCrtanjeNakonResize();
        }

        /// <summary>
        /// Once bFormLoad is set, this re-centres the grid in panelCrtanjePodloga and rebuilds the
        /// bitmap buffer. iRazmak is not recomputed here, so the pitch keeps its earlier value and
        /// only the square and gap sizes are derived from it again. ObeleziObjekat runs whether or
        /// not bFormLoad is set.
        /// </summary>
        private void PripremiCrtanjeNakonResize()
        {
            if (bFormLoad == true)
            {
                panelCrtanje.Invalidate();

                iWidth = panelCrtanje.Width;
                iHeight = panelCrtanje.Height;
                double dSirKvadrata = (((double)iRazmak * 4F) / 5F);
                iSirK = (int)Math.Floor(dSirKvadrata);
                double dSirRazmaka = ((double)iSirK / 4F);
                iSirR = (int)Math.Ceiling(dSirRazmaka);

                if (iSirK == 0)
                    iSirK = 1;

                // Eight pixels are taken off the host size before centring, and negative offsets
                // are clamped to 0 when the grid is larger than the host. A 700 x 400 host with a
                // 64 x 32 grid and pitch 10 gives (700 - 8 - 640) / 2 = 26 and (400 - 8 - 320) / 2
                // = 36.
                iPocetnaX = (panelCrtanjePodloga.Width - 8 - iSirinaDispleja * iRazmak) / 2;
                iPocetnaY = (panelCrtanjePodloga.Height - 8 - iVisinaDispleja * iRazmak) / 2;

                if (iPocetnaX < 0)
                    iPocetnaX = 0;
                if (iPocetnaY < 0)
                    iPocetnaY = 0;

                // panelCrtanje is sized to the grid plus equal margins: 26 x 2 + 640 = 692 by 36 x
                // 2 + 320 = 392 in that example.
                panelCrtanje.Size = new Size(iPocetnaX * 2 + iSirinaDispleja * iRazmak, iPocetnaY * 2 + iVisinaDispleja * iRazmak);

                // The bitmap and Graphics are rebuilt for the resized panel, then each cell's
                // position and side are updated to match.
                PripremiPodatkeoSlici();

                for (int i = 0; i < iSirinaDispleja; i++)
                {
                    for (int j = 0; j < iVisinaDispleja; j++)
                    {
                        displaypixel[j, i].pixel.glX = i * iRazmak;
                        displaypixel[j, i].pixel.glY = j * iRazmak;
                        displaypixel[j, i].pixel.duzina = iSirK;
                    }
                }
            }

            ObeleziObjekat();
        }

        private void panelCrtanje_Resize(object sender, EventArgs e)
        {

        }
    }
}
