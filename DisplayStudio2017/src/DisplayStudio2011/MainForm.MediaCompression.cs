/*
 * Turns the media used by the project into byte arrays for the display: animation, transition and
 * image files listed either in the library panel or on the timeline tabs, plus the raw bytes of
 * the font files. ArrayCompressedMedia walks the controls twice, first to size its arrays, then to
 * gather distinct (name, kind) pairs into sNizMedija and iVrstaMedija and to encode each file with
 * CompressedAnimWipe or CompressedImage, so index k of the returned array, of those fields and of
 * iBrojFrejmovaMedija all describe the same media. Both encoders reset the shared bLastFrame to
 * zeros and pass every frame to the CompressedFrame, CompressedFrameGrayscale or
 * CompressedFrameRGB variant that tipdispleja selects. That variant XORs the frame with
 * bLastFrame, stores the frame there for the next call and run-length codes the difference. When
 * bWriteToDisplay is set, only the one panel chosen by iVerticalDisplay and iHorizontalDisplay is
 * cut from each frame; otherwise the whole frame is used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {

        #region kod za kompresovanje medija

        /// <summary>
        /// Returns one encoded byte array per distinct media, in the order each was first met while
        /// scanning flpLibrary (when bLoadFromLibrary is set) or every timeline tab from first to
        /// last. As side effects it leaves sNizMedija and iVrstaMedija holding the name and kind
        /// code of each entry at the same index and fills iBrojFrejmovaMedija with frame counts.
        /// Lookups done later with RbrMedija therefore give indices that match the returned array.
        /// </summary>
        private byte[][] ArrayCompressedMedia(bool bWriteToDisplay)
            {
                //Prvo odredjujem koliko razlicitih medija ima u svakoj od GameObjekata na vremenskoj liniji
                sNizMedija = new string[10000];
                // The first pass only counts entries, to size the real arrays and the progress
                // bar; these scratch arrays give it room for 10000 names, and more would throw
                // IndexOutOfRangeException.
                iVrstaMedija = new int[10000];
                
                
                // Scratch slots for the encoded media: the second pass can store at most 1000
                // distinct media here. The array is trimmed to the real count before returning.
                byte[][] bResult = new byte[1000][];
                
                // In each pass this one counter is both the number of entries stored so far and
                // the next free slot.
                int iBrojaczaMedije = 0;

                // In library mode every control of flpLibrary must be a LibraryObjekat, or the
                // cast throws; "Tekst" elements are collected only by the timeline branch, not
                // here.
                if (bLoadFromLibrary)
                {
                    // Each control adds at most one entry, since its TipElementa can equal only
                    // one of the tags tested below; "Prelaz" elements with a negative IndeksMedija
                    // are skipped before fajloviPrelazi is indexed.
                    for (int i = 0; i < flpLibrary.Controls.Count; i++)
                    {

                        //Ako se dodaje animacija i ime fajla animacije nije već ubačeno u niz ubacujem ga
                        if (((LibraryObjekat)flpLibrary.Controls[i]).TipElementa == "Animacija" &&
                            !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviAnimacije[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].Name, 3))
                        {
                            sNizMedija[iBrojaczaMedije] = fajloviAnimacije[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].Name;
                            iBrojaczaMedije++;
                        }

                        //Ako se dodaje prelaz i ime fajla animacije nije već ubačeno u niz ubacujem ga
                        if (((LibraryObjekat)flpLibrary.Controls[i]).TipElementa == "Prelaz" &&
                            ((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija >= 0 &&
                            !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviPrelazi[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].Name, 2))
                        {
                            sNizMedija[iBrojaczaMedije] = fajloviPrelazi[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].Name;
                            iBrojaczaMedije++;
                        }

                        //Ako je tip objekta slika i ta slika nije već ubačena u niz ubacujem je
                        if (((LibraryObjekat)flpLibrary.Controls[i]).TipElementa == "Slika" &&
                            !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviSlike[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].Name, 1))
                        {
                            sNizMedija[iBrojaczaMedije] = fajloviSlike[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].Name;
                            iBrojaczaMedije++;
                        }
                    }
                }
                else
                {

                    // Timeline mode scans every tab. The first control of each tab is taken as the
                    // FlowLayoutPanel of that tab's items, and every item in it must be a
                    // DisplejObjekat.
                    for (int iTab = 0; iTab < tabControlTimeline.TabPages.Count; iTab++)
                    {
                        FlowLayoutPanel timelinepanel = (FlowLayoutPanel)tabControlTimeline.TabPages[iTab].Controls[0];

                        for (int i = 0; i < timelinepanel.Controls.Count; i++)
                        {

                            DisplejObjekat DObj = (DisplejObjekat)timelinepanel.Controls[i];

                            //Ako se dodaje animacija i ime fajla animacije nije već ubačeno u niz ubacujem ga
                            if (DObj.TipElementa == "Animacija" &&
                                !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviAnimacije[DObj.IndeksMedija].Name, 3))
                            {
                                sNizMedija[iBrojaczaMedije] = fajloviAnimacije[DObj.IndeksMedija].Name;
                                iBrojaczaMedije++;
                            }

                            //Ako se dodaje prelaz i ime fajla animacije nije već ubačeno u niz ubacujem ga
                            if (DObj.TipElementa == "Prelaz" &&
                                DObj.IndeksMedija >= 0 &&
                                !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviPrelazi[DObj.IndeksMedija].Name, 2))
                            {
                                sNizMedija[iBrojaczaMedije] = fajloviPrelazi[DObj.IndeksMedija].Name;
                                iBrojaczaMedije++;
                            }

                            //Ako je tip objekta slika i ta slika nije već ubačena u niz ubacujem je
                            if (DObj.TipElementa == "Slika" &&
                                !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviSlike[DObj.IndeksMedija].Name, 1))
                            {
                                sNizMedija[iBrojaczaMedije] = fajloviSlike[DObj.IndeksMedija].Name;
                                iBrojaczaMedije++;
                            }

                            //Ako je tip objekta tekst i njegova slika nije već ubačena u niz ubacujem je
                            if (DObj.TipElementa == "Tekst" &&
                                DObj.IndeksMedija >= 0 &&
                                !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviSlike[DObj.IndeksMedija].Name, 1))
                            {
                                sNizMedija[iBrojaczaMedije] = fajloviSlike[DObj.IndeksMedija].Name;
                                iBrojaczaMedije++;
                            }
                        }
                    }
                }

                // The first-pass count becomes the progress bar maximum, and the bar restarts at
                // zero before the encoding pass below advances it.
                PromeniProgresbarMaximum(loaddisplayform.pbProgress, iBrojaczaMedije);
                PromeniProgresbar(loaddisplayform.pbProgress, 0);

                //Na kraju kreiram novi niz medija u kome nema duplikata
                sNizMedija = new string[iBrojaczaMedije];
                // New arrays are sized to the first-pass count, which bounds what the second pass
                // stores: both passes walk the same controls, and the second can only skip more of
                // them as duplicates. Unfilled slots stay null, so MedijDuplikat stops its scan at
                // the first one.
                iVrstaMedija = new int[iBrojaczaMedije];
                // Reset so that the second pass refills the arrays from slot zero.
                iBrojaczaMedije = 0;


                // Second pass: for each new (name, kind) pair it records the name and kind,
                // encodes the file and stores its frame count, all under the same index.
                if (bLoadFromLibrary)
                {
                    for (int i = 0; i < flpLibrary.Controls.Count; i++)
                    {

                        //Ako se dodaje animacija i ime fajla animacije nije već ubačeno u niz ubacujem ga
                        if (((LibraryObjekat)flpLibrary.Controls[i]).TipElementa == "Animacija" &&
                            !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviAnimacije[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].Name, 3))
                        {
                            sNizMedija[iBrojaczaMedije] = fajloviAnimacije[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].Name;
                            // The kind codes are 3 for "Animacija", 2 for "Prelaz" and 1 for
                            // images. MedijDuplikat and RbrMedija match on the name and the code
                            // together.
                            iVrstaMedija[iBrojaczaMedije] = 3;
                            // CompressedAnimWipe also leaves the frame count in
                            // iBrojFrejmovaTrenutnogMedija, so that field must be read right after
                            // this call, before the next media overwrites it.
                            bResult[iBrojaczaMedije] = CompressedAnimWipe(fajloviAnimacije[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].FullName, bWriteToDisplay);
                            iBrojFrejmovaMedija[iBrojaczaMedije] = iBrojFrejmovaTrenutnogMedija;
                            iBrojaczaMedije++;
                        }

                        //Ako se dodaje prelaz i ime fajla animacije nije već ubačeno u niz ubacujem ga
                        if (((LibraryObjekat)flpLibrary.Controls[i]).TipElementa == "Prelaz" &&
                            ((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija >= 0 &&
                            !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviPrelazi[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].Name, 2))
                        {
                            sNizMedija[iBrojaczaMedije] = fajloviPrelazi[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].Name;
                            iVrstaMedija[iBrojaczaMedije] = 2;
                            bResult[iBrojaczaMedije] = CompressedAnimWipe(fajloviPrelazi[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].FullName, bWriteToDisplay);
                            iBrojFrejmovaMedija[iBrojaczaMedije] = iBrojFrejmovaTrenutnogMedija;
                            iBrojaczaMedije++;
                        }

                        //Ako je tip objekta slika i ta slika nije već ubačena u niz ubacujem je
                        if (((LibraryObjekat)flpLibrary.Controls[i]).TipElementa == "Slika" &&
                            !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviSlike[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].Name, 1))
                        {
                            sNizMedija[iBrojaczaMedije] = fajloviSlike[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].Name;
                            iVrstaMedija[iBrojaczaMedije] = 1;
                            bResult[iBrojaczaMedije] = CompressedImage(fajloviSlike[((LibraryObjekat)flpLibrary.Controls[i]).IndeksMedija].FullName, bWriteToDisplay);
                            // A still image always counts as one frame.
                            iBrojFrejmovaMedija[iBrojaczaMedije] = 1;
                            iBrojaczaMedije++;
                        }

                        // The bar steps once per scanned control, including controls that added
                        // nothing or were duplicates. It stops at its maximum because there can be
                        // more controls than counted entries.
                        int iPbValue = ProgresbarVrednost(loaddisplayform.pbProgress);
                        int iPbMax = ProgresbarMaximum(loaddisplayform.pbProgress);

                        if (iPbValue < iPbMax)
                        {
                            iPbValue++;
                            PromeniProgresbar(loaddisplayform.pbProgress, iPbValue);
                        }
                    }
                }
                else
                {

                    // Same walk as the first timeline pass, now encoding each new entry.
                    for (int iTab = 0; iTab < tabControlTimeline.TabPages.Count; iTab++)
                    {
                        FlowLayoutPanel timelinepanel = (FlowLayoutPanel)tabControlTimeline.TabPages[iTab].Controls[0];

                        for (int i = 0; i < timelinepanel.Controls.Count; i++)
                        {

                            DisplejObjekat DObj = (DisplejObjekat)timelinepanel.Controls[i];

                            //Ako se dodaje animacija i ime fajla animacije nije već ubačeno u niz ubacujem ga
                            if (DObj.TipElementa == "Animacija" &&
                                !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviAnimacije[DObj.IndeksMedija].Name, 3))
                            {
                                sNizMedija[iBrojaczaMedije] = fajloviAnimacije[DObj.IndeksMedija].Name;
                                iVrstaMedija[iBrojaczaMedije] = 3;
                                // bWriteToDisplay is passed down unchanged and decides whether
                                // whole frames or only one panel's share are encoded.
                                bResult[iBrojaczaMedije] = CompressedAnimWipe(fajloviAnimacije[DObj.IndeksMedija].FullName, bWriteToDisplay);
                                iBrojFrejmovaMedija[iBrojaczaMedije] = iBrojFrejmovaTrenutnogMedija;
                                iBrojaczaMedije++;
                            }

                            //Ako se dodaje prelaz i ime fajla animacije nije već ubačeno u niz ubacujem ga
                            if (DObj.TipElementa == "Prelaz" &&
                                DObj.IndeksMedija >= 0 &&
                                !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviPrelazi[DObj.IndeksMedija].Name, 2))
                            {
                                sNizMedija[iBrojaczaMedije] = fajloviPrelazi[DObj.IndeksMedija].Name;
                                iVrstaMedija[iBrojaczaMedije] = 2;
                                bResult[iBrojaczaMedije] = CompressedAnimWipe(fajloviPrelazi[DObj.IndeksMedija].FullName, bWriteToDisplay);
                                iBrojFrejmovaMedija[iBrojaczaMedije] = iBrojFrejmovaTrenutnogMedija;
                                iBrojaczaMedije++;
                            }

                            //Ako je tip objekta slika i ta slika nije već ubačena u niz ubacujem je
                            if (DObj.TipElementa == "Slika" &&
                                !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviSlike[DObj.IndeksMedija].Name, 1))
                            {
                                sNizMedija[iBrojaczaMedije] = fajloviSlike[DObj.IndeksMedija].Name;
                                iVrstaMedija[iBrojaczaMedije] = 1;
                                bResult[iBrojaczaMedije] = CompressedImage(fajloviSlike[DObj.IndeksMedija].FullName, bWriteToDisplay);
                                iBrojFrejmovaMedija[iBrojaczaMedije] = 1;
                                iBrojaczaMedije++;
                            }

                            //Ako je tip objekta tekst i njegova slika nije već ubačena u niz ubacujem je
                            if (DObj.TipElementa == "Tekst" &&
                                DObj.IndeksMedija >= 0 &&
                                !MedijDuplikat(sNizMedija, iVrstaMedija, fajloviSlike[DObj.IndeksMedija].Name, 1))
                            {
                                // A "Tekst" element is stored under kind 1, the same as "Slika",
                                // so a text item and an image that point to the same fajloviSlike
                                // file share one entry. Unlike "Slika", a text item is first
                                // checked for a non-negative IndeksMedija.
                                sNizMedija[iBrojaczaMedije] = fajloviSlike[DObj.IndeksMedija].Name;
                                iVrstaMedija[iBrojaczaMedije] = 1;
                                bResult[iBrojaczaMedije] = CompressedImage(fajloviSlike[DObj.IndeksMedija].FullName, bWriteToDisplay);
                                iBrojFrejmovaMedija[iBrojaczaMedije] = 1;
                                iBrojaczaMedije++;
                            }

                            // Same capped step as in the library branch, once per timeline
                            // control.
                            int iPbValue = ProgresbarVrednost(loaddisplayform.pbProgress);
                            int iPbMax = ProgresbarMaximum(loaddisplayform.pbProgress);

                            if (iPbValue < iPbMax)
                            {
                                iPbValue++;
                                PromeniProgresbar(loaddisplayform.pbProgress, iPbValue);
                            }
                        }
                    }
                }
                
                // Copies the filled slots into an array exactly iBrojaczaMedije long; with no
                // media the method returns an empty array, not null.
                byte[][] VratiPakovaneMedije = new byte[iBrojaczaMedije][];
                for (int i = 0; i < iBrojaczaMedije; i++)
                {
                    VratiPakovaneMedije[i] = bResult[i];
                }

                bResult = null;

                return VratiPakovaneMedije;
            }

        /// <summary>
        /// Reads every font file listed in flpFonts into memory in control order and returns the
        /// raw bytes, one array per font. The path is sPutanjaFontovi joined to DObj.FontFile by
        /// plain string concatenation, so sPutanjaFontovi must already end with a separator. A
        /// missing or unreadable file makes the FileStream constructor throw, which stops the whole
        /// call. With no font controls the method returns an empty array.
        /// </summary>
        private byte[][] PripremiFontove()
        {
            byte[][] Result = null;
            int iBrojFontova = flpFonts.Controls.Count;
            byte[][] TemporaryResult = new byte[iBrojFontova][];

            for (int i = 0; i < flpFonts.Controls.Count; i ++ )
            {
                // Every control in flpFonts must be a DisplejObjekat, or the cast throws.
                DisplejObjekat DObj = (DisplejObjekat)flpFonts.Controls[i];
                
                
                string sFullPath = sPutanjaFontovi + DObj.FontFile;


                FileStream fs = new FileStream(sFullPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                // The file length is cast to int, which limits each font to int.MaxValue bytes.
                long numBytes = new FileInfo(sFullPath).Length;
                TemporaryResult[i] = new byte[(int)numBytes];
                // ReadBytes returns fewer bytes than requested only if the stream ends first, so
                // the stored array holds exactly the bytes that were read.
                TemporaryResult[i] = br.ReadBytes((int)numBytes);
                br.Close();
                fs.Dispose();
            }

            
            // The second array keeps the same length and per-font order as the first.
            Result = new byte[iBrojFontova][];
            for (int i = 0; i < iBrojFontova; i++)
            {
                Result[i] = TemporaryResult[i];
            }

            return Result;
        }

        //Metoda kojom proveravam da li se medij kad dođem do njegovog koda vec pojavio ranije i da li je iste vrste
        //Ako jeste ne uključujem ga u aktivirajucu naredbu na displeju jer se u displej ubacuje samo jedan put
        private bool MedijDuplikat(string[] sMediji, int[] iVrstaMedija, string sMedij, int iVrstaMedij)
        {
            // Linear scan that relies on entries being filled from index zero with no gaps. A
            // match needs both the same name and the same kind code, so an animation and a
            // transition with equal file names are kept as two separate entries.
            bool bVratiMedij = false;
            for (int i = 0; i < sMediji.Length; i++)
            {
                // Slots after the last stored entry are null; stopping at the first null skips the
                // unfilled tail.
                if (sMediji[i] == null) break;

                // string == compares ordinally and case-sensitively, so names that differ only in
                // letter case count as different media.
                if (sMediji[i] == sMedij & iVrstaMedija[i] == iVrstaMedij)
                {
                    bVratiMedij = true;
                    break;
                }
            }

            return bVratiMedij;
        }


        //Metoda kojom vracam redni broj medija iz nizaSvihMedija u zavisnost od prosledjenog medija (animacija, prelaz, slika)
        private int RbrMedija(string[] sMediji, int[] iVrstaMedija, string sMedij, int iVrstaMedij)
        {
            // Returns the index of the first entry whose name and kind both match, or 0 when none
            // does, which looks the same as a match in slot 0. Unlike MedijDuplikat, it does not
            // stop at null slots and scans the whole array.
            int iBrojacMedija = 0;
            for (int i = 0; i < sMediji.Length; i++)
            {
                if (sMediji[i] == sMedij & iVrstaMedija[i] == iVrstaMedij)
                {
                    iBrojacMedija = i;
                    break;
                }
            }

            return iBrojacMedija;
        }

        /// <summary>
        /// Encodes every frame of an animation or transition file into one byte stream. Frames come
        /// from the IzdvajanjeFrejmova object returned by UcitajAnimacijaPrelaz, and each frame
        /// after the first is coded as its difference from the frame before. Each frame's bytes are
        /// appended directly after the previous frame's. Returns null if tipdispleja is none of the
        /// three handled types.
        /// </summary>
        private byte[] CompressedAnimWipe(string sFileName, bool bWriteToDisplay)
        {
            //Definisanje velicine niza bLastFrame
            if (bWriteToDisplay)
            {
                // bLastFrame is recreated zero-filled for every media, so the first frame is XORed
                // with zeros and coded as-is, and no difference carries over from the previous
                // media. Sizes are one bit per pixel for OnOff, one byte per pixel for Grayscale
                // and three for RGB. With bWriteToDisplay it is one panel's share: a 32x128 OnOff
                // sign split into 1x2 panels gives 32*128/8/2 = 256 bytes.
                if (tipdispleja == MainForm.TipDispleja.OnOff)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja / 8 / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                else if (tipdispleja == MainForm.TipDispleja.Grayscale)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                else if (tipdispleja == MainForm.TipDispleja.RGB)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja * 3 / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
            }
            else
            {
                // Whole-frame sizes for the same three display types; for example, a 32x128
                // Grayscale sign gives 4096 bytes.
                if (tipdispleja == MainForm.TipDispleja.OnOff)
                bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja / 8];
                else if (tipdispleja == MainForm.TipDispleja.Grayscale)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja];
                else if (tipdispleja == MainForm.TipDispleja.RGB)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja * 3];
            }

            //Ucitavanje animacije i vracanje broja frejmova 
            IzdvajanjeFrejmova ifAnimacija = UcitajAnimacijaPrelaz(sFileName);
                
            //Broj frejmova
            int iBrojFrejmova = ifAnimacija.iBrojFrejmova;
            // Published for ArrayCompressedMedia, which copies it into iBrojFrejmovaMedija right
            // after this method returns.
            iBrojFrejmovaTrenutnogMedija = iBrojFrejmova;

            if (tipdispleja == MainForm.TipDispleja.OnOff)
            {
                // The capacity is twice the full frame's packed size for each frame (w*h/8*2,
                // written as w*h/4). This matches the worst case of CompressedFrame's run-length
                // output, where every byte is a lone 0 or 255 and becomes a two-byte pair.
                byte[] TemporaryResult = new byte[iSirinaDispleja * iVisinaDispleja / 4 * iBrojFrejmova];
                int iBrojacTemporaryResult = 0;
                // iUkupno restarts at zero for each media, and the CompressedFrame variants add
                // the uncompressed frame size to it once per frame.
                iUkupno = 0;


                // Frames must be encoded in order, because each CompressedFrame call leaves the
                // current frame in bLastFrame as the reference for the next one.
                for (int i = 0; i < iBrojFrejmova; ++i)
                {
                    //Izdvajanje frejma
                    Bitmap bm = ifAnimacija.IzdvojFrejm(i, iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);

                    //Kompresija frejma
                    byte[] cf = CompressedFrame(bm, bLastFrame, bWriteToDisplay);
                    // Frames are appended back to back, with no size or separator between them.
                    cf.CopyTo(TemporaryResult, iBrojacTemporaryResult);
                    iBrojacTemporaryResult += cf.Length;
                }

                // Trimmed to the bytes actually written.
                byte[] Result = new byte[iBrojacTemporaryResult];
                for (int i = 0; i < iBrojacTemporaryResult; i++)
                {
                    Result[i] = TemporaryResult[i];
                }
                return Result;
            }
            else if (tipdispleja == MainForm.TipDispleja.Grayscale)
            {
                // Twice the uncompressed grayscale frame (one byte per pixel) for each frame,
                // which again covers the run-length worst case.
                byte[] TemporaryResult = new byte[iSirinaDispleja * iVisinaDispleja * 2 * iBrojFrejmova];
                int iBrojacTemporaryResult = 0;
                iUkupno = 0;

                for (int i = 0; i < iBrojFrejmova; ++i)
                {
                    //Izdvajanje frejma
                    Bitmap bm = ifAnimacija.IzdvojFrejmGrayscale(i, iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);
                    //Kompresija frejma
                    byte[] cf = CompressedFrameGrayscale(bm, bLastFrame, bWriteToDisplay);
                    cf.CopyTo(TemporaryResult, iBrojacTemporaryResult);
                    iBrojacTemporaryResult += cf.Length;
                }

                byte[] Result = new byte[iBrojacTemporaryResult];
                for (int i = 0; i < iBrojacTemporaryResult; i++)
                {
                    Result[i] = TemporaryResult[i];
                }
                return Result;
            }




            else if (tipdispleja == MainForm.TipDispleja.RGB)
            {
                // Six bytes per pixel per frame: three color bytes, doubled for the run-length
                // worst case.
                byte[] TemporaryResult = new byte[iSirinaDispleja * iVisinaDispleja * 6 * iBrojFrejmova];
                int iBrojacTemporaryResult = 0;
                iUkupno = 0;

                // bAnimWipe is true here, so in whole-frame mode CompressedFrameRGB keeps the
                // bitmap's stored byte order for animation frames.
                for (int i = 0; i < iBrojFrejmova; ++i)
                {
                    //Izdvajanje frejma
                    Bitmap bm = ifAnimacija.IzdvojFrejmRGB(i, iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);
                    //Kompresija frejma
                    byte[] cf = CompressedFrameRGB(bm, bLastFrame, bWriteToDisplay, true);
                    cf.CopyTo(TemporaryResult, iBrojacTemporaryResult);
                    iBrojacTemporaryResult += cf.Length;
                }

                byte[] Result = new byte[iBrojacTemporaryResult];
                for (int i = 0; i < iBrojacTemporaryResult; i++)
                {
                    Result[i] = TemporaryResult[i];
                }
                return Result;
            }
            // Reached only when tipdispleja matches none of the three types; the caller then
            // stores null for this media.
            return null;
        }
        
        /// <summary>
        /// Encodes a single still image file the same way as one animation frame. bLastFrame is
        /// reset to zeros, so the output is the run-length coding of the packed image itself rather
        /// than a difference from another frame. The bitmap loaded from the file is disposed before
        /// returning in each handled branch.
        /// </summary>
        private byte[] CompressedImage(string sFileName, bool bWriteToDisplay)
        {
            // Bitmap.FromFile throws if the file is missing or is not in a format that GDI+ can
            // read.
            Bitmap bsImage = (Bitmap)Bitmap.FromFile(sFileName);

            //Definisanje velicine niza bLastFrame
            if (bWriteToDisplay)
            {
                if (tipdispleja == MainForm.TipDispleja.OnOff)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja / 8 / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                else if (tipdispleja == MainForm.TipDispleja.Grayscale)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                else if (tipdispleja == MainForm.TipDispleja.RGB)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja * 3 / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
            }
            else
            {
                if (tipdispleja == MainForm.TipDispleja.OnOff)
                bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja / 8];
                else if (tipdispleja == MainForm.TipDispleja.Grayscale)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja];
                else if (tipdispleja == MainForm.TipDispleja.RGB)
                    bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja * 3];
            }

            
            // Each branch first makes sure the pixels are 24 bits each, because the frame encoders
            // read the saved BMP as three bytes per pixel after a 54-byte header.
            if (tipdispleja == MainForm.TipDispleja.OnOff)
            {
                byte[] bVratiNiz = null;

                if (bsImage.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                {
                    // Other pixel formats, such as indexed or 32-bit with alpha, are redrawn at
                    // the top-left corner of a new 24bpp bitmap of the same size, and the encoder
                    // disposes that copy. DrawImage with a Point uses the image's resolution, so a
                    // source whose DPI differs from the new bitmap's is scaled.
                    Bitmap bm = new Bitmap(bsImage.Width, bsImage.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    Graphics g = Graphics.FromImage(bm);
                    g.DrawImage(bsImage, new Point(0, 0));
                    g.Dispose();
                    //Kompresija slike
                    bVratiNiz = CompressedFrame(bm, bLastFrame, bWriteToDisplay);
                }
                else
                {
                    //Kompresija slike
                    bVratiNiz = CompressedFrame(bsImage, bLastFrame, bWriteToDisplay);
                }
                // Releases the file handle that Bitmap.FromFile keeps open for as long as the
                // image lives.
                bsImage.Dispose();
                return bVratiNiz;
            }
            else if (tipdispleja == MainForm.TipDispleja.Grayscale)
            {
                byte[] bVratiNiz = null;
                if (bsImage.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                {
                    Bitmap bm = new Bitmap(bsImage.Width, bsImage.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    Graphics g = Graphics.FromImage(bm);
                    g.DrawImage(bsImage, new Point(0, 0));
                    g.Dispose();
                    //Kompresija slike
                    bVratiNiz = CompressedFrameGrayscale(bm, bLastFrame, bWriteToDisplay);
                }
                else
                    bVratiNiz = CompressedFrameGrayscale(bsImage, bLastFrame, bWriteToDisplay);
                
                bsImage.Dispose();
                return bVratiNiz;
            }
            else if (tipdispleja == MainForm.TipDispleja.RGB)
            {
                // Still images go through CompressedFrameRGB with bAnimWipe false, so in
                // whole-frame mode the first and third bytes of each pixel are swapped, unlike
                // animation frames.
                byte[] bVratiNiz = null;
                if (bsImage.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                {
                    Bitmap bm = new Bitmap(bsImage.Width, bsImage.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    Graphics g = Graphics.FromImage(bm);
                    g.DrawImage(bsImage, new Point(0, 0));
                    g.Dispose();
                    //Kompresija slike
                    bVratiNiz = CompressedFrameRGB(bm, bLastFrame, bWriteToDisplay, false);
                }
                else
                    bVratiNiz = CompressedFrameRGB(bsImage, bLastFrame, bWriteToDisplay, false);

                bsImage.Dispose();
                return bVratiNiz;
            }
            return null;
        }

        /// <summary>
        /// Packs a 24bpp frame into one bit per pixel, XORs the packed bytes with bLast, saves the
        /// packed frame into bLastFrame and run-length codes the XOR result. In the coded stream a
        /// 0 or 255 byte is always followed by a count from 1 to 255 giving how many such bytes the
        /// run holds; every other byte is a literal. The method disposes Frame.
        /// </summary>
        private byte[] CompressedFrame(Bitmap Frame, byte[] bLast, bool bWriteToDisplay)
        {
            int iDuzinaNizaFrejma = 0;
            if (bWriteToDisplay)
            {
                // One panel's share when writing to the display: 32x128 with 2x2 panels gives
                // 4096/8/4 = 128 bytes. This relies on the sizes dividing evenly.
                iDuzinaNizaFrejma = (iVisinaDispleja * iSirinaDispleja) / 8 / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
            }
            else
            {
                iDuzinaNizaFrejma = (iVisinaDispleja * iSirinaDispleja) / 8;
            }

            // Adds the uncompressed size of this frame to the running total in iUkupno.
            iUkupno += iDuzinaNizaFrejma;
            //Kreiranje niza u koji upakovanje pikseli slike sa vrednostima (0,255) u bitove (0,1)
            byte[] bNizZaKompresiju = new byte[iDuzinaNizaFrejma];
            
            // Konvertovanje Bitmapu u niz bajtova za analizu
            MemoryStream ms = new MemoryStream();
            // For a 24bpp image, saving as BMP gives bottom-up rows of blue, green and red bytes
            // after a 54-byte header (a 14-byte file header plus a 40-byte info header).
            Frame.Save(ms, ImageFormat.Bmp);

            //Čuvanje konvertovanog bitmapa u niz bajtova
            byte[] arr = ms.ToArray();                  

            //Izbacivanje informacija za BMP nagla (prvih 54 bajta) i pisanje u nizVrednosti[]
            byte[] nizVrednosti = new byte[arr.Length - 54];
            // The index math below treats each stored row as exactly iSirinaDispleja*3 bytes. BMP
            // rows are padded to a multiple of 4 bytes, so this holds when the frame is
            // iSirinaDispleja pixels wide and that width is a multiple of 4. The frame must also
            // be at least iVisinaDispleja rows tall.
            for (int i = 0; i < arr.Length - 54; ++i)
            {
                nizVrednosti[i] = arr[54 + i];
            }

            if (bWriteToDisplay)
            {
                //Pisanje bitova u bNizZaKompresiju[]
                int iPocetakDispleja = (iNumofVerticalDisplays - iVerticalDisplay - 1) * (iVisinaDispleja / iNumofVerticalDisplays);
                // Panel rows, with band iVerticalDisplay counted from the top. On a 32-row sign
                // with 2 vertical panels, panel 0 gets bounds 16 and 32 and panel 1 gets 0 and 16.
                // These are rows of the bottom-up BMP, so stored rows 16..31 of panel 0 are image
                // rows 0..15.
                int iKrajDispleja = (iNumofVerticalDisplays - iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays);
                // Panel columns run left to right: with 128 columns and 2 horizontal panels, panel
                // 1 covers columns 64 to 127.
                int iPocetakColumnDispleja = iHorizontalDisplay * (iSirinaDispleja / iNumofHorizontalDisplays);
                int iKrajColumnDispleja = (iHorizontalDisplay + 1) * (iSirinaDispleja / iNumofHorizontalDisplays);

                for (int i = iPocetakDispleja; i < iKrajDispleja; i++)
                {
                    for (int j = iPocetakColumnDispleja; j < iKrajColumnDispleja; j++)
                    {
                        // The stored row iKrajDispleja-1-i+iPocetakDispleja walks the band
                        // backwards, so output row 0 is the band's top image row. For panel 0
                        // above, i = 16 reads stored row 32-1-16+16 = 31, which is image row 0.
                        int indeksBlutak = ((iKrajDispleja - 1 - i + iPocetakDispleja) * iSirinaDispleja * 3) + (j * 3);

                        // A pixel is lit when any of its color bytes is non-zero; only pure black
                        // stays off.
                        if (nizVrednosti[indeksBlutak + 2] > 0 | 
                            nizVrednosti[indeksBlutak + 1] > 0 | 
                            nizVrednosti[indeksBlutak] > 0)
                        {
                            // Bits are filled most significant first, based on the absolute column
                            // j: j = 10 gives 2^(7-2) = 32. This packing assumes each panel starts
                            // at a column that is a multiple of 8.
                            byte faktor = (byte)Math.Pow(2, 7 - (j % 8));
                            // Byte offset: the row's first byte (row times panel width / 8) plus
                            // the column's byte. Row 3, panel column 10 of a 64-wide panel gives
                            // 3*64/8 + 10/8 = 25.
                            bNizZaKompresiju[(i - iPocetakDispleja) * (iSirinaDispleja / iNumofHorizontalDisplays) / 8
                                + (j - iPocetakColumnDispleja) / 8] |= faktor;

                        }
                    }
                }
            }
            else
            {
                //Pisanje bitova u bNizZaKompresiju[]
                int iPocetakDispleja = 0;
                // Whole-frame mode uses the full height and width, so the same formulas reduce to
                // stored row iVisinaDispleja-1-i and output byte i*iSirinaDispleja/8 + j/8.
                int iKrajDispleja = iVisinaDispleja;
                int iPocetakColumnDispleja = 0;
                int iKrajColumnDispleja = iSirinaDispleja;

                for (int i = iPocetakDispleja; i < iKrajDispleja; i++)
                {
                    for (int j = iPocetakColumnDispleja; j < iKrajColumnDispleja; j++)
                    {
                        int indeksBlutak = ((iKrajDispleja - 1 - i + iPocetakDispleja) * iSirinaDispleja * 3) + (j * 3);

                        if ( nizVrednosti[indeksBlutak + 2] > 0 |
                            nizVrednosti[indeksBlutak + 1] > 0 |
                            nizVrednosti[indeksBlutak] > 0)
                        {
                            byte faktor = (byte)Math.Pow(2, 7 - (j % 8));
                            bNizZaKompresiju[(i - iPocetakDispleja) * iSirinaDispleja / 8
                                + (j - iPocetakColumnDispleja) / 8] |= faktor;

                        }
                    }
                }
            }
            // Frame is disposed here, so callers must not use the bitmap after this call.
            Frame.Dispose();

            // The difference must be taken before the frame is copied into bLastFrame. In every
            // call shown, bLast is that same array, so copying first would XOR the frame with
            // itself and give all zeros.
            byte[] TemporaryResult = new byte[iDuzinaNizaFrejma];
            for (int i = 0; i < TemporaryResult.Length; i++)
            {
                // XOR with the previous packed frame leaves 0 wherever nothing changed, so static
                // areas become long runs of 0 for the run-length step.
                TemporaryResult[i] = (byte)(bNizZaKompresiju[i] ^ bLast[i]);
            }

            //Čuvanje trenutnog frejma u bLastFrame za iteraciju ispod...
            bNizZaKompresiju.CopyTo(bLastFrame, 0);

            //Kompresija prethodnog rezultata u niz bajtova:
            byte[] bNizKompresovanogFrejma = new byte[iDuzinaNizaFrejma * 2];
            // Length of the current run of 0 or 255 bytes. The output buffer above is twice the
            // frame size because a lone 0 or 255 byte costs two output bytes.
            int iBrojacIdenticnoNeidenticnog = 0;
           
            // Write position in the output buffer; its final value is the coded length.
            int iBrojacNizKompresovanogFrejma = 0;

            for (int i = 0; i < iDuzinaNizaFrejma; ++i)
            {
                // Bytes other than 0 and 255 are copied as literals, one output byte each.
                if ((TemporaryResult[i] != 0) & (TemporaryResult[i] != 255))
                {
                    //Kad nastavlja niz koji nije ni samo '0' ni samo '255'
                    bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = TemporaryResult[i];
                    iBrojacNizKompresovanogFrejma++;
                }
                //Izbrojavanje koliko ponavljanja vrednosti 0 (black) ili 255 (white) ima u nizu pre NE ponavljanja jednog 
                //od te dve vrednosti
                else
                {
                    // A run of 0 bytes (an unchanged area) is counted to its end. For example, 600
                    // zeros give 600/255 = 2 full pairs (0,255),(0,255) and a remainder pair
                    // (0,90): six bytes for 600.
                    if (TemporaryResult[i] == 0)
                    {
                        iBrojacIdenticnoNeidenticnog = 0;     
                        while (i < iDuzinaNizaFrejma && TemporaryResult[i] == 0)
                        {
                            iBrojacIdenticnoNeidenticnog++;
                            i++;
                        }
                        // The while loop stops one byte past the run; stepping back lets the for
                        // loop's ++i land on the first byte after the run.
                        i--;
                        
                        // Full pairs carry a count of 255, so a run of exactly 255 gives one pair
                        // and no remainder.
                        for (int j = 0; j < iBrojacIdenticnoNeidenticnog / 255; ++j)
                        {
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = 0;
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma + 1] = 255;
                            iBrojacNizKompresovanogFrejma += 2;
                        }
                        if (iBrojacIdenticnoNeidenticnog % 255 != 0)
                        {
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = 0;
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma + 1] = (byte)(iBrojacIdenticnoNeidenticnog % 255);
                            if (i < iDuzinaNizaFrejma)
                            { iBrojacNizKompresovanogFrejma += 2; }
                        }

                    }

                    // When a 0 run was just coded, i sits on its last byte, which is 0, so this
                    // test only fires when the byte at i was 255 from the start. Runs of 255
                    // (every bit flipped) use marker 255 the same way: three bytes of 255 become
                    // (255,3).
                    if (TemporaryResult[i] == 255)
                    {
                        iBrojacIdenticnoNeidenticnog = 0;
                        while (i < iDuzinaNizaFrejma && TemporaryResult[i] == 255)
                        {
                            iBrojacIdenticnoNeidenticnog++;
                            i++;
                        }
                        i--;

                        for (int j = 0; j < iBrojacIdenticnoNeidenticnog / 255; ++j)
                        {
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = 255;
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma + 1] = 255;
                            iBrojacNizKompresovanogFrejma += 2;
                        }
                        if (iBrojacIdenticnoNeidenticnog % 255 != 0)
                        {
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = 255;
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma + 1] = (byte)(iBrojacIdenticnoNeidenticnog % 255);
                            if (i < iDuzinaNizaFrejma)
                            { iBrojacNizKompresovanogFrejma += 2; }
                        }
                        
                    }
                }
            }
            // Trimmed copy of the coded bytes. A fully unchanged 256-byte frame comes out as
            // (0,255),(0,1), four bytes.
            byte[] Result = new byte[iBrojacNizKompresovanogFrejma];
            for (int i = 0; i < iBrojacNizKompresovanogFrejma; i++)
            {
                Result[i] = bNizKompresovanogFrejma[i];
            }

            return Result;
        }

        /// <summary>
        /// Same pipeline as CompressedFrame, but with one byte per pixel. The first (blue) byte of
        /// each pixel becomes its value; the values are XORed with bLast, saved into bLastFrame and
        /// run-length coded with the same 0/255 marker scheme. The method disposes Frame.
        /// </summary>
        private byte[] CompressedFrameGrayscale(Bitmap Frame, byte[] bLast, bool bWriteToDisplay)
        {
            int iDuzinaNizaFrejma = 0;
            if (bWriteToDisplay)
            {
                // One byte per pixel, reduced to a panel's share when writing to the display.
                iDuzinaNizaFrejma = iVisinaDispleja * iSirinaDispleja / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
            }
            else
            {
                iDuzinaNizaFrejma = iVisinaDispleja * iSirinaDispleja;
            }

            iUkupno += iDuzinaNizaFrejma;
            //Kreiranje niza u koji upakovanje pikseli slike sa vrednostima (0,255)
            byte[] bNizBajtova = new byte[iDuzinaNizaFrejma];

            // Konvertovanje Bitmapu u niz bajtova za analizu
            MemoryStream ms = new MemoryStream();
            // The BMP layout and the 54-byte header are handled exactly as in CompressedFrame.
            Frame.Save(ms, ImageFormat.Bmp);

            //Čuvanje konvertovanog bitmapa u niz bajtova
            byte[] arr = ms.ToArray();

            //Izbacivanje informacija za BMP nagla (prvih 54 bajta) i pisanje u nizVrednosti[]
            byte[] nizVrednosti = new byte[arr.Length - 54];
            for (int i = 0; i < arr.Length - 54; ++i)
            {
                nizVrednosti[i] = arr[54 + i];
            }

            if (bWriteToDisplay)
            {
                //Pisanje bitova u bNizBajtova[]
                int iPocetakDispleja = (iNumofVerticalDisplays - iVerticalDisplay - 1) * (iVisinaDispleja / iNumofVerticalDisplays);
                // The panel bounds and the bottom-up row walk are the same as in CompressedFrame.
                int iKrajDispleja = (iNumofVerticalDisplays - iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays);
                int iPocetakColumnDispleja = iHorizontalDisplay * (iSirinaDispleja / iNumofHorizontalDisplays);
                int iKrajColumnDispleja = (iHorizontalDisplay + 1) * (iSirinaDispleja / iNumofHorizontalDisplays);

                for (int i = iPocetakDispleja; i < iKrajDispleja; i++)
                {
                    for (int j = iPocetakColumnDispleja; j < iKrajColumnDispleja; j++)
                    {
                        // Only the blue byte at indeksBlutak is read. In panel mode it goes
                        // through the bRGBKonverzijaRED table; whole-frame mode below stores it
                        // unchanged.
                        int indeksBlutak = ((iKrajDispleja - 1 - i + iPocetakDispleja) * iSirinaDispleja * 3) + (j * 3);

                        // Each output row is one panel wide: a 64-wide panel puts row 2, panel
                        // column 5 at 2*64 + 5 = 133.
                        bNizBajtova[(i - iPocetakDispleja) * (iSirinaDispleja / iNumofHorizontalDisplays) 
                            + (j - iPocetakColumnDispleja)]
                            = bRGBKonverzijaRED[nizVrednosti[indeksBlutak]];
                    }
                }
            }
            else
            {
                //Pisanje bitova u bNizBajtova[]
                int iPocetakDispleja = 0;
                int iKrajDispleja = iVisinaDispleja;
                int iPocetakColumnDispleja = 0;
                int iKrajColumnDispleja = iSirinaDispleja;

                for (int i = iPocetakDispleja; i < iKrajDispleja; i++)
                {
                    for (int j = iPocetakColumnDispleja; j < iKrajColumnDispleja; j++)
                    {
                        int indeksBlutak = ((iKrajDispleja - 1 - i + iPocetakDispleja) * iSirinaDispleja * 3) + (j * 3);

                        // The whole-frame index is simply row * iSirinaDispleja + column, with no
                        // table lookup.
                        bNizBajtova[(i - iPocetakDispleja) * iSirinaDispleja + (j - iPocetakColumnDispleja)]
                            = nizVrednosti[indeksBlutak];
                    }
                } 
            }
            // Frame is disposed here, as in CompressedFrame.
            Frame.Dispose();

            // As in CompressedFrame, the XOR must be taken before bLastFrame is overwritten,
            // because bLast is that same array in every call shown.
            byte[] TemporaryResult = new byte[iDuzinaNizaFrejma];
            for (int i = 0; i < TemporaryResult.Length; i++)
            {
                TemporaryResult[i] = (byte)(bNizBajtova[i] ^ bLast[i]);
            }

            //Čuvanje trenutnog bNizBajtova[] u bLastFrame za iteraciju ispod...
            bNizBajtova.CopyTo(bLastFrame, 0);

            //Kompresija prethodnog rezultata u niz bajtova:
            byte[] bNizKompresovanogFrejma = new byte[iDuzinaNizaFrejma * 2];
            // Same run-length scheme as CompressedFrame. Here a 0 byte means an unchanged pixel,
            // so a still background becomes (0,255) pairs.
            int iBrojacIdenticnoNeidenticnog = 0;
            int iBrojacNizKompresovanogFrejma = 0;

            for (int i = 0; i < iDuzinaNizaFrejma; ++i)
            {
                // Changed pixels whose XOR difference is 1..254 are written as literals; a
                // difference of exactly 255 is coded as a run of 255.
                if ((TemporaryResult[i] != 0) & (TemporaryResult[i] != 255))
                {
                    bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = TemporaryResult[i];
                    iBrojacNizKompresovanogFrejma++;
                }
                else
                {
                    if (TemporaryResult[i] == 0)
                    {
                        iBrojacIdenticnoNeidenticnog = 0;
                        while (i < iDuzinaNizaFrejma && TemporaryResult[i] == 0)
                        {
                            iBrojacIdenticnoNeidenticnog++;
                            i++;
                        }
                        i--;

                        // For example, 300 unchanged pixels give (0,255) and then (0,45).
                        for (int j = 0; j < iBrojacIdenticnoNeidenticnog / 255; ++j)
                        {
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = 0;
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma + 1] = 255;
                            iBrojacNizKompresovanogFrejma += 2;
                        }
                        if (iBrojacIdenticnoNeidenticnog % 255 != 0)
                        {
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = 0;
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma + 1] = (byte)(iBrojacIdenticnoNeidenticnog % 255);
                            if (i < iDuzinaNizaFrejma)
                            { iBrojacNizKompresovanogFrejma += 2; }

                        }

                        


                    }

                    // When a 0 run was just coded, i sits on its last 0, so this test only fires
                    // when the byte at i was 255 from the start.
                    if (TemporaryResult[i] == 255)
                    {
                        iBrojacIdenticnoNeidenticnog = 0;
                        while (i < iDuzinaNizaFrejma && TemporaryResult[i] == 255)
                        {
                            iBrojacIdenticnoNeidenticnog++;
                            i++;
                        }
                        i--;

                        for (int j = 0; j < iBrojacIdenticnoNeidenticnog / 255; ++j)
                        {
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = 255;
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma + 1] = 255;
                            iBrojacNizKompresovanogFrejma += 2;
                        }
                        if (iBrojacIdenticnoNeidenticnog % 255 != 0)
                        {
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = 255;
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma + 1] = (byte)(iBrojacIdenticnoNeidenticnog % 255);
                            if (i < iDuzinaNizaFrejma)
                            { iBrojacNizKompresovanogFrejma += 2; }
                        }
                    }
                }
            }
            // Trimmed to the coded length.
            byte[] Result = new byte[iBrojacNizKompresovanogFrejma];
            for (int i = 0; i < iBrojacNizKompresovanogFrejma; i++)
            {
                Result[i] = bNizKompresovanogFrejma[i];
            }
            return Result;
        }

        /// <summary>
        /// Three-bytes-per-pixel version of the same pipeline: it builds the frame's color bytes,
        /// XORs them with bLast, saves them into bLastFrame and run-length codes the result with
        /// the 0/255 marker scheme. In panel mode each channel goes through its own lookup table
        /// and is written red, green, blue, after an optional TRS_Boje.KorigujBoju call when bTRS
        /// is set. In whole-frame mode bytes are copied without tables, and bAnimWipe picks the
        /// byte order. The method disposes Frame.
        /// </summary>
        private byte[] CompressedFrameRGB(Bitmap Frame, byte[] bLast, bool bWriteToDisplay, bool bAnimWipe)
        {
            int iDuzinaNizaFrejma = 0;
            if (bWriteToDisplay)
            {
                // For example, a 32x128 RGB sign with 2 panels gives 32*128*3/2 = 6144 bytes per
                // frame.
                iDuzinaNizaFrejma = iVisinaDispleja * iSirinaDispleja * 3 / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
            }
            else
            {
                iDuzinaNizaFrejma = iVisinaDispleja * iSirinaDispleja * 3;
            }

            iUkupno += iDuzinaNizaFrejma;
            //Kreiranje niza u koji upakovanje pikseli slike sa vrednostima (0,255)
            byte[] bNizBajtova = new byte[iDuzinaNizaFrejma];

            // Konvertovanje Bitmapu u niz bajtova za analizu
            MemoryStream ms = new MemoryStream();
            // The BMP pixel data is read as in CompressedFrame: blue, green, red per pixel, in
            // bottom-up rows.
            Frame.Save(ms, ImageFormat.Bmp);
            
            //Čuvanje konvertovanog bitmapa u niz bajtova
            byte[] arr = ms.ToArray();

            //Izbacivanje informacija za BMP nagla (prvih 54 bajta) i pisanje u nizVrednosti[]
            byte[] nizVrednosti = new byte[arr.Length - 54];
            for (int i = 0; i < arr.Length - 54; ++i)
            {
                nizVrednosti[i] = arr[54 + i];
            }

            
            if (bWriteToDisplay)
            {
                //Pisanje bitova u bNizBajtova[]
                int iPocetakDispleja = (iNumofVerticalDisplays - iVerticalDisplay - 1) * (iVisinaDispleja / iNumofVerticalDisplays);
                int iKrajDispleja = (iNumofVerticalDisplays - iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays);
                int iPocetakColumnDispleja = iHorizontalDisplay * (iSirinaDispleja / iNumofHorizontalDisplays);
                int iKrajColumnDispleja = (iHorizontalDisplay + 1) * (iSirinaDispleja / iNumofHorizontalDisplays);

                for (int i = iPocetakDispleja; i < iKrajDispleja; i++)
                {
                    for (int j = iPocetakColumnDispleja; j < iKrajColumnDispleja; j++)
                    {
                        int indeksBlutak = ((iKrajDispleja - 1 - i + iPocetakDispleja) * iSirinaDispleja * 3) + (j * 3);

                        // When bTRS is set, KorigujBoju receives the whole pixel buffer and this
                        // pixel's offset, and is called before the three bytes below are read.
                        if (bTRS) TRS_Boje.KorigujBoju(nizVrednosti, indeksBlutak);

                        // The output order is red, green, blue. Slot +2 gets the blue byte through
                        // the BLUE table, +1 the green byte through the GREEN table, and +0 the
                        // red byte (stored at +2) through the RED table. Each output row is panel
                        // width * 3 bytes long.
                        bNizBajtova[(i - iPocetakDispleja) * (iSirinaDispleja / iNumofHorizontalDisplays) * 3 
                            + (j - iPocetakColumnDispleja) * 3 + 2] = bRGBKonverzijaBLUE[nizVrednosti[indeksBlutak]];
                        bNizBajtova[(i - iPocetakDispleja) * (iSirinaDispleja / iNumofHorizontalDisplays) * 3 
                            + (j - iPocetakColumnDispleja) * 3 + 1] = bRGBKonverzijaGREEN[nizVrednosti[indeksBlutak + 1]];
                        bNizBajtova[(i - iPocetakDispleja) * (iSirinaDispleja / iNumofHorizontalDisplays) * 3 
                            + (j - iPocetakColumnDispleja) * 3] = bRGBKonverzijaRED[nizVrednosti[indeksBlutak + 2]];
                    }
                }
                
            }
            else
            {
                //Pisanje bitova u bNizBajtova[]
                int iPocetakDispleja = 0;
                int iKrajDispleja = iVisinaDispleja;
                int iPocetakColumnDispleja = 0;
                int iKrajColumnDispleja = iSirinaDispleja;

                for (int i = iPocetakDispleja; i < iKrajDispleja; i++)
                {
                    for (int j = iPocetakColumnDispleja; j < iKrajColumnDispleja; j++)
                    {
                        int indeksBlutak = ((iKrajDispleja - 1 - i + iPocetakDispleja) * iSirinaDispleja * 3) + (j * 3);
                        // bAnimWipe true (animation frames) keeps the BMP's blue, green, red
                        // order; false (still images) swaps the outer bytes so that red comes
                        // first. No tables or color correction are applied in this mode.
                        if (bAnimWipe)
                        {
                            bNizBajtova[(i - iPocetakDispleja) * iSirinaDispleja * 3 + (j - iPocetakColumnDispleja) * 3 + 2] = nizVrednosti[indeksBlutak + 2];
                            bNizBajtova[(i - iPocetakDispleja) * iSirinaDispleja * 3 + (j - iPocetakColumnDispleja) * 3 + 1] = nizVrednosti[indeksBlutak + 1];
                            bNizBajtova[(i - iPocetakDispleja) * iSirinaDispleja * 3 + (j - iPocetakColumnDispleja) * 3] = nizVrednosti[indeksBlutak];
                        }
                        else
                        {
                            bNizBajtova[(i - iPocetakDispleja) * iSirinaDispleja * 3 + (j - iPocetakColumnDispleja) * 3 + 2] = nizVrednosti[indeksBlutak];
                            bNizBajtova[(i - iPocetakDispleja) * iSirinaDispleja * 3 + (j - iPocetakColumnDispleja) * 3 + 1] = nizVrednosti[indeksBlutak + 1];
                            bNizBajtova[(i - iPocetakDispleja) * iSirinaDispleja * 3 + (j - iPocetakColumnDispleja) * 3] = nizVrednosti[indeksBlutak + 2];
                        }
                    }
                }
            }
            // Frame is disposed here, as in the other frame encoders.
            Frame.Dispose();

            // The XOR comes before the copy into bLastFrame, which is the same array as bLast in
            // every call shown.
            byte[] TemporaryResult = new byte[iDuzinaNizaFrejma];
            for (int i = 0; i < TemporaryResult.Length; i++)
            {
                TemporaryResult[i] = (byte)(bNizBajtova[i] ^ bLast[i]);
            }

            //Čuvanje trenutnog bNizBajtova[] u bLastFrame za iteraciju ispod...
            bNizBajtova.CopyTo(bLastFrame, 0);

            //Kompresija prethodnog rezultata u niz bajtova:
            byte[] bNizKompresovanogFrejma = new byte[iDuzinaNizaFrejma * 2];
            int iBrojacIdenticnoNeidenticnog = 0;
            int iBrojacNizKompresovanogFrejma = 0;

            // Same marker coding as the other encoders. With three bytes per pixel, an unchanged
            // pixel adds three 0 bytes to the current run.
            for (int i = 0; i < iDuzinaNizaFrejma; ++i)
            {
                if ((TemporaryResult[i] != 0) & (TemporaryResult[i] != 255))
                {
                    bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = TemporaryResult[i];
                    iBrojacNizKompresovanogFrejma++;
                }
                else
                {
                    if (TemporaryResult[i] == 0)
                    {
                        iBrojacIdenticnoNeidenticnog = 0;
                        while (i < iDuzinaNizaFrejma && TemporaryResult[i] == 0)
                        {
                            iBrojacIdenticnoNeidenticnog++;
                            i++;
                        }
                        i--;

                        for (int j = 0; j < iBrojacIdenticnoNeidenticnog / 255; ++j)
                        {
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = 0;
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma + 1] = 255;
                            iBrojacNizKompresovanogFrejma += 2;
                        }
                        // For example, 765 unchanged bytes (255 pixels) give exactly three (0,255)
                        // pairs and no remainder pair.
                        if ((iBrojacIdenticnoNeidenticnog % 255 != 0))
                        {
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = 0;
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma + 1] = (byte)(iBrojacIdenticnoNeidenticnog % 255);
                            if(i < iDuzinaNizaFrejma)
                            { iBrojacNizKompresovanogFrejma += 2; }
                        }
                    }

                    // When a 0 run was just coded, i sits on its last 0, so only a byte that was
                    // 255 from the start begins a 255 run here.
                    if (TemporaryResult[i] == 255)
                    {
                        iBrojacIdenticnoNeidenticnog = 0;
                        while (i < iDuzinaNizaFrejma && TemporaryResult[i] == 255)
                        {
                            iBrojacIdenticnoNeidenticnog++;
                            i++;
                        }
                        i--;

                        for (int j = 0; j < iBrojacIdenticnoNeidenticnog / 255; ++j)
                        {
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = 255;
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma + 1] = 255;
                            iBrojacNizKompresovanogFrejma += 2;
                        }
                        if (iBrojacIdenticnoNeidenticnog % 255 != 0)
                        {
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma] = 255;
                            bNizKompresovanogFrejma[iBrojacNizKompresovanogFrejma + 1] = (byte)(iBrojacIdenticnoNeidenticnog % 255);
                            if (i < iDuzinaNizaFrejma)
                            { iBrojacNizKompresovanogFrejma += 2; }

                        }
                    }
                }
            }

            // Trimmed to the coded length, which CompressedAnimWipe appends to its frame stream.
            byte[] Result = new byte[iBrojacNizKompresovanogFrejma];
            for (int i = 0; i < iBrojacNizKompresovanogFrejma; i++)
            {
                Result[i] = bNizKompresovanogFrejma[i];
            }
            
            return Result;
        }

        #endregion
    }
}
