/*
 * Shows a chosen character of the current font in the pixel editor and tracks which character
 * tiles are selected for copying. PrikaziKarakterPreview and KarakterPreview work on the first
 * font panel, and the methods ending in 2 do the same on the second. A tile click handler passes
 * its sender to PrikaziKarakterPreview. That method first saves any glyph already loaded, then
 * finds the clicked tile, updates the shared karakterCopyBuffer and the tile highlights, reads
 * height and width from the font's bytes, rebuilds the pixel grid and draws the character. The
 * KarakterPreview methods only decode, size and draw a character, at a given position.
 * CrtajTekstPanel renders a glyph to a 24bpp bitmap, enlarges it into a gray grid painted through
 * GDI, and when bDNTFont is false also writes its lit pixels into the font bytes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace DisplayStudio2017
{
    public partial class FontEditorForma : Form
    {
        /// <summary>
        /// Handles a click on a character tile, where sender may be the tile itself or its
        /// PictureBox, Label or FlowLayoutPanel. When bDimenzijePromena is set by an earlier call,
        /// a character is already loaded in the editor. It is saved back with UpisiKarakteruFont
        /// and redrawn before a new one replaces it.
        /// </summary>
        private void PrikaziKarakterPreview(object sender)
        {
            if (bDimenzijePromena)
            {
                // Codes below 32 have no tile, so nothing is saved for them.
                if (iRbrKaraktera >= 32)
                {
                    UpisiKarakteruFont(iRbrKaraktera);
                    CrtajKarakterDNTFont(iRbrKaraktera);
                }                    
            }
            // Cleared here and set again only after a character is loaded, so a click past
            // iPoslednjiKarakter leaves nothing to save on the next call.
            bDimenzijePromena = false;
            ContextMenuStrip CMSKarakter = new ContextMenuStrip();

            // These new controls serve as type samples for the GetType comparisons below.
            PictureBox pbSlikaKaraktera = new PictureBox();

            FlowLayoutPanel flpPictureBoxFlowPanel = new FlowLayoutPanel();

            FontKarakter fkFontKarakter = new FontKarakter();

            Label lKarakterSlika = new Label();

            // The types are compared exactly rather than with 'is', so a subclass of these
            // controls falls to the last branch and is cast to FontKarakter. A PictureBox or Label
            // sits in the tile's FlowLayoutPanel, and that panel's parent is the tile.
            if (sender.GetType() == pbSlikaKaraktera.GetType())
            {
                pbSlikaKaraktera = (PictureBox)sender;

                flpPictureBoxFlowPanel = (FlowLayoutPanel)pbSlikaKaraktera.Parent;

                fkFontKarakter = (FontKarakter)flpPictureBoxFlowPanel.Parent;
            }
            else if (sender.GetType() == lKarakterSlika.GetType())
            {
                lKarakterSlika = (Label)sender;

                flpPictureBoxFlowPanel = (FlowLayoutPanel)lKarakterSlika.Parent;

                fkFontKarakter = (FontKarakter)flpPictureBoxFlowPanel.Parent;
            }
            else if (sender.GetType() == flpPictureBoxFlowPanel.GetType())
            {
                flpPictureBoxFlowPanel = (FlowLayoutPanel)sender;

                fkFontKarakter = (FontKarakter)flpPictureBoxFlowPanel.Parent;
            }
            else
            {
                // Any other sender must be the tile itself, or the cast throws.
                fkFontKarakter = (FontKarakter)sender;

                pbSlikaKaraktera = fkFontKarakter.pbKarakter;
            }

            // Tiles sit in flpKarakteri in code order starting from 32, so the child index plus 32
            // is the character code: tile 0 is code 32, tile 10 is code 42.
            int iRBKarakter = (flpKarakteri.Controls.GetChildIndex(fkFontKarakter) + 32);

            // A click on a tile past the font's last character does nothing beyond the save above.
            if(iRBKarakter <= iPoslednjiKarakter)
            {
                // A Shift-click selects the range between the previously shown character and the
                // clicked one; iRbrKaraktera still holds the old value here. The old selection is
                // un-highlighted except for that anchor tile, which stays marked.
                if (IsKeyPressed(Keys.ShiftKey))
                {
                    for (int i = 0; i < karakterCopyBuffer.Count; i++)
                    {
                        if (karakterCopyBuffer[i].RedniBroj != iRbrKaraktera)
                        {
                            FontKarakter fkDEO = (FontKarakter)flpKarakteri.Controls[karakterCopyBuffer[i].RedniBroj - 32];
                            fkDEO.BorderStyle = BorderStyle.FixedSingle;
                            fkDEO.flpPodloga.BackColor = SystemColors.Control;
                        }
                    }
                    karakterCopyBuffer.Clear();

                    // The range runs upward from the anchor: with anchor 40 and click 45, entries
                    // 40 to 45 are buffered and tiles 41 to 45 are highlighted. Math.Max keeps the
                    // start at 32 when the previous code is lower.
                    if (iRBKarakter > iRbrKaraktera)
                    {
                        for (int i = Math.Max(iRbrKaraktera, 32); i <= iRBKarakter; i++)
                        {
                            KarakterCopy kcUbaci = new KarakterCopy();
                            kcUbaci.RedniBroj = i;
                            // Visina is the height of the font shown now, so every entry in one
                            // selection has the same height.
                            kcUbaci.Visina = iVisinaFonta;
                            kcUbaci.Sirina = SirinaKaraktera(i);
                            kcUbaci.KarakterBajtovi = BajtoviKaraktera(i);
                            kcUbaci.Proporcionalan = cbProporcionalan.Checked;

                            karakterCopyBuffer.Add(kcUbaci);
							
							if (i > iRbrKaraktera)
                            {
	                            FontKarakter fkDEO = (FontKarakter)flpKarakteri.Controls[i - 32];
	
	                            fkDEO.BorderStyle = BorderStyle.Fixed3D;
	                            fkDEO.flpPodloga.BackColor = SystemColors.GrayText;
                            }
                        }
                    }
                    else
                    {
                        // This is a downward or same-tile range. Clicking 38 with anchor 42
                        // buffers 38 to 42 and highlights 38 to 41, while clicking the anchor
                        // itself buffers only that one code.
                        for (int i = iRBKarakter; i <= iRbrKaraktera; i++)
                        {
                            KarakterCopy kcUbaci = new KarakterCopy();
                            kcUbaci.RedniBroj = i;
                            kcUbaci.Visina = iVisinaFonta;
                            kcUbaci.Sirina = SirinaKaraktera(i);
                            kcUbaci.KarakterBajtovi = BajtoviKaraktera(i);
                            kcUbaci.Proporcionalan = cbProporcionalan.Checked;

                            karakterCopyBuffer.Add(kcUbaci);
							
							if(i < iRbrKaraktera)
                            {
	                            FontKarakter fkDEO = (FontKarakter)flpKarakteri.Controls[i - 32];
	
	                            fkDEO.BorderStyle = BorderStyle.Fixed3D;
	                            fkDEO.flpPodloga.BackColor = SystemColors.GrayText;
                            }
                        }
                    }
                }
                else
                {
                    // On a plain click, every buffered tile except the clicked one gets the normal
                    // border and background back, and the buffer is rebuilt with only the clicked
                    // character.
                    for (int i = 0; i < karakterCopyBuffer.Count; i++)
                    {
                        if (karakterCopyBuffer[i].RedniBroj != iRBKarakter)
                        {
                            FontKarakter fkDEO = (FontKarakter)flpKarakteri.Controls[karakterCopyBuffer[i].RedniBroj - 32];
                            fkDEO.BorderStyle = BorderStyle.FixedSingle;
                            fkDEO.flpPodloga.BackColor = SystemColors.Control;
                        }
                    }
                    karakterCopyBuffer.Clear();

                    KarakterCopy kcUbaci = new KarakterCopy();
                    // This is the same code as iRBKarakter computed above.
                    kcUbaci.RedniBroj = (flpKarakteri.Controls.GetChildIndex(fkFontKarakter) + 32);
                    kcUbaci.Visina = iVisinaFonta;
                    kcUbaci.Sirina = SirinaKaraktera(kcUbaci.RedniBroj);
                    kcUbaci.KarakterBajtovi = BajtoviKaraktera(kcUbaci.RedniBroj);
                    kcUbaci.Proporcionalan = cbProporcionalan.Checked;

                    karakterCopyBuffer.Add(kcUbaci);

                    // A Fixed3D border with a GrayText background is how a tile shows as selected;
                    // FixedSingle with a Control background is the unselected look.
                    fkFontKarakter.BorderStyle = BorderStyle.Fixed3D;
                    fkFontKarakter.flpPodloga.BackColor = SystemColors.GrayText;
                }

                // Remembers the tile last clicked, whether or not Shift was held.
                fkPoslednji = fkFontKarakter;

                Encoding edEncoding;

                // Maps the font's stored value to an Encoding: 1259 to 1262 select ISO-8859-3, -2,
                // -1 and -5 by name. Any other value goes to GetEncoding as a code page number,
                // which throws if the platform does not know it.
                if (iFontEncodings[iRbrFonta] == 1259)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-3");
                }
                else if (iFontEncodings[iRbrFonta] == 1260)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-2");
                }
                else if (iFontEncodings[iRbrFonta] == 1261)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-1");
                }
                else if (iFontEncodings[iRbrFonta] == 1262)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-5");
                }
                else
                {
                    edEncoding = System.Text.Encoding.GetEncoding(iFontEncodings[iRbrFonta]);
                }

                byte[] bFontBytes = new byte[1];

                string sFontString = null;

                // Only now does iRbrKaraktera become the clicked code, after the Shift range above
                // has used its old value.
                iRbrKaraktera = flpKarakteri.Controls.GetChildIndex(fkFontKarakter) + 32;

                if (iFontEncodings[iRbrFonta] == 1256 && iRbrKaraktera >= 128 ? false : false)
                {
                    bFontBytes = new byte[2];
                    bFontBytes[0] = (byte)iRbrKaraktera;
                    bFontBytes[1] = (byte)254;
                    sFontString = Encoding.Unicode.GetString(bFontBytes);
                }
                else
                {
                    // The code is cast to one byte and decoded in the font's encoding, giving the
                    // one-character string that CrtajKarakter draws.
                    bFontBytes[0] = (byte)iRbrKaraktera;
                    sFontString = edEncoding.GetString(bFontBytes);
                }

                // The font byte array starts with two header bytes: [0] describes the width and
                // [1] is the height in rows, also shown in numVisinaFonta.
                iSirinaFonta = 0;
                iVisinaFonta = bFontBajtovi[iRbrFonta][1];
                numVisinaFonta.Value = iVisinaFonta;

                // A byte 0 from 1 to 127 means every character has that width, and each glyph row
                // takes whole bytes, with no per-character width byte in the size check.
                if (bFontBajtovi[iRbrFonta][0] > 0 & bFontBajtovi[iRbrFonta][0] < 128)
                {
                    iSirinaFonta = bFontBajtovi[iRbrFonta][0];
                    numSirinaFonta.Value = iSirinaFonta;
                    flpKarakteri.Select();

                    // Bytes per row are rounded up: width 12 gives 11/8+1 = 2, and width 8 gives
                    // 1.
                    int iBitMapWidth = (bFontBajtovi[iRbrFonta][0] - 1) / 8 + 1;

                    // This is the bytes needed through the end of this character: 2 header bytes
                    // plus (code-31) glyphs. With height 16 and 2 bytes a row, code 32 needs
                    // 2+1*32 = 34. If the font is shorter, the view falls back to code 32.
                    if (2 + (iRbrKaraktera - 31) * iVisinaFonta * iBitMapWidth > bFontBajtovi[iRbrFonta].Length)
                    {
                        iRbrKaraktera = 32;
                        bFontBytes[0] = (byte)32;
                        sFontString = edEncoding.GetString(bFontBytes);
                    }
                }
                else
                {
                    // A byte 0 of 0, or of 128 and up, marks per-character widths. Each record is
                    // height*iMnozilac bitmap bytes followed by one width byte. iMnozilac is byte0
                    // - 127, so 128 gives 1 and 129 gives 2, while 0 keeps 1.
                    int iMnozilac = 1;
                    if (bFontBajtovi[iRbrFonta][0] >= 128)
                        iMnozilac = bFontBajtovi[iRbrFonta][0] - 128 + 1;

                    // The record for code n starts at 2 + (n-32)*(h*m+1), and its last byte is the
                    // width. With h 16, m 2 and code 33, the record is 33 bytes starting at 35,
                    // the width is at 67, and the check needs 2+2*33 = 68 bytes.
                    if (2 + (iRbrKaraktera - 31) * (iVisinaFonta * iMnozilac + 1) <= bFontBajtovi[iRbrFonta].Length)
                    {
                        iSirinaFonta = bFontBajtovi[iRbrFonta][(iRbrKaraktera - 32) * (iVisinaFonta * iMnozilac + 1) + 2 + iVisinaFonta * iMnozilac];
                        numSirinaFonta.Value = iSirinaFonta;

                        flpKarakteri.Select();
                    }
                    else
                    {
                        // When the record lies past the data, the width comes from code 32's
                        // record (its byte at 2+h*m) and the view falls back to code 32.
                        iSirinaFonta = bFontBajtovi[iRbrFonta][2 + iVisinaFonta * iMnozilac];

                        iRbrKaraktera = 32;
                        bFontBytes[0] = (byte)32;
                        sFontString = edEncoding.GetString(bFontBytes);
                    }

                }

                // Marks a character as loaded, so the next call first saves the edits back through
                // UpisiKarakteruFont.
                bDimenzijePromena = true;

                // The editor grid takes the glyph's size; a width byte of 0 gives a grid with no
                // columns.
                iVisinaDispleja = iVisinaFonta;
                iSirinaDispleja = iSirinaFonta;

                // The grid is indexed [row, column], height first, and each cell gets fresh empty
                // Boje and Layers lists so no two cells share a list.
                displaypixel = new DisplayPixel[iVisinaDispleja, iSirinaDispleja];

                for (int j = 0; j < iSirinaDispleja; j++)
                {
                    for (int i = 0; i < iVisinaDispleja; i++)
                    {
                        displaypixel[i, j].Boje = new List<byte[]>();
                        displaypixel[i, j].Layers = new List<bool>();
                    }
                }

                // PraznaSlika runs first, so the character is drawn on a cleared image, at offset
                // 0,0.
                PraznaSlika();

                CrtajKarakter(sFontString, 0, 0);
            }
        }

        /// <summary>
        /// Mirrors PrikaziKarakterPreview for the second panel, using flpKarakteri2,
        /// iRbrKaraktera2, iRbrFonta2, the size fields and controls ending in 2, and fkPoslednji2.
        /// It shares karakterCopyBuffer with the first panel and calls the same SirinaKaraktera and
        /// BajtoviKaraktera for entry data.
        /// </summary>
        private void PrikaziKarakterPreview2(object sender)
        {
            if (bDimenzijePromena2)
            {
                if (iRbrKaraktera2 >= 32)
                {
                    UpisiKarakteruFont2(iRbrKaraktera2);
                    CrtajKarakterDNTFont2(iRbrKaraktera2);
                }                    
            }
            bDimenzijePromena2 = false;

            PictureBox pbSlikaKaraktera = new PictureBox();

            FlowLayoutPanel flpPictureBoxFlowPanel = new FlowLayoutPanel();

            FontKarakter fkFontKarakter = new FontKarakter();

            Label lKarakterSlika = new Label();

            if (sender.GetType() == pbSlikaKaraktera.GetType())
            {
                pbSlikaKaraktera = (PictureBox)sender;

                flpPictureBoxFlowPanel = (FlowLayoutPanel)pbSlikaKaraktera.Parent;

                fkFontKarakter = (FontKarakter)flpPictureBoxFlowPanel.Parent;
            }
            else if (sender.GetType() == lKarakterSlika.GetType())
            {
                lKarakterSlika = (Label)sender;

                flpPictureBoxFlowPanel = (FlowLayoutPanel)lKarakterSlika.Parent;

                fkFontKarakter = (FontKarakter)flpPictureBoxFlowPanel.Parent;
            }
            else if (sender.GetType() == flpPictureBoxFlowPanel.GetType())
            {
                flpPictureBoxFlowPanel = (FlowLayoutPanel)sender;

                fkFontKarakter = (FontKarakter)flpPictureBoxFlowPanel.Parent;
            }
            else
            {
                fkFontKarakter = (FontKarakter)sender;

                pbSlikaKaraktera = fkFontKarakter.pbKarakter;
            }

            // The child index plus 32 gives the code, as in the first panel, but counted within
            // flpKarakteri2.
            int iRBKarakter = (flpKarakteri2.Controls.GetChildIndex(fkFontKarakter) + 32);

            if(iRBKarakter <= iPoslednjiKarakter2)
            {
                // A Shift-click selects a range from the old iRbrKaraktera2 to the clicked code.
                // Highlights are reset through flpKarakteri2, so buffered codes are treated as
                // tiles of this panel.
                if (IsKeyPressed(Keys.ShiftKey))
                {
                    for (int i = 0; i < karakterCopyBuffer.Count; i++)
                    {
                        if (karakterCopyBuffer[i].RedniBroj != iRbrKaraktera2)
                        {
                            FontKarakter fkDEO = (FontKarakter)flpKarakteri2.Controls[karakterCopyBuffer[i].RedniBroj - 32];
                            fkDEO.BorderStyle = BorderStyle.FixedSingle;
                            fkDEO.flpPodloga.BackColor = SystemColors.Control;
                        }
                    }
                    karakterCopyBuffer.Clear();

                    if (iRBKarakter > iRbrKaraktera2)
                    {
                        for (int i = Math.Max(iRbrKaraktera2, 32); i <= iRBKarakter; i++)
                        {
                            KarakterCopy kcUbaci = new KarakterCopy();
                            kcUbaci.RedniBroj = i;
                            kcUbaci.Visina = iVisinaFonta2;
                            kcUbaci.Sirina = SirinaKaraktera(i);
                            kcUbaci.KarakterBajtovi = BajtoviKaraktera(i);
                            kcUbaci.Proporcionalan = cbProporcionalan2.Checked;

                            karakterCopyBuffer.Add(kcUbaci);
                            
                            if (i > iRbrKaraktera2)
                            {
	                            FontKarakter fkDEO = (FontKarakter)flpKarakteri2.Controls[i - 32];
	
	                            fkDEO.BorderStyle = BorderStyle.Fixed3D;
	                            fkDEO.flpPodloga.BackColor = SystemColors.GrayText;
                            }
                        }
                    }
                    else
                    {
                        for (int i = iRBKarakter; i <= iRbrKaraktera2; i++)
                        {
                            KarakterCopy kcUbaci = new KarakterCopy();
                            kcUbaci.RedniBroj = i;
                            kcUbaci.Visina = iVisinaFonta2;
                            kcUbaci.Sirina = SirinaKaraktera(i);
                            kcUbaci.KarakterBajtovi = BajtoviKaraktera(i);
                            kcUbaci.Proporcionalan = cbProporcionalan2.Checked;

                            karakterCopyBuffer.Add(kcUbaci);
                            
                            if(i < iRbrKaraktera2)
                            {
	                            FontKarakter fkDEO = (FontKarakter)flpKarakteri2.Controls[i - 32];
	
	                            fkDEO.BorderStyle = BorderStyle.Fixed3D;
	                            fkDEO.flpPodloga.BackColor = SystemColors.GrayText;
                            }
                        }
                    }
                }
                else
                {
                    // A plain click resets this panel's tiles for the buffered codes and keeps
                    // only the clicked character.
                    for (int i = 0; i < karakterCopyBuffer.Count; i++)
                    {
                        if (karakterCopyBuffer[i].RedniBroj != iRBKarakter)
                        {
                            FontKarakter fkDEO = (FontKarakter)flpKarakteri2.Controls[karakterCopyBuffer[i].RedniBroj - 32];
                            fkDEO.BorderStyle = BorderStyle.FixedSingle;
                            fkDEO.flpPodloga.BackColor = SystemColors.Control;
                        }
                    }
                    karakterCopyBuffer.Clear();

                    KarakterCopy kcUbaci = new KarakterCopy();
                    kcUbaci.RedniBroj = (flpKarakteri2.Controls.GetChildIndex(fkFontKarakter) + 32);
                    kcUbaci.Visina = iVisinaFonta2;
                    kcUbaci.Sirina = SirinaKaraktera(kcUbaci.RedniBroj);
                    kcUbaci.KarakterBajtovi = BajtoviKaraktera(kcUbaci.RedniBroj);
                    kcUbaci.Proporcionalan = cbProporcionalan2.Checked;

                    karakterCopyBuffer.Add(kcUbaci);

                    fkFontKarakter.BorderStyle = BorderStyle.Fixed3D;
                    fkFontKarakter.flpPodloga.BackColor = SystemColors.GrayText;
                }

                fkPoslednji2 = fkFontKarakter;

                Encoding edEncoding;

                // Uses the same code page mapping as the first panel, read from iFontEncodings for
                // iRbrFonta2.
                if (iFontEncodings[iRbrFonta2] == 1259)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-3");
                }
                else if (iFontEncodings[iRbrFonta2] == 1260)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-2");
                }
                else if (iFontEncodings[iRbrFonta2] == 1261)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-1");
                }
                else if (iFontEncodings[iRbrFonta2] == 1262)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-5");
                }
                else
                {
                    edEncoding = System.Text.Encoding.GetEncoding(iFontEncodings[iRbrFonta2]);
                }

                byte[] bFontBytes = new byte[1];

                string sFontString = null;

                // The clicked code is stored only after the range above has used the old
                // iRbrKaraktera2.
                iRbrKaraktera2 = flpKarakteri2.Controls.GetChildIndex(fkFontKarakter) + 32;

                if (iFontEncodings[iRbrFonta2] == 1256 && iRbrKaraktera2 >= 128 ? false : false)
                {
                    bFontBytes = new byte[2];
                    bFontBytes[0] = (byte)iRbrKaraktera2;
                    bFontBytes[1] = (byte)254;
                    sFontString = Encoding.Unicode.GetString(bFontBytes);
                }
                else
                {
                    bFontBytes[0] = (byte)iRbrKaraktera2;
                    sFontString = edEncoding.GetString(bFontBytes);
                }

                // The header and record layout are the same as in PrikaziKarakterPreview, read
                // from the font at iRbrFonta2.
                iSirinaFonta2 = 0;
                iVisinaFonta2 = bFontBajtovi[iRbrFonta2][1];
                numVisinaFonta2.Value = iVisinaFonta2;

                if (bFontBajtovi[iRbrFonta2][0] > 0 & bFontBajtovi[iRbrFonta2][0] < 128)
                {
                    iSirinaFonta2 = bFontBajtovi[iRbrFonta2][0];
                    numSirinaFonta2.Value = iSirinaFonta2;
                    flpKarakteri2.Select();

                    int iBitMapWidth = (bFontBajtovi[iRbrFonta2][0] - 1) / 8 + 1;

                    if (2 + (iRbrKaraktera2 - 31) * iVisinaFonta2 * iBitMapWidth > bFontBajtovi[iRbrFonta2].Length)
                    {
                        iRbrKaraktera2 = 32;
                        bFontBytes[0] = (byte)32;
                        sFontString = edEncoding.GetString(bFontBytes);
                    }
                }
                else
                {
                    int iMnozilac = 1;
                    if (bFontBajtovi[iRbrFonta2][0] >= 128)
                        iMnozilac = bFontBajtovi[iRbrFonta2][0] - 128 + 1;

                    // Falls back to code 32 when this record ends past the font's bytes.
                    if (2 + (iRbrKaraktera2 - 31) * (iVisinaFonta2 * iMnozilac + 1) <= bFontBajtovi[iRbrFonta2].Length)
                    {
                        iSirinaFonta2 = bFontBajtovi[iRbrFonta2][(iRbrKaraktera2 - 32) * (iVisinaFonta2 * iMnozilac + 1) + 2 + iVisinaFonta2 * iMnozilac];
                        numSirinaFonta2.Value = iSirinaFonta2;

                        flpKarakteri2.Select();
                    }
                    else
                    {
                        iSirinaFonta2 = bFontBajtovi[iRbrFonta2][2 + iVisinaFonta2 * iMnozilac];

                        iRbrKaraktera2 = 32;
                        bFontBytes[0] = (byte)32;
                        sFontString = edEncoding.GetString(bFontBytes);
                    }

                }
                
                // Sets the second panel's flag, so its next call saves the loaded glyph first.
                bDimenzijePromena2 = true;
                iVisinaDispleja2 = iVisinaFonta2;
                iSirinaDispleja2 = iSirinaFonta2;

                // Builds the second panel's grid as [row, column], with fresh lists in every cell.
                displaypixel2 = new DisplayPixel[iVisinaDispleja2, iSirinaDispleja2];

                for (int j = 0; j < iSirinaDispleja2; j++)
                {
                    for (int i = 0; i < iVisinaDispleja2; i++)
                    {
                        displaypixel2[i, j].Boje = new List<byte[]>();
                        displaypixel2[i, j].Layers = new List<bool>();
                    }
                }

                PraznaSlika2();

                CrtajKarakter2(sFontString, 0, 0);
            }
        }
		
		/// <summary>
		/// Draws character iRedniBrojKaraktera of the first panel's font at xkoor, ykoor, without
		/// touching the selection, the numeric controls or bDimenzijePromena. Unlike
		/// PrikaziKarakterPreview, it does not check the record against the font's length and does
		/// not fall back to code 32.
		/// </summary>
		private void KarakterPreview(int iRedniBrojKaraktera, int xkoor, int ykoor)
        {
            // Negative codes are ignored; any other value is used as given.
            if (iRedniBrojKaraktera >= 0)
            {
                Encoding edEncoding;

                if (iFontEncodings[iRbrFonta] == 1259)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-3");
                }
                else if (iFontEncodings[iRbrFonta] == 1260)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-2");
                }
                else if (iFontEncodings[iRbrFonta] == 1261)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-1");
                }
                else if (iFontEncodings[iRbrFonta] == 1262)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-5");
                }
                else
                {
                    edEncoding = System.Text.Encoding.GetEncoding(iFontEncodings[iRbrFonta]);
                }

                byte[] bFontBytes = new byte[1];

                string sFontString = null;

                if (iFontEncodings[iRbrFonta] == 1256 && iRedniBrojKaraktera >= 128 ? false : false)
                {
                    bFontBytes = new byte[2];
                    bFontBytes[0] = (byte)iRedniBrojKaraktera;
                    bFontBytes[1] = (byte)254;
                    sFontString = Encoding.Unicode.GetString(bFontBytes);
                }
                else
                {
                    // One byte is decoded in the font's encoding, as in the click handler.
                    bFontBytes[0] = (byte)iRedniBrojKaraktera;
                    sFontString = edEncoding.GetString(bFontBytes);
                }

                // Height comes from header byte 1; for a fixed-width font the width is header byte
                // 0.
                iSirinaFonta = 0;
                iVisinaFonta = bFontBajtovi[iRbrFonta][1];

                if (bFontBajtovi[iRbrFonta][0] > 0 & bFontBajtovi[iRbrFonta][0] < 128)
                {
                    iSirinaFonta = bFontBajtovi[iRbrFonta][0];
                }
                else
                {
                    int iMnozilac = 1;
                    if (bFontBajtovi[iRbrFonta][0] >= 128)
                        iMnozilac = bFontBajtovi[iRbrFonta][0] - 128 + 1;

                    // The width byte is read for iRedniBrojKaraktera, using the same layout
                    // as in PrikaziKarakterPreview.
                    iSirinaFonta = bFontBajtovi[iRbrFonta][(iRedniBrojKaraktera - 32) * (iVisinaFonta * iMnozilac + 1) + 2 + iVisinaFonta * iMnozilac];
                }

                // The grid and image are rebuilt on every call, so in a proportional font their
                // size follows each character's own width.
                iVisinaDispleja = iVisinaFonta;
                iSirinaDispleja = iSirinaFonta;

                displaypixel = new DisplayPixel[iVisinaDispleja, iSirinaDispleja];

                for (int j = 0; j < iSirinaDispleja; j++)
                {
                    for (int i = 0; i < iVisinaDispleja; i++)
                    {
                        displaypixel[i, j].Boje = new List<byte[]>();
                        displaypixel[i, j].Layers = new List<bool>();
                    }
                }

                PraznaSlika();

                // Unlike the click handler, this draws the glyph at the given coordinates.
                CrtajKarakter(sFontString, xkoor, ykoor);
            }
        }
		
		/// <summary>
		/// Works like KarakterPreview, but on the second panel's font, its size fields and the
		/// displaypixel2 grid.
		/// </summary>
		private void KarakterPreview2(int iRedniBrojKaraktera, int xkoor, int ykoor)
        {
            if (iRedniBrojKaraktera >= 0)
            {
                Encoding edEncoding;

                if (iFontEncodings[iRbrFonta2] == 1259)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-3");
                }
                else if (iFontEncodings[iRbrFonta2] == 1260)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-2");
                }
                else if (iFontEncodings[iRbrFonta2] == 1261)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-1");
                }
                else if (iFontEncodings[iRbrFonta2] == 1262)
                {
                    edEncoding = System.Text.Encoding.GetEncoding("iso-8859-5");
                }
                else
                {
                    edEncoding = System.Text.Encoding.GetEncoding(iFontEncodings[iRbrFonta2]);
                }

                byte[] bFontBytes = new byte[1];

                string sFontString = null;

                if (iFontEncodings[iRbrFonta2] == 1256 && iRedniBrojKaraktera >= 128 ? false : false)
                {
                    bFontBytes = new byte[2];
                    bFontBytes[0] = (byte)iRedniBrojKaraktera;
                    bFontBytes[1] = (byte)254;
                    sFontString = Encoding.Unicode.GetString(bFontBytes);
                }
                else
                {
                    bFontBytes[0] = (byte)iRedniBrojKaraktera;
                    sFontString = edEncoding.GetString(bFontBytes);
                }

                iSirinaFonta2 = 0;
                iVisinaFonta2 = bFontBajtovi[iRbrFonta2][1];

                if (bFontBajtovi[iRbrFonta2][0] > 0 & bFontBajtovi[iRbrFonta2][0] < 128)
                {
                    iSirinaFonta2 = bFontBajtovi[iRbrFonta2][0];
                }
                else
                {
                    int iMnozilac = 1;
                    if (bFontBajtovi[iRbrFonta2][0] >= 128)
                        iMnozilac = bFontBajtovi[iRbrFonta2][0] - 128 + 1;

                    // The width byte is the last byte of this code's record, in the same layout as
                    // the first panel.
                    iSirinaFonta2 = bFontBajtovi[iRbrFonta2][(iRedniBrojKaraktera - 32) * (iVisinaFonta2 * iMnozilac + 1) + 2 + iVisinaFonta2 * iMnozilac];
                }

                iVisinaDispleja2 = iVisinaFonta2;
                iSirinaDispleja2 = iSirinaFonta2;

                displaypixel2 = new DisplayPixel[iVisinaDispleja2, iSirinaDispleja2];

                for (int j = 0; j < iSirinaDispleja2; j++)
                {
                    for (int i = 0; i < iVisinaDispleja2; i++)
                    {
                        displaypixel2[i, j].Boje = new List<byte[]>();
                        displaypixel2[i, j].Layers = new List<bool>();
                    }
                }

                PraznaSlika2();

                CrtajKarakter2(sFontString, xkoor, ykoor);
            }
        }

        /// <summary>
        /// On hover, the picture box is captured into a bitmap of its own size and turned into a
        /// cursor through an icon handle, which is stored in cursorSlika.
        /// </summary>
        private void pb_MouseHover(object sender, EventArgs e)
        {
            PictureBox pb = (PictureBox)sender;

            Bitmap bm = new Bitmap(pb.Width, pb.Height);

            pb.DrawToBitmap(bm, new Rectangle(0, 0, pb.Width, pb.Height));

            cursorSlika = new Cursor(bm.GetHicon());
        }

        /// <summary>
        /// Renders sKarakter at font size, enlarges it into a pixel grid and paints it to grafika
        /// through GDI. When bDNTFont is true, the glyph comes from CrtajFont with the current font
        /// name and encoding and is shifted by PomeriFont. Otherwise it is drawn with fontTrenutni,
        /// the two offsets are not used, and its lit pixels are also written into the font bytes.
        /// </summary>
        private void CrtajTekstPanel(string sKarakter, bool bDNTFont, int iVertikala, int iHorizontala)
        {
            Bitmap bmFont = null;

            // The display size is taken from the current font size, overwriting iSirinaDispleja
            // and iVisinaDispleja.
            iSirinaDispleja = iSirinaFonta;
            iVisinaDispleja = iVisinaFonta;

            bmFont = new Bitmap(iSirinaDispleja, iVisinaDispleja);

            if (bDNTFont)
            {
                bmFont = CrtajFont(sKarakter, sFontovi[iRbrFonta], iFontEncodings[iRbrFonta], bmFont, 0, 0, 0);
                bmFont = PomeriFont(bmFont, iHorizontala, iVertikala);
            }
            else
            {
                Graphics gfx = Graphics.FromImage(bmFont);
                
                // Drawn in white on the new bitmap's empty background; later, any pixel with a
                // channel above 127 counts as lit.
                gfx.DrawString(sKarakter, fontTrenutni, new SolidBrush(Color.White), 0, 0);
            }

            // 24bpp is forced so that the pixel offsets below can assume 3 bytes per pixel.
            // Mono's Clone keeps 32 bits a pixel whatever format is asked, so the copy is drawn.
            Bitmap newBitmap = new Bitmap(bmFont.Width, bmFont.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(newBitmap)) g.DrawImageUnscaled(bmFont, 0, 0);

            MemoryStream memoryStream = new MemoryStream();

            // The length check below expects the BMP saved in memory to have a 54-byte header, the
            // 14-byte file header plus the 40-byte info header, before rows stored bottom-up.
            newBitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);

            buff = memoryStream.ToArray();

            memoryStream.Dispose();

            bData = null;

            Rectangle rect = new Rectangle(0, 0, newBitmap.Width, newBitmap.Height);

            // The bits are locked only to read Stride. Rows are padded to a multiple of 4 bytes,
            // so width 5 gives 15 pixel bytes, stride 16 and iStrideRazmak 1.
            System.Drawing.Imaging.BitmapData bitdata = newBitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            int iStrideRazmak = bitdata.Stride - newBitmap.Width * 3;

            newBitmap.UnlockBits(bitdata);

            // Pixel data is copied only when the file length is exactly header plus padded rows; a
            // 5x7 glyph gives 54 + 105 + 7 = 166. Otherwise bData stays null.
            if (buff.Length == iSirinaDispleja * iVisinaDispleja * 3 + 54 + iStrideRazmak * iVisinaDispleja)
            {
                bData = new byte[buff.Length - 54];
                for (int iC = 0; iC < buff.Length - 54; iC++)
                {

                    bData[iC] = buff[54 + iC];
                }
            }

            // Each source pixel becomes an iRazmak by iRazmak cell in the zoomed image.
            Bitmap bmZoom = new Bitmap(iSirinaDispleja * iRazmak, iVisinaDispleja * iRazmak);

            Color ClZelena = Color.Black;

            Rectangle strideZoom = new Rectangle(0, 0, bmZoom.Width, bmZoom.Height);

            System.Drawing.Imaging.BitmapData bdZoom = bmZoom.LockBits(strideZoom, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            IntPtr ptrZoom = bdZoom.Scan0;

            int iBytesZoom = bdZoom.Stride * bmZoom.Height;

            byte[] bufferZoom = new byte[iBytesZoom];

            // The zoomed pixels are copied to a managed buffer, edited there and copied back
            // before UnlockBits.
            System.Runtime.InteropServices.Marshal.Copy(ptrZoom, bufferZoom, 0, iBytesZoom);

            int iStrideZoomRazmak = bdZoom.Stride - iSirinaDispleja * iRazmak * 3;

            // Every byte starts as gray 128. The lit or black square of each cell covers only
            // iSirK rows and columns, so any part of a cell beyond that stays gray.
            for (int iC = 0; iC < bufferZoom.Length; iC++)
            {         
                bufferZoom[iC] = 128;
            }

            int ip = 0;

            for (int j = 0; j < iSirinaDispleja; j++)
            {
                for (int i = 0; i < iVisinaDispleja; i++)
                {
                    // BMP rows are bottom-up, so display row i is file row h-1-i. With width 5,
                    // height 7 and padding 1, row 0 column 2 is at 6*16 + 6 = 102.
                    ip = ((iVisinaDispleja - 1 - i) * (iSirinaDispleja * 3 + iStrideRazmak) + j * 3);

                    for (int k = 0; k < iSirK; k++)
                    {
                        for (int p = 0; p < iSirK; p++)
                        {
                            // Offset for source row i, sub-row k, source column j and sub-column
                            // p; each source row spans iRazmak zoom rows of w*iRazmak*3 + padding
                            // bytes. With w 8, iRazmak 4 and no padding, i 1, k 2, j 3 and p 1
                            // give 384 + 192 + 36 + 3 = 615.
                            int icc1 = (i * (iSirinaDispleja * iRazmak * 3 * iRazmak + iStrideZoomRazmak * iRazmak) + k * (iSirinaDispleja * iRazmak * 3 + iStrideZoomRazmak) + j * 3 * iRazmak + p * 3);

                            // A pixel is lit if any channel exceeds 127. Memory order is blue,
                            // green, red, so +2 receives BojaPiksela.R.
                            if (bData[ip + 2] > 127 | bData[ip + 1] > 127 | bData[ip + 0] > 127)
                            {
                                bufferZoom[icc1 + 2] = BojaPiksela.R;
                                bufferZoom[icc1 + 1] = BojaPiksela.G;
                                bufferZoom[icc1 + 0] = BojaPiksela.B;
                            }
                            else
                            {
                                bufferZoom[icc1 + 2] = 0;
                                bufferZoom[icc1 + 1] = 0;
                                bufferZoom[icc1 + 0] = 0;
                            }
                        }
                    }
                }
            }

            // For a glyph drawn with fontTrenutni, the rendered pixels are stored into the record
            // for iRbrKaraktera, laid out by the Windows font size.
            if(!bDNTFont)
            {
                int iBitMapWidth = (iWindowsSirinaFonta - 1) / 8 + 1;

                // IskopirajIzNiza gets the current font's bytes, the record offset 2 +
                // (n-32)*(bw*h+1) and the length bw*h+1, whose last byte is the width. With width
                // 12, height 16 and code 33, bw is 2 and the record is 33 bytes at offset 35.
                byte [] bSlikaKaraktera = IskopirajIzNiza(bFontBajtovi[iRbrFonta], 2 + (iRbrKaraktera - 32) * (iBitMapWidth * iWindowsVisinaFonta + 1), iBitMapWidth * iWindowsVisinaFonta + 1);

                for (int i = 0; i < iVisinaDispleja; i++)
                {
                    for (int j = 0; j < iSirinaDispleja; j++)
                    {
                        ip = ((iVisinaDispleja - 1 - i) * (iSirinaDispleja * 3 + iStrideRazmak) + j * 3);
                        if (bData[ip + 2] > 127 | bData[ip + 1] > 127 | bData[ip + 0] > 127)
                        {
                            // Bits are packed most significant first, so column 0 is 0x80 and
                            // column 9 is 0x40 of the second byte. The bit is ORed in, so a bit
                            // already set in the copied bytes stays as it is.
                            bSlikaKaraktera[i * iBitMapWidth + j / 8] = (byte)(bSlikaKaraktera[i * iBitMapWidth + j / 8] | (int)Math.Pow(2, 7 - j % 8));
                        }
                    }
                }

                // The record's last byte is the width in pixels of the rendered bitmap.
                bSlikaKaraktera[bSlikaKaraktera.Length - 1] = (byte)iSirinaDispleja;

                // The record is written into the last font in the bFontBajtovi list, at the same
                // offset it was read from in the font at iRbrFonta.
                bSlikaKaraktera.CopyTo(bFontBajtovi[bFontBajtovi.Count - 1], 2 + (iRbrKaraktera - 32) * (iBitMapWidth * iWindowsVisinaFonta + 1));
            }

            // The buffer goes back to the bitmap before UnlockBits, so the edits appear in bmZoom.
            System.Runtime.InteropServices.Marshal.Copy(bufferZoom, 0, ptrZoom, iBytesZoom);

            bmZoom.UnlockBits(bdZoom);

            // GDI copy: a memory DC holds the HBITMAP made by GetHbitmap, BitBlt copies it to the
            // top-left of grafika, then the old object is selected back.
            IntPtr hdcSrc1 = grafika.GetHdc();
            IntPtr hdc1 = CreateCompatibleDC(hdcSrc1);
            IntPtr hOld1 = SelectObject(hdc1, bmZoom.GetHbitmap());

            BitBlt(hdcSrc1, 0, 0, bmZoom.Width, bmZoom.Height, hdc1, 0, 0, TernaryRasterOperations.SRCCOPY);

            // Selecting the old object back returns the HBITMAP from GetHbitmap, a new GDI bitmap
            // that is freed here with DeleteObject.
            IntPtr hOld2 = SelectObject(hdc1, hOld1);

            DeleteObject(hOld2);

            // The memory DC is deleted and the HDC released; until ReleaseHdc, grafika cannot be
            // used for other drawing calls.
            DeleteDC(hdc1);

            grafika.ReleaseHdc(hdcSrc1);
        }
    }
}
