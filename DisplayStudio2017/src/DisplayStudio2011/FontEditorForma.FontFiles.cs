/*
 * Edits and stores the DNT font byte arrays held in bFontBajtovi, where sFontovi holds each font's
 * file name and iFontEncodings its encoding at the same index, for an editor that shows two fonts
 * at once (the first chosen by iRbrFonta and cmbFont, the second by iRbrFonta2 and cmbFont2).
 * Character shifting and the fixed/proportional switch rewrite a font's bytes in memory. Save,
 * save-as, rename and delete then change the files under sAppFolder, whose three-digit name prefix
 * save-as and delete keep equal to the list index. After each such file change the main form's
 * library is rebuilt with its main loop stopped, in one fixed sequence. Export writes the raw
 * bytes to a chosen path without that rebuild.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;

namespace DisplayStudio2011
{
    public partial class FontEditorForma : Form
    {
        /// <summary>
        /// Applies the pending horizontal (iHorizontalaTrenutno2) and vertical
        /// (iVertikalaTrenutno2) shift to every character of the second font, in place. Layout read
        /// here: byte 0 is the width, byte 1 the height, then one bitmap block per character from
        /// code 32, each row iSirinaKarakteraBajtova bytes with the leftmost pixel in the high bit.
        /// Proportional fonts follow each block with one width byte. The horizontal pass runs first
        /// and writes its result back, so the vertical pass sees the already shifted bitmaps.
        /// </summary>
        void PrihvatiPomeranjeFonta2()
        {
            // This is the same array object as the list entry, so every CopyTo below edits the
            // stored font directly.
            byte[] bElementNiza = bFontBajtovi[iRbrFonta2];

            Boolean bWideByte = false;
            int iSirinaKarakteraBajtova;

            // Bytes per pixel row; it stays 1 for a proportional font whose byte 0 is 0.
            iSirinaKarakteraBajtova = 1;

            iVisinaFonta2 = bElementNiza[1];

            // Byte 0 from 1 to 127 marks a fixed-width font of that many pixels; the row rounds up
            // to whole bytes, e.g. width 12 gives Ceiling(12/8) = 2 bytes.
            if ((bElementNiza[0] > 0) & (bElementNiza[0] < 128))
            {
                iSirinaFonta2 = bFontBajtovi[iRbrFonta2][0];
                iSirinaKarakteraBajtova = (int)Math.Ceiling((decimal)iSirinaFonta2 / 8);
            }
            else
            {
                // Byte 0 of 0, or of 128 and above, marks a proportional font; 128 + n - 1 encodes
                // n bytes per row, e.g. 129 gives 2, while 0 keeps 1. The pixel width then comes
                // from each character, not from the header.
                bWideByte = true;
                if (bElementNiza[0] >= 128) iSirinaKarakteraBajtova = bElementNiza[0] - 128 + 1;
            }

            // Scratch buffer for one character's bitmap, reused for every character and in both
            // passes.
            byte[] bKaraktera = new byte[(iVisinaFonta2 * iSirinaKarakteraBajtova)];

            Boolean bImaLiDovoljnoBajtovaZaFont = false;

            // A zero offset skips this pass, leaving the bytes untouched.
            if (iHorizontalaTrenutno2 != 0)
            {
                // Walks codes 32 to 255 and stops at the first character whose block does not fit,
                // so fonts ending before 255 are handled without knowing their last code.
                for (int iBrojac = 32; iBrojac < 256; iBrojac++)
                {
                    for (int iBrojac1 = 0; iBrojac1 < iVisinaFonta2; iBrojac1++)
                    {
                        if (bWideByte)
                        {
                            // The test compares the index of the character's width byte with the
                            // array length. Example: height 8 and 1 byte per row give 9-byte
                            // blocks, so code 34 starts at 2 + 2*9 = 20 and its width byte sits at
                            // 28.
                            if ((iBrojac - 32) * (iVisinaFonta2 * iSirinaKarakteraBajtova + 1) + 2 + iVisinaFonta2 * iSirinaKarakteraBajtova < bElementNiza.Length)
                            {
                                bImaLiDovoljnoBajtovaZaFont = true;
                            }
                            else
                            {
                                bImaLiDovoljnoBajtovaZaFont = false;
                            }
                        }
                        else
                        {
                            // Fixed blocks carry no width byte, so this strict test needs at least
                            // one byte after the character's bitmap; with trailing encoding bytes
                            // present, the last character still passes.
                            if ((iBrojac - 32) * iVisinaFonta2 * iSirinaKarakteraBajtova + 2 + iVisinaFonta2 * iSirinaKarakteraBajtova < bElementNiza.Length)
                            {
                                bImaLiDovoljnoBajtovaZaFont = true;
                            }
                            else
                            {
                                bImaLiDovoljnoBajtovaZaFont = false;
                            }

                        }

                        // The fit test does not depend on the row, so it fails on the first row
                        // and no partial character is written.
                        if (!bImaLiDovoljnoBajtovaZaFont) break;

                        for (int iSirinaBajta = 0; iSirinaBajta < iSirinaKarakteraBajtova; iSirinaBajta++)
                        {
                            if (bWideByte)
                            {
                                // Copies row iBrojac1 into the scratch buffer; the source offset
                                // skips the two header bytes and the blocks of all earlier
                                // characters.
                                bKaraktera[(iBrojac1 * iSirinaKarakteraBajtova) + iSirinaBajta] = bElementNiza[(iBrojac - 32) * (iVisinaFonta2 * iSirinaKarakteraBajtova + 1) + 2 + iBrojac1 * iSirinaKarakteraBajtova + iSirinaBajta];
                                // For a proportional font the shift works within the character's
                                // own width byte, so iSirinaFonta2 is overwritten for each
                                // character and keeps the last processed width afterwards.
                                iSirinaFonta2 = bElementNiza[(iBrojac - 32) * (iVisinaFonta2 * iSirinaKarakteraBajtova + 1) + 2 + (iVisinaFonta2 * iSirinaKarakteraBajtova)];
                            }
                            else
                            {
                                // Fixed blocks sit back to back, exactly one bitmap size apart.
                                bKaraktera[(iBrojac1 * iSirinaKarakteraBajtova) + iSirinaBajta] = bElementNiza[(iBrojac - 32) * iVisinaFonta2 * iSirinaKarakteraBajtova + 2 + iBrojac1 * iSirinaKarakteraBajtova + iSirinaBajta];
                            }
                        }
                        // One pixel row as bits, index 0 being the leftmost pixel. It is sized to
                        // the full row bytes, so bits past the pixel width stay false.
                        BitArray baKarakter = new BitArray(iSirinaKarakteraBajtova * 8);

                        for (int iI = 0; iI < iSirinaFonta2; iI++)
                        {
                            // Pixel iI lives in byte iI/8 at bit 7 - iI%8, e.g. pixel 10 is in
                            // byte 1 under mask 0x20.
                            if (((bKaraktera[iBrojac1 * iSirinaKarakteraBajtova + (iI / 8)] >> (7 - (iI % 8)) & 1) == 1))
                                baKarakter[iI] = true; else baKarakter[iI] = false;
                        }

                        // A negative offset moves pixels left: pixel i takes pixel i - offset.
                        // Ascending order reads each source before it is overwritten, because the
                        // source index is higher. Example: offset -2 and width 8 make pixels 0..5
                        // take 2..7, and pixels 6 and 7 go blank.
                        if (iHorizontalaTrenutno2 < 0)
                        {

                            for (int iI = 0; iI < iSirinaFonta2; iI++)
                            {
                                if (iI + (-1 * iHorizontalaTrenutno2) < iSirinaFonta2)
                                    baKarakter[iI] = baKarakter[iI + (-1 * iHorizontalaTrenutno2)];
                                else baKarakter[iI] = false;
                            }
                        }


                        // A positive offset moves pixels right, so the loop runs from the right
                        // edge down to keep unread sources intact. The leftmost offset pixels go
                        // blank, and pixels pushed past the width are dropped, not wrapped.
                        if (iHorizontalaTrenutno2 > 0)
                        {
                            for (int iI = iSirinaFonta2 - 1; iI >= 0; iI--)
                            {
                                if (iI - (iHorizontalaTrenutno2) >= 0)
                                    baKarakter[iI] = baKarakter[iI - (iHorizontalaTrenutno2)];
                                else baKarakter[iI] = false;

                            }
                        }

                        // The row bytes are cleared before the rebuild, so bits beyond the pixel
                        // width end up zero even if they were set before.
                        for (int iI = 0; iI < iSirinaKarakteraBajtova; iI++)
                        {
                            bKaraktera[(iBrojac1 * iSirinaKarakteraBajtova) + iI] = 0;
                        }

                        for (int iI = 0; iI < iSirinaFonta2; iI++)
                        {
                            // Sets bit 7 - iI%8 by adding 2^(7 - iI%8). Adding works as OR here
                            // because each bit is added at most once after the clear.
                            if (baKarakter[iI]) bKaraktera[(iBrojac1 * iSirinaKarakteraBajtova) + iI / 8] = (byte)(bKaraktera[(iBrojac1 * iSirinaKarakteraBajtova) + iI / 8] + System.Math.Pow(2, 7 - (iI % 8)));
                        }
                    }

                    // Ends the walk as soon as a block did not fit; every earlier character has
                    // already been written back.
                    if (!bImaLiDovoljnoBajtovaZaFont) break;

                    if (bWideByte)
                    {
                        // Writes the shifted bitmap over the character's block. A proportional
                        // block's width byte lies after the copied range and keeps its value.
                        bKaraktera.CopyTo(bElementNiza, ((iBrojac - 32) * (iVisinaFonta2 * iSirinaKarakteraBajtova + 1) + 2));
                    }

                    else
                    {
                        // Fixed block offset, matching the read offset above.
                        bKaraktera.CopyTo(bElementNiza, ((iBrojac - 32) * iVisinaFonta2 * iSirinaKarakteraBajtova + 2));
                    }

                }

            }


            // The vertical pass moves whole row bytes, so it needs no bit handling. It uses the
            // same fit test and early stop as the horizontal pass.
            if (iVertikalaTrenutno2 != 0)
            {
                for (int iBrojac = 32; iBrojac < 256; iBrojac++)
                {
                    if (bWideByte)
                    {
                        if ((iBrojac - 32) * (iVisinaFonta2 * iSirinaKarakteraBajtova + 1) + 2 + iVisinaFonta2 * iSirinaKarakteraBajtova < bElementNiza.Length)
                        {
                            bImaLiDovoljnoBajtovaZaFont = true;
                        }
                        else
                        {
                            bImaLiDovoljnoBajtovaZaFont = false;
                        }
                    }
                    else
                    {
                        if ((iBrojac - 32) * iVisinaFonta2 * iSirinaKarakteraBajtova + 2 + iVisinaFonta2 * iSirinaKarakteraBajtova < bElementNiza.Length)
                        {
                            bImaLiDovoljnoBajtovaZaFont = true;
                        }
                        else
                        {
                            bImaLiDovoljnoBajtovaZaFont = false;
                        }

                    }

                    if (!bImaLiDovoljnoBajtovaZaFont) break;

                    if (bWideByte)
                    {
                        // Loads the character's bitmap through IskopirajIzNiza from the block
                        // offset, using the scratch buffer's length.
                        bKaraktera = IskopirajIzNiza(bElementNiza, (iBrojac - 32) * (iVisinaFonta2 * iSirinaKarakteraBajtova + 1) + 2, bKaraktera.Length);
                    }
                    else
                    {
                        bKaraktera = IskopirajIzNiza(bElementNiza, (iBrojac - 32) * iVisinaFonta2 * iSirinaKarakteraBajtova + 2, bKaraktera.Length);
                    }

                    // A negative offset moves rows up: row i takes row i - offset, scanned
                    // top-down so the sources below are read before they are overwritten. Example:
                    // height 8 and offset -3 make rows 0..4 take rows 3..7, and rows 5..7 become
                    // zero.
                    if (iVertikalaTrenutno2 < 0)
                    {

                        for (int iI = 0; iI < iVisinaFonta2; iI++)
                        {

                            for (int iJ = 0; iJ < iSirinaKarakteraBajtova; iJ++)
                            {
                                if (iI + (-1 * iVertikalaTrenutno2) < iVisinaFonta2)
                                    bKaraktera[(iI * iSirinaKarakteraBajtova) + iJ] = bKaraktera[((iI + (-1 * iVertikalaTrenutno2)) * iSirinaKarakteraBajtova) + iJ];
                                else bKaraktera[(iI * iSirinaKarakteraBajtova) + iJ] = 0;
                            }

                        }

                    }


                    // A positive offset moves rows down, scanned bottom-up. The top offset rows
                    // become zero, and rows pushed past the height are lost.
                    if (iVertikalaTrenutno2 > 0)
                    {
                        for (int iI = iVisinaFonta2 - 1; iI >= 0; iI--)
                        {

                            for (int iJ = 0; iJ < iSirinaKarakteraBajtova; iJ++)
                            {
                                if (iI - iVertikalaTrenutno2 >= 0)
                                    bKaraktera[(iI * iSirinaKarakteraBajtova) + iJ] = bKaraktera[((iI - iVertikalaTrenutno2) * iSirinaKarakteraBajtova) + iJ];
                                else bKaraktera[(iI * iSirinaKarakteraBajtova) + iJ] = 0;
                            }

                        }

                    }


                    // Writes the moved rows back at the same block offset used for the read.
                    if (bWideByte)
                    {
                        bKaraktera.CopyTo(bElementNiza, ((iBrojac - 32) * (iVisinaFonta2 * iSirinaKarakteraBajtova + 1) + 2));
                    }
                    else
                    {
                        bKaraktera.CopyTo(bElementNiza, ((iBrojac - 32) * iVisinaFonta2 * iSirinaKarakteraBajtova + 2));
                    }

                }

            }

            // Stores the array back in its slot; the edits above were already made on this same
            // array.
            bFontBajtovi[iRbrFonta2] = bElementNiza;
        }

        /// <summary>
        /// Saves the first font to its library file and rebuilds the main form's library.
        /// </summary>
        private void btnZapamti_Click(object sender, EventArgs e)
        {
            ZapamtiFont();
        }

        private void btnZapamti2_Click(object sender, EventArgs e)
        {
            ZapamtiFont2();
        }

        /// <summary>
        /// Overwrites the first font's library file with its current bytes, then rebuilds the main
        /// form's library. The file name and the bytes are both taken at iRbrFonta, so sFontovi and
        /// bFontBajtovi must stay aligned by index.
        /// </summary>
        private void ZapamtiFont()
        {

            string sFontFile = sAppFolder + sFontovi[iRbrFonta];

            // Removing the old file first leaves a new file holding exactly the array's bytes.
            if (System.IO.File.Exists(sFontFile))
            {
                System.IO.File.Delete(sFontFile);
            }

            FileStream fsFile = new FileStream(sFontFile, FileMode.Create, FileAccess.Write);

            // Writes the whole array: the header, every block and any trailing encoding bytes.
            fsFile.Write(bFontBajtovi[iRbrFonta], 0, bFontBajtovi[iRbrFonta].Length);

            fsFile.Close();

            // Ugasi "MainLoop"

            mainform.UgasiMainLoop();

            // While the main loop is off, the library is reloaded and its panel is cleared and
            // refilled type by type. Fonts are reloaded after the file write and before they are
            // listed and before text objects are reindexed against them.
            mainform.UcitajBiblioteku();

            // Clear "FLP" control.

            mainform.flpLibrary.Controls.Clear();

            // "Reload" content and put it in to "FLP" control.

            mainform.UbaciSlikeuListu();

            mainform.UbaciAnimacijeuListu();

            mainform.UbaciUgradjenePrelazeuListu();

            mainform.UbaciPrelazeuListu();

            mainform.UbaciTekstPaneleuListu();

            mainform.UcitajFontove();

            mainform.UbaciFontoveuListu();

            mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();

            mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();

            // Sequencer subprograms are listed only when the main form is in sequencer mode.
            if (mainform.bSekvencerMod)
            {
                mainform.UbaciSekvencerPodprogrameUListu();
            }

            // "Reload" content and put it in to "FLP" control.

            mainform.PrikaziFontove();

            // Ukljuci "MainLoop"

            mainform.UkljuciMainLoop();

        }

        /// <summary>
        /// Same as ZapamtiFont, but for the second font selected by iRbrFonta2.
        /// </summary>
        private void ZapamtiFont2()
        {

            string sFontFile = sAppFolder + sFontovi[iRbrFonta2];

            if (System.IO.File.Exists(sFontFile))
            {
                System.IO.File.Delete(sFontFile);
            }

            FileStream fsFile = new FileStream(sFontFile, FileMode.Create, FileAccess.Write);

            fsFile.Write(bFontBajtovi[iRbrFonta2], 0, bFontBajtovi[iRbrFonta2].Length);

            fsFile.Close();

            // Ugasi "MainLoop"

            mainform.UgasiMainLoop();

            mainform.UcitajBiblioteku();

            // Clear "FLP" control.

            mainform.flpLibrary.Controls.Clear();

            // "Reload" content and put it in to "FLP" control.

            mainform.UbaciSlikeuListu();

            mainform.UbaciAnimacijeuListu();

            mainform.UbaciUgradjenePrelazeuListu();

            mainform.UbaciPrelazeuListu();

            mainform.UbaciTekstPaneleuListu();

            mainform.UcitajFontove();

            mainform.UbaciFontoveuListu();

            mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();

            mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();

            if (mainform.bSekvencerMod)
            {
                mainform.UbaciSekvencerPodprogrameUListu();
            }

            // "Reload" content and put it in to "FLP" control.

            mainform.PrikaziFontove();

            // Ukljuci "MainLoop"

            mainform.UkljuciMainLoop();

        }

        /// <summary>
        /// Writes every font in sFontovi to its file, pairing name iI with bytes iI, then rebuilds
        /// the library once after all the writes.
        /// </summary>
        private void ZapamtiFontove()
        {

            for (int iI = 0; iI < sFontovi.Count; iI++)
            {

                string sFontFile = sAppFolder + sFontovi[iI];

                if (System.IO.File.Exists(sFontFile))
                {
                    System.IO.File.Delete(sFontFile);
                }

                FileStream fsFile = new FileStream(sFontFile, FileMode.Create, FileAccess.Write);

                fsFile.Write(bFontBajtovi[iI], 0, bFontBajtovi[iI].Length);

                fsFile.Close();
            }

            // Ugasi "MainLoop"

            mainform.UgasiMainLoop();

            mainform.UcitajBiblioteku();

            // Clear "FLP" control.

            mainform.flpLibrary.Controls.Clear();

            // "Reload" content and put it in to "FLP" control.

            mainform.UbaciSlikeuListu();

            mainform.UbaciAnimacijeuListu();

            mainform.UbaciUgradjenePrelazeuListu();

            mainform.UbaciPrelazeuListu();

            mainform.UbaciTekstPaneleuListu();

            mainform.UcitajFontove();

            mainform.UbaciFontoveuListu();

            mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();

            mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();

            if (mainform.bSekvencerMod)
            {
                mainform.UbaciSekvencerPodprogrameUListu();
            }

            // "Reload" content and put it in to "FLP" control.

            mainform.PrikaziFontove();

            // Ukljuci "MainLoop"

            mainform.UkljuciMainLoop();

        }

        /// <summary>
        /// Saves the first font's bytes as a new library entry. The file prefix is the current font
        /// count padded to three digits, which equals the index the entry gets when it is appended.
        /// Example: with 7 fonts, the name Bold becomes 007Bold.dnt at index 7.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveAsNewRenameDialog dlgSaveAsNewRename = new SaveAsNewRenameDialog();
            dlgSaveAsNewRename.forma = this;
            dlgSaveAsNewRename.Text = sSaveElementAsNew;

            // The dialog opens with the current name and receives the list of existing names
            // through sPostojeciElementi.
            dlgSaveAsNewRename.tbImeElementa.Text = cmbFont.SelectedItem.ToString();

            dlgSaveAsNewRename.sPostojeciElementi = sFontovi;

            if (dlgSaveAsNewRename.ShowDialog() == DialogResult.OK)
            {
                string sPomocniBrojOAR = (sFontovi.Count).ToString().PadLeft(3, '0');

                string sFontFile = sAppFolder + sPomocniBrojOAR + dlgSaveAsNewRename.tbImeElementa.Text + ".dnt";

                if (System.IO.File.Exists(sFontFile))
                {
                    System.IO.File.Delete(sFontFile);
                }

                FileStream fsFile = new FileStream(sFontFile, FileMode.Create, FileAccess.Write);

                fsFile.Write(bFontBajtovi[iRbrFonta], 0, bFontBajtovi[iRbrFonta].Length);

                fsFile.Close();


                // Cuts the path after the last backslash, leaving e.g. 007Bold.dnt for sFontovi.
                int iDuzinaStringa = sFontFile.LastIndexOf("\\");
                sFontFile = sFontFile.Substring(iDuzinaStringa + 1);

                sFontovi.Add(sFontFile);

                // Added and 'Encoding' for new font;
                iFontEncodings.Add(iFontEncodings[iRbrFonta]);

                // DodajFontuNiz gets the bare file name after both sFontovi and iFontEncodings
                // have been appended. The new encoding is copied from the font being saved.
                DodajFontuNiz(sFontFile);

                // The display name drops the prefix and the suffix: in 007Bold.dnt, LastIndexOf
                // gives 7 and Substring(3, 4) gives Bold.
                iDuzinaStringa = sFontFile.LastIndexOf(".dnt");
                sFontFile = sFontFile.Substring(3, iDuzinaStringa - 3);

                // Both combo boxes list every font, so their item indices match sFontovi.
                cmbFont.Items.Add(sFontFile);
                cmbFont2.Items.Add(sFontFile);

                // Comparing fonts needs at least two of them.
                if (cmbFont.Items.Count > 1) CompareFontsToolStripMenuItem.Enabled = true;

                // Ugasi "MainLoop"

                mainform.UgasiMainLoop();

                mainform.UcitajBiblioteku();

                // Clear "FLP" control.

                mainform.flpLibrary.Controls.Clear();

                // "Reload" content and put it in to "FLP" control.

                mainform.UbaciSlikeuListu();

                mainform.UbaciAnimacijeuListu();

                mainform.UbaciUgradjenePrelazeuListu();

                mainform.UbaciPrelazeuListu();

                mainform.UbaciTekstPaneleuListu();

                mainform.UcitajFontove();

                mainform.UbaciFontoveuListu();

                mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();

                mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();

                if (mainform.bSekvencerMod)
                {
                    mainform.UbaciSekvencerPodprogrameUListu();
                }

                // "Reload" content and put it in to "FLP" control.

                mainform.PrikaziFontove();

                // Ukljuci "MainLoop"

                mainform.UkljuciMainLoop();

            }

        }

        /// <summary>
        /// Same as the first font's save-as, but it copies the second font's bytes and encoding.
        /// </summary>
        private void saveAsToolStripMenuItem2_Click(object sender, EventArgs e)
        {

            SaveAsNewRenameDialog dlgSaveAsNewRename = new SaveAsNewRenameDialog();
            dlgSaveAsNewRename.forma = this;
            dlgSaveAsNewRename.Text = sSaveElementAsNew;

            dlgSaveAsNewRename.tbImeElementa.Text = cmbFont2.SelectedItem.ToString();

            dlgSaveAsNewRename.sPostojeciElementi = sFontovi;

            if (dlgSaveAsNewRename.ShowDialog() == DialogResult.OK)
            {
                string sPomocniBrojOAR = (sFontovi.Count).ToString().PadLeft(3, '0');

                string sFontFile = sAppFolder + sPomocniBrojOAR + dlgSaveAsNewRename.tbImeElementa.Text + ".dnt";

                if (System.IO.File.Exists(sFontFile))
                {
                    System.IO.File.Delete(sFontFile);
                }

                FileStream fsFile = new FileStream(sFontFile, FileMode.Create, FileAccess.Write);

                fsFile.Write(bFontBajtovi[iRbrFonta2], 0, bFontBajtovi[iRbrFonta2].Length);

                fsFile.Close();


                int iDuzinaStringa = sFontFile.LastIndexOf("\\");
                sFontFile = sFontFile.Substring(iDuzinaStringa + 1);

                sFontovi.Add(sFontFile);

                // Added and 'Encoding' for new font;
                iFontEncodings.Add(iFontEncodings[iRbrFonta2]);

                DodajFontuNiz(sFontFile);

                iDuzinaStringa = sFontFile.LastIndexOf(".dnt");
                sFontFile = sFontFile.Substring(3, iDuzinaStringa - 3);

                cmbFont.Items.Add(sFontFile);
                cmbFont2.Items.Add(sFontFile);

                // Ugasi "MainLoop"

                mainform.UgasiMainLoop();

                mainform.UcitajBiblioteku();

                // Clear "FLP" control.

                mainform.flpLibrary.Controls.Clear();

                // "Reload" content and put it in to "FLP" control.

                mainform.UbaciSlikeuListu();

                mainform.UbaciAnimacijeuListu();

                mainform.UbaciUgradjenePrelazeuListu();

                mainform.UbaciPrelazeuListu();

                mainform.UbaciTekstPaneleuListu();

                mainform.UcitajFontove();

                mainform.UbaciFontoveuListu();

                mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();

                mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();

                if (mainform.bSekvencerMod)
                {
                    mainform.UbaciSekvencerPodprogrameUListu();
                }

                // "Reload" content and put it in to "FLP" control.

                mainform.PrikaziFontove();

                // Ukljuci "MainLoop"

                mainform.UkljuciMainLoop();

            }
        }

        /// <summary>
        /// Exports the first font's raw bytes to a .dnt file the user picks. The dialog opens in
        /// the last export folder, or in the personal documents folder if none has been used yet,
        /// and it asks before overwriting.
        /// </summary>
        private void exportDntFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog fdSaveDialog = new SaveFileDialog();

            fdSaveDialog.AddExtension = true;
            fdSaveDialog.CheckFileExists = false;
            fdSaveDialog.CheckPathExists = true;
            fdSaveDialog.DefaultExt = "dnt";
            fdSaveDialog.FileName = cmbFont.SelectedItem.ToString();
            fdSaveDialog.Filter = "DNT Font file (*.dnt)|*.dnt";
            fdSaveDialog.FilterIndex = 1;

            if (Zadnjifolder.Length > 0)
            {
                fdSaveDialog.InitialDirectory = Zadnjifolder;
            }
            else fdSaveDialog.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            fdSaveDialog.OverwritePrompt = true;
            fdSaveDialog.ValidateNames = true;
            fdSaveDialog.Title = "Save DNT Font As...";

            DialogResult res = fdSaveDialog.ShowDialog(this);

            if (res == DialogResult.OK)
            {

                Cursor RealCursor;

                RealCursor = this.Cursor;

                // The wait cursor is shown during the write, and the previous cursor is restored
                // afterwards.
                this.Cursor = Cursors.WaitCursor;

                // Remembers the chosen folder for the next export dialog.
                Zadnjifolder = Path.GetDirectoryName(fdSaveDialog.FileName);

                string ext = Path.GetExtension(fdSaveDialog.FileName);

                // FileMode.Create truncates an existing file, so the export holds exactly the
                // font's bytes. sFontovi and the library stay unchanged.
                FileStream fsFile = new FileStream(fdSaveDialog.FileName, FileMode.Create, FileAccess.Write);
                fsFile.Write(bFontBajtovi[iRbrFonta], 0, bFontBajtovi[iRbrFonta].Length);
                fsFile.Close();


                this.Cursor = RealCursor;

            }

        }

        /// <summary>
        /// Same export, but for the second font.
        /// </summary>
        private void exportDntFontToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            SaveFileDialog fdSaveDialog = new SaveFileDialog();

            fdSaveDialog.AddExtension = true;
            fdSaveDialog.CheckFileExists = false;
            fdSaveDialog.CheckPathExists = true;
            fdSaveDialog.DefaultExt = "dnt";
            fdSaveDialog.FileName = cmbFont2.SelectedItem.ToString();
            fdSaveDialog.Filter = "DNT Font file (*.dnt)|*.dnt";
            fdSaveDialog.FilterIndex = 1;

            if (Zadnjifolder.Length > 0)
            {
                fdSaveDialog.InitialDirectory = Zadnjifolder;
            }
            else fdSaveDialog.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            fdSaveDialog.OverwritePrompt = true;
            fdSaveDialog.ValidateNames = true;
            fdSaveDialog.Title = "Save DNT Font As...";

            DialogResult res = fdSaveDialog.ShowDialog(this);

            if (res == DialogResult.OK)
            {

                Cursor RealCursor;

                RealCursor = this.Cursor;

                this.Cursor = Cursors.WaitCursor;

                Zadnjifolder = Path.GetDirectoryName(fdSaveDialog.FileName);

                string ext = Path.GetExtension(fdSaveDialog.FileName);

                FileStream fsFile = new FileStream(fdSaveDialog.FileName, FileMode.Create, FileAccess.Write);
                fsFile.Write(bFontBajtovi[iRbrFonta2], 0, bFontBajtovi[iRbrFonta2].Length);
                fsFile.Close();


                this.Cursor = RealCursor;

            }

        }

        /// <summary>
        /// Moves FilepathOld to FilepathNew only if the old file exists; a missing source is
        /// skipped without notice. FileInfo.MoveTo throws if the destination already exists.
        /// </summary>
        private void FileRename(string FilepathOld, string FilepathNew)
        {

            FileInfo fiRname = new FileInfo(FilepathOld);

            if (fiRname.Exists == true)
            {
                fiRname.MoveTo(FilepathNew);
            }

        }

        /// <summary>
        /// Renames the first font's file and list entries while keeping its three-digit index
        /// prefix: 004Old.dnt becomes 004 plus sNovoImeFonta plus .dnt. The new name is read from
        /// the form field sNovoImeFonta, and the dialog receives this form through forma.
        /// </summary>
        private void renameCurrentFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveAsNewRenameDialog dlgSaveAsNewRename = new SaveAsNewRenameDialog();
            dlgSaveAsNewRename.forma = this;
            dlgSaveAsNewRename.Text = sRenameElement;

            dlgSaveAsNewRename.tbImeElementa.Text = cmbFont.SelectedItem.ToString();

            dlgSaveAsNewRename.sPostojeciElementi = sFontovi;

            if (dlgSaveAsNewRename.ShowDialog() == DialogResult.OK)
            {
                // The prefix is the first three characters of the stored file name, so the font's
                // index and order stay the same.
                string sPomocniBrojOAR = sFontovi[iRbrFonta].Substring(0, 3);

                // Promeni 'File' ime fonta

                FileRename(sAppFolder + sFontovi[iRbrFonta], sAppFolder + sPomocniBrojOAR + sNovoImeFonta + ".dnt");

                // Promeni ime u 'Font Array'

                sFontovi[iRbrFonta] = sPomocniBrojOAR + sNovoImeFonta + ".dnt";

                // Promeni ime u 'ComboBox' - u

                cmbFont.Items[iRbrFonta] = sNovoImeFonta;
                // Both combo boxes share the index layout of sFontovi, so the same index is
                // updated in each.
                cmbFont2.Items[iRbrFonta] = sNovoImeFonta;

                // Ugasi "MainLoop"

                mainform.UgasiMainLoop();

                mainform.UcitajBiblioteku();

                // Clear "FLP" control.

                mainform.flpLibrary.Controls.Clear();

                // "Reload" content and put it in to "FLP" control.

                mainform.UbaciSlikeuListu();

                mainform.UbaciAnimacijeuListu();

                mainform.UbaciUgradjenePrelazeuListu();

                mainform.UbaciPrelazeuListu();

                mainform.UbaciTekstPaneleuListu();

                mainform.UcitajFontove();

                mainform.UbaciFontoveuListu();

                mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();

                mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();

                if (mainform.bSekvencerMod)
                {
                    mainform.UbaciSekvencerPodprogrameUListu();
                }

                // "Reload" content and put it in to "FLP" control.

                mainform.PrikaziFontove();

                // Ukljuci "MainLoop"

                mainform.UkljuciMainLoop();

            }

        }

        /// <summary>
        /// Same rename, but for the second font at iRbrFonta2.
        /// </summary>
        private void renameCurrentFontToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            SaveAsNewRenameDialog dlgSaveAsNewRename = new SaveAsNewRenameDialog();
            dlgSaveAsNewRename.forma = this;
            dlgSaveAsNewRename.Text = sRenameElement;

            dlgSaveAsNewRename.tbImeElementa.Text = cmbFont2.SelectedItem.ToString();

            dlgSaveAsNewRename.sPostojeciElementi = sFontovi;

            if (dlgSaveAsNewRename.ShowDialog() == DialogResult.OK)
            {
                // The prefix kept here is the second font's own three-digit index.
                string sPomocniBrojOAR = sFontovi[iRbrFonta2].Substring(0, 3);

                // Promeni 'File' ime fonta

                FileRename(sAppFolder + sFontovi[iRbrFonta2], sAppFolder + sPomocniBrojOAR + sNovoImeFonta + ".dnt");

                // Promeni ime u 'Font Array'

                sFontovi[iRbrFonta2] = sPomocniBrojOAR + sNovoImeFonta + ".dnt";

                // Promeni ime u 'ComboBox' - u

                cmbFont.Items[iRbrFonta2] = sNovoImeFonta;
                cmbFont2.Items[iRbrFonta2] = sNovoImeFonta;

                // Ugasi "MainLoop"

                mainform.UgasiMainLoop();

                mainform.UcitajBiblioteku();

                // Clear "FLP" control.

                mainform.flpLibrary.Controls.Clear();

                // "Reload" content and put it in to "FLP" control.

                mainform.UbaciSlikeuListu();

                mainform.UbaciAnimacijeuListu();

                mainform.UbaciUgradjenePrelazeuListu();

                mainform.UbaciPrelazeuListu();

                mainform.UbaciTekstPaneleuListu();

                mainform.UcitajFontove();

                mainform.UbaciFontoveuListu();

                mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();

                mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();

                if (mainform.bSekvencerMod)
                {
                    mainform.UbaciSekvencerPodprogrameUListu();
                }

                // "Reload" content and put it in to "FLP" control.

                mainform.PrikaziFontove();


                // Ukljuci "MainLoop"

                mainform.UkljuciMainLoop();

            }
        }

        /// <summary>
        /// Deletes the first font's file and its list entries, then renumbers the files after it so
        /// each prefix equals its list index again. If the file is already missing, the method does
        /// nothing.
        /// </summary>
        private void deleteCurrentFontToolStripMenuItem_Click(object sender, EventArgs e)
        {

            string sFontFile = sAppFolder + sFontovi[iRbrFonta];

            if (System.IO.File.Exists(sFontFile))
            {

                System.IO.File.Delete(sFontFile);

                // Items are removed before the count check, so a Count of 1 means one font is
                // left; comparison is then switched off and the second selection cleared.
                cmbFont.Items.RemoveAt(iRbrFonta);
                cmbFont2.Items.RemoveAt(iRbrFonta);

                if (cmbFont.Items.Count == 1)
                {
                    if (CompareFontsToolStripMenuItem.Checked)
                        CompareFontsToolStripMenuItem.Checked = false;

                    CompareFontsToolStripMenuItem.Enabled = false;

                    cmbFont2.SelectedIndex = -1;
                }

                sFontovi.RemoveAt(iRbrFonta);

                // After the removal, the later fonts have moved down one index, and each is
                // renamed to match. Example: deleting index 1 from 000A, 001B, 002C and 003D
                // renames 002C to 001C, then 003D to 002D. Ascending order matters, because each
                // target name was freed by the deleted file or by the rename before it.
                for (int iI = iRbrFonta; iI < sFontovi.Count; iI++)
                {
                    FileRename(sAppFolder + sFontovi[iI], sAppFolder + (iI.ToString().PadLeft(3, '0')) + sFontovi[iI].Substring(3));
                    sFontovi[iI] = (iI.ToString().PadLeft(3, '0')) + sFontovi[iI].Substring(3);
                }

                // Remove 'Encoding' for deleted font.
                iFontEncodings.RemoveAt(iRbrFonta);

                // Encodings and font bytes are removed at the same index, so the parallel lists
                // stay aligned.
                bFontBajtovi.RemoveAt(iRbrFonta);

                // In compare mode the first font goes to index 0, or to 1 if the second font
                // already sits at 0, so the two selections differ.
                if (CompareFontsToolStripMenuItem.Checked)
                {
                    iRbrFonta = 0;
                    iRbrFonta2 = cmbFont2.SelectedIndex;
                    if (iRbrFonta == iRbrFonta2) iRbrFonta++;
                    cmbFont.SelectedIndex = iRbrFonta;
                }
                else
                {
                    // Otherwise the selection moves to the font before it, e.g. deleting index 3
                    // selects 2. Deleting index 0 keeps 0, which now holds the former second font.
                    if (iRbrFonta > 0) iRbrFonta--;
                    cmbFont.SelectedIndex = iRbrFonta;
                }

                // Ugasi "MainLoop"

                mainform.UgasiMainLoop();

                mainform.UcitajBiblioteku();

                // Clear "FLP" control.

                mainform.flpLibrary.Controls.Clear();

                // "Reload" content and put it in to "FLP" control.

                mainform.UbaciSlikeuListu();

                mainform.UbaciAnimacijeuListu();

                mainform.UbaciUgradjenePrelazeuListu();

                mainform.UbaciPrelazeuListu();

                mainform.UbaciTekstPaneleuListu();

                mainform.UcitajFontove();

                mainform.UbaciFontoveuListu();

                mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();

                mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();

                if (mainform.bSekvencerMod)
                {
                    mainform.UbaciSekvencerPodprogrameUListu();
                }

                // "Reload" content and put it in to "FLP" control.

                mainform.PrikaziFontove();


                // Ukljuci "MainLoop"

                mainform.UkljuciMainLoop();

            }
        }

        /// <summary>
        /// Deletes the second font and renumbers the later files in the same way as for the first.
        /// </summary>
        private void deleteCurrentFontToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            string sFontFile = sAppFolder + sFontovi[iRbrFonta2];

            if (System.IO.File.Exists(sFontFile))
            {

                System.IO.File.Delete(sFontFile);

                cmbFont.Items.RemoveAt(iRbrFonta2);
                cmbFont2.Items.RemoveAt(iRbrFonta2);

                if (cmbFont.Items.Count == 1)
                {
                    if (CompareFontsToolStripMenuItem.Checked)
                        CompareFontsToolStripMenuItem.Checked = false;

                    CompareFontsToolStripMenuItem.Enabled = false;
                    cmbFont2.SelectedIndex = -1;
                }

                sFontovi.RemoveAt(iRbrFonta2);

                for (int iI = iRbrFonta2; iI < sFontovi.Count; iI++)
                {
                    FileRename(sAppFolder + sFontovi[iI], sAppFolder + (iI.ToString().PadLeft(3, '0')) + sFontovi[iI].Substring(3));
                    sFontovi[iI] = (iI.ToString().PadLeft(3, '0')) + sFontovi[iI].Substring(3);
                }

                // Remove 'Encoding' for deleted font.
                iFontEncodings.RemoveAt(iRbrFonta2);

                bFontBajtovi.RemoveAt(iRbrFonta2);

                // Selections are reset only in compare mode: the second font goes to index 0, or
                // to 1 if the first font already sits at 0.
                if (CompareFontsToolStripMenuItem.Checked)
                {
                    iRbrFonta2 = 0;
                    iRbrFonta = cmbFont.SelectedIndex;
                    if (iRbrFonta == iRbrFonta2) iRbrFonta2++;
                    cmbFont2.SelectedIndex = iRbrFonta2;
                }

                // Ugasi "MainLoop"

                mainform.UgasiMainLoop();

                mainform.UcitajBiblioteku();

                // Clear "FLP" control.

                mainform.flpLibrary.Controls.Clear();

                // "Reload" content and put it in to "FLP" control.

                mainform.UbaciSlikeuListu();

                mainform.UbaciAnimacijeuListu();

                mainform.UbaciUgradjenePrelazeuListu();

                mainform.UbaciPrelazeuListu();

                mainform.UbaciTekstPaneleuListu();

                mainform.UcitajFontove();

                mainform.UbaciFontoveuListu();

                mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();

                mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();

                if (mainform.bSekvencerMod)
                {
                    mainform.UbaciSekvencerPodprogrameUListu();
                }

                // "Reload" content and put it in to "FLP" control.

                mainform.PrikaziFontove();


                // Ukljuci "MainLoop"

                mainform.UkljuciMainLoop();
            }

        }

        /// <summary>
        /// Switches the first font between the fixed and proportional layouts.
        /// </summary>
        private void cbProporcionalan_Click(object sender, EventArgs e)
        {
            IzmeniProporcionalnost();
        }

        /// <summary>
        /// Converts the first font's layout to match cbProporcionalan: checked builds the
        /// proportional layout from a fixed one, unchecked does the reverse. A pending whole-font
        /// shift is applied or dropped first, because the conversion then reads
        /// bFontBajtovi[iRbrFonta].
        /// </summary>
        private void IzmeniProporcionalnost()
        {

            if (bPomeranjeSvihKarakteraFonta == true)
            {
                System.Windows.Forms.DialogResult DR;

                // Yes applies the shift to the stored bytes through PrihvatiPomeranjeFonta. No
                // drops it and redraws with zero offsets. Either way the offsets are zeroed and
                // the pending flag is cleared.
                DR = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (DR == System.Windows.Forms.DialogResult.Yes)
                {
                    bPromenaFonta = true;

                    this.PrihvatiPomeranjeFonta();
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;

                    bPomeranjeSvihKarakteraFonta = false;

                }
                else
                {
                    bPomeranjeSvihKarakteraFonta = false;
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    CrtajDNTFont(iVertikalaTrenutno, iHorizontalaTrenutno);

                }

                bDimenzijePromena = true;
            }

            // The font is marked as changed whether or not a shift was pending.
            bPromenaFonta = true;

            byte[] bFont = bFontBajtovi[iRbrFonta];
            byte[] bProporcionalanFont;

            int iSirinaBajta = 1;

            // Byte 0 holds the fixed pixel width or the proportional marker; byte 1 holds the
            // height.
            int iPocetnaSirinaFonta = bFont[0];
            int iVisinaFonta = bFont[1];
            byte[] bOvaSlova;
            int iI;

            if (cbProporcionalan.Checked == true)
            {

                // Bytes per row from the fixed width, rounding up: width 12 gives 11/8 + 1 = 2,
                // and width 8 gives 1.
                iSirinaBajta = (bFont[0] - 1) / 8 + 1;


                bProporcionalanFont = null;

                // Characters run from 32 to iPoslednjiKarakter. Only a font ending at 255 gets two
                // trailing encoding bytes, high byte first: encoding 1250 is stored as 4, 226.
                // Convert.ToByte throws OverflowException for encodings of 65536 and above.
                if (iPoslednjiKarakter == 255)
                {
                    // Example: height 16 and 2 bytes per row give 2 + 224*33 + 2 = 7396 bytes.
                    bProporcionalanFont = new byte[2 + ((255 - 32) + 1) * (iSirinaBajta * iVisinaFonta + 1) + 2];
                    bProporcionalanFont[bProporcionalanFont.Length - 2] = System.Convert.ToByte(iFontEncodings[iRbrFonta] / 256);
                    bProporcionalanFont[bProporcionalanFont.Length - 1] = System.Convert.ToByte(iFontEncodings[iRbrFonta] % 256);
                }
                else
                {
                    // Example: last code 127, height 8 and 1 byte per row give 2 + 96*9 = 866
                    // bytes.
                    bProporcionalanFont = new byte[2 + (iPoslednjiKarakter + 1 - 32) * (iSirinaBajta * iVisinaFonta + 1)];
                }

                // The marker is 128 + n - 1 for n bytes per row, e.g. 129 for 2; a 1-byte row is
                // marked with 0.
                if (iSirinaBajta > 1)
                    bProporcionalanFont[0] = System.Convert.ToByte(128 + iSirinaBajta - 1);
                else
                    bProporcionalanFont[0] = 0;

                bProporcionalanFont[1] = bFont[1];

                // Copies each fixed bitmap into its slot and adds the old fixed width as that
                // character's width. Example: with width 12 and height 16, code 33 is read from
                // offset 34, written at 35, and gets its width byte at 67.
                for (iI = 32; iI < iPoslednjiKarakter + 1; iI++)
                {
                    bOvaSlova = IskopirajIzNiza(bFont, 2 + (iI - 32) * iSirinaBajta * iVisinaFonta, iSirinaBajta * iVisinaFonta);
                    bOvaSlova.CopyTo(bProporcionalanFont, 2 + (iI - 32) * (iSirinaBajta * iVisinaFonta + 1));
                    bProporcionalanFont[2 + (iI - 32) * (iSirinaBajta * iVisinaFonta + 1) + iSirinaBajta * iVisinaFonta] = System.Convert.ToByte(iPocetnaSirinaFonta);
                }

                // Replaces the list entry with the new, larger array.
                bFontBajtovi[iRbrFonta] = bProporcionalanFont;

            }
            else
            {

                // The proportional marker 128 + n - 1 gives n bytes per row; marker 0 keeps 1.
                if (iPocetnaSirinaFonta >= 128)
                    iSirinaBajta = iPocetnaSirinaFonta - 128 + 1;

                int iMaximalnaSirinaFonta = 0;
                int iTrenutnaSirinaFonta = 0;

                // The new fixed width is the widest character, e.g. widths 5, 7 and 6 give 7.
                for (iI = 32; iI < iPoslednjiKarakter + 1; iI++)
                {
                    // The width byte sits right after each bitmap, at the block start plus the
                    // bitmap size.
                    iTrenutnaSirinaFonta = bFont[2 + (iI - 32) * (iSirinaBajta * iVisinaFonta + 1) + iSirinaBajta * iVisinaFonta];
                    if (iTrenutnaSirinaFonta > iMaximalnaSirinaFonta) iMaximalnaSirinaFonta = iTrenutnaSirinaFonta;
                }

                byte[] bOvoFont = null;

                if (iPoslednjiKarakter == 255)
                {
                    // Without width bytes: height 16, 2 bytes per row and codes 32 to 255 give 2 +
                    // 224*32 + 2 = 7172 bytes, with the same high-then-low encoding bytes at the
                    // end.
                    bOvoFont = new byte[2 + ((255 - 32) + 1) * iSirinaBajta * iVisinaFonta + 2];
                    bOvoFont[bOvoFont.Length - 2] = System.Convert.ToByte(iFontEncodings[iRbrFonta] / 256);
                    bOvoFont[bOvoFont.Length - 1] = System.Convert.ToByte(iFontEncodings[iRbrFonta] % 256);
                }
                else
                {
                    // Without encoding bytes, the array ends right after the last bitmap.
                    bOvoFont = new byte[2 + (iPoslednjiKarakter + 1 - 32) * iSirinaBajta * iVisinaFonta];
                }

                // The header is the widest character's width, followed by the unchanged height.
                bOvoFont[0] = System.Convert.ToByte(iMaximalnaSirinaFonta);
                bOvoFont[1] = bFont[1];

                for (iI = 32; iI < iPoslednjiKarakter + 1; iI++)
                {
                    // Reads each bitmap from its proportional slot, stepping over the width bytes,
                    // and packs it at the fixed offset.
                    byte[] bKarakter = IskopirajIzNiza(bFont, 2 + (iI - 32) * (iSirinaBajta * iVisinaFonta + 1), iSirinaBajta * iVisinaFonta);
                    bKarakter.CopyTo(bOvoFont, 2 + (iI - 32) * iSirinaBajta * iVisinaFonta);
                }

                bFontBajtovi[iRbrFonta] = bOvoFont;

                // Redraws the character grid and the preview of character iRbrKaraktera with zero
                // offsets.
                CrtajKaraktereDNTFont(0, 0);
                KarakterPreview(iRbrKaraktera, 0, 0);
            }
        }

        /// <summary>
        /// Switches the second font's layout through IzmeniProporcionalnost2.
        /// </summary>
        private void cbProporcionalan2_Click(object sender, EventArgs e)
        {
            IzmeniProporcionalnost2();
        }
    }
}
