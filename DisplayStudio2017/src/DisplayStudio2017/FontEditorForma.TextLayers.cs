/*
 * Renders text into layered pixel grids from stored bitmap fonts, and picks which font each of two
 * views shows; the unsuffixed fields drive one view and their "2" counterparts drive the other.
 * CrtajTekst turns a string into bytes with the font's code page and calls CitajSlovoizFonta once
 * per byte. That call looks the byte up in the font's byte array, unpacks its bitmap, and records
 * every cell in the current layer's DisplayObject and in the displaypixel grid, moving a shared
 * cursor along. CrtajTekst then takes the text size from the layer's bounds and refreshes the
 * picture. The cursor fields iRedniBrKar and iTrenutnaPozKar must be reset before each string, and
 * iSirinaFonta is rewritten for each glyph. CrtajDNTFont and CrtajDNTFont2 take the font from a
 * combo box, refuse the same font in both views, sync the encoding and size controls, redraw the
 * character tiles and hand the one-entry copy buffer to the view just used.
 */
#region Using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

#endregion

namespace DisplayStudio2017
{
    public partial class FontEditorForma : Form
    {
         #region Class mehtods
        /// <summary>
        /// Draws sKarakter at (xkoor, ykoor) into layer Sloj of the first view. With bNewLayer set,
        /// it creates a new text DisplayObject; otherwise it redraws the existing layer in place.
        /// It encodes the text, renders the bytes one by one, stores the resulting width and height
        /// on the layer, and calls OsveziSliku.
        /// </summary>
        void CrtajTekst(string sKarakter, int xkoor, int ykoor)
        {
            // Redrawing an existing layer first blanks its cells: each cell's colour for this
            // layer becomes black and its layer flag is cleared. Without this, parts of the old
            // text that the new text does not cover would stay visible. The grid is indexed [row,
            // column], so i runs over the height and j over the width.
            if (!bNewLayer)
            {
                for (int j = 0; j < iSirinaDispleja; j++)
                {
                    for (int i = 0; i < iVisinaDispleja; i++)
                    {
                        displaypixel[i, j].Boje[Sloj] = CrnaBojaBajtNiz;
                        displaypixel[i, j].Layers[Sloj] = false;
                    }
                }
            }

            if (bNewLayer)
            {
                // The fields below are written through displayobjects[Sloj], so Sloj must already
                // equal the index this Add gives, which is the old count. Any other value writes
                // into another layer's object or goes out of range.
                displayobject = new DisplayObject();
                displayobjects.Add(displayobject);
                displayobjects[Sloj].Pixelcoordinates = new List<KoordinataPiksela>();
                displayobjects[Sloj].Pixelcoordinates.Clear();
                displayobjects[Sloj].Tip = "Text";
                displayobjects[Sloj].Text = sKarakter;
                displayobjects[Sloj].Blinking = false;
                displayobjects[Sloj].RollingText = false;
                displayobjects[Sloj].RollingSpeed = 0;
                displayobjects[Sloj].RollingType = 0;
                displayobjects[Sloj].Zoom = 0;
                displayobjects[Sloj].FontIndex = 0;
                displayobjects[Sloj].Encoding = codePage;
            }
            else
            {
                // An existing layer keeps its settings and text properties, but its pixel list is
                // emptied so the glyphs below rebuild it from scratch.
                displayobjects[Sloj].Pixelcoordinates.Clear();
            }

            if (bNewLayer)
            {
                // For a new layer the bounds start at the origin; Xend and Yend then only grow as
                // cells are recorded.
                displayobjects[Sloj].Xstart = 0;
                displayobjects[Sloj].Ystart = 0;
                displayobjects[Sloj].Xend = 0;
                displayobjects[Sloj].Yend = 0;
            }
            else
            {
                // For a redraw, the end bounds collapse onto the start, so the previous text's
                // extent does not carry over into the new width and height.
                displayobjects[Sloj].Xend = displayobjects[Sloj].Xstart;
                displayobjects[Sloj].Yend = displayobjects[Sloj].Ystart;
            }

            Encoding enkoding;
            // The values 1259 to 1262 select ISO 8859 encodings by name. Any other stored value is
            // passed straight to GetEncoding as a code page number. Because CrtajDNTFont sets the
            // encoding combo to the value minus 1250, these four values are combo items 9 to 12.
            if (iFontEncodings[iRbrFonta] == 1259)
            {
                enkoding = Encoding.GetEncoding("iso-8859-3");
            }
            else if (iFontEncodings[iRbrFonta] == 1260)
            {
                enkoding = Encoding.GetEncoding("iso-8859-2"); //"Latin2"
            }
            else if (iFontEncodings[iRbrFonta] == 1261)
            {
                enkoding = Encoding.GetEncoding("iso-8859-1");
            }
            else if (iFontEncodings[iRbrFonta] == 1262)
            {
                enkoding = Encoding.GetEncoding("iso-8859-5");
            }
            else
            {
                enkoding = Encoding.GetEncoding(iFontEncodings[iRbrFonta]);
            }
            
            // This runs on every call, so it replaces the codePage stored for a new layer; the
            // layer always ends up recording the font's own value.
            displayobjects[Sloj].Encoding = iFontEncodings[iRbrFonta];

            byte[] bText = new byte[0];
            // The encoding used in each branch above is single-byte, so each character becomes one
            // byte, and that byte indexes a glyph in the font. A character the encoding cannot
            // represent becomes the encoding's replacement byte.
            bText = enkoding.GetBytes(displayobjects[Sloj].Text); 
            // Both cursors restart at zero, so the first glyph lands at xkoor. CitajSlovoizFonta
            // only ever advances them, never resets them.
            iRedniBrKar = 0;
            iTrenutnaPozKar = 0;
            foreach (byte b in bText)
            {
                // Zoom is 0 here, so each font cell maps to exactly one display cell.
                CitajSlovoizFonta(b, xkoor, ykoor, 0);
            }
            // Xend is the absolute coordinate of the last cell, inclusive. Example: two 5-wide
            // fixed glyphs at xkoor 0 on a new layer end at Xend 9, giving SirinaTeksta 9, one
            // less than the 10 columns drawn.
            displayobjects[Sloj].SirinaTeksta = displayobjects[Sloj].Xend - displayobjects[Sloj].Xstart;
            displayobjects[Sloj].VisinaTeksta = displayobjects[Sloj].Yend - displayobjects[Sloj].Ystart;

            OsveziSliku();
        }

        /// <summary>
        /// Counterpart of CrtajTekst for the second view. It uses displaypixel2, displayobjects2,
        /// Sloj2, iRbrFonta2 and the "2" cursors. It also stores the chosen encoding in the field
        /// defaultEnkoding2 rather than a local, so the encoding remains set after the call.
        /// </summary>
        void CrtajTekst2(string sKarakter, int xkoor, int ykoor)
        {
            // Blanks the old contents of layer Sloj2 before a redraw, as in CrtajTekst.
            if (!bNewLayer2)
            {
                for (int j = 0; j < iSirinaDispleja2; j++)
                {
                    for (int i = 0; i < iVisinaDispleja2; i++)
                    {
                        displaypixel2[i, j].Boje[Sloj2] = CrnaBojaBajtNiz;
                        displaypixel2[i, j].Layers[Sloj2] = false;
                    }
                }
            }

            if (bNewLayer2)
            {
                // As in CrtajTekst, Sloj2 must already be the index of the object this Add
                // appends.
                displayobject2 = new DisplayObject();
                displayobjects2.Add(displayobject2);
                displayobjects2[Sloj2].Pixelcoordinates = new List<KoordinataPiksela>();
                displayobjects2[Sloj2].Pixelcoordinates.Clear();
                displayobjects2[Sloj2].Tip = "Text";
                displayobjects2[Sloj2].Text = sKarakter;
                displayobjects2[Sloj2].Blinking = false;
                displayobjects2[Sloj2].RollingText = false;
                displayobjects2[Sloj2].RollingSpeed = 0;
                displayobjects2[Sloj2].RollingType = 0;
                displayobjects2[Sloj2].Zoom = 0;
                displayobjects2[Sloj2].FontIndex = 0;
                displayobjects2[Sloj2].Encoding = codePage;
            }
            else
            {
                displayobjects2[Sloj2].Pixelcoordinates.Clear();
            }

            if (bNewLayer2)
            {
                displayobjects2[Sloj2].Xstart = 0;
                displayobjects2[Sloj2].Ystart = 0;
                displayobjects2[Sloj2].Xend = 0;
                displayobjects2[Sloj2].Yend = 0;
            }
            else
            {
                displayobjects2[Sloj2].Xend = displayobjects2[Sloj2].Xstart;
                displayobjects2[Sloj2].Yend = displayobjects2[Sloj2].Ystart;
            }

            // Same code page to encoding mapping as in CrtajTekst, applied to the second view's
            // font.
            if (iFontEncodings[iRbrFonta2] == 1259)
            {
                defaultEnkoding2 = Encoding.GetEncoding("iso-8859-3");
            }
            else if (iFontEncodings[iRbrFonta2] == 1260)
            {
                defaultEnkoding2 = Encoding.GetEncoding("iso-8859-2"); //"Latin2"
            }
            else if (iFontEncodings[iRbrFonta2] == 1261)
            {
                defaultEnkoding2 = Encoding.GetEncoding("iso-8859-1");
            }
            else if (iFontEncodings[iRbrFonta2] == 1262)
            {
                defaultEnkoding2 = Encoding.GetEncoding("iso-8859-5");
            }
            else
            {
                defaultEnkoding2 = Encoding.GetEncoding(iFontEncodings[iRbrFonta2]);
            }

            displayobjects2[Sloj2].Encoding = iFontEncodings[iRbrFonta2];
            byte[] bText = new byte[0];
            bText = defaultEnkoding2.GetBytes(displayobjects2[Sloj2].Text);
            
            // Cursors reset so the second view's text starts at xkoor.
            iRedniBrKar2 = 0;
            iTrenutnaPozKar2 = 0;
            foreach (byte b in bText)
            {
                CitajSlovoizFonta2(b, xkoor, ykoor, 0);
            }
            // Width and height are Xend minus Xstart and Yend minus Ystart, computed as in
            // CrtajTekst.
            displayobjects2[Sloj2].SirinaTeksta = displayobjects2[Sloj2].Xend - displayobjects2[Sloj2].Xstart;
            displayobjects2[Sloj2].VisinaTeksta = displayobjects2[Sloj2].Yend - displayobjects2[Sloj2].Ystart;
            
            OsveziSliku2();
        }

        /// <summary>
        /// Renders one byte b of the current font into layer Sloj. Font data starts with a width
        /// byte and a height byte; glyph records follow from offset 2, and the first record is
        /// character 32. Every font cell, on or off, becomes a (iZoom+1)-square block that is
        /// recorded in the layer's pixel list and, where it falls inside the display, in
        /// displaypixel.
        /// </summary>
        void CitajSlovoizFonta(byte b, int xkoor, int ykoor, int iZoom)
        {
            bool bKarakterIzvanFonta = false;
            byte[] workFont = bFontBajtovi[iRbrFonta];
         
            // The header width selects the layout. A value from 1 to 127 means a fixed-width font
            // of that width; 0 or 128 and above means a proportional font whose glyphs each carry
            // their own width.
            iSirinaFonta = workFont[0];
            iVisinaFonta = workFont[1];
            // Example: a 7-row font at iZoom 1 gives iVisinaTeksta 14.
            iVisinaTeksta = iVisinaFonta*(iZoom+1);
            
            if (iSirinaFonta>0 & iSirinaFonta < 128)
            {
                // Each bitmap row is padded to whole bytes. A width of 5 gives 1 byte per row; a
                // width of 12 gives 2.
                int iBytePerLine = (int)Math.Ceiling((decimal)iSirinaFonta / 8);
                
                byte[] bSlovo = new byte[iVisinaFonta * iBytePerLine];
                
                for (int i = 0; i < iVisinaFonta; i++)
                {
                    // Codes below 32 have no glyph record. Such a byte is skipped: nothing is
                    // drawn and the cursor does not move.
                    if (b>=32)
                    {
                        // Fixed records are height times bytes-per-row long. Example: width 5 and
                        // height 7 give 7-byte records, so 'A' (65) starts at (65-32)*7+2 = 233. A
                        // row whose start would lie past the end of the font data marks the
                        // character as outside the font.
                        if (((b -32) * iVisinaFonta * iBytePerLine) + 2 + i * iBytePerLine < workFont.Length)
                        {
                            for (int j = 0; j < iBytePerLine; j++)
                            {
                                bSlovo[(i* iBytePerLine)+j] = workFont[((b-32) * iVisinaFonta * iBytePerLine) + 2 + (i * iBytePerLine) + j];
                            }
                        }
                        else
                        {
                            bKarakterIzvanFonta = true;
                        }
                    }
                    else
                    {
                        bKarakterIzvanFonta = true;
                    }
                 }
               
                if (!bKarakterIzvanFonta)
                {
                    // bitSlovo holds the current row's bits and is reused for each row.
                    BitArray bitSlovo = new BitArray(iBytePerLine * 8);
                    for (int iVertical = 0; iVertical < iVisinaFonta; iVertical++)
                    {
                        for (int iHorizontal = 0; iHorizontal < iSirinaFonta; iHorizontal++)
                        {
                            // Bits are read most significant first. Column 0 is bit 7 of the row's
                            // first byte; column 9 is bit 6 of the second byte, because 9/8 = 1
                            // and 7 - 9%8 = 6.
                            bitSlovo[iHorizontal] = ((((bSlovo[(iVertical * iBytePerLine) + (iHorizontal / 8)] >> (7 - iHorizontal % 8)) & 0x01) == 1) ? true : false);
                            if (bitSlovo[iHorizontal])
                            {
                                // Zoom repeats each font cell as an (iZoom+1) by (iZoom+1) block.
                                // The outer loop steps across the block and the inner loop steps
                                // down it.
                                for (int iZoomWorkSirina = 0; iZoomWorkSirina < iZoom + 1; iZoomWorkSirina++)
                                {
                                    for (int iZoomWorkVisina = 0; iZoomWorkVisina < iZoom + 1; iZoomWorkVisina++)
                                    {
                                        KoordinataPiksela kp = new KoordinataPiksela();
                                        // Fixed-width placement comes from the glyph's slot
                                        // number, not from the cursor. Example: iZoom 1, width 5,
                                        // third glyph (iRedniBrKar 2), column 3, xkoor 10,
                                        // sub-column 1 gives 2*(2*5+3)+10+1 = 37.
                                        kp.X = ((iZoom + 1) * ((iRedniBrKar * iSirinaFonta) + iHorizontal)) + xkoor + iZoomWorkSirina;
                                        kp.Y = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        kp.Boje = BojaPikselaBajtNiz;
                                        displayobjects[Sloj].Pixelcoordinates.Add(kp);
                                        // Whenever a cell passes either bound, both Xend and Yend
                                        // take that cell's coordinates. Cells are walked row by
                                        // row and left to right. For example, a 2x2 glyph at the
                                        // origin leaves the bounds at (1,1), and a second glyph
                                        // beside it leaves them at (3,1).
                                        if (displayobjects[Sloj].Xend < ((iZoom + 1) * ((iRedniBrKar * iSirinaFonta) + iHorizontal)) + xkoor + iZoomWorkSirina || displayobjects[Sloj].Yend < ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina)
                                        {
                                            displayobjects[Sloj].Xend = ((iZoom + 1) * ((iRedniBrKar * iSirinaFonta) + iHorizontal)) + xkoor + iZoomWorkSirina;
                                            displayobjects[Sloj].Yend = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        }

                                        // Every cell stays in Pixelcoordinates even off-screen,
                                        // but only cells inside the display area are written to
                                        // displaypixel. This keeps the [y, x] indexing within the
                                        // grid.
                                        if (((iZoom + 1) * ((iRedniBrKar * iSirinaFonta) + iHorizontal)) + xkoor + iZoomWorkSirina < iSirinaDispleja &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina < iVisinaDispleja &
                                            ((iZoom + 1) * ((iRedniBrKar * iSirinaFonta) + iHorizontal)) + xkoor + iZoomWorkSirina >= 0 &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina >= 0)
                                        {
                                            int iSloj = Sloj;
                                            int jSloj = Sloj;
                                            displaypixel[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, ((iZoom + 1) * ((iRedniBrKar * iSirinaFonta) + iHorizontal)) + xkoor + iZoomWorkSirina].Boje[iSloj] = BojaPikselaBajtNiz;
                                            displaypixel[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, ((iZoom + 1) * ((iRedniBrKar * iSirinaFonta) + iHorizontal)) + xkoor + iZoomWorkSirina].Layers[jSloj] = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Off bits are recorded as black cells with the layer flag set.
                                // The glyph's full box therefore belongs to the layer: it counts
                                // toward the bounds and covers lower layers there.
                                for (int iZoomWorkSirina = 0; iZoomWorkSirina < iZoom + 1; iZoomWorkSirina++)
                                {
                                    for (int iZoomWorkVisina = 0; iZoomWorkVisina < iZoom + 1; iZoomWorkVisina++)
                                    {
                                        KoordinataPiksela kp = new KoordinataPiksela();
                                        kp.X = ((iZoom + 1) * ((iRedniBrKar * iSirinaFonta) + iHorizontal)) + xkoor + iZoomWorkSirina;
                                        kp.Y = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        kp.Boje = CrnaBojaBajtNiz;
                                        displayobjects[Sloj].Pixelcoordinates.Add(kp);
                                        if (displayobjects[Sloj].Xend < ((iZoom + 1) * ((iRedniBrKar * iSirinaFonta) + iHorizontal)) + xkoor + iZoomWorkSirina || displayobjects[Sloj].Yend < ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina)
                                        {
                                            displayobjects[Sloj].Xend = ((iZoom + 1) * ((iRedniBrKar * iSirinaFonta) + iHorizontal)) + xkoor + iZoomWorkSirina;
                                            displayobjects[Sloj].Yend = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        }
                                        if (((iZoom + 1) * ((iRedniBrKar * iSirinaFonta) + iHorizontal)) + xkoor + iZoomWorkSirina < iSirinaDispleja &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina < iVisinaDispleja &
                                            ((iZoom + 1) * ((iRedniBrKar * iSirinaFonta) + iHorizontal)) + xkoor + iZoomWorkSirina >= 0 &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina >= 0)
                                        {
                                            int iSloj = Sloj;
                                            int jSloj = Sloj;
                                            displaypixel[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, ((iZoom + 1) * ((iRedniBrKar * iSirinaFonta) + iHorizontal)) + xkoor + iZoomWorkSirina].Boje[iSloj] = CrnaBojaBajtNiz;
                                            displaypixel[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, ((iZoom + 1) * ((iRedniBrKar * iSirinaFonta) + iHorizontal)) + xkoor + iZoomWorkSirina].Layers[jSloj] = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The slot number advances only after a glyph has actually been drawn. Skipped
                    // bytes take no slot, so the next glyph closes the gap.
                    iRedniBrKar++;
                    // Keeps iTrenutnaPozKar in step with the slot number; the fixed branch itself
                    // places cells by iRedniBrKar.
                    iTrenutnaPozKar = (iZoom + 1) * iRedniBrKar * iSirinaFonta;
                }
            }
            else
            {
                // This branch also handles a header width of 0. That case gets 1 byte per row.
                int iBytesPerLine = 1;
                //proporcionalni font
                if (iSirinaFonta >= 128)
                {
                    // The bytes-per-row count is encoded above 128. Example: 128 gives 1 byte and
                    // 130 gives 3 bytes, allowing up to 24 columns.
                    iBytesPerLine = iSirinaFonta - 128 + 1;
                }
                
                byte[] bSlovo = new byte[iVisinaFonta * iBytesPerLine];
                for (int i = 0; i < iVisinaFonta; i++)
                {
                    if (b >= 32)
                    {
                        // Each proportional record is the bitmap followed by one width byte.
                        // Example: header width 129 (2 bytes per row) and height 16 give 33-byte
                        // records, so 'A' starts at 33*33+2 = 1091 and its width byte is at 1123.
                        if (((b - 32) * (iVisinaFonta * iBytesPerLine + 1)) + 2 + i * iBytesPerLine < workFont.Length)
                        {
                            for (int j = 0; j < iBytesPerLine; j++)
                            {
                                bSlovo[(i * iBytesPerLine) + j] = workFont[((b - 32) * (iVisinaFonta * iBytesPerLine + 1)) + 2 + (i * iBytesPerLine) + j];
                            }
                            
                        }
                        else
                        {
                            bKarakterIzvanFonta = true;
                        }
                    }
                    else
                    {
                        bKarakterIzvanFonta = true;
                    }

                }
                if (!bKarakterIzvanFonta)
                {
                    // Replaces the shared iSirinaFonta with this glyph's own width, read from the
                    // byte after its bitmap. After the call, the field holds the last drawn
                    // glyph's width rather than the header value.
                    iSirinaFonta = workFont[((b - 32) * (iVisinaFonta * iBytesPerLine + 1)) + 2 + (iVisinaFonta * iBytesPerLine)];

                    BitArray bitSlovo = new BitArray(iBytesPerLine * 8);
                    for (int iVertical = 0; iVertical < iVisinaFonta; iVertical++)
                    {
                        
                        // Only the glyph's own width is drawn. Padding bits after it in the row
                        // are neither drawn nor recorded.
                        for (int iHorizontal = 0; iHorizontal < iSirinaFonta; iHorizontal++)
                        {
                            bitSlovo[iHorizontal] = ((((bSlovo[(iVertical * iBytesPerLine) + (iHorizontal / 8)] >> (7 - iHorizontal % 8)) & 0x01) == 1) ? true : false);
                            if (bitSlovo[iHorizontal])
                            {
                                for (int iZoomWorkSirina = 0; iZoomWorkSirina < iZoom + 1; iZoomWorkSirina++)
                                {
                                    for (int iZoomWorkVisina = 0; iZoomWorkVisina < iZoom + 1; iZoomWorkVisina++)
                                    {
                                        KoordinataPiksela kp = new KoordinataPiksela();
                                        // Proportional placement follows the running cursor, not a
                                        // slot number. Example: cursor 12, iZoom 0, column 2,
                                        // xkoor 0 gives X 14.
                                        kp.X = iTrenutnaPozKar + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina;
                                        kp.Y = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        kp.Boje = BojaPikselaBajtNiz;
                                        displayobjects[Sloj].Pixelcoordinates.Add(kp);
                                        if (displayobjects[Sloj].Xend < iTrenutnaPozKar + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina || displayobjects[Sloj].Yend < ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina)
                                        {
                                            displayobjects[Sloj].Xend = iTrenutnaPozKar + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina;
                                            displayobjects[Sloj].Yend = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        }

                                        if (iTrenutnaPozKar + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina < iSirinaDispleja &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina < iVisinaDispleja &
                                            iTrenutnaPozKar + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina >= 0 &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina >= 0)
                                        {
                                            int iSloj = Sloj;
                                            int jSloj = Sloj;
                                            displaypixel[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, iTrenutnaPozKar + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina].Boje[iSloj] = BojaPikselaBajtNiz;
                                            displaypixel[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, iTrenutnaPozKar + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina].Layers[jSloj] = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int iZoomWorkSirina = 0; iZoomWorkSirina < iZoom + 1; iZoomWorkSirina++)
                                {
                                    for (int iZoomWorkVisina = 0; iZoomWorkVisina < iZoom + 1; iZoomWorkVisina++)
                                    {
                                        KoordinataPiksela kp = new KoordinataPiksela();
                                        kp.X = iTrenutnaPozKar + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina;
                                        kp.Y = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        kp.Boje = CrnaBojaBajtNiz;
                                        displayobjects[Sloj].Pixelcoordinates.Add(kp);
                                        if (displayobjects[Sloj].Xend < iTrenutnaPozKar + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina || displayobjects[Sloj].Yend < ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina)
                                        {
                                            displayobjects[Sloj].Xend = iTrenutnaPozKar + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina;
                                            displayobjects[Sloj].Yend = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        }

                                        if (iTrenutnaPozKar + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina < iSirinaDispleja &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina < iVisinaDispleja &
                                            iTrenutnaPozKar + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina >= 0 &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina >= 0)
                                        {
                                            int iSloj = Sloj;
                                            int jSloj = Sloj;
                                            displaypixel[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, iTrenutnaPozKar + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina].Boje[iSloj] = CrnaBojaBajtNiz;
                                            displaypixel[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, iTrenutnaPozKar + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina].Layers[jSloj] = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Moves the cursor by the glyph's zoomed width. A 4-wide glyph at iZoom 1
                    // moves it by 8. iRedniBrKar is not changed in this branch.
                    iTrenutnaPozKar = iTrenutnaPozKar + iSirinaFonta * (iZoom + 1);
                }
            }
        }

        /// <summary>
        /// Counterpart of CitajSlovoizFonta for the second view. It reads font iRbrFonta2 and
        /// writes to displayobjects2[Sloj2] and displaypixel2, which is clipped to iSirinaDispleja2
        /// by iVisinaDispleja2. It uses the same record layouts, bit order, zoom blocks and cursor
        /// rules.
        /// </summary>
        void CitajSlovoizFonta2(byte b, int xkoor, int ykoor, int iZoom)
        {
            bool bKarakterIzvanFonta = false;
            byte[] workFont = bFontBajtovi[iRbrFonta2];

            // The header bytes set the shared iSirinaFonta2 and iVisinaFonta2. The proportional
            // branch below later replaces the width with each glyph's own.
            iSirinaFonta2 = workFont[0];
            iVisinaFonta2 = workFont[1];
            iVisinaTeksta2 = iVisinaFonta2 * (iZoom + 1);

            if (iSirinaFonta2 > 0 & iSirinaFonta2 < 128)
            {
                int iBytePerLine = (int)Math.Ceiling((decimal)iSirinaFonta2 / 8);

                byte[] bSlovo = new byte[iVisinaFonta2 * iBytePerLine];

                for (int i = 0; i < iVisinaFonta2; i++)
                {
                    if (b >= 32)
                    {
                        // Fixed record offset, computed as in CitajSlovoizFonta: (b-32) times
                        // height times bytes-per-row, plus 2.
                        if (((b - 32) * iVisinaFonta2 * iBytePerLine) + 2 + i * iBytePerLine < workFont.Length)
                        {
                            for (int j = 0; j < iBytePerLine; j++)
                            {
                                bSlovo[(i * iBytePerLine) + j] = workFont[((b - 32) * iVisinaFonta2 * iBytePerLine) + 2 + (i * iBytePerLine) + j];
                            }
                        }
                        else
                        {
                            bKarakterIzvanFonta = true;
                        }
                    }
                    else
                    {
                        bKarakterIzvanFonta = true;
                    }
                }

                if (!bKarakterIzvanFonta)
                {
                    BitArray bitSlovo = new BitArray(iBytePerLine * 8);
                    for (int iVertical = 0; iVertical < iVisinaFonta2; iVertical++)
                    {
                        for (int iHorizontal = 0; iHorizontal < iSirinaFonta2; iHorizontal++)
                        {
                            bitSlovo[iHorizontal] = ((((bSlovo[(iVertical * iBytePerLine) + (iHorizontal / 8)] >> (7 - iHorizontal % 8)) & 0x01) == 1) ? true : false);
                            if (bitSlovo[iHorizontal])
                            {
                                for (int iZoomWorkSirina = 0; iZoomWorkSirina < iZoom + 1; iZoomWorkSirina++)
                                {
                                    for (int iZoomWorkVisina = 0; iZoomWorkVisina < iZoom + 1; iZoomWorkVisina++)
                                    {
                                        KoordinataPiksela kp = new KoordinataPiksela();
                                        // Slot-based X position for the second view; same formula
                                        // as CitajSlovoizFonta.
                                        kp.X = ((iZoom + 1) * ((iRedniBrKar2 * iSirinaFonta2) + iHorizontal)) + xkoor + iZoomWorkSirina;
                                        kp.Y = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        kp.Boje = BojaPikselaBajtNiz;
                                        displayobjects2[Sloj2].Pixelcoordinates.Add(kp);
                                        if (displayobjects2[Sloj2].Xend < ((iZoom + 1) * ((iRedniBrKar2 * iSirinaFonta2) + iHorizontal)) + xkoor + iZoomWorkSirina || displayobjects2[Sloj2].Yend < ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina)
                                        {
                                            displayobjects2[Sloj2].Xend = ((iZoom + 1) * ((iRedniBrKar2 * iSirinaFonta2) + iHorizontal)) + xkoor + iZoomWorkSirina;
                                            displayobjects2[Sloj2].Yend = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        }

                                        // Cells outside the second display are kept in the pixel
                                        // list but not written to displaypixel2.
                                        if (((iZoom + 1) * ((iRedniBrKar2 * iSirinaFonta2) + iHorizontal)) + xkoor + iZoomWorkSirina < iSirinaDispleja2 &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina < iVisinaDispleja2 &
                                            ((iZoom + 1) * ((iRedniBrKar2 * iSirinaFonta2) + iHorizontal)) + xkoor + iZoomWorkSirina >= 0 &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina >= 0)
                                        {
                                            int iSloj = Sloj2;
                                            int jSloj = Sloj2;
                                            displaypixel2[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, ((iZoom + 1) * ((iRedniBrKar2 * iSirinaFonta2) + iHorizontal)) + xkoor + iZoomWorkSirina].Boje[iSloj] = BojaPikselaBajtNiz;
                                            displaypixel2[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, ((iZoom + 1) * ((iRedniBrKar2 * iSirinaFonta2) + iHorizontal)) + xkoor + iZoomWorkSirina].Layers[jSloj] = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int iZoomWorkSirina = 0; iZoomWorkSirina < iZoom + 1; iZoomWorkSirina++)
                                {
                                    for (int iZoomWorkVisina = 0; iZoomWorkVisina < iZoom + 1; iZoomWorkVisina++)
                                    {
                                        KoordinataPiksela kp = new KoordinataPiksela();
                                        kp.X = ((iZoom + 1) * ((iRedniBrKar2 * iSirinaFonta2) + iHorizontal)) + xkoor + iZoomWorkSirina;
                                        kp.Y = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        kp.Boje = CrnaBojaBajtNiz;
                                        displayobjects2[Sloj2].Pixelcoordinates.Add(kp);
                                        if (displayobjects2[Sloj2].Xend < ((iZoom + 1) * ((iRedniBrKar2 * iSirinaFonta2) + iHorizontal)) + xkoor + iZoomWorkSirina || displayobjects2[Sloj2].Yend < ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina)
                                        {
                                            displayobjects2[Sloj2].Xend = ((iZoom + 1) * ((iRedniBrKar2 * iSirinaFonta2) + iHorizontal)) + xkoor + iZoomWorkSirina;
                                            displayobjects2[Sloj2].Yend = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        }
                                        if (((iZoom + 1) * ((iRedniBrKar2 * iSirinaFonta2) + iHorizontal)) + xkoor + iZoomWorkSirina < iSirinaDispleja2 &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina < iVisinaDispleja2 &
                                            ((iZoom + 1) * ((iRedniBrKar2 * iSirinaFonta2) + iHorizontal)) + xkoor + iZoomWorkSirina >= 0 &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina >= 0)
                                        {
                                            int iSloj = Sloj2;
                                            int jSloj = Sloj2;
                                            displaypixel2[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, ((iZoom + 1) * ((iRedniBrKar2 * iSirinaFonta2) + iHorizontal)) + xkoor + iZoomWorkSirina].Boje[iSloj] = CrnaBojaBajtNiz;
                                            displaypixel2[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, ((iZoom + 1) * ((iRedniBrKar2 * iSirinaFonta2) + iHorizontal)) + xkoor + iZoomWorkSirina].Layers[jSloj] = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Advances the second view's slot only for glyphs that were drawn.
                    iRedniBrKar2++;
                    iTrenutnaPozKar2 = (iZoom + 1) * iRedniBrKar2 * iSirinaFonta2;
                }
            }
            else
            {
                // Proportional layout, including a header width of 0, as in CitajSlovoizFonta.
                int iBytesPerLine = 1;
                //proporcionalni font
                if (iSirinaFonta2 >= 128)
                {
                    iBytesPerLine = iSirinaFonta2 - 128 + 1;
                }

                byte[] bSlovo = new byte[iVisinaFonta2 * iBytesPerLine];
                for (int i = 0; i < iVisinaFonta2; i++)
                {
                    if (b >= 32)
                    {
                        if (((b - 32) * (iVisinaFonta2 * iBytesPerLine + 1)) + 2 + i * iBytesPerLine < workFont.Length)
                        {
                            for (int j = 0; j < iBytesPerLine; j++)
                            {
                                bSlovo[(i * iBytesPerLine) + j] = workFont[((b - 32) * (iVisinaFonta2 * iBytesPerLine + 1)) + 2 + (i * iBytesPerLine) + j];
                            }

                        }
                        else
                        {
                            bKarakterIzvanFonta = true;
                        }
                    }
                    else
                    {
                        bKarakterIzvanFonta = true;
                    }

                }
                if (!bKarakterIzvanFonta)
                {
                    // Overwrites iSirinaFonta2 with this glyph's width byte.
                    iSirinaFonta2 = workFont[((b - 32) * (iVisinaFonta2 * iBytesPerLine + 1)) + 2 + (iVisinaFonta2 * iBytesPerLine)];

                    BitArray bitSlovo = new BitArray(iBytesPerLine * 8);
                    for (int iVertical = 0; iVertical < iVisinaFonta2; iVertical++)
                    {
                        for (int iHorizontal = 0; iHorizontal < iSirinaFonta2; iHorizontal++)
                        {
                            bitSlovo[iHorizontal] = ((((bSlovo[(iVertical * iBytesPerLine) + (iHorizontal / 8)] >> (7 - iHorizontal % 8)) & 0x01) == 1) ? true : false);
                            if (bitSlovo[iHorizontal])
                            {
                                for (int iZoomWorkSirina = 0; iZoomWorkSirina < iZoom + 1; iZoomWorkSirina++)
                                {
                                    for (int iZoomWorkVisina = 0; iZoomWorkVisina < iZoom + 1; iZoomWorkVisina++)
                                    {
                                        KoordinataPiksela kp = new KoordinataPiksela();
                                        // Cursor-based X position for the second view.
                                        kp.X = iTrenutnaPozKar2 + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina;
                                        kp.Y = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        kp.Boje = BojaPikselaBajtNiz;
                                        displayobjects2[Sloj2].Pixelcoordinates.Add(kp);
                                        if (displayobjects2[Sloj2].Xend < iTrenutnaPozKar2 + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina || displayobjects2[Sloj2].Yend < ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina)
                                        {
                                            displayobjects2[Sloj2].Xend = iTrenutnaPozKar2 + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina;
                                            displayobjects2[Sloj2].Yend = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        }

                                        if (iTrenutnaPozKar2 + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina < iSirinaDispleja2 &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina < iVisinaDispleja2 &
                                            iTrenutnaPozKar2 + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina >= 0 &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina >= 0)
                                        {
                                            int iSloj = Sloj2;
                                            int jSloj = Sloj2;
                                            displaypixel2[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, iTrenutnaPozKar2 + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina].Boje[iSloj] = BojaPikselaBajtNiz;
                                            displaypixel2[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, iTrenutnaPozKar2 + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina].Layers[jSloj] = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int iZoomWorkSirina = 0; iZoomWorkSirina < iZoom + 1; iZoomWorkSirina++)
                                {
                                    for (int iZoomWorkVisina = 0; iZoomWorkVisina < iZoom + 1; iZoomWorkVisina++)
                                    {
                                        KoordinataPiksela kp = new KoordinataPiksela();
                                        kp.X = iTrenutnaPozKar2 + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina;
                                        kp.Y = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        kp.Boje = CrnaBojaBajtNiz;
                                        displayobjects2[Sloj2].Pixelcoordinates.Add(kp);
                                        if (displayobjects2[Sloj2].Xend < iTrenutnaPozKar2 + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina || displayobjects2[Sloj2].Yend < ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina)
                                        {
                                            displayobjects2[Sloj2].Xend = iTrenutnaPozKar2 + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina;
                                            displayobjects2[Sloj2].Yend = ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina;
                                        }

                                        if (iTrenutnaPozKar2 + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina < iSirinaDispleja2 &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina < iVisinaDispleja2 &
                                            iTrenutnaPozKar2 + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina >= 0 &
                                            ((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina >= 0)
                                        {
                                            int iSloj = Sloj2;
                                            int jSloj = Sloj2;
                                            displaypixel2[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, iTrenutnaPozKar2 + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina].Boje[iSloj] = CrnaBojaBajtNiz;
                                            displaypixel2[((iZoom + 1) * iVertical) + ykoor + iZoomWorkVisina, iTrenutnaPozKar2 + ((iZoom + 1) * iHorizontal) + xkoor + iZoomWorkSirina].Layers[jSloj] = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Advances the second view's cursor by the glyph's zoomed width.
                    iTrenutnaPozKar2 = iTrenutnaPozKar2 + iSirinaFonta2 * (iZoom + 1);
                }
            }
        }

        /// <summary>
        /// Redraws the first font's view with zero offsets.
        /// </summary>
        void btnCrtajDNTFont_Click(object sender, EventArgs e)
        {
            CrtajDNTFont(0,0);
        }

        /// <summary>
        /// Applies the font chosen in cmbFont to the first view. It rejects the font already shown
        /// in the second view, syncs the encoding combo and the height control, redraws the
        /// character tiles and, when a character is chosen, previews it and puts it in the copy
        /// buffer.
        /// </summary>
        public void CrtajDNTFont(int iVertikala, int iHorizontala)
        {
            // As in CrtajDNTFont2, nothing is drawn while cmbFont has no selection, as when the
            // selected font is deleted.
            if (cmbFont.SelectedIndex < 0) return;
            // Both views may not show the same font. The combo returns to the last accepted index,
            // a warning is shown and nothing is redrawn.
            if (cmbFont.SelectedIndex == cmbFont2.SelectedIndex)
            {
                cmbFont.SelectedIndex = iPoslednjiIndeksCmbFont;
                MessageBox.Show(sCantCompareSameFont, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // bDimenzijePromena stays false while the size controls are set. It becomes true
                // again only on the path where a character is chosen, so it is still false after a
                // call that ends with iRbrKaraktera below 32.
                bDimenzijePromena = false;
                iRbrFonta = cmbFont.SelectedIndex;

                // Converts the stored code page to a combo position: 1250 gives item 0, and 1262
                // gives item 12. Any stored value below 1250 would give a negative index.
                cmbFontEncodings.SelectedIndex = iFontEncodings[iRbrFonta] - 1250;

                // The height control shows header byte 1 of the font data.
                numVisinaFonta.Value = bFontBajtovi[iRbrFonta][1];

                // Passes the offsets in vertical, horizontal order; KarakterPreview below takes
                // them horizontal first.
                CrtajKaraktereDNTFont(iVertikala, iHorizontala);

                // Glyph records start at code 32, so a lower iRbrKaraktera means there is no
                // character to preview or copy.
                if (iRbrKaraktera >= 32)
                {
                    KarakterPreview(iRbrKaraktera, iHorizontala, iVertikala);
                
                    // iSirinaFonta is a shared field that CitajSlovoizFonta rewrites per glyph for
                    // proportional fonts. This control therefore shows whatever value the
                    // preceding drawing left.
                    numSirinaFonta.Value = iSirinaFonta;

                    flpKarakteri.Select();

                    bDimenzijePromena = true;

                    // The shared copy buffer now gets font 1's character, so it is handed over to
                    // font 1 as a click on its tile does; a later click in font 2 then clears font 2's
                    // own tiles.
                    if (!bFont1)
                        OcistiCopyBuffer2();
                    bFont1 = true;
                    DodajTrenutniKarakteruCopyBuffer();
                }

                // Records the accepted selection so a later same-font choice can return to it.
                iPoslednjiIndeksCmbFont = cmbFont.SelectedIndex;
            }
        }

        /// <summary>
        /// Replaces the copy buffer's contents with a single entry for the first view's current
        /// character. The entry holds its number, height, width, bitmap bytes and the proportional
        /// flag.
        /// </summary>
        void DodajTrenutniKarakteruCopyBuffer()
        {
            // Characters past iPoslednjiKarakter are not copied. In that case the buffer keeps
            // whatever it held before.
            if (iRbrKaraktera <= iPoslednjiKarakter)
            {
                karakterCopyBuffer.Clear();
                KarakterCopy kc = new KarakterCopy();
                kc.RedniBroj = iRbrKaraktera;
                // The height comes from the shared iVisinaFonta, which is last set from the font
                // header by CitajSlovoizFonta.
                kc.Visina = iVisinaFonta;
                kc.Sirina = SirinaKaraktera(kc.RedniBroj);
                kc.KarakterBajtovi = BajtoviKaraktera(kc.RedniBroj);
                kc.Proporcionalan = cbProporcionalan.Checked;
                karakterCopyBuffer.Add(kc);
            }
        }

        /// <summary>
        /// Second-view counterpart of CrtajDNTFont. The outer check on SelectedIndex plays the role
        /// of the early return there.
        /// </summary>
        public void CrtajDNTFont2(int iVertikala, int iHorizontala)
        {
            if (cmbFont2.SelectedIndex >= 0)
            {
                // Same rule from the other side: a font already in the first view is refused, and
                // cmbFont2 returns to its last accepted index.
                if (cmbFont2.SelectedIndex == cmbFont.SelectedIndex)
                {
                    cmbFont2.SelectedIndex = iPoslednjiIndeksCmbFont2;
                    System.Windows.Forms.MessageBox.Show(sCantCompareSameFont, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    bDimenzijePromena2 = false;
                    iRbrFonta2 = cmbFont2.SelectedIndex;

                    // Maps the code page to a combo position as in CrtajDNTFont: the value minus
                    // 1250.
                    cmbFontEncodings2.SelectedIndex = iFontEncodings[iRbrFonta2] - 1250;

                    numVisinaFonta2.Value = bFontBajtovi[iRbrFonta2][1];

                    CrtajKaraktereDNTFont2(iVertikala, iHorizontala);

                    // Below 32 there is no glyph, so no preview, width update or copy happens, and
                    // bDimenzijePromena2 stays false.
                    if (iRbrKaraktera2 >= 32)
                    {
                        KarakterPreview2(iRbrKaraktera2, iHorizontala, iVertikala);

                        numSirinaFonta2.Value = iSirinaFonta2;

                        flpKarakteri2.Select();

                        bDimenzijePromena2 = true;

                        // Handed over to font 2 as in CrtajDNTFont.
                        if (bFont1)
                            OcistiCopyBuffer();
                        bFont1 = false;
                        // The buffer now holds the second view's current character, with bFont1
                        // false marking the owner.
                        DodajTrenutniKarakteruCopyBuffer2();
                    }

                    // Kept for the revert when the other view's font is chosen here.
                    iPoslednjiIndeksCmbFont2 = cmbFont2.SelectedIndex;
                }
            }
        }
        #endregion        
    }
}
