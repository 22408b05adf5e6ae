/*
 * Resizes and shifts bitmap fonts kept as byte arrays in bFontBajtovi, both for the font at
 * iRbrFonta and, through the methods ending in 2, for the font at iRbrFonta2. Byte 1 holds the row
 * count and byte 0 picks the layout. A value of 1 to 127 is one pixel width shared by all
 * characters, and each record is then bytes-per-row times rows. A value of 0 or 128 and up gives 1
 * or (byte 0 - 128 + 1) bytes per row, and each record then ends with that character's own width
 * byte. Records run from code 32 to the last character; when the last is 255 there are 224 records
 * followed by two bytes holding the iFontEncodings code page, high byte first. The width and
 * height methods build a new array, reshape every record through PromeniSirinuKaraktera or
 * PromeniVisinuKaraktera, and store the result before their drawing calls, while
 * PrihvatiPomeranjeFonta moves pixels inside the existing array.
 */
namespace DisplayStudio2011
{
	using System;
	using System.Collections;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for FontEditorForma.
	/// </summary>
	public partial class FontEditorForma : System.Windows.Forms.Form
	{
		/// <summary>
		/// Applies a new pixel width to font iRbrFonta. In the per-character layout it sets the
		/// width byte of character iRbrKaraktera and resizes every row to fit the widest character.
		/// In the shared-width layout it changes the header width for all characters.
		/// </summary>
		private void PromeniSirinuFonta(int inumSirinaFonta)
		{	
			// Set on every call, whichever layout the header selects.
			bPromenaFonta = true;
			Byte[] bFont = bFontBajtovi[iRbrFonta];
			// Per-character layout: header 0 means one byte per row, and 128 and up means header -
			// 128 + 1 bytes per row. For example, header 129 gives 2 bytes, room for up to 16
			// pixels.
			if ((bFont[0] == 0)||(bFont[0] >= 128))
			{
				int iBrojBajtovaPoLinijiStariniz = 1;
				int iVisinaFonta = bFont[1];
				if (bFont[0] >= 128)
				{
					iBrojBajtovaPoLinijiStariniz = bFont[0] - 128 + 1;
				}
				// Bytes needed for the requested width, rounded up: width 8 gives 1, width 9 gives
				// 2, and width 12 gives (11 / 8) + 1 = 2.
				int iBrojBajtovaPoLinijiNoviniz = ((inumSirinaFonta - 1) / 8) + 1;				
				// Growing the row: every record is rebuilt with wider rows, because all records
				// share the single bytes-per-row value in the header.
				if (iBrojBajtovaPoLinijiNoviniz > iBrojBajtovaPoLinijiStariniz)
				{
					Byte[] bNoviFont=null;
					// With 255 as the last code the array holds all 224 records for codes 32 to
					// 255, plus two trailing bytes with the code page from iFontEncodings, high
					// byte then low byte.
					if (iPoslednjiKarakter == (int)255)
					{
						bNoviFont = new byte[2 + 224 * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1) + 2];
						bNoviFont[bNoviFont.Length - 2] = (byte)(iFontEncodings[iRbrFonta] / 256);
						bNoviFont[bNoviFont.Length - 1] = (byte)(iFontEncodings[iRbrFonta] % 256);
					} 
					else
					{
						// Otherwise only codes 32 to iPoslednjiKarakter are stored and there is no
						// trailing code page.
						bNoviFont=new byte[2 + (iPoslednjiKarakter + 1 - 32) * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1)];
					}
					// The header is always written in the 128-based form, so a font whose header
					// was 0 becomes 128 + n - 1 here; for n = 2 that is 129.
					bNoviFont[0] = (byte)(128+iBrojBajtovaPoLinijiNoviniz-1);					
					bNoviFont[1] = bFont[1];
					// Each old record is bytes-per-row times rows of bitmap plus one width byte.
					// The bitmap gets zero bytes added at the right of each row, and the width
					// byte is copied on its own because PromeniSirinuKaraktera returns the bitmap
					// alone.
					for (int i = 32; i < iPoslednjiKarakter + 1; i++)
					{
						Byte[] bKaraktIskop=IskopirajIzNiza(bFont, 2+(i-32) * (iBrojBajtovaPoLinijiStariniz * iVisinaFonta + 1), iBrojBajtovaPoLinijiStariniz * iVisinaFonta + 1);
						
						bKaraktIskop = PromeniSirinuKaraktera(bKaraktIskop, iBrojBajtovaPoLinijiNoviniz - iBrojBajtovaPoLinijiStariniz, iBrojBajtovaPoLinijiStariniz, iVisinaFonta);
					
						bKaraktIskop.CopyTo(bNoviFont, 2+(i-32)*(iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1));
						bNoviFont[2 + (i - 32) * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1) + iBrojBajtovaPoLinijiNoviniz * iVisinaFonta] = bFont[2 + (i - 32) * (iBrojBajtovaPoLinijiStariniz * iVisinaFonta + 1) + iBrojBajtovaPoLinijiStariniz * iVisinaFonta];
					}
					// Only character iRbrKaraktera gets the requested width; every other record
					// keeps its own width byte. For example, with 2 bytes per row, 8 rows and code
					// 65, this writes offset 2 + 33 * 17 + 16 = 579.
					bNoviFont[2 + (iRbrKaraktera - 32) * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1) + iBrojBajtovaPoLinijiNoviniz * iVisinaFonta] = (byte)inumSirinaFonta;
					bFont = bNoviFont;
				}
				else
				{					
					// The new width alone needs fewer bytes, but rows can only shrink when no
					// other character needs the current size, so the widest stored width is found
					// first.
					if (iBrojBajtovaPoLinijiNoviniz < iBrojBajtovaPoLinijiStariniz)
					{
						// Both fields are rebuilt from scratch by the scan; the position is a
						// character code, and it stays 0 only if every width byte and the new
						// width are 0.
						iSirinaNajsiregKaraktera = 0;
						iPozicijaNajsiregKaraktera = 0;
						for (int i = 32; i < iPoslednjiKarakter + 1; i++)
						{
							// Offset of code i's width byte: skip the 2 header bytes and (i - 32)
							// whole records, then that record's bitmap.
							int iPozicija = 2 + (i - 32) * (iVisinaFonta * iBrojBajtovaPoLinijiStariniz + 1) + this.iVisinaFonta * iBrojBajtovaPoLinijiStariniz;
							if (iSirinaNajsiregKaraktera < bFont[iPozicija])
							{
								iSirinaNajsiregKaraktera = bFont[iPozicija];
								iPozicijaNajsiregKaraktera = i;
							}
						}						
						// The requested width is a candidate too, so a width larger than every
						// stored one makes iRbrKaraktera the widest character.
						if (iSirinaNajsiregKaraktera < inumSirinaFonta)
						{
							iSirinaNajsiregKaraktera = inumSirinaFonta;
							iPozicijaNajsiregKaraktera = iRbrKaraktera;
						}
						// The row size follows the widest character rather than the request: with
						// widest 14 and request 5 it stays (13 / 8) + 1 = 2.
						iBrojBajtovaPoLinijiNoviniz = (iSirinaNajsiregKaraktera - 1) / 8 + 1;
						// Rebuild only when the widest character now fits in fewer bytes.
						// PromeniSirinuKaraktera then gets a negative difference and drops the
						// rightmost bytes of each row.
						if (iBrojBajtovaPoLinijiNoviniz != iBrojBajtovaPoLinijiStariniz)
						{
							Byte[] bNoviFont = null;
							if (iPoslednjiKarakter == (int)255)
							{
								bNoviFont = new byte[2 + 224 * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1) + 2];
								bNoviFont[bNoviFont.Length - 2] = (byte)(iFontEncodings[iRbrFonta] / 256);
								bNoviFont[bNoviFont.Length - 1] = (byte)(iFontEncodings[iRbrFonta] % 256);
							}
							else
							{
								bNoviFont = new byte[2 + (iPoslednjiKarakter + 1 - 32) * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1)];
							}
							bNoviFont[0] = (byte)(128 + iBrojBajtovaPoLinijiNoviniz - 1);							
							bNoviFont[1] = bFont[1];
							for (int i = 32; i < iPoslednjiKarakter + 1; i++)
							{
								Byte[] bKaraktIskop = IskopirajIzNiza(bFont, 2 + (i - 32) * (iBrojBajtovaPoLinijiStariniz * iVisinaFonta + 1), iBrojBajtovaPoLinijiStariniz * iVisinaFonta + 1);
								bKaraktIskop = PromeniSirinuKaraktera(bKaraktIskop, iBrojBajtovaPoLinijiNoviniz - iBrojBajtovaPoLinijiStariniz, iBrojBajtovaPoLinijiStariniz, iVisinaFonta);
								bKaraktIskop.CopyTo(bNoviFont, 2 + (i - 32) * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1));
								bNoviFont[2 + (i - 32) * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1) + iBrojBajtovaPoLinijiNoviniz * iVisinaFonta] = bFont[2 + (i - 32) * (iBrojBajtovaPoLinijiStariniz * iVisinaFonta + 1) + iBrojBajtovaPoLinijiStariniz * iVisinaFonta];
							}							
							bNoviFont[2 + (iRbrKaraktera - 32) * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1) + iBrojBajtovaPoLinijiNoviniz * iVisinaFonta] = (byte)inumSirinaFonta;
							bFont = bNoviFont;
						}
						else
						{
							// Row size unchanged: only the width byte of iRbrKaraktera is
							// rewritten, in place in the existing array.
							int iPozicija = 2 + (iRbrKaraktera - 32) * (iVisinaFonta * iBrojBajtovaPoLinijiStariniz + 1) + this.iVisinaFonta * iBrojBajtovaPoLinijiStariniz;
							bFont[iPozicija] = (byte)inumSirinaFonta;
						}
					}
					else
					{
						// The width byte is written before the rescan, so the scan sees the new
						// value when it looks for the widest character.
						int iPozicija = 2 + (iRbrKaraktera - 32) * (iVisinaFonta * iBrojBajtovaPoLinijiStariniz + 1) + this.iVisinaFonta * iBrojBajtovaPoLinijiStariniz;
						bFont[iPozicija] = (byte)inumSirinaFonta;
						iSirinaNajsiregKaraktera = 0;
						iPozicijaNajsiregKaraktera = 0;
						for(int i=32; i<iPoslednjiKarakter+1; i++)
						{
							iPozicija = 2 + (i - 32) * (iVisinaFonta * iBrojBajtovaPoLinijiStariniz + 1) + this.iVisinaFonta * iBrojBajtovaPoLinijiStariniz;
							if (iSirinaNajsiregKaraktera < bFont[iPozicija])
							{
								iSirinaNajsiregKaraktera = bFont[iPozicija];
								iPozicijaNajsiregKaraktera = i;
							}
						}
						if (iSirinaNajsiregKaraktera < inumSirinaFonta)
						{
							iSirinaNajsiregKaraktera = inumSirinaFonta;
							iPozicijaNajsiregKaraktera = iRbrKaraktera;
						}
					}
				}
				// In the rebuilding branches this replaces the old array; otherwise bFont is the
				// same array already edited in place. Either way it is stored before the drawing
				// calls.
				bFontBajtovi[iRbrFonta] = bFont;

				CrtajKaraktereDNTFont(0, 0);
				KarakterPreview(iRbrKaraktera,0,0);
			}
			// Shared-width layout: header 1 to 127 is the pixel width of every character. This
			// test cannot match after the block above has run, because that block leaves the
			// header at 0 or at 128 and up.
			if ((!(bFont[0] == 0)) && (bFont[0]<128))
			{
				// Old row size comes from the old header width, read before the header is
				// overwritten below: width 10 gives (9 / 8) + 1 = 2 bytes.
				int iSirianFontaPrethodna = ((bFont[0] - 1) / 8) + 1;
				int iNoviBrojBajtovaPoLinijiFonta = ((inumSirinaFonta - 1) / 8) + 1;
				int iVisinaFonta = bFontBajtovi[iRbrFonta][1];
				// The new width goes straight into the stored array's header, which bFont also
				// refers to; when the row size does not change, this is the only change to the
				// data.
				bFontBajtovi[iRbrFonta][0] = (byte)inumSirinaFonta;
				Byte[] bNoviFont;
				// Records here have no width byte. The array is rebuilt only when the row size
				// changes: going from 8 to 9 pixels (1 to 2 bytes) rebuilds it, going from 9 to 16
				// does not.
				if(iNoviBrojBajtovaPoLinijiFonta != iSirianFontaPrethodna)
				{
					bNoviFont = null;
					if (iPoslednjiKarakter == (int)255)
					{
						bNoviFont = new byte[2 + 224 * iNoviBrojBajtovaPoLinijiFonta * iVisinaFonta + 2];
						bNoviFont[bNoviFont.Length - 2] = (byte)(iFontEncodings[iRbrFonta] / 256);
						bNoviFont[bNoviFont.Length - 1] = (byte)(iFontEncodings[iRbrFonta] % 256);
					}
					else
					{
						bNoviFont = new byte[2 + (iPoslednjiKarakter + 1 - 32) * iNoviBrojBajtovaPoLinijiFonta * iVisinaFonta];
					}
					bNoviFont[0] = (byte)inumSirinaFonta;
					bNoviFont[1] = bFont[1];
					for(int i=32; i<iPoslednjiKarakter+1; i++)
					{
						// The byte difference passed here can be negative, unlike in the grow
						// branch of the other layout.
						Byte[] bIskopiraniKarakter = IskopirajIzNiza(bFont, 2+(i-32) * iSirianFontaPrethodna * iVisinaFonta, iSirianFontaPrethodna * iVisinaFonta);
						bIskopiraniKarakter = PromeniSirinuKaraktera(bIskopiraniKarakter, iNoviBrojBajtovaPoLinijiFonta - iSirianFontaPrethodna, iSirianFontaPrethodna, iVisinaFonta);
						bIskopiraniKarakter.CopyTo(bNoviFont, 2+ (i-32) * iNoviBrojBajtovaPoLinijiFonta * iVisinaFonta);
					}
					bFontBajtovi[iRbrFonta] = bNoviFont;	
				}
				// The name label decodes iPozicijaNajsiregKaraktera as a one-byte string in the
				// font's code page. That field is not recomputed in this layout, so it keeps the
				// value left by an earlier scan.
				System.Text.Encoding encNew = System.Text.Encoding.GetEncoding (iFontEncodings[iRbrFonta]);
				Byte[] bacurWhatEver = new Byte[]{(byte)iPozicijaNajsiregKaraktera};
				this.lWidestName.Text = encNew.GetString(bacurWhatEver);
				this.lWidestWidth.Text = inumSirinaFonta.ToString();
				this.lWidestPosition.Text = iPoslednjiKarakter.ToString();
				CrtajKaraktereDNTFont(0, 0);
				KarakterPreview(iRbrKaraktera,0,0);
			}		
		}
		/// <summary>
		/// Repeats the steps of PromeniSirinuFonta for font iRbrFonta2, using iPoslednjiKarakter2,
		/// iRbrKaraktera2 and the fields ending in 2. It also fills the lWidest...2 labels in the
		/// per-character layout, which the first method does only in the shared-width layout.
		/// </summary>
		private void PromeniSirinuFonta2(int inumSirinaFonta)
		{
			bPromenaFonta = true;
			Byte[] bFont = bFontBajtovi[iRbrFonta2];
			if ((bFont[0] == 0)||(bFont[0]>=128))
			{
				int iBrojBajtovaPoLinijiStariniz = 1;
				int iVisinaFonta = bFont[1];
				if (bFont[0] >= 128)
				{
					iBrojBajtovaPoLinijiStariniz = bFont[0] - 128 + 1;
				}
				int iBrojBajtovaPoLinijiNoviniz = ((inumSirinaFonta - 1) / 8) + 1;				
				if (iBrojBajtovaPoLinijiNoviniz > iBrojBajtovaPoLinijiStariniz)
				{
					Byte[] bNoviFont=null;
					if (iPoslednjiKarakter2 == (int)255)
					{
						bNoviFont = new byte[2 + 224 * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1) + 2];
						bNoviFont[bNoviFont.Length - 2] = (byte)(iFontEncodings[iRbrFonta2] / 256);
						bNoviFont[bNoviFont.Length - 1] = (byte)(iFontEncodings[iRbrFonta2] % 256);
					} 
					else
					{
						bNoviFont=new byte[2 + (iPoslednjiKarakter2 + 1 - 32) * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1)];
					}
					bNoviFont[0] = (byte)(128+iBrojBajtovaPoLinijiNoviniz-1);					
					bNoviFont[1] = bFont[1];
					for (int i = 32; i < iPoslednjiKarakter2 + 1; i++)
					{
						Byte[] bKaraktIskop=IskopirajIzNiza(bFont, 2 + (i - 32) * (iBrojBajtovaPoLinijiStariniz * iVisinaFonta + 1), iBrojBajtovaPoLinijiStariniz * iVisinaFonta + 1);
						bKaraktIskop= PromeniSirinuKaraktera(bKaraktIskop, iBrojBajtovaPoLinijiNoviniz - iBrojBajtovaPoLinijiStariniz, iBrojBajtovaPoLinijiStariniz, iVisinaFonta);					
						bKaraktIskop.CopyTo(bNoviFont, 2+(i-32)*(iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1));
						bNoviFont[2 + (i - 32) * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1) + iBrojBajtovaPoLinijiNoviniz * iVisinaFonta] = bFont[2 + (i - 32) * (iBrojBajtovaPoLinijiStariniz * iVisinaFonta + 1) + iBrojBajtovaPoLinijiStariniz * iVisinaFonta];
					}
					bNoviFont[2 + (iRbrKaraktera2 - 32) * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1) + iBrojBajtovaPoLinijiNoviniz * iVisinaFonta] = (byte)inumSirinaFonta;
					bFont = bNoviFont;
					// In the grow branch the labels show the requested width and iRbrKaraktera2 as
					// the position. The name still comes from iPozicijaNajsiregKaraktera2 as left
					// by an earlier scan.
					System.Text.Encoding encNew = System.Text.Encoding.GetEncoding (iFontEncodings[iRbrFonta2]);
						Byte[] bacurWhatEver = new Byte[]{(byte)iPozicijaNajsiregKaraktera2};
						this.lWidestName2.Text = encNew.GetString(bacurWhatEver);
					this.lWidestWidth2.Text = inumSirinaFonta.ToString();
					this.lWidestPosition2.Text = iRbrKaraktera2.ToString();
				}
				else
				{					
					if (iBrojBajtovaPoLinijiNoviniz < iBrojBajtovaPoLinijiStariniz)
					{
						iSirinaNajsiregKaraktera2 = 0;
						iPozicijaNajsiregKaraktera2 = 0;
						for (int i = 32; i < iPoslednjiKarakter2 + 1; i++)
						{
							int iPozicija = 2 + (i - 32) * (iVisinaFonta * iBrojBajtovaPoLinijiStariniz + 1) + iVisinaFonta2 * iBrojBajtovaPoLinijiStariniz;
							if (iSirinaNajsiregKaraktera2 < bFont[iPozicija])
							{
								iSirinaNajsiregKaraktera2 = bFont[iPozicija];
								iPozicijaNajsiregKaraktera2 = i;
							}
						}						
						if (iSirinaNajsiregKaraktera2 < inumSirinaFonta)
						{
							iSirinaNajsiregKaraktera2 = inumSirinaFonta;
							iPozicijaNajsiregKaraktera2 = iRbrKaraktera2;
						}

						// The labels are filled from the fresh scan before the row size is
						// recomputed from it.
						System.Text.Encoding encNew = System.Text.Encoding.GetEncoding (iFontEncodings[iRbrFonta2]);
						Byte[] bacurWhatEver = new Byte[]{(byte)iPozicijaNajsiregKaraktera2};
						this.lWidestName2.Text = encNew.GetString(bacurWhatEver);
						this.lWidestWidth2.Text = iSirinaNajsiregKaraktera2.ToString();
						this.lWidestPosition2.Text = iPozicijaNajsiregKaraktera2.ToString();
						
						// As in the first method, the widest character, not the request, sets the
						// row size.
						iBrojBajtovaPoLinijiNoviniz = (iSirinaNajsiregKaraktera2 - 1) / 8 + 1;
						if (iBrojBajtovaPoLinijiNoviniz != iBrojBajtovaPoLinijiStariniz)
						{
							Byte[] bNoviFont = null;
							if (iPoslednjiKarakter2 == (int)255)
							{
								bNoviFont = new byte[2 + 224 * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1) + 2];
								bNoviFont[bNoviFont.Length - 2] = (byte)(iFontEncodings[iRbrFonta2] / 256);
								bNoviFont[bNoviFont.Length - 1] = (byte)(iFontEncodings[iRbrFonta2] % 256);
							}
							else
							{
								bNoviFont = new byte[2 + (iPoslednjiKarakter2 + 1 - 32) * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1)];
							}
							bNoviFont[0] = (byte)(128 + iBrojBajtovaPoLinijiNoviniz - 1);							
							bNoviFont[1] = bFont[1];
							for (int i = 32; i < iPoslednjiKarakter2 + 1; i++)
							{
								Byte[] bKaraktIskop = IskopirajIzNiza(bFont, 2 + (i - 32) * (iBrojBajtovaPoLinijiStariniz * iVisinaFonta + 1), iBrojBajtovaPoLinijiStariniz * iVisinaFonta + 1);
								bKaraktIskop = PromeniSirinuKaraktera(bKaraktIskop, iBrojBajtovaPoLinijiNoviniz - iBrojBajtovaPoLinijiStariniz, iBrojBajtovaPoLinijiStariniz, iVisinaFonta);
								bKaraktIskop.CopyTo(bNoviFont, 2 + (i - 32) * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1));
								bNoviFont[2 + (i - 32) * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1) + iBrojBajtovaPoLinijiNoviniz * iVisinaFonta] = bFont[2 + (i - 32) * (iBrojBajtovaPoLinijiStariniz * iVisinaFonta + 1) + iBrojBajtovaPoLinijiStariniz * iVisinaFonta];
							}							
							bNoviFont[2 + (iRbrKaraktera2 - 32) * (iBrojBajtovaPoLinijiNoviniz * iVisinaFonta + 1) + iBrojBajtovaPoLinijiNoviniz * iVisinaFonta] = (byte)inumSirinaFonta;
							bFont = bNoviFont;
						}
						else
						{
							int iPozicija = 2 + (iRbrKaraktera2 - 32) * (iVisinaFonta * iBrojBajtovaPoLinijiStariniz + 1) + iVisinaFonta2 * iBrojBajtovaPoLinijiStariniz;
							bFont[iPozicija] = (byte)inumSirinaFonta;
						}
					}
					else
					{
						// The width byte is written first so the scan below includes it.
						int iPozicija = 2 + (iRbrKaraktera2 - 32) * (iVisinaFonta * iBrojBajtovaPoLinijiStariniz + 1) + iVisinaFonta2 * iBrojBajtovaPoLinijiStariniz;
						bFont[iPozicija] = (byte)inumSirinaFonta;
						iSirinaNajsiregKaraktera2 = 0;
						iPozicijaNajsiregKaraktera2 = 0;
						for(int i=32; i<iPoslednjiKarakter2+1; i++)
						{
							iPozicija = 2 + (i - 32) * (iVisinaFonta * iBrojBajtovaPoLinijiStariniz + 1) + iVisinaFonta2 * iBrojBajtovaPoLinijiStariniz;
							if (iSirinaNajsiregKaraktera2 < bFont[iPozicija])
							{
								iSirinaNajsiregKaraktera2 = bFont[iPozicija];
								iPozicijaNajsiregKaraktera2 = i;
							}
						}
						if (iSirinaNajsiregKaraktera2 < inumSirinaFonta)
						{
							iSirinaNajsiregKaraktera2 = inumSirinaFonta;
							iPozicijaNajsiregKaraktera2 = iRbrKaraktera2;
						}
						System.Text.Encoding encNew = System.Text.Encoding.GetEncoding (iFontEncodings[iRbrFonta2]);
							Byte[] bacurWhatEver = new Byte[]{(byte)iPozicijaNajsiregKaraktera2};
							this.lWidestName2.Text = encNew.GetString(bacurWhatEver);
						this.lWidestWidth2.Text = iSirinaNajsiregKaraktera2.ToString();
						this.lWidestPosition2.Text = iPozicijaNajsiregKaraktera2.ToString();
					}
				}
				// Stored before the drawing calls; when no rebuild happened, this is the same
				// array that was edited in place.
				bFontBajtovi[iRbrFonta2] = bFont;

				CrtajKaraktereDNTFont2(0, 0);
				KarakterPreview2(iRbrKaraktera2, 0, 0);
			}
			// Shared-width layout for the second font. It cannot match after the block above, for
			// the same header reason.
			if ((!(bFont[0] == 0)) && (bFont[0]<128))
			{
				int iSirianFontaPrethodna = ((bFont[0] - 1) / 8) + 1;
				int iNoviBrojBajtovaPoLinijiFonta = ((inumSirinaFonta - 1) / 8) + 1;
				int iVisinaFonta = bFontBajtovi[iRbrFonta2][1];
				// The header width is changed in the stored array itself, before any rebuild.
				bFontBajtovi[iRbrFonta2][0] = (byte)inumSirinaFonta;
				Byte[] bNoviFont;
				if(iNoviBrojBajtovaPoLinijiFonta != iSirianFontaPrethodna)
				{
					bNoviFont = null;
					if (iPoslednjiKarakter2 == (int)255)
					{
						bNoviFont = new byte[2 + 224 * iNoviBrojBajtovaPoLinijiFonta * iVisinaFonta + 2];
						bNoviFont[bNoviFont.Length - 2] = (byte)(iFontEncodings[iRbrFonta2] / 256);
						bNoviFont[bNoviFont.Length - 1] = (byte)(iFontEncodings[iRbrFonta2] % 256);
					}
					else
					{
						bNoviFont = new byte[2 + (iPoslednjiKarakter2 + 1 - 32) * iNoviBrojBajtovaPoLinijiFonta * iVisinaFonta];
					}
					bNoviFont[0] = (byte)inumSirinaFonta;
					bNoviFont[1] = bFont[1];
					for(int i=32; i<iPoslednjiKarakter2+1; i++)
					{
						Byte[] bIskopiraniKarakter = IskopirajIzNiza(bFont, 2 + (i - 32) * iSirianFontaPrethodna * iVisinaFonta, iSirianFontaPrethodna * iVisinaFonta);
						bIskopiraniKarakter = PromeniSirinuKaraktera(bIskopiraniKarakter, iNoviBrojBajtovaPoLinijiFonta - iSirianFontaPrethodna, iSirianFontaPrethodna, iVisinaFonta);
						bIskopiraniKarakter.CopyTo(bNoviFont, 2 + (i - 32) * iNoviBrojBajtovaPoLinijiFonta * iVisinaFonta);
					}
					bFontBajtovi[iRbrFonta2] = bNoviFont;	
				}
				System.Text.Encoding encNew = System.Text.Encoding.GetEncoding (iFontEncodings[iRbrFonta2]);
				Byte[] bacurWhatEver = new Byte[]{(byte)iPozicijaNajsiregKaraktera2};
				this.lWidestName2.Text = encNew.GetString(bacurWhatEver);
				this.lWidestWidth2.Text = inumSirinaFonta.ToString();
				this.lWidestPosition2.Text = iPoslednjiKarakter2.ToString();
				CrtajKaraktereDNTFont2(0, 0);
				KarakterPreview2(iRbrKaraktera2,0,0);
			}
		}

		/// <summary>
		/// Reshapes one bitmap stored row by row, from iBrojBajtovaPoLinijiFonta bytes per row to
		/// that plus iRazlika, for iVisina rows, and returns only the bitmap; a trailing width byte
		/// in bKarakter is never read. A positive difference puts each old row at the start of a
		/// longer row, leaving zero bytes on the right. Zero or negative keeps the first bytes of
		/// each row and drops the rest. Example: going from 1 to 2 bytes with 2 rows sends old
		/// bytes 0 and 1 to new bytes 0 and 2.
		/// </summary>
		private Byte[] PromeniSirinuKaraktera(Byte[] bKarakter, int iRazlika, int iBrojBajtovaPoLinijiFonta, int iVisina)
		{
			Byte[] bPromKarakter=null;
			if (iRazlika > 0)
			{
				int iStaraSirina = iBrojBajtovaPoLinijiFonta;
				int iNovaSirina = iStaraSirina + iRazlika;
				bPromKarakter=new byte[iNovaSirina*iVisina];
				for (int i = 0; i < iVisina; i++)
				{
					for (int j = 0; j < iBrojBajtovaPoLinijiFonta; j++)
					{
						// The source index uses the old row length and the target uses the new
						// one, so rows stay aligned and do not run together.
						bPromKarakter[(i * iNovaSirina) + j] = bKarakter[(i * iStaraSirina) + j];
					}
				}
			}
			else
			{
				int iStaraSirina = iBrojBajtovaPoLinijiFonta;
				int iNovaSirina = iStaraSirina + iRazlika;
				bPromKarakter = new byte[iNovaSirina * iVisina];
				for (int i = 0; i < iVisina; i++)
				{
					for (int j = 0; j < iNovaSirina; j++)
					{
						// Only the first iNovaSirina bytes of each old row are read, so the
						// rightmost pixels are cut off.
						bPromKarakter[(i * iNovaSirina) + j] = bKarakter[(i * iStaraSirina) + j];
					}
				}
			}
			return bPromKarakter;
		}

		/// <summary>
		/// Changes the row count of font iRbrFonta to inumVisinaFonta, keeping the header's byte 0
		/// and the bytes per row. Every record is rebuilt through PromeniVisinuKaraktera, which
		/// adds or removes rows at the top. The field iVisinaFonta receives the old height;
		/// old-array offsets use it, and new-array offsets use inumVisinaFonta.
		/// </summary>
		private void PromeniVisinuFonta(int inumVisinaFonta)
		{
			bPromenaFonta = true;
			Byte[] bFont = bFontBajtovi[iRbrFonta];
			Byte[] bNoviFont=null;
			int iBrojBajtovaPoLinijiStariniz = 1;
			if ((bFont[0] == 0)||(bFont[0]>=128))
			{
				// Writes the field, not a local, so iVisinaFonta holds the old height from here
				// on.
				iVisinaFonta = bFont[1];
				iBrojBajtovaPoLinijiStariniz = 1;
				if (bFont[0] >= 128)
				{
					iBrojBajtovaPoLinijiStariniz = bFont[0] - 128 + 1;
				}
				if (iPoslednjiKarakter == (int)255)
				{
					// The new size uses the new height, and the trailing code page is kept as in
					// the width methods.
					bNoviFont = new byte[2 + 224 * (iBrojBajtovaPoLinijiStariniz * inumVisinaFonta + 1) + 2];
					bNoviFont[bNoviFont.Length - 2] = (byte)(iFontEncodings[iRbrFonta] / 256);
					bNoviFont[bNoviFont.Length - 1] = (byte)(iFontEncodings[iRbrFonta] % 256);
				}
				else
				{
					bNoviFont = new byte[2 + (iPoslednjiKarakter + 1 - 32) * (iBrojBajtovaPoLinijiStariniz * inumVisinaFonta + 1)];
				}
				bNoviFont[0] = bFont[0];
				bNoviFont[1] = (byte)inumVisinaFonta;
				for (int i = 32; i < iPoslednjiKarakter + 1; i++)
				{
					// The record is copied together with its width byte. PromeniVisinuKaraktera
					// adds or removes whole rows at the front, so that byte stays last in the new
					// record.
					Byte[] bKaraktIskop = IskopirajIzNiza(bFont, 2 + (i - 32) * (iBrojBajtovaPoLinijiStariniz * iVisinaFonta + 1), iBrojBajtovaPoLinijiStariniz * iVisinaFonta + 1);
					
					bKaraktIskop = PromeniVisinuKaraktera(bKaraktIskop, inumVisinaFonta - iVisinaFonta, iBrojBajtovaPoLinijiStariniz);
					
					bKaraktIskop.CopyTo(bNoviFont, 2 + (i - 32) * (iBrojBajtovaPoLinijiStariniz * inumVisinaFonta + 1));
				}
				bFontBajtovi[iRbrFonta] = bNoviFont;
				CrtajKaraktereDNTFont(0, 0);
				KarakterPreview(iRbrKaraktera, 0, 0);
			}
			// Shared-width layout, with no width byte in records. The test reads the old array's
			// header, which the block above left unchanged, so at most one block runs.
			if ((!(bFont[0] == 0))&&(bFont[0]<128))
			{
				iVisinaFonta = bFont[1];
				// Row size from the pixel width: 12 pixels gives 2 bytes.
				iBrojBajtovaPoLinijiStariniz = ((bFont[0] - 1) / 8) + 1;
				if (iPoslednjiKarakter == (int)255)
				{
					bNoviFont = new byte[2 + 224 * iBrojBajtovaPoLinijiStariniz * inumVisinaFonta + 2];
					bNoviFont[bNoviFont.Length - 2] = (byte)(iFontEncodings[iRbrFonta] / 256);
					bNoviFont[bNoviFont.Length - 1] = (byte)(iFontEncodings[iRbrFonta] % 256);
				}
				else
				{
					bNoviFont = new byte[2 + (iPoslednjiKarakter + 1 - 32) *  iBrojBajtovaPoLinijiStariniz * inumVisinaFonta];
				}
				bNoviFont[0] = bFont[0];
				bNoviFont[1] = (byte)inumVisinaFonta;
				for(int i=32; i<iPoslednjiKarakter+1; i++)
				{
					Byte[] bacurIskopiKarakter = IskopirajIzNiza(bFont, 2 + (i - 32) * (iBrojBajtovaPoLinijiStariniz * iVisinaFonta), iBrojBajtovaPoLinijiStariniz * iVisinaFonta);
					bacurIskopiKarakter=PromeniVisinuKaraktera(bacurIskopiKarakter, inumVisinaFonta - iVisinaFonta, iBrojBajtovaPoLinijiStariniz);
					bacurIskopiKarakter.CopyTo(bNoviFont, 2+(i-32)*(iBrojBajtovaPoLinijiStariniz * inumVisinaFonta));
				}
				bFontBajtovi[iRbrFonta] = bNoviFont;
				CrtajKaraktereDNTFont(0, 0);
				KarakterPreview(iRbrKaraktera,0,0);
			}
		}
		/// <summary>
		/// Does the same as PromeniVisinuFonta for font iRbrFonta2, using iPoslednjiKarakter2,
		/// iRbrKaraktera2, and the field iVisinaFonta2 for the old height.
		/// </summary>
		private void PromeniVisinuFonta2(int inumVisinaFonta)
		{
			bPromenaFonta = true;
			Byte[] bFont = bFontBajtovi[iRbrFonta2];
			Byte[] bNoviFont=null;
			int iBrojBajtovaPoLinijiStariniz = 1;
			if ((bFont[0] == 0)||(bFont[0]>=128))
			{
				iVisinaFonta2 = bFont[1];
				iBrojBajtovaPoLinijiStariniz = 1;
				if (bFont[0] >= 128)
				{
					iBrojBajtovaPoLinijiStariniz = bFont[0] - 128 + 1;
				}
				if (iPoslednjiKarakter2 == (int)255)
				{
					bNoviFont = new byte[2 + 224 * (iBrojBajtovaPoLinijiStariniz * inumVisinaFonta + 1) + 2];
					bNoviFont[bNoviFont.Length - 2] = (byte)(iFontEncodings[iRbrFonta2] / 256);
					bNoviFont[bNoviFont.Length - 1] = (byte)(iFontEncodings[iRbrFonta2] % 256);
				}
				else
				{
					bNoviFont = new byte[2 + (iPoslednjiKarakter2 + 1 - 32) * (iBrojBajtovaPoLinijiStariniz * inumVisinaFonta + 1)];
				}
				bNoviFont[0] = bFont[0];
				bNoviFont[1] = (byte)inumVisinaFonta;
				for (int i = 32; i < iPoslednjiKarakter2 + 1; i++)
				{
					Byte[] bKaraktIskop = IskopirajIzNiza(bFont, 2 + (i - 32) * (iBrojBajtovaPoLinijiStariniz * iVisinaFonta2 + 1), iBrojBajtovaPoLinijiStariniz * iVisinaFonta2 + 1);					
					bKaraktIskop = PromeniVisinuKaraktera(bKaraktIskop, inumVisinaFonta - iVisinaFonta2, iBrojBajtovaPoLinijiStariniz);
					bKaraktIskop.CopyTo(bNoviFont, 2 + (i - 32) * (iBrojBajtovaPoLinijiStariniz * inumVisinaFonta + 1));
				}
				bFontBajtovi[iRbrFonta2] = bNoviFont;
				CrtajKaraktereDNTFont2(0, 0);
				KarakterPreview2(iRbrKaraktera2, 0, 0);
			}
			if ((!(bFont[0] == 0))&&(bFont[0]<128))
			{
				iVisinaFonta2 = bFont[1];
				iBrojBajtovaPoLinijiStariniz = ((bFont[0] - 1) / 8) + 1;
				if (iPoslednjiKarakter2 == (int)255)
				{
					bNoviFont = new byte[2 + 224 * iBrojBajtovaPoLinijiStariniz * inumVisinaFonta + 2];
					bNoviFont[bNoviFont.Length - 2] = (byte)(iFontEncodings[iRbrFonta2] / 256);
					bNoviFont[bNoviFont.Length - 1] = (byte)(iFontEncodings[iRbrFonta2] % 256);
				}
				else
				{
					bNoviFont = new byte[2 + (iPoslednjiKarakter2 + 1 - 32) *  iBrojBajtovaPoLinijiStariniz * inumVisinaFonta];
				}
				bNoviFont[0] = bFont[0];
				bNoviFont[1] = (byte)inumVisinaFonta;
				for(int i=32; i<iPoslednjiKarakter2+1; i++)
				{
					Byte[] bacurIskopiKarakter = IskopirajIzNiza(bFont, 2 + (i - 32) * (iBrojBajtovaPoLinijiStariniz * iVisinaFonta2), iBrojBajtovaPoLinijiStariniz * iVisinaFonta2);
					bacurIskopiKarakter=PromeniVisinuKaraktera(bacurIskopiKarakter, inumVisinaFonta - iVisinaFonta2, iBrojBajtovaPoLinijiStariniz);
					bacurIskopiKarakter.CopyTo(bNoviFont, 2 + (i - 32) * (iBrojBajtovaPoLinijiStariniz * inumVisinaFonta));
				}
				bFontBajtovi[iRbrFonta2] = bNoviFont;
				CrtajKaraktereDNTFont2(0, 0);
				KarakterPreview2(iRbrKaraktera2,0,0);
			}
		}

		/// <summary>
		/// Adds or removes iRazlika whole rows at the top of a record of iBrojBajtovaPoLinijiFonta
		/// bytes per row; any byte after the bitmap, such as a width byte, stays at the end. A
		/// positive difference puts iRazlika rows of zero bytes before the old record. Zero or
		/// negative skips the first rows. Example: 1 byte per row, 8 rows plus a width byte is 9
		/// bytes; going to 6 rows gives a difference of -2 and a new length of 7, filled from old
		/// bytes 2 to 8.
		/// </summary>
		private Byte[] PromeniVisinuKaraktera(Byte[] bKarakter, int iRazlika, int iBrojBajtovaPoLinijiFonta)
		{
			Byte[] bPromKarakter=null;
			if (iRazlika > 0)
			{
				bPromKarakter = new byte[bKarakter.Length + iRazlika * iBrojBajtovaPoLinijiFonta];
				bKarakter.CopyTo(bPromKarakter, iRazlika * iBrojBajtovaPoLinijiFonta);
			}
			else
			{
				// Since iRazlika is zero or negative here, this shortens the record by that many
				// rows; with zero the record is copied whole.
				bPromKarakter = new byte[bKarakter.Length - -1 * iRazlika * iBrojBajtovaPoLinijiFonta];
				for (int i = 0; i < bPromKarakter.Length; i++)
				{
					bPromKarakter[i] = bKarakter[i + -1 * iRazlika * iBrojBajtovaPoLinijiFonta];
				}
			}
			return bPromKarakter;
		}
		/// <summary>
		/// The offsets are zeroed only after PrihvatiPomeranjeFonta, because that method reads
		/// iHorizontalaTrenutno and iVertikalaTrenutno.
		/// </summary>
		private void btnPrihvatiPomeranjeFonta_Click(object sender, System.EventArgs e)
		{
			bPromenaFonta = true;
			bPomeranjeSvihKarakteraFonta = false;
			PrihvatiPomeranjeFonta();
			iHorizontalaTrenutno = 0;
			iVertikalaTrenutno = 0;
			bDimenzijePromena = true;
		}

		/// <summary>
		/// Same sequence for the second font, with PrihvatiPomeranjeFonta2 and the fields ending in
		/// 2.
		/// </summary>
		private void btnPrihvatiPomeranjeFonta2_Click(object sender, System.EventArgs e)
		{
			bPromenaFonta = true;
			bPomeranjeSvihKarakteraFonta2 = false;
			PrihvatiPomeranjeFonta2();
			iHorizontalaTrenutno2 = 0;
			iVertikalaTrenutno2 = 0;
			bDimenzijePromena2 = true;
		}

		/// <summary>
		/// Moves the pixels of every character in font iRbrFonta by iHorizontalaTrenutno columns
		/// (negative left, positive right), then by iVertikalaTrenutno rows (negative up, positive
		/// down), writing into the stored array in place. Pixels pushed past an edge are lost and
		/// vacated pixels are cleared. It walks codes 32 to 255 and stops at the first record that
		/// would not fit in the array, so shorter fonts end early.
		/// </summary>
		private void PrihvatiPomeranjeFonta()
		{
			Byte[] bFont = bFontBajtovi[iRbrFonta];
			bool bFiksnaSirinaFonta = false;
			int iBrojBajtovaPoLiniji = 1;

			// Sets the fields iVisinaFonta and, in the shared-width layout, iSirinaFonta from the
			// header.
			iVisinaFonta = bFont[1];
			if ((bFont[0] > 0)&&(bFont[0] < 128))
			{
				iSirinaFonta = bFontBajtovi[iRbrFonta][0];
				// Ceiling of width / 8, which matches ((w - 1) / 8) + 1 used elsewhere: 10 pixels
				// gives 2 bytes.
				iBrojBajtovaPoLiniji = (int)Math.Ceiling((decimal)iSirinaFonta / 8);
			}
			else
			{
				// Header 0 or 128 and up: records carry a width byte, and iSirinaFonta is taken
				// from each record's own width byte during the horizontal shift.
				bFiksnaSirinaFonta = true;
				if (bFont[0] >= 128)
				{
					iBrojBajtovaPoLiniji = bFont[0] - 128 + 1;
				}
			}
			
			// Scratch buffer for one record's bitmap, rows times bytes per row, reused for every
			// character.
			Byte[] bKarakter = new byte[iVisinaFonta * iBrojBajtovaPoLiniji];
			bool bOkBajt = false;
			if (iHorizontalaTrenutno != 0)
			{
				for (int i = 32; i < 256; i++)
				{
					for (int j = 0; j < iVisinaFonta; j++)
					{
						
						if (bFiksnaSirinaFonta)
						{
							// The end of the bitmap is where the width byte sits, so it must be
							// strictly below the length. In the other layout the bitmap may end
							// exactly at the array end, hence the <= test.
							if (((i - 32) * (iVisinaFonta * iBrojBajtovaPoLiniji + 1) + 2 + iVisinaFonta * iBrojBajtovaPoLiniji) < bFont.Length)
							{
								bOkBajt = true;
							}
							else
							{
								bOkBajt = false;
							}
						}
						else
						{
							if (((i - 32) * iVisinaFonta * iBrojBajtovaPoLiniji + 2 + iVisinaFonta * iBrojBajtovaPoLiniji) <= bFont.Length)
							{
								bOkBajt = true;
							}
							else
							{
								bOkBajt = false;
							}
						}
						if (!bOkBajt)
						{
							// The fit test does not depend on the row, so it fails on the first
							// row, and the outer loop then stops as well.
							break;
						}
						for (int k = 0; k < iBrojBajtovaPoLiniji; k++)
						{
							if (bFiksnaSirinaFonta)
							{
								bKarakter[j * iBrojBajtovaPoLiniji + k] = bFont[(i - 32) * (iVisinaFonta * iBrojBajtovaPoLiniji + 1) + 2 + j * iBrojBajtovaPoLiniji + k];
								// This record's own width limits the bits handled below.
								iSirinaFonta = bFont[(i - 32) * (iVisinaFonta * iBrojBajtovaPoLiniji + 1) + 2 + iVisinaFonta * iBrojBajtovaPoLiniji];
							}
							else
							{
								bKarakter[j * iBrojBajtovaPoLiniji + k] = bFont[(i - 32) * (iVisinaFonta * iBrojBajtovaPoLiniji) + 2 + j * iBrojBajtovaPoLiniji + k];
							}
						}
						// Row bits are unpacked most significant first: pixel k is bit 7 - k % 8
						// of byte k / 8.
						BitArray ba = new BitArray(iBrojBajtovaPoLiniji * 8);
						for (int k = 0; k < iSirinaFonta; k++)
						{
							ba[k] = ((bKarakter[j * iBrojBajtovaPoLiniji + k / 8] >> (7 - (k % 8)) & 1) == 1) ? true : false;
						}
						// A left shift reads from higher indexes, so walking upward always reads a
						// bit not yet overwritten.
						if (iHorizontalaTrenutno < 0)
						{
							for (int k = 0; k < iSirinaFonta; k++)
							{
								if ((k + -1 * iHorizontalaTrenutno) < iSirinaFonta)
								{
									ba[k] = ba[k + -1 * iHorizontalaTrenutno];
								}
								else
								{
									ba[k] = false;
								}
							}
						}
						// A right shift walks downward for the same reason. Example: width 5, row
						// bits 10110 shifted right by 1 become 01011, so byte 10110000 becomes
						// 01011000.
						if (iHorizontalaTrenutno > 0)
						{
							for (int k = iSirinaFonta - 1; k >= 0; k--)
							{
								if ((k - iHorizontalaTrenutno) >= 0)
								{
									ba[k] = ba[k - iHorizontalaTrenutno];
								}
								else
								{
									ba[k] = false;
								}
							}
						}
						// The row is cleared and rebuilt from only the first iSirinaFonta bits, so
						// any set bits past the width end up cleared.
						for (int k = 0; k < iBrojBajtovaPoLiniji; k++)
						{
							bKarakter[j * iBrojBajtovaPoLiniji + k] = 0;
						}
						for (int k = 0; k < iSirinaFonta; k++)  
						{
							if (ba[k] == true)
							{
								// Adds 2^(7 - k % 8) for each set pixel; the byte starts at zero,
								// so the sum never carries.
								bKarakter[j * iBrojBajtovaPoLiniji + k / 8] = (byte)(bKarakter[j * iBrojBajtovaPoLiniji + k / 8] + Math.Pow(2, 7 - (k % 8)));
							}
						}

					}
					if (!bOkBajt)
					{
						break;
					}
					if (bFiksnaSirinaFonta)
					{
						// Only the bitmap is written back; the width byte after it is untouched.
						bKarakter.CopyTo(bFont, (i - 32) * (iVisinaFonta * iBrojBajtovaPoLiniji + 1) + 2);
					}
					else
					{
						bKarakter.CopyTo(bFont, (i - 32) * iVisinaFonta * iBrojBajtovaPoLiniji + 2);
					}
				}
			}

			// The vertical shift runs after the horizontal one, on the already shifted data, with
			// the same fit test for each record.
			if (iVertikalaTrenutno != 0)
			{
				for (int i = 32; i < 256; i++)
				{
					if (bFiksnaSirinaFonta)
					{
						if (((i - 32) * (iVisinaFonta * iBrojBajtovaPoLiniji + 1) + 2 + iVisinaFonta * iBrojBajtovaPoLiniji) < bFont.Length)
						{
							bOkBajt = true;
						}
						else
						{
							bOkBajt = false;
						}
					}
					else
					{
						if (((i - 32) * iVisinaFonta * iBrojBajtovaPoLiniji + 2 + iVisinaFonta * iBrojBajtovaPoLiniji) <= bFont.Length)
						{
							bOkBajt = true;
						}
						else
						{
							bOkBajt = false;
						}
					}
					if (!bOkBajt)
					{
						break;
					}
					if (bFiksnaSirinaFonta)
					{
						// The copy length is the bitmap only, so the width byte is left out.
						bKarakter = IskopirajIzNiza(bFont, (i - 32) * (iVisinaFonta * iBrojBajtovaPoLiniji + 1) + 2, bKarakter.Length);
					}
					else
					{
						bKarakter = IskopirajIzNiza(bFont, (i - 32) * iVisinaFonta * iBrojBajtovaPoLiniji + 2, bKarakter.Length);
					}
					// Moving up copies row k + |shift| into row k in ascending order; bottom rows
					// with no source become 0.
					if (iVertikalaTrenutno < 0)
					{
						for (int k = 0; k < iVisinaFonta; k++)
						{
							for (int j = 0; j < iBrojBajtovaPoLiniji; j++)
							{
								if ((k + -1 * iVertikalaTrenutno) < iVisinaFonta)
								{
									bKarakter[k * iBrojBajtovaPoLiniji + j] = bKarakter[(k + -1 * iVertikalaTrenutno) * iBrojBajtovaPoLiniji + j];
								}
								else
								{
									bKarakter[k * iBrojBajtovaPoLiniji + j] = 0;
								}
							}
						}
					}
					// Moving down starts from the last row, so each source row is read before it
					// is overwritten; the top rows become 0.
					if (iVertikalaTrenutno > 0)
					{
						for (int k = iVisinaFonta - 1; k >= 0; k--)
						{
							for (int j = 0; j < iBrojBajtovaPoLiniji; j++)
							{
								if ((k - iVertikalaTrenutno) >= 0)
								{
									bKarakter[k * iBrojBajtovaPoLiniji + j] = bKarakter[(k - iVertikalaTrenutno) * iBrojBajtovaPoLiniji + j];
								}
								else
								{
									bKarakter[k * iBrojBajtovaPoLiniji + j] = 0;
								}
							}
						}
					}

					if (bFiksnaSirinaFonta)
					{
						bKarakter.CopyTo(bFont, (i - 32) * (iVisinaFonta * iBrojBajtovaPoLiniji + 1) + 2);
					}
					else
					{
						bKarakter.CopyTo(bFont, (i - 32) * iVisinaFonta * iBrojBajtovaPoLiniji + 2);
					}
				}
			}
			// Stores the same array reference back, since the data was already changed in place.
			bFontBajtovi[iRbrFonta] = bFont;
		}
	}
}
