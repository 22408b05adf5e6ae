/*
 * Builds and draws the LED-grid preview for the text panel. The constructor sizes the grid from
 * settings and seeds layer 0 of displayobjects with a black pixel for every cell. PraznaSlika
 * blanks every cell, or only a cross-shaped region, in the rgbValues buffer and blits the bitmap
 * onto grafika. CitajSlovoizFonta rasterises one character of a bitmap font into the current layer
 * Sloj. The displaypixel grid is indexed [row, column], and each cell keeps per-layer colour and
 * visibility lists that CitajSlovoizFonta writes at index Sloj. The editor events change the
 * object at Sloj and redraw through CrtajTekst or PomeriObjekat, each acting only when Sloj is
 * above 0, and PrepisiuTekstObjekte and btnOK_Click hand the result to the main form.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Security;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;
using System.IO.Ports;
using System.Media;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using Microsoft.Win32;


using ExpEvalTest;

namespace DisplayStudio2011
{
    /// <summary>
    /// Text panel
    /// </summary>
    public partial class PropText : Form
    {
       

        /// <summary>
        /// Sets the default UI strings before InitializeComponent and Prevedi run, then fills
        /// cmbRollingType from those fields, so each rolling type's item index is its position in
        /// the list built below.
        /// </summary>
        public PropText()
        {
            sAddBackground = "Add Background";
            sRemoveBackground = "Remove background";
            sAddText = "Add Text";
            sAddTime = "Add Time";
            sAddDate = "Add Date";
            sAddTemperature = "Add Temperature";

            sAddLine = "Add Line";
            sAddHorizontalLine = "Add Line";

            sRemoveObject = "Remove Object";
            sCenterObject = "Center Object";
            sZoomPlus = "Zoom Plus";
            sZoomMinus = "Zoom Minus";
            sLabelText = "Text:";
            sLabelFormat = "Format:";
            sObjectText = "Text";
            sObjectTime = "Time";
            sObjectDate = "Date";
            sObjectTemperature = "Temperature";
            sObjectHorizontalLine = "Horizontal Line";

            sRollingRightToLeft = "Right to left";
            sRollingLeftToRight = "Left to right";
            sRollingUpToDown = "Up to down";
            sRollingDownToUp = "Down to up";
            sRollingUpRightDiagonal = "UpRight Diagonal";
            sRollingUpLeftDiagonal = "UpLeft Diagonal";
            sRollingDownRightDiagonal = "DownRight Diagonal";
            sRollingDownLeftDiagonal = "DownLeft Diagonal";

            this.InitializeComponent();

            // Prevedi runs after InitializeComponent and before the combo is filled, so the combo
            // shows whatever values the rolling-type string fields hold once it returns.
            this.Prevedi();

            // Clearing first means only the eight entries added here remain, whatever the list
            // held before.
            cmbRollingType.Items.Clear();
            cmbRollingType.Items.Add(sRollingRightToLeft);
            cmbRollingType.Items.Add(sRollingLeftToRight);
            cmbRollingType.Items.Add(sRollingUpToDown);
            cmbRollingType.Items.Add(sRollingDownToUp);
            cmbRollingType.Items.Add(sRollingUpRightDiagonal);
            cmbRollingType.Items.Add(sRollingUpLeftDiagonal);
            cmbRollingType.Items.Add(sRollingDownRightDiagonal);
            cmbRollingType.Items.Add(sRollingDownLeftDiagonal);


            // Grid size comes from the saved settings; iSirinaDispleja is used as the column count
            // and iVisinaDispleja as the row count, matching the [row, column] order of
            // displaypixel and Layer below.
            iSirinaDispleja = Properties.Settings.Default.SirinaDispleja;
            iVisinaDispleja = Properties.Settings.Default.VisinaDispleja;
            
            // Layer 0 of displayobjects is this whole-grid object; the event handlers act only
            // when Sloj > 0 and PrepisiuTekstObjekte starts at index 1, so it is never edited or
            // exported as a text object.
            displayobjects = new List<DisplayObject>();
            displayobject = new DisplayObject();
            displayobject.Pixelcoordinates = new List<KoordinataPiksela>();

            displaypixel = new DisplayPixel[iVisinaDispleja, iSirinaDispleja];
            Layer = new int[iVisinaDispleja, iSirinaDispleja];

            // Columns outer, rows inner, so Pixelcoordinates lists the grid column by column: for
            // a 3-wide, 2-high grid the order is (0,0),(0,1),(1,0),(1,1),(2,0),(2,1). Each cell
            // gets fresh colour and layer lists, which PraznaSlika clears and reseeds.
            for (int xx = 0; xx < iSirinaDispleja; xx++)
            {
                for (int yy = 0; yy < iVisinaDispleja; yy++)
                {
                    displaypixel[yy, xx].Boje = new List<byte[]>();
                    displaypixel[yy, xx].Layers = new List<bool>();

                    KoordinataPiksela displaycoordinates;
                    displaycoordinates = new KoordinataPiksela();

                    displaycoordinates.X = xx;
                    displaycoordinates.Y = yy;
                    displaycoordinates.Boje = CrnaBojaBajtNiz;
                    displayobject.Pixelcoordinates.Add(displaycoordinates);

                }
            }


            displayobjects.Add(displayobject);

            // Selecting index 0 must come after the items are added, because setting SelectedIndex
            // on an empty list throws.
            cmbRollingType.SelectedIndex = 0;

            // Font files are looked up in a Fonts subfolder next to the executable; the trailing
            // backslash lets a file name be appended directly.
            sAppFolder = Path.GetDirectoryName(Application.ExecutablePath) + "\\Fonts\\";
        }

        /// <summary>
        /// Copies the R, G and B components of BojaPiksela into the first three bytes of
        /// BojaPikselaBajtNiz, in that order; the array must already exist with at least three
        /// elements.
        /// </summary>
        public void BojaPikselauBajtNiz()
        {
            BojaPikselaBajtNiz[0] = BojaPiksela.R;
            BojaPikselaBajtNiz[1] = BojaPiksela.G;
            BojaPikselaBajtNiz[2] = BojaPiksela.B;
        }

        /// <summary>
        /// Maps the Enkoding setting to a Windows code page: 0 is 1252, 1 is 1250 and 2 is 1251; a
        /// negative setting matches no branch and leaves defaultEnkoding as it was.
        /// </summary>
        private void PodesiEnkoding()
        {
            
            if (Properties.Settings.Default.Enkoding == 0)
                defaultEnkoding = Encoding.GetEncoding(1252);
            if (Properties.Settings.Default.Enkoding == 1)
                defaultEnkoding = Encoding.GetEncoding(1250);
            if (Properties.Settings.Default.Enkoding == 2)
                defaultEnkoding = Encoding.GetEncoding(1251);
            // Settings of 3 and above map directly to code page 1250 plus the setting, so 3 gives
            // 1253; 9 gives iso-8859-3.
            if (Properties.Settings.Default.Enkoding >= 3)
                defaultEnkoding = Properties.Settings.Default.Enkoding + 1250 == 1259 ? Encoding.GetEncoding("iso-8859-3") : Encoding.GetEncoding(1250 + Properties.Settings.Default.Enkoding); 
        }



        /// <summary>
        /// Blanks the preview. It resets every displaypixel to a single black layer at index 0,
        /// paints each LED square black in rgbValues, copies the buffer into bmpSlika and blits it
        /// onto grafika at (iPocetnaX, iPocetnaY). Each LED is an iSirK by iSirK square on an
        /// iRazmak pixel pitch; bytes between squares are not written, so they keep whatever
        /// rgbValues already held.
        /// </summary>
        public void PraznaSlika()
        {
            // The 24bpp lock fixes 3 bytes per pixel, which all the offset arithmetic below
            // assumes; the bits stay locked until UnlockBits after Marshal.Copy.
            bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            ptr = (IntPtr)bmpData.Scan0;

            #region Single Segment
            // Single segment: LED squares sit on an even iRazmak pitch with no gaps between
            // groups.
            if (!bSegmentacijaDispleja)
            {
                int k1 = 0;
                int j1 = 0;
                int Index1 = 0;
                int i1 = 0;
                int igore;

                // Byte offsets, where one bitmap row is iSirinaDispleja * iRazmak * 3 +
                // iRazlikaStrideFrejm bytes: igore is one LED row (iRazmak bitmap rows), iznad is
                // one LED column, and foo is the jump from the end of a square's row to its start
                // on the next bitmap row. Example: 10 columns, iRazmak 4, iSirK 3 and no stride
                // difference give a 120-byte row, igore 480, iznad 12 and foo 111; cell (row 1,
                // column 2) starts at 504, writes bytes 504 to 512, and 513 + 111 lands on 624 =
                // 504 + 120.
                igore = (iSirinaDispleja * iRazmak * 3 + iRazlikaStrideFrejm) *
                                iRazmak;
                int iznad = 3 * iRazmak;
                int foo = (iSirinaDispleja * iRazmak - iSirK)* 3 +
                                 iRazlikaStrideFrejm;

                if (!bOblikKrsta)
                {

                    // Columns outer and rows inner; the offset is computed per cell, so the
                    // visiting order does not change the result.
                    for (k1 = 0; k1 < iSirinaDispleja; k1++)
                    {

                        for (j1 = 0; j1 < iVisinaDispleja; j1++)
                        {
                            // glX and glY are the cell's top-left bitmap pixel on the iRazmak
                            // pitch and duzina is its square size; Layer, Boje and Layers are
                            // reset so each cell holds exactly one visible black layer at index 0.
                            displaypixel[j1, k1].pixel.glX = k1 * iRazmak;
                            displaypixel[j1, k1].pixel.glY = j1 * iRazmak;
                            
                           
                            displaypixel[j1, k1].pixel.duzina = iSirK;
                            displaypixel[j1, k1].Layer = 0;

                            displaypixel[j1, k1].Boje.Clear();
                            displaypixel[j1, k1].Boje.Add(new byte[] { 0, 0, 0 });

                            displaypixel[j1, k1].Layers.Clear();
                            displaypixel[j1, k1].Layers.Add(true);

                           

                            Index1 = j1 * igore +
                                     k1 * iznad;
                            for (i1 = 0; i1 < iSirK; i1++)
                            {
                                for (int m1 = 0; m1 < iSirK; m1++)
                                {
                                    // Index + 2, + 1 and + 0 are R, G and B in the 24bpp layout,
                                    // which stores blue first.
                                    rgbValues[Index1 + 2] = 0;
                                    rgbValues[Index1 + 1] = 0;
                                    rgbValues[Index1] = 0;
                                    Index1 += 3;
                                }
                                Index1 += foo;
                            }
                        }
                    }
                }
                else
                {
                    // Cross shape: every cell's state is reset as above, but only cells inside the
                    // cross are blanked in the bitmap.
                    for (k1 = 0; k1 < iSirinaDispleja; k1++)
                    {
                        for (j1 = 0; j1 < iVisinaDispleja; j1++)
                        {
                            displaypixel[j1, k1].pixel.glX = k1 * iRazmak;
                            displaypixel[j1, k1].pixel.glY = j1 * iRazmak;
                           
                            displaypixel[j1, k1].pixel.duzina = iSirK;
                            displaypixel[j1, k1].Layer = 0;

                            displaypixel[j1, k1].Boje.Clear();
                            displaypixel[j1, k1].Boje.Add(new byte[] { 0, 0, 0 });

                            displaypixel[j1, k1].Layers.Clear();
                            displaypixel[j1, k1].Layers.Add(true);

                           

                            // The cross is cut by thirds of iVisinaDispleja for both rows and
                            // columns. With 12 rows the bounds are 4 and 8, so columns 4 to 7 are
                            // blanked in every row, while columns 0 to 3 and 8 to 11 are blanked
                            // only in rows 4 to 7. Columns at or past iVisinaDispleja match no
                            // clause.
                            if ((k1 < (iVisinaDispleja / 3) && (j1 >= (iVisinaDispleja / 3) && j1 < (2 * iVisinaDispleja / 3))) ||
                                (k1 >= (iVisinaDispleja / 3) && (k1 < (2 * iVisinaDispleja / 3))) ||
                                ((k1 >= (2 * iVisinaDispleja / 3) && k1 < iVisinaDispleja) && (j1 >= (iVisinaDispleja / 3) && j1 < (2 * iVisinaDispleja / 3))))
                            {
                                Index1 = j1 * igore +
                                         k1 * iznad;
                                for (int i = 0; i < iSirK; i++)
                                {
                                    for (int j = 0; j < iSirK; j++)
                                    {
                                        rgbValues[Index1 + 2] = 0;
                                        rgbValues[Index1 + 1] = 0;
                                        rgbValues[Index1] = 0;
                                        Index1 += 3;
                                    }
                                    Index1 = Index1 + foo;
                                }
                            }
                        }
                    }
                }
            }


            #endregion
            #region Multiple Segment
            else //bSegmentacijaDispleja = true
            {
                // Segmented layout: an iSirinaRazdvajaca-pixel gap follows every iSirinaSegmenta
                // columns and every iVisinaSegmenta rows, and each bitmap row is widened by
                // iBrojSegmenataPoSirini such gaps.
                int k = 0;
                int j = 0;
                int i = 0;
                int Index = 0;
                int iSegmentOffsetY = 0;
                int iSegmentOffsetX = 0;

                int iznad = 3 * iRazmak;
                // foo now also skips the separator bytes in the wider row, so it still moves from
                // a square's right edge to its left edge one bitmap row down.
                int foo = (iSirinaDispleja * iRazmak - iSirK + iBrojSegmenataPoSirini * iSirinaRazdvajaca) *
                                   3 + iRazlikaStrideFrejm;

                if (!bOblikKrsta)
                {
                    for (k = 0; k < iSirinaDispleja; k++)
                    {

                        for (j = 0; j < iVisinaDispleja; j++)
                        {
                            // A segment size of 0 means no gaps on that axis and also avoids
                            // dividing by zero. Example: iRazmak 4, iSirinaSegmenta 8 and
                            // iSirinaRazdvajaca 2 give column 9 a glX of 36 + 1 * 2 = 38.
                            if (iSirinaSegmenta > 0)
                                displaypixel[j, k].pixel.glX = k * iRazmak + (k / iSirinaSegmenta) * iSirinaRazdvajaca;
                            else
                                displaypixel[j, k].pixel.glX = k * iRazmak;


                            if (iVisinaSegmenta > 0)
                                displaypixel[j, k].pixel.glY = j * iRazmak + (j / iVisinaSegmenta) * iSirinaRazdvajaca;
                            else
                                displaypixel[j, k].pixel.glY = j * iRazmak;
                            
                            displaypixel[j, k].pixel.duzina = iSirK;

                            displaypixel[j, k].Layer = 0;

                            displaypixel[j, k].Boje.Clear();
                            displaypixel[j, k].Boje.Add(new byte[] { 0, 0, 0 });

                            displaypixel[j, k].Layers.Clear();
                            displaypixel[j, k].Layers.Add(true);

                            

                            // The four cases pick the start offset by which axes have gaps,
                            // dividing only by a segment size above zero. The row part adds
                            // iSirinaRazdvajaca full bitmap rows per completed segment row, and
                            // the column part adds iSirinaRazdvajaca * 3 bytes per completed
                            // segment column.
                            if (iSirinaSegmenta > 0 && iVisinaSegmenta > 0)     //po obe ose otkucani obodi izmedju razmaka
                            {
                                Index = j * ((iSirinaDispleja * iRazmak * 3 +
                                           iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 +
                                           iRazlikaStrideFrejm) * iRazmak)
                                             + (j / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 +
                                             iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) *
                                             iSirinaRazdvajaca)
                                             + k * iznad + (k / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                            }
                            if (iSirinaSegmenta > 0 && iVisinaSegmenta == 0)     //po samo jednoj osi otkucani obodi
                            {
                                Index = j * ((iSirinaDispleja * iRazmak * 3 +
                                           iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 +
                                           iRazlikaStrideFrejm) * iRazmak)
                                             + k * iznad + (k / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                            }
                            if (iSirinaSegmenta == 0 && iVisinaSegmenta > 0)     //po samo drugoj osi otkucani obodi
                            {
                                Index = j * ((iSirinaDispleja * iRazmak * 3 +
                                          iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 +
                                          iRazlikaStrideFrejm) * iRazmak)
                                            + (j / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 +
                                            iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) *
                                            iSirinaRazdvajaca)
                                            + k * iznad;
                            }
                            if (iSirinaSegmenta == 0 && iVisinaSegmenta == 0)
                            {
                                Index = j * ((iSirinaDispleja * iRazmak * 3 +
                                          iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 +
                                          iRazlikaStrideFrejm) * iRazmak)
                                            + k * iznad;
                            }

                            // Same square fill as the single-segment path, using the widened foo.
                            for (i = 0; i < iSirK; i++)
                            {
                                for (int l = 0; l < iSirK; l++)
                                {
                                    rgbValues[Index + 2] = 0;
                                    rgbValues[Index + 1] = 0;
                                    rgbValues[Index] = 0;
                                    Index += 3;
                                }
                                Index = Index + foo;
                            }
                        }
                    }
                }
                else
                {
                    // Cross shape with segments: positions and layer state are set for every cell,
                    // and only cells inside the cross get their square blanked, using the same
                    // third-of-iVisinaDispleja bounds as the single-segment cross.
                    for (k = 0; k < iSirinaDispleja; k++)
                    {
                        for (j = 0; j < iVisinaDispleja; j++)
                        {
                            if (iSirinaSegmenta > 0)
                                displaypixel[j, k].pixel.glX = k * iRazmak + (k / iSirinaSegmenta) * iSirinaRazdvajaca;
                            else
                                displaypixel[j, k].pixel.glX = k * iRazmak;


                            if (iVisinaSegmenta > 0)
                                displaypixel[j, k].pixel.glY = j * iRazmak + (j / iVisinaSegmenta) * iSirinaRazdvajaca;
                            else
                                displaypixel[j, k].pixel.glY = j * iRazmak;
                          
                            displaypixel[j, k].pixel.duzina = iSirK;
                           
                            displaypixel[j, k].Layer = 0;

                            displaypixel[j, k].Boje.Clear();
                            displaypixel[j, k].Boje.Add(new byte[] { 0, 0, 0 });

                            displaypixel[j, k].Layers.Clear();
                            displaypixel[j, k].Layers.Add(true);

                           
                            if ((k < (iVisinaDispleja / 3) && (j >= (iVisinaDispleja / 3) && j < (2 * iVisinaDispleja / 3))) ||
                                (k >= (iVisinaDispleja / 3) && (k < (2 * iVisinaDispleja / 3))) ||
                                ((k >= (2 * iVisinaDispleja / 3) && k < iVisinaDispleja) && (j >= (iVisinaDispleja / 3) && j < (2 * iVisinaDispleja / 3))))
                            {
                                if (iSirinaSegmenta > 0 && iVisinaSegmenta > 0)     //po obe ose otkucani obodi izmedju razmaka
                                {
                                    Index = j * ((iSirinaDispleja * iRazmak * 3 +
                                               iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 +
                                               iRazlikaStrideFrejm) * iRazmak)
                                                 + (j / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 +
                                                 iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) *
                                                 iSirinaRazdvajaca)
                                                 + k * iznad + (k / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                                }
                                if (iSirinaSegmenta > 0 && iVisinaSegmenta == 0)     //po samo jednoj osi otkucani obodi
                                {
                                    Index = j * ((iSirinaDispleja * iRazmak * 3 +
                                               iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 +
                                               iRazlikaStrideFrejm) * iRazmak)
                                                 + k * iznad + (k / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                                }
                                if (iSirinaSegmenta == 0 && iVisinaSegmenta > 0)     //po samo drugoj osi otkucani obodi
                                {
                                    Index = j * ((iSirinaDispleja * iRazmak * 3 +
                                              iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 +
                                              iRazlikaStrideFrejm) * iRazmak)
                                                + (j / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 +
                                                iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) *
                                                iSirinaRazdvajaca)
                                                + k * iznad;
                                }
                                if (iSirinaSegmenta == 0 && iVisinaSegmenta == 0)
                                {
                                    Index = j * ((iSirinaDispleja * iRazmak * 3 +
                                              iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 +
                                              iRazlikaStrideFrejm) * iRazmak)
                                                + k * iznad;
                                }

                                for (i = 0; i < iSirK; i++)
                                {
                                    for (int l = 0; l < iSirK; l++)
                                    {
                                        rgbValues[Index + 2] = 0;
                                        rgbValues[Index + 1] = 0;
                                        rgbValues[Index] = 0;
                                        Index += 3;
                                    }
                                    Index = Index + foo;
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            // Copies the first bytes entries of rgbValues over the locked bits, replacing the
            // whole image, so bytes must not exceed the buffer or the locked area. UnlockBits must
            // follow before GetHbitmap can read the new pixels.
            Marshal.Copy(rgbValues, 0, ptr, bytes);
            bmpSlika.UnlockBits(bmpData);


            // GDI blit: GetHbitmap makes a new HBITMAP that is selected into a memory DC, and
            // SelectObject returns the object it replaced, kept in hBitmap so it can be selected
            // back.
            IntPtr destDeviceContext = grafika.GetHdc();
            IntPtr sourceDeviceContext = CreateCompatibleDC(destDeviceContext);
            IntPtr hBitmap = SelectObject(sourceDeviceContext, bmpSlika.GetHbitmap());
            // SRCCOPY copies the whole bitmap unchanged to the target at (iPocetnaX, iPocetnaY).
            BitBlt(destDeviceContext, iPocetnaX, iPocetnaY, bmpSlika.Width, bmpSlika.Height, sourceDeviceContext, 0, 0, TernaryRasterOperations.SRCCOPY);
            // Selecting the original object back returns the GetHbitmap handle, which may only be
            // deleted once it is no longer selected. The memory DC is then deleted and the HDC
            // released, which must happen before grafika is drawn on again through GDI+.
            IntPtr hFinished = SelectObject(sourceDeviceContext, hBitmap);
            DeleteObject(hFinished);
            DeleteDC(sourceDeviceContext);
            grafika.ReleaseHdc(destDeviceContext);
            
        }

        /// <summary>
        /// Citanje slova iz fonta
        /// </summary>
        private void CitajSlovoizFonta(byte b, byte[] bFont, int xkoor, int ykoor, int iZoom)
        {
            // Draws character b of the font bFont into layer Sloj at offset (xkoor, ykoor), with
            // each font pixel scaled to an (iZoom + 1)-square block. bFont[0] selects the layout:
            // 1 to 127 is a fixed width in pixels, and 0 or 128 and above means a per-glyph width
            // stored after each glyph. Set bits take the object's colour and clear bits take
            // CrnaBojaBajtNiz, so a glyph paints its whole cell. Characters below 32 or past the
            // data draw nothing and leave the cursor fields unchanged.
            bool bNemaSlova = false;

            // iSirinaFonta and iVisinaTeksta are fields, so each call resets them from the header;
            // iVisinaTeksta is set even if the glyph is missing.
            iSirinaFonta = bFont[0];
            iVisinaFonta = bFont[1];
            iVisinaTeksta = iVisinaFonta * (iZoom + 1);


            if (iSirinaFonta > 0 && iSirinaFonta < 128)
            {

                // Fixed layout: each glyph row takes ceil(width / 8) bytes, glyphs start after the
                // 2-byte header in order from code 32, and one glyph is iVisinaFonta rows.
                // Example: width 6 and height 8 give 1 byte per row, so b = 65 starts at (65 - 32)
                // * 8 + 2 = 266.
                int iMajmuInt = (int)Math.Ceiling((Decimal)iSirinaFonta / 8);
                byte[] bTemp = new byte[iVisinaFonta * iMajmuInt];
                for (int i = 0; i < iVisinaFonta; i++)
                {
                    if (b >= 32)
                    {
                        // A row whose start lies past the end of bFont marks the glyph missing,
                        // and then nothing is drawn.
                        if ((b - 32) * iVisinaFonta * iMajmuInt + 2 + i * iMajmuInt < bFont.Length)
                        {
                            for (int k = 0; k < iMajmuInt; k++)
                            {
                                bTemp[i * iMajmuInt + k] = bFont[(b - 32) * iVisinaFonta * iMajmuInt + 2 + i * iMajmuInt + k];
                            }
                        }
                        else
                        {
                            bNemaSlova = true;
                        }
                    }
                    else
                    {
                        bNemaSlova = true;
                    }
                }

                if (!bNemaSlova)
                {
                    BitArray myBitArray = new BitArray(iMajmuInt * 8);

                    KoordinataPiksela displaycoordinates;
                    displaycoordinates = new KoordinataPiksela();

                    // Both indexes are Sloj, so the pixel's colour and visibility lists are
                    // written at the current layer. Each touched displaypixel must already hold at
                    // least Sloj + 1 entries, because List indexer assignment does not add items.
                    int iLayerIndex = Sloj;
                    int iLayerListIndex = Sloj;

                    for (int j = 0; j < iVisinaFonta; j++)
                    {
                        

                        for (int i = 0; i < iSirinaFonta; i++)
                        {
                            // Bits are read most significant first: column i comes from byte i / 8
                            // of the row, bit 7 - i % 8, so column 0 is the top bit of the first
                            // byte.
                            myBitArray.Set(i, (((bTemp[j * iMajmuInt + (i / 8)] >> (7 - (i % 8))) & 0x01) == 1 ? true : false));

                            if (myBitArray[i])
                            {
                                for (int m = 0; m < (iZoom + 1); m++)
                                {
                                    for (int n = 0; n < (iZoom + 1); n++)
                                    {
                                        displaycoordinates = new KoordinataPiksela();
                                        // Screen X is (iZoom + 1) * (iRedniBrKar * iSirinaFonta +
                                        // i) + xkoor + m, so characters sit on a fixed grid.
                                        // Example: width 6, iZoom 1, the third character
                                        // (iRedniBrKar 2), column 3, m 1 and xkoor 5 give 2 * 15 +
                                        // 5 + 1 = 36.
                                        displaycoordinates.X = (iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m;
                                        displaycoordinates.Y = (iZoom + 1) * j + ykoor + n;
                                        displaycoordinates.Boje = displayobjects[Sloj].BojaObjekta;
                                        // Every block pixel is recorded in the object's pixel
                                        // list, including ones that fall off the grid, which only
                                        // the displaypixel write below skips.
                                        displayobjects[Sloj].Pixelcoordinates.Add(displaycoordinates);

                                        // When either coordinate exceeds the stored end, both Xend
                                        // and Yend are replaced with this pixel's coordinates.
                                        if ((displayobjects[Sloj].Xend < ((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m)) ||
                                            (displayobjects[Sloj].Yend < ((iZoom + 1) * j + ykoor + n)))
                                        {
                                            displayobjects[Sloj].Xend = (iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m;
                                            displayobjects[Sloj].Yend = (iZoom + 1) * j + ykoor + n;
                                        }


                                        // Only on-grid pixels are written to displaypixel, whose
                                        // index order is [row, column].
                                        if ((((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m) < iSirinaDispleja) &&
                                            (((iZoom + 1) * j + ykoor + n) < iVisinaDispleja) &&
                                                (((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m) >= 0) &&
                                                (((iZoom + 1) * j + ykoor + n) >= 0))
                                        {

                                            displaypixel[((iZoom + 1) * j + ykoor + n), ((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m)]
                                                    .Boje[iLayerIndex] = displayobjects[Sloj].BojaObjekta;
                                            displaypixel[((iZoom + 1) * j + ykoor + n), ((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m)]
                                                    .Layers[iLayerListIndex] =
                                                    true;

                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Clear bits take the same path with CrnaBojaBajtNiz, so the
                                // glyph's background also enters the object's pixel list and
                                // overwrites this layer's colour.
                                for (int m = 0; m < (iZoom + 1); m++)
                                {
                                    for (int n = 0; n < (iZoom + 1); n++)
                                    {
                                        displaycoordinates = new KoordinataPiksela();

                                        displaycoordinates.X = (iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m;
                                        displaycoordinates.Y = (iZoom + 1) * j + ykoor + n;
                                        displaycoordinates.Boje = CrnaBojaBajtNiz;
                                        displayobjects[Sloj].Pixelcoordinates.Add(displaycoordinates);

                                        if ((displayobjects[Sloj].Xend < ((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m)) ||
                                            (displayobjects[Sloj].Yend < ((iZoom + 1) * j + ykoor + n)))
                                        {
                                            displayobjects[Sloj].Xend = (iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m;
                                            displayobjects[Sloj].Yend = (iZoom + 1) * j + ykoor + n;
                                        }

                                        if ((((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m) < iSirinaDispleja) &&
                                            (((iZoom + 1) * j + ykoor + n) < iVisinaDispleja) &&
                                                (((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m) >= 0) &&
                                                (((iZoom + 1) * j + ykoor + n) >= 0))
                                        {
                                            displaypixel[((iZoom + 1) * j + ykoor + n), ((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m)]
                                                    .Boje[iLayerIndex] = CrnaBojaBajtNiz;
                                            displaypixel[((iZoom + 1) * j + ykoor + n), ((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m)]
                                                    .Layers[iLayerListIndex] =
                                                    true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // iRedniBrKar counts the characters drawn, and iTrenutnaPozKar is set to the
                    // matching scaled pixel offset; for example, 3 characters of width 6 at iZoom
                    // 1 give 36.
                    iRedniBrKar++;
                    iTrenutnaPozKar = (iZoom + 1) * iRedniBrKar * iSirinaFonta;
                }
            }
            else
            {
                // Proportional layout: with bFont[0] at 128 or above, each glyph row takes
                // bFont[0] - 127 bytes (a 0 header is treated as one byte), and each glyph record
                // is iVisinaFonta times that many bitmap bytes followed by one width byte.
                // Example: bFont[0] 129 and height 10 give 2 bytes per row and 21-byte records, so
                // b = 34 starts at 2 * 21 + 2 = 44 and its width byte is at 64.
                int brojac = 1;

                if (iSirinaFonta >= 128)
                    brojac = (iSirinaFonta - 128) + 1;

                byte[] bTemp = new byte[iVisinaFonta * brojac];
                for (int i = 0; i < iVisinaFonta; i++)
                {
                    if (b >= 32)
                    {
                        if ((b - 32) * (iVisinaFonta * brojac + 1) + 2 + i * brojac < bFont.Length)
                        {
                            for (int k = 0; k < brojac; k++)
                            {
                                bTemp[i * brojac + k] = bFont[(b - 32) * (iVisinaFonta * brojac + 1) + 2 + i * brojac + k];
                            }
                        }
                        else
                        {
                            bNemaSlova = true;
                        }
                    }
                    else
                    {
                        bNemaSlova = true;
                    }
                }

                if (!bNemaSlova)
                {

                    // iSirinaFonta is replaced by this glyph's own width, which must not exceed
                    // brojac * 8, the size of the bit array and of each row.
                    iSirinaFonta = bFont[(b - 32) * (iVisinaFonta * brojac + 1) + 2 + iVisinaFonta * brojac];
                    BitArray myBitArray = new BitArray(brojac * 8);

                    KoordinataPiksela displaycoordinates;
                    displaycoordinates = new KoordinataPiksela();

                    int iLayerIndex = Sloj;
                    int iLayerListIndex = Sloj;

                    for (int j = 0; j < iVisinaFonta; j++)
                    {
                        for (int i = 0; i < iSirinaFonta; i++)
                        {
                            myBitArray.Set(i, (((bTemp[j * brojac + (i / 8)] >> (7 - (i % 8))) & 0x01) == 1 ? true : false));

                            if (myBitArray[i])
                            {
                                for (int m = 0; m < (iZoom + 1); m++)
                                {
                                    for (int n = 0; n < (iZoom + 1); n++)
                                    {
                                        displaycoordinates = new KoordinataPiksela();
                                     
                                        // Proportional X uses the running offset iTrenutnaPozKar
                                        // instead of a character index, so narrow glyphs pack
                                        // tightly.
                                        displaycoordinates.X = iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m;
                                        displaycoordinates.Y = (iZoom + 1) * j + ykoor + n;
                                        
                                        displaycoordinates.Boje = displayobjects[Sloj].BojaObjekta;
                                        displayobjects[Sloj].Pixelcoordinates.Add(displaycoordinates);

                                        if ((displayobjects[Sloj].Xend < (iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m)) ||
                                            (displayobjects[Sloj].Yend < ((iZoom + 1) * j + ykoor + n)))
                                        {
                                            displayobjects[Sloj].Xend = iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m;
                                            displayobjects[Sloj].Yend = (iZoom + 1) * j + ykoor + n;
                                        }

                                        if (((iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m) < iSirinaDispleja) &&
                                            (((iZoom + 1) * j + ykoor + n) < iVisinaDispleja) &&
                                            ((iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m) >= 0) &&
                                            (((iZoom + 1) * j + ykoor + n) >= 0))
                                        {

                                            displaypixel[((iZoom + 1) * j + ykoor + n), (iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m)]
                                                    .Boje[iLayerIndex] = displayobjects[Sloj].BojaObjekta;
                                            displaypixel[((iZoom + 1) * j + ykoor + n), (iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m)]
                                                    .Layers[iLayerListIndex] =
                                                    true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Clear bits are recorded and written as CrnaBojaBajtNiz, as in
                                // the fixed-width branch.
                                for (int m = 0; m < (iZoom + 1); m++)
                                {
                                    for (int n = 0; n < (iZoom + 1); n++)
                                    {
                                        displaycoordinates = new KoordinataPiksela();

                                        displaycoordinates.X = iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m;    //i1
                                        displaycoordinates.Y = (iZoom + 1) * j + ykoor + n;   //j1
                                   
                                        displaycoordinates.Boje = CrnaBojaBajtNiz;
                                        displayobjects[Sloj].Pixelcoordinates.Add(displaycoordinates);

                                        if ((displayobjects[Sloj].Xend < (iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m)) ||
                                            (displayobjects[Sloj].Yend < ((iZoom + 1) * j + ykoor + n)))
                                        {
                                            displayobjects[Sloj].Xend = iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m;
                                            displayobjects[Sloj].Yend = (iZoom + 1) * j + ykoor + n;
                                        }

                                        if (((iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m) < iSirinaDispleja) &&
                                            (((iZoom + 1) * j + ykoor + n) < iVisinaDispleja) &&
                                            ((iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m) >= 0) &&
                                            (((iZoom + 1) * j + ykoor + n) >= 0))
                                        {
                                            displaypixel[((iZoom + 1) * j + ykoor + n), (iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m)]
                                                    .Boje[iLayerIndex] = CrnaBojaBajtNiz;
                                            displaypixel[((iZoom + 1) * j + ykoor + n), (iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m)]
                                                    .Layers[iLayerListIndex] =
                                                    true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Advances by the glyph's scaled width; for example, a 5-pixel glyph at iZoom
                    // 2 moves the cursor 15 pixels. iRedniBrKar is not changed here.
                    iTrenutnaPozKar = iTrenutnaPozKar + iSirinaFonta * (iZoom + 1);
                }
            }
        }


        #region Ostali Dogadjaji

        /// <summary>
        /// Reacts only while the box has focus, so text assigned from code does not redraw. The
        /// object at Sloj is updated and redrawn only when there is text, a font is selected and
        /// the layer is above 0, and never for a HorizontalLine object.
        /// </summary>
        private void tbTextObjekta_TextChanged(object sender, EventArgs e)
        {
            if (tbTextObjekta.Focused)
            {
                if (tbTextObjekta.Text.Length > 0 && cmbFont.SelectedIndex >= 0 && Sloj > 0)
                {
                    bNewLayer = false;
                    if (displayobjects[Sloj].Tip != "HorizontalLine")
                    {
                        displayobjects[Sloj].Text = tbTextObjekta.Text;
                        displayobjects[Sloj].Encoding = codePage;
                        CrtajTekst();
                    }
                }

                // Grows the box to fit the wrapped text: measured height plus border thickness
                // plus 3 pixels, capped so the bottom stays 10 pixels above the form's client
                // area. Example: client height 400, Top 300, measured height 150 and borders 4
                // give 157, which passes 390, so the height becomes 90.
                Size proposedSize = new Size(tbTextObjekta.ClientSize.Width, int.MaxValue);
                TextFormatFlags flags = TextFormatFlags.WordBreak;
                int padding = 3;
                int borders = tbTextObjekta.Height - tbTextObjekta.ClientSize.Height;
                proposedSize = TextRenderer.MeasureText(tbTextObjekta.Text, tbTextObjekta.Font, proposedSize, flags);
                int h = proposedSize.Height + borders + padding;
                if (tbTextObjekta.Top + h > this.ClientSize.Height - 10) h = this.ClientSize.Height - 10 - tbTextObjekta.Top;
                tbTextObjekta.Height = h;
            }

        }

        /// <summary>
        /// Same update as tbTextObjekta_TextChanged, with the chosen time format as the object's
        /// text; the Focused check filters out selection changes made from code.
        /// </summary>
        private void cmbFormatVreme_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (cmbFormatVreme.Focused && cmbFont.SelectedIndex >= 0 && Sloj > 0)
            {
                bNewLayer = false;
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    displayobjects[Sloj].Text = cmbFormatVreme.Text;
                    displayobjects[Sloj].Encoding = codePage;
                    CrtajTekst();
                }
            }
        }
        /// <summary>
        /// Same pattern, with the chosen temperature format as the object's text.
        /// </summary>
        private void cmbFormatTemperatura_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (cmbFormatTemperatura.Focused && cmbFont.SelectedIndex >= 0 && Sloj > 0)
            {
                bNewLayer = false;
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    displayobjects[Sloj].Text = cmbFormatTemperatura.Text;
                    displayobjects[Sloj].Encoding = codePage;
                    CrtajTekst();
                }
            }
        }
        /// <summary>
        /// Same pattern, with the chosen date format as the object's text.
        /// </summary>
        private void cmbFormatDatum_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (cmbFormatDatum.Focused && cmbFont.SelectedIndex >= 0 && Sloj > 0)
            {
                bNewLayer = false;
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    displayobjects[Sloj].Text = cmbFormatDatum.Text;
                    displayobjects[Sloj].Encoding = codePage;
                    CrtajTekst();
                }
            }
        }

        /// <summary>
        /// Moves the object horizontally by passing the old and new Left values to PomeriObjekat,
        /// with the Y pair set equal so no vertical move happens. It runs only while
        /// bNumLeftEntered is set, and HorizontalLine objects are not moved here.
        /// </summary>
        private void numLeft_ValueChanged(object sender, EventArgs e)
        {
            if (bNumLeftEntered && Sloj > 0)
            {
                bNewLayer = false;
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    iXPomeranjeStari = iNumLeftPredhodno;
                    iXPomeranjeNovi = (int)numLeft.Value;
                    iYPomeranjeNovi = iYPomeranjeStari;
                    PomeriObjekat();
                }
            }
            // Stored on every change, handled or not, so the next move is measured from the value
            // now shown.
            iNumLeftPredhodno = (int)numLeft.Value;
        }
        /// <summary>
        /// Vertical counterpart of numLeft_ValueChanged; both branches do the same thing, so a
        /// HorizontalLine object is moved vertically too.
        /// </summary>
        private void numTop_ValueChanged(object sender, EventArgs e)
        {
            if (bNumTopEntered && Sloj > 0)
            {
                bNewLayer = false;
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    iYPomeranjeStari = iNumTopPredhodno;
                    iYPomeranjeNovi = (int)numTop.Value;
                    iXPomeranjeNovi = iXPomeranjeStari;
                    PomeriObjekat();
                }
                else
                {
                    iYPomeranjeStari = iNumTopPredhodno;
                    iYPomeranjeNovi = (int)numTop.Value;
                    iXPomeranjeNovi = iXPomeranjeStari;
                    PomeriObjekat();
                }
            }
            // Stored on every change so the next move starts from the value now shown.
            iNumTopPredhodno = (int)numTop.Value;
        }
        /// <summary>
        /// Stores the numeric zoom on the object at Sloj and redraws through CrtajTekst. It is
        /// skipped unless bNumZoomEntered is set and Sloj is above 0, and it is skipped for
        /// HorizontalLine objects.
        /// </summary>
        private void numZoom_ValueChanged(object sender, EventArgs e)
        {
            if (bNumZoomEntered && Sloj > 0)
            {
                bNewLayer = false;
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    displayobjects[Sloj].Zoom = (int)numZoom.Value;
                    displayobjects[Sloj].Encoding = codePage;
                    CrtajTekst();
                }
            }
        }
        #endregion


        /// <summary>
        /// Rebuilds TrenutniDO.Textobjects from displayobjects starting at index 1, so the
        /// background layer 0 is left out and list order follows layer order, then pushes
        /// TrenutniDO to the main form.
        /// </summary>
        public void PrepisiuTekstObjekte()
        {
            TrenutniDO.Textobjects.Clear();
            for (int i = 1; i < displayobjects.Count; i++)
            {
                DisplejObjekat.TextObject o = new DisplejObjekat.TextObject();
                o.Tip = displayobjects[i].Tip;
                o.Text = displayobjects[i].Text;
                o.SirinaTeksta = displayobjects[i].SirinaTeksta;
                o.VisinaTeksta = displayobjects[i].VisinaTeksta;
                // Xstart and Ystart become the stored position; pixel lists, colour and end
                // coordinates are not copied.
                o.Xpoz = displayobjects[i].Xstart;
                o.Ypoz = displayobjects[i].Ystart;
                o.Blinking = displayobjects[i].Blinking;
                o.RollingText = displayobjects[i].RollingText;
                o.RollingSpeed = displayobjects[i].RollingSpeed;
                o.RollingType = displayobjects[i].RollingType;
                o.Zoom = displayobjects[i].Zoom;
                o.FontIndex = displayobjects[i].FontIndex;
                TrenutniDO.Textobjects.Add(o);
            }
            mainform.DisplejObjekatPromeniParametre(TrenutniDO);

        }
        /// <summary>
        /// ObradiTekstPanel runs first so TrenutniDO is filled before it is sent to the main form.
        /// The background selection window is closed only if it exists and is not disposed, and
        /// then this form closes.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            ObradiTekstPanel();
            mainform.DisplejObjekatPromeniParametre(TrenutniDO);
            if (backgroundselection != null && !backgroundselection.IsDisposed) backgroundselection.Close();
            Close();
        }

    }
}
