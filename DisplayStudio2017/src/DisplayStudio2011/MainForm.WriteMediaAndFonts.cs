/*
 * Saves a project's fonts and media into a sectioned binary file, and drives the serial or TCP
 * link to a display. MedijiuProjektu fills the parallel sNizMedija and iVrstaMedija arrays from
 * the library or the timeline. WriteMediaAndFontsToFile reads those arrays, together with
 * ArrayCompressedMedia, to write the IMAGES, WIPES and ANIMATIONS sections ahead of the file's
 * earlier content. On the link side, OtvoriKomunikaciju opens either the COM port or the TCP
 * client chosen by the bEthernet setting, and the command senders write ENQbyte frames over it.
 * comport_DataReceived accumulates serial replies into the shared bOcitaj buffer and sets flags,
 * and the Zatvori methods release the open link.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.IO.Ports;
using System.Threading;
using System.Xml.Serialization;
using System.Resources;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {

        #region Open & Save Project Functions
        private void MainForm_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Rewrites sFile as a header, then font and media sections, then the file's previous
        /// content. The file must already exist, because it is first opened with FileMode.Open and
        /// its whole content is held in bData; after the media sections that content is written
        /// back unchanged behind the OBJECTS tag. Every count and size is big-endian: counts and
        /// dimensions take two bytes and payload sizes take four. Each payload is preceded by a
        /// two-byte sum of its bytes modulo 65536. If any write fails, the original bytes are
        /// restored and the exception is rethrown.
        /// </summary>
        private void WriteMediaAndFontsToFile(string sFile)
        {
            // The current content is read in full before FileMode.Create truncates the file;
            // without this copy, both the OBJECTS payload and the restore in the catch block would
            // have nothing to write.
            FileStream fs = new FileStream(sFile, FileMode.Open);
            byte[] bData = new byte[fs.Length];
            fs.Read(bData, 0, bData.Length);
            fs.Close();

            fs = new FileStream(sFile, FileMode.Create);
            try
            {
            // The header starts with the version string in defaultEnkoding, followed by the major
            // and minor version as one byte each, so each must stay in 0..255 to round-trip.
            Byte[] data0 = defaultEnkoding.GetBytes(sDisplayStudioVersion);//prvo se pisu simboli i sistemska oznaka verzije
            fs.Write(data0, 0, data0.Length);
            data0 = new byte[2];
            data0[0] = (byte)iDisplayStudioMajorVersion;
            data0[1] = (byte)iDisplayStudioMinorVersion;
            fs.Write(data0, 0, data0.Length);

            // Width and height take two bytes each, high byte first: a width of 320 gives 320/256
            // = 1 and 320%256 = 64, written as 0x01 0x40. Values above 65535 do not fit.
            data0 = new byte[4];
            data0[0] = (byte)(iSirinaDispleja / 256);
            data0[1] = (byte)(iSirinaDispleja % 256);
            data0[2] = (byte)(iVisinaDispleja / 256);
            data0[3] = (byte)(iVisinaDispleja % 256);
            fs.Write(data0, 0, data0.Length);

            // Only the two display types tested here add a TYPE block; any other value writes no
            // block, so the FONTS tag follows the dimensions directly.
            if (tipdispleja == TipDispleja.Grayscale)
            {
                data0 = defaultEnkoding.GetBytes("TYPE");
                fs.Write(data0, 0, data0.Length);
                // Three bytes follow the tag, holding 8 and 1, with the middle byte left at its
                // default of zero.
                data0 = new byte[3];
                data0[0] = 8;
                data0[2] = 1;
                fs.Write(data0, 0, data0.Length);
            }
            else if (tipdispleja == TipDispleja.RGB)
            {
                data0 = defaultEnkoding.GetBytes("TYPE");
                fs.Write(data0, 0, data0.Length);
                // Same layout as the grayscale block, with 24 and 3 in place of 8 and 1.
                data0 = new byte[3];
                data0[0] = 24;
                data0[2] = 3;
                fs.Write(data0, 0, data0.Length);
            }

            data0 = defaultEnkoding.GetBytes("FONTS");
            fs.Write(data0, 0, data0.Length);
            // The font list comes from the font panel; an empty panel yields a count of zero and
            // no font entries.
            string[] sFontovi = FontoviuProjektu();
            data0 = new byte[2];
            data0[0] = (byte)(sFontovi.Length / 256);
            data0[1] = (byte)(sFontovi.Length % 256);
            fs.Write(data0, 0, data0.Length);

            // The status label and progress bar are reset for each section, with the maximum set
            // to the number of entries about to be written.
            PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingFonts);

            PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
            PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, sFontovi.Length);

            for (int ii = 0; ii < sFontovi.Length; ii++)
            {
                data0 = new byte[1];
                // The name field is one length byte, then the name with its first three characters
                // dropped; the length byte counts only the remaining characters, so a 12-character
                // name is written as 9 followed by nine characters.
                data0[0] = (byte)(sFontovi[ii].Length - 3);
                fs.Write(data0, 0, 1);
                data0 = defaultEnkoding.GetBytes(sFontovi[ii].Substring(3));
                fs.Write(data0, 0, data0.Length);

                // The full stored name, including the three characters left out of the name field,
                // is appended to sPutanjaFontovi to locate the font file.
                FileStream fsfont = new FileStream(sPutanjaFontovi + sFontovi[ii], FileMode.Open, FileAccess.Read);
                long lFileSize = fsfont.Length;
                // The size is written as four big-endian bytes: 70000 gives 0, 70000/65536 = 1,
                // 4464/256 = 17 and 70000%256 = 112, that is 00 01 11 70 in hex.
                data0 = new byte[4];
                data0[0] = (byte)(lFileSize / 16777216);
                data0[1] = (byte)((lFileSize % 16777216) / 65536);
                data0[2] = (byte)((lFileSize % 65536) / 256);
                data0[3] = (byte)(lFileSize % 256);
                fs.Write(data0, 0, data0.Length);
                data0 = new byte[lFileSize];
                fsfont.Read(data0, 0, data0.Length);
                fsfont.Close();
                // The checksum is the plain sum of all bytes folded to 16 bits; bytes 200 and 100
                // sum to 300, written as 0x01 0x2C. It is written before the data it covers.
                int iCheckSum = 0;
                for (int ik = 0; ik < lFileSize; ik++)
                {
                    iCheckSum += data0[ik];
                }
                iCheckSum %= 65536;
                byte[] bCheckSum = new byte[2];
                bCheckSum[0] = (byte)(iCheckSum / 256);
                bCheckSum[1] = (byte)(iCheckSum % 256);
                fs.Write(bCheckSum, 0, 2);
                fs.Write(data0, 0, data0.Length);

                PromeniProgresbar(opensaveprojectprogress.pbProgress, ii + 1);
            }

            // Compression is shown as a single progress step because ArrayCompressedMedia returns
            // all results in one call.
            PromeniLabelu(opensaveprojectprogress.labelStatus, sCompressingMedia);

            PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
            PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, 1);

            byte[][] bMedia;
            // bMedia is indexed with the same positions as sNizMedija and iVrstaMedija in the
            // loops below, so it must have at least as many entries as sNizMedija.
            bMedia = ArrayCompressedMedia(false);

            PromeniProgresbar(opensaveprojectprogress.pbProgress, 1);


            // Kind code 1 selects images; each name and its compressed bytes go into two parallel
            // lists that keep the original relative order.
            List<string> lsSlikeData = new List<string>(); List<byte[]> lbSlikeData = new List<byte[]>();
            for (int ij = 0; ij < sNizMedija.Length; ij++)
                if (iVrstaMedija[ij] == 1) { lsSlikeData.Add(sNizMedija[ij]); lbSlikeData.Add(bMedia[ij]); }

            // The image section is the tag, a two-byte count, then for each image the name field,
            // four-byte size, checksum and bytes, the same layout as a font entry.
            data0 = defaultEnkoding.GetBytes("IMAGES");
            fs.Write(data0, 0, data0.Length);
            data0 = new byte[2];
            data0[0] = (byte)(lsSlikeData.Count / 256);
            data0[1] = (byte)(lsSlikeData.Count % 256);
            fs.Write(data0, 0, data0.Length);

            PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingImages);

            PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
            PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, lsSlikeData.Count);

            for (int ij = 0; ij < lsSlikeData.Count; ij++)
            {
                data0 = new byte[1];
                data0[0] = (byte)(lsSlikeData[ij].Length - 3);
                fs.Write(data0, 0, 1);
                data0 = defaultEnkoding.GetBytes(lsSlikeData[ij].Substring(3));
                fs.Write(data0, 0, data0.Length);
                long lSize = lbSlikeData[ij].Length; data0 = new byte[4];
                data0[0] = (byte)(lSize / 16777216); data0[1] = (byte)((lSize % 16777216) / 65536); data0[2] = (byte)((lSize % 65536) / 256); data0[3] = (byte)(lSize % 256);
                fs.Write(data0, 0, data0.Length);

                // This uses the same checksum rule as fonts, computed over the compressed bytes
                // that are written next.
                int iCheckSum = 0;
                for (int ik = 0; ik < lSize; ik++)
                {
                    iCheckSum += lbSlikeData[ij][ik];
                }
                iCheckSum %= 65536;
                byte[] bCheckSum = new byte[2];
                bCheckSum[0] = (byte)(iCheckSum / 256);
                bCheckSum[1] = (byte)(iCheckSum % 256);
                fs.Write(bCheckSum, 0, 2);

                fs.Write(lbSlikeData[ij], 0, lbSlikeData[ij].Length);

                PromeniProgresbar(opensaveprojectprogress.pbProgress, ij + 1);
            }

            // Kind code 2 entries also carry their frame count from iBrojFrejmovaMedija, kept in a
            // third parallel list.
            List<string> lsPreloziData = new List<string>(); List<byte[]> lbPreloziData = new List<byte[]>(); List<int> liPreloziFrames = new List<int>();
            for (int ij = 0; ij < sNizMedija.Length; ij++)
                if (iVrstaMedija[ij] == 2) { lsPreloziData.Add(sNizMedija[ij]); lbPreloziData.Add(bMedia[ij]); liPreloziFrames.Add(iBrojFrejmovaMedija[ij]); }

            data0 = defaultEnkoding.GetBytes("WIPES");
            fs.Write(data0, 0, data0.Length);
            data0 = new byte[2];
            data0[0] = (byte)(lsPreloziData.Count / 256);
            data0[1] = (byte)(lsPreloziData.Count % 256);
            fs.Write(data0, 0, data0.Length);

            PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingWipes);

            PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
            PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, lsPreloziData.Count);

            for (int ij = 0; ij < lsPreloziData.Count; ij++)
            {
                data0 = new byte[1];
                data0[0] = (byte)(lsPreloziData[ij].Length - 3);
                fs.Write(data0, 0, 1);
                data0 = defaultEnkoding.GetBytes(lsPreloziData[ij].Substring(3));
                fs.Write(data0, 0, data0.Length);
                // Wipe entries add a two-byte frame count between the name and the size, so frame
                // counts above 65535 do not fit.
                data0 = new byte[2];
                data0[0] = (byte)(liPreloziFrames[ij] / 256); data0[1] = (byte)(liPreloziFrames[ij] % 256);
                fs.Write(data0, 0, data0.Length);

                long lSize = lbPreloziData[ij].Length; data0 = new byte[4];
                data0[0] = (byte)(lSize / 16777216); data0[1] = (byte)((lSize % 16777216) / 65536); data0[2] = (byte)((lSize % 65536) / 256); data0[3] = (byte)(lSize % 256);
                fs.Write(data0, 0, data0.Length);

                int iCheckSum = 0;
                for (int ik = 0; ik < lSize; ik++)
                {
                    iCheckSum += lbPreloziData[ij][ik];
                }
                iCheckSum %= 65536;
                byte[] bCheckSum = new byte[2];
                bCheckSum[0] = (byte)(iCheckSum / 256);
                bCheckSum[1] = (byte)(iCheckSum % 256);
                fs.Write(bCheckSum, 0, 2);

                fs.Write(lbPreloziData[ij], 0, lbPreloziData[ij].Length);

                PromeniProgresbar(opensaveprojectprogress.pbProgress, ij + 1);
            }

            // Kind code 3 collects animations the same way, frame counts included.
            List<string> lsAnimationsData = new List<string>(); List<byte[]> lbAnimationsData = new List<byte[]>(); List<int> liAnimationsFrames = new List<int>();
            for (int ij = 0; ij < sNizMedija.Length; ij++)
                if (iVrstaMedija[ij] == 3) { lsAnimationsData.Add(sNizMedija[ij]); lbAnimationsData.Add(bMedia[ij]); liAnimationsFrames.Add(iBrojFrejmovaMedija[ij]); }

            data0 = defaultEnkoding.GetBytes("ANIMATIONS");
            fs.Write(data0, 0, data0.Length);
            data0 = new byte[2];
            data0[0] = (byte)(lsAnimationsData.Count / 256);
            data0[1] = (byte)(lsAnimationsData.Count % 256);
            fs.Write(data0, 0, data0.Length);

            PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingAnimations);

            PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
            PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, lsAnimationsData.Count);

            for (int ij = 0; ij < lsAnimationsData.Count; ij++)
            {
                data0 = new byte[1];
                data0[0] = (byte)(lsAnimationsData[ij].Length - 3);
                fs.Write(data0, 0, 1);
                data0 = defaultEnkoding.GetBytes(lsAnimationsData[ij].Substring(3));
                fs.Write(data0, 0, data0.Length);
                // Animation entries use the wipe layout: name, frame count, size, checksum, data.
                data0 = new byte[2];
                data0[0] = (byte)(liAnimationsFrames[ij] / 256); data0[1] = (byte)(liAnimationsFrames[ij] % 256);
                fs.Write(data0, 0, data0.Length);
                long lSize = lbAnimationsData[ij].Length; data0 = new byte[4];
                data0[0] = (byte)(lSize / 16777216); data0[1] = (byte)((lSize % 16777216) / 65536); data0[2] = (byte)((lSize % 65536) / 256); data0[3] = (byte)(lSize % 256);
                fs.Write(data0, 0, data0.Length);

                int iCheckSum = 0;
                for (int ik = 0; ik < lSize; ik++)
                {
                    iCheckSum += lbAnimationsData[ij][ik];
                }
                iCheckSum %= 65536;
                byte[] bCheckSum = new byte[2];
                bCheckSum[0] = (byte)(iCheckSum / 256);
                bCheckSum[1] = (byte)(iCheckSum % 256);
                fs.Write(bCheckSum, 0, 2);

                fs.Write(lbAnimationsData[ij], 0, lbAnimationsData[ij].Length);

                PromeniProgresbar(opensaveprojectprogress.pbProgress, ij + 1);
            }

            // The last step only resets the bar, because the remaining write is a single block.
            PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingLists);

            PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);

            #region OBJECTS
            // Everything the file held before this call follows the OBJECTS tag unchanged, so a
            // reader meets the media sections first and the earlier content last.
            data0 = defaultEnkoding.GetBytes("OBJECTS");
            fs.Write(data0, 0, data0.Length);
            fs.Write(bData, 0, bData.Length); // sve listu
            #endregion
            }
            catch
            {
                // On failure the partly written file is closed and overwritten with the saved
                // original bytes, then the exception propagates to the caller.
                fs.Close();
                File.WriteAllBytes(sFile, bData);
                throw;
            }

            fs.Close();
        }


        /// <summary>
        /// Builds sNizMedija and iVrstaMedija, parallel arrays of unique media names and their kind
        /// codes: 1 for Slika and Tekst entries, 2 for Prelaz, 3 for Animacija. It runs the same
        /// walk twice. The first pass, into scratch arrays of 10000, only counts accepted entries;
        /// the second fills arrays of exactly that size with names and codes. Entries come from the
        /// library panel when bLoadFromLibrary is set, and otherwise from every timeline tab in tab
        /// order.
        /// </summary>
        private void MedijiuProjektu()
        {
            sNizMedija = new string[10000];
            iVrstaMedija = new int[10000];
            int iBrojElemenata = 0;

            if (bLoadFromLibrary)
            {
                #region Priprema listu svih medija iz Library
                for (int j = 0; j < flpLibrary.Controls.Count; j++)
                {
                    LibraryObjekat loNew = (LibraryObjekat)flpLibrary.Controls[j];

                    // An entry is taken only when MedijDuplikat returns false for its name and
                    // kind. Prelaz and Tekst entries with a negative IndeksMedija are skipped,
                    // while the other kinds index their file array directly.
                    if (loNew.TipElementa == "Animacija" && MedijDuplikat(sNizMedija, iVrstaMedija, fajloviAnimacije[loNew.IndeksMedija].Name, 3) == false)
                    {
                        sNizMedija[iBrojElemenata] = fajloviAnimacije[loNew.IndeksMedija].Name;
                        iBrojElemenata++;
                    }
                    if (loNew.TipElementa == "Prelaz" && loNew.IndeksMedija >= 0 && MedijDuplikat(sNizMedija, iVrstaMedija, fajloviPrelazi[loNew.IndeksMedija].Name, 2) == false)
                    {
                        sNizMedija[iBrojElemenata] = fajloviPrelazi[loNew.IndeksMedija].Name;
                        iBrojElemenata++;
                    }
                    if (loNew.TipElementa == "Slika" && MedijDuplikat(sNizMedija, iVrstaMedija, fajloviSlike[loNew.IndeksMedija].Name, 1) == false)
                    {
                        sNizMedija[iBrojElemenata] = fajloviSlike[loNew.IndeksMedija].Name;
                        iBrojElemenata++;
                    }
                }
                #endregion
            }
            else
            {
                #region Priprema listu svih medija iz Timeline
                for (int i = 0; i < tabControlTimeline.TabPages.Count; i++)
                {
                    // Each timeline tab must hold a FlowLayoutPanel as its first control, and
                    // every control in it must be a DisplejObjekat, or the casts throw.
                    FlowLayoutPanel flpTemp = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];
                    for (int j = 0; j < flpTemp.Controls.Count; j++)
                    {
                        DisplejObjekat doNew = (DisplejObjekat)flpTemp.Controls[j];

                        if (doNew.TipElementa == "Animacija" && MedijDuplikat(sNizMedija, iVrstaMedija, fajloviAnimacije[doNew.IndeksMedija].Name, 3) == false)
                        {
                            sNizMedija[iBrojElemenata] = fajloviAnimacije[doNew.IndeksMedija].Name;
                            iBrojElemenata++;
                        }
                        if (doNew.TipElementa == "Prelaz" && doNew.IndeksMedija >= 0 && MedijDuplikat(sNizMedija, iVrstaMedija, fajloviPrelazi[doNew.IndeksMedija].Name, 2) == false)
                        {
                            sNizMedija[iBrojElemenata] = fajloviPrelazi[doNew.IndeksMedija].Name;
                            iBrojElemenata++;
                        }
                        if (doNew.TipElementa == "Slika" && MedijDuplikat(sNizMedija, iVrstaMedija, fajloviSlike[doNew.IndeksMedija].Name, 1) == false)
                        {
                            sNizMedija[iBrojElemenata] = fajloviSlike[doNew.IndeksMedija].Name;
                            iBrojElemenata++;
                        }
                        // Tekst entries are looked up in the Slika file array and recorded with
                        // kind 1, so they end up in the IMAGES section.
                        if (doNew.TipElementa == "Tekst" && doNew.IndeksMedija >= 0 && MedijDuplikat(sNizMedija, iVrstaMedija, fajloviSlike[doNew.IndeksMedija].Name, 1) == false)
                        {
                            sNizMedija[iBrojElemenata] = fajloviSlike[doNew.IndeksMedija].Name;
                            iBrojElemenata++;
                        }
                    }
                }
                #endregion
            }

            // The arrays are reallocated to the counted size, which is the length
            // WriteMediaAndFontsToFile iterates; with no accepted entries both arrays become
            // empty.
            sNizMedija = new string[iBrojElemenata];
            iVrstaMedija = new int[iBrojElemenata];
            iBrojElemenata = 0;

            if (bLoadFromLibrary)
            {
                #region Trpa svaki medij u niz
                for (int j = 0; j < flpLibrary.Controls.Count; j++)
                {
                    LibraryObjekat loNew = (LibraryObjekat)flpLibrary.Controls[j];

                    if (loNew.TipElementa == "Animacija" && MedijDuplikat(sNizMedija, iVrstaMedija, fajloviAnimacije[loNew.IndeksMedija].Name, 3) == false)
                    {
                        sNizMedija[iBrojElemenata] = fajloviAnimacije[loNew.IndeksMedija].Name;
                        // The kind codes set in this pass are the values the save routine filters
                        // on: 1 for images, 2 for wipes, 3 for animations.
                        iVrstaMedija[iBrojElemenata] = 3;
                        iBrojElemenata++;
                    }
                    if (loNew.TipElementa == "Prelaz" && loNew.IndeksMedija >= 0 && MedijDuplikat(sNizMedija, iVrstaMedija, fajloviPrelazi[loNew.IndeksMedija].Name, 2) == false)
                    {
                        sNizMedija[iBrojElemenata] = fajloviPrelazi[loNew.IndeksMedija].Name;
                        iVrstaMedija[iBrojElemenata] = 2;
                        iBrojElemenata++;
                    }
                    if (loNew.TipElementa == "Slika" && MedijDuplikat(sNizMedija, iVrstaMedija, fajloviSlike[loNew.IndeksMedija].Name, 1) == false)
                    {
                        sNizMedija[iBrojElemenata] = fajloviSlike[loNew.IndeksMedija].Name;
                        iVrstaMedija[iBrojElemenata] = 1;
                        iBrojElemenata++;
                    }
                }
                #endregion
            }
            else
            {
                #region Trpa svaki medij u niz
                for (int i = 0; i < tabControlTimeline.TabPages.Count; i++)
                {
                    FlowLayoutPanel flpTemp = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];
                    for (int j = 0; j < flpTemp.Controls.Count; j++)
                    {
                        DisplejObjekat doNew = (DisplejObjekat)flpTemp.Controls[j];

                        if (doNew.TipElementa == "Animacija" && MedijDuplikat(sNizMedija, iVrstaMedija, fajloviAnimacije[doNew.IndeksMedija].Name, 3) == false)
                        {
                            sNizMedija[iBrojElemenata] = fajloviAnimacije[doNew.IndeksMedija].Name;
                            iVrstaMedija[iBrojElemenata] = 3;
                            iBrojElemenata++;
                        }
                        if (doNew.TipElementa == "Prelaz" && doNew.IndeksMedija >= 0 && MedijDuplikat(sNizMedija, iVrstaMedija, fajloviPrelazi[doNew.IndeksMedija].Name, 2) == false)
                        {
                            sNizMedija[iBrojElemenata] = fajloviPrelazi[doNew.IndeksMedija].Name;
                            iVrstaMedija[iBrojElemenata] = 2;
                            iBrojElemenata++;
                        }
                        if (doNew.TipElementa == "Slika" && MedijDuplikat(sNizMedija, iVrstaMedija, fajloviSlike[doNew.IndeksMedija].Name, 1) == false)
                        {
                            sNizMedija[iBrojElemenata] = fajloviSlike[doNew.IndeksMedija].Name;
                            iVrstaMedija[iBrojElemenata] = 1;
                            iBrojElemenata++;
                        }
                        if (doNew.TipElementa == "Tekst" && doNew.IndeksMedija >= 0 && MedijDuplikat(sNizMedija, iVrstaMedija, fajloviSlike[doNew.IndeksMedija].Name, 1) == false)
                        {
                            sNizMedija[iBrojElemenata] = fajloviSlike[doNew.IndeksMedija].Name;
                            iVrstaMedija[iBrojElemenata] = 1;
                            iBrojElemenata++;
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Returns the FontFile value of each control in flpFonts, in panel order; every control
        /// there must be a DisplejObjekat. The array length equals the control count, so an empty
        /// panel gives an empty array.
        /// </summary>
        private string[] FontoviuProjektu()
        {
            string[] sFontovi = null;
            int iBrojElemenata = flpFonts.Controls.Count;
            sFontovi = new string[iBrojElemenata];

            for (int i = 0; i < flpFonts.Controls.Count; i++)
            {
                DisplejObjekat doNew = (DisplejObjekat)flpFonts.Controls[i];

                sFontovi[i] = doNew.FontFile;
            }

            return sFontovi;
        }
        #endregion


        /// <summary>
        /// Records the previous and new timeline index and refreshes the labels on the selected
        /// tab's panel. In sequencer mode it also moves the sequencer tab control to the same
        /// index, so the two stay aligned.
        /// </summary>
        private void tabControlTimeline_SelectedIndexChanged(object sender, EventArgs e)
        {
            TimeLineSelectedIndexStari = TimeLineSelectedIndex;
            TimeLineSelectedIndex = tabControlTimeline.SelectedIndex;
            TabPage tpNew = tabControlTimeline.SelectedTab;
            FlowLayoutPanel flpNew = (FlowLayoutPanel)tpNew.Controls[0];

            DodajLabeleNaVremenskuLiniju(flpNew);

            if (bSekvencerMod)
                this.tabControlSekvencer.SelectedIndex = this.tabControlTimeline.SelectedIndex;
        }

        /// <summary>
        /// Mirrors the timeline handler: refreshes the selected sequencer tab's labels, then moves
        /// the timeline tab control to the same index.
        /// </summary>
        private void tabControlSekvencer_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabPage tpNew = tabControlSekvencer.SelectedTab;
            FlowLayoutPanel flpNew = (FlowLayoutPanel)tpNew.Controls[0];

            DodajLabeleNaSekvencerVremenskuLiniju(flpNew);

            tabControlTimeline.SelectedIndex = tabControlSekvencer.SelectedIndex;
        }


        #region Comm & TCP port open/close functions
        /// <summary>
        /// Returns false when any active TCP connection on this machine has the given port as its
        /// remote port, and true otherwise, including when there are no connections. Only the
        /// remote end is compared.
        /// </summary>
        bool CheckIsPortAvailable(int port)
        {
            bool isPortAvailable = true;

            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
            System.Net.NetworkInformation.TcpConnectionInformation[] tcpConnInfoArray = properties.GetActiveTcpConnections();

            foreach (System.Net.NetworkInformation.TcpConnectionInformation tcpi in tcpConnInfoArray)
            {
                if (tcpi.RemoteEndPoint.Port == port)
                {
                    isPortAvailable = false;
                    break;
                }
            }

            return isPortAvailable;
        }


        /// <summary>
        /// Opens the link chosen by the bEthernet setting and returns true on failure and false on
        /// success, so callers test for an error rather than for success. Each failure path shows a
        /// message box owned by a fresh topmost form before returning.
        /// </summary>
        private bool OtvoriKomunikaciju()
        {
            bool bError = false;

            if (Properties.Settings.Default.bEthernet == false)
            {
                #region Open serial COM port
                // Port settings are applied only while the port is closed, since SerialPort
                // rejects a port name change on an open port; an already open port is used as it
                // is.
                if (SerijskaKom.comport.IsOpen == false)
                {

                    SerijskaKom.comport.DataBits = 8;
                    SerijskaKom.comport.StopBits = (StopBits)Enum.Parse(typeof(StopBits), "One");
                    SerijskaKom.comport.Parity = (Parity)Enum.Parse(typeof(Parity), "None");
                    SerijskaKom.comport.PortName = Properties.Settings.Default.PortName;
                    SerijskaKom.comport.BaudRate = Properties.Settings.Default.BaudRate;

                    // The reply buffer starts empty because comport_DataReceived appends every
                    // arrival to it.
                    bOcitaj = new byte[0];

                    // The handler is attached before opening so an early reply is not missed.
                    // ZatvoriKomunikaciju detaches it, so the two calls stay paired across each
                    // open and close.
                    SerijskaKom.comport.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(comport_DataReceived);
                    try // pokusava da otvori com port da se ne bi potlacila aplikacija
                    {
                        SerijskaKom.comport.Open();
                    }
                    catch
                    {
                        MessageBox.Show(new Form() { TopMost = true }, sComportAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                // This is checked again after the attempt, so a failed Open shows both messages
                // and sets the error result.
                if (SerijskaKom.comport.IsOpen == false)
                {
                    bError = true;
                    MessageBox.Show(new Form() { TopMost = true }, sCantOpenCOMPort + " " + SerijskaKom.comport.PortName, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                #endregion
            }
            else
            {
                #region Open TCP connection               
                try
                {
                    // Port 51200 is the fixed remote port. When an active connection already uses
                    // it, any previous client is closed before a new one is created.
                    if (CheckIsPortAvailable(51200) == false)
                    {
                        if (tcpclient != null)
                            tcpclient.Close();
                    }
                    // iTCPTimeout is in milliseconds: 3000 becomes 3.0 seconds for the connect
                    // wait, and the same value is used unchanged as the stream read timeout.
                    double secondsToWait = iTCPTimeout / 1000.0;
                    tcpclient = new TcpClient();
                    IAsyncResult ar = tcpclient.BeginConnect(sCurrentIPAddress, 51200, null, null);
                    System.Threading.WaitHandle wh = ar.AsyncWaitHandle;
                    // A connect that does not finish in time closes the client and throws, which
                    // the catch below turns into the error message and a true result. If the wait
                    // ends but the connect failed, GetStream throws on the unconnected client and
                    // lands in the same catch.
                    if (!ar.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(secondsToWait), false))
                    {
                        tcpclient.Close();
                        throw new TimeoutException();
                    }
                    // The read timeout set here limits the blocking read in UgasiDisplej.
                    stream = tcpclient.GetStream();
                    stream.ReadTimeout = iTCPTimeout;

                    bError = false;
                }
                catch
                {
                    bError = true;
                    MessageBox.Show(new Form() { TopMost = true }, sCantConnecttoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                #endregion
            }

            return bError;
        }


        /// <summary>
        /// Closes the TCP stream and client only when displejmod is not Stop. Then, whatever the
        /// bEthernet setting, it detaches the receive handler and closes the COM port if it is
        /// open.
        /// </summary>
        private void ZatvoriKomunikaciju()
        {
            if (Properties.Settings.Default.bEthernet == true)
            {
                #region Close TCP connection
                try
                {
                    if (displejmod != DisplejMod.Stop)
                    {
                        stream.Close();
                        tcpclient.Close();
                    }
                }
                catch
                {
                    MessageBox.Show(new Form() { TopMost = true }, sCantCloseTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                #endregion
            }


            if (SerijskaKom.comport.IsOpen == true)
            {
                #region Close serial COM port
                // Removing a new delegate works because delegate equality compares target and
                // method, so this undoes the subscription made in OtvoriKomunikaciju.
                SerijskaKom.comport.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(comport_DataReceived);
                SerijskaKom.comport.Close();
                #endregion
            }
        }


        /// <summary>
        /// Same as ZatvoriKomunikaciju, except that the TCP stream and client are closed whatever
        /// the value of displejmod.
        /// </summary>
        private void ZatvoriKomunikacijuLoadFromDisplay()
        {
            if (Properties.Settings.Default.bEthernet == true)
            {
                #region Close TCP connection
                try { stream.Close(); tcpclient.Close(); }
                catch
                {
                    MessageBox.Show(new Form() { TopMost = true }, sCantCloseTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                #endregion
            }


            if (SerijskaKom.comport.IsOpen == true)
            {
                #region Close serial COM port
                SerijskaKom.comport.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(comport_DataReceived);
                SerijskaKom.comport.Close();
                #endregion
            }
        }


        /// <summary>
        /// Sends the ENQbyte(8, 1) command over the active link and stores the reply in bOcitaj;
        /// the TCP stream must already have been opened by OtvoriKomunikaciju. Over TCP it reads up
        /// to 7 bytes into a 512-byte buffer, blocking for at most the stream read timeout, and
        /// failures show a message without being rethrown. Over serial it waits 50 ms and takes
        /// whatever bytes have arrived, leaving bOcitaj unchanged when none have.
        /// </summary>
        private void UgasiDisplej()
        {
            if (Properties.Settings.Default.bEthernet == true)
            {
                #region Undisplay over TCP/IP
                try
                {
                    byte[] bSend = ENQbyte(8, 1);
                    stream.Write(bSend, 0, bSend.Length);

                    bOcitaj = new byte[512];
                    stream.Read(bOcitaj, 0, 7);
                }
                catch
                {
                    MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                #endregion
            }
            else
            {
                #region Undisplay over COM port
                byte[] bSend = ENQbyte(8, 1);//Undisplay
                SerijskaKom.comport.Write(bSend, 0, bSend.Length);
                Thread.Sleep(50);
                if (SerijskaKom.comport.BytesToRead > 0)
                {
                    bOcitaj = new byte[SerijskaKom.comport.BytesToRead];
                    SerijskaKom.comport.Read(bOcitaj, 0, bOcitaj.Length);
                }
                #endregion
            }
        }


        /// <summary>
        /// Serial only: drains pending input into a scratch array, then discards both driver
        /// buffers so the next command starts with no stale reply. BytesToRead throws on a closed
        /// SerialPort, so the port must be open.
        /// </summary>
        private void OcistiSerijskeBafere()
        {
            if (Properties.Settings.Default.bEthernet == false)
            {
                #region Ocisti serijske bafere
                int iBroj = SerijskaKom.comport.BytesToRead;
                if (iBroj > 0)
                {
                    byte[] bTemp = new byte[iBroj];
                    SerijskaKom.comport.Read(bTemp, 0, iBroj);
                }

                SerijskaKom.comport.DiscardInBuffer();
                SerijskaKom.comport.DiscardOutBuffer();
                #endregion
            }
        }


        /// <summary>
        /// Serial only: sends ENQbyte(8, 13) and stores any reply that arrives within 50 ms in
        /// bOcitaj. A closed port is first configured from settings and opened without attaching
        /// comport_DataReceived, and it is left open afterwards. If the port still cannot open,
        /// only the message is shown and nothing is sent. With bEthernet set, the method does
        /// nothing.
        /// </summary>
        private void SetujPrvuListu()
        {
            if (Properties.Settings.Default.bEthernet == false)
            {
                byte[] bSend = ENQbyte(8, 13);//Set Display List
                if (SerijskaKom.comport.IsOpen == true)
                {
                    SerijskaKom.comport.Write(bSend, 0, bSend.Length);
                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        bOcitaj = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(bOcitaj, 0, bOcitaj.Length);
                    }
                }
                else
                {
                    SerijskaKom.comport.DataBits = 8;
                    SerijskaKom.comport.StopBits = (StopBits)Enum.Parse(typeof(StopBits), "One");
                    SerijskaKom.comport.Parity = (Parity)Enum.Parse(typeof(Parity), "None");
                    SerijskaKom.comport.PortName = Properties.Settings.Default.PortName;
                    SerijskaKom.comport.BaudRate = Properties.Settings.Default.BaudRate;

                    try // pokusava da otvori com port da se ne bi potlacila aplikacija
                    {
                        SerijskaKom.comport.Open();
                    }
                    catch
                    {
                        MessageBox.Show(new Form() { TopMost = true }, sComportAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    if (SerijskaKom.comport.IsOpen == true)
                    {
                        SerijskaKom.comport.Write(bSend, 0, bSend.Length);
                        Thread.Sleep(50);
                        if (SerijskaKom.comport.BytesToRead > 0)
                        {
                            bOcitaj = new byte[SerijskaKom.comport.BytesToRead];
                            SerijskaKom.comport.Read(bOcitaj, 0, bOcitaj.Length);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Same flow as SetujPrvuListu with the command ENQbyte(8, 19): serial only, opens the port
        /// from settings if needed, leaves it open, and reads whatever reply arrived after 50 ms.
        /// </summary>
        private void ResetujDisplej()
        {
            if (Properties.Settings.Default.bEthernet == false)
            {
                byte[] bSend = ENQbyte(8, 19);//Display Reset
                if (SerijskaKom.comport.IsOpen == true)
                {
                    SerijskaKom.comport.Write(bSend, 0, bSend.Length);
                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        bOcitaj = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(bOcitaj, 0, bOcitaj.Length);
                    }
                }
                else
                {
                    SerijskaKom.comport.DataBits = 8;
                    SerijskaKom.comport.StopBits = (StopBits)Enum.Parse(typeof(StopBits), "One");
                    SerijskaKom.comport.Parity = (Parity)Enum.Parse(typeof(Parity), "None");
                    SerijskaKom.comport.PortName = Properties.Settings.Default.PortName;
                    SerijskaKom.comport.BaudRate = Properties.Settings.Default.BaudRate;

                    try // pokusava da otvori com port da se ne bi potlacila aplikacija
                    {
                        SerijskaKom.comport.Open();
                    }
                    catch
                    {
                        MessageBox.Show(new Form() { TopMost = true }, sComportAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    if (SerijskaKom.comport.IsOpen == true)
                    {
                        SerijskaKom.comport.Write(bSend, 0, bSend.Length);
                        Thread.Sleep(50);
                        if (SerijskaKom.comport.BytesToRead > 0)
                        {
                            bOcitaj = new byte[SerijskaKom.comport.BytesToRead];
                            SerijskaKom.comport.Read(bOcitaj, 0, bOcitaj.Length);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Blocks the calling thread for at least iMilisekunde milliseconds by comparing Stopwatch
        /// timestamps, sleeping 1 ms between checks. The target is measured in ticks: with a
        /// Frequency of 10,000,000 and 5 ms, iRazlika = 10,000 × 5 = 50,000 ticks. Zero or a
        /// negative value returns after the first check, and the actual wait can overshoot by the
        /// sleep granularity.
        /// </summary>
        private void Cekaj(double iMilisekunde)
        {
            long iStart = 0, iEnd = 0;
            double iRazlika = (System.Diagnostics.Stopwatch.Frequency / 1000.0) * iMilisekunde;
            iStart = System.Diagnostics.Stopwatch.GetTimestamp();

            while (true)
            {
                iEnd = System.Diagnostics.Stopwatch.GetTimestamp();
                if (iEnd >= (iStart + iRazlika))
                {
                    iStart = System.Diagnostics.Stopwatch.GetTimestamp();
                    break;
                }
                Thread.Sleep(1);
            }
        }


        /// <summary>
        /// SerialPort raises this on a worker thread, not the UI thread. Each call appends the
        /// bytes available at that moment to bOcitaj through DodajuBajtNiz, so a reply split across
        /// several events accumulates and is checked as a whole. bENQReading selects the check:
        /// ValidENQ, or ValidSOH followed by copying the payload into bOcitaniPodaciIzSOH. Every
        /// arrival resets iBrojacCekanjaCOM. A frame that passes its check also resets
        /// iBrojacPonavljanjaCOM and sets bOcitaoCOM.
        /// </summary>
        private void comport_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            bReceivedCOM = new byte[SerijskaKom.comport.BytesToRead];
            iProcitano = SerijskaKom.comport.Read(bReceivedCOM, 0, bReceivedCOM.Length);
            bOcitaj = DodajuBajtNiz(bOcitaj, bReceivedCOM);

            if (bENQReading == true)
            {
                iBrojacCekanjaCOM = 0;

                if (ValidENQ(bOcitaj) == true)
                {
                    iBrojacPonavljanjaCOM = 0;
                    bOcitaoCOM = true;
                }
            }
            else
            {
                iBrojacCekanjaCOM = 0;
                if (ValidSOH(bOcitaj) == true)
                {
                    bOcitaniPodaciIzSOH = ExtractSOHData(bOcitaj);
                    iBrojacPonavljanjaCOM = 0;
                    bOcitaoCOM = true;
                }
            }
        }


        /// <summary>
        /// Returns the bytes between a 7-byte head and a 2-byte tail: a 12-byte frame yields 3
        /// bytes taken from indices 7 to 9. Frames of 9 bytes or fewer give an empty array rather
        /// than an error.
        /// </summary>
        private byte[] ExtractSOHData(byte[] bSOH)
        {
            byte[] bData = new byte[0];

            if (bSOH.Length > 9)
            {
                bData = new byte[bSOH.Length - 9];
                for (int i = 0; i < bData.Length; i++)
                    bData[i] = bSOH[i + 7];
            }

            return bData;
        }

        #endregion
    }
}
