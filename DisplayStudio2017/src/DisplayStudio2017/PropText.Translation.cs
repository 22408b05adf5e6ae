/*
 * Renders the form's grid of display pixels into a bitmap, handles the editing controls for the
 * selected text object, and loads the form's localized strings from INI files. SlikaTeksta calls
 * CrtajSlikuPanela to build a one-pixel-per-LED bitmap and may rescale it before storing it as the
 * current display object's background image. The handlers for font, rolling, blinking and
 * background edit displayobjects[Sloj] and then redraw through CrtajTekst or OsveziSlikuINVOKE and
 * ObeleziObjekat. Prevedi fills the s* string fields that PropText_Load later passes to its
 * tooltips. PripremiPodatkeoSlici sizes and clears the enlarged preview bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

namespace DisplayStudio2017
{
    public partial class PropText : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds the panel image and assigns it to TrenutniDO.Slika.BackgroundImage. When the main
        /// form asks for resized images for transition animations, the image is first shrunk or
        /// enlarged by a factor of iDeliteljAnimacijePrelazi + 1. Otherwise the full-size bitmap
        /// from CrtajSlikuPanela is used unchanged.
        /// </summary>
        public void SlikaTeksta()
        {
            // The unscaled image is also kept in bmpTekstPanel, so that field always holds one
            // pixel per display LED, whatever size the background image gets.
            bmpTekstPanel = CrtajSlikuPanela();
            if (mainform.bIzmeniDimenzijeAnimacijePrelazi)
            {
                Bitmap bmpAzurirana = bmpTekstPanel;
                if (mainform.bUmanji)
                {
                    // Example: a 64x16 display with iDeliteljAnimacijePrelazi = 1 divides by 2 and
                    // gives a 32x8 bitmap. Integer division truncates, so a large divisor can give
                    // 0, which the next checks raise to 1 because Bitmap rejects a zero width or
                    // height.
                    int iNova_Sirina_displeja = (iSirinaDispleja) / (mainform.iDeliteljAnimacijePrelazi + 1);
                    int iNova_Visina_displeja = (iVisinaDispleja) / (mainform.iDeliteljAnimacijePrelazi + 1);
                    if (iNova_Sirina_displeja == 0)
                    {
                        iNova_Sirina_displeja = 1;
                    }
                    if (iNova_Visina_displeja == 0)
                    {
                        iNova_Visina_displeja = 1;
                    }
                    Bitmap bmpAzuriranaProzor = new Bitmap(iNova_Sirina_displeja, iNova_Visina_displeja);
                    using (Graphics GraphicsAzurirana = Graphics.FromImage(bmpAzuriranaProzor))
                    {

                        Rectangle source = new Rectangle(0, 0, bmpAzurirana.Width, bmpAzurirana.Height);
                        Rectangle dest = new Rectangle(0, 0, bmpAzuriranaProzor.Width, bmpAzuriranaProzor.Height);
                        // Nearest-neighbour sampling keeps each LED a hard-edged block of one
                        // colour instead of blending neighbouring LEDs into intermediate colours.
                        GraphicsAzurirana.InterpolationMode = InterpolationMode.NearestNeighbor;
                        GraphicsAzurirana.DrawImage(bmpAzurirana, dest, source, GraphicsUnit.Pixel);

                        // Only the local variable is replaced; bmpTekstPanel still refers to the
                        // full-size image.
                        bmpAzurirana = bmpAzuriranaProzor;
                    }
                }
                else
                {
                    // Example: the same 64x16 display with a divisor of 2 becomes 128x32, so every
                    // LED turns into a 2x2 block.
                    int iNova_Sirina_displeja = (iSirinaDispleja) * (mainform.iDeliteljAnimacijePrelazi + 1);
                    int iNova_Visina_displeja = (iVisinaDispleja) * (mainform.iDeliteljAnimacijePrelazi + 1);
                    if (iNova_Sirina_displeja == 0)
                    {
                        iNova_Sirina_displeja = 1;
                    }
                    if (iNova_Visina_displeja == 0)
                    {
                        iNova_Visina_displeja = 1;
                    }
                    Bitmap bmpAzuriranaProzor = new Bitmap(iNova_Sirina_displeja, iNova_Visina_displeja);
                    using (Graphics GraphicsAzurirana = Graphics.FromImage(bmpAzuriranaProzor))
                    {

                        Rectangle source = new Rectangle(0, 0, bmpAzurirana.Width, bmpAzurirana.Height);
                        Rectangle dest = new Rectangle(0, 0, bmpAzuriranaProzor.Width, bmpAzuriranaProzor.Height);
                        GraphicsAzurirana.InterpolationMode = InterpolationMode.NearestNeighbor;
                        GraphicsAzurirana.DrawImage(bmpAzurirana, dest, source, GraphicsUnit.Pixel);

                        bmpAzurirana = bmpAzuriranaProzor;
                    }
                }
                TrenutniDO.Slika.BackgroundImage = bmpAzurirana;
            }
            else
            {
                TrenutniDO.Slika.BackgroundImage = bmpTekstPanel;
            }
        }

        /// <summary>
        /// Builds a 24-bit bitmap of exactly iSirinaDispleja by iVisinaDispleja pixels. Each pixel
        /// takes the colour of its displaypixel entry, chosen by layer. It fills a managed byte
        /// buffer and copies it into the locked bitmap in one Marshal.Copy call.
        /// </summary>
        private Bitmap CrtajSlikuPanela()
        {
            Bitmap SlikaTeksta = new Bitmap(iSirinaDispleja, iVisinaDispleja);
            Rectangle rect = new Rectangle(0, 0, SlikaTeksta.Width, SlikaTeksta.Height);
            // LockBits exposes the raw pixel rows. It must be paired with the UnlockBits call
            // below before the bitmap is returned or drawn.
            System.Drawing.Imaging.BitmapData bmpDataProzor = SlikaTeksta.LockBits(rect, ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            IntPtr ptr = bmpDataProzor.Scan0;
            int bytes = (bmpDataProzor.Stride) * SlikaTeksta.Height;
            byte[] rgbValues = new byte[bytes];
            // Each GDI+ row is padded to a multiple of 4 bytes. For a width of 10, the pixel data
            // is 30 bytes, the stride is 32 and the padding is 2.
            int iRazlikaStrideFrejm = bmpDataProzor.Stride - (SlikaTeksta.Width * 3);
            int slojevi = 0;
            int trenutniSloj = 0;
            int iIndeksFrejm;
            // This equals the stride, so it is the byte distance from one image row to the next.
            int iDuzinaFrejma = (iSirinaDispleja * 3) + iRazlikaStrideFrejm;
            // Three bytes per pixel for Format24bppRgb.
            int korak = 3;
            byte red = 0;
            byte green = 0;
            byte blue = 0;
            byte[] bojaDisplayNiza = null;

            // Without the cross shape, every pixel of the grid is drawn from its layers.
            if (!bOblikKrsta)
            {
                for (int column = 0; column < iSirinaDispleja; column++)
                {
                    for (int row = 0; row < iVisinaDispleja; row++)
                    {
                        // If no layer flag is true, slojevi keeps the highest index, Count - 1, so
                        // that layer's colour is used.
                        slojevi = displaypixel[row, column].Layers.Count - 1;
                        trenutniSloj = displaypixel[row, column].Layers.Count - 1;
                        // Scans from the highest layer index down and stops at the first set flag,
                        // so the highest-numbered active layer wins. For flags [true, false, true,
                        // false], index 2 is chosen.
                        for (; trenutniSloj >= 0; trenutniSloj--)
                        {
                            if (displaypixel[row, column].Layers[trenutniSloj] == true)
                            {
                                slojevi = trenutniSloj;
                                break;
                            }
                        }
                        // Example with a stride of 32: row 2, column 4 starts at byte 2*32 + 4*3 =
                        // 76.
                        iIndeksFrejm = (row * iDuzinaFrejma) + (column * korak);
                        bojaDisplayNiza = displaypixel[row, column].Boje[slojevi];
                        red = bojaDisplayNiza[0];
                        green = bojaDisplayNiza[1];
                        blue = bojaDisplayNiza[2];
                        // Format24bppRgb stores bytes in blue, green, red order, so red goes to
                        // offset +2 and blue to offset +0.
                        rgbValues[iIndeksFrejm + 2] = red;
                        rgbValues[iIndeksFrejm + 1] = green;
                        rgbValues[iIndeksFrejm] = blue;
                    }
                }
            }
            else
            {
                {
                    for (int column = 0; column < iSirinaDispleja; column++)
                    {
                        for (int row = 0; row < iVisinaDispleja; row++)
                        {
                            iIndeksFrejm = (row * iDuzinaFrejma) + (column * korak);
                            // Cross mask built from thirds of the display height, which also serve
                            // as the column limits. With a height of 12, the limits are 4 and 8.
                            // Columns 0-3 and 8-11 are lit only in rows 4-7, columns 4-7 are lit
                            // in every row, and columns from 12 upward fall to the background
                            // colour.
                            if ((((column < (iVisinaDispleja / 3)) && (row >= (iVisinaDispleja / 3) && row < (2 * iVisinaDispleja / 3))) ||
                                ((column >= (iVisinaDispleja / 3) && column < (2 * iVisinaDispleja / 3))) ||
                                ((column >= (2 * iVisinaDispleja / 3) && column < (iVisinaDispleja)) && (row >= (iVisinaDispleja / 3) && row < (2 * iVisinaDispleja / 3)))))
                            {
                                slojevi = displaypixel[row, column].Layers.Count - 1;
                                trenutniSloj = displaypixel[row, column].Layers.Count - 1;
                                for (; trenutniSloj >= 0; trenutniSloj--)
                                {
                                    if (displaypixel[row, column].Layers[trenutniSloj] == true)
                                    {
                                        slojevi = trenutniSloj;
                                        break;
                                    }
                                }
                                bojaDisplayNiza = displaypixel[row, column].Boje[slojevi];
                                red = bojaDisplayNiza[0];
                                green = bojaDisplayNiza[1];
                                blue = bojaDisplayNiza[2];
                                rgbValues[iIndeksFrejm + 2] = red;
                                rgbValues[iIndeksFrejm + 1] = green;
                                rgbValues[iIndeksFrejm] = blue;
                            }
                            else
                            {
                                // Pixels outside the cross get the stored background colour, not a
                                // layer colour, in the same blue, green, red order.
                                rgbValues[iIndeksFrejm + 2] = RbojaPozadine;
                                rgbValues[iIndeksFrejm + 1] = GbojaPozadine;
                                rgbValues[iIndeksFrejm] = BbojaPozadine;
                            }
                        }
                    }
                }
            }
            // Copies the whole buffer, padding bytes included, so every pixel of the new bitmap is
            // overwritten.
            Marshal.Copy(rgbValues, 0, ptr, bytes);
            SlikaTeksta.UnlockBits(bmpDataProzor);

            return SlikaTeksta;
        }

        /// <summary>
        /// Reports the text width as the current character position iTrenutnaPozKar.
        /// </summary>
        public int SirinaTeksta()
        {
            int iSirina = iTrenutnaPozKar;
            return iSirina;
        }

        /// <summary>
        /// Returns the stored text height field iVisinaTeksta.
        /// </summary>
        public int VisinaTeksta()
        {
            int iVisina = iVisinaTeksta;
            return iVisina;
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The Focused check makes the handler react only to user selection. When code sets
        /// SelectedIndex, for example to show an object's font, the object is not written back or
        /// redrawn. Layer 0 is never edited here, and horizontal lines have no font.
        /// </summary>
        private void cmbFont_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbFont.Focused == true)
            {
                if (Sloj > 0)
                {
                    bNewLayer = false;
                    if (displayobjects[Sloj].Tip != "HorizontalLine")
                    {
                        displayobjects[Sloj].FontIndex = cmbFont.SelectedIndex;
                        // The object stores the current codePage along with the font index, so the
                        // encoding always matches the font chosen last.
                        displayobjects[Sloj].Encoding = codePage;
                        // Fonts flagged in bSirokFont allow no zoom: the control and the object's
                        // Zoom are both reset to 0 and the maximum is locked at 0. Other fonts
                        // allow zoom values 0-3.
                        if (bSirokFont[displayobjects[Sloj].FontIndex])
                        {
                            if (numZoom.Value > 0)
                            {
                                numZoom.Value = 0;
                                displayobjects[Sloj].Zoom = 0;
                            }
                            numZoom.Maximum = 0;
                        }
                        else
                        {
                            numZoom.Maximum = (decimal)3;
                        }
                        // Redraws the object with its new font and zoom.
                        CrtajTekst();
                    }
                }
            }
        }

        /// <summary>
        /// Creates a fresh BackgroundSelection on each click and hands it this form and the display
        /// size. It preloads every image in backgroundImageList, in list order, so that picture
        /// indices match list indices.
        /// </summary>
        private void btnAddBackground_Click(object sender, EventArgs e)
        {
            backgroundselection = new BackgroundSelection();
            backgroundselection.propText = this;
            backgroundselection.iZoomSlike = 1;
            backgroundselection.iSirinaDispleja = iSirinaDispleja;
            backgroundselection.iVisinaDispleja = iVisinaDispleja;
            backgroundselection.ListaSlika.Clear();
            foreach (DMVFile file in backgroundImageList)
            {
                Image img;
                // Legacy file types load through SlikaKon. Other types go through SlikaKon_v2,
                // which also receives the file type.
                if (DMVFile.isLegacyFileType(file.FileType))
                    img = mainform.SlikaKon(file.Path);
                else
                    img = mainform.SlikaKon_v2(file.Path, file.FileType);
                backgroundselection.ListaSlika.Add(img);
            }
            // The window is shown only when the isBacgroundSelectionShow flag is false. Otherwise
            // the new instance is populated but not shown.
            if (isBacgroundSelectionShow == false)
            {
                backgroundselection.Show();
            }
        }

        /// <summary>
        /// Toggles rolling for the selected object. The Focused guard stops programmatic changes,
        /// such as cbBlinking unchecking this box, from re-running this logic. Turning rolling on
        /// clears blinking on every object. The object is then moved or stretched to suit the
        /// rolling type group: indices 0-1, 2-3, 4-5 and 6-7.
        /// </summary>
        private void cbRolling_CheckedChanged(object sender, EventArgs e)
        {
            if (cbRolling.Focused == true)
            {
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    displayobjects[Sloj].RollingText = cbRolling.Checked;
                    if ((displayobjects[Sloj].RollingText == true))
                    {
                        // Rolling and blinking exclude each other across all objects, not just the
                        // selected one.
                        for (int i = 0; i < displayobjects.Count; i++)
                        {
                            displayobjects[i].Blinking = false;
                        }
                        if (cmbRollingType.SelectedIndex < 2)
                        {
                            // For indices 0-1, the object must start at X = 0. If it does not, the
                            // iXPomeranjeStari / iXPomeranjeNovi pair is set from Left and 0, and
                            // PomeriObjekat moves it. The Y pair is set equal, so Y does not
                            // change.
                            if (numLeft.Value != 0)
                            {
                                iXPomeranjeStari = (int)numLeft.Value;
                                iXPomeranjeNovi = 0;
                                iYPomeranjeNovi = iYPomeranjeStari;
                                PomeriObjekat();
                                numLeft.Value = 0;
                                bNewLayer = false;
                            }
                            else
                            {
                                // When the object already sits at X = 0, only its bounds are
                                // stretched to the last display column, and its height stays the
                                // text height.
                                displayobjects[Sloj].Xend = (iSirinaDispleja - 1);
                                displayobjects[Sloj].Yend = (displayobjects[Sloj].Ystart + displayobjects[Sloj].VisinaTeksta - 1);
                                OsveziSlikuINVOKE();
                                ObeleziObjekat();
                            }
                        }
                        else if (cmbRollingType.SelectedIndex < 4)
                        {
                            // For indices 2-3, the object is moved to Y = 0 and X stays unchanged.
                            // Otherwise its bounds are stretched down to the last display row
                            // while keeping the text width.
                            if (numTop.Value != 0)
                            {
                                iYPomeranjeStari = (int)numTop.Value;
                                iYPomeranjeNovi = 0;
                                iXPomeranjeNovi = iXPomeranjeStari;
                                PomeriObjekat();
                                numTop.Value = 0;
                                bNewLayer = false;
                            }
                            else
                            {
                                displayobjects[Sloj].Xend = (displayobjects[Sloj].Xstart + displayobjects[Sloj].SirinaTeksta - 1);
                                displayobjects[Sloj].Yend = (iVisinaDispleja - 1);
                                OsveziSlikuINVOKE();
                                ObeleziObjekat();
                            }
                        }
                        else if (cmbRollingType.SelectedIndex < 6)
                        {
                            // For indices 4-5, the object is moved to (0, 0) if either coordinate
                            // is non-zero. Otherwise its bounds span the full display width.
                            if (numLeft.Value != 0 || numTop.Value != 0)
                            {
                                iXPomeranjeStari = (int)numLeft.Value;
                                iXPomeranjeNovi = 0;
                                iYPomeranjeStari = (int)numTop.Value;
                                iYPomeranjeNovi = 0;
                                PomeriObjekat();
                                numLeft.Value = 0;
                                numTop.Value = 0;
                                bNewLayer = false;
                            }
                            else
                            {
                                displayobjects[Sloj].Xend = (iSirinaDispleja - 1);
                                displayobjects[Sloj].Yend = (displayobjects[Sloj].Ystart + displayobjects[Sloj].VisinaTeksta - 1);
                                OsveziSlikuINVOKE();
                                ObeleziObjekat();
                            }
                        }
                        else if (cmbRollingType.SelectedIndex < 8)
                        {
                            // For indices 6-7, the target is X = 0 with the text resting on the
                            // bottom edge. Example: on a 16-row display with text 7 rows high, Top
                            // must be 16 - 7 = 9.
                            if (numLeft.Value != 0 || numTop.Value != (iVisinaDispleja - displayobjects[Sloj].VisinaTeksta))
                            {
                                iXPomeranjeStari = (int)numLeft.Value;
                                iXPomeranjeNovi = 0;
                                iYPomeranjeStari = (int)numTop.Value;
                                iYPomeranjeNovi = (iVisinaDispleja - displayobjects[Sloj].VisinaTeksta);
                                PomeriObjekat();
                                numLeft.Value = 0;
                                numTop.Value = (iVisinaDispleja - displayobjects[Sloj].VisinaTeksta);
                                bNewLayer = false;
                            }
                            else
                            {
                                displayobjects[Sloj].Xend = (iSirinaDispleja - 1);
                                displayobjects[Sloj].Yend = (displayobjects[Sloj].Ystart + displayobjects[Sloj].VisinaTeksta - 1);
                                OsveziSlikuINVOKE();
                                ObeleziObjekat();
                            }
                        }
                    }
                    else
                    {
                        // Turning rolling off shrinks the bounds back to the text's own width and
                        // height, measured from its current start point.
                        bNewLayer = false;
                        displayobjects[Sloj].Xend = (displayobjects[Sloj].Xstart + displayobjects[Sloj].SirinaTeksta - 1);
                        displayobjects[Sloj].Yend = (displayobjects[Sloj].Ystart + displayobjects[Sloj].VisinaTeksta - 1);
                        OsveziSlikuINVOKE();
                        ObeleziObjekat();
                    }
                    // The speed and type combos are usable only while rolling is checked.
                    // PropText_Load applies the same rule at start-up.
                    cmbRollingSpeed.Enabled = cbRolling.Checked;
                    cmbRollingType.Enabled = cbRolling.Checked;
                }
                // Checking rolling always resets numFreeze to 0, even for a horizontal line.
                if ((cbRolling.Checked == true))
                {
                    numFreeze.Value = 0;
                }
            }
        }

        /// <summary>
        /// Toggles blinking for the selected object. Turning it on clears RollingText on every
        /// object and unchecks cbRolling. That box does not have focus, so its own handler returns
        /// early and leaves the object positions alone.
        /// </summary>
        private void cbBlinking_CheckedChanged(object sender, EventArgs e)
        {
            if (cbBlinking.Focused == true)
            {
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    displayobjects[Sloj].Blinking = cbBlinking.Checked;
                    if ((cbBlinking.Checked == true))
                    {
                        for (int i = 0; i < displayobjects.Count; i++)
                        {
                            displayobjects[i].RollingText = false;
                        }
                        cbRolling.Checked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the background link on the current display object: media index -1 and an empty
        /// file name. The form's indeksPozadine is also set to -1 before ObrisiPozadinu runs, so
        /// the two states stay in step.
        /// </summary>
        private void btnRemoveBackground_Click(object sender, EventArgs e)
        {
            TrenutniDO.IndeksMedija = -1;
            TrenutniDO.MediaFile = "";
            indeksPozadine = -1;
            ObrisiPozadinu();
        }

        /// <summary>
        /// Sets bFormLoad and attaches tooltips to the toolbar buttons. The tooltip texts are the
        /// s* fields that Prevedi assigns, so they are localized only if Prevedi has run before
        /// this handler. Otherwise they keep whatever those fields held.
        /// </summary>
        private void PropText_Load(object sender, EventArgs e)
        {
            bFormLoad = true;
            ToolTip ToolTip1 = new System.Windows.Forms.ToolTip();
            ToolTip ToolTip2 = new System.Windows.Forms.ToolTip();
            ToolTip ToolTip3 = new System.Windows.Forms.ToolTip();
            ToolTip ToolTip4 = new System.Windows.Forms.ToolTip();
            ToolTip ToolTip5 = new System.Windows.Forms.ToolTip();
            ToolTip ToolTip6 = new System.Windows.Forms.ToolTip();
            ToolTip ToolTip7 = new System.Windows.Forms.ToolTip();
            ToolTip ToolTip8 = new System.Windows.Forms.ToolTip();
            ToolTip ToolTip10 = new System.Windows.Forms.ToolTip();
            ToolTip ToolTip11 = new System.Windows.Forms.ToolTip();
            ToolTip ToolTip12 = new System.Windows.Forms.ToolTip();
            // Each tooltip stays up for 5000 ms and appears after 200 ms. ShowAlways lets it show
            // even when this form is not the active window.
            ToolTip1.AutoPopDelay = 5000;
            ToolTip2.AutoPopDelay = 5000;
            ToolTip3.AutoPopDelay = 5000;
            ToolTip4.AutoPopDelay = 5000;
            ToolTip5.AutoPopDelay = 5000;
            ToolTip6.AutoPopDelay = 5000;
            ToolTip7.AutoPopDelay = 5000;
            ToolTip8.AutoPopDelay = 5000;
            ToolTip10.AutoPopDelay = 5000;
            ToolTip11.AutoPopDelay = 5000;
            ToolTip12.AutoPopDelay = 5000;
            ToolTip1.InitialDelay = 200;
            ToolTip2.InitialDelay = 200;
            ToolTip3.InitialDelay = 200;
            ToolTip4.InitialDelay = 200;
            ToolTip5.InitialDelay = 200;
            ToolTip6.InitialDelay = 200;
            ToolTip7.InitialDelay = 200;
            ToolTip8.InitialDelay = 200;
            ToolTip10.InitialDelay = 200;
            ToolTip11.InitialDelay = 200;
            ToolTip12.InitialDelay = 200;
            ToolTip1.ReshowDelay = 200;
            ToolTip2.ReshowDelay = 200;
            ToolTip3.ReshowDelay = 200;
            ToolTip4.ReshowDelay = 200;
            ToolTip5.ReshowDelay = 200;
            ToolTip6.ReshowDelay = 200;
            ToolTip7.ReshowDelay = 200;
            ToolTip8.ReshowDelay = 200;
            ToolTip10.ReshowDelay = 200;
            ToolTip11.ReshowDelay = 200;
            ToolTip12.ReshowDelay = 200;
            ToolTip1.ShowAlways = true;
            ToolTip2.ShowAlways = true;
            ToolTip3.ShowAlways = true;
            ToolTip4.ShowAlways = true;
            ToolTip5.ShowAlways = true;
            ToolTip6.ShowAlways = true;
            ToolTip7.ShowAlways = true;
            ToolTip8.ShowAlways = true;
            ToolTip10.ShowAlways = true;
            ToolTip11.ShowAlways = true;
            ToolTip12.ShowAlways = true;
            ToolTip1.SetToolTip(this.btnAddBackground, sAddBackground);
            ToolTip2.SetToolTip(this.btnRemoveBackground, sRemoveBackground);
            ToolTip3.SetToolTip(this.btnCrtajTekst, sAddText);
            ToolTip4.SetToolTip(this.btnVreme, sAddTime);
            ToolTip5.SetToolTip(this.btnDatum, sAddDate);
            ToolTip6.SetToolTip(this.btnTemperatura, sAddTemperature);
            ToolTip7.SetToolTip(this.btnLinija, sAddLine);
            ToolTip8.SetToolTip(this.btnUkloniTekst, sRemoveObject);
            ToolTip10.SetToolTip(this.btnCenterObject, sCenterObject);
            ToolTip11.SetToolTip(this.btnZoomPlus, sZoomPlus);
            ToolTip12.SetToolTip(this.btnZoomMinus, sZoomMinus);
            // Sets the initial enabled state of the rolling combos from the checkbox's starting
            // value.
            cmbRollingSpeed.Enabled = cbRolling.Checked;
            cmbRollingType.Enabled = cbRolling.Checked;
        }

        /// <summary>
        /// Applies the UI language in three passes. First it reads [Settings] from
        /// Languages\Settings.ini to get the language and the Identifiers mode. Then it reads
        /// [Strings] from Languages\lng_&lt;language&gt;.ini to fill captions and string fields.
        /// Finally it checks an RTL flag in DATA_FOLDER\lng_&lt;lowercase language&gt;.ini. Any
        /// exception ends the method silently and keeps the assignments already made.
        /// </summary>
        private void Prevedi()
        {
            try
            {
                string sDefault = "???";
                string iniFile = Utils.DATA_FOLDER + @"\Languages";
                iniFile = iniFile + @"\Settings.ini";
                // The Categories list is read but not used afterwards in this method.
                List<string> Categories = GetCategories(iniFile);
                List<string> Keys = GetKeys(iniFile, "Settings");
                // Keys are visited in the order GetKeys returns them. The Identifiers branch
                // therefore uses whatever sLanguage holds when that key is reached.
                foreach (string kljuc in Keys)
                {
                    if (kljuc == "Language")
                    {
                        sLanguage = GetIniFileString(iniFile, "Settings", kljuc, sDefault);
                    }
                    if (kljuc == "Identifiers")
                    {
                        // When Identifiers is "1", the controls are handed to
                        // Prevod.Identifikatori. Any other value, including the "???" default,
                        // makes Prevod translate them into sLanguage.
                        if (GetIniFileString(iniFile, "Settings", kljuc, sDefault) == "1")
                        {
                            Prevod prevod = new Prevod();
                            prevod.Identifikatori(Controls);
                        }
                        else
                        {
                            Prevod prevod = new Prevod();
                            prevod.Prevedi(sLanguage, Controls);
                        }
                    }
                }
                // Only keys present in the language file are applied. A missing key leaves its
                // caption or string field unchanged, and a key returned without a value would
                // become the "???" default.
                iniFile = Utils.DATA_FOLDER + @"\Languages" + @"\lng_" + sLanguage + ".ini";
                Categories = GetCategories(iniFile);
                Keys = GetKeys(iniFile, "Strings");
                foreach (string kljuc in Keys)
                {
                    if (kljuc == "sPropText")
                    {
                        this.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "gbPanelProperties")
                    {
                        gbPanelProperties.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "gbBackground")
                    {
                        gbBackground.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "gbCenterObject")
                    {
                        gbCenterObject.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "gbText")
                    {
                        gbText.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "gbZoom")
                    {
                        gbZoom.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "gbPanelObjectProperties")
                    {
                        gbPanelObjectProperties.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sAddBackground")
                    {
                        sAddBackground = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sRemoveBackground")
                    {
                        sRemoveBackground = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sAddText")
                    {
                        sAddText = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sAddTime")
                    {
                        sAddTime = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sAddDate")
                    {
                        sAddDate = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sAddTemperature")
                    {
                        sAddTemperature = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sAddHorizontalLine")
                    {
                        sAddHorizontalLine = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sAddLine")
                    {
                        sAddLine = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sRemoveObject")
                    {
                        sRemoveObject = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sCenterObject")
                    {
                        sCenterObject = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sZoomPlus")
                    {
                        sZoomPlus = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sZoomMinus")
                    {
                        sZoomMinus = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "labelText")
                    {
                        sLabelText = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "labelFormat")
                    {
                        sLabelFormat = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "labelLoop")
                    {
                        labelLoop.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "labelLoopAfterWipe")
                    {
                        labelLoopAfterWipe.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "labelRollingSpeed")
                    {
                        labelRollingSpeed.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "labelRollingType")
                    {
                        labelRollingType.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "labelRolling")
                    {
                        labelRolling.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "labelFont")
                    {
                        labelFont.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "labelBlinking")
                    {
                        labelBlinking.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "labelTop")
                    {
                        labelTop.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "labelLeft")
                    {
                        labelLeft.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "labelZoom")
                    {
                        labelZoom.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "labelDuration")
                    {
                        labelDuration.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sObjectText")
                    {
                        sObjectText = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sObjectTime")
                    {
                        sObjectTime = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sObjectDate")
                    {
                        sObjectDate = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sObjectTemperature")
                    {
                        sObjectTemperature = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sObjectHorizontalLine")
                    {
                        sObjectHorizontalLine = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sRollingRightToLeft")
                    {
                        sRollingRightToLeft = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sRollingLeftToRight")
                    {
                        sRollingLeftToRight = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sRollingUpToDown")
                    {
                        sRollingUpToDown = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sRollingDownToUp")
                    {
                        sRollingDownToUp = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sRollingUpRightDiagonal")
                    {
                        sRollingUpRightDiagonal = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sRollingUpLeftDiagonal")
                    {
                        sRollingUpLeftDiagonal = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sRollingDownRightDiagonal")
                    {
                        sRollingDownRightDiagonal = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "sRollingDownLeftDiagonal")
                    {
                        sRollingDownLeftDiagonal = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "btnOK")
                    {
                        btnOK.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                    if (kljuc == "btnCancel")
                    {
                        btnCancel.Text = GetIniFileString(iniFile, "Strings", kljuc, sDefault);
                    }
                }
                // This pass builds its path straight under DATA_FOLDER, without the Languages
                // subfolder, and with the language name lowercased.
                iniFile = Utils.DATA_FOLDER;
                sLanguage = sLanguage.ToLower();
                iniFile = iniFile + @"\lng_" + sLanguage + @".ini";
                Categories = GetCategories(iniFile);
                Keys = GetKeys(iniFile, "Strings");
                // IfRTLLanguage runs only when the file has an RTL key whose value is exactly "1".
                if (Keys.Contains("RTL"))
                {
                    if (GetIniFileString(iniFile, "Strings", "RTL", sDefault) == "1")
                    {
                        IfRTLLanguage();
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Lists the section names of an INI file. GetPrivateProfileString is given a null section,
        /// so it writes every name into the 65536-character buffer, each ending in '\0', with an
        /// extra '\0' after the last one.
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            string sections = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, sections, 65536, iniFile);
            List<string> categories = new List<string>(sections.Split('\0'));
            // Example: a file with sections Settings and Strings fills "Settings\0Strings\0\0"
            // followed by the leftover spaces. Splitting gives ["Settings", "Strings", "", "
            // ..."], and dropping the last two entries leaves the names. The split must yield at
            // least two entries, or RemoveRange throws.
            categories.RemoveRange(categories.Count - 2, 2);
            return categories;
        }

        /// <summary>
        /// Lists the key names in one section the same way, with a null key and a 32768-character
        /// buffer. The last two split entries, the empty string and the space tail, are removed.
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            string value = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, value, 32768, iniFile);
            List<string> keys = new List<string>(value.Split('\0'));
            keys.RemoveRange(keys.Count - 2, 2);
            return keys;
        }

        /// <summary>
        /// Reads one value into a 1024-character buffer. When the key is absent,
        /// GetPrivateProfileString copies defaultValue instead. Everything from the first '\0' on
        /// is the unused space tail, so only the first split element is returned.
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string buffer = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, buffer, 1024, iniFile);
            string[] tmp = buffer.Split(new[] { '\0' });
            return tmp[0];
        }

        /// <summary>
        /// Every repaint of the preview panel re-renders the image and marks the selected object
        /// again. That keeps the highlight after the panel is covered or resized.
        /// </summary>
        private void panelPreview_Paint(object sender, PaintEventArgs e)
        {
            OsveziSlikuINVOKE();
            ObeleziObjekat();
        }

        /// <summary>
        /// Creates the enlarged preview bitmap and fills it with mid-grey. The method also stores
        /// Grafika, rect, bytes, rgbValues and iRazlikaStrideFrejm in fields that other members of
        /// the form share.
        /// </summary>
        public void PripremiPodatkeoSlici()
        {
            Grafika = panelPreview.CreateGraphics();
            if (!bSegmentacijaDispleja)
            {
                // Each display pixel becomes an iRazmak-by-iRazmak block. Example: a 64x16 display
                // with iRazmak = 4 gives a 256x64 bitmap.
                bmpSlika = new Bitmap(iSirinaDispleja * iRazmak, iVisinaDispleja * iRazmak);
            }
            else
            {
                // With segmentation, each segment adds an iSirinaRazdvajaca gap. Example: 64x16 at
                // iRazmak = 4, with 4 segments across, 2 segments down and 2-pixel separators,
                // gives 256 + 8 by 64 + 4 = 264x68.
                bmpSlika = new Bitmap((iSirinaDispleja * iRazmak) + (iSirinaRazdvajaca * iBrojSegmenataPoSirini), (iVisinaDispleja * iRazmak) + (iSirinaRazdvajaca * iBrojSegmenataPoVisini));
            }
            rect = new Rectangle(0, 0, bmpSlika.Width, bmpSlika.Height);
            bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            // Get the address of the first line.
            ptr = bmpData.Scan0;
            // Declare an array to hold the bytes of the bitmap.
            bytes = bmpData.Stride * bmpSlika.Height;
            rgbValues = new byte[bytes];
            // Row padding for the preview bitmap, stored so that later drawing code can step
            // between rows by Width*3 + padding.
            iRazlikaStrideFrejm = bmpData.Stride - (bmpSlika.Width * 3);
            for (int i = 0; i < rgbValues.Length; i++)
            {
                // Value 128 in every channel gives neutral grey. The padding bytes are filled too,
                // since the loop covers the whole buffer.
                rgbValues[i] = 128;
            }
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
            bmpSlika.UnlockBits(bmpData);
        }

        /// <summary>
        /// Redraws the preview rectangle from (xPocetak, yPocetak) to (xKraj, yKraj). Called from
        /// another thread, it re-enters itself on the panel's UI thread through Invoke and waits
        /// for that call to finish. There InvokeRequired is false, so OsveziSliku runs.
        /// </summary>
        private void OsveziSlikuINVOKE(int xPocetak, int yPocetak, int xKraj, int yKraj)
        {
            if (panelPreview.InvokeRequired)
                panelPreview.Invoke(new MethodInvoker(delegate { OsveziSlikuINVOKE(xPocetak, yPocetak, xKraj, yKraj); }));
            else
            {
                OsveziSliku(xPocetak, yPocetak, xKraj, yKraj);
            }
        }
    }
}
