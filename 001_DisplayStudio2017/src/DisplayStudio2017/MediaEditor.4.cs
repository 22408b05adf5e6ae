using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DisplayStudio2017{
	public partial class MediaEditor : Form {

        /// <summary>
        /// Saves the current frames as a new numbered file in the library folder for the selected
        /// media type: 0 is animations, 1 is wipes, 2 is still images. The file is written with the
        /// display's colour depth, then the name lists and the main library view are refreshed.
        /// </summary>
        private void saveMediaAsNewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveAsNewRenameDialog frm = new SaveAsNewRenameDialog();
            frm.frameeditor = this;
            frm.bFontForma = false;
            frm.Text = sSaveElementAsNew;
            frm.tbImeElementa.Text = sImeMedija;
            // The existing names go to the dialog so it can check the new name against its own
            // type. The file prefix later comes from this same list's Count.
            if (tsMediaType.SelectedIndex == 0)
            {
                frm.sPostojeciElementi = sImenaAnimacija;
            }
            if (tsMediaType.SelectedIndex == 1)
            {
                frm.sPostojeciElementi = sImenaPrelaza;
            }
            if (tsMediaType.SelectedIndex == 2)
            {
                frm.sPostojeciElementi = sImenaSlika;
            }

            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (mainform.tipdispleja == MainForm.TipDispleja.BW)
                {
                    // Each row's pixel width is rounded up to a multiple of 32 to match the row
                    // padding of the converted bitmap. For example, a width of 80 becomes 96. At 1
                    // bit per pixel and a height of 16 that gives 96 * 16 / 8 = 192 bytes per
                    // frame.
                    int iSirinaRed = (int)(Math.Ceiling(IzdFr.iSirinaDispleja / 32.0) * 32);
                    int iVelicinaFrejma = iSirinaRed * IzdFr.iVisinaDispleja / 8;
                    byte[] bAnimacija = null;
                    // Animations and wipes store only the raw pixel data of each frame, back to
                    // back. A still image keeps its full BMP file, so its buffer also holds the
                    // 62-byte 1 bpp header: a 14-byte file header, a 40-byte info header and a
                    // two-entry palette.
                    if (tsMediaType.SelectedIndex != 2)
                    {
                        bAnimacija = new byte[IzdFr.iBrojFrejmova * iVelicinaFrejma];
                    }
                    else
                    {
                        bAnimacija = new byte[62 + iVelicinaFrejma];
                    }
                    // One reusable buffer holds the header followed by one frame. The header is
                    // copied in once, and each loop pass overwrites only the pixel part after it.
                    byte[] bFrejmBajtovi = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];
                    bBMPZaglavlje.CopyTo(bFrejmBajtovi, 0);
                    System.IO.Stream mysMemorijskiStream = null;
                    Bitmap bmSlika = null;
                    Bitmap bmBmRgbSlika = null;
                    System.IO.MemoryStream msMemorijskiStream = null;
                    for (int i = 0; i < IzdFr.iBrojFrejmova; ++i)
                    {
                        // Slices frame i out of the frame store. Frame i starts at i *
                        // iBrojBajtovaFrejma.
                        IskopirajIzNiza(bAnimacijaBajtovi, i * iBrojBajtovaFrejma, iBrojBajtovaFrejma).CopyTo(bFrejmBajtovi, bBMPZaglavlje.Length);

                        // From offset 54 on, the bytes are read as 3-byte pixels. Any pixel that
                        // is not pure black is forced to full white, so the 1 bpp conversion keeps
                        // every lit pixel lit instead of dropping dim colours to black.
                        for (int j = 54; j < bFrejmBajtovi.Length; j += 3)
                        {
                            if (bFrejmBajtovi[j] != 0 || bFrejmBajtovi[j + 1] != 0 || bFrejmBajtovi[j + 2] != 0)
                            {
                                bFrejmBajtovi[j] = 255;
                                bFrejmBajtovi[j + 1] = 255;
                                bFrejmBajtovi[j + 2] = 255;
                            }
                        }

                        mysMemorijskiStream = new System.IO.MemoryStream(bFrejmBajtovi);
                        bmSlika = new Bitmap(mysMemorijskiStream);
                        // Rotate180FlipX is a vertical flip. It reverses the row order, since BMP
                        // rows are stored bottom-up.
                        bmSlika.RotateFlip(RotateFlipType.Rotate180FlipX);
                        LORSATRO.ConvertToBpp c = new LORSATRO.ConvertToBpp();
                        // Converts the frame to 1 bit per pixel. Saving it as BMP then gives the
                        // 62-byte header followed by the padded rows.
                        bmBmRgbSlika = c.copyToBpp(bmSlika, 1);
                        msMemorijskiStream = new System.IO.MemoryStream();
                        bmBmRgbSlika.Save(msMemorijskiStream, ImageFormat.Bmp);
                        byte[] bSlika = msMemorijskiStream.ToArray();
                        // For animations and wipes the 62-byte header is cut off, so only
                        // iVelicinaFrejma bytes of pixels are appended. Images keep the whole BMP.
                        if (tsMediaType.SelectedIndex != 2)
                        {
                            bSlika = IskopirajIzNiza(bSlika, 62, iVelicinaFrejma);
                        }
                        // Frame i lands at i * iVelicinaFrejma. With the 192-byte example, frame 3
                        // starts at byte 576.
                        bSlika.CopyTo(bAnimacija, i * iVelicinaFrejma);
                    }

                    string sStringRB;
                    sStringRB = "";
                    // The prefix is the list's current Count, padded to three digits. With 7
                    // existing animations the new file gets "007". This keeps the file's prefix
                    // equal to the name's index once it is appended below. A count above 999
                    // yields four digits.
                    if (tsMediaType.SelectedIndex == 0)
                    {
                        sStringRB = sImenaAnimacija.Count.ToString().PadLeft(3, '0');
                    }
                    if (tsMediaType.SelectedIndex == 1)
                    {
                        sStringRB = sImenaPrelaza.Count.ToString().PadLeft(3, '0');
                    }
                    if (tsMediaType.SelectedIndex == 2)
                    {
                        sStringRB = sImenaSlika.Count.ToString().PadLeft(3, '0');
                    }
                    string sNoviFajlPath;
                    sNoviFajlPath = "";
                    if (tsMediaType.SelectedIndex == 0)
                    {
                        sNoviFajlPath = sPutanja + "\\Animations\\" + sStringRB + sNovoImeMedija + ".gif";
                    }
                    if (tsMediaType.SelectedIndex == 1)
                    {
                        sNoviFajlPath = sPutanja + "\\Wipes\\" + sStringRB + sNovoImeMedija + ".gif";
                    }
                    if (tsMediaType.SelectedIndex == 2)
                    {
                        sNoviFajlPath = sPutanja + "\\Images\\" + sStringRB + sNovoImeMedija + ".bmp";
                    }
                    // Any file with the same prefix and name is removed first, so the new content
                    // fully replaces it.
                    if (System.IO.File.Exists(sNoviFajlPath))
                    {
                        System.IO.File.Delete(sNoviFajlPath);
                    }
                    System.IO.FileStream fsNoviFajl = new System.IO.FileStream(sNoviFajlPath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    fsNoviFajl.Write(bAnimacija, 0, bAnimacija.Length);
                    fsNoviFajl.Close();
                    int iPozicija = sNoviFajlPath.LastIndexOf("\\");
                    sNoviFajlPath = sNoviFajlPath.Substring(iPozicija + 1);
                    // The name is added only after the file is written, so the Count used for the
                    // prefix above is the slot this name now occupies.
                    if (tsMediaType.SelectedIndex == 0)
                    {
                        sImenaAnimacija.Add(sNovoImeMedija);
                    }
                    if (tsMediaType.SelectedIndex == 1)
                    {
                        sImenaPrelaza.Add(sNovoImeMedija);
                    }
                    if (tsMediaType.SelectedIndex == 2)
                    {
                        sImenaSlika.Add(sNovoImeMedija);
                    }
                    this.tsMediaElements.Items.Add(sNovoImeMedija);
                }
                else if(mainform.tipdispleja==MainForm.TipDispleja.Grayscale)
                {
                    // Grayscale uses 8 bits per pixel, so one byte per padded pixel. A width of 80
                    // rounds to 96, and at height 16 that is 1536 bytes per frame.
                    int iSirinaRed = (int)(Math.Ceiling(IzdFr.iSirinaDispleja / 32.0) * 32);
                    int iVelicinaFrejma = iSirinaRed*IzdFr.iVisinaDispleja;
                    byte[] bAnimacija = null;
                    if (tsMediaType.SelectedIndex != 2)
                    {
                        bAnimacija = new byte[IzdFr.iBrojFrejmova * iVelicinaFrejma];
                    }
                    else
                    {
                        // The 8 bpp BMP header is 1078 bytes: 54 bytes of headers plus a
                        // 256-entry, 4-byte palette. A still image keeps it, as in the
                        // black-and-white branch.
                        bAnimacija = new byte[1078+iVelicinaFrejma];
                    }
                    byte[] bFrejmBajtovi = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];
                    bBMPZaglavlje.CopyTo(bFrejmBajtovi, 0);
                    System.IO.Stream mysMemorijskiStream = null;
                    Bitmap bmSlika = null;
                    Bitmap bmBmRgbSlika = null;
                    System.IO.MemoryStream msMemorijskiStream = null;
                    for (int i = 0; i < IzdFr.iBrojFrejmova; ++i)
                    {
                        IskopirajIzNiza(bAnimacijaBajtovi, i * iBrojBajtovaFrejma, iBrojBajtovaFrejma).CopyTo(bFrejmBajtovi,bBMPZaglavlje.Length);
                        mysMemorijskiStream = new System.IO.MemoryStream(bFrejmBajtovi);
                        bmSlika = new Bitmap(mysMemorijskiStream);
                        bmSlika.RotateFlip(RotateFlipType.Rotate180FlipX);
                        LORSATRO.ConvertToBpp c = new LORSATRO.ConvertToBpp();
                        bmBmRgbSlika = c.copyToBpp(bmSlika, 8);
                        msMemorijskiStream = new System.IO.MemoryStream();
                        bmBmRgbSlika.Save(msMemorijskiStream, ImageFormat.Bmp);
                        byte[] bSlika = msMemorijskiStream.ToArray();
                        if(tsMediaType.SelectedIndex != 2)
                        {
                            // The 1078-byte header and palette are stripped, so only the pixel
                            // rows go into the animation data.
                            bSlika = IskopirajIzNiza(bSlika, 1078, iVelicinaFrejma);
                        }
                        bSlika.CopyTo(bAnimacija, i * iVelicinaFrejma);
                    }
                    
                    string sStringRB;
                    sStringRB = "";
                    if (tsMediaType.SelectedIndex == 0)
                    {
                        sStringRB = sImenaAnimacija.Count.ToString().PadLeft(3, '0');
                    }
                    if (tsMediaType.SelectedIndex == 1)
                    {
                        sStringRB = sImenaPrelaza.Count.ToString().PadLeft(3, '0');
                    }
                    if (tsMediaType.SelectedIndex == 2)
                    {
                        sStringRB = sImenaSlika.Count.ToString().PadLeft(3, '0');
                    }
                    string sNoviFajlPath;
                    sNoviFajlPath = "";
                    if (tsMediaType.SelectedIndex == 0)
                    {
                        sNoviFajlPath = sPutanja + "\\Animations\\" + sStringRB + sNovoImeMedija + ".gif";
                    }
                    if (tsMediaType.SelectedIndex == 1)
                    {
                        sNoviFajlPath = sPutanja + "\\Wipes\\" + sStringRB + sNovoImeMedija + ".gif";
                    }
                    if (tsMediaType.SelectedIndex == 2)
                    {
                        sNoviFajlPath = sPutanja + "\\Images\\" + sStringRB + sNovoImeMedija + ".bmp";
                    }
                    if (System.IO.File.Exists(sNoviFajlPath))
                    {
                        System.IO.File.Delete(sNoviFajlPath);
                    }
                    System.IO.FileStream fsNoviFajl = new System.IO.FileStream(sNoviFajlPath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    fsNoviFajl.Write(bAnimacija, 0, bAnimacija.Length);
                    fsNoviFajl.Close();
                    int iPozicija = sNoviFajlPath.LastIndexOf("\\");
                    sNoviFajlPath = sNoviFajlPath.Substring(iPozicija + 1);
                    if (tsMediaType.SelectedIndex == 0)
                    {
                        sImenaAnimacija.Add(sNovoImeMedija);
                    }
                    if (tsMediaType.SelectedIndex == 1)
                    {
                        sImenaPrelaza.Add(sNovoImeMedija);
                    }
                    if (tsMediaType.SelectedIndex == 2)
                    {
                        sImenaSlika.Add(sNovoImeMedija);
                    }
                    this.tsMediaElements.Items.Add(sNovoImeMedija);
                }
                else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
                {
                    // Colour stores 3 bytes per padded pixel. A width of 80 rounds to 96, and at
                    // height 16 that is 96 * 16 * 3 = 4608 bytes per frame.
                    int iSirinaRed = (int)(Math.Ceiling(IzdFr.iSirinaDispleja / 32.0) * 32);
                    int iVelicinaFrejma = iSirinaRed * IzdFr.iVisinaDispleja * 3;
                    byte[] bAnimacija = null;
                    if (tsMediaType.SelectedIndex != 2)
                    {
                        bAnimacija = new byte[IzdFr.iBrojFrejmova * iVelicinaFrejma];
                    }
                    else
                    {
                        // A 24 bpp BMP has no palette, so the header is just the 54 bytes of file
                        // and info headers.
                        bAnimacija = new byte[54 + iVelicinaFrejma];
                    }
                    byte[] bFrejmBajtovi = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];
                    bBMPZaglavlje.CopyTo(bFrejmBajtovi, 0);
                    System.IO.Stream mysMemorijskiStream = null;
                    Bitmap bmSlika = null;
                    System.IO.MemoryStream msMemorijskiStream = null;
                    for (int i = 0; i < IzdFr.iBrojFrejmova; ++i)
                    {
                        IskopirajIzNiza(bAnimacijaBajtovi, i * iBrojBajtovaFrejma, iBrojBajtovaFrejma).CopyTo(bFrejmBajtovi, bBMPZaglavlje.Length);
                        mysMemorijskiStream = new System.IO.MemoryStream(bFrejmBajtovi);
                        bmSlika = new Bitmap(mysMemorijskiStream);
                        bmSlika.RotateFlip(RotateFlipType.Rotate180FlipX);
                        msMemorijskiStream = new System.IO.MemoryStream();
                        // No depth conversion is done here. The flipped frame is saved as it is
                        // and only its 54-byte header is stripped below.
                        bmSlika.Save(msMemorijskiStream, ImageFormat.Bmp);
                        byte[] bSlika = msMemorijskiStream.ToArray();
                        if (tsMediaType.SelectedIndex != 2)
                        {
                            bSlika = IskopirajIzNiza(bSlika, 54, iVelicinaFrejma);
                        }
                        bSlika.CopyTo(bAnimacija, i * iVelicinaFrejma);
                    }

                    string sStringRB;
                    sStringRB = "";
                    if (tsMediaType.SelectedIndex == 0)
                    {
                        sStringRB = sImenaAnimacija.Count.ToString().PadLeft(3, '0');
                    }
                    if (tsMediaType.SelectedIndex == 1)
                    {
                        sStringRB = sImenaPrelaza.Count.ToString().PadLeft(3, '0');
                    }
                    if (tsMediaType.SelectedIndex == 2)
                    {
                        sStringRB = sImenaSlika.Count.ToString().PadLeft(3, '0');
                    }
                    string sNoviFajlPath;
                    sNoviFajlPath = "";
                    if (tsMediaType.SelectedIndex == 0)
                    {
                        sNoviFajlPath = sPutanja + "\\Animations\\" + sStringRB + sNovoImeMedija + ".gif";
                    }
                    if (tsMediaType.SelectedIndex == 1)
                    {
                        sNoviFajlPath = sPutanja + "\\Wipes\\" + sStringRB + sNovoImeMedija + ".gif";
                    }
                    if (tsMediaType.SelectedIndex == 2)
                    {
                        sNoviFajlPath = sPutanja + "\\Images\\" + sStringRB + sNovoImeMedija + ".bmp";
                    }
                    if (System.IO.File.Exists(sNoviFajlPath))
                    {
                        System.IO.File.Delete(sNoviFajlPath);
                    }
                    System.IO.FileStream fsNoviFajl = new System.IO.FileStream(sNoviFajlPath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    fsNoviFajl.Write(bAnimacija, 0, bAnimacija.Length);
                    fsNoviFajl.Close();
                    int iPozicija = sNoviFajlPath.LastIndexOf("\\");
                    sNoviFajlPath = sNoviFajlPath.Substring(iPozicija + 1);
                    if (tsMediaType.SelectedIndex == 0)
                    {
                        sImenaAnimacija.Add(sNovoImeMedija);
                    }
                    if (tsMediaType.SelectedIndex == 1)
                    {
                        sImenaPrelaza.Add(sNovoImeMedija);
                    }
                    if (tsMediaType.SelectedIndex == 2)
                    {
                        sImenaSlika.Add(sNovoImeMedija);
                    }
                    this.tsMediaElements.Items.Add(sNovoImeMedija);
                }
                
                // The main form reloads the library from disk and rebuilds every list. This order
                // repeats in rename, delete and import, loading the library before the lists are
                // filled from it.
                mainform.UcitajBiblioteku();
                mainform.UbaciSlikeuListu();
                mainform.UbaciAnimacijeuListu();
                mainform.UbaciUgradjenePrelazeuListu();
                mainform.UbaciPrelazeuListu();
                mainform.UbaciTekstPaneleuListu();
                mainform.UcitajFontove();
                mainform.UbaciFontoveuListu();
                // Sequencer subprograms are listed only in sequencer mode.
                if (mainform.bSekvencerMod)
                {
                    mainform.UbaciSekvencerPodprogrameUListu();
                }
                mainform.UbaciDinamickePaneleUListu();
                // Only animations and wipes have a view switch here. For images the main form
                // keeps its current view.
                if (tsMediaType.SelectedIndex == 0)
                {
                    mainform.PrikaziAnimacije();
                }
                if (tsMediaType.SelectedIndex == 1)
                {
                    mainform.PrikaziPrelaze();
                }
            }
        }

        /// <summary>
        /// Renames the selected element. The three-digit prefix stays the same and only the name
        /// part of the file changes.
        /// </summary>
        private void renameCurrentMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveAsNewRenameDialog frm = new SaveAsNewRenameDialog();
            frm.frameeditor = this;
            frm.bFontForma = false;
            frm.Text = sRenameElement;
            frm.tbImeElementa.Text = sImeMedija;
            if (tsMediaType.SelectedIndex == 0)
            {
                frm.sPostojeciElementi = sImenaAnimacija;
            }
            if (tsMediaType.SelectedIndex == 1)
            {
                frm.sPostojeciElementi = sImenaPrelaza;
            }
            if (tsMediaType.SelectedIndex == 2)
            {
                frm.sPostojeciElementi = sImenaSlika;
            }

            if (frm.ShowDialog() == DialogResult.OK)
            {
                string sStringRB;
                // The prefix comes from the element's position in the list, so it relies on list
                // index i matching the file prefix i.
                sStringRB = tsMediaElements.SelectedIndex.ToString().PadLeft(3, '0');
                if (tsMediaType.SelectedIndex == 0)
                {
                    FileRename(sPutanja + "\\Animations\\" + sStringRB + sImeMedija + ".gif", sPutanja + "\\Animations\\" + sStringRB + sNovoImeMedija + ".gif");
                }
                if (tsMediaType.SelectedIndex == 1)
                {
                    FileRename(sPutanja + "\\Wipes\\" + sStringRB + sImeMedija + ".gif", sPutanja + "\\Wipes\\" + sStringRB + sNovoImeMedija + ".gif");
                }
                if (tsMediaType.SelectedIndex == 2)
                {
                    FileRename(sPutanja + "\\Images\\" + sStringRB + sImeMedija + ".bmp", sPutanja + "\\Images\\" + sStringRB + sNovoImeMedija + ".bmp");
                }
                // The name lists are updated even when FileRename found no file to move.
                if (tsMediaType.SelectedIndex == 0)
                {
                    sImenaAnimacija[tsMediaElements.SelectedIndex] = sNovoImeMedija;
                }
                if (tsMediaType.SelectedIndex == 1)
                {
                    sImenaPrelaza[tsMediaElements.SelectedIndex] = sNovoImeMedija;
                }
                if (tsMediaType.SelectedIndex == 2)
                {
                    sImenaSlika[tsMediaElements.SelectedIndex] = sNovoImeMedija;
                }
                // The flag is lowered only while the list item's text is replaced, and set back
                // right after.
                bFormaPrikazana = false;
                this.tsMediaElements.Items[this.tsMediaElements.SelectedIndex] = sNovoImeMedija;
                bFormaPrikazana = true;

                mainform.UcitajBiblioteku();
                mainform.UbaciSlikeuListu();
                mainform.UbaciAnimacijeuListu();
                mainform.UbaciUgradjenePrelazeuListu();
                mainform.UbaciPrelazeuListu();
                mainform.UbaciTekstPaneleuListu();
                mainform.UcitajFontove();
                mainform.UbaciFontoveuListu();
                if (mainform.bSekvencerMod)
                {
                    mainform.UbaciSekvencerPodprogrameUListu();
                }
                mainform.UbaciDinamickePaneleUListu();
                if (tsMediaType.SelectedIndex == 0)
                {
                    mainform.PrikaziAnimacije();
                }
                if (tsMediaType.SelectedIndex == 1)
                {
                    mainform.PrikaziPrelaze();
                }
            }
        }

        /// <summary>
        /// Moves a file only if it exists. A missing source is skipped silently and nothing reports
        /// it.
        /// </summary>
        private void FileRename(string FilepathOld, string FilepathNew)
        {
            FileInfo fi = new FileInfo(FilepathOld);
            if (fi.Exists)
            {
                fi.MoveTo(FilepathNew);
            }
        }

        /// <summary>
        /// Deletes the selected element's file, then closes the gap so the prefixes stay
        /// consecutive and equal to the list indices.
        /// </summary>
        private void deleteCurrentMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string sStringRB;
            sStringRB = this.tsMediaElements.SelectedIndex.ToString().PadLeft(3, '0');
            string sNoviFajlPath;
            sNoviFajlPath = "";
            if (tsMediaType.SelectedIndex == 0)
            {
                sNoviFajlPath = sPutanja + "\\Animations\\" + sStringRB + sImenaAnimacija[this.tsMediaElements.SelectedIndex] + ".gif";
            }
            if (tsMediaType.SelectedIndex == 1)
            {
                sNoviFajlPath = sPutanja + "\\Wipes\\" + sStringRB + sImenaPrelaza[this.tsMediaElements.SelectedIndex] + ".gif";
            }
            if (tsMediaType.SelectedIndex == 2)
            {
                sNoviFajlPath = sPutanja + "\\Images\\" + sStringRB + sImenaSlika[this.tsMediaElements.SelectedIndex] + ".bmp";
            }
            // The name lists and files change only if the file was found and deleted. Otherwise
            // nothing else happens.
            if (System.IO.File.Exists(sNoviFajlPath))
            {
                System.IO.File.Delete(sNoviFajlPath);
                if (tsMediaType.SelectedIndex == 0)
                {
                    sImenaAnimacija.RemoveAt(this.tsMediaElements.SelectedIndex);
                }
                if (tsMediaType.SelectedIndex == 1)
                {
                    sImenaPrelaza.RemoveAt(this.tsMediaElements.SelectedIndex);
                }
                if (tsMediaType.SelectedIndex == 2)
                {
                    sImenaSlika.RemoveAt(this.tsMediaElements.SelectedIndex);
                }
                // After RemoveAt, entry i holds the element whose file still has prefix i + 1, and
                // each such file is moved down to prefix i. For example, deleting 002 out of 000
                // to 004 renames 003 to 002, then 004 to 003. Going upward is required, because
                // each target slot has just been freed.
                if (tsMediaType.SelectedIndex == 0)
                {
                    for (int i = tsMediaElements.SelectedIndex; i < sImenaAnimacija.Count; i++)
                    {
                        FileRename(sPutanja + "\\Animations\\" + (i + 1).ToString().PadLeft(3, '0') + sImenaAnimacija[i] + ".gif", sPutanja + "\\Animations\\" + i.ToString().PadLeft(3, '0') + sImenaAnimacija[i] + ".gif");
                    }
                }
                if (tsMediaType.SelectedIndex == 1)
                {
                    for (int i = tsMediaElements.SelectedIndex; i < sImenaPrelaza.Count; i++)
                    {
                        FileRename(sPutanja + "\\Wipes\\" + (i + 1).ToString().PadLeft(3, '0') + sImenaPrelaza[i] + ".gif", sPutanja + "\\Wipes\\" + (i).ToString().PadLeft(3, '0') + sImenaPrelaza[i] + ".gif");
                    }
                }
                if (tsMediaType.SelectedIndex == 2)
                {
                    for (int i = tsMediaElements.SelectedIndex; i < sImenaSlika.Count; i++)
                    {
                        FileRename(sPutanja + "\\Images\\" + (i + 1).ToString().PadLeft(3, '0') + sImenaSlika[i] + ".bmp", sPutanja + "\\Images\\" + (i).ToString().PadLeft(3, '0') + sImenaSlika[i] + ".bmp");
                    }
                }

                mainform.UcitajBiblioteku();
                // The library panel's controls are cleared before the lists are rebuilt.
                mainform.flpLibrary.Controls.Clear();
                mainform.UbaciSlikeuListu();
                mainform.UbaciAnimacijeuListu();
                mainform.UbaciUgradjenePrelazeuListu();
                mainform.UbaciPrelazeuListu();
                mainform.UbaciTekstPaneleuListu();
                mainform.UcitajFontove();
                mainform.UbaciFontoveuListu();
                if (mainform.bSekvencerMod)
                {
                    mainform.UbaciSekvencerPodprogrameUListu();
                }
                mainform.UbaciDinamickePaneleUListu();
                if (tsMediaType.SelectedIndex == 0)
                {
                    mainform.PrikaziAnimacije();
                }
                if (tsMediaType.SelectedIndex == 1)
                {
                    mainform.PrikaziPrelaze();
                }
                // After the item is removed, selection moves to the previous element, or stays at
                // 0 when the first one was deleted.
                int i2;
                i2 = tsMediaElements.SelectedIndex;
                tsMediaElements.Items.RemoveAt(tsMediaElements.SelectedIndex);
                if (i2 > 0)
                {
                    i2--;
                }
                tsMediaElements.SelectedIndex=i2;
            }
        }

        /// <summary>
        /// Imports one or more files into the selected media type. Each one is converted into the
        /// library folder with the next prefix, and its name is added to the lists.
        /// </summary>
        private void importMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult dr;
            // The modified flag is cleared before the question is asked. Whatever the answer, the
            // import dialog opens next. Saving happens only on Yes.
            if(bMedijIzmenjen)
            {
                bMedijIzmenjen = false;
                DialogResult drResult = MessageBox.Show(sSaveMediaText, sSaveMediaCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (drResult == DialogResult.Yes)
                {
                    SacuvajMedij();
                }

            }
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.Multiselect = true;
            if (tsMediaType.SelectedIndex == 0)
            {
                ofd.DefaultExt = "avi";
                ofd.Filter = "Avi file (*.avi)|*.avi|Gif file (*.gif)|*.gif|Video files (*.avi, *.gif)|*.avi;*.gif";
                ofd.FilterIndex = 3;
            }
            if (tsMediaType.SelectedIndex == 1)
            {
                ofd.DefaultExt = "avi";
                ofd.Filter = "Avi file (*.avi)|*.avi|Gif file (*.gif)|*.gif|Video files (*.avi, *.gif)|*.avi;*.gif";
                ofd.FilterIndex = 3;
            }
            if (tsMediaType.SelectedIndex == 2)
            {
                ofd.DefaultExt = "bmp";
                ofd.Filter = "Bitmap file (*.bmp)|*.bmp|Jpeg file (*.jpg)|*.jpg|Image files (*.bmp, *.jpg)|*.bmp;*.jpg";
                ofd.FilterIndex = 3;
            }
            if (Zadnjifolder.Length > 0)
            {
                ofd.InitialDirectory = Zadnjifolder;
            }
            else
            {
                ofd.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }
            ofd.ValidateNames = true;
            ofd.Title = "Open File...";
            dr = ofd.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                Cursor csKursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // The folder is remembered so the next import or export dialog opens there.
                Zadnjifolder = Path.GetDirectoryName(ofd.FileName);
                string sTipElementa="";
                if (tsMediaType.SelectedIndex == 0)
                {
                    sTipElementa = "NodeAnimations";
                }
                if (tsMediaType.SelectedIndex == 1)
                {
                    sTipElementa = "NodeWipes";
                }
                if (tsMediaType.SelectedIndex == 2)
                {
                    sTipElementa = "NodeImages";
                }
                bool bDaLiJeSaUcitanZBL;
                bDaLiJeSaUcitanZBL = false;
                // Files that fail to load are skipped without any message. Only successful ones
                // add a name.
                for (int i = 0; i < ofd.FileNames.Length; ++i)
                {
                    bool bUspesnoUcitano;
                    bUspesnoUcitano = UcitajElement(ofd.FileNames[i], sTipElementa);
                    if (bUspesnoUcitano)
                    {
                        bDaLiJeSaUcitanZBL = true;
                        string sImeElementa;
                        sImeElementa = "";
                        if (tsMediaType.SelectedIndex == 0)
                        {
                            int x = ofd.FileNames[i].LastIndexOf(@"\");
                            // The name is the file name with its last four characters cut off, so
                            // it assumes a dot and a three-letter extension. For example,
                            // "C:\clips\intro.avi" becomes "intro".
                            sImeElementa = ofd.FileNames[i].Substring(x + 1, ofd.FileNames[i].Length - 4 - x - 1);
                            sImenaAnimacija.Add(sImeElementa);
                        }
                        if (tsMediaType.SelectedIndex == 1)
                        {
                            int x = ofd.FileNames[i].LastIndexOf(@"\");
                            sImeElementa = ofd.FileNames[i].Substring(x + 1, ofd.FileNames[i].Length - 4 - x - 1);
                            sImenaPrelaza.Add(sImeElementa);
                        }
                        if (tsMediaType.SelectedIndex == 2)
                        {
                            int x = ofd.FileNames[i].LastIndexOf(@"\");
                            sImeElementa = ofd.FileNames[i].Substring(x + 1, ofd.FileNames[i].Length - 4 - x - 1);
                            sImenaSlika.Add(sImeElementa);
                        }
                        this.tsMediaElements.Items.Add(sImeElementa);
                    }
                }
                // The save, rename, delete and export items are enabled once at least one file was
                // imported.
                if (bDaLiJeSaUcitanZBL)
                {
                    this.saveMediaToolStripMenuItem.Enabled = true;
                    this.saveMediaAsNewToolStripMenuItem.Enabled = true;
                    this.renameCurrentMediaToolStripMenuItem.Enabled = true;
                    this.deleteCurrentMediaToolStripMenuItem.Enabled = true;
                    this.exportMediaToolStripMenuItem.Enabled = true;
                }
                mainform.UcitajBiblioteku();
                mainform.flpLibrary.Controls.Clear();
                mainform.UbaciSlikeuListu();
                mainform.UbaciAnimacijeuListu();
                mainform.UbaciUgradjenePrelazeuListu();
                mainform.UbaciPrelazeuListu();
                mainform.UbaciTekstPaneleuListu();
                mainform.UcitajFontove();
                mainform.UbaciFontoveuListu();
                if (mainform.bSekvencerMod)
                {
                    mainform.UbaciSekvencerPodprogrameUListu();
                }
                mainform.UbaciDinamickePaneleUListu();
                if (tsMediaType.SelectedIndex == 0)
                {
                    mainform.PrikaziAnimacije();
                }
                if (tsMediaType.SelectedIndex == 1)
                {
                    mainform.PrikaziPrelaze();
                }
                this.Cursor = csKursor;
                // Selects the last item, which is the most recently imported element when any
                // import succeeded.
                this.tsMediaElements.SelectedIndex = this.tsMediaElements.Items.Count - 1;
            }
        }

        /// <summary>
        /// Converts one source file into the library folder for its type and gives it the next
        /// three-digit prefix. Returns true only when the main form's conversion call succeeded.
        /// Unsupported extensions return false.
        /// </summary>
        private bool UcitajElement(string sElement,string sTipElementa)
        {
            bool bVratiFalse;
            bVratiFalse = false;
            
            if (sTipElementa == "NodeImages")
            {
                // The extension check is case-insensitive because it compares the upper-cased text
                // after the last dot.
                string sENumber = sElement.Substring(sElement.LastIndexOf(".") + 1).ToUpper();
                if (sENumber == "JPG" | sENumber == "BMP")
                {
                    bVratiFalse = true;
                    int iSirinaS = 0;
                    int iVisinaS = 0;

                    // The conversion result replaces the preset true value, so a failed conversion
                    // returns false and skips the renaming.
                    bVratiFalse = mainform.SlikauBmp(sElement, out iSirinaS, out iVisinaS,false);
                    if (bVratiFalse)
                    {
                        string sIme = sElement.Substring(sElement.LastIndexOf("\\") + 1);
                        // A JPEG source is expected to end up as a .bmp in the Images folder, so
                        // the name's extension is swapped before the file is looked up for
                        // renaming.
                        if (sENumber == "JPG")
                        {
                            sIme = sIme.Substring(0, sIme.LastIndexOf(".") + 1) + "bmp";
                        }
                        string sNoviFajlPath = sPutanja + "\\Images\\";
                        string sNoviFajl = sNoviFajlPath + sIme;
                        sElement = sNoviFajl;
                        // The counter is incremented first and the prefix is counter - 1. With 5
                        // images already, the new one becomes "005".
                        mainform.iBrojSlika++;
                        int iRB;
                        iRB = (mainform.iBrojSlika - 1);
                        string sStringRB = iRB.ToString();
                        sStringRB = sStringRB.PadLeft(3, '0');
                        FileRename(sElement, sNoviFajlPath + sStringRB + sIme);
                        sElement = sNoviFajlPath + sStringRB + sIme;
                        DirectoryInfo dir;
                        dir = new DirectoryInfo(sNoviFajlPath);
                        // The cached file list is rebuilt from the folder after the rename, so it
                        // includes the prefixed name.
                        mainform.fajloviSlike = dir.GetFiles("*.bmp");
                    }
                }
            }
            if (sTipElementa == "NodeAnimations")
            {
                string sENumber = sElement.Substring(sElement.LastIndexOf(".") + 1).ToUpper();
                if (sENumber == "AVI" | sENumber == "GIF")
                {
                    bVratiFalse = true;
                    if (sENumber == "AVI")
                    {
                        string sImeFajla;
                        sImeFajla = sElement.Substring(sElement.LastIndexOf("\\") + 1);
                        
                        // Mode 0 selects the animation output. The converted file is expected
                        // under the source's base name with a .gif extension in the Animations
                        // folder.
                        bVratiFalse = mainform.AviuNekompresovaniFormat(sElement, 0);
                        sImeFajla = sImeFajla.Substring(0, sImeFajla.LastIndexOf(".") + 1) + "gif";
                        string sNoviFajlPath = sPutanja + "\\Animations\\";
                        string sNoviFajl = sNoviFajlPath + sImeFajla;
                        sElement = sNoviFajl;
                    }
                    if (sENumber == "GIF")
                    {
                        // A GIF keeps its file name, so the expected output in the Animations
                        // folder has the same name as the source.
                        bVratiFalse = mainform.GifuNekompresovaniFormat(sElement, 0);
                        string sImeFajla = sElement.Substring(sElement.LastIndexOf("\\") + 1);
                        string sNoviFajlPath = sPutanja + "\\Animations\\";
                        string sNoviFajl = sNoviFajlPath + sImeFajla;
                        sElement = sNoviFajl;
                    }
                    if (bVratiFalse)
                    {
                        string sNoviFajlPath = sPutanja + "\\Animations\\";
                        string sImeFajla = sElement.Substring(sElement.LastIndexOf("\\") + 1);
                        // Prefix = incremented counter - 1, as for images.
                        mainform.iBrojAnimacija++;
                        int iRB;
                        iRB = (mainform.iBrojAnimacija - 1);
                        string sStringRB = iRB.ToString();
                        sStringRB = sStringRB.PadLeft(3, '0');
                        FileRename(sElement, sNoviFajlPath + sStringRB + sImeFajla);
                        DirectoryInfo dir;
                        dir = new DirectoryInfo(sNoviFajlPath);
                        mainform.fajloviAnimacije = dir.GetFiles("*.gif");
                    }
                }
            }
            if (sTipElementa=="NodeWipes")
            {
                string sENumber = sElement.Substring(sElement.LastIndexOf(".") + 1).ToUpper();
                if (sENumber == "AVI" | sENumber == "GIF")
                {
                    bVratiFalse = true;
                    if (sENumber == "AVI")
                    {
                        string sImeFajla;
                        sImeFajla = sElement.Substring(sElement.LastIndexOf("\\") + 1);
                        // Mode 1 selects the wipe output, read from the Wipes folder under the
                        // .gif name.
                        bVratiFalse = mainform.AviuNekompresovaniFormat(sElement, 1);
                        sImeFajla = sImeFajla.Substring(0, sImeFajla.LastIndexOf(".") + 1) + "gif";
                        string sNoviFajlPath = sPutanja + "\\Wipes\\";
                        string sNoviFajl = sNoviFajlPath + sImeFajla;
                        sElement = sNoviFajl;
                    }
                    if (sENumber == "GIF")
                    {
                        bVratiFalse = mainform.GifuNekompresovaniFormat(sElement, 1);
                        string sImeFajla = sElement.Substring(sElement.LastIndexOf("\\") + 1);
                        string sNoviFajlPath = sPutanja + "\\Wipes\\";
                        string sNoviFajl = sNoviFajlPath + sImeFajla;
                        sElement = sNoviFajl;
                    }
                    if (bVratiFalse)
                    {
                        string sNoviFajlPath = sPutanja + "\\Wipes\\";
                        string sImeFajla = sElement.Substring(sElement.LastIndexOf("\\") + 1);
                        mainform.iBrojPrelaza++;
                        int iRB;
                        iRB = (mainform.iBrojPrelaza - 1);
                        string sStringRB = iRB.ToString();
                        sStringRB = sStringRB.PadLeft(3, '0');
                        FileRename(sElement, sNoviFajlPath + "\\" + sStringRB + sImeFajla);
                        DirectoryInfo dir;
                        dir = new DirectoryInfo(sNoviFajlPath);
                        mainform.fajloviPrelazi = dir.GetFiles("*.gif");
                    }
                }
            }
            return bVratiFalse;
        }

        /// <summary>
        /// Exports the selected element to a file the user chooses. The key string passed to
        /// IzveziElement identifies the media type.
        /// </summary>
        private void exportMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfdSaveFileDialog = new SaveFileDialog();
            string sDirektorijum;
            sDirektorijum = "";
            bool bIspravanFajl = true;
            if (tsMediaType.SelectedIndex == 0)
            {
                sfdSaveFileDialog.DefaultExt = "avi";
                sfdSaveFileDialog.Filter = "Avi file (*.avi)|*.avi|Gif file (*.gif)|*.gif";
                sDirektorijum = "NodeAnimations";
            }
            if (tsMediaType.SelectedIndex == 1)
            {
                sfdSaveFileDialog.DefaultExt = "avi";
                sfdSaveFileDialog.Filter = "Avi file (*.avi)|*.avi|Gif file (*.gif)|*.gif";
                sDirektorijum = "NodeWipes";
            }
            if (tsMediaType.SelectedIndex == 2)
            {
                sfdSaveFileDialog.DefaultExt = "bmp";
                sfdSaveFileDialog.Filter = "Bitmap file (*.bmp)|*.bmp|Jpeg file (*.jpg)|*.jpg";
                sDirektorijum = "NodeImages";
            }
            if (bIspravanFajl)
            {
                sfdSaveFileDialog.AddExtension = true;
                sfdSaveFileDialog.CheckFileExists = false;
                sfdSaveFileDialog.CheckPathExists = true;
                sfdSaveFileDialog.FilterIndex = 1;
                // Opens in the last import or export folder, or in the user's documents folder
                // before any has been used.
                if (Zadnjifolder.Length > 0)
                {
                    sfdSaveFileDialog.InitialDirectory = Zadnjifolder;
                }
                else
                {
                    sfdSaveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }
                // Overwriting an existing file needs the user's confirmation in the dialog.
                sfdSaveFileDialog.OverwritePrompt = true;
                sfdSaveFileDialog.ValidateNames = true;
                sfdSaveFileDialog.Title = "Save As...";
                DialogResult dr;
                dr = sfdSaveFileDialog.ShowDialog(this);
                if (dr == DialogResult.OK)
                {
                    Cursor csKursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    Zadnjifolder = Path.GetDirectoryName(sfdSaveFileDialog.FileName);
                    IzveziElement(sfdSaveFileDialog.FileName, sDirektorijum);
                    this.Cursor = csKursor;
                }
            }
        }
	}
}
