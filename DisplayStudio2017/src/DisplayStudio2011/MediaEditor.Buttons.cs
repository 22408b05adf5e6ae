/*
 * Handlers on the editor form for choosing a drawing tool, placing text on a new layer, inserting
 * a blank frame, creating and saving a new medium, and laying out the preview panel. They share
 * the form's state: the per-pixel layer stacks in displaypixel indexed by Sloj, the floating
 * object in displayobject.Pixelcoordinates with its selection offsets and sizes, the byte buffer
 * bAnimacijaBajtovi that holds the frames back to back, and the thumbnail controls in flpFrejmovi.
 * btnText_Click opens a text dialog and prepares the layer that CrtajTekst later overwrites, so
 * CrtajTekst relies on Sloj being at least 1. Creating a medium writes a file first and then asks
 * the main form to reload its library.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.IO;

namespace DisplayStudio2011
{
    public partial class MediaEditor : Form
    {
        /// <summary>
        /// CheckedChanged fires on the button being cleared as well as on the one being checked, so
        /// the guard makes the reset run only once, for the newly chosen tool.
        /// </summary>
        private void rbObelezi_CheckedChanged(object sender, System.EventArgs e)
        {
        	
            if (this.rbObelezi.Checked == true)
            {
                // Switching tools ends any floating object: it is marked with ObeleziObjekatCrno,
                // the display is redrawn, its pixel list is emptied and the selection origin and
                // offsets are reset.
                this.alatka = MediaEditor.IzborAlata.Selektuj;
                this.ObeleziObjekatCrno();
                this.OsveziSlikuINVOKE();
                this.displayobject.Pixelcoordinates.Clear();
                // The start coordinates become -1 here, whereas btnText_Click sets them to 0 when
                // it begins a text object.
                this.iXPocetakSelekcija = -1;
                this.iYPocetakSelekcija = -1;
                this.iXPomerajSelekcije = 0;
                this.iYPomerajSelekcije = 0;
                this.bPrvoPomeranje = true;
                // tsif keeps pointing to the last text dialog after that dialog is gone, so the
                // open flag is checked as well before Close is called.
                if ((this.tsif != null) && this.bTextDijalogOtvoren)
                {
                    this.tsif.Close();
                }
            }
        }

        /// <summary>
        /// Runs the same reset as the selection tool, but leaves the fill tool active.
        /// </summary>
        private void rbPopuni_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.rbPopuni.Checked == true)
            {
                this.alatka = MediaEditor.IzborAlata.Popuni;
                this.ObeleziObjekatCrno();
                this.OsveziSlikuINVOKE();
                this.displayobject.Pixelcoordinates.Clear();
                this.iXPocetakSelekcija = -1;
                this.iYPocetakSelekcija = -1;
                this.iXPomerajSelekcije = 0;
                this.iYPomerajSelekcije = 0;
                this.bPrvoPomeranje = true;
                if ((this.tsif != null) && this.bTextDijalogOtvoren)
                {
                    this.tsif.Close();
                }
            }
        }

        /// <summary>
        /// The open flag keeps a second text dialog from being created while one is showing. Every
        /// click that passes the check starts a new text object on a new layer.
        /// </summary>
        private void btnText_Click(object sender, System.EventArgs e)
        {
            if (!this.bTextDijalogOtvoren)
            {
                this.ObeleziObjekatCrno();
                this.OsveziSlikuINVOKE();
                this.displayobject.Pixelcoordinates.Clear();
                // A text object starts at offset 0,0 with zero size. CrtajTekst later takes its
                // size from the rendered bitmap.
                this.iXPocetakSelekcija = 0;
                this.iYPocetakSelekcija = 0;
                this.iXPomerajSelekcije = 0;
                this.iYPomerajSelekcije = 0;
                this.iXDuzinaSelekcija = 0;
                this.iYDuzinaSelekcija = 0;
                this.bPrvoPomeranje = false;
                this.bNoviObjekat = true;
                // Text goes on the layer above the current one. Each pixel keeps one colour per
                // layer in Boje, so Sloj is used as an index into that list.
                this.Sloj++;

                // When Sloj reaches the number of existing layers, every pixel gets a new Boje
                // entry seeded from the layer below, and the count grows. For example, Sloj going
                // from 2 to 3 with 3 layers appends Boje[2] and the count becomes 4. Otherwise the
                // existing layer is overwritten with the one below.
                if (this.Sloj == this.UkupnoPostojecihSlojeva)
                {
                    for (int col = 0; col < this.iSirinaDispleja; col++)
                    {
                        for (int row = 0; row < this.iVisinaDispleja; row++)
                        {
                            // displaypixel is indexed row first, then column, which is why the
                            // loop variables are passed in that order.
                            this.displaypixel[row, col].Boje.Add(displaypixel[row, col].Boje[Sloj - 1]);
                        }
                    }
                    this.UkupnoPostojecihSlojeva++;
                }

                else
                {
                    for (int col = 0; col < this.iSirinaDispleja; col++)
                    {
                        for (int row = 0; row < this.iVisinaDispleja; row++)
                        {
                            this.displaypixel[row, col].Boje[Sloj] = displaypixel[row, col].Boje[Sloj - 1];
                        }
                    }
                }

                // The move tool is selected only after the new layer exists.
                this.rbPomeri.Checked = true;

                // The dialog gets a reference to this form and starts with the current font, its
                // name, style and size, plus the placeholder text.
                this.tsif = new TekstSaIzboromFonta();
                this.tsif.frameeditor = this;
                this.tsif.tbText.Font = this.fontTrenutni;
                this.tsif.tbText.Text = "Text";
                this.tsif.tbName.Text = this.tsif.tbText.Font.Name;
                this.tsif.tbStyle.Text = this.tsif.tbText.Font.Style.ToString();
                this.tsif.tbSize.Text = this.tsif.tbText.Font.Size.ToString();

                // The flag is set before the modeless Show, so a second click that arrives while
                // the dialog is up is ignored by the check above.
                this.bTextDijalogOtvoren = true;
                this.tsif.Show();
            }
        }

        private void rbText_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Renders sText in izabraniFont, turns the image into one coordinate entry per pixel, and
        /// stamps that block onto layer Sloj at the current selection offset. Each call starts
        /// again from the layer below, so redrawing with changed text or font replaces the previous
        /// result rather than adding to it. Sloj must be at least 1, because layer Sloj-1 is read.
        /// </summary>
        public void CrtajTekst(string sText, Font izabraniFont)
        {
            this.bPanelCrtanjeFocus = true;
            // The loop that follows copies layer Sloj-1 over layer Sloj for every pixel, erasing
            // earlier text before the new text is drawn.
            this.ObeleziObjekatCrno();
            // restore the original content before drawing text
            for (int col = 0; col < this.iSirinaDispleja; col++)
            {
                for (int row = 0; row < this.iVisinaDispleja; row++)
                {
                    this.displaypixel[row, col].Boje[Sloj] = displaypixel[row, col].Boje[Sloj - 1];
                }
            }
            // The chosen font becomes the form's current font, so the next text dialog opens with
            // it.
            this.fontTrenutni = izabraniFont;

            // This mess is to get an image, draw text within it, turn it into 2d
            // array of XCoorinate, YCoordinate, Colors, and draw it in the matrix.

            Bitmap img = new Bitmap(1, 1);
            // A 1×1 bitmap is used only to get a Graphics for MeasureString. The text bitmap is
            // then sized to the rounded text extent. Empty text gets a 1-pixel-wide bitmap that
            // keeps the height of the previous selection.
            if (sText.Length > 0)
            {
                Graphics graphics = Graphics.FromImage(img);
                SizeF textSize = graphics.MeasureString(sText, this.fontTrenutni);
                RectangleF newsize = new RectangleF(new PointF(0f, 0f), textSize);

                Rectangle.Round(newsize);
                img = new Bitmap(Rectangle.Round(newsize).Width, Rectangle.Round(newsize).Height);
            }
            else
            {
                img = new Bitmap(1, this.iYDuzinaSelekcija); 
            }
            
            // Text is drawn at the origin in the first colour, built from bytes 0, 1 and 2 of
            // BojaPikselaPrva as red, green and blue. Untouched pixels of the new bitmap stay
            // fully transparent.
            Graphics textcl = Graphics.FromImage(img);
            textcl.DrawString(sText, this.fontTrenutni, new SolidBrush(Color.FromArgb(BojaPikselaPrva[0], BojaPikselaPrva[1], BojaPikselaPrva[2])), 0f, 0f);

            // Converting to 24bpp drops alpha, so untouched pixels become black and the BMP saved
            // next has a fixed 54-byte header with no palette.
            Bitmap slikasatekstom = img.Clone(new Rectangle(0, 0, img.Width, img.Height), PixelFormat.Format24bppRgb);

            MemoryStream ms = new MemoryStream();
            slikasatekstom.Save(ms, ImageFormat.Bmp);
            byte[] tekstbajtovi = ms.ToArray();
            ms.Dispose();
            // Removing the 54 header bytes leaves only the pixel rows, which a BMP stores bottom
            // row first.
            byte[] bajtovi = new byte[tekstbajtovi.Length - 54];
            for (int indexbajtova = 0; indexbajtova < tekstbajtovi.Length - 54; indexbajtova++)
            {
                bajtovi[indexbajtova] = tekstbajtovi[54 + indexbajtova];
            }

            Rectangle rect = new Rectangle(0, 0, slikasatekstom.Width, slikasatekstom.Height);
            // The lock is taken only to read the stride. offset is the padding added to each row.
            // For example, a width of 5 gives 15 bytes, a stride of 16 and an offset of 1. The
            // saved BMP pads its rows to a multiple of 4 bytes in the same way, so the offset
            // applies to bajtovi.
            System.Drawing.Imaging.BitmapData bmpData = slikasatekstom.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            int offset = bmpData.Stride - slikasatekstom.Width*3;
            slikasatekstom.UnlockBits(bmpData);
            
            this.displayobject.Pixelcoordinates.Clear();
            KoordinataPiksela koordinata = new KoordinataPiksela();
            int index = 0;
            for (int col = 0; col < slikasatekstom.Width; col++)
            {
                for (int row = 0; row < slikasatekstom.Height; row++)
                {
                	// Row 0 is the last row in the file, hence Height-1-row. For example, with
                	// width 5 and height 10, row 0 and column 2 give 9*16+6 = 150. Pixels are
                	// stored blue, green, red, so index+2 is red.
                	index = (slikasatekstom.Height - 1 - row) * (slikasatekstom.Width * 3 + offset) + col * 3;
                    // A pixel counts as text when any channel exceeds 127. If every channel of the
                    // first colour is 127 or lower, all pixels take the second colour. Every pixel
                    // of the bitmap is added, so the object is a full rectangle that includes its
                    // background.
                    if (bajtovi[index + 2] > 127 | bajtovi[index + 1] > 127 | bajtovi[index] > 127)
                    {
                        koordinata.X = col;
                        koordinata.Y = row;
                        koordinata.Boje = this.BojaPikselaPrva;
                        this.displayobject.Pixelcoordinates.Add(koordinata);
                    }
                    else
                    {
                        koordinata.X = col;
                        koordinata.Y = row;
                        koordinata.Boje = this.BojaPikselaDruga;
                        this.displayobject.Pixelcoordinates.Add(koordinata);
                    }
                }
            }
            // Each entry is shifted by the selection offset and written to layer Sloj only if it
            // lands inside the display. For example, with an X offset of 30, a display 32 wide and
            // text 5 wide, columns 30 and 31 are kept and 32 to 34 are dropped.
            int col1 = 0;
            int row1 = 0;
            for (int index1 = 0; index1 < this.displayobject.Pixelcoordinates.Count; index1++)
            {
                col1 = this.displayobject.Pixelcoordinates[index1].X + this.iXPomerajSelekcije;
                row1 = this.displayobject.Pixelcoordinates[index1].Y + this.iYPomerajSelekcije;
                if ((col1 < this.iSirinaDispleja) & (row1 < this.iVisinaDispleja) & (col1 >= 0) & (row1 >= 0))
                {
                    this.displaypixel[row1, col1].Boje[Sloj] = this.displayobject.Pixelcoordinates[index1].Boje;
                }
            }
            this.OsveziSlikuINVOKE();
            // The selection size is set to the whole bitmap, before the object is marked, and the
            // result is then passed to IzEditovanjauAnimaciju.
            this.iXDuzinaSelekcija = slikasatekstom.Width;
            this.iYDuzinaSelekcija = slikasatekstom.Height;
            this.ObeleziObjekat();
            this.IzEditovanjauAnimaciju();
        }

        #region ui dugmad

        /// <summary>
        /// Inserts one blank frame after the current frame iRbrFrejma. Index 2 of the media type
        /// box is the image type (it saves into Images as .bmp), and it gets no extra frames.
        /// </summary>
        private void btnDodajFrejm_Click(object sender, EventArgs e)
        {
            if (this.tsMediaType.SelectedIndex != 2)
            {
                this.bMedijIzmenjen = true;
                // The thumbnail panel is hidden while controls are added and renumbered, and shown
                // again at the end.
                this.flpFrejmovi.Visible = false;
                // trenutniFrame is the index the new frame will take. For example, with 4 frames
                // and iRbrFrejma 1, frames 0 and 1 stay, old frames 2 and 3 move to slots 3 and 4,
                // and slot 2 receives zero bytes.
                int trenutniFrame = this.iRbrFrejma + 1;
                int brojNovihFrejmova = 1;
                int brojStarihFrejmova = IzdFr.iBrojFrejmova;
                int Dodato = brojStarihFrejmova + brojNovihFrejmova;

                IzdFr.iBrojFrejmova = Dodato;
                // The slider runs from 0 to the last frame index.
                this.Slajder.Maximum = Dodato - 1;

                byte[] NeobradjeniNizBajtova = new byte[Dodato * iBrojBajtovaFrejma];
                byte[] LevaStrana = IskopirajIzNiza(bAnimacijaBajtovi, 0, trenutniFrame * iBrojBajtovaFrejma);
                LevaStrana.CopyTo(NeobradjeniNizBajtova, 0);

                // The right part runs from the insertion point to the old end and is written one
                // frame further on, which leaves a gap for the new frame.
                byte[] DesnaStrana = IskopirajIzNiza(bAnimacijaBajtovi, trenutniFrame * iBrojBajtovaFrejma, (brojStarihFrejmova - trenutniFrame) * iBrojBajtovaFrejma);
                DesnaStrana.CopyTo(NeobradjeniNizBajtova, (trenutniFrame + brojNovihFrejmova) * iBrojBajtovaFrejma);

                byte[] prazanFrejm = new byte[brojNovihFrejmova * iBrojBajtovaFrejma];
                prazanFrejm.CopyTo(NeobradjeniNizBajtova, trenutniFrame * iBrojBajtovaFrejma);

                this.bAnimacijaBajtovi = NeobradjeniNizBajtova;

                for (int i = 0; i < brojNovihFrejmova; i++)
                {
                    FrameKontrola novoGradivo = new FrameKontrola();
                    // Labels are 1-based. The control lands at index iRbrFrejma+1+i and shows
                    // iRbrFrejma+2+i.
                    novoGradivo.labelRedniBroj.Text = (this.iRbrFrejma + 1 + i + 1).ToString() + ".";
                    novoGradivo.Width = this.iSirinaFrameKontrole;
                    novoGradivo.Height = this.iVisinaFrameKontrole;
                    novoGradivo.pbFrejm.Width = this.iNovaSirina;
                    novoGradivo.pbFrejm.Height = this.iNovaVisina;

                    // The thumbnail is a BMP built from the stored header followed by zeroed pixel
                    // bytes, so it shows an empty frame. Nearest-neighbour scaling keeps each
                    // display pixel a sharp block.
                    byte[] bBMPsaIDejtama = new byte[this.bBMPZaglavlje.Length + iBrojBajtovaFrejma];
                    this.bBMPZaglavlje.CopyTo(bBMPsaIDejtama, 0);
                    System.IO.Stream s = new System.IO.MemoryStream(bBMPsaIDejtama);
                    System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(s);

                    System.Drawing.Bitmap resizedimage = new System.Drawing.Bitmap(iNovaSirina, iNovaVisina); //crea a bitmap for drawing new image
                    System.Drawing.Graphics resg = System.Drawing.Graphics.FromImage(resizedimage); //canvas for new bitmap
                    System.Drawing.Rectangle srcSize = new Rectangle(0, 0, bmp.Width, bmp.Height);
                    System.Drawing.Rectangle destSize = new Rectangle(0, 0, resizedimage.Width, resizedimage.Height);
                    resg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    resg.DrawImage(bmp, destSize, srcSize, GraphicsUnit.Pixel);
                    novoGradivo.pbFrejm.BackgroundImage = resizedimage;

                    // Clicks on the control and on each child are routed to the same handler, so
                    // clicking anywhere on a thumbnail selects it.
                    novoGradivo.Click += new System.EventHandler(this.framekontrola_Click);
                    novoGradivo.panelPodloga.Click += new System.EventHandler(this.framekontrola_Click);
                    novoGradivo.pbFrejm.Click += new System.EventHandler(this.framekontrola_Click);
                    novoGradivo.labelRedniBroj.Click += new System.EventHandler(this.framekontrola_Click);

                    // The context menu gets the same handlers and texts as the other frame
                    // thumbnails.
                    novoGradivo.cmsFrejm.Opening += new System.ComponentModel.CancelEventHandler(this.cmsFrejm_Opening);
                    novoGradivo.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
                    novoGradivo.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
                    novoGradivo.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
                    novoGradivo.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
                    novoGradivo.exportFrameAsImageToolStripMenuItem.Click += new System.EventHandler(this.exportFrameAsImageToolStripMenuItem_Click);
                    novoGradivo.importImageAsFrameToolStripMenuItem.Click += new System.EventHandler(this.importImageAsFrameToolStripMenuItem_Click);

                    novoGradivo.cutToolStripMenuItem.Text = this.sCutToolStripMenuItem;
                    novoGradivo.copyToolStripMenuItem.Text = this.sCopyToolStripMenuItem;
                    novoGradivo.pasteToolStripMenuItem.Text = this.sPasteToolStripMenuItem;
                    novoGradivo.deleteToolStripMenuItem.Text = this.sDeleteToolStripMenuItem;
                    novoGradivo.exportFrameAsImageToolStripMenuItem.Text = this.sExportFrameAsImageToolStripMenuItem;
                    novoGradivo.importImageAsFrameToolStripMenuItem.Text = this.sImportImageAsFrameToolStripMenuItem;

                    this.flpFrejmovi.Controls.Add(novoGradivo);
                    // Add appends at the end, so SetChildIndex moves the control to just after the
                    // current frame.
                    this.flpFrejmovi.Controls.SetChildIndex(novoGradivo, this.iRbrFrejma + 1 + i);
                    PrikaziFrejmPreview(novoGradivo);

                    // The current frame's control is used only for its height and margins. The
                    // scroll target assumes every thumbnail has the same height and sits on its
                    // own row. For example, height 80 with margins of 3 and 3 and iRbrFrejma 4
                    // gives 344.
                    FrameKontrola prethodnoObrisaniFrejm = (FrameKontrola)this.flpFrejmovi.Controls[this.iRbrFrejma];
                    Point tackaPomeranja = flpFrejmovi.AutoScrollPosition;

                    int iPomerajGornjeIvice = this.iRbrFrejma * (prethodnoObrisaniFrejm.Height + prethodnoObrisaniFrejm.Margin.Top + prethodnoObrisaniFrejm.Margin.Bottom);
                    // AutoScrollPosition reads back as negative values but is set with positive
                    // ones, so X is negated to keep the horizontal position.
                    int xOffset = -tackaPomeranja.X;
                    this.flpFrejmovi.AutoScrollPosition = new Point(xOffset, iPomerajGornjeIvice);
                }

                // Every thumbnail after the inserted one moves down one place, so its label is
                // renumbered.
                for (int i = trenutniFrame + brojNovihFrejmova; i < flpFrejmovi.Controls.Count; i++)
                {
                    FrameKontrola gradivo = (FrameKontrola)this.flpFrejmovi.Controls[i];
                    gradivo.labelRedniBroj.Text = (i + 1).ToString() + ".";
                }
                this.flpFrejmovi.Visible = true;
            }
        }

        private void btnOduzmiFrejm_Click(object sender, EventArgs e)
        {
            // Playback is stopped before ObrisiFrejmove deletes frames.
            this.Stop();
            this.ObrisiFrejmove();
        }

        private void newMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.bMedijIzmenjen)
            {
                // Cancel keeps the changes and stops here; choosing Yes or No clears the flag
                // and goes on to create the new medium.
                DialogResult resultSave = MessageBox.Show(sSaveMediaText, sSaveMediaCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (resultSave == DialogResult.Cancel)
                {
                    return;
                }
                this.bMedijIzmenjen = false;
                if (resultSave == DialogResult.Yes)
                {
                    SacuvajMedij();
                }
            }

            // The dialog checks the new name against the existing names of the chosen type: 0
            // animations, 1 wipes, 2 images. The name used below is read from sNovoImeMedija, not
            // from the dialog's text box.
            SaveAsNewRenameDialog savedialog = new SaveAsNewRenameDialog();
            savedialog.frameeditor = this;
            savedialog.bFontForma = false;
            savedialog.Text = sSaveElementAsNew;
            savedialog.tbImeElementa.Text = "";
            if (this.tsMediaType.SelectedIndex == 0)
            {
                savedialog.sPostojeciElementi = this.sImenaAnimacija;
            }
            if (this.tsMediaType.SelectedIndex == 1)
            {
                savedialog.sPostojeciElementi = this.sImenaPrelaza;
            }
            if (this.tsMediaType.SelectedIndex == 2)
            {
                savedialog.sPostojeciElementi = this.sImenaSlika;
            }

            if (savedialog.ShowDialog() == DialogResult.OK)
            {
                // A new medium has exactly one frame, so the loops below run once.
                this.IzdFr.iBrojFrejmova = 1;
                // counting the bytes for the first line of pixels
                int iBrojBajta = (int)(Math.Ceiling((double)IzdFr.iSirinaDispleja / 32) * 32);
                // This is the byte count of one frame at 1 bit per pixel. For example, width 40
                // rounds up to 64 bits, and with height 16 that gives 64*16/8 = 128 bytes. It
                // equals the padded 1-bit BMP row times the height, because those rows are padded
                // to 32 bits.
                int iDuzinaReda = iBrojBajta * IzdFr.iVisinaDispleja / 8;


                if ((int)mainform.tipdispleja == 0)
                {
                    // The working buffer starts as one all-zero 24-bit frame, 3 bytes per pixel.
                    this.bAnimacijaBajtovi = new byte[iSirinaDispleja * iVisinaDispleja * 3];

                    byte[] sviBajtoviAnimacije = null;
                    // Animations and wipes store bare frame data. An image keeps the whole 1-bit
                    // BMP file: 62 bytes are the 14-byte file header, the 40-byte info header and
                    // a two-entry palette.
                    if (this.tsMediaType.SelectedIndex != 2)
                    {
                        sviBajtoviAnimacije = new byte[IzdFr.iBrojFrejmova * iDuzinaReda];
                    }
                    else
                    {
                        sviBajtoviAnimacije = new byte[62 + iDuzinaReda];
                    }
                    this.IzdFr.bRawData = sviBajtoviAnimacije;

                    byte[] bBMPsaIDejtama = new byte[this.bBMPZaglavlje.Length + iBrojBajtovaFrejma];
                    this.bBMPZaglavlje.CopyTo(bBMPsaIDejtama, 0);
                    System.IO.Stream s = null;
                    Bitmap bmp = null;
                    Bitmap _1bpp = null;
                    System.IO.MemoryStream x = null;

                    for (int i = 0; i < IzdFr.iBrojFrejmova; i++)
                    {
                        // Each frame's pixels are placed after the stored BMP header so that
                        // Bitmap can read them.
                        IskopirajIzNiza(bAnimacijaBajtovi, i * iBrojBajtovaFrejma, iBrojBajtovaFrejma).CopyTo(bBMPsaIDejtama, this.bBMPZaglavlje.Length);
                        // Every non-black pixel is forced to white before the drop to 1 bit per
                        // pixel, so any lit pixel stays lit. The scan starts at 54, the size of a
                        // 24-bit BMP header.
                        for (int j = 54; j < bBMPsaIDejtama.Length; j += 3)
                        {
                            if ((bBMPsaIDejtama[j] != 0) | (bBMPsaIDejtama[j + 1] != 0) | (bBMPsaIDejtama[j + 2] != 0))
                            {
                                bBMPsaIDejtama[j] = 255;
                                bBMPsaIDejtama[j + 1] = 255;
                                bBMPsaIDejtama[j + 2] = 255;
                            }
                        }
                        s = new System.IO.MemoryStream(bBMPsaIDejtama);
                        bmp = new System.Drawing.Bitmap(s);
                        // Rotate180FlipX is the same as a vertical flip, so the rows end up in the
                        // opposite order to the input.
                        bmp.RotateFlip(RotateFlipType.Rotate180FlipX);

                        ConvertToBpp converter = new ConvertToBpp();
                        _1bpp = (Bitmap)converter.copyToBpp(bmp, 1);
                        x = new System.IO.MemoryStream();
                        _1bpp.Save(x, System.Drawing.Imaging.ImageFormat.Bmp);
                        byte[] jedanFrejam = x.ToArray();
                        // For animations and wipes the 62-byte header is stripped, leaving
                        // iDuzinaReda bytes. An image keeps the whole file, which exactly fills 62
                        // + iDuzinaReda.
                        if (this.tsMediaType.SelectedIndex != 2)
                        {
                            jedanFrejam = IskopirajIzNiza(jedanFrejam, 62, iDuzinaReda);
                        }
                        jedanFrejam.CopyTo(sviBajtoviAnimacije, i * iDuzinaReda);
                    }

                    // The file number is the current count of names of that type, padded to three
                    // digits. For example, 7 existing animations give "007", which prefixes the
                    // new name.
                    string sFileNumber = "";
                    if (this.tsMediaType.SelectedIndex == 0)
                    {
                        sFileNumber = sImenaAnimacija.Count.ToString().PadLeft(3, '0');
                    }
                    if (this.tsMediaType.SelectedIndex == 1)
                    {
                        sFileNumber = sImenaPrelaza.Count.ToString().PadLeft(3, '0');
                    }
                    if (this.tsMediaType.SelectedIndex == 2)
                    {
                        sFileNumber = sImenaSlika.Count.ToString().PadLeft(3, '0');
                    }

                    string putanja = "";
                    if (this.tsMediaType.SelectedIndex == 0)
                    {
                        putanja = sPutanja + "\\Animations\\" + sFileNumber + sNovoImeMedija + ".gif";
                    }
                    if (this.tsMediaType.SelectedIndex == 1)
                    {
                        putanja = sPutanja + "\\Wipes\\" + sFileNumber + sNovoImeMedija + ".gif";
                    }
                    if (this.tsMediaType.SelectedIndex == 2)
                    {
                        putanja = sPutanja + "\\Images\\" + sFileNumber + sNovoImeMedija + ".bmp";
                    }

                    // An existing file at the same path is replaced.
                    if (System.IO.File.Exists(putanja))
                    {
                        System.IO.File.Delete(putanja);
                    }

                    System.IO.FileStream asd = new System.IO.FileStream(putanja, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    asd.Write(sviBajtoviAnimacije, 0, sviBajtoviAnimacije.Length);
                    asd.Close();
                    int lastindex1 = putanja.LastIndexOf("\\");
                    putanja = putanja.Substring(lastindex1 + 1);
                    if (this.tsMediaType.SelectedIndex == 0)
                    {
                        // The name is added to the list for its type and to the toolbar list,
                        // which keeps both in step with the file just written.
                        this.sImenaAnimacija.Add(sNovoImeMedija);
                    }
                    if (this.tsMediaType.SelectedIndex == 1)
                    {
                        this.sImenaPrelaza.Add(sNovoImeMedija);
                    }
                    if (this.tsMediaType.SelectedIndex == 2)
                    {
                        this.sImenaSlika.Add(sNovoImeMedija);
                    }
                    this.tsMediaElements.Items.Add(sNovoImeMedija);
                }

                else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                {
                    // Grayscale stores one byte per pixel with rows padded to 4 bytes. For
                    // example, width 30 pads to 32 and height 16 gives 512 bytes per frame.
                    this.bAnimacijaBajtovi = new byte[iSirinaDispleja * iVisinaDispleja * 3];
                    iBrojBajta = (int)(Math.Ceiling((double)IzdFr.iSirinaDispleja / 4) * 4);
                    iDuzinaReda = iBrojBajta * IzdFr.iVisinaDispleja;

                    byte[] sviBajtoviAnimacije = null;
                    if (this.tsMediaType.SelectedIndex != 2)
                    {
                        sviBajtoviAnimacije = new byte[IzdFr.iBrojFrejmova * iDuzinaReda];
                    }
                    else
                    {
                        // 1078 is the 8-bit BMP header: 14 plus 40 bytes plus a 256-entry palette
                        // of 4 bytes each. With it, an image keeps its whole file.
                        sviBajtoviAnimacije = new byte[1078 + iDuzinaReda];
                    }
                    this.IzdFr.bRawData = sviBajtoviAnimacije;

                    byte[] bBMPsaIDejtama = new byte[this.bBMPZaglavlje.Length + iBrojBajtovaFrejma];
                    this.bBMPZaglavlje.CopyTo(bBMPsaIDejtama, 0);
                    System.IO.Stream s = null;
                    Bitmap bmp = null;
                    Bitmap _8bpp = null;
                    System.IO.MemoryStream x = null;

                    for (int i = 0; i < IzdFr.iBrojFrejmova; i++)
                    {
                        // Unlike the 1-bit path, no pixel is forced to white, so grey levels go
                        // into the 8-bit conversion unchanged.
                        IskopirajIzNiza(bAnimacijaBajtovi, i * iBrojBajtovaFrejma, iBrojBajtovaFrejma).CopyTo(bBMPsaIDejtama, this.bBMPZaglavlje.Length);

                        s = new System.IO.MemoryStream(bBMPsaIDejtama);
                        bmp = new System.Drawing.Bitmap(s);
                        bmp.RotateFlip(RotateFlipType.Rotate180FlipX);

                        ConvertToBpp converter = new ConvertToBpp();
                        _8bpp = (Bitmap)converter.copyToBpp(bmp, 8);
                        x = new System.IO.MemoryStream();
                        _8bpp.Save(x, System.Drawing.Imaging.ImageFormat.Bmp);
                        byte[] jedanFrejam = x.ToArray();
                        if (this.tsMediaType.SelectedIndex != 2)
                        {
                            // Only the pixel data after the 1078-byte header is kept for
                            // animations and wipes.
                            jedanFrejam = IskopirajIzNiza(jedanFrejam, 1078, iDuzinaReda);
                        }
                        jedanFrejam.CopyTo(sviBajtoviAnimacije, i * iDuzinaReda);
                    }

                    string sFileNumber = "";
                    if (this.tsMediaType.SelectedIndex == 0)
                    {
                        sFileNumber = sImenaAnimacija.Count.ToString().PadLeft(3, '0');
                    }
                    if (this.tsMediaType.SelectedIndex == 1)
                    {
                        sFileNumber = sImenaPrelaza.Count.ToString().PadLeft(3, '0');
                    }
                    if (this.tsMediaType.SelectedIndex == 2)
                    {
                        sFileNumber = sImenaSlika.Count.ToString().PadLeft(3, '0');
                    }

                    string putanja = "";
                    if (this.tsMediaType.SelectedIndex == 0)
                    {
                        putanja = sPutanja + "\\Animations\\" + sFileNumber + sNovoImeMedija + ".gif";
                    }
                    if (this.tsMediaType.SelectedIndex == 1)
                    {
                        putanja = sPutanja + "\\Wipes\\" + sFileNumber + sNovoImeMedija + ".gif";
                    }
                    if (this.tsMediaType.SelectedIndex == 2)
                    {
                        putanja = sPutanja + "\\Images\\" + sFileNumber + sNovoImeMedija + ".bmp";
                    }

                    if (System.IO.File.Exists(putanja))
                    {
                        System.IO.File.Delete(putanja);
                    }

                    System.IO.FileStream asd = new System.IO.FileStream(putanja, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    asd.Write(sviBajtoviAnimacije, 0, sviBajtoviAnimacije.Length);
                    asd.Close();
                    int lastindex1 = putanja.LastIndexOf("\\");
                    putanja = putanja.Substring(lastindex1 + 1);
                    if (this.tsMediaType.SelectedIndex == 0)
                    {
                        this.sImenaAnimacija.Add(sNovoImeMedija);
                    }
                    if (this.tsMediaType.SelectedIndex == 1)
                    {
                        this.sImenaPrelaza.Add(sNovoImeMedija);
                    }
                    if (this.tsMediaType.SelectedIndex == 2)
                    {
                        this.sImenaSlika.Add(sNovoImeMedija);
                    }
                    this.tsMediaElements.Items.Add(sNovoImeMedija);
                }

                else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
                {
                    // RGB rows are padded to a multiple of 32 pixels at 3 bytes each. For example,
                    // width 40 pads to 64, and with height 16 that is 64*16*3 = 3072 bytes per
                    // frame.
                    this.bAnimacijaBajtovi = new byte[iSirinaDispleja * iVisinaDispleja * 3];
                    iBrojBajta = (int)(Math.Ceiling((double)IzdFr.iSirinaDispleja / 32) * 32);
                    iDuzinaReda = iBrojBajta * IzdFr.iVisinaDispleja * 3;

                    byte[] sviBajtoviAnimacije = null;
                    if (this.tsMediaType.SelectedIndex != 2)
                    {
                        sviBajtoviAnimacije = new byte[IzdFr.iBrojFrejmova * iDuzinaReda];
                    }
                    else
                    {
                        // An image keeps its 54-byte 24-bit header. The BMP's 4-byte-padded rows
                        // never exceed iBrojBajta*3 bytes, so the file fits. For example, width 40
                        // gives 120*16 = 1920 bytes, which is at most 3072.
                        sviBajtoviAnimacije = new byte[54 + iDuzinaReda];
                    }
                    this.IzdFr.bRawData = sviBajtoviAnimacije;

                    byte[] bBMPsaIDejtama = new byte[this.bBMPZaglavlje.Length + iBrojBajtovaFrejma];
                    this.bBMPZaglavlje.CopyTo(bBMPsaIDejtama, 0);
                    System.IO.Stream s = null;
                    Bitmap bmp = null;
                    System.IO.MemoryStream x = null;

                    for (int i = 0; i < IzdFr.iBrojFrejmova; i++)
                    {
                        IskopirajIzNiza(bAnimacijaBajtovi, i * iBrojBajtovaFrejma, iBrojBajtovaFrejma).CopyTo(bBMPsaIDejtama, this.bBMPZaglavlje.Length);

                        s = new System.IO.MemoryStream(bBMPsaIDejtama);
                        bmp = new System.Drawing.Bitmap(s);
                        // No bit-depth conversion is done. The flipped 24-bit bitmap is saved
                        // directly.
                        bmp.RotateFlip(RotateFlipType.Rotate180FlipX);

                        x = new System.IO.MemoryStream();
                        bmp.Save(x, System.Drawing.Imaging.ImageFormat.Bmp);
                        byte[] jedanFrejam = x.ToArray();
                        if (this.tsMediaType.SelectedIndex != 2)
                        {
                            // Each BMP row, padded to 4 bytes, is copied into a row of
                            // iBrojBajta*3 bytes. Only width*3 bytes are copied and the rest stay
                            // zero. For example, width 40 gives a BMP stride of 120 and an output
                            // row of 192 bytes.
                            int iStrideBmp = (int)(Math.Ceiling((double)IzdFr.iSirinaDispleja * 3 / 4) * 4);
                            byte[] bSacuvaniBmp = jedanFrejam;
                            jedanFrejam = new byte[iDuzinaReda];
                            for (int red = 0; red < IzdFr.iVisinaDispleja; red++)
                            {
                                Array.Copy(bSacuvaniBmp, 54 + red * iStrideBmp, jedanFrejam, red * iBrojBajta * 3, IzdFr.iSirinaDispleja * 3);
                            }
                        }
                        jedanFrejam.CopyTo(sviBajtoviAnimacije, i * iDuzinaReda);
                    }

                    string sFileNumber = "";
                    if (this.tsMediaType.SelectedIndex == 0)
                    {
                        sFileNumber = sImenaAnimacija.Count.ToString().PadLeft(3, '0');
                    }
                    if (this.tsMediaType.SelectedIndex == 1)
                    {
                        sFileNumber = sImenaPrelaza.Count.ToString().PadLeft(3, '0');
                    }
                    if (this.tsMediaType.SelectedIndex == 2)
                    {
                        sFileNumber = sImenaSlika.Count.ToString().PadLeft(3, '0');
                    }

                    string putanja = "";
                    if (this.tsMediaType.SelectedIndex == 0)
                    {
                        putanja = sPutanja + "\\Animations\\" + sFileNumber + sNovoImeMedija + ".gif";
                    }
                    if (this.tsMediaType.SelectedIndex == 1)
                    {
                        putanja = sPutanja + "\\Wipes\\" + sFileNumber + sNovoImeMedija + ".gif";
                    }
                    if (this.tsMediaType.SelectedIndex == 2)
                    {
                        putanja = sPutanja + "\\Images\\" + sFileNumber + sNovoImeMedija + ".bmp";
                    }

                    if (System.IO.File.Exists(putanja))
                    {
                        System.IO.File.Delete(putanja);
                    }

                    System.IO.FileStream asd = new System.IO.FileStream(putanja, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    asd.Write(sviBajtoviAnimacije, 0, sviBajtoviAnimacije.Length);
                    asd.Close();
                    int lastindex1 = putanja.LastIndexOf("\\");
                    putanja = putanja.Substring(lastindex1 + 1);
                    if (this.tsMediaType.SelectedIndex == 0)
                    {
                        this.sImenaAnimacija.Add(sNovoImeMedija);
                    }
                    if (this.tsMediaType.SelectedIndex == 1)
                    {
                        this.sImenaPrelaza.Add(sNovoImeMedija);
                    }
                    if (this.tsMediaType.SelectedIndex == 2)
                    {
                        this.sImenaSlika.Add(sNovoImeMedija);
                    }
                    this.tsMediaElements.Items.Add(sNovoImeMedija);
                }

                // The main form reloads its library from disk and rebuilds its lists, so the new
                // file appears there. The sequencer list is refreshed only in sequencer mode.
                this.mainform.UcitajBiblioteku();
                this.mainform.flpLibrary.Controls.Clear();
                this.mainform.UbaciSlikeuListu();
                this.mainform.UbaciAnimacijeuListu();
                this.mainform.UbaciUgradjenePrelazeuListu();
                this.mainform.UbaciPrelazeuListu();
                this.mainform.UbaciTekstPaneleuListu();
                this.mainform.UcitajFontove();
                this.mainform.UbaciFontoveuListu();
                if (this.mainform.bSekvencerMod)
                {
                    this.mainform.UbaciSekvencerPodprogrameUListu();
                }
                // The main form then shows the category that matches the type just created.
                if (this.tsMediaType.SelectedIndex == 0)
                {
                    this.mainform.PrikaziAnimacije();
                }
                if (this.tsMediaType.SelectedIndex == 1)
                {
                    this.mainform.PrikaziPrelaze();
                }
                if (this.tsMediaType.SelectedIndex == 2)
                {
                    this.mainform.PrikaziSlike();
                }

                IzlistajFrejmove();
                // The new name was appended last, so selecting the last entry picks the new
                // medium.
                this.tsMediaElements.SelectedIndex = this.tsMediaElements.Items.Count - 1;

                flpFrejmovi.Visible = true;

                // The drawing, playback and frame controls, along with the media menu items, are
                // enabled now that a medium exists.
                panelCrtanje.Enabled = true;
                panelCrtanje.Visible = true;
                panelAlatke.Enabled = true;
                this.rbPlay.Enabled = true;
                this.rbFrame.Enabled = true;
                this.rbStop.Enabled = true;
                this.cmbFrameRate.Enabled = true;
                this.panelPreview.Visible = true;
                this.btnDodajFrejm.Enabled = true;
                this.btnOduzmiFrejm.Enabled = true;
                this.Slajder.Enabled = true;
                this.saveMediaToolStripMenuItem.Enabled = true;
                this.saveMediaAsNewToolStripMenuItem.Enabled = true;
                this.renameCurrentMediaToolStripMenuItem.Enabled = true;
                this.deleteCurrentMediaToolStripMenuItem.Enabled = true;
                this.exportMediaToolStripMenuItem.Enabled = true;
            }
        }

        #endregion

        #region prvi tab: pripremi i obradi frejmove

        #region slika preview

        private void panelPreview_Paint(object sender, PaintEventArgs e)
        {
            // The preview is redrawn from the sizes computed in panelPreview_Resize.
            IscrtajFrejmnaEkranuPreview();
        }

        private void panelPreview_Resize(object sender, EventArgs e)
        {
            // Resizes are ignored until bFormLoad is set. Invalidate only queues a repaint, so the
            // paint that follows sees the sizes computed below.
            if (this.bFormLoad)
            {
                this.panelPreview.Invalidate();
                this.iWidthPreview = panelPreview.Width;
                this.iHeightPreview = panelPreview.Height;

                if (!bSegmentacijaDispleja)
                {
                    // The cell pitch is the smaller of the per-cell width and height. The square
                    // takes 4/5 of it rounded down, and the gap is a quarter of the square rounded
                    // up. For example, a 400×200 panel with a 64×16 display gives 6, a square of
                    // 4, a gap of 1 and a pitch of 5, centred at X (400-320)/2 = 40 and Y
                    // (200-80)/2 = 60.
                    int trenutniKvadratSirina = panelPreview.Width / iSirinaDispleja;
                    int trenutniKvadratVisina = panelPreview.Height / iVisinaDispleja;
                    this.iRazmakPreview = Math.Min(trenutniKvadratSirina, trenutniKvadratVisina);
                    double iSirinaKvadratauPomocna = (double)iRazmakPreview * 4 / 5;
                    this.iSirKPreview = (int)Math.Floor(iSirinaKvadratauPomocna);
                    double iSirinaRazdvajacaPomocna = (double)this.iSirKPreview / 4.0;
                    this.iSirRPreview = (int)Math.Ceiling(iSirinaRazdvajacaPomocna);
                    // With a panel smaller than the display the pitch is 0. The square is then
                    // raised to 1 with a gap of 0, so the start can go negative.
                    if (this.iSirKPreview == 0)
                    {
                        this.iSirKPreview = 1;
                    }
                    this.iRazmakPreview = this.iSirKPreview + this.iSirRPreview;
                    this.iPocetnaXPreview = (panelPreview.Width - iSirinaDispleja * iRazmakPreview) / 2;
                    this.iPocetnaYPreview = (panelPreview.Height - iVisinaDispleja * iRazmakPreview) / 2;
                }
                else // bSegmentacijaDispleja=true
                {
                    // The separator count is one less than the number of segments. For example,
                    // width 64 with segments of 16 gives 63/16 = 3. A segment size of 0 means no
                    // separators.
                    if (iSirinaSegmenta > 0)
                    {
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

                    // Separators are counted as dOdnosRazmakRazdvajac cells each, truncated. For
                    // example, a ratio of 0.5 with 3 separators adds 1 cell to the divisor.
                    int trenutniKvadratSirina = panelPreview.Width / (iSirinaDispleja + (int)(dOdnosRazmakRazdvajac * (decimal)iBrojSegmenataPoSirini));
                    int trenutniKvadratVisina = panelPreview.Height / (iVisinaDispleja + (int)(dOdnosRazmakRazdvajac * (decimal)iBrojSegmenataPoVisini));
                    this.iRazmakPreview = Math.Min(trenutniKvadratSirina, trenutniKvadratVisina);
                    double iSirinaKvadratauPomocna = (double)iRazmakPreview * 4 / 5;
                    this.iSirKPreview = (int)Math.Floor(iSirinaKvadratauPomocna);
                    double iSirinaRazdvajacaPomocna = (double)this.iSirKPreview / 4.0;
                    this.iSirRPreview = (int)Math.Ceiling(iSirinaRazdvajacaPomocna);
                    if (this.iSirKPreview == 0)
                    {
                        this.iSirKPreview = 1;
                    }
                    this.iRazmakPreview = this.iSirKPreview + this.iSirRPreview;
                    // The separator width is the ratio times the final pitch, truncated, and the
                    // start point centres the cells together with all separators.
                    this.iSirinaRazdvajaca = (int)(dOdnosRazmakRazdvajac * iRazmakPreview);
                    this.iPocetnaXPreview = (panelPreview.Width - (iSirinaDispleja * iRazmakPreview + iBrojSegmenataPoSirini * iSirinaRazdvajaca)) / 2;
                    this.iPocetnaYPreview = (panelPreview.Height - (iVisinaDispleja * iRazmakPreview + iBrojSegmenataPoVisini * iSirinaRazdvajaca)) / 2;
                }
                // The preview data is rebuilt for the new geometry.
                PripremiPodatkeoSliciPreview();
            }
        }
        #endregion
        #endregion
    }
}
