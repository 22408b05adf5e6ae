/*
 * Turns the media entries in the library panel into compressed byte streams for a BW, grayscale or
 * RGB display. ArrayCompressedMedia walks the library controls, skips repeats of the same file and
 * kind, and hands each animation or transition to CompressedAnimWipe and each picture to
 * CompressedImage. It records the name, kind code, size and frame count of each media in form
 * fields under the same index. Each picture or animation frame is rendered to 24-bit pixels and
 * passed to a per-type frame encoder, which relies on the shared bLastFrame field holding the
 * previous frame. Because bLastFrame is reallocated zero-filled before each media item, the first
 * frame of every item is coded against an empty frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {

        /// <summary>
        /// Makes two passes over flpLibrary.Controls. The first only counts entries that pass the
        /// index guards, and that count sizes the progress bar and the name and kind arrays. The
        /// second skips any file already stored with the same kind code, compresses the rest and
        /// fills the parallel fields at the shared index iCounter. Result index i matches
        /// sNizMedija[i], iVrstaMedija[i] and iBrojFrejmovaMedija[i].
        /// </summary>
        private byte[][] ArrayCompressedMedia(bool bWriteToDisplay, bool DDSv2 = false)
        {
            // Scratch arrays for the counting pass; only names are written here, so every kind
            // slot stays 0.
            sNizMedija = new string[10000];
            iVrstaMedija = new int[10000];
            // Holds up to 1000 streams before they are copied into an exact-size array at the end.
            byte[][] b = new byte[1000][];
            int iCounter = 0;
            for (int idx = 0; idx < flpLibrary.Controls.Count; idx++)
            {
                LibraryObjekat lo = (LibraryObjekat)(flpLibrary.Controls[idx]);
                if (lo.TipElementa == "Animacija")
                {
                    if (!MedijDuplikat(sNizMedija, iVrstaMedija, fajloviAnimacije[lo.IndeksMedija].Name, 3))
                    {
                        sNizMedija[iCounter] = fajloviAnimacije[lo.IndeksMedija].Name;
                        iCounter++;
                    }
                }
                if (lo.TipElementa == "Prelaz")
                {
                    // Transitions with a negative media index are skipped, and the second pass
                    // applies the same guard.
                    if (lo.IndeksMedija < 0) continue;
                    if (!MedijDuplikat(sNizMedija, iVrstaMedija, fajloviPrelazi[lo.IndeksMedija].Name, 2))
                    {
                        sNizMedija[iCounter] = fajloviPrelazi[lo.IndeksMedija].Name;
                        iCounter++;
                    }
                }
                if (lo.TipElementa == "Slika")
                {
                    // Picture indexes past the end of fajloviSlike are skipped, here and in the
                    // second pass alike.
                    if (lo.IndeksMedija >= fajloviSlike.Length) continue;
                    if (!MedijDuplikat(sNizMedija, iVrstaMedija, fajloviSlike[lo.IndeksMedija].Name, 1))
                    {
                        sNizMedija[iCounter] = fajloviSlike[lo.IndeksMedija].Name;
                        iCounter++;
                    }
                }
            }
            // The second pass advances the bar once per library control, capped at this count.
            PromeniProgresbarMaximum(loaddisplayform.pbProgress, iCounter);
            PromeniProgresbar(loaddisplayform.pbProgress, 0);
            //svim praznim stavkama u nizu smanjujemo dimenziju niza
            sNizMedija = new string[iCounter];
            iVrstaMedija = new int[iCounter];
            // iCounter is reused as the write index; the fresh null-filled names array lets
            // MedijDuplikat stop at the first empty slot.
            iCounter = 0;
            for (int idx = 0; idx < flpLibrary.Controls.Count; idx++)
            {
                LibraryObjekat lo = (LibraryObjekat)(flpLibrary.Controls[idx]);
                if (lo.TipElementa == "Animacija")
                {
                    // Kind 3 marks animations, 2 transitions and 1 full-screen pictures. The
                    // duplicate test matches on both name and kind, so one file name under two
                    // kinds is stored twice.
                    if (!MedijDuplikat(sNizMedija, iVrstaMedija, fajloviAnimacije[lo.IndeksMedija].Name, 3))
                    {
                        bool trsFlag = lo.TRS;
                        sNizMedija[iCounter] = fajloviAnimacije[lo.IndeksMedija].Name;
                        iVrstaMedija[iCounter] = 3;
                        // CompressedAnimWipe sets iBrojFrejmovaTrenutnogMedija as a side effect,
                        // so the frame count must be read right after this call, before the next
                        // media overwrites it.
                        b[iCounter] = CompressedAnimWipe(fajloviAnimacije[lo.IndeksMedija].FullName, bWriteToDisplay, trsFlag);
                        iBrojFrejmovaMedija[iCounter] = iBrojFrejmovaTrenutnogMedija;
                        iCounter++;
                    }
                }
                if (lo.TipElementa == "Prelaz")
                {
                    // The index test comes first, so && keeps fajloviPrelazi from being read with
                    // a negative index.
                    if (lo.IndeksMedija >= 0 && !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviPrelazi[lo.IndeksMedija].Name, 2))
                    {
                        bool trsFlag = lo.TRS;
                        sNizMedija[iCounter] = fajloviPrelazi[lo.IndeksMedija].Name;
                        iVrstaMedija[iCounter] = 2;
                        b[iCounter] = CompressedAnimWipe(fajloviPrelazi[lo.IndeksMedija].FullName, bWriteToDisplay, trsFlag);
                        iBrojFrejmovaMedija[iCounter] = iBrojFrejmovaTrenutnogMedija;
                        iCounter++;
                    }
                }
                if (lo.TipElementa == "Slika")
                {
                    if (lo.IndeksMedija < fajloviSlike.Length && !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviSlike[lo.IndeksMedija].Name, 1))
                    {
                        bool trsFlag = lo.TRS;
                        bool floating = lo.IsFloating;
                        int fWidth = lo.FloatingWidth;
                        int fHeight = lo.FloatingHeight;
                        sNizMedija[iCounter] = fajloviSlike[lo.IndeksMedija].Name;
                        // Floating pictures get kind 22 on an RGB display and 5 otherwise, and
                        // they record the floating size instead of the display size.
                        iVrstaMedija[iCounter] = (floating) ? (tipdispleja == TipDispleja.RGB ? 22 : 5) : 1;
                        iSirinaMedija[iCounter] = floating ? fWidth : iSirinaDispleja;
                        iVisinaMedija[iCounter] = floating ? fHeight : iVisinaDispleja;
                        try
                        {
                            // Exceptions from loading or compressing the picture reach the caller
                            // unchanged.
                            b[iCounter] = CompressedImage(fajloviSlike[lo.IndeksMedija].FullName, bWriteToDisplay, trsFlag, DDSv2, floating, fWidth, fHeight);
                        }
                        catch { throw; }
                        // A picture counts as one frame.
                        iBrojFrejmovaMedija[iCounter] = 1;
                        iCounter++;
                    }
                }
                // Progress moves once per library control, including skipped and duplicate ones,
                // and the check below keeps it from passing the maximum.
                int iProgress = ProgresbarVrednost(loaddisplayform.pbProgress);
                int iMax = ProgresbarMaximum(loaddisplayform.pbProgress);
                if (iProgress < iMax)
                {
                    iProgress += 1;
                    PromeniProgresbar(loaddisplayform.pbProgress, iProgress);
                }
            }
            byte[][] bsort;
            // Copies the first iCounter streams into an array of exact length, so the caller sees
            // no null tail slots.
            bsort = new byte[iCounter][];
            for (int i = 0; i < iCounter; i++)
            {
                bsort[i] = b[i];
            }
            b = null;
            return bsort;
        }

        /// <summary>
        /// Returns null on every call.
        /// </summary>
        private byte[][] PripremiFontove()
        {
            byte[][] bsortfonts=null;

            return bsortfonts;
        }  
        //logicka funkcija provere duplikata
        private bool MedijDuplikat(string[] sMediji,int[] iVrstaMedija ,string sMedij, int iVrstaMedij)
        {
            // Scans from index 0 and stops at the first null name, so names must be filled
            // contiguously. Returns true only when the name and kind match in the same slot.
            // Example: with names [a, b, null] and kinds [3, 1, 0], (b, 1) gives true and (b, 3)
            // gives false.
            bool medijduplikat = false;

            for (int i = 0; i < sMediji.Length; i++)
            {
                if (sMediji[i] != null)
                {
                    if (sMediji[i] == sMedij & iVrstaMedija[i] == iVrstaMedij)
                    {
                        medijduplikat = true;
                        break;
                    }
                }
                else break;
            }

            return medijduplikat;
        }

        /// <summary>
        /// Gives a media's position among the entries of its own kind by counting same-kind entries
        /// until the name is found. Example: with names [a, x, b, y] and kinds [3, 1, 3, 1], (y, 1)
        /// counts x, stops at y and returns 1. A name that never appears returns the total count of
        /// that kind. iVrstaMedija must be at least as long as sMediji.
        /// </summary>
        private int RbrMedija(string[] sMediji, int[] iVrstaMedija, string sMedij, int iVrstaMedij)
        {
            int rMedija = 0;

            for (int i = 0; i < sMediji.Length; i++)
            {
                if (iVrstaMedija[i] == iVrstaMedij)
                {
                    if (sMediji[i] == sMedij )
                    {
                        break;
                    }
                    else rMedija++;
                }
            }
            return rMedija;
        }    

        /// <summary>
        /// Compresses every frame of an animation or transition file into one concatenated stream.
        /// It first replaces bLastFrame with a zero-filled buffer of one packed frame: 1 bit per
        /// pixel for BW, 1 byte for grayscale, 3 for RGB, divided by the panel count when writing
        /// to the display. Frame 0 is therefore coded against black and each later frame against
        /// its predecessor. Returns null when the display type is none of the three.
        /// </summary>
        private byte[] CompressedAnimWipe(string sFileName, bool bWriteToDisplay, bool bTrsFlag)
        {
            if (bWriteToDisplay)
            {
                if(tipdispleja == TipDispleja.BW)
                bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja / 8 / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                else if(tipdispleja == TipDispleja.Grayscale)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja  / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                else if (tipdispleja == TipDispleja.RGB)
                        bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja * 3 / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
            }
            else
            {
                if (tipdispleja == TipDispleja.BW)
                bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja  / 8 ];
                else if (tipdispleja == TipDispleja.Grayscale)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja ];
                else if(tipdispleja == TipDispleja.RGB)
                        bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja * 3];
            }
            IzdvajanjeFrejmova byteFrameExtractor = UcitajAnimacijaPrelaz(sFileName);
            int iBrojFrejmova = byteFrameExtractor.iBrojFrejmova;
            // Published through a field so ArrayCompressedMedia can record the frame count after
            // this call returns.
            iBrojFrejmovaTrenutnogMedija = iBrojFrejmova;

            if (tipdispleja == TipDispleja.BW)
            {
                // Reserves w*h/4 bytes per frame, twice the w*h/8 packed frame, which matches the
                // encoder's worst case of two output bytes per input byte. Example: 128x16 gives
                // 256 packed bytes and 512 reserved per frame.
                byte[] CompressedIM = new byte[iSirinaDispleja * iVisinaDispleja / 4 * iBrojFrejmova];
                int iCount = 0;
                // iUkupno restarts for each media, and each encoder call adds that frame's
                // uncompressed packed size to it.
                iUkupno = 0;
                for (int idx = 0; idx < iBrojFrejmova; idx++)
                {
                    Bitmap bitmapFrame = byteFrameExtractor.IzdvojFrejm(idx, iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);
                    // Frames must be encoded in order, because each call reads bLastFrame and then
                    // overwrites it.
                    byte[] zipVector = CompressedFrame(bitmapFrame, bLastFrame, bWriteToDisplay);
                    zipVector.CopyTo(CompressedIM, iCount);
                    iCount += zipVector.Length;
                }
                // Trims the buffer to the bytes actually written.
                byte[] NizUZbitovani = new byte[iCount];
                for (int idx = 0; idx < iCount; idx++)
                {
                    NizUZbitovani[idx] = CompressedIM[idx];
                }
                return NizUZbitovani;
            }
            else if (tipdispleja == TipDispleja.Grayscale)
            {
                // Reserves two bytes per grayscale pixel per frame, twice the one-byte-per-pixel
                // frame.
                byte[] CompressedIM = new byte[iSirinaDispleja * iVisinaDispleja * 2 * iBrojFrejmova];
                int iCount = 0;
                iUkupno = 0;
                for (int idx = 0; idx < iBrojFrejmova; idx++)
                {
                    Bitmap bitmapFrame = byteFrameExtractor.IzdvojFrejmGrayscale(idx, iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);
                    byte[] zipVector = CompressedFrameGrayscale(bitmapFrame, bLastFrame, bWriteToDisplay);
                    zipVector.CopyTo(CompressedIM, iCount);
                    iCount += zipVector.Length;
                }
                byte[] NizUZbitovani = new byte[iCount];
                for (int idx = 0; idx < iCount; idx++)
                {
                    NizUZbitovani[idx] = CompressedIM[idx];
                }
                return NizUZbitovani;
            }
            else if(tipdispleja == TipDispleja.RGB)
            {
                // Reserves six bytes per pixel per frame, twice the three-byte RGB frame.
                byte[] CompressedIM = new byte[iSirinaDispleja * iVisinaDispleja * 6 * iBrojFrejmova];
                int iCount = 0;
                iUkupno = 0;
                for (int idx = 0; idx < iBrojFrejmova; idx++)
                {
                    Bitmap bitmapFrame = byteFrameExtractor.IzdvojFrejmRGB(idx, iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);
                    // The fourth argument is true on this animation path, while CompressedImage
                    // passes false; the floating arguments are off.
                    byte[] zipVector = CompressedFrameRGB(bitmapFrame, bLastFrame, bWriteToDisplay, true, bTrsFlag, false , false, 0, 0);
                    zipVector.CopyTo(CompressedIM, iCount);
                    iCount += zipVector.Length;
                }
                byte[] NizUZbitovani = new byte[iCount];
                for (int idx = 0; idx < iCount; idx++)
                {
                    NizUZbitovani[idx] = CompressedIM[idx];
                }
                 return NizUZbitovani;
            }

            return null;
        }

        /// <summary>
        /// Loads one picture file and compresses it as a single frame. Non-floating pictures use
        /// the display size. A floating size outside 1 to the display size falls back to the
        /// display size on that axis, so 0x0 ends up full screen. As in CompressedAnimWipe,
        /// bLastFrame is rebuilt zero-filled first, so BW and grayscale pictures are coded against
        /// an empty frame.
        /// </summary>
        private byte[] CompressedImage(string sFileName, bool bWriteToDisplay, bool bTrsFlag, bool DDSv2, bool floating = false, int flWidth = 0, int flHeight = 0)
        {
            if (!floating)
            {
                flHeight = iVisinaDispleja;
                flWidth = iSirinaDispleja;
            }

            // Example: on a 128x32 display, a floating width of 200 or 0 becomes 128, while 64 is
            // kept.
            if (flWidth <= 0 || flWidth > iSirinaDispleja) flWidth = iSirinaDispleja;
            if (flHeight <= 0 || flHeight > iVisinaDispleja) flHeight = iVisinaDispleja;

            Bitmap sliMain = (Bitmap)Image.FromFile(sFileName);
            // The image is cropped to the top-left floating rectangle only when writing to the
            // display. Bitmap.Clone throws if that rectangle exceeds the image, so the picture
            // must be at least flWidth by flHeight.
            if (floating & bWriteToDisplay)
            {
                sliMain = sliMain.Clone(new Rectangle(0, 0, flWidth, flHeight), sliMain.PixelFormat);
            }

            if (bWriteToDisplay)
            {
                if(tipdispleja == TipDispleja.BW)
                {
                    if (floating) bLastFrame = new byte[flHeight * flWidth / 8 / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                    else bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja / 8 / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                }
                else if(tipdispleja == TipDispleja.Grayscale)
                {
                    if(floating) bLastFrame = new byte[flHeight * flWidth / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                    else bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja  / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                }
                else if(tipdispleja == TipDispleja.RGB)
                {
                    if (bMasterSlaveFlag)
                    {
                        // In master-slave mode each panel has its own size entries, numbered down
                        // each column first. Example: with 2 vertical panels, horizontal panel 1
                        // and vertical panel 0 give index 1*2+0 = 2.
                        int iRbrPanela = iHorizontalDisplay * iNumofVerticalDisplays + iVerticalDisplay;
                        bLastFrame = new byte[iNizSirinaDispleja[iRbrPanela] * iNizVisinaDispleja[iRbrPanela] * 3];
                    }
                    else
                    {
                        if (floating) bLastFrame = new byte[flHeight * flWidth * 3 / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                        else bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja * 3 / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                    }
                }
            }
            else
            {
                // When not writing to the display, the buffer covers the full display, even for
                // floating pictures.
                if(tipdispleja == TipDispleja.BW)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja  / 8];
                else if (tipdispleja == TipDispleja.Grayscale)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja ];
                else if (tipdispleja == TipDispleja.RGB)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja * 3 ];
            }   

            if(tipdispleja == TipDispleja.BW)
            {
                byte[] CompressedIM = null;
 
                // The frame encoders read the saved BMP as 3 bytes per pixel after a 54-byte
                // header, so other pixel formats are first redrawn onto a 24bpp bitmap.
                if (sliMain.PixelFormat != PixelFormat.Format24bppRgb)
                {
                    Bitmap Temp = new Bitmap(sliMain.Width, sliMain.Height, PixelFormat.Format24bppRgb);
                    Graphics gr = Graphics.FromImage(Temp);
                    gr.DrawImage(sliMain, new Point(0, 0));
                    gr.Dispose();
                    // The floating size is passed on so the encoder cuts panels out of the
                    // floating area instead of the full display.
                    if(floating) CompressedIM = CompressedFrame(Temp, bLastFrame, bWriteToDisplay, floating, flWidth, flHeight);
                    else CompressedIM = CompressedFrame(Temp, bLastFrame, bWriteToDisplay);
                }
                else
                {
                    if(floating) CompressedIM = CompressedFrame(sliMain, bLastFrame, bWriteToDisplay, floating, flWidth, flHeight);
                    else CompressedIM = CompressedFrame(sliMain, bLastFrame, bWriteToDisplay);
                }                
                sliMain.Dispose();
                return CompressedIM;
            }
            else if(tipdispleja == TipDispleja.Grayscale)
            {
                byte[] CompressedIM = null;
                // A floating picture on the display is read with the floating size as the frame size.
                int iSacuvanaSirina = iSirinaDispleja, iSacuvanaVisina = iVisinaDispleja;
                // CompressedFrameGrayscale has no floating parameters and reads the display size
                // fields. Those fields are therefore swapped for the floating size here and
                // restored in finally, even if encoding throws.
                if (floating & bWriteToDisplay) { iSirinaDispleja = flWidth; iVisinaDispleja = flHeight; }
                try
                {
                if (sliMain.PixelFormat != PixelFormat.Format24bppRgb)
                {
                    Bitmap Temp = new Bitmap(sliMain.Width, sliMain.Height, PixelFormat.Format24bppRgb);
                    Graphics gr = Graphics.FromImage(Temp);
                    gr.DrawImage(sliMain, new Point(0, 0));
                    gr.Dispose();
                    CompressedIM = CompressedFrameGrayscale(Temp, bLastFrame, bWriteToDisplay);
                }
                else
                {
                    CompressedIM = CompressedFrameGrayscale(sliMain, bLastFrame, bWriteToDisplay);
                }
                }
                finally
                {
                    iSirinaDispleja = iSacuvanaSirina;
                    iVisinaDispleja = iSacuvanaVisina;
                }
                sliMain.Dispose();
                return CompressedIM;
            }
            else if(tipdispleja == TipDispleja.RGB)
            {
                byte[] CompressedIM = null;
                if (sliMain.PixelFormat != PixelFormat.Format24bppRgb)
                {
                    Bitmap Temp = new Bitmap(sliMain.Width, sliMain.Height, PixelFormat.Format24bppRgb);
                    Graphics gr = Graphics.FromImage(Temp);
                    gr.DrawImage(sliMain, new Point(0, 0));
                    gr.Dispose();
                    // DDSv2 is forwarded only on this picture path.
                    if (floating) CompressedIM = CompressedFrameRGB(Temp, bLastFrame, bWriteToDisplay, false, bTrsFlag, DDSv2, floating, flWidth, flHeight);
                    else CompressedIM = CompressedFrameRGB(Temp, bLastFrame, bWriteToDisplay, false, bTrsFlag, DDSv2);
                }
                else
                {
                    if (floating) CompressedIM = CompressedFrameRGB(sliMain, bLastFrame, bWriteToDisplay, false, bTrsFlag, DDSv2, floating, flWidth, flHeight);
                    else CompressedIM = CompressedFrameRGB(sliMain, bLastFrame, bWriteToDisplay, false, bTrsFlag, DDSv2);
                }
                sliMain.Dispose();
                return CompressedIM;
            }

            return null;
        }

        /// <summary>
        /// Encodes one BW frame. It packs the frame to one bit per pixel and XORs it with bLast to
        /// get the change since the previous frame. It then saves the packed frame into bLastFrame
        /// for the next call and run-length codes the XOR result. All callers pass bLastFrame as
        /// bLast, so both refer to one buffer. The bitmap is disposed here, so callers must not use
        /// it afterwards.
        /// </summary>
        private byte[] CompressedFrame(System.Drawing.Bitmap Frame, byte[] bLast , bool bWriteToDisplay,  bool floating = false, int flWidth = 0, int flHeight = 0)
        {
            int iStringSize = 0;
            if (bWriteToDisplay)
            {
                // When writing to the display, only one panel's share is packed. Example: 128x32
                // on 2x2 panels gives 128*32/8/4 = 128 bytes.
                if (floating) iStringSize = flHeight * flWidth / 8 / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
                else iStringSize = iVisinaDispleja * iSirinaDispleja / 8 / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
            }
            else
            {
                iStringSize = iVisinaDispleja * iSirinaDispleja / 8 ;
            }

            iUkupno += iStringSize;

            

            byte[] Niz = new byte[iStringSize];
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // A 24-bit BMP has a 54-byte header (14-byte file header plus 40-byte info header)
            // followed by bottom-up rows of BGR triples. The indexing below takes the row stride
            // as width*3, which matches BMP row padding only when width*3 is a multiple of 4.
            Frame.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] byteVector = ms.ToArray();

            //!!UKLANJAMO HEADER
            byte[] bDelFile = new byte[byteVector.Length - 54];
            for (int idx = 0; idx < byteVector.Length - 54; idx++)
            {
                bDelFile[idx] = byteVector[54 + idx];
            }

            int iRow, iColumn, iHeight, iWidth, iNormFactor, idx1, idx2, idx3, idx4, idx5;

            if(bWriteToDisplay)
            {
                // By value, iRow and iColumn are the first and one-past-last rows of the current
                // panel, and iHeight and iWidth its first and one-past-last columns. Example:
                // height 32 on 2 vertical panels with iVerticalDisplay 0 gives rows 16 to 32.
                iRow = iNumofVerticalDisplays - iVerticalDisplay - 1;
                iRow *= (floating ? flHeight: iVisinaDispleja) / iNumofVerticalDisplays;
                iColumn = (iNumofVerticalDisplays - iVerticalDisplay) * ( (floating ? flHeight : iVisinaDispleja) / iNumofVerticalDisplays) ;
                iHeight = iHorizontalDisplay * ((floating ? flWidth: iSirinaDispleja) / iNumofHorizontalDisplays);
                iWidth = (iHorizontalDisplay + 1) * ((floating ? flWidth : iSirinaDispleja) / iNumofHorizontalDisplays);


                for (idx3 = iRow; idx3 < iColumn; idx3++)
                {
                    for (idx4 = iHeight; idx4 < iWidth; idx4++)
                    {
                        // Reads stored row iColumn-1-idx3+iRow. For a 32-row image and vertical
                        // panel 0 that walks stored rows 31 down to 16, which are image rows 0 to
                        // 15 because BMP rows run bottom-up, so panel 0 is the top strip.
                        idx5 = (iColumn - 1 - idx3 + iRow) * (floating ? flWidth: iSirinaDispleja) * 3 + idx4 * 3;
                        // A pixel is lit when any of its blue, green or red bytes is nonzero.
                        if (bDelFile[idx5 + 2] > 0 | bDelFile[idx5 + 1] > 0 | bDelFile[idx5] > 0)
                        {
                            // Bits fill each byte from the most significant end; column 10 sets
                            // 2^(7-2) = 32 in byte 1. Because the bit comes from the absolute
                            // column, the panel's first column must be a multiple of 8.
                            byte by = (byte)Math.Pow(2, 7 - (idx4 % 8));
                            // Each output row holds panelWidth/8 bytes, counted from the panel's
                            // own first column.
                            Niz[(idx3 - iRow) * ((floating ? flWidth : iSirinaDispleja) / iNumofHorizontalDisplays) / 8 + (idx4 - iHeight) / 8] |= by;
                        }
                    }
                }
        }
            else
            {
                iNormFactor = 0;
                // Whole-frame path: iNormFactor and idx4 are 0 and idx5 is the width, so every row
                // is packed top to bottom from stored row height-1-idx2.
                for (idx3 = iVisinaDispleja, idx4 = 0, idx5 = iSirinaDispleja, idx2 = iNormFactor; idx2 < idx3; idx2++)
                {
                    for (idx1 = idx4; idx1 < idx5; idx1++)
                    {
                        int idx = (idx3 - 1 - idx2 + iNormFactor) * iSirinaDispleja * 3 + idx1 * 3;
                        if (bDelFile[idx + 2] > 0 | bDelFile[idx + 1] > 0 | bDelFile[idx] > 0)
                        {
                            byte by = (byte)Math.Pow(2, 7 - (idx1 % 8));
                            Niz[(idx2 - iNormFactor) * (iSirinaDispleja) / 8 + (idx1 - idx4) / 8] |= by;
                        }
                    }
                }
            }

            Frame.Dispose();

            //uporedjuje prethodna dva frejma i vraca razliku
            byte[] bKomprim3 = new byte[iStringSize];

            // A zero XOR byte means eight unchanged pixels; 255 means all eight flipped.
            for (int i = 0; i < bKomprim3.Length; i++)
            {
                bKomprim3[i] = (byte)(Niz[i] ^ bLast[i]);
            }

            //trenutni Niz se kopira u bLastFrame za poredjenje sa narednim frejmom
            Niz.CopyTo(bLastFrame, 0);

            //naredni match pripremamo za kopiranje
            byte[] bKomprim = new byte[iStringSize * 2];
            // iJedinkycBrojac is the write position in bKomprim and iNulaBrojac the current run
            // length. bKomprim is twice iStringSize because a lone 0 or 255 expands to a two-byte
            // pair, the worst case.
            int iNulaBrojac = 0, iJedinkycBrojac = 0;

            // Bytes other than 0 or 255 are copied as they are. A run of 0s becomes (0, count)
            // pairs and a run of 255s becomes (255, count) pairs, with counts up to 255. Because
            // literals are never 0 or 255, pairs stay distinct. Example: [0,0,0,7,255,255] codes
            // to [0,3,7,255,2].
            for (int i = 0; i < iStringSize; i++)
            {
                //prvi ako nije nula ili 255, nego je nesto trece i onda stavljamo to
                if (bKomprim3[i] != 0 & bKomprim3[i] != 255)
                {
                    bKomprim[iJedinkycBrojac] = bKomprim3[i];
                    iJedinkycBrojac++;
                }
                else
                {
                    //proverava za 0
                    if (bKomprim3[i] == 0)
                    {
                        iNulaBrojac = 0;
                        // Consumes the run, then steps back one so the for loop's i++ lands after
                        // it; the 255 test below then sees the last zero and is skipped.
                        do { iNulaBrojac++; i++; } while (i < iStringSize && bKomprim3[i] == 0);
                        i--;
                        // Long runs are split: 300 zeros give (0,255) then (0,45), while exactly
                        // 255 zeros give a single (0,255) and no remainder pair.
                        for (int idx = 0; idx < iNulaBrojac / 255; idx++)
                        {
                            bKomprim[iJedinkycBrojac] = 0;
                            bKomprim[iJedinkycBrojac + 1] = 255;
                            iJedinkycBrojac += 2;
                        }
                        if (iNulaBrojac % 255 != 0)
                        {
                            bKomprim[iJedinkycBrojac] = 0;
                            bKomprim[iJedinkycBrojac + 1] = (byte)(iNulaBrojac % 255);
                            if (i < iStringSize) iJedinkycBrojac += 2;
                        }
                    }
                    //proverava za 255
                    if (bKomprim3[i] == 255)
                    {
                        iNulaBrojac = 0;
                        // Same run handling as for zeros, with 255 as the marker byte.
                        do { iNulaBrojac++; i++; } while (i < iStringSize && bKomprim3[i] == 255);
                        i--;
                        for (int idx = 0; idx < iNulaBrojac / 255; idx++)
                        {
                            bKomprim[iJedinkycBrojac] = 255;
                            bKomprim[iJedinkycBrojac + 1] = 255;
                            iJedinkycBrojac += 2;
                        }
                        if (iNulaBrojac % 255 != 0)
                        {
                            bKomprim[iJedinkycBrojac] = 255;
                            bKomprim[iJedinkycBrojac + 1] = (byte)(iNulaBrojac % 255);
                            if (i < iStringSize) iJedinkycBrojac += 2;
                        }
                    }
                }
            }

            //novi smanjeni niz u nizu vektora - konacni rezultat
            byte[] bostatak3 = null;
            // Only the written prefix is returned, so an unchanged 256-byte frame shrinks to
            // (0,255),(0,1), which is 4 bytes.
            bostatak3 = new byte[iJedinkycBrojac];

            for (int idx = 0; idx < iJedinkycBrojac; idx++)
            {
                bostatak3[idx] = bKomprim[idx];
            }

            return bostatak3;
        }

        /// <summary>
        /// Grayscale counterpart of CompressedFrame, with one byte per pixel instead of one bit. It
        /// uses the same XOR against bLast, the same bLastFrame update and the same run-length
        /// code, and it also disposes the bitmap. It reads iSirinaDispleja and iVisinaDispleja
        /// directly, which is why CompressedImage swaps those fields for floating pictures.
        /// </summary>
        private byte[] CompressedFrameGrayscale(System.Drawing.Bitmap Frame, byte[] bLast, bool bWriteToDisplay )
        {
            int iStringSize = 0;
            if (bWriteToDisplay)
            {
                // Example: 128x32 on 2x2 panels gives 128*32/4 = 1024 bytes for one panel.
                iStringSize = iVisinaDispleja * iSirinaDispleja/ (iNumofVerticalDisplays * iNumofHorizontalDisplays);
            }
            else
            {
                iStringSize = iVisinaDispleja * iSirinaDispleja;
            }

            iUkupno += iStringSize;

            

            byte[] Niz = new byte[iStringSize];
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            Frame.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] byteVector = ms.ToArray();

            //!!UKLANJAMO HEADER
            byte[] bDelFile = new byte[byteVector.Length - 54];
            for (int idx = 0; idx < byteVector.Length - 54; idx++)
            {
                bDelFile[idx] = byteVector[54 + idx];
            }

            if(bWriteToDisplay)
            {
                // Same panel bounds as in CompressedFrame: rows iRow to iColumn and columns
                // iHeight to iWidth of the full display.
                int iRow = (iNumofVerticalDisplays - iVerticalDisplay - 1) * (iVisinaDispleja / iNumofVerticalDisplays);
                int iColumn = (iNumofVerticalDisplays - iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays); ;
                int iHeight = iHorizontalDisplay * (iSirinaDispleja / iNumofHorizontalDisplays);
                int iWidth = (iHorizontalDisplay + 1) * (iSirinaDispleja / iNumofHorizontalDisplays);

                for (int idx3 = iRow; idx3 < iColumn; idx3++)
                {
                    for (int idx4 = iHeight; idx4 < iWidth; idx4++)
                    {
                        int idx5 = (iColumn - 1 - idx3 + iRow) * iSirinaDispleja * 3 + idx4 * 3;
                        // On this display path, the first byte of each stored BGR triple goes
                        // through the bRGBKonverzijaRED lookup table; each output row is
                        // panelWidth bytes.
                        Niz[(idx3 - iRow) * (iSirinaDispleja / iNumofHorizontalDisplays) + idx4 - iHeight] = bRGBKonverzijaRED[bDelFile[idx5]];
                    }
                }
            }
            else
            {
                int iNormFactor = 0;
                for (int idx3 = iVisinaDispleja, idx4 = 0, idx5 = iSirinaDispleja, idx2 = iNormFactor; idx2 < idx3; idx2++)
                {
                    for (int idx1 = idx4 ; idx1 < idx5 ; idx1++)
                    {
                        int idx = (idx3-1-idx2 + iNormFactor) * iSirinaDispleja*3 + idx1 * 3;
			            // The whole-frame path stores that first byte directly, with no lookup
			            // table.
			            Niz[(idx2-iNormFactor) * iSirinaDispleja + idx1 - idx4] = bDelFile[idx];
                    }
                }
            }

            

            Frame.Dispose();

            //uporedjuje prethodna dva frejma i vraca razliku
            byte[] bKomprim3 = new byte[iStringSize];

            for (int i = 0; i < bKomprim3.Length; i++)
            {
                // Here a zero XOR byte is one unchanged pixel, and 255 appears only where old XOR
                // new is 255, for example 0 turning into 255.
                bKomprim3[i] = (byte)(Niz[i] ^ bLast[i]);
            }

            //trenutni Niz se kopira u bLastFrame za poredjenje sa narednim frejmom
            Niz.CopyTo(bLastFrame, 0);

            //naredni match pripremamo za kopiranje
            byte[] bKomprim = new byte[iStringSize * 2];
            int iNulaBrojac = 0, iJedinkycBrojac = 0;

            // Same coding as in CompressedFrame. A 0 or 255 in the XOR always costs a two-byte
            // pair, never a single literal.
            for (int i = 0; i < iStringSize; i++)
            {
                //prvi ako nije nula ili 255, nego je nesto trece i onda stavljamo to
                if (bKomprim3[i] != 0 & bKomprim3[i] != 255)
                {
                    bKomprim[iJedinkycBrojac] = bKomprim3[i];
                    iJedinkycBrojac++;
                }
                else
                {
                    //proverava za 0
                    if (bKomprim3[i] == 0)
                    {
                        iNulaBrojac = 0;
                        do { iNulaBrojac++; i++; } while (i < iStringSize && bKomprim3[i] == 0);
                        i--;
                        for (int idx = 0; idx < iNulaBrojac / 255; idx++)
                        {
                            bKomprim[iJedinkycBrojac] = 0;
                            bKomprim[iJedinkycBrojac + 1] = 255;
                            iJedinkycBrojac += 2;
                        }
                        if (iNulaBrojac % 255 != 0)
                        {
                            bKomprim[iJedinkycBrojac] = 0;
                            bKomprim[iJedinkycBrojac + 1] = (byte)(iNulaBrojac % 255);
                            if (i < iStringSize) iJedinkycBrojac += 2;
                        }
                    }
                    //proverava za 255
                    if (bKomprim3[i] == 255)
                    {
                        iNulaBrojac = 0;
                        do { iNulaBrojac++; i++; } while (i < iStringSize && bKomprim3[i] == 255);
                        i--;
                        for (int idx = 0; idx < iNulaBrojac / 255; idx++)
                        {
                            bKomprim[iJedinkycBrojac] = 255;
                            bKomprim[iJedinkycBrojac + 1] = 255;
                            iJedinkycBrojac += 2;
                        }
                        if (iNulaBrojac % 255 != 0)
                        {
                            bKomprim[iJedinkycBrojac] = 255;
                            bKomprim[iJedinkycBrojac + 1] = (byte)(iNulaBrojac % 255);
                            if (i < iStringSize) iJedinkycBrojac += 2;
                        }
                    }
                }
            }

            //novi smanjeni niz u nizu vektora
            byte[] bostatak3 = new byte[iJedinkycBrojac];

            for (int idx = 0; idx < iJedinkycBrojac; idx++)
            {
                bostatak3[idx] = bKomprim[idx];
            }

            return bostatak3;
        }
    }
}
