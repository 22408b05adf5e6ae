/*
 * Resizes and shifts glyphs for two font editors side by side. Each editor has its own fields, and
 * those of the second end in 2, but both share the bFontBajtovi font table and iFontEncodings.
 * Arrow buttons change a pending offset and redraw with it. That offset is committed by the accept
 * button, or by a Yes/No prompt when the width spinner changes. Width and height changes rebuild
 * the selected font's bytes glyph by glyph through PromeniSirinuKaraktera or
 * PromeniVisinuKaraktera, store the result through SaKodnomStranom, then redraw the character grid
 * and preview at offset 0,0. Header byte 0 or at least 128 means a width byte per glyph; 1..127
 * means one fixed width.
 */
using LORSATRO;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class FontEditorForma : Form
    {
        /// <summary>
        /// Moves the second editor's whole-font offset one step on the vertical axis (decrement).
        /// Only the offset fields and the flag change here; the stored glyph bytes are not touched
        /// by this handler.
        /// </summary>
        private void btnPomeriGore2_Click(object sender, EventArgs e)
        {
            // Marks a shift as pending, so the next change of numSirinaFonta2 asks whether to
            // apply it first.
            this.bPomeranjeSvihKarakteraFonta2 = true;
            this.iVertikalaTrenutno2--;
            this.CrtajDNTFont2(this.iVertikalaTrenutno2, this.iHorizontalaTrenutno2);
        }

        /// <summary>
        /// Increments the first editor's vertical offset and redraws the font with both current
        /// offsets; the stored bytes stay as they are.
        /// </summary>
        private void btnPomeriDole_Click(object sender, EventArgs e)
        {
            this.bPomeranjeSvihKarakteraFonta = true;
            this.iVertikalaTrenutno++;
            this.CrtajDNTFont(this.iVertikalaTrenutno, this.iHorizontalaTrenutno);
        }

        /// <summary>
        /// Same as the first editor's downward shift, but on the second editor's offset, flag and
        /// redraw method.
        /// </summary>
        private void btnPomeriDole2_Click(object sender, EventArgs e)
        {
            this.bPomeranjeSvihKarakteraFonta2 = true;
            this.iVertikalaTrenutno2++;
            this.CrtajDNTFont2(this.iVertikalaTrenutno2, this.iHorizontalaTrenutno2);
        }

        /// <summary>
        /// Decrements the first editor's horizontal offset and redraws with the accumulated
        /// offsets.
        /// </summary>
        private void btnPomeriLevo_Click(object sender, EventArgs e)
        {
            this.bPomeranjeSvihKarakteraFonta = true;
            this.iHorizontalaTrenutno--;
            this.CrtajDNTFont(this.iVertikalaTrenutno, this.iHorizontalaTrenutno);
        }

        /// <summary>
        /// Decrements the second editor's horizontal offset and redraws the second editor.
        /// </summary>
        private void btnPomeriLevo2_Click(object sender, EventArgs e)
        {
            this.bPomeranjeSvihKarakteraFonta2 = true;
            this.iHorizontalaTrenutno2--;
            this.CrtajDNTFont2(this.iVertikalaTrenutno2, this.iHorizontalaTrenutno2);
        }

        /// <summary>
        /// Increments the first editor's horizontal offset and redraws with the accumulated
        /// offsets.
        /// </summary>
        private void btnPomeriDesno_Click(object sender, EventArgs e)
        {
            this.bPomeranjeSvihKarakteraFonta = true;
            this.iHorizontalaTrenutno++;
            this.CrtajDNTFont(this.iVertikalaTrenutno, this.iHorizontalaTrenutno);
        }

        /// <summary>
        /// Increments the second editor's horizontal offset and redraws the second editor.
        /// </summary>
        private void btnPomeriDesno2_Click(object sender, EventArgs e)
        {
            this.bPomeranjeSvihKarakteraFonta2 = true;
            this.iHorizontalaTrenutno2++;
            this.CrtajDNTFont2(this.iVertikalaTrenutno2, this.iHorizontalaTrenutno2);
        }

        /// <summary>
        /// Width spinner handler for the first editor. Any pending shift is settled first, then the
        /// new width goes to PromeniSirinuFonta.
        /// </summary>
        private void numSirinaFonta_ValueChanged(object sender, EventArgs e)
        {
            // The prompt decides whether PrihvatiPomeranjeFonta runs with the current offsets
            // before the resize, or the offsets are dropped and the font is redrawn at 0,0. Either
            // way the flag is cleared, so the question is asked once per pending shift.
            if (this.bPomeranjeSvihKarakteraFonta)
            {
                DialogResult dialogResult = MessageBox.Show(this.sApplyCharacterShiftingText, this.sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    // Marks the font as modified, since accepting the shift changes its content.
                    this.bPromenaFonta = true;
                    this.PrihvatiPomeranjeFonta();
                    this.iHorizontalaTrenutno = 0;
                    this.iVertikalaTrenutno = 0;
                    this.bPomeranjeSvihKarakteraFonta = false;
                }
                else
                {
                    // Declining discards the offsets; redrawing at 0,0 removes the preview of the
                    // shift.
                    this.bPomeranjeSvihKarakteraFonta = false;
                    this.iHorizontalaTrenutno = 0;
                    this.iVertikalaTrenutno = 0;
                    this.CrtajDNTFont(this.iVertikalaTrenutno, this.iHorizontalaTrenutno);
                }
                // After the prompt, resizing is enabled whatever the answer was.
                this.bDimenzijePromena = true;
            }
            // While this flag is false and no shift is pending, a spinner change does nothing
            // here. The flag is set by the prompt above or by btnPrihvatiPomeranjeFonta_Click.
            if (this.bDimenzijePromena)
            {
                this.PromeniSirinuFonta((int)this.numSirinaFonta.Value);
            }
        }

        private void numSirinaFonta2_ValueChanged(object sender, EventArgs e)
        {
            if (this.bPomeranjeSvihKarakteraFonta2)
            {
                DialogResult dialogResult = MessageBox.Show(this.sApplyCharacterShiftingText, this.sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    this.bPromenaFonta = true;
                    this.PrihvatiPomeranjeFonta2();
                    this.iHorizontalaTrenutno2 = 0;
                    this.iVertikalaTrenutno2 = 0;
                    this.bPomeranjeSvihKarakteraFonta2 = false;
                }
                else
                {
                    this.bPomeranjeSvihKarakteraFonta2 = false;
                    this.iHorizontalaTrenutno2 = 0;
                    this.iVertikalaTrenutno2 = 0;
                    this.CrtajDNTFont2(this.iVertikalaTrenutno2, this.iHorizontalaTrenutno2);
                }
                this.bDimenzijePromena2 = true;
            }
            if (this.bDimenzijePromena2)
            {
                this.PromeniSirinuFonta2((int)this.numSirinaFonta2.Value);
            }
        }

        /// <summary>
        /// Sets the width of the current character (proportional layout) or of the whole font
        /// (fixed layout), and reallocates glyph records when the bytes needed per row change. In
        /// the proportional layout each record is rows of row bytes followed by one width byte.
        /// Example: header 129 gives 2 bytes per row; with height 10 a record is 2*10+1 = 21 bytes,
        /// so character 65 starts at 2+33*21 = 695.
        /// </summary>
        private void PromeniSirinuFonta(int inumSirinaFonta)
        {
            this.bPromenaFonta = true;
            byte[] array = this.bFontBajtovi[this.iRbrFonta];
            // Proportional layout. The non-short-circuit | evaluates both comparisons, which is
            // harmless here.
            if (array[0] == 0 | array[0] >= 128)
            {
                // num is the current bytes per row. Header 0 counts as 1 byte; header 128+n counts
                // as n+1 bytes.
                int num = 1;
                int num2 = (int)array[0];
                int num3 = (int)array[1];
                if (array[0] >= 128)
                {
                    num = array[0] - 128 + 1;
                }
                // Bytes per row needed for the requested width: widths 1..8 give 1, 9..16 give 2,
                // 17 gives 3.
                int num4 = (inumSirinaFonta - 1) / 8 + 1;
                // Growing: every glyph gets wider rows, since all records must share one row size.
                if (num4 > num)
                {
                    byte[] array2 = null;
                    // A font whose last character is 255 holds the 224 glyphs 32..255. It is
                    // followed by two trailing bytes holding the encoding value, high byte first.
                    // Shorter fonts get theirs from SaKodnomStranom when the array is stored.
                    if (this.iPoslednjiKarakter == 255)
                    {
                        array2 = new byte[2 + 224 * (num4 * num3 + 1) + 2];
                        array2[array2.Length - 2] = (byte)(this.iFontEncodings[this.iRbrFonta] / 256);
                        array2[array2.Length - 1] = (byte)(this.iFontEncodings[this.iRbrFonta] % 256);
                    }
                    else
                    {
                        array2 = new byte[2 + (this.iPoslednjiKarakter + 1 - 32) * (num4 * num3 + 1)];
                    }
                    // The header stores bytes per row minus one above 128, so 2 bytes per row is
                    // written as 129.
                    array2[0] = (byte)(128 + num4 - 1);
                    array2[1] = array[1];
                    // Rebuilds each glyph: copy its old record, pad each row on the right, then
                    // carry its width byte over unchanged.
                    for (int i = 32; i < this.iPoslednjiKarakter + 1; i++)
                    {
                        // The slice includes the old width byte, but PromeniSirinuKaraktera reads
                        // only the num*num3 pixel bytes; the width byte is copied separately
                        // below.
                        byte[] array3 = this.IskopirajIzNiza(array, 2 + (i - 32) * (num * num3 + 1), num * num3 + 1);
                        array3 = this.PromeniSirinuKaraktera(array3, num4 - num, num, num3);
                        array3.CopyTo(array2, 2 + (i - 32) * (num4 * num3 + 1));
                        // The width byte is the last byte of each record, at offset num4*num3 in
                        // the new record and num*num3 in the old one.
                        array2[2 + (i - 32) * (num4 * num3 + 1) + num4 * num3] = array[2 + (i - 32) * (num * num3 + 1) + num * num3];
                    }
                    // Only the current character (iRbrKaraktera) receives the requested width; the
                    // others keep theirs.
                    array2[2 + (this.iRbrKaraktera - 32) * (num4 * num3 + 1) + num4 * num3] = (byte)inumSirinaFonta;
                    array = array2;
                }
                else
                {
                    // Shrinking. The row size can only drop as far as the widest glyph allows, so
                    // the widest width is found first.
                    if (num4 < num)
                    {
                        // Scans the byte at iVisinaFonta*num inside each record. This is the width
                        // byte as long as iVisinaFonta equals the stored height in array[1].
                        this.iSirinaNajsiregKaraktera = 0;
                        this.iPozicijaNajsiregKaraktera = 0;
                        for (int j = 32; j < this.iPoslednjiKarakter + 1; j++)
                        {
                            int num5 = 2 + (j - 32) * (num3 * num + 1) + this.iVisinaFonta * num;
                            if (this.iSirinaNajsiregKaraktera < (int)array[num5])
                            {
                                this.iSirinaNajsiregKaraktera = (int)array[num5];
                                this.iPozicijaNajsiregKaraktera = j;
                            }
                        }
                        // The requested width is also a candidate. A larger value here makes the
                        // current character the widest.
                        if (this.iSirinaNajsiregKaraktera < inumSirinaFonta)
                        {
                            this.iSirinaNajsiregKaraktera = inumSirinaFonta;
                            this.iPozicijaNajsiregKaraktera = this.iRbrKaraktera;
                        }
                        // The row size is recomputed from the widest glyph, not from the requested
                        // width. Example: if another glyph is 12 wide, rows stay at 2 bytes even
                        // when the current character shrinks to 5.
                        num4 = (this.iSirinaNajsiregKaraktera - 1) / 8 + 1;
                        // Only if the widest glyph still fits in fewer bytes are the records
                        // rebuilt. The negative difference makes PromeniSirinuKaraktera drop the
                        // rightmost bytes of each row.
                        if (num4 != num)
                        {
                            byte[] array4 = null;
                            if (this.iPoslednjiKarakter == 255)
                            {
                                array4 = new byte[2 + 224 * (num4 * num3 + 1) + 2];
                                array4[array4.Length - 2] = (byte)(this.iFontEncodings[this.iRbrFonta] / 256);
                                array4[array4.Length - 1] = (byte)(this.iFontEncodings[this.iRbrFonta] % 256);
                            }
                            else
                            {
                                array4 = new byte[2 + (this.iPoslednjiKarakter + 1 - 32) * (num4 * num3 + 1)];
                            }
                            array4[0] = (byte)(128 + num4 - 1);
                            array4[1] = array[1];
                            for (int k = 32; k < this.iPoslednjiKarakter + 1; k++)
                            {
                                byte[] array5 = this.IskopirajIzNiza(array, 2 + (k - 32) * (num * num3 + 1), num * num3 + 1);
                                array5 = this.PromeniSirinuKaraktera(array5, num4 - num, num, num3);
                                array5.CopyTo(array4, 2 + (k - 32) * (num4 * num3 + 1));
                                array4[2 + (k - 32) * (num4 * num3 + 1) + num4 * num3] = array[2 + (k - 32) * (num * num3 + 1) + num * num3];
                            }
                            // As in the growing case, the current character alone gets the new
                            // width byte after the copy.
                            array4[2 + (this.iRbrKaraktera - 32) * (num4 * num3 + 1) + num4 * num3] = (byte)inumSirinaFonta;
                            array = array4;
                        }
                        else
                        {
                            // The row size is unchanged, so the width byte is patched in place.
                            // array still refers to the stored font array.
                            int num6 = 2 + (this.iRbrKaraktera - 32) * (num3 * num + 1) + this.iVisinaFonta * num;
                            array[num6] = (byte)inumSirinaFonta;
                        }
                    }
                    else
                    {
                        // Same row size while growing: the width byte is written in place, then
                        // the widest glyph is rescanned so the tracked widest stays current.
                        int num6 = 2 + (this.iRbrKaraktera - 32) * (num3 * num + 1) + this.iVisinaFonta * num;
                        array[num6] = (byte)inumSirinaFonta;
                        this.iSirinaNajsiregKaraktera = 0;
                        this.iPozicijaNajsiregKaraktera = 0;
                        for (int l = 32; l < this.iPoslednjiKarakter + 1; l++)
                        {
                            num6 = 2 + (l - 32) * (num3 * num + 1) + this.iVisinaFonta * num;
                            if (this.iSirinaNajsiregKaraktera < (int)array[num6])
                            {
                                this.iSirinaNajsiregKaraktera = (int)array[num6];
                                this.iPozicijaNajsiregKaraktera = l;
                            }
                        }
                        if (this.iSirinaNajsiregKaraktera < inumSirinaFonta)
                        {
                            this.iSirinaNajsiregKaraktera = inumSirinaFonta;
                            this.iPozicijaNajsiregKaraktera = this.iRbrKaraktera;
                        }
                    }
                }
                // Whatever branch ran, the array (new or patched) is stored through
                // SaKodnomStranom, and the grid and preview are redrawn with zero offsets.
                this.bFontBajtovi[this.iRbrFonta] = this.SaKodnomStranom(array, this.iRbrFonta);
                this.CrtajKaraktereDNTFont(0, 0);
                this.KarakterPreview(this.iRbrKaraktera, 0, 0);
            }
            // Fixed-width layout. It never runs after the block above: a rebuilt array has a
            // header of at least 128, and otherwise the header is unchanged, so at most one block
            // runs per call.
            if (array[0] != 0 & array[0] < 128)
            {
                int num7 = (int)array[0];
                // Old and new bytes per row come from the old width and the requested width;
                // records here have no width byte.
                int num8 = (array[0] - 1) / 8 + 1;
                int num9 = (inumSirinaFonta - 1) / 8 + 1;
                int num10 = (int)this.bFontBajtovi[this.iRbrFonta][1];
                // The header of the stored array is overwritten with the new width before any
                // rebuild, so the change is kept even when the row size stays the same.
                this.bFontBajtovi[this.iRbrFonta][0] = (byte)inumSirinaFonta;
                // Records are reallocated only when the byte count per row changes. Example: going
                // from 7 to 8 pixels keeps 1 byte; going to 9 needs 2.
                if (num9 != num8)
                {
                    byte[] array6 = null;
                    if (this.iPoslednjiKarakter == 255)
                    {
                        array6 = new byte[2 + 224 * num9 * num10 + 2];
                        array6[array6.Length - 2] = (byte)(this.iFontEncodings[this.iRbrFonta] / 256);
                        array6[array6.Length - 1] = (byte)(this.iFontEncodings[this.iRbrFonta] % 256);
                    }
                    else
                    {
                        // Example: last character 127, width 10, height 8 gives 2 + 96*2*8 = 1538
                        // bytes.
                        array6 = new byte[2 + (this.iPoslednjiKarakter + 1 - 32) * num9 * num10];
                    }
                    array6[0] = (byte)inumSirinaFonta;
                    array6[1] = array[1];
                    for (int m = 32; m < this.iPoslednjiKarakter + 1; m++)
                    {
                        // Each fixed record is exactly num8*num10 bytes, so the offsets step by
                        // that amount without the extra width byte.
                        byte[] array7 = this.IskopirajIzNiza(array, 2 + (m - 32) * num8 * num10, num8 * num10);
                        array7 = this.PromeniSirinuKaraktera(array7, num9 - num8, num8, num10);
                        array7.CopyTo(array6, 2 + (m - 32) * num9 * num10);
                    }
                    this.bFontBajtovi[this.iRbrFonta] = this.SaKodnomStranom(array6, this.iRbrFonta);
                }
                Encoding encoding;
                // Encoding values 1259 to 1262 are mapped to the named ISO-8859 encodings; any
                // other value is used directly as a code page number.
                if (this.iFontEncodings[this.iRbrFonta] == 1259)
                {
                    encoding = Encoding.GetEncoding("iso-8859-3");
                }
                else
                {
                    if (this.iFontEncodings[this.iRbrFonta] == 1260)
                    {
                        encoding = Encoding.GetEncoding("iso-8859-2");
                    }
                    else
                    {
                        if (this.iFontEncodings[this.iRbrFonta] == 1261)
                        {
                            encoding = Encoding.GetEncoding("iso-8859-1");
                        }
                        else
                        {
                            if (this.iFontEncodings[this.iRbrFonta] == 1262)
                            {
                                encoding = Encoding.GetEncoding("iso-8859-5");
                            }
                            else
                            {
                                encoding = Encoding.GetEncoding(this.iFontEncodings[this.iRbrFonta]);
                            }
                        }
                    }
                }
                // The widest character's code is decoded as a single byte in the font's encoding
                // to show its glyph name. This path does not rescan the widest character, so the
                // stored position is used.
                byte[] bytes = new byte[]
                {
                    (byte)this.iPozicijaNajsiregKaraktera
                };
                this.lWidestName.Text = encoding.GetString(bytes);
                this.lWidestWidth.Text = inumSirinaFonta.ToString();
                // In the fixed layout the position label shows the last character code, not a
                // widest position.
                this.lWidestPosition.Text = this.iPoslednjiKarakter.ToString();
                this.CrtajKaraktereDNTFont(0, 0);
                this.KarakterPreview(this.iRbrKaraktera, 0, 0);
            }
        }

        /// <summary>
        /// Same resize as PromeniSirinuFonta, for the second editor's font, character and fields.
        /// Unlike the first editor's method, it also refreshes the widest-character labels inside
        /// the proportional branches.
        /// </summary>
        private void PromeniSirinuFonta2(int inumSirinaFonta)
        {
            this.bPromenaFonta = true;
            byte[] array = this.bFontBajtovi[this.iRbrFonta2];
            if (array[0] == 0 | array[0] >= 128)
            {
                int num = 1;
                int num2 = (int)array[0];
                int num3 = (int)array[1];
                if (array[0] >= 128)
                {
                    num = array[0] - 128 + 1;
                }
                // Bytes per row needed for the new width, as in the first editor: (width-1)/8+1.
                int num4 = (inumSirinaFonta - 1) / 8 + 1;
                if (num4 > num)
                {
                    byte[] array2 = null;
                    if (this.iPoslednjiKarakter2 == 255)
                    {
                        array2 = new byte[2 + 224 * (num4 * num3 + 1) + 2];
                        array2[array2.Length - 2] = (byte)(this.iFontEncodings[this.iRbrFonta2] / 256);
                        array2[array2.Length - 1] = (byte)(this.iFontEncodings[this.iRbrFonta2] % 256);
                    }
                    else
                    {
                        array2 = new byte[2 + (this.iPoslednjiKarakter2 + 1 - 32) * (num4 * num3 + 1)];
                    }
                    // The header stores bytes per row minus one above 128, as in the first
                    // editor's method.
                    array2[0] = (byte)(128 + num4 - 1);
                    array2[1] = array[1];
                    for (int i = 32; i < this.iPoslednjiKarakter2 + 1; i++)
                    {
                        byte[] array3 = this.IskopirajIzNiza(array, 2 + (i - 32) * (num * num3 + 1), num * num3 + 1);
                        array3 = this.PromeniSirinuKaraktera(array3, num4 - num, num, num3);
                        array3.CopyTo(array2, 2 + (i - 32) * (num4 * num3 + 1));
                        array2[2 + (i - 32) * (num4 * num3 + 1) + num4 * num3] = array[2 + (i - 32) * (num * num3 + 1) + num * num3];
                    }
                    // Only the current character of the second editor receives the requested width
                    // byte.
                    array2[2 + (this.iRbrKaraktera2 - 32) * (num4 * num3 + 1) + num4 * num3] = (byte)inumSirinaFonta;
                    array = array2;
                    Encoding encoding;
                    if (this.iFontEncodings[this.iRbrFonta2] == 1259)
                    {
                        encoding = Encoding.GetEncoding("iso-8859-3");
                    }
                    else
                    {
                        if (this.iFontEncodings[this.iRbrFonta2] == 1260)
                        {
                            encoding = Encoding.GetEncoding("iso-8859-2");
                        }
                        else
                        {
                            if (this.iFontEncodings[this.iRbrFonta2] == 1261)
                            {
                                encoding = Encoding.GetEncoding("iso-8859-1");
                            }
                            else
                            {
                                if (this.iFontEncodings[this.iRbrFonta2] == 1262)
                                {
                                    encoding = Encoding.GetEncoding("iso-8859-5");
                                }
                                else
                                {
                                    encoding = Encoding.GetEncoding(this.iFontEncodings[this.iRbrFonta2]);
                                }
                            }
                        }
                    }
                    byte[] bytes = new byte[]
                    {
                        (byte)this.iPozicijaNajsiregKaraktera2
                    };
                    // The growing branch does not rescan. The name label decodes the stored
                    // iPozicijaNajsiregKaraktera2, while the width and position labels show the
                    // requested width and the current character.
                    this.lWidestName2.Text = encoding.GetString(bytes);
                    this.lWidestWidth2.Text = inumSirinaFonta.ToString();
                    this.lWidestPosition2.Text = this.iRbrKaraktera2.ToString();
                }
                else
                {
                    if (num4 < num)
                    {
                        // Finds the widest stored width, reading the byte at iVisinaFonta2*num
                        // inside each record.
                        this.iSirinaNajsiregKaraktera2 = 0;
                        this.iPozicijaNajsiregKaraktera2 = 0;
                        for (int j = 32; j < this.iPoslednjiKarakter2 + 1; j++)
                        {
                            int num5 = 2 + (j - 32) * (num3 * num + 1) + this.iVisinaFonta2 * num;
                            if (this.iSirinaNajsiregKaraktera2 < (int)array[num5])
                            {
                                this.iSirinaNajsiregKaraktera2 = (int)array[num5];
                                this.iPozicijaNajsiregKaraktera2 = j;
                            }
                        }
                        if (this.iSirinaNajsiregKaraktera2 < inumSirinaFonta)
                        {
                            this.iSirinaNajsiregKaraktera2 = inumSirinaFonta;
                            this.iPozicijaNajsiregKaraktera2 = this.iRbrKaraktera2;
                        }
                        Encoding encoding;
                        if (this.iFontEncodings[this.iRbrFonta2] == 1259)
                        {
                            encoding = Encoding.GetEncoding("iso-8859-3");
                        }
                        else
                        {
                            if (this.iFontEncodings[this.iRbrFonta2] == 1260)
                            {
                                encoding = Encoding.GetEncoding("iso-8859-2");
                            }
                            else
                            {
                                if (this.iFontEncodings[this.iRbrFonta2] == 1261)
                                {
                                    encoding = Encoding.GetEncoding("iso-8859-1");
                                }
                                else
                                {
                                    if (this.iFontEncodings[this.iRbrFonta2] == 1262)
                                    {
                                        encoding = Encoding.GetEncoding("iso-8859-5");
                                    }
                                    else
                                    {
                                        encoding = Encoding.GetEncoding(this.iFontEncodings[this.iRbrFonta2]);
                                    }
                                }
                            }
                        }
                        byte[] bytes = new byte[]
                        {
                            (byte)this.iPozicijaNajsiregKaraktera2
                        };
                        // The labels are updated from the scan before the row size is recomputed,
                        // so they show the widest glyph, not the requested width.
                        this.lWidestName2.Text = encoding.GetString(bytes);
                        this.lWidestWidth2.Text = this.iSirinaNajsiregKaraktera2.ToString();
                        this.lWidestPosition2.Text = this.iPozicijaNajsiregKaraktera2.ToString();
                        // As in the first editor, the row size follows the widest glyph, so rows
                        // shrink only when every glyph fits in fewer bytes.
                        num4 = (this.iSirinaNajsiregKaraktera2 - 1) / 8 + 1;
                        if (num4 != num)
                        {
                            byte[] array4 = null;
                            if (this.iPoslednjiKarakter2 == 255)
                            {
                                array4 = new byte[2 + 224 * (num4 * num3 + 1) + 2];
                                array4[array4.Length - 2] = (byte)(this.iFontEncodings[this.iRbrFonta2] / 256);
                                array4[array4.Length - 1] = (byte)(this.iFontEncodings[this.iRbrFonta2] % 256);
                            }
                            else
                            {
                                array4 = new byte[2 + (this.iPoslednjiKarakter2 + 1 - 32) * (num4 * num3 + 1)];
                            }
                            array4[0] = (byte)(128 + num4 - 1);
                            array4[1] = array[1];
                            // A while loop that visits characters 32 through iPoslednjiKarakter2
                            // like the for loops elsewhere; it truncates each record and keeps its
                            // width byte.
                            int k = 32;
                            while (k < this.iPoslednjiKarakter2 + 1)
                            {
                                byte[] array5 = this.IskopirajIzNiza(array, 2 + (k - 32) * (num * num3 + 1), num * num3 + 1);
                                array5 = this.PromeniSirinuKaraktera(array5, num4 - num, num, num3);
                                array5.CopyTo(array4, 2 + (k - 32) * (num4 * num3 + 1));
                                array4[2 + (k - 32) * (num4 * num3 + 1) + num4 * num3] = array[2 + (k - 32) * (num * num3 + 1) + num * num3];
                                k++;
                            }
                            array4[2 + (this.iRbrKaraktera2 - 32) * (num4 * num3 + 1) + num4 * num3] = (byte)inumSirinaFonta;
                            array = array4;
                        }
                        else
                        {
                            // The row size is unchanged, so only the current character's width
                            // byte is patched in place.
                            int num6 = 2 + (this.iRbrKaraktera2 - 32) * (num3 * num + 1) + this.iVisinaFonta2 * num;
                            array[num6] = (byte)inumSirinaFonta;
                        }
                    }
                    else
                    {
                        // Same row size while growing: patch the width byte, then rescan all
                        // glyphs and refresh the labels.
                        int num6 = 2 + (this.iRbrKaraktera2 - 32) * (num3 * num + 1) + this.iVisinaFonta2 * num;
                        array[num6] = (byte)inumSirinaFonta;
                        this.iSirinaNajsiregKaraktera2 = 0;
                        this.iPozicijaNajsiregKaraktera2 = 0;
                        Encoding encoding;
                        for (int l = 32; l < this.iPoslednjiKarakter2 + 1; l++)
                        {
                            num6 = 2 + (l - 32) * (num3 * num + 1) + this.iVisinaFonta2 * num;
                            if (this.iSirinaNajsiregKaraktera2 < (int)array[num6])
                            {
                                this.iSirinaNajsiregKaraktera2 = (int)array[num6];
                                this.iPozicijaNajsiregKaraktera2 = l;
                            }
                        }
                        if (this.iSirinaNajsiregKaraktera2 < inumSirinaFonta)
                        {
                            this.iSirinaNajsiregKaraktera2 = inumSirinaFonta;
                            this.iPozicijaNajsiregKaraktera2 = this.iRbrKaraktera2;
                        }
                        if (this.iFontEncodings[this.iRbrFonta2] == 1259)
                        {
                            encoding = Encoding.GetEncoding("iso-8859-3");
                        }
                        else
                        {
                            if (this.iFontEncodings[this.iRbrFonta2] == 1260)
                            {
                                encoding = Encoding.GetEncoding("iso-8859-2");
                            }
                            else
                            {
                                if (this.iFontEncodings[this.iRbrFonta2] == 1261)
                                {
                                    encoding = Encoding.GetEncoding("iso-8859-1");
                                }
                                else
                                {
                                    if (this.iFontEncodings[this.iRbrFonta2] == 1262)
                                    {
                                        encoding = Encoding.GetEncoding("iso-8859-5");
                                    }
                                    else
                                    {
                                        encoding = Encoding.GetEncoding(this.iFontEncodings[this.iRbrFonta2]);
                                    }
                                }
                            }
                        }
                        byte[] bytes = new byte[]
                        {
                            (byte)this.iPozicijaNajsiregKaraktera2
                        };
                        this.lWidestName2.Text = encoding.GetString(bytes);
                        this.lWidestWidth2.Text = this.iSirinaNajsiregKaraktera2.ToString();
                        this.lWidestPosition2.Text = this.iPozicijaNajsiregKaraktera2.ToString();
                    }
                }
                // Stores the result for the second editor's font and redraws its grid and preview
                // at zero offset.
                this.bFontBajtovi[this.iRbrFonta2] = this.SaKodnomStranom(array, this.iRbrFonta2);
                this.CrtajKaraktereDNTFont2(0, 0);
                this.KarakterPreview2(this.iRbrKaraktera2, 0, 0);
            }
            // Fixed-width layout for the second editor. It excludes the block above for the same
            // reason as in PromeniSirinuFonta.
            if (array[0] != 0 & array[0] < 128)
            {
                int num7 = (int)array[0];
                int num8 = (array[0] - 1) / 8 + 1;
                int num9 = (inumSirinaFonta - 1) / 8 + 1;
                int num10 = (int)this.bFontBajtovi[this.iRbrFonta2][1];
                // The new width is written into the stored header first, so it takes effect even
                // without reallocation.
                this.bFontBajtovi[this.iRbrFonta2][0] = (byte)inumSirinaFonta;
                if (num9 != num8)
                {
                    byte[] array6 = null;
                    if (this.iPoslednjiKarakter2 == 255)
                    {
                        array6 = new byte[2 + 224 * num9 * num10 + 2];
                        array6[array6.Length - 2] = (byte)(this.iFontEncodings[this.iRbrFonta2] / 256);
                        array6[array6.Length - 1] = (byte)(this.iFontEncodings[this.iRbrFonta2] % 256);
                    }
                    else
                    {
                        array6 = new byte[2 + (this.iPoslednjiKarakter2 + 1 - 32) * num9 * num10];
                    }
                    array6[0] = (byte)inumSirinaFonta;
                    array6[1] = array[1];
                    for (int m = 32; m < this.iPoslednjiKarakter2 + 1; m++)
                    {
                        // Fixed records hold num8*num10 pixel bytes and no width byte.
                        byte[] array7 = this.IskopirajIzNiza(array, 2 + (m - 32) * num8 * num10, num8 * num10);
                        array7 = this.PromeniSirinuKaraktera(array7, num9 - num8, num8, num10);
                        array7.CopyTo(array6, 2 + (m - 32) * num9 * num10);
                    }
                    this.bFontBajtovi[this.iRbrFonta2] = this.SaKodnomStranom(array6, this.iRbrFonta2);
                }
                Encoding encoding;
                if (this.iFontEncodings[this.iRbrFonta2] == 1259)
                {
                    encoding = Encoding.GetEncoding("iso-8859-3");
                }
                else
                {
                    if (this.iFontEncodings[this.iRbrFonta2] == 1260)
                    {
                        encoding = Encoding.GetEncoding("iso-8859-2");
                    }
                    else
                    {
                        if (this.iFontEncodings[this.iRbrFonta2] == 1261)
                        {
                            encoding = Encoding.GetEncoding("iso-8859-1");
                        }
                        else
                        {
                            if (this.iFontEncodings[this.iRbrFonta2] == 1262)
                            {
                                encoding = Encoding.GetEncoding("iso-8859-5");
                            }
                            else
                            {
                                encoding = Encoding.GetEncoding(this.iFontEncodings[this.iRbrFonta2]);
                            }
                        }
                    }
                }
                byte[] bytes = new byte[]
                {
                    (byte)this.iPozicijaNajsiregKaraktera2
                };
                this.lWidestName2.Text = encoding.GetString(bytes);
                this.lWidestWidth2.Text = inumSirinaFonta.ToString();
                // As in the first editor, the position label shows the last character code in the
                // fixed layout.
                this.lWidestPosition2.Text = this.iPoslednjiKarakter2.ToString();
                this.CrtajKaraktereDNTFont2(0, 0);
                this.KarakterPreview2(this.iRbrKaraktera2, 0, 0);
            }
        }

        /// <summary>
        /// Returns a copy of one glyph's pixel rows with each row widened or narrowed by iRazlika
        /// bytes. Only the first iBrojBajtovaPoLinijiFonta*iVisina bytes of the input are read, so
        /// a trailing width byte is ignored. Example: 2 rows with 1 byte each, diff +1: [a,b]
        /// becomes [a,0,b,0].
        /// </summary>
        private byte[] PromeniSirinuKaraktera(byte[] bKarakter, int iRazlika, int iBrojBajtovaPoLinijiFonta, int iVisina)
        {
            byte[] result = null;
            // Widening keeps existing bytes at the left of each row; the new right-hand bytes stay
            // zero.
            if (iRazlika > 0)
            {
                int num = iBrojBajtovaPoLinijiFonta + iRazlika;
                result = new byte[num * iVisina];
                for (int i = 0; i < iVisina; i++)
                {
                    for (int j = 0; j < iBrojBajtovaPoLinijiFonta; j++)
                    {
                        result[i * num + j] = bKarakter[i * iBrojBajtovaPoLinijiFonta + j];
                    }
                }
            }
            else
            {
                // Zero or negative difference: each row keeps its leftmost num2 bytes. With zero
                // this is a plain copy; with diff -1 on 2-byte rows, [a,b,c,d] becomes [a,c].
                int num2 = iBrojBajtovaPoLinijiFonta + iRazlika;
                result = new byte[num2 * iVisina];
                for (int k = 0; k < iVisina; k++)
                {
                    for (int l = 0; l < num2; l++)
                    {
                        result[k * num2 + l] = bKarakter[k * iBrojBajtovaPoLinijiFonta + l];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Changes the first editor's font height. A new array is built for the new height and each
        /// glyph record is passed through PromeniVisinuKaraktera, with the per-glyph width byte in
        /// the proportional layout and without it in the fixed layout.
        /// </summary>
        private void PromeniVisinuFonta(int inumVisinaFonta)
        {
            this.bPromenaFonta = true;
            byte[] array = this.bFontBajtovi[this.iRbrFonta];
            int num = 1;
            if (array[0] == 0 | array[0] >= 128)
            {
                // The old height is read from the header into iVisinaFonta because the loop needs
                // it to size the source records. It is left holding the old height when this
                // method returns.
                this.iVisinaFonta = (int)array[1];
                num = 1;
                if (array[0] >= 128)
                {
                    num = array[0] - 128 + 1;
                }
                byte[] array2;
                if (this.iPoslednjiKarakter == 255)
                {
                    // Proportional records are num*height+1 bytes, so the new size uses the new
                    // height, plus the two encoding bytes when the font runs to 255.
                    array2 = new byte[2 + 224 * (num * inumVisinaFonta + 1) + 2];
                    array2[array2.Length - 2] = (byte)(this.iFontEncodings[this.iRbrFonta] / 256);
                    array2[array2.Length - 1] = (byte)(this.iFontEncodings[this.iRbrFonta] % 256);
                }
                else
                {
                    array2 = new byte[2 + (this.iPoslednjiKarakter + 1 - 32) * (num * inumVisinaFonta + 1)];
                }
                // The header byte is kept, since the row size does not change with height.
                array2[0] = array[0];
                array2[1] = (byte)inumVisinaFonta;
                for (int i = 32; i < this.iPoslednjiKarakter + 1; i++)
                {
                    // The whole record, width byte included, goes to PromeniVisinuKaraktera. Rows
                    // are added or removed at the front, so the width byte stays last. Example:
                    // height 8 to 10 with 1 byte per row turns 9 bytes into 11, with the width
                    // byte at index 10.
                    byte[] array3 = this.IskopirajIzNiza(array, 2 + (i - 32) * (num * this.iVisinaFonta + 1), num * this.iVisinaFonta + 1);
                    array3 = this.PromeniVisinuKaraktera(array3, inumVisinaFonta - this.iVisinaFonta, num);
                    array3.CopyTo(array2, 2 + (i - 32) * (num * inumVisinaFonta + 1));
                }
                this.bFontBajtovi[this.iRbrFonta] = this.SaKodnomStranom(array2, this.iRbrFonta);
                this.CrtajKaraktereDNTFont(0, 0);
                this.KarakterPreview(this.iRbrKaraktera, 0, 0);
            }
            // array still refers to the old array (array2 was stored, not assigned), and the
            // header was copied unchanged, so this block never runs after the proportional one.
            if (array[0] != 0 & array[0] < 128)
            {
                this.iVisinaFonta = (int)array[1];
                // Bytes per row come from the fixed width in the header, as in the width resize.
                num = (array[0] - 1) / 8 + 1;
                byte[] array2;
                if (this.iPoslednjiKarakter == 255)
                {
                    array2 = new byte[2 + 224 * num * inumVisinaFonta + 2];
                    array2[array2.Length - 2] = (byte)(this.iFontEncodings[this.iRbrFonta] / 256);
                    array2[array2.Length - 1] = (byte)(this.iFontEncodings[this.iRbrFonta] % 256);
                }
                else
                {
                    array2 = new byte[2 + (this.iPoslednjiKarakter + 1 - 32) * num * inumVisinaFonta];
                }
                array2[0] = array[0];
                array2[1] = (byte)inumVisinaFonta;
                for (int j = 32; j < this.iPoslednjiKarakter + 1; j++)
                {
                    // Fixed records have no width byte, so the slice is exactly num*height bytes.
                    byte[] array4 = this.IskopirajIzNiza(array, 2 + (j - 32) * (num * this.iVisinaFonta), num * this.iVisinaFonta);
                    array4 = this.PromeniVisinuKaraktera(array4, inumVisinaFonta - this.iVisinaFonta, num);
                    array4.CopyTo(array2, 2 + (j - 32) * (num * inumVisinaFonta));
                }
                this.bFontBajtovi[this.iRbrFonta] = this.SaKodnomStranom(array2, this.iRbrFonta);
                this.CrtajKaraktereDNTFont(0, 0);
                this.KarakterPreview(this.iRbrKaraktera, 0, 0);
            }
        }

        /// <summary>
        /// Same height change as PromeniVisinuFonta, applied to the second editor's font, fields
        /// and redraw methods.
        /// </summary>
        private void PromeniVisinuFonta2(int inumVisinaFonta)
        {
            this.bPromenaFonta = true;
            byte[] array = this.bFontBajtovi[this.iRbrFonta2];
            int num = 1;
            if (array[0] == 0 | array[0] >= 128)
            {
                // Keeps the old height in iVisinaFonta2 so the loop can size the source records;
                // the new height goes only into the header.
                this.iVisinaFonta2 = (int)array[1];
                num = 1;
                if (array[0] >= 128)
                {
                    num = array[0] - 128 + 1;
                }
                byte[] array2;
                if (this.iPoslednjiKarakter2 == 255)
                {
                    array2 = new byte[2 + 224 * (num * inumVisinaFonta + 1) + 2];
                    array2[array2.Length - 2] = (byte)(this.iFontEncodings[this.iRbrFonta2] / 256);
                    array2[array2.Length - 1] = (byte)(this.iFontEncodings[this.iRbrFonta2] % 256);
                }
                else
                {
                    array2 = new byte[2 + (this.iPoslednjiKarakter2 + 1 - 32) * (num * inumVisinaFonta + 1)];
                }
                array2[0] = array[0];
                array2[1] = (byte)inumVisinaFonta;
                for (int i = 32; i < this.iPoslednjiKarakter2 + 1; i++)
                {
                    // The width byte travels with the record, so it stays the last byte after rows
                    // are added or dropped at the front.
                    byte[] array3 = this.IskopirajIzNiza(array, 2 + (i - 32) * (num * this.iVisinaFonta2 + 1), num * this.iVisinaFonta2 + 1);
                    array3 = this.PromeniVisinuKaraktera(array3, inumVisinaFonta - this.iVisinaFonta2, num);
                    array3.CopyTo(array2, 2 + (i - 32) * (num * inumVisinaFonta + 1));
                }
                this.bFontBajtovi[this.iRbrFonta2] = this.SaKodnomStranom(array2, this.iRbrFonta2);
                this.CrtajKaraktereDNTFont2(0, 0);
                this.KarakterPreview2(this.iRbrKaraktera2, 0, 0);
            }
            // This block excludes the proportional one, because the header is copied unchanged and
            // array still refers to the old array.
            if (array[0] != 0 & array[0] < 128)
            {
                this.iVisinaFonta2 = (int)array[1];
                num = (array[0] - 1) / 8 + 1;
                byte[] array2;
                if (this.iPoslednjiKarakter2 == 255)
                {
                    array2 = new byte[2 + 224 * num * inumVisinaFonta + 2];
                    array2[array2.Length - 2] = (byte)(this.iFontEncodings[this.iRbrFonta2] / 256);
                    array2[array2.Length - 1] = (byte)(this.iFontEncodings[this.iRbrFonta2] % 256);
                }
                else
                {
                    array2 = new byte[2 + (this.iPoslednjiKarakter2 + 1 - 32) * num * inumVisinaFonta];
                }
                array2[0] = array[0];
                array2[1] = (byte)inumVisinaFonta;
                for (int j = 32; j < this.iPoslednjiKarakter2 + 1; j++)
                {
                    // Fixed records are sliced without a width byte, using the old height for the
                    // size.
                    byte[] array4 = this.IskopirajIzNiza(array, 2 + (j - 32) * (num * this.iVisinaFonta2), num * this.iVisinaFonta2);
                    array4 = this.PromeniVisinuKaraktera(array4, inumVisinaFonta - this.iVisinaFonta2, num);
                    array4.CopyTo(array2, 2 + (j - 32) * (num * inumVisinaFonta));
                }
                this.bFontBajtovi[this.iRbrFonta2] = this.SaKodnomStranom(array2, this.iRbrFonta2);
                this.CrtajKaraktereDNTFont2(0, 0);
                this.KarakterPreview2(this.iRbrKaraktera2, 0, 0);
            }
        }

        /// <summary>
        /// Returns a glyph record with iRazlika rows added (positive) or removed (negative), always
        /// at the front. Bytes at the end, such as a width byte, keep their place at the end.
        /// Example: rows [r1,r2,r3] with diff +1 give [0,r1,r2,r3]; with diff -1 they give [r2,r3].
        /// </summary>
        private byte[] PromeniVisinuKaraktera(byte[] bKarakter, int iRazlika, int iBrojBajtovaPoLinijiFonta)
        {
            byte[] array = null;
            if (iRazlika > 0)
            {
                // New leading rows stay zero; the old bytes are copied after them, so existing
                // pixels move down by iRazlika rows.
                array = new byte[bKarakter.Length + iRazlika * iBrojBajtovaPoLinijiFonta];
                bKarakter.CopyTo(array, iRazlika * iBrojBajtovaPoLinijiFonta);
            }
            else
            {
                // The length works out to the old length minus |iRazlika| rows of bytes. Copying
                // starts past the dropped leading rows, and zero gives a plain copy.
                array = new byte[bKarakter.Length - -1 * iRazlika * iBrojBajtovaPoLinijiFonta];
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = bKarakter[i + -1 * iRazlika * iBrojBajtovaPoLinijiFonta];
                }
            }
            return array;
        }

        /// <summary>
        /// Accept button for the first editor: commits the pending shift through
        /// PrihvatiPomeranjeFonta, resets the offsets and enables width resizing.
        /// </summary>
        private void btnPrihvatiPomeranjeFonta_Click(object sender, EventArgs e)
        {
            this.bPromenaFonta = true;
            // The flag is cleared before the call here, so a later width change will not ask about
            // this shift again.
            this.bPomeranjeSvihKarakteraFonta = false;
            this.PrihvatiPomeranjeFonta();
            this.iHorizontalaTrenutno = 0;
            this.iVertikalaTrenutno = 0;
            // Enables numSirinaFonta_ValueChanged to pass spinner changes to PromeniSirinuFonta.
            this.bDimenzijePromena = true;
        }

        /// <summary>
        /// Same commit for the second editor: clear its pending flag, commit through
        /// PrihvatiPomeranjeFonta2, reset its offsets and enable its width resizing.
        /// </summary>
        private void btnPrihvatiPomeranjeFonta2_Click(object sender, EventArgs e)
        {
            this.bPromenaFonta = true;
            this.bPomeranjeSvihKarakteraFonta2 = false;
            this.PrihvatiPomeranjeFonta2();
            this.iHorizontalaTrenutno2 = 0;
            this.iVertikalaTrenutno2 = 0;
            this.bDimenzijePromena2 = true;
        }
    }
}
