/*
 * Converts a rendered Bitmap into the byte payload for a display frame, builds checksummed SOH and
 * ENQ packets, and handles a few toolbar and menu actions. CompressedFrameRGB sends display output
 * and DDS_v2 frames to TMP_CompressedFrameRGB; any other frame has its full pixel data XORed with
 * the previous frame and run-length encoded. TMP_CompressedFrameRGB cuts the tile chosen by
 * iHorizontalDisplay and iVerticalDisplay out of the bottom-up BMP pixel data. It then either
 * emits gamma-corrected 16-bit channels, or compares palette codes with bLast (nadjiKodBoje finds
 * a code, nadjiBoju maps it back) and run-length encodes the differences. Both frame methods
 * dispose the Bitmap they receive and overwrite the shared bLastFrame buffer with the new frame
 * (TMP_CompressedFrameRGB only on its 24-bit path), so the next call compares against it.
 */
using LORSATRO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;




namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Returns one frame payload: a leading flag byte (1 when bTrsFlag is set, else 0),
        /// followed either by big-endian 16-bit channel data or by a run-length stream of
        /// palette-code differences against bLast. It switches the shared bTRS and TRSKompresija
        /// fields for the call and puts them back before returning. bLast must hold at least
        /// izlaz_length bytes. The Bitmap is disposed inside, so callers must not use it
        /// afterwards.
        /// </summary>
        private byte[] TMP_CompressedFrameRGB(Bitmap Frame, byte[] bLast, bool bWriteToDisplay, bool bAnimWipe, bool bTrsFlag, bool floating=false, int flWidth=0, int flHeight=0)
        {
            // Only floating output uses the size passed in; otherwise the size of the whole
            // display is used.
            if (!floating)
            {
                flHeight = iVisinaDispleja;
                flWidth = iSirinaDispleja;
            }
            // Non-positive floating sizes also fall back to the display size, so the tile
            // arithmetic below never divides a zero width or height.
            if (flHeight <= 0) flHeight = iVisinaDispleja;
            if (flWidth <= 0) flWidth = iSirinaDispleja;

            // Counts the bytes written by the 16-bit branches; when bTrueColor16 is set, this
            // count decides how much of izlaz goes into the result.
            int brojacTrueColor = 0;
            // Saved so the correction flags can be switched off for this call and restored at the
            // end.
            bool bTRSPrevious = bTRS;
            bool bTRSKompresijaPrevious = TRSKompresija;
            // Without the flag, colour correction and TRS compression are turned off and 16-bit
            // output is forced. Only bTRS and TRSKompresija are restored at the end; bTrueColor16
            // keeps the value set here.
            if (!bTrsFlag)
            {
                bTRS = false;
                TRSKompresija = false;
                bTrueColor16 = true;
            }
            int izlaz_length = 0;
            if (bWriteToDisplay)
            {
                // In master/slave mode each call builds the payload for one physical display,
                // sized iVisinaJednogDispleja by iSirinaJednogDispleja.
                if (bMasterSlaveFlag)
                {
                    izlaz_length = iVisinaJednogDispleja * iSirinaJednogDispleja * 3;
                }
                else
                {
                    // Otherwise the frame is split into equal tiles. Example: a 96x32 frame on two
                    // horizontal displays gives 32*96*3/2 = 4608 bytes per tile.
                    izlaz_length = flHeight * flWidth * 3 / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
                }
            }
            else
            {
                // Preview output covers the whole display at three bytes per pixel.
                izlaz_length = iVisinaDispleja * iSirinaDispleja * 3;
            }
            // 16-bit output uses two bytes per channel, which is six bytes per pixel.
            if (bTrueColor16) izlaz_length *= 2;

            // iUkupno adds up the uncompressed size of every frame processed.
            iUkupno += izlaz_length;

            byte[] izlaz = new byte[izlaz_length];

            // Saving as BMP exposes the raw pixels. The first 54 bytes are the file and info
            // headers, and the rows after them run bottom-up with each pixel stored as blue,
            // green, red. The index arithmetic below treats this data as exactly three bytes per
            // pixel.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            Frame.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] tempbuff = ms.ToArray();
            byte[] temp = new byte[tempbuff.Length - 54];

            // Copies everything after the 54-byte header, so temp[0] is the first byte of the
            // bottom image row.
            for (int i = 0; i < tempbuff.Length - 54; i++)
            {
                temp[i] = tempbuff[54 + i];
            }

            if (bWriteToDisplay)
            {
                if (bMasterSlaveFlag)
                {
                    //first reconstruct the indexes
                    //we have to do a translation
                    int tempIndex = iHorizontalDisplay * iNumofVerticalDisplays + iVerticalDisplay;
                    // tempIndex, computed just above, counts displays column by column (column
                    // times iNumofVerticalDisplays plus row), and iNizVisinaDispleja and
                    // iNizSirinaDispleja are read with that index. The TRS/RGB configuration is
                    // reloaded before TRS_Boje is used for this tile.
                    UcitajTRS_RGBKonfiguraciju();

                    // Vertical display 0 takes the top band of the image, which is the last rows
                    // of the bottom-up BMP data. Example: two displays of 16 rows with
                    // iVerticalDisplay 0 give data rows 16 to 31.
                    int pocetakvisineDispleja = (iNumofVerticalDisplays - iVerticalDisplay - 1) * iNizVisinaDispleja[tempIndex];
                    int krajvisineDispleja = (iNumofVerticalDisplays - iVerticalDisplay) * iNizVisinaDispleja[tempIndex];
                    int pocetaksirineDispleja = 0;
                    int krajsirineDispleja = 0;

                    // The tile's left edge is the sum of the widths of the displays in the same
                    // row and earlier columns, so displays of different widths line up side by
                    // side.
                    for (int m = 0; m < iHorizontalDisplay; m++)
                    {
                        pocetaksirineDispleja += iNizSirinaDispleja[iNumofVerticalDisplays * m + iVerticalDisplay];
                    }
                    krajsirineDispleja = pocetaksirineDispleja + iNizSirinaDispleja[tempIndex];

                    for (int i = pocetakvisineDispleja; i < krajvisineDispleja; i++)
                    {
                        for (int j = pocetaksirineDispleja; j < krajsirineDispleja; j++)
                        {
                            // Reading rows from the end of the band backwards undoes the bottom-up
                            // order, so output row 0 is the top row of the tile. The source stride
                            // is the full display width.
                            int index = ((krajvisineDispleja - 1 - i + pocetakvisineDispleja)) * iSirinaDispleja * 3 + j * 3;

                            // KorigujBoju changes temp in place at this pixel before the pixel is
                            // copied out.
                            if (!bTrueColor16) TRS_Boje.KorigujBoju(temp, index);
                            int indexVisine = i - pocetakvisineDispleja;
                            int indexSirine = j - pocetaksirineDispleja;

                            if (!bTrueColor16)
                            {
                                // The bytes are reordered from the BMP's blue, green, red into
                                // red, green, blue. The output row stride is this display's own
                                // width.
                                izlaz[indexVisine * iNizSirinaDispleja[tempIndex] * 3 + indexSirine * 3 + 2] = temp[index];
                                izlaz[indexVisine *iNizSirinaDispleja[tempIndex] * 3 + indexSirine * 3 + 1] = temp[index + 1];
                                izlaz[indexVisine * iNizSirinaDispleja[tempIndex] * 3 + indexSirine * 3] = temp[index + 2];
                            }
                            else
                            {
                                // Each channel passes through gammaKorekcija16 and is written as
                                // two bytes. b[1] is written first, which is the high byte on a
                                // little-endian host.
                                int R = Utils.gammaKorekcija16(temp[index + 2]);
                                int G = Utils.gammaKorekcija16(temp[index + 1]);
                                int B = Utils.gammaKorekcija16(temp[index]);
                                byte[] b;
                                b = BitConverter.GetBytes(Convert.ToUInt16(R));
                                izlaz[indexVisine * iNizSirinaDispleja[tempIndex] * 6 + indexSirine * 6] = b[1];
                                izlaz[indexVisine * iNizSirinaDispleja[tempIndex] * 6 + indexSirine * 6 + 1] = b[0];
                                b = BitConverter.GetBytes(Convert.ToUInt16(G));
                                izlaz[indexVisine * iNizSirinaDispleja[tempIndex] * 6 + indexSirine * 6 + 2] = b[1];
                                izlaz[indexVisine * iNizSirinaDispleja[tempIndex] * 6 + indexSirine * 6 + 3] = b[0];
                                b = BitConverter.GetBytes(Convert.ToUInt16(B));
                                izlaz[indexVisine * iNizSirinaDispleja[tempIndex] * 6 + indexSirine * 6 + 4] = b[1];
                                izlaz[indexVisine * iNizSirinaDispleja[tempIndex] * 6 + indexSirine * 6 + 5] = b[0];
                                // Grows by six per pixel, so after the loops it equals the number
                                // of bytes filled in izlaz.
                                brojacTrueColor += 6;
                            }
                        }
                    }
                }
                else
                {
                    UcitajTRS_RGBKonfiguraciju();
                    // The tiles are equal slices made by integer division. Example: a frame 100
                    // pixels wide on 3 columns gives tiles 33 wide, and column 1 covers x 33 to
                    // 65.
                    int pocetakvisineDispleja = (iNumofVerticalDisplays - iVerticalDisplay - 1) * (flHeight / iNumofVerticalDisplays);
                    int krajvisineDispleja = (iNumofVerticalDisplays - iVerticalDisplay) * (flHeight / iNumofVerticalDisplays);
                    int pocetaksirineDispleja = iHorizontalDisplay * (flWidth / iNumofHorizontalDisplays);
                    int krajsirineDispleja = (iHorizontalDisplay + 1) * (flWidth / iNumofHorizontalDisplays);

                    for (int i = pocetakvisineDispleja; i < krajvisineDispleja; i++)
                    {
                        for (int j = pocetaksirineDispleja; j < krajsirineDispleja; j++)
                        {
                            // The source stride is flWidth, the full frame width, while the output
                            // stride is the width of one tile.
                            int index = ((krajvisineDispleja - 1 - i + pocetakvisineDispleja)) * flWidth * 3 + j * 3;

                            // Correction runs when either flag is set; with TRSKompresija the
                            // corrected colour is kept as is instead of going through the lookup
                            // tables.
                            if ((bTRS) || TRSKompresija)
                            {
                                TRS_Boje.KorigujBoju(temp, index);
                            }
                            if (TRSKompresija)
                            {
                                izlaz[(i - pocetakvisineDispleja) * (flWidth / iNumofHorizontalDisplays) * 3 + (j - pocetaksirineDispleja) * 3 + 2] = temp[index];
                                izlaz[(i - pocetakvisineDispleja) * (flWidth / iNumofHorizontalDisplays) * 3 + (j - pocetaksirineDispleja) * 3 + 1] = temp[index + 1];
                                izlaz[(i - pocetakvisineDispleja) * (flWidth / iNumofHorizontalDisplays) * 3 + (j - pocetaksirineDispleja) * 3] = temp[index + 2];
                            }
                            else
                            {
                                // Without TRS compression, each channel byte indexes its own
                                // conversion table while the bytes are reordered to red, green,
                                // blue.
                                if (!bTrueColor16)
                                {
                                    izlaz[(i - pocetakvisineDispleja) * (flWidth / iNumofHorizontalDisplays) * 3 + (j - pocetaksirineDispleja) * 3 + 2] = bRGBKonverzijaBLUE[temp[index]];
                                    izlaz[(i - pocetakvisineDispleja) * (flWidth / iNumofHorizontalDisplays) * 3 + (j - pocetaksirineDispleja) * 3 + 1] = bRGBKonverzijaGREEN[temp[index + 1]];
                                    izlaz[(i - pocetakvisineDispleja) * (flWidth / iNumofHorizontalDisplays) * 3 + (j - pocetaksirineDispleja) * 3] = bRGBKonverzijaRED[temp[index + 2]];
                                }
                                else
                                {
                                    // Uses the same high-byte-first 16-bit layout as the
                                    // master/slave branch, with flWidth / iNumofHorizontalDisplays
                                    // as the row width.
                                    int R = Utils.gammaKorekcija16(temp[index + 2]);
                                    int G = Utils.gammaKorekcija16(temp[index + 1]);
                                    int B = Utils.gammaKorekcija16(temp[index]);
                                    byte[] b;
                                    b = BitConverter.GetBytes(Convert.ToUInt16(R));
                                    izlaz[(i - pocetakvisineDispleja) * (flWidth / iNumofHorizontalDisplays) * 6 + (j - pocetaksirineDispleja) * 6] = b[1];
                                    izlaz[(i - pocetakvisineDispleja) * (flWidth / iNumofHorizontalDisplays) * 6 + (j - pocetaksirineDispleja) * 6+1] = b[0];
                                    b = BitConverter.GetBytes(Convert.ToUInt16(G));
                                    izlaz[(i - pocetakvisineDispleja) * (flWidth / iNumofHorizontalDisplays) * 6 + (j - pocetaksirineDispleja) * 6+2] = b[1];
                                    izlaz[(i - pocetakvisineDispleja) * (flWidth / iNumofHorizontalDisplays) * 6 + (j - pocetaksirineDispleja) * 6+3] = b[0];
                                    b = BitConverter.GetBytes(Convert.ToUInt16(B));
                                    izlaz[(i - pocetakvisineDispleja) * (flWidth / iNumofHorizontalDisplays) * 6 + (j - pocetaksirineDispleja) * 6+4] = b[1];
                                    izlaz[(i - pocetakvisineDispleja) * (flWidth / iNumofHorizontalDisplays) * 6 + (j - pocetaksirineDispleja) * 6+5] = b[0];
                                    brojacTrueColor += 6;
                                }
                            }
                        }
                    }
                }

            }
            else
            {
                // Preview path: the whole display is turned into top-down rows, with TRS
                // correction only when bTRS is set.
                int pocetakvisine = 0;
                int krajvisine = iVisinaDispleja;
                int pocetaksirine = 0;
                int krajsirine = iSirinaDispleja;
                for (int i = pocetakvisine; i < krajvisine; i++)
                {
                    for (int j = pocetaksirine; j < krajsirine; j++)
                    {
                        int index = ((krajvisine - 1 - i + pocetakvisine)) * iSirinaDispleja * 3 + j * 3;

                        if (bTRS)
                        {
                            TRS_Boje.KorigujBoju(temp, index);
                        }

                        // With bAnimWipe the bytes keep the BMP order of blue, green, red;
                        // otherwise they are reordered to red, green, blue.
                        if (bAnimWipe)
                        {
                            izlaz[(i - pocetakvisine) * iSirinaDispleja * 3 + (j - pocetaksirine) * 3 + 2] = temp[index + 2];
                            izlaz[(i - pocetakvisine) * iSirinaDispleja * 3 + (j - pocetaksirine) * 3 + 1] = temp[index + 1];
                            izlaz[(i - pocetakvisine) * iSirinaDispleja * 3 + (j - pocetaksirine) * 3] = temp[index];
                        }
                        else
                        {
                            izlaz[(i - pocetakvisine) * iSirinaDispleja * 3 + (j - pocetaksirine) * 3 + 2] = temp[index];
                            izlaz[(i - pocetakvisine) * iSirinaDispleja * 3 + (j - pocetaksirine) * 3 + 1] = temp[index + 1];
                            izlaz[(i - pocetakvisine) * iSirinaDispleja * 3 + (j - pocetaksirine) * 3] = temp[index + 2];
                        }

                    }
                }
            }

            // All pixel data has already been copied out, so the Bitmap is released here.
            Frame.Dispose();

            byte[] outputRLETMP = null;
            int length = 0;

            // Palette-difference encoding runs only for 24-bit output; 16-bit data is sent without
            // compression.
            if (!bTrueColor16)
            {
                // For each pixel, mask holds the palette colour of the difference and bojaindex
                // holds the difference code itself.
                byte[] mask = new byte[izlaz_length];
                int[] bojaindex = new int[izlaz_length / 3];
                for (int i = 0; i < mask.Length - 2; i += 3)
                {
                    byte[] pixel = new byte[3];
                    pixel[0] = bLast[i];
                    pixel[1] = bLast[i + 1];
                    pixel[2] = bLast[i + 2];
                    // nadjiKodBoje rewrites the array it is given, so each pixel is first copied
                    // into a scratch array, which leaves bLast and izlaz unchanged.
                    int kodPrethodneBoje = nadjiKodBoje(pixel);
                    pixel[0] = izlaz[i];
                    pixel[1] = izlaz[i + 1];
                    pixel[2] = izlaz[i + 2];
                    int kodTrenutneBoje = nadjiKodBoje(pixel);
                    // The change is the code difference modulo 7. It is shifted into 0..6 because
                    // the C# % operator keeps the sign. Example: previous code 5 and current code
                    // 2 give -3, which becomes 4, and nadjiBoju takes that colour from boje[1].
                    int razlika = (kodTrenutneBoje - kodPrethodneBoje) % 7;
                    if (razlika < 0) razlika += 7;
                    boja bojaRazlike = nadjiBoju(razlika);
                    mask[i] = bojaRazlike.R;
                    mask[i + 1] = bojaRazlike.G;
                    mask[i + 2] = bojaRazlike.B;
                    bojaindex[i / 3] = razlika;
                }

                // bLastFrame is overwritten only after the mask is complete, so passing bLastFrame
                // itself as bLast still compares against the previous frame.
                izlaz.CopyTo(bLastFrame, 0);

                // Twice the raw size is enough for the worst case of either encoder below:
                // one-pixel runs in the code encoder, or isolated 0 or 255 bytes becoming two-byte
                // pairs in the mask encoder.
                outputRLETMP = new byte[izlaz_length * 2];

                int brojac = 0;
                length = 0;

                // Code run-length encoding is used for TRS-compressed or master/slave output sent
                // to a display; otherwise the mask bytes themselves are encoded.
                if ((TRSKompresija || bMasterSlaveFlag) & bWriteToDisplay)
                {
                    UcitajTRS_RGBKonfiguraciju();
                    int outRLETMP_index = 0;
                    int brojacKopije = 0;
                    bool bPrvaBoja = true;
                    byte zaglavljeKopii = 0;

                    // The previous code starts at -1, which no code equals, so the first pixel
                    // always opens a run; bPrvaBoja stops that first change from flushing an empty
                    // run.
                    int bojaindex_Temp_prev = -1;
                    int bojaindex_Temp = -1;
                    for (int i = 0; i < izlaz_length; i+=3)
                    {
                        bojaindex_Temp = bojaindex[i / 3];
                        // A pixel with the same difference code as the one before extends the
                        // current run.
                        if (bojaindex_Temp == bojaindex_Temp_prev)
                        {
                            brojacKopije++;
                        }
                        else
                        {
                            if (!bPrvaBoja)
                            {
                                // Runs of 32 or more put the count in separate bytes after a
                                // header that holds only the code. There is one 255 per full 255
                                // pixels, the header is repeated before each further count, and
                                // the remainder comes last. Example: 600 pixels give header, 255,
                                // header, 255, header, 90; 40 pixels give header, 40.
                                if (brojacKopije >= 32)
                                {
                                    int brojPojavljivanjaBrojaca = brojacKopije / 255;
                                    outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                                    outRLETMP_index++;
                                    for (int k = 0; k < brojPojavljivanjaBrojaca; k++)
                                    {
                                        outputRLETMP[outRLETMP_index] = 255;
                                        outRLETMP_index++;
                                        if (k + 1 != brojPojavljivanjaBrojaca)
                                        {
                                            outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                                            outRLETMP_index++;
                                        }
                                    }
                                    if (brojacKopije % 255 > 0)
                                    {
                                        if (brojPojavljivanjaBrojaca > 0)
                                        {
                                            outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                                            outRLETMP_index++;
                                        }
                                        outputRLETMP[outRLETMP_index] = (byte)(brojacKopije % 255);
                                        outRLETMP_index++;
                                    }
                                    brojacKopije = 0;
                                }
                                else
                                {
                                    // Shorter runs pack the count into the header byte itself, so
                                    // each one costs a single byte.
                                    Utils.umetniBrojacUBajt(ref zaglavljeKopii, brojacKopije);
                                    outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                                    outRLETMP_index++;
                                    brojacKopije = 0;
                                }
                            }
                            else
                            {
                                bPrvaBoja = false;
                            }
                            // A new run starts: the header is rebuilt from zero with the new code,
                            // and the count restarts at one.
                            zaglavljeKopii = 0;
                            Utils.umetniKodBojeUBajt(ref zaglavljeKopii, bojaindex_Temp);
                            bojaindex_Temp_prev = bojaindex_Temp;
                            brojacKopije++;
                        }
                    }
                    // The last run is still open after the loop and is flushed by the same rules.
                    // With no pixels at all, this writes a single header with a count of 0.
                    if (brojacKopije >= 32)
                    {
                        int brojPojavljivanjaBrojaca = brojacKopije / 255;
                        outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                        outRLETMP_index++;
                        for (int k = 0; k < brojPojavljivanjaBrojaca; k++)
                        {
                            outputRLETMP[outRLETMP_index] = 255;
                            outRLETMP_index++;
                            if (k + 1 != brojPojavljivanjaBrojaca)
                            {
                                outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                                outRLETMP_index++;
                            }
                        }
                        if (brojacKopije % 255 > 0)
                        {
                            if (brojPojavljivanjaBrojaca > 0)
                            {
                                outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                                outRLETMP_index++;
                            }
                            outputRLETMP[outRLETMP_index] = (byte)(brojacKopije % 255);
                            outRLETMP_index++;
                        }
                        brojacKopije = 0;
                    }
                    else
                    {
                        Utils.umetniBrojacUBajt(ref zaglavljeKopii, brojacKopije);
                        outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                        outRLETMP_index++;
                    }
                    // Both cases leave the index just past the last byte written.
                    length = outRLETMP_index;
                }
                else
                {

                    // Encodes the mask bytewise: values other than 0 and 255 pass through as
                    // literals, and runs of 0 or 255 become (marker, count) pairs.
                    for (int i = 0; i < izlaz_length; i++)
                    {
                        // A literal costs one byte and never equals a marker value.
                        if ((mask[i] != 0) & (mask[i] != 255))
                        {
                            outputRLETMP[length] = mask[i];
                            length++;
                            continue;
                        }

                        // A run of zeros becomes one (0, 255) pair per full 255 bytes and one pair
                        // for the remainder. Example: 300 zeros give 0, 255, 0, 45, and exactly
                        // 255 zeros give only 0, 255.
                        if (mask[i] == 0)
                        {
                            brojac = 0;
                            do
                            {
                                brojac++;
                                i++;
                            } while ((i < izlaz_length) && (mask[i] == 0));
                            // Steps back onto the last byte of the run so the for loop's increment
                            // lands on the first byte after it. The 255 test below then sees that
                            // last zero and is skipped.
                            i--;
                            for (int k = 0; k < brojac / 255; k++)
                            {
                                outputRLETMP[length] = 0;
                                outputRLETMP[length + 1] = 255;
                                length += 2;
                            }
                            if (brojac % 255 != 0)
                            {
                                outputRLETMP[length] = 0;
                                outputRLETMP[length + 1] = (byte)(brojac % 255);
                                if (i< izlaz_length)
                                {
                                    length += 2;
                                }
                            }

                        }

                        // Runs of 255 use the same pairs with 255 as the marker, so a decoder that
                        // finds 0 or 255 at the start of an item always reads a count byte next.
                        if (mask[i] == 255)
                        {
                            brojac = 0;
                            do
                            {
                                brojac++;
                                i++;
                            } while ((i < izlaz_length) && (mask[i] == 255));
                            i--;
                            for (int k = 0; k < brojac / 255; k++)
                            {
                                outputRLETMP[length] = 255;
                                outputRLETMP[length + 1] = 255;
                                length += 2;
                            }
                            if (brojac % 255 != 0)
                            {
                                outputRLETMP[length] = 255;
                                outputRLETMP[length + 1] = (byte)(brojac % 255);
                                if (i< izlaz_length)
                                {
                                    length += 2;
                                }
                            }
                        }
                    }
                }
            }

            // The result starts with the TRS flag byte. It continues with either brojacTrueColor
            // bytes of 16-bit data or the used part of the encoded stream.
            List<byte> buffer = new List<byte>();
            if (bTrsFlag) buffer.Add(1);
            else buffer.Add(0);
            if (bTrueColor16)
            {
                for (int i = 0; i < brojacTrueColor; i++)
                {
                    buffer.Add(izlaz[i]);
                }
            }
            else
            {
                for (int j = 0; j < length; j++)
                {
                    buffer.Add(outputRLETMP[j]);
                }
            }

            // Restores the correction settings that were changed at the start.
            bTRS = bTRSPrevious;
            TRSKompresija=bTRSKompresijaPrevious;

            return buffer.ToArray();
        }
        /// <summary>
        /// Hands display output and DDS_v2 frames to TMP_CompressedFrameRGB. Any other frame takes
        /// the path below, which XORs the full frame with bLast, encodes the difference, and
        /// returns it without the leading flag byte that TMP_CompressedFrameRGB adds. The Bitmap is
        /// disposed on both paths.
        /// </summary>
        private byte[] CompressedFrameRGB(Bitmap Frame, byte[] bLast, bool bWriteToDisplay, bool bAnimWipe, bool bTrsFlag, bool DDS_v2, bool floating = false, int flWidth=0, int flHeight=0)
        {

            if (bWriteToDisplay | DDS_v2) return TMP_CompressedFrameRGB(Frame, bLast, bWriteToDisplay, bAnimWipe, bTrsFlag,floating,flWidth,flHeight);
            else
            {
                if (!floating)
                {
                    flHeight = iVisinaDispleja;
                    flWidth = iSirinaDispleja;
                }
                int izlaz_length = 0;
                if (bWriteToDisplay)
                {
                    izlaz_length = iVisinaDispleja * iSirinaDispleja * 3 / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
                }
                else
                {
                    // On this path the whole display is encoded at three bytes per pixel.
                    izlaz_length = iVisinaDispleja * iSirinaDispleja * 3;
                }

                iUkupno += izlaz_length;

                byte[] izlaz = new byte[izlaz_length];

                // As in TMP_CompressedFrameRGB, the 54-byte BMP header is dropped, which leaves
                // bottom-up rows of blue, green, red pixels.
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                Frame.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                byte[] tempbuff = ms.ToArray();
                byte[] temp = new byte[tempbuff.Length - 54];

                for (int i = 0; i < tempbuff.Length - 54; i++)
                {
                    temp[i] = tempbuff[54 + i];
                }

                if (bWriteToDisplay)
                {
                    UcitajTRS_RGBKonfiguraciju();
                    int pocetakvisineDispleja = (iNumofVerticalDisplays - iVerticalDisplay - 1) * (iVisinaDispleja / iNumofVerticalDisplays);
                    int krajvisineDispleja = (iNumofVerticalDisplays - iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays);
                    int pocetaksirineDispleja = iHorizontalDisplay * (iSirinaDispleja / iNumofHorizontalDisplays);
                    int krajsirineDispleja = (iHorizontalDisplay + 1) * (iSirinaDispleja / iNumofHorizontalDisplays);

                    for (int i = pocetakvisineDispleja; i < krajvisineDispleja; i++)
                    {
                        for (int j = pocetaksirineDispleja; j < krajsirineDispleja; j++)
                        {
                            int index = ((krajvisineDispleja - 1 - i + pocetakvisineDispleja)) * iSirinaDispleja * 3 + j * 3;

                            if ((bTRS) || TRSKompresija)
                            {
                                TRS_Boje.KorigujBoju(temp, index);
                            }
                            if (TRSKompresija)
                            {
                                izlaz[(i - pocetakvisineDispleja) * (iSirinaDispleja / iNumofHorizontalDisplays) * 3 + (j - pocetaksirineDispleja) * 3 + 2] = temp[index];
                                izlaz[(i - pocetakvisineDispleja) * (iSirinaDispleja / iNumofHorizontalDisplays) * 3 + (j - pocetaksirineDispleja) * 3 + 1] = temp[index + 1];
                                izlaz[(i - pocetakvisineDispleja) * (iSirinaDispleja / iNumofHorizontalDisplays) * 3 + (j - pocetaksirineDispleja) * 3] = temp[index + 2];
                            }
                            else
                            {
                                izlaz[(i - pocetakvisineDispleja) * (iSirinaDispleja / iNumofHorizontalDisplays) * 3 + (j - pocetaksirineDispleja) * 3 + 2] = bRGBKonverzijaBLUE[temp[index]];
                                izlaz[(i - pocetakvisineDispleja) * (iSirinaDispleja / iNumofHorizontalDisplays) * 3 + (j - pocetaksirineDispleja) * 3 + 1] = bRGBKonverzijaGREEN[temp[index + 1]];
                                izlaz[(i - pocetakvisineDispleja) * (iSirinaDispleja / iNumofHorizontalDisplays) * 3 + (j - pocetaksirineDispleja) * 3] = bRGBKonverzijaRED[temp[index + 2]];
                            }
                        }
                    }
                }
                else
                {
                    // Converts the whole display into top-down rows with no TRS correction.
                    // bAnimWipe keeps the BMP byte order; otherwise the bytes become red, green,
                    // blue.
                    int pocetakvisine = 0;
                    int krajvisine = iVisinaDispleja;
                    int pocetaksirine = 0;
                    int krajsirine = iSirinaDispleja;
                    for (int i = pocetakvisine; i < krajvisine; i++)
                    {
                        for (int j = pocetaksirine; j < krajsirine; j++)
                        {
                            int index = ((krajvisine - 1 - i + pocetakvisine)) * iSirinaDispleja * 3 + j * 3;


                            if (bAnimWipe)
                            {
                                izlaz[(i - pocetakvisine) * iSirinaDispleja * 3 + (j - pocetaksirine) * 3 + 2] = temp[index + 2];
                                izlaz[(i - pocetakvisine) * iSirinaDispleja * 3 + (j - pocetaksirine) * 3 + 1] = temp[index + 1];
                                izlaz[(i - pocetakvisine) * iSirinaDispleja * 3 + (j - pocetaksirine) * 3] = temp[index];
                            }
                            else
                            {
                                izlaz[(i - pocetakvisine) * iSirinaDispleja * 3 + (j - pocetaksirine) * 3 + 2] = temp[index];
                                izlaz[(i - pocetakvisine) * iSirinaDispleja * 3 + (j - pocetaksirine) * 3 + 1] = temp[index + 1];
                                izlaz[(i - pocetakvisine) * iSirinaDispleja * 3 + (j - pocetaksirine) * 3] = temp[index + 2];
                            }

                        }
                    }
                }

                // The pixels are already in izlaz, so the Bitmap is released here and must not be
                // reused by the caller.
                Frame.Dispose();

                // XOR gives 0 wherever a byte is unchanged, so a still frame turns into long zero
                // runs. Example: previous 0x12 and new 0x12 give 0, while previous 0x12 and new
                // 0xED give 0xFF, which the 255 runs encode.
                byte[] mask = new byte[izlaz_length];
                for (int i = 0; i < mask.Length; i++)
                {
                    mask[i] = (byte)(izlaz[i] ^ bLast[i]);
                }

                // bLastFrame takes the new frame after the mask is built, ready for the next call.
                izlaz.CopyTo(bLastFrame, 0);

                // Twice the raw size covers the worst case, in which every isolated 0 or 255
                // becomes a two-byte pair.
                byte[] outputRLETMP = new byte[izlaz_length * 2];

                int brojac = 0;
                int length = 0;
                if (TRSKompresija & bWriteToDisplay)
                {
                    int outRLETMP_index = 0;
                    int brojacKopije = 0;
                    bool bPrvaBoja = true;
                    byte zaglavljeKopii = 0;

                    UcitajTRS_RGBKonfiguraciju();
                    int bojaindex_Temp_prev = -1;
                    int bojaindex_Temp = -1;
                    for (int i = 0; i < izlaz_length; i += 3)
                    {
                        byte[] pixel = new byte[3];
                        pixel[0] = mask[i];
                        pixel[1] = mask[i + 1];
                        pixel[2] = mask[i + 2];
                        bojaindex_Temp = nadjiKodBoje(pixel);
                        if (bojaindex_Temp == bojaindex_Temp_prev)
                        {
                            brojacKopije++;
                        }
                        else
                        {
                            if (!bPrvaBoja)
                            {
                                if (brojacKopije >= 32)
                                {
                                    int brojPojavljivanjaBrojaca = brojacKopije / 255;
                                    outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                                    outRLETMP_index++;
                                    for (int k = 0; k < brojPojavljivanjaBrojaca; k++)
                                    {
                                        outputRLETMP[outRLETMP_index] = 255;
                                        outRLETMP_index++;
                                        if (k + 1 != brojPojavljivanjaBrojaca)
                                        {
                                            outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                                            outRLETMP_index++;
                                        }
                                    }
                                    if (brojacKopije % 255 > 0)
                                    {
                                        if (brojPojavljivanjaBrojaca > 0)
                                        {
                                            outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                                            outRLETMP_index++;
                                        }
                                        outputRLETMP[outRLETMP_index] = (byte)(brojacKopije % 255);
                                        outRLETMP_index++;
                                    }
                                    brojacKopije = 0;
                                }
                                else
                                {
                                    Utils.umetniBrojacUBajt(ref zaglavljeKopii, brojacKopije);
                                    outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                                    outRLETMP_index++;
                                    brojacKopije = 0;
                                }
                            }
                            else
                            {
                                bPrvaBoja = false;
                            }
                            zaglavljeKopii = 0;
                            Utils.umetniKodBojeUBajt(ref zaglavljeKopii, bojaindex_Temp);
                            bojaindex_Temp_prev = bojaindex_Temp;
                            brojacKopije++;
                        }
                    }
                    if (brojacKopije >= 32)
                    {
                        int brojPojavljivanjaBrojaca = brojacKopije / 255;
                        outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                        outRLETMP_index++;
                        for (int k = 0; k < brojPojavljivanjaBrojaca; k++)
                        {
                            outputRLETMP[outRLETMP_index] = 255;
                            outRLETMP_index++;
                            if (k + 1 != brojPojavljivanjaBrojaca)
                            {
                                outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                                outRLETMP_index++;
                            }
                        }
                        if (brojacKopije % 255 > 0)
                        {
                            if (brojPojavljivanjaBrojaca > 0)
                            {
                                outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                                outRLETMP_index++;
                            }
                            outputRLETMP[outRLETMP_index] = (byte)(brojacKopije % 255);
                            outRLETMP_index++;
                        }
                        brojacKopije = 0;
                    }
                    else
                    {
                        Utils.umetniBrojacUBajt(ref zaglavljeKopii, brojacKopije);
                        outputRLETMP[outRLETMP_index] = zaglavljeKopii;
                    }
                    length = outRLETMP_index + 1;
                }
                else
                {

                    // Same bytewise encoding as in TMP_CompressedFrameRGB: literals for values
                    // other than 0 and 255, and (marker, count) pairs for runs of 0 or 255, split
                    // at 255.
                    for (int i = 0; i < izlaz_length; i++)
                    {
                        if ((mask[i] != 0) & (mask[i] != 255))
                        {
                            outputRLETMP[length] = mask[i];
                            length++;
                            continue;
                        }

                        if (mask[i] == 0)
                        {
                            brojac = 0;
                            do
                            {
                                brojac++;
                                i++;
                            } while ((i < izlaz_length) && (mask[i] == 0));
                            i--;
                            for (int k = 0; k < brojac / 255; k++)
                            {
                                outputRLETMP[length] = 0;
                                outputRLETMP[length + 1] = 255;
                                length += 2;
                            }
                            if (brojac % 255 != 0)
                            {
                                outputRLETMP[length] = 0;
                                outputRLETMP[length + 1] = (byte)(brojac % 255);
                                if (i < izlaz_length)
                                {
                                    length += 2;
                                }
                            }

                        }

                        if (mask[i] == 255)
                        {
                            brojac = 0;
                            do
                            {
                                brojac++;
                                i++;
                            } while ((i < izlaz_length) && (mask[i] == 255));
                            i--;
                            for (int k = 0; k < brojac / 255; k++)
                            {
                                outputRLETMP[length] = 255;
                                outputRLETMP[length + 1] = 255;
                                length += 2;
                            }
                            if (brojac % 255 != 0)
                            {
                                outputRLETMP[length] = 255;
                                outputRLETMP[length + 1] = (byte)(brojac % 255);
                                if (i < izlaz_length)
                                {
                                    length += 2;
                                }
                            }
                        }
                    }
                }

                // Trims the worst-case buffer to the bytes actually produced, so the caller
                // receives the exact stream length.
                byte[] outputRLETMP2 = new byte[length];
                for (int i = 0; i < length; i++)
                {
                    outputRLETMP2[i] = outputRLETMP[i];
                }
                return outputRLETMP2;
            }
        }

        /// <summary>
        /// Returns the palette code of an RGB pixel. The bytes are reordered to blue, green, red as
        /// in the BMP data, corrected by KorigujBoju, written back into b as red, green, blue, and
        /// then compared exactly with the palette. The caller's array is modified.
        /// </summary>
        private int nadjiKodBoje(byte[] b)
        {
            //ZBOG JEDNOG IF-A U TRS_KoorigujBoju
            byte[] t = new byte[3];
            t[0] = b[2];
            t[1] = b[1];
            t[2] = b[0];

            // The correction works on the BMP byte order at offset 0 of the scratch array, and the
            // corrected result is then copied back into b.
            TRS_Boje.KorigujBoju(t, 0);
            b[0] = t[2];
            b[1] = t[1];
            b[2] = t[0];
            
            // Codes follow nadjiBoju's numbering: boje[0] is code 0, boje[1] is code 4, boje[2] to
            // boje[4] are codes 1 to 3, and boje[5] is code 5.
            byte[] boja0 = new byte[3];
            boja0[0] = TRS_Boje.boje[0].R;
            boja0[1] = TRS_Boje.boje[0].G;
            boja0[2] = TRS_Boje.boje[0].B;

            byte[] boja4 = new byte[3];
            boja4[0] = TRS_Boje.boje[1].R;
            boja4[1] = TRS_Boje.boje[1].G;
            boja4[2] = TRS_Boje.boje[1].B;

            byte[] boja1 = new byte[3];
            boja1[0] = TRS_Boje.boje[2].R;
            boja1[1] = TRS_Boje.boje[2].G;
            boja1[2] = TRS_Boje.boje[2].B;

            byte[] boja2 = new byte[3];
            boja2[0] = TRS_Boje.boje[3].R;
            boja2[1] = TRS_Boje.boje[3].G;
            boja2[2] = TRS_Boje.boje[3].B;

            byte[] boja3 = new byte[3];
            boja3[0] = TRS_Boje.boje[4].R;
            boja3[1] = TRS_Boje.boje[4].G;
            boja3[2] = TRS_Boje.boje[4].B;

            byte[] boja5 = new byte[3];
            boja5[0] = TRS_Boje.boje[5].R;
            boja5[1] = TRS_Boje.boje[5].G;
            boja5[2] = TRS_Boje.boje[5].B;

            byte[] boja6 = null;
            // boje needs at least six entries; a seventh entry is optional and gives code 6.
            if (TRS_Boje.boje.Length > 6)
            {
                boja6 = new byte[3];
                boja6[0] = TRS_Boje.boje[6].R;
                boja6[1] = TRS_Boje.boje[6].G;
                boja6[2] = TRS_Boje.boje[6].B;
            }
            {
                // The checks run in palette index order, so when two entries share a colour the
                // lower index wins.
                if (UnsafeCompare(b, boja0)) return 0;
                if (UnsafeCompare(b, boja4)) return 4;
                if (UnsafeCompare(b, boja1)) return 1;
                if (UnsafeCompare(b, boja2)) return 2;
                if (UnsafeCompare(b, boja3)) return 3;
                if (UnsafeCompare(b, boja5)) return 5;
                if (boja6 != null)
                {
                    if (UnsafeCompare(b, boja6)) return 6;
                }
            }
            // A colour that matches no entry gets code 0, the same as boje[0].
            return 0;
        }
        /// <summary>
        /// Maps a code from nadjiKodBoje back to its palette colour using the same index mapping;
        /// codes outside 0..6 give black.
        /// </summary>
        private boja nadjiBoju(int kodBoje)
        {
            boja nadjena;
            switch (kodBoje)
            {
                case 0: nadjena.R = TRS_Boje.boje[0].R;
                    nadjena.G = TRS_Boje.boje[0].G;
                    nadjena.B = TRS_Boje.boje[0].B;
                    break;
                case 1:
                    nadjena.R = TRS_Boje.boje[2].R;
                    nadjena.G = TRS_Boje.boje[2].G;
                    nadjena.B = TRS_Boje.boje[2].B;
                    break;
                case 2:
                    nadjena.R = TRS_Boje.boje[3].R;
                    nadjena.G = TRS_Boje.boje[3].G;
                    nadjena.B = TRS_Boje.boje[3].B;
                    break;
                case 3:
                    nadjena.R = TRS_Boje.boje[4].R;
                    nadjena.G = TRS_Boje.boje[4].G;
                    nadjena.B = TRS_Boje.boje[4].B;
                    break;
                case 4:
                    nadjena.R = TRS_Boje.boje[1].R;
                    nadjena.G = TRS_Boje.boje[1].G;
                    nadjena.B = TRS_Boje.boje[1].B;
                    break;
                case 5:
                    nadjena.R = TRS_Boje.boje[5].R;
                    nadjena.G = TRS_Boje.boje[5].G;
                    nadjena.B = TRS_Boje.boje[5].B;
                    break;
                case 6:
                    nadjena.R = TRS_Boje.boje[6].R;
                    nadjena.G = TRS_Boje.boje[6].G;
                    nadjena.B = TRS_Boje.boje[6].B;
                    break;
                default:
                    nadjena.R = 0;
                    nadjena.G = 0;
                    nadjena.B = 0;
                    break;
            }
                return nadjena;
        }
        /// <summary>
        /// Tests two byte arrays for equality through pinned pointers. It compares eight bytes at a
        /// time, then 4, 2 and 1 bytes as the low bits of the length require. Example: for the
        /// 3-byte colours used here it compares one short and then one byte.
        /// </summary>
        private static unsafe bool UnsafeCompare(byte[] a1, byte[] a2)
        {
            // Null arguments or different lengths give false; two empty arrays pass every step and
            // give true.
            if(a1==null || a2==null || a1.Length!=a2.Length)
            return false;
            fixed (byte* p1=a1, p2=a2)
            {
                byte * x1 = p1, x2 = p2;
                int l = a1.Length;
                for (int i = 0; i < l / 8; i++, x1 += 8, x2 += 8)
                    if (*((long*)x1) != *((long*)x2)) return false;
                if ((l & 4) != 0) { if (*((int*)x1) != *((int*)x2)) return false; x1 += 4; x2 += 4; }
                if ((l & 2) != 0) { if (*((short*)x1) != *((short*)x2)) return false; x1 += 2; x2 += 2; }
                if ((l & 1) != 0) if (*x1 != *x2) return false;
                return true;
            }
        }
        /// <summary>
        /// A plain loop with the same equality rule as UnsafeCompare.
        /// </summary>
        private static bool CompareBytes(byte[] a1, byte[] a2)
        {
            if (a1 == null || a2 == null || a1.Length != a2.Length)
                return false;
            for (int i = 0; i < a1.Length; i++) if (a1[i] != a2[i]) return false;
            return true;
        }
        /// <summary>
        /// Builds an SOH packet: 0xD1, 1, the command byte, the payload length and the parameter as
        /// big-endian 16-bit values, the payload, and a 16-bit big-endian checksum. A null payload
        /// returns null. The packet is always nine bytes longer than the payload.
        /// </summary>
        private byte[] SOHbyte(int komanda, int parametar, byte[] ulaz)
        {
            if (ulaz == null) return null;
            byte[] izlaz = new byte[ulaz.Length + 9];
            izlaz[0] = 0xD1;
            izlaz[1] = 1;
            izlaz[2] = (byte)komanda;
            // Length and parameter each get two bytes, so only values below 65536 are carried
            // whole.
            izlaz[3] = (byte)(ulaz.Length / 256);
            izlaz[4] = (byte)(ulaz.Length % 256);
            izlaz[5] = (byte)(parametar / 256);
            izlaz[6] = (byte)(parametar % 256);
            for (int i = 0; i < ulaz.Length; i++)
            {
                izlaz[i + 7] = ulaz[i];
            }
                int kontrolna = 0;

                // The checksum adds up every byte before the two checksum slots, modulo 65536.
                // Example: command 2, parameter 0 and an empty payload sum to 0xD1+1+2 = 0xD4,
                // giving checksum bytes 0x00, 0xD4.
                for (int i = 0; i < izlaz.Length - 2; i++)
                {
                    kontrolna = kontrolna + izlaz[i];
                }
                kontrolna = kontrolna % 0x10000;
                izlaz[izlaz.Length - 2] = (byte)(kontrolna / 256);
                izlaz[izlaz.Length - 1] = (byte)(kontrolna % 256);
            return izlaz;
        }
        /// <summary>
        /// Builds a fixed 7-byte ENQ packet: 0xD5, 1, the command, the low byte of vrednost, two
        /// zero bytes and a 7-bit checksum.
        /// </summary>
        private byte[] ENQbyte(int komanda, int vrednost)
        {
            byte[] ENQ = new byte[7];

            ENQ[0] = 0xD5;
            ENQ[1] = 0x01;
            ENQ[2] = (byte)komanda;
            ENQ[3] = (byte)vrednost;
            ENQ[4] = 0x00;
            ENQ[5] = 0x00;

            byte kontrolni = 0x00;
            for (int i = 0; i < 6; i++)
            {
                // Byte addition wraps modulo 256, and the mask then keeps the low seven bits.
                // Example: command 0x10 and value 3 sum to 0xE9, giving checksum 0x69.
                kontrolni += ENQ[i];
            }
            kontrolni &= 0x7f;
            ENQ[6] = kontrolni;

            return ENQ;

        }

        /// <summary>
        /// In single-display mode, opens the parameter window for the connected device, or warns
        /// when there is no connection. In any other mode it lets the user pick one of
        /// sDeviceIPaddresses in a modal dialog, and does nothing when that list is empty.
        /// </summary>
        private void tsDeviceParameters_Click(object sender, EventArgs e)
        {
            if (displejmod == DisplejMod.Single)
            {
                if (!connected)
                {
                    string s = Utils.findWordInLanguageFile("not_connected_message", "Please connect to device first.");
                    string s2 = Utils.findWordInLanguageFile("not_connected_message_title", NOT_CONNECTED);
                    MessageBox.Show(s, s2, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // Outside Ethernet mode, the open connection is closed before the parameter
                    // window is created.
                    if (!Properties.Settings.Default.bEthernet) ZatvoriKomunikaciju();
                    ParametriForma_v2 pf = new ParametriForma_v2(deviceSerialNumber);
                    pf.ParametriV2 = deviceParameters;

                    // The window is shown non-modally after the parameter request, so this handler
                    // returns at once.
                    pf.requestDeviceParameters(true);
                    pf.Show();
                }
            }
            else
            {
                if (sDeviceIPaddresses.Length != 0)
                {
                    // The picker gets a reference back to this form and one entry per stored
                    // address.
                    AdreseUredjajaParametri ap = new AdreseUredjajaParametri();
                    ap.mainform = this;
                    for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                    {
                        ap.cmbAdrese.Items.Add(sDeviceIPaddresses[i]);
                    }
                    // Selecting the first entry cannot fail here because the address list was
                    // checked to be non-empty.
                    ap.cmbAdrese.SelectedIndex = 0;
                    ap.ShowDialog();

                }
            }


        }
        /// <summary>
        /// Toolbar entry point; the work is done in remoteControlCall.
        /// </summary>
        private void tsRemoteControl_Click(object sender, EventArgs e)
        {
            remoteControlCall();
        }
        /// <summary>
        /// Opens the remote control dialog listing every timeline tab, numbered from 1. In
        /// sequencer mode each entry also names the sequencer tab at the same index, so
        /// tabControlSekvencer needs at least as many tabs as tabControlTimeline.
        /// </summary>
        private void remoteControlCall()
        {
            // Outside Ethernet mode, the open connection is closed before the dialog is built.
            if (!Properties.Settings.Default.bEthernet) ZatvoriKomunikaciju();
            RemoteControl rc = new RemoteControl(this);
            if (!bSekvencerMod)
              for (int i = 0; i < tabControlTimeline.TabCount; i++)
               {
             rc.lbLists.Items.Add((i + 1).ToString() + ". " + tabControlTimeline.TabPages[i].Text);
               }
           else
              {
                   for (int i = 0; i < tabControlTimeline.TabCount; i++)
                   {
                        rc.lbLists.Items.Add((i + 1).ToString() + ". " + tabControlTimeline.TabPages[i].Text + ",   " + (i + 1).ToString() + ". " + tabControlSekvencer.TabPages[i].Text);
                   }
              }
               // Selecting index 0 needs at least one timeline tab.
               rc.lbLists.SelectedIndex = 0;
            // In Ethernet mode the dialog opens only when the first stored address is non-empty,
            // so sDeviceIPaddresses must hold at least one entry. The dialog gets its own copy of
            // the address array.
            if (Properties.Settings.Default.bEthernet)
            {
                if (sDeviceIPaddresses[0].Length > 0)
                {
                    rc.sDeviceIPaddresses = new string[sDeviceIPaddresses.Length];
                    sDeviceIPaddresses.CopyTo(rc.sDeviceIPaddresses, 0);
                    rc.ShowDialog();
                }
            }
            else
            {
                rc.ShowDialog();
            }

        }
        
        
        /// <summary>
        /// Disposes the display object that the context menu was opened on, then clears POFonts.
        /// </summary>
        private void tsmDeleteFont_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem t = (ToolStripMenuItem)sender;
            // The menu item's parent strip is where SourceControl comes from; the casts require
            // that strip to be a ContextMenuStrip opened on a DisplejObjekat.
            ContextMenuStrip c = (ContextMenuStrip)t.GetCurrentParent();
            DisplejObjekat dispejObjekat= (DisplejObjekat)c.SourceControl;
            dispejObjekat.Dispose();
            POFonts = null;
        }
    }
}
