/*
 * Renders text into the editor's pixel grid, inserts blank frames into the animation, creates a
 * new blank medium, and sizes and prepares the preview panel. CrtajTekst draws the text with GDI+
 * and reads the raw 24bpp rows of the saved BMP. It sorts each pixel into one of two colours and
 * writes the result into displaypixel on layer Sloj at the selection offset. btnDodajFrejm_Click
 * grows bAnimacijaBajtovi by one zero-filled frame after the current one and adds a matching
 * FrameKontrola to the frame strip. panelPreview_Resize computes cell size, gap and origin, then
 * calls PripremiPodatkeoSliciPreview, which rebuilds the grey-filled back-buffer bitmap at that
 * size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class MediaEditor : Form
    {
        public void CrtajTekst(string sText, Font izabraniFont)
        {
            bPanelCrtanjeFocus = true;
            ObeleziObjekatCrno();
            // Layer Sloj is first reset to a copy of layer Sloj-1, so each call redraws the text
            // from the layer below instead of over the previous render. This needs Sloj to be at
            // least 1.
            for (int i = 0; i < iSirinaDispleja; i++)
            { //za sve kolone
                for (int j = 0; j < iVisinaDispleja; j++)
                { //za sve redove
                    displaypixel[j, i].Boje[Sloj] = displaypixel[j, i].Boje[Sloj - 1];
                }
            }
            fontTrenutni = izabraniFont;
            // This 1x1 bitmap only supplies a Graphics for measuring; it is replaced before
            // anything is drawn.
            Bitmap bmp = new Bitmap(1, 1);
            if (sText.Length > 0)
            {
                Graphics g = Graphics.FromImage(bmp);
                SizeF sizef = g.MeasureString(sText, fontTrenutni);
                RectangleF rect = new RectangleF(new PointF(0, 0), sizef);
                // Rectangle.Round rounds the measured size, so a width of 40.6 gives a
                // 41-pixel-wide bitmap.
                bmp = new Bitmap(Rectangle.Round(rect).Width, Rectangle.Round(rect).Height);
            }
            else
            {
                // Empty text still yields a 1-pixel-wide column with the current selection height,
                // so the selection keeps its height.
                bmp = new Bitmap(1, iYDuzinaSelekcija);
            }
            Graphics g2 = Graphics.FromImage(bmp);
            // The text is drawn at the origin in the first colour; the bitmap from Kopija24bpp is
            // what is read afterwards.
            g2.DrawString(sText, fontTrenutni, new SolidBrush(Color.FromArgb((int) BojaPikselaPrva[0],
                (int) BojaPikselaPrva[1], (int) BojaPikselaPrva[2])), 0, 0);
            Bitmap bmp2 = Kopija24bpp(bmp);
            MemoryStream ms1 = new MemoryStream();
            bmp2.Save(ms1, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] buff = ms1.ToArray();
            ms1.Dispose();
            // A 24bpp BMP has a 54-byte header and no palette, so what remains are the pixel rows,
            // stored bottom-up with each row padded to a multiple of 4 bytes.
            byte[] imageDataBytes = new byte[buff.Length - 54];
            for (int j = 0; j < buff.Length - 54; j++)
            {
                imageDataBytes[j] = buff[54 + j];
            }
            Rectangle rect1 = new Rectangle(0, 0, bmp2.Width, bmp2.Height);
            System.Drawing.Imaging.BitmapData bmpData =
                bmp2.LockBits(rect1, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            // dodatak is the row padding: a 5-pixel row uses 15 bytes, the stride is 16, so
            // dodatak is 1.
            int dodatak = bmpData.Stride - bmp2.Width * 3;
            bmp2.UnlockBits(bmpData);
            displayobject.Pixelcoordinates.Clear();
            KoordinataPiksela dkp = new KoordinataPiksela();
            int counterptr = 0;
            for (int i = 0; i < bmp2.Width; i++)
            {
                for (int j = 0; j < bmp2.Height; j++)
                {
                    // Rows are flipped because BMP data is bottom-up. Example: a bitmap of height
                    // 10 and width 5 (row length 16), with j=0 and i=2, gives 9*16+6 = 150.
                    counterptr = (bmp2.Height - 1 - j)* (bmp2.Width*3 + dodatak) + i*3;
                    // Bytes are in B, G, R order. A pixel takes the first colour if any channel is
                    // above 127; otherwise it takes the second colour. This way every bitmap
                    // pixel, including the background, is recorded.
                    if (imageDataBytes[counterptr+2] > 127 || imageDataBytes[counterptr+1] > 127 || imageDataBytes[counterptr] > 127)
                    {
                        dkp.X = i;
                        dkp.Y = j;
                        dkp.Boje = BojaPikselaPrva;
                        displayobject.Pixelcoordinates.Add(dkp);
                    }
                    else
                    {
                        dkp.X = i;
                        dkp.Y = j;
                        dkp.Boje = BojaPikselaDruga;
                        displayobject.Pixelcoordinates.Add(dkp);
                    }
                }
            }
            int xpos = 0, ypos = 0;
            for (int i = 0; i < displayobject.Pixelcoordinates.Count; i++)
            {
                xpos = displayobject.Pixelcoordinates[i].X + iXPomerajSelekcije;
                ypos = displayobject.Pixelcoordinates[i].Y + iYPomerajSelekcije;
                // Pixels that land outside the display after the offset are skipped here, but they
                // stay in Pixelcoordinates.
                if (xpos < iSirinaDispleja && ypos < iVisinaDispleja && xpos >= 0 && ypos >= 0)
                {
                    displaypixel[ypos, xpos].Boje[Sloj] = displayobject.Pixelcoordinates[i].Boje;
                }
            }
            OsveziSlikuINVOKE();
            iXDuzinaSelekcija = bmp2.Width;
            iYDuzinaSelekcija = bmp2.Height;
            ObeleziObjekat();
            IzEditovanjauAnimaciju();
        }

        private void btnDodajFrejm_Click(object sender, EventArgs e)
        {
            // Frames are only added for non-image media types.
            if (tsMediaType.SelectedIndex != (int) TipMedija.Image)
            {
                bMedijIzmenjen = true;
                // The strip is hidden while the new control is inserted and the labels are
                // renumbered, and shown again at the end.
                flpFrejmovi.Visible = false;
                int iTrenutniFrejm, iLastMedia;
                // The new frame goes right after the current zero-based frame iRbrFrejma.
                iTrenutniFrejm = iRbrFrejma + 1;
                int iDodajXFrejm = 1;
                iLastMedia = IzdFr.iBrojFrejmova;
                IzdFr.iBrojFrejmova += iDodajXFrejm;
                // The slider's maximum is the last zero-based frame index.
                Slajder.Maximum = IzdFr.iBrojFrejmova - 1;
                byte[] animacijaBajtoviTemp =
                    new byte[IzdFr.iBrojFrejmova * iBrojBajtovaFrejma];
                // Example: with 4 frames and iRbrFrejma 1, iTrenutniFrejm is 2. Frames 0 and 1 are
                // copied to the start and frames 2 and 3 to the offset of frame 3, which leaves
                // frame 2 for the new one.
                byte[] nizKopir1 = IskopirajIzNiza(bAnimacijaBajtovi, 0, iTrenutniFrejm * iBrojBajtovaFrejma);
                nizKopir1.CopyTo(animacijaBajtoviTemp, 0);
                byte[] nizKopir2 = IskopirajIzNiza(bAnimacijaBajtovi, iTrenutniFrejm * iBrojBajtovaFrejma,
                    (iLastMedia - iTrenutniFrejm) * iBrojBajtovaFrejma);
                nizKopir2.CopyTo(animacijaBajtoviTemp, (iTrenutniFrejm + iDodajXFrejm) * iBrojBajtovaFrejma);
                byte[] objekatNiz = new byte[iDodajXFrejm * iBrojBajtovaFrejma];
                // objekatNiz is a fresh, all-zero array, so the inserted frame's bytes are zero.
                objekatNiz.CopyTo(animacijaBajtoviTemp, (iTrenutniFrejm) * iBrojBajtovaFrejma);
                bAnimacijaBajtovi = animacijaBajtoviTemp;
                for (int i = 0; i < 1; i++)
                {
                    FrameKontrola frejmkontrola1 = new FrameKontrola();
                    // Labels are one-based, so the frame inserted at index iRbrFrejma+1 is
                    // labelled iRbrFrejma+2.
                    frejmkontrola1.labelRedniBroj.Text = ((iRbrFrejma + 1 + i + 1).ToString() + ".");
                    frejmkontrola1.Width = iSirinaFrameKontrole;
                    frejmkontrola1.Height = iVisinaFrameKontrole;
                    frejmkontrola1.pbFrejm.Width = iNovaSirina;
                    frejmkontrola1.pbFrejm.Height = iNovaVisina;
                    // The thumbnail is the stored BMP header followed by zero pixel bytes, so it
                    // shows the blank frame.
                    byte[] fullslika1 = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];
                    bBMPZaglavlje.CopyTo(fullslika1, 0);
                    Stream stream1 = new System.IO.MemoryStream(fullslika1);
                    Bitmap bitmap1 = new Bitmap(stream1);
                    Bitmap bitmapresize = new Bitmap(iNovaSirina, iNovaVisina);
                    Graphics graphics = Graphics.FromImage(bitmapresize);
                    Rectangle rect = new Rectangle(0, 0, bitmap1.Width, bitmap1.Height);
                    Rectangle destrect = new Rectangle(0, 0, bitmapresize.Width, bitmapresize.Height);
                    // Nearest-neighbour scaling keeps each display pixel as a sharp block in the
                    // thumbnail.
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    graphics.DrawImage(bitmap1, destrect, rect, GraphicsUnit.Pixel);
                    frejmkontrola1.pbFrejm.BackgroundImage = bitmapresize;
                    frejmkontrola1.Click += framekontrola_Click;
                    frejmkontrola1.panelPodloga.Click += framekontrola_Click;
                    frejmkontrola1.pbFrejm.Click += framekontrola_Click;
                    frejmkontrola1.labelRedniBroj.Click += framekontrola_Click;
                    frejmkontrola1.cmsFrejm.Opening += cmsFrejm_Opening;
                    frejmkontrola1.cutToolStripMenuItem.Click += cutToolStripMenuItem_Click;
                    frejmkontrola1.copyToolStripMenuItem.Click += copyToolStripMenuItem_Click;
                    frejmkontrola1.pasteToolStripMenuItem.Click += pasteToolStripMenuItem_Click;
                    frejmkontrola1.deleteToolStripMenuItem.Click += deleteToolStripMenuItem_Click;
                    frejmkontrola1.exportFrameAsImageToolStripMenuItem.Click += exportFrameAsImageToolStripMenuItem_Click;
                    frejmkontrola1.importImageAsFrameToolStripMenuItem.Click += importImageAsFrameToolStripMenuItem_Click;
                    frejmkontrola1.cutToolStripMenuItem.Text = sCutToolStripMenuItem;
                    frejmkontrola1.copyToolStripMenuItem.Text = sCopyToolStripMenuItem;
                    frejmkontrola1.pasteToolStripMenuItem.Text = sPasteToolStripMenuItem;
                    frejmkontrola1.deleteToolStripMenuItem.Text = sDeleteToolStripMenuItem;
                    frejmkontrola1.exportFrameAsImageToolStripMenuItem.Text = sExportFrameAsImageToolStripMenuItem;
                    frejmkontrola1.importImageAsFrameToolStripMenuItem.Text = sImportImageAsFrameToolStripMenuItem;
                    flpFrejmovi.Controls.Add(frejmkontrola1);
                    // Controls.Add appends at the end, so SetChildIndex moves the control to just
                    // after the current frame.
                    flpFrejmovi.Controls.SetChildIndex(frejmkontrola1, iRbrFrejma + 1 + i);
                    PrikaziFrejmPreview(frejmkontrola1);
                    // The strip scrolls so the current frame sits at the top. The Y offset is the
                    // frame index times the control height plus its vertical margins.
                    FrameKontrola lastframe = (FrameKontrola)flpFrejmovi.Controls[iRbrFrejma];
                    Point p = flpFrejmovi.AutoScrollPosition;
                    int newY = iRbrFrejma *
                               (lastframe.Height + lastframe.Margin.Top + lastframe.Margin.Bottom);
                    // The AutoScrollPosition getter returns negative offsets while the setter
                    // takes positive ones, so X is negated to keep the horizontal scroll.
                    int newX = -p.X;
                    flpFrejmovi.AutoScrollPosition = new Point(newX, newY);
                }
                // Every control after the inserted one moves down one place, so its label is reset
                // to its new one-based position.
                for (int j = iTrenutniFrejm + iDodajXFrejm; j < flpFrejmovi.Controls.Count; j++)
                {
                    FrameKontrola frejmkontrola2 = (FrameKontrola)flpFrejmovi.Controls[j];
                    frejmkontrola2.labelRedniBroj.Text = ((j + 1).ToString() + ".");
                }
                flpFrejmovi.Visible = true;
            }
        }

        private void btnOduzmiFrejm_Click(object sender, EventArgs e)
        {
            // Playback is stopped before frames are removed.
            Stop();
            ObrisiFrejmove();
        }

        /// <summary>
        /// Creates a new blank single-frame medium in the selected element's library folder, as
        /// Save Media As New does, and opens it.
        /// </summary>
        private void newMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (bMedijIzmenjen)
            {
                // Cancel keeps the changes and stops here. Only Yes saves, and No goes on to the
                // name dialog.
                DialogResult drSave = MessageBox.Show(sSaveMediaText, sSaveMediaCaption, MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                if (drSave == DialogResult.Cancel)
                {
                    return;
                }
                bMedijIzmenjen = false;
                if (drSave == DialogResult.Yes)
                {
                    SacuvajMedij();
                }
            }
            // The name dialog receives the names that already exist for the selected media type.
            SaveAsNewRenameDialog sand = new SaveAsNewRenameDialog();
            sand.frameeditor = this;
            sand.bFontForma = false;
            sand.Text = sSaveElementAsNew;
            sand.tbImeElementa.Text = "";
            if (tsMediaType.SelectedIndex == (int) TipMedija.Animation) sand.sPostojeciElementi = sImenaAnimacija;
            if (tsMediaType.SelectedIndex == (int) TipMedija.Wipe) sand.sPostojeciElementi = sImenaPrelaza;
            if (tsMediaType.SelectedIndex == (int) TipMedija.Image) sand.sPostojeciElementi = sImenaSlika;
            if (sand.ShowDialog() == DialogResult.OK)
            {
                // The frame count is reset before saving, so the new medium has exactly one frame.
                IzdFr.iBrojFrejmova = 1;
                // One blank frame is saved as the new medium, at the size of the one shown.
                bAnimacijaBajtovi = new byte[iBrojBajtovaFrejma];
                SacuvajKaoNovi();
                // The last entry of tsMediaElements is selected after the save.
                tsMediaElements.SelectedIndex = tsMediaElements.Items.Count - 1;
                // The editing, playback and media menu controls are all switched on.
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
        }

        private void panelPreview_Paint(object sender, PaintEventArgs e)
        {
            IscrtajFrejmnaEkranuPreview();
        }

        private void panelPreview_Resize(object sender, EventArgs e)
        {
            // Resizes that happen before bFormLoad is set are ignored.
            if (bFormLoad)
            {
                panelPreview.Invalidate();
                iWidthPreview = panelPreview.Width;
                iHeightPreview = panelPreview.Height;
                if (!bSegmentacijaDispleja)
                {
                    // The cell pitch is the largest whole number of pixels per display pixel that
                    // fits both dimensions.
                    int iVelici1 = panelPreview.Width / iSirinaDispleja;
                    int iVelici2 = panelPreview.Height / iVisinaDispleja;
                    iRazmakPreview = Math.Min(iVelici1, iVelici2);
                    // About four fifths of the pitch is the lit cell and the gap is a quarter of
                    // that, rounded up. Example: a 400x200 panel with a 64x32 display gives
                    // min(6,6)=6, cell floor(4.8)=4, gap ceil(1.0)=1, pitch 5, and origin
                    // ((400-320)/2, (200-160)/2) = (40, 20).
                    double dProcenatRastera1 = iRazmakPreview * 4.0 / 5.0;
                    iSirKPreview = (int)Math.Floor(dProcenatRastera1);
                    double dProcenatRastera2 = iSirKPreview / 4.0;
                    iSirRPreview = (int)Math.Ceiling(dProcenatRastera2);
                    // The cell is at least 1 pixel wide, so a very small panel still draws
                    // something.
                    if (iSirKPreview == 0) { iSirKPreview = 1; }
                    iRazmakPreview = (iSirKPreview + iSirRPreview);
                    iPocetnaXPreview = (panelPreview.Width - iSirinaDispleja * iRazmakPreview) / 2;
                    iPocetnaYPreview = (panelPreview.Height - iVisinaDispleja * iRazmakPreview) / 2;
                }
                else
                {
                    if (iSirinaSegmenta > 0)
                    {
                        // The number of separators is (width-1)/segment width, so a 64-wide
                        // display with 16-wide segments has 3 separators, not 4. A segment size of
                        // zero means no separators.
                        iBrojSegmenataPoSirini = ((iSirinaDispleja - 1) / iSirinaSegmenta);
                    }
                    else
                    {
                        iBrojSegmenataPoSirini = 0;
                    }
                    if (iVisinaSegmenta > 0)
                    {
                        iBrojSegmenataPoVisini = ((iVisinaDispleja - 1) / iVisinaSegmenta);
                    }
                    else
                    {
                        iBrojSegmenataPoVisini = 0;
                    }
                    // Each separator counts as dOdnosRazmakRazdvajac pitches when fitting the
                    // display into the panel, truncated to whole pitches.
                    int iVelici1 = panelPreview.Width /(iSirinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoSirini));
                    int iVelici2 = panelPreview.Height / (iVisinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoVisini));
                    iRazmakPreview = Math.Min(iVelici1, iVelici2);
                    double dProcenatRastera1 = iRazmakPreview * 4.0 / 5.0;
                    iSirKPreview = (int)Math.Floor(dProcenatRastera1);
                    double dProcenatRastera2 = iSirKPreview / 4.0;
                    iSirRPreview = (int)Math.Ceiling(dProcenatRastera2);
                    if (iSirKPreview == 0) { iSirKPreview = 1; }
                    iRazmakPreview = (iSirKPreview + iSirRPreview);
                    // The separator width is the same ratio applied to the final pitch in pixels.
                    iSirinaRazdvajaca = (int)(dOdnosRazmakRazdvajac * iRazmakPreview);
                    iPocetnaXPreview = (panelPreview.Width - (iSirinaDispleja * iRazmakPreview + iBrojSegmenataPoSirini * iSirinaRazdvajaca)) / 2;
                    iPocetnaYPreview = (panelPreview.Height - (iVisinaDispleja * iRazmakPreview + iBrojSegmenataPoVisini * iSirinaRazdvajaca)) / 2;
                }
                // The back buffer is rebuilt to match the new pitch and separator sizes.
                PripremiPodatkeoSliciPreview();
            }
        }

        public void PripremiIzdvajanjeFrejmovaPreview()
        {
            // The width is rounded up to a multiple of 32, so a 70-pixel display gives 96.
            iBitmapSirinaIzdvajanjeFrejmaPreview = (int)(Math.Ceiling(iSirinaDispleja / 32.0) * 32);
            FrameIzdvajanjeFrejmaPreview = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
            msIzdvajanjeFrejmaPreview = new MemoryStream();
            // A blank bitmap of display size is saved as BMP to obtain its 54-byte header, which
            // is kept in bZaglavljePreview. bPraznaSlikaPreview is sized to the remaining pixel
            // data.
            FrameIzdvajanjeFrejmaPreview.Save(msIzdvajanjeFrejmaPreview, System.Drawing.Imaging.ImageFormat.Bmp);
            buffPreview = msIzdvajanjeFrejmaPreview.ToArray();
            bPraznaSlikaPreview = new byte[buffPreview.Length - 54];
            bZaglavljePreview = new byte[54];
            for (int i = 0; i < bZaglavljePreview.Length; i++)
            {
                bZaglavljePreview[i] = buffPreview[i];
            }
            Rectangle rect = new Rectangle(0, 0, FrameIzdvajanjeFrejmaPreview.Width, FrameIzdvajanjeFrejmaPreview.Height);
            System.Drawing.Imaging.BitmapData bmpData =
                FrameIzdvajanjeFrejmaPreview.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            // This is the per-row padding of the frame bitmap, used when walking its rows.
            iRazlikaStrideBuffPreview = bmpData.Stride - FrameIzdvajanjeFrejmaPreview.Width * 3;
        }

        public void PripremiPodatkeoSliciPreview()
        {
            // The Graphics comes from the panel itself, so the back buffer can be drawn onto it
            // directly.
            grafikaPreview = panelPreview.CreateGraphics();
            if (!bSegmentacijaDispleja)
            {
                // Without segmentation the buffer is exactly pitch times pixels in each direction.
                bmpSlikaPreview = new Bitmap(iSirinaDispleja * iRazmakPreview, iVisinaDispleja * iRazmakPreview);
            }
            else
            {
                // With segmentation, each separator adds iSirinaRazdvajaca pixels per axis.
                bmpSlikaPreview = new Bitmap(iSirinaDispleja * iRazmakPreview + iSirinaRazdvajaca * iBrojSegmenataPoSirini, iVisinaDispleja * iRazmakPreview + iSirinaRazdvajaca * iBrojSegmenataPoVisini);
            }
            rectPreview = new Rectangle(0, 0, bmpSlikaPreview.Width, bmpSlikaPreview.Height);
            bmpDataPreview = bmpSlikaPreview.LockBits(rectPreview, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            ptrPreview = bmpDataPreview.Scan0;
            bytesPreview = bmpDataPreview.Stride * bmpSlikaPreview.Height;
            rgbValuesPreview = new byte[bytesPreview];
            // This is the row padding of the back buffer, needed when writing pixel bytes row by
            // row.
            iRazlikaStrideFrejmPreview = bmpDataPreview.Stride - bmpSlikaPreview.Width * 3;
            // Every byte is set to 128, so areas with no cell drawn, including the gaps and
            // separators, appear mid-grey.
            for (int i = 0; i < rgbValuesPreview.Length; i++)
            {
                rgbValuesPreview[i] = 128;
            }
            // The grey bytes are copied into the locked bitmap memory, and the bitmap is then
            // unlocked.
            System.Runtime.InteropServices.Marshal.Copy(rgbValuesPreview, 0, ptrPreview, bytesPreview);
            bmpSlikaPreview.UnlockBits(bmpDataPreview);
        }
    }
}
