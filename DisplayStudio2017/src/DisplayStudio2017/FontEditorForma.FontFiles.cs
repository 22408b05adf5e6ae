/*
 * Shifts the glyph bitmaps of a loaded font and saves, exports, renames and deletes fonts for an
 * editor that works on two fonts at once: the first chosen in cmbFont at index iRbrFonta, the
 * second in cmbFont2 at index iRbrFonta2. Fonts live in parallel lists that share one index:
 * sFontovi, iFontEncodings, bFontBajtovi and the items of both combos. Indices below
 * fontFajlovi.Length also match a file in the library's font folder, whose order is kept in
 * order.txt. Each handler that changes the library first updates these lists and files. It then
 * stops the main form's loop, reloads the main form's library and lists in a fixed order, and
 * starts the loop again.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DisplayStudio2017
{
	public partial class FontEditorForma : System.Windows.Forms.Form
	{
			/// <summary>
			/// Moves every glyph of font iRbrFonta by iHorizontalaTrenutno pixels sideways and
			/// iVertikalaTrenutno rows up or down. The horizontal pass runs first and the vertical
			/// pass then works on its output, both in place. The buffer has a two-byte header, and
			/// its glyphs follow from offset 2, starting at character code 32.
			/// </summary>
			private void PrihvatiPomeranjeFonta()
			{
				// bFont refers to the same array stored in bFontBajtovi, so each CopyTo below
				// edits the stored font directly.
				byte[] bFont= bFontBajtovi[iRbrFonta];
				bool bProporcionalan = false;
				int iBajtovaPoKomandi = 1;  //da li se font iscrtava kao cele komande (broj piksela x broj bajtova/8)

				// Byte 1 of the header is the glyph height in rows.
				iVisinaFonta= (int)bFont[1];
				// A byte 0 from 1 to 0x7F marks a fixed-width font of that many pixels, with each
				// row padded to whole bytes. For example, width 10 gives ceil(10/8) = 2 bytes per
				// row.
				if(bFont[0]>0 & bFont[0]<0x80)
				{
					iSirinaFonta = bFontBajtovi[iRbrFonta][0];
					iBajtovaPoKomandi=(int)Math.Ceiling((decimal)iSirinaFonta/8);
				}
				else
				{
					// Otherwise the font is proportional. Byte 0 = 0 keeps one byte per row, and
					// 0x80 upward gives byte0 - 0x80 + 1, so 0x81 gives 2. Each glyph then carries
					// its own width byte right after its bitmap.
					bProporcionalan=true;
					if(bFont[0]>0x7f)iBajtovaPoKomandi = bFont[0]-0x80+1;
				}

				// Holds one glyph (height rows times bytes per row) and is reused for every glyph
				// in both passes.
				byte[] bTrenutnaKomanda = new byte[iVisinaFonta*iBajtovaPoKomandi];

				bool bFontOK=false;

				//za svaki karakter:
				//kolona dole
				if(iHorizontalaTrenutno!=0)
				{
					// Walks character codes 32 to 255, at most 224 glyphs. The pass stops at the
					// first glyph that does not fit, so shorter fonts end early without an index
					// error.
					for(int i=32;i<256;i++)
					{
						for(int j=0;j<iVisinaFonta;j++)
						{
							if(bProporcionalan)
							{
								// The proportional stride is height*bytesPerRow + 1. The left side
								// is the index of the glyph's width byte, so the strict < requires
								// that byte to exist. For example, at height 8 with one byte per
								// row, code 33 starts at 1*9 + 2 = 11 and its width byte is at 19.
								if((i-32)*(iVisinaFonta*iBajtovaPoKomandi+1)+2+iVisinaFonta*iBajtovaPoKomandi<bFont.Length)
									bFontOK=true;
								else bFontOK=false;
							}
							else 
							{
								// The fixed stride is height*bytesPerRow with no width byte. The
								// check is inclusive (<=), so a last glyph that ends exactly at the
								// end of the buffer is processed too.
								if((i-32)*iVisinaFonta*iBajtovaPoKomandi+2+iVisinaFonta*iBajtovaPoKomandi<=bFont.Length)
									bFontOK=true;
								else bFontOK=false;
							}
								
							if(bFontOK)
							{
								for(int k=0;k<iBajtovaPoKomandi;k++)
								{
									//uzima se kolona piksela za pomeranje u bitarray
									if(bProporcionalan)
									{
										bTrenutnaKomanda[j*iBajtovaPoKomandi+k]=bFont[(i-32)*(iVisinaFonta*iBajtovaPoKomandi+1)+2+j*iBajtovaPoKomandi+k];
										// Each glyph's own width drives the shift below.
										// iSirinaFonta is left holding the width of the last glyph
										// processed.
										iSirinaFonta=bFont[(i-32)*(iVisinaFonta*iBajtovaPoKomandi+1)+2+iVisinaFonta*iBajtovaPoKomandi];
									}
									else
										bTrenutnaKomanda[j*iBajtovaPoKomandi+k]=bFont[(i-32)*iVisinaFonta*iBajtovaPoKomandi+2+j*iBajtovaPoKomandi+k]; 
								}
								//zatim se uzete vrednosti pomeraju, pa se vraca bajt u foont na pravo mesto
								var BA= new BitArray(iBajtovaPoKomandi*8);
								// Unpacks the row most significant bit first: pixel k sits in byte
								// k/8 at bit 7 - k%8. For example, k = 9 is byte 1, bit 6. Only
								// the first width pixels are read, and padding bits are ignored.
								for(int k=0;k<iSirinaFonta;k++)
								{
									if(((bTrenutnaKomanda[j*iBajtovaPoKomandi+k/8]>>(7-k%8))&1)==1)
									{
										BA[k]=true;
									}
									else
									{
										BA[k]=false;
									}
								}
								// A negative shift moves pixels left. Pixel k takes pixel
								// k+|shift|, and walking upward reads each source before it is
								// overwritten. The rightmost |shift| pixels are cleared. For
								// example, with width 8 and shift -3, pixels 0..4 take 3..7 and
								// pixels 5..7 become 0.
								if(iHorizontalaTrenutno<0)
								{
									for(int k=0;k<(iSirinaFonta);k++)
									{
										if(k+(-1)*iHorizontalaTrenutno<iSirinaFonta)
											BA[k]=BA[k+(-1)*iHorizontalaTrenutno];
										else
											BA[k]=false;
									}

								}
								// A positive shift moves pixels right. The loop walks down from
								// the last pixel for the same reason, and the leftmost pixels are
								// cleared. A shift of at least the width clears the whole row.
								if(iHorizontalaTrenutno>0)
								{
									for(int k=(iSirinaFonta-1);k>=0;k--)
									{
										if (k-iHorizontalaTrenutno>=0)
											BA[k]=BA[k-iHorizontalaTrenutno];
										else
											BA[k]=false;
									}
								}
								// The row's bytes are zeroed before repacking, so padding bits
								// past the width always end up 0.
								for(int k=0;k<iBajtovaPoKomandi;k++)
								{
									bTrenutnaKomanda[j*iBajtovaPoKomandi+k]=0;
								}
								for(int k=0;k<iSirinaFonta;k++)
								{
									if(BA[k])
									{
										// Adds 2^(7 - k%8), so k = 9 adds 64 to byte 1. Each bit
										// is set at most once on a zeroed row, so the addition
										// never carries into a neighbouring bit.
										bTrenutnaKomanda[j*iBajtovaPoKomandi+k/8]+=(byte)(Math.Pow(2,7-k%8));
									} 
								}

							}
							else
								break; //ako je došao do kraja
						}
						// A glyph is written back only when it fits. For a glyph that does not
						// fit, the row loop breaks at its first row and this break ends the pass.
						if(bFontOK)
						{
							if(bProporcionalan)
								bTrenutnaKomanda.CopyTo(bFont,(i-32)*(iVisinaFonta*iBajtovaPoKomandi+1)+2);
							else
								bTrenutnaKomanda.CopyTo(bFont,(i-32)*iVisinaFonta*iBajtovaPoKomandi+2);
						} 
						else
							break; //ako je došao do kraja
					}
				}

				//red u fontu
				if(iVertikalaTrenutno !=0)
				{
					// Uses the same fit checks as the horizontal pass and reads the bytes that
					// pass has already shifted.
					for(int i=32;i<256;i++)
					{
						if(bProporcionalan)
						{
							if((i-32)*(iVisinaFonta*iBajtovaPoKomandi+1)+2+iVisinaFonta*iBajtovaPoKomandi<bFont.Length)
								bFontOK=true;
							else bFontOK=false;
						}
						else 
						{
							if((i-32)*iVisinaFonta*iBajtovaPoKomandi+2+iVisinaFonta*iBajtovaPoKomandi<=bFont.Length)
								bFontOK=true;
							else bFontOK=false;
						}
				
						if(bFontOK)
						{
							if(bProporcionalan)
								bTrenutnaKomanda=IskopirajIzNiza(bFont,(i-32)*(iVisinaFonta*iBajtovaPoKomandi+1)+2,bTrenutnaKomanda.Length);
							else
								bTrenutnaKomanda=IskopirajIzNiza(bFont,(i-32)*iVisinaFonta*iBajtovaPoKomandi+2,bTrenutnaKomanda.Length);

							// A negative shift moves rows up: row j takes row j+|shift|, and the
							// bottom |shift| rows are zeroed. For example, at height 8 with shift
							// -2, rows 0..5 take rows 2..7 and rows 6 and 7 are cleared.
							if(iVertikalaTrenutno<0)
							{
								for(int j=0;j<iVisinaFonta;j++)
								{
									for(int k=0;k<iBajtovaPoKomandi;k++)
									{
										if(j+(-1)*iVertikalaTrenutno<iVisinaFonta)
											bTrenutnaKomanda[j*iBajtovaPoKomandi+k]=bTrenutnaKomanda[(j+(-1)*iVertikalaTrenutno)*iBajtovaPoKomandi+k];
										else
											bTrenutnaKomanda[j*iBajtovaPoKomandi+k]=0;
									}
								}
							}

							// A positive shift moves rows down. The loop runs from the bottom row
							// upward so each source row is read before it is overwritten, and the
							// top rows are zeroed.
							if(iVertikalaTrenutno>0)
							{
								for(int j=(iVisinaFonta-1);j>=0;j--)
								{
									for(int k=0;k<iBajtovaPoKomandi;k++)
									{
										if(j-iVertikalaTrenutno>=0)
											bTrenutnaKomanda[j*iBajtovaPoKomandi+k]=bTrenutnaKomanda[(j-iVertikalaTrenutno)*iBajtovaPoKomandi+k];
										else
											bTrenutnaKomanda[j*iBajtovaPoKomandi+k]=0;
									}
								}
							}
						
							if(bProporcionalan)
								bTrenutnaKomanda.CopyTo(bFont,(i-32)*(iVisinaFonta*iBajtovaPoKomandi+1)+2);
							else
								bTrenutnaKomanda.CopyTo(bFont,(i-32)*iVisinaFonta*iBajtovaPoKomandi+2);
						}
						else
							break; //ako je došao do kraja
					}
				}

				// Stores back the same array reference that every edit above already changed.
				bFontBajtovi[iRbrFonta]=bFont;
			}
			/// <summary>
			/// Runs the same shift on the second font, using iRbrFonta2, iVisinaFonta2,
			/// iSirinaFonta2, iHorizontalaTrenutno2 and iVertikalaTrenutno2. The two methods share
			/// no code, so a change to one must be repeated in the other to keep them alike.
			/// </summary>
			private void PrihvatiPomeranjeFonta2()
			{
				byte[] bFont= bFontBajtovi[iRbrFonta2];
				bool bProporcionalan = false;
				int iBajtovaPoKomandi = 1;  //da li se font iscrtava kao cele komande (broj piksela x broj bajtova/8)

				iVisinaFonta2= (int)bFont[1];
				if(bFont[0]>0 & bFont[0]<0x80)
				{
					iSirinaFonta2 = bFontBajtovi[iRbrFonta2][0];
					iBajtovaPoKomandi=(int)Math.Ceiling((decimal)iSirinaFonta2/8);
				}
				else
				{
					bProporcionalan=true;
					if(bFont[0]>0x7f)iBajtovaPoKomandi = bFont[0]-0x80+1;
				}

				byte[] bTrenutnaKomanda = new byte[iVisinaFonta2*iBajtovaPoKomandi];

				bool bFontOK=false;

				//za svaki karakter:
				//kolona dole
				if(iHorizontalaTrenutno2!=0)
				{
					for(int i=32;i<256;i++)
					{
						for(int j=0;j<iVisinaFonta2;j++)
						{
							if(bProporcionalan)
							{
								if((i-32)*(iVisinaFonta2*iBajtovaPoKomandi+1)+2+iVisinaFonta2*iBajtovaPoKomandi<bFont.Length)
									bFontOK=true;
								else bFontOK=false;
							}
							else 
							{
								if((i-32)*iVisinaFonta2*iBajtovaPoKomandi+2+iVisinaFonta2*iBajtovaPoKomandi<=bFont.Length)
									bFontOK=true;
								else bFontOK=false;
							}
								
							if(bFontOK)
							{
								for(int k=0;k<iBajtovaPoKomandi;k++)
								{
									//uzima se kolona piksela za pomeranje u bitarray
									if(bProporcionalan)
									{
										bTrenutnaKomanda[j*iBajtovaPoKomandi+k]=bFont[(i-32)*(iVisinaFonta2*iBajtovaPoKomandi+1)+2+j*iBajtovaPoKomandi+k];
										iSirinaFonta2=bFont[(i-32)*(iVisinaFonta2*iBajtovaPoKomandi+1)+2+iVisinaFonta2*iBajtovaPoKomandi];
									}
									else
										bTrenutnaKomanda[j*iBajtovaPoKomandi+k]=bFont[(i-32)*iVisinaFonta2*iBajtovaPoKomandi+2+j*iBajtovaPoKomandi+k]; 
								}
								//zatim se uzete vrednosti pomeraju, pa se vraca bajt u foont na pravo mesto
								var BA= new BitArray(iBajtovaPoKomandi*8);
								for(int k=0;k<iSirinaFonta2;k++)
								{
									if(((bTrenutnaKomanda[j*iBajtovaPoKomandi+k/8]>>(7-k%8))&1)==1)
									{
										BA[k]=true;
									}
									else
									{
										BA[k]=false;
									}
								}
								if(iHorizontalaTrenutno2<0)
								{
									for(int k=0;k<(iSirinaFonta2);k++)
									{
										if(k+(-1)*iHorizontalaTrenutno2<iSirinaFonta2)
											BA[k]=BA[k+(-1)*iHorizontalaTrenutno2];
										else
											BA[k]=false;
									}

								}
								if(iHorizontalaTrenutno2>0)
								{
									for(int k=(iSirinaFonta2-1);k>=0;k--)
									{
										if (k-iHorizontalaTrenutno2>=0)
											BA[k]=BA[k-iHorizontalaTrenutno2];
										else
											BA[k]=false;
									}
								}
								for(int k=0;k<iBajtovaPoKomandi;k++)
								{
									bTrenutnaKomanda[j*iBajtovaPoKomandi+k]=0;
								}
								for(int k=0;k<iSirinaFonta2;k++)
								{
									if(BA[k])
									{
										bTrenutnaKomanda[j*iBajtovaPoKomandi+k/8]+=(byte)(Math.Pow(2,7-k%8));
									} 
								}

							}
							else
								break; //ako je došao do kraja
						}
						if(bFontOK)
						{
							if(bProporcionalan)
								bTrenutnaKomanda.CopyTo(bFont,(i-32)*(iVisinaFonta2*iBajtovaPoKomandi+1)+2);
							else
								bTrenutnaKomanda.CopyTo(bFont,(i-32)*iVisinaFonta2*iBajtovaPoKomandi+2);
						} 
						else
							break; //ako je došao do kraja
					}
				}

				//red u fontu
				if(iVertikalaTrenutno2 !=0)
				{
					for(int i=32;i<256;i++)
					{
						if(bProporcionalan)
						{
							if((i-32)*(iVisinaFonta2*iBajtovaPoKomandi+1)+2+iVisinaFonta2*iBajtovaPoKomandi<bFont.Length)
								bFontOK=true;
							else bFontOK=false;
						}
						else 
						{
							if((i-32)*iVisinaFonta2*iBajtovaPoKomandi+2+iVisinaFonta2*iBajtovaPoKomandi<=bFont.Length)
								bFontOK=true;
							else bFontOK=false;
						}
				
						if(bFontOK)
						{
							if(bProporcionalan)
								bTrenutnaKomanda=IskopirajIzNiza(bFont,(i-32)*(iVisinaFonta2*iBajtovaPoKomandi+1)+2,bTrenutnaKomanda.Length);
							else
								bTrenutnaKomanda=IskopirajIzNiza(bFont,(i-32)*iVisinaFonta2*iBajtovaPoKomandi+2,bTrenutnaKomanda.Length);

							if(iVertikalaTrenutno2<0)
							{
								for(int j=0;j<iVisinaFonta2;j++)
								{
									for(int k=0;k<iBajtovaPoKomandi;k++)
									{
										if(j+(-1)*iVertikalaTrenutno2<iVisinaFonta2)
											bTrenutnaKomanda[j*iBajtovaPoKomandi+k]=bTrenutnaKomanda[(j+(-1)*iVertikalaTrenutno2)*iBajtovaPoKomandi+k];
										else
											bTrenutnaKomanda[j*iBajtovaPoKomandi+k]=0;
									}
								}
							}

							if(iVertikalaTrenutno2>0)
							{
								for(int j=(iVisinaFonta2-1);j>=0;j--)
								{
									for(int k=0;k<iBajtovaPoKomandi;k++)
									{
										if(j-iVertikalaTrenutno2>=0)
											bTrenutnaKomanda[j*iBajtovaPoKomandi+k]=bTrenutnaKomanda[(j-iVertikalaTrenutno2)*iBajtovaPoKomandi+k];
										else
											bTrenutnaKomanda[j*iBajtovaPoKomandi+k]=0;
									}
								}
							}
						
							if(bProporcionalan)
								bTrenutnaKomanda.CopyTo(bFont,(i-32)*(iVisinaFonta2*iBajtovaPoKomandi+1)+2);
							else
								bTrenutnaKomanda.CopyTo(bFont,(i-32)*iVisinaFonta2*iBajtovaPoKomandi+2);
						}
						else
							break; //ako je došao do kraja
					}
				}

				bFontBajtovi[iRbrFonta2]=bFont;


			}

			void btnZapamti_Click(object sender, System.EventArgs e)
	        {
	        	ZapamtiFont();
	        }
			void btnZapamti2_Click(object sender, System.EventArgs e)
			{
				ZapamtiFont2();
			}

	        /// <summary>
	        /// Writes font iRbrFonta to sAppFolder plus its name, replacing any file there. It then
	        /// brings the library up to date and refreshes the main form.
	        /// </summary>
	        private void ZapamtiFont()
			{
				string sFontPath = sAppFolder + sFontovi[iRbrFonta];
				
				if (File.Exists(sFontPath))
				{
				    File.Delete(sFontPath);
				}
				
				FileStream fs = new FileStream(sFontPath, FileMode.Create, FileAccess.Write);
				// Writes the in-memory bytes as they are, without the prefix and suffix that
				// ZapamtiFontove adds to library files.
				fs.Write(bFontBajtovi[iRbrFonta], 0, bFontBajtovi[iRbrFonta].Length);
				fs.Close();
				// A font drawn from a Windows font has no library file yet: it joins the library
				// as an imported font does.
				if (iRbrFonta >= fontFajlovi.Length) DodajFontuBiblioteku(iRbrFonta, sFontPath);
				// Must run after DodajFontuBiblioteku, because ZapamtiFontove only covers indices
				// below fontFajlovi.Length. A font that just joined the library is rewritten too.
				ZapamtiFontove();
				
				// The same reload sequence follows every save, rename and delete here. The main
				// loop is off while the library, the lists and the fonts are reloaded and the text
				// objects are reindexed. The sequencer list is rebuilt only in sequencer mode.
				mainform.UgasiMainLoop(); //ugasi main loop
				
				//sad se veoma sacekusavno ponavlja dugacak niz funkcija iz Load-a
				mainform.UcitajBiblioteku();
				mainform.flpLibrary.Controls.Clear();
				mainform.UbaciSlikeuListu();
				mainform.UbaciAnimacijeuListu();
				mainform.UbaciUgradjenePrelazeuListu();
				mainform.UbaciPrelazeuListu();
				mainform.UbaciTekstPaneleuListu();
				mainform.UcitajFontove();
				mainform.UbaciFontoveuListu();
				mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();
				mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();
				if (mainform.bSekvencerMod) mainform.UbaciSekvencerPodprogrameUListu();
				mainform.UbaciDinamickePaneleUListu();
				mainform.PrikaziFontove();
				
				mainform.UkljuciMainLoop(); //ukljuci main loop
	         }	    

			/// <summary>
			/// Does the same as ZapamtiFont for font iRbrFonta2.
			/// </summary>
			private void ZapamtiFont2()
			{
				string sFontPath = sAppFolder + sFontovi[iRbrFonta2];
				
				if (File.Exists(sFontPath))
				{
				    File.Delete(sFontPath);
				}
				
				FileStream fs = new FileStream(sFontPath, FileMode.Create, FileAccess.Write);
				fs.Write(bFontBajtovi[iRbrFonta2], 0, bFontBajtovi[iRbrFonta2].Length);
				fs.Close();
				if (iRbrFonta2 >= fontFajlovi.Length) DodajFontuBiblioteku(iRbrFonta2, sFontPath);
				ZapamtiFontove();
				
				mainform.UgasiMainLoop(); //ugasi main loop
				
				//sad se veoma sacekusavno ponavlja dugacak niz funkcija iz Load-a
				mainform.UcitajBiblioteku();
				mainform.flpLibrary.Controls.Clear();
				mainform.UbaciSlikeuListu();
				mainform.UbaciAnimacijeuListu();
				mainform.UbaciUgradjenePrelazeuListu();
				mainform.UbaciPrelazeuListu();
				mainform.UbaciTekstPaneleuListu();
				mainform.UcitajFontove();
				mainform.UbaciFontoveuListu();
				mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();
				mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();
				if (mainform.bSekvencerMod) mainform.UbaciSekvencerPodprogrameUListu();
				mainform.UbaciDinamickePaneleUListu();
				mainform.PrikaziFontove();
				
				mainform.UkljuciMainLoop(); //ukljuci main loop
			}
			    
			/// <summary>
			/// Rewrites every library font file from memory. For index i it drops the last two
			/// bytes of bFontBajtovi[i], wraps the rest with DMVFile.addPrefixAndSuffix and a
			/// descriptor carrying the library file's name, and overwrites that file. This relies
			/// on bFontBajtovi[i] and fontFajlovi[i] being the same font. For example, a 100-byte
			/// entry is wrapped as 98 bytes, so each entry needs at least two bytes.
			/// </summary>
			private void ZapamtiFontove()
			{
				for (int i = 0; i <fontFajlovi.Length; i++)
			    {
					byte[] bBajtovi = bFontBajtovi[i];
			
					byte[] bBajtoviOriginal = new byte[bBajtovi.Length - 2];
					System.Array.Copy(bBajtovi, bBajtoviOriginal, bBajtovi.Length - 2);

					LORSATRO.LORSATROController.ELNENORFileDesc DMVFileDescriptor = new LORSATRO.LORSATROController.ELNENORFileDesc();
					DMVFileDescriptor.name = fontFajlovi[i].FileName;
					DMVFileDescriptor.type = 4;

					byte[] bBajtoviSaDescriptorom = DMVFile.addPrefixAndSuffix(bBajtoviOriginal, DMVFileDescriptor);

					File.WriteAllBytes(fontFajlovi[i].Path, bBajtoviSaDescriptorom);				
				}			
			}
	            


	        /// <summary>
	        /// Saves the first font under a new name as a new library font. The dialog starts with
	        /// the current name without its extension and receives the list of existing names.
	        /// </summary>
	        void saveAsToolStripMenuItem_Click(object sender, System.EventArgs e)
	        {
				SaveAsNewRenameDialog dlg = new SaveAsNewRenameDialog();
				dlg.forma = this;
				dlg.Text = sSaveElementAsNew;
				dlg.tbImeElementa.Text = Path.GetFileNameWithoutExtension(cmbFont.SelectedItem.ToString());
				dlg.sPostojeciElementi = this.sFontovi;
				
	            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
	            {
					// The library file takes the typed name: "Name" becomes "Name.t004".
					string sFontPath = sAppFolder+dlg.tbImeElementa.Text+".dnt";
				
					// The path built above is sAppFolder, the typed text and ".dnt", so "Big"
					// gives sAppFolder + "Big.dnt". Any file already at that path is replaced.
					if (File.Exists(sFontPath))
					{
					    File.Delete(sFontPath);
					}
				
					FileStream fs = new FileStream(sFontPath, FileMode.Create, FileAccess.Write);
					fs.Write(bFontBajtovi[iRbrFonta], 0, bFontBajtovi[iRbrFonta].Length);
					fs.Close();
				
					// The copy, with the encoding of the font it was saved from, joins the
					// library's font folder and becomes the last entry of every list here.
					DodajFontuBiblioteku(sFontovi.Count, sFontPath);
					// The compare menu needs a second font, so it is enabled once two or more
					// fonts exist.
					if(cmbFont.Items.Count>1)CompareFontsToolStripMenuItem.Enabled=true;
			
					mainform.UgasiMainLoop(); //ugasi main loop
				
					mainform.UcitajBiblioteku();
					mainform.flpLibrary.Controls.Clear();
					mainform.UbaciSlikeuListu();
					mainform.UbaciAnimacijeuListu();
					mainform.UbaciUgradjenePrelazeuListu();
					mainform.UbaciPrelazeuListu();
					mainform.UbaciTekstPaneleuListu();
					mainform.UcitajFontove();
					mainform.UbaciFontoveuListu();
					mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();
					mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();
					if (mainform.bSekvencerMod) mainform.UbaciSekvencerPodprogrameUListu();
					mainform.UbaciDinamickePaneleUListu();
					mainform.PrikaziFontove();
				
					mainform.UkljuciMainLoop(); //ukljuci main loop
	            }	    
	        }


	        /// <summary>
	        /// Does the same as the first save-as for the font selected in cmbFont2, copying the
	        /// bytes of iRbrFonta2.
	        /// </summary>
	        void saveAsToolStripMenuItem2_Click(object sender, System.EventArgs e)
	        {
					SaveAsNewRenameDialog dlg = new SaveAsNewRenameDialog();
					dlg.forma = this;
					dlg.Text = sSaveElementAsNew;
					dlg.tbImeElementa.Text = Path.GetFileNameWithoutExtension(cmbFont2.SelectedItem.ToString());
					dlg.sPostojeciElementi = this.sFontovi;
				
	            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
	            {
					string sFontPath = sAppFolder+dlg.tbImeElementa.Text+".dnt";
				
					if (File.Exists(sFontPath))
					{
					    File.Delete(sFontPath);
					}
				
					FileStream fs = new FileStream(sFontPath, FileMode.Create, FileAccess.Write);
					fs.Write(bFontBajtovi[iRbrFonta2], 0, bFontBajtovi[iRbrFonta2].Length);
					fs.Close();
				
					DodajFontuBiblioteku(sFontovi.Count, sFontPath);
			
					mainform.UgasiMainLoop(); //ugasi main loop
				
					mainform.UcitajBiblioteku();
					mainform.flpLibrary.Controls.Clear();
					mainform.UbaciSlikeuListu();
					mainform.UbaciAnimacijeuListu();
					mainform.UbaciUgradjenePrelazeuListu();
					mainform.UbaciPrelazeuListu();
					mainform.UbaciTekstPaneleuListu();
					mainform.UcitajFontove();
					mainform.UbaciFontoveuListu();
					mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();
					mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();
					if (mainform.bSekvencerMod) mainform.UbaciSekvencerPodprogrameUListu();
					mainform.UbaciDinamickePaneleUListu();
					mainform.PrikaziFontove();
				
					mainform.UkljuciMainLoop(); //ukljuci main loop
	            }	    
	        }

			/// <summary>
			/// Exports the first font's in-memory bytes, without the library prefix and suffix, to
			/// a path the user picks. The dialog opens in the last folder used, or in the user's
			/// Personal folder when none has been used yet. OverwritePrompt asks before an existing
			/// file is replaced.
			/// </summary>
			void exportDntFontToolStripMenuItem_Click(object sender, EventArgs e)
			{
				
				SaveFileDialog SaveDlg=new SaveFileDialog();
				
				SaveDlg.AddExtension=true;
				SaveDlg.CheckFileExists=false;
				SaveDlg.CheckPathExists=true;
				SaveDlg.DefaultExt="dnt";
				SaveDlg.FileName=cmbFont.SelectedItem.ToString();
				SaveDlg.Filter="DNT Font file (*.dnt)|*.dnt";
				SaveDlg.FilterIndex=1;
				if (Zadnjifolder.Length>0)
				{
					SaveDlg.InitialDirectory=Zadnjifolder;
				}
				else
				{
					SaveDlg.InitialDirectory=Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				}
				SaveDlg.OverwritePrompt=true;
				SaveDlg.ValidateNames=true;
				
				SaveDlg.Title="Save DNT Font As...";
				
				DialogResult Dlg_Result = SaveDlg.ShowDialog(this);
				
				if(Dlg_Result == DialogResult.OK)
				{			
					// The previous cursor is kept and restored once the write finishes.
					Cursor CRS=Cursor;
	        		Cursor=System.Windows.Forms.Cursors.WaitCursor;
					
					// Remembers the chosen folder, so the next export dialog opens there.
					Zadnjifolder=Path.GetDirectoryName(SaveDlg.FileName);
					string FName=Path.GetExtension(SaveDlg.FileName);
					
					FileStream fs = new FileStream(SaveDlg.FileName, FileMode.Create, FileAccess.Write);
					fs.Write(bFontBajtovi[iRbrFonta], 0, bFontBajtovi[iRbrFonta].Length);
					fs.Close();
					
					Cursor=CRS;
				}

			}

			/// <summary>
			/// Does the same export for the font at iRbrFonta2.
			/// </summary>
			void exportDntFontToolStripMenuItem2_Click(object sender, EventArgs e)
			{
				
				SaveFileDialog SaveDlg=new SaveFileDialog();
				
				SaveDlg.AddExtension=true;
				SaveDlg.CheckFileExists=false;
				SaveDlg.CheckPathExists=true;
				SaveDlg.DefaultExt="dnt";
				SaveDlg.FileName=cmbFont2.SelectedItem.ToString();
				SaveDlg.Filter="DNT Font file (*.dnt)|*.dnt";
				SaveDlg.FilterIndex=1;
				if (Zadnjifolder.Length>0)
				{
					SaveDlg.InitialDirectory=Zadnjifolder;
				}
				else
				{
					SaveDlg.InitialDirectory=Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				}
				SaveDlg.OverwritePrompt=true;
				SaveDlg.ValidateNames=true;
				
				SaveDlg.Title="Save DNT Font As...";
				
				DialogResult Dlg_Result = SaveDlg.ShowDialog(this);
				
				if(Dlg_Result == DialogResult.OK)
				{			
					Cursor CRS=Cursor;
	        		Cursor=System.Windows.Forms.Cursors.WaitCursor;
					
					Zadnjifolder=Path.GetDirectoryName(SaveDlg.FileName);
					string FName=Path.GetExtension(SaveDlg.FileName);
					
					FileStream fs = new FileStream(SaveDlg.FileName, FileMode.Create, FileAccess.Write);
					fs.Write(bFontBajtovi[iRbrFonta2], 0, bFontBajtovi[iRbrFonta2].Length);
					fs.Close();
					
					Cursor=CRS;
				}

			}



			/// <summary>
			/// Moves the file only when the old path exists, and otherwise does nothing.
			/// FileInfo.MoveTo throws if the new path is already taken.
			/// </summary>
			private void FileRename(string FilepathOld, string FilepathNew)
			{
				FileInfo fInfo = new System.IO.FileInfo(FilepathOld);

				if (fInfo.Exists)
				{
					fInfo.MoveTo(FilepathNew);
				}
			}

			/// <summary>
			/// Adds a .dnt font file to the library's font folder as the Files tab adds one, last
			/// in order.txt, and makes font iRbr of this form that library font: a new entry at
			/// the end of every list, or the entry of a font drawn from a Windows font.
			/// </summary>
			private void DodajFontuBiblioteku(int iRbr, string sDntFajl)
			{
				// After the file is added, fontFajlovi is read again and its last entry is taken
				// as the new file. This relies on an added font being listed last.
				mainform.addFiles(new[] { sDntFajl }, mainform.getFolderOfType(DMVFile.FILETYPE_FONT));
				fontFajlovi = mainform.getFiles(mainform.sPutanjaFontovi, DMVFile.FILETYPE_FONT);
				DMVFile novi = fontFajlovi[fontFajlovi.Length - 1];
				// When iRbr equals the count, the font is new. Placeholders are appended to all
				// three lists and a name to both combos, so index iRbr exists in every list. With
				// 5 fonts and iRbr = 5, the lists grow to 6. A smaller iRbr replaces that entry in
				// place.
				if (iRbr == sFontovi.Count)
				{
					sFontovi.Add(null); iFontEncodings.Add(0); bFontBajtovi.Add(null);
					cmbFont.Items.Add(novi.Name);
					cmbFont2.Items.Add(novi.Name);
				}
				sFontovi[iRbr] = novi.Name;
				iFontEncodings[iRbr] = novi.FontEncoding;
				// The bytes are reloaded from the library file with its prefix and suffix
				// stripped, so memory holds exactly what the library stores.
				bFontBajtovi[iRbr] = DMVFile.removePrefixAndSuffix(File.ReadAllBytes(novi.Path));
			}

			/// <summary>
			/// Gives the library file of font iRbr, the file Save writes, the name sNovoIme, or
			/// deletes it when sNovoIme is null, and changes or takes out its line in order.txt.
			/// </summary>
			private void IzmeniFontuBiblioteci(int iRbr, string sNovoIme)
			{
				// font.Index is used as the line number in order.txt, so the lines and the Index
				// values must agree.
				DMVFile font = fontFajlovi[iRbr];
				string sOrder = Path.Combine(mainform.sPutanjaFontovi, "order.txt");
				List<string> linije = new List<string>(File.ReadAllLines(sOrder));
				if (sNovoIme == null)
				{
					// Removing a line moves every later line up one place. fontFajlovi is read
					// again at the end so the Index values match the file again.
					linije.RemoveAt(font.Index);
					File.Delete(font.Path);
				}
				else
				{
					linije[font.Index] = sNovoIme;
					// The renamed file stays in the sPutanjaFontovi folder.
					FileRename(font.Path, Path.Combine(mainform.sPutanjaFontovi, sNovoIme));
				}
				File.WriteAllLines(sOrder, linije.ToArray());
				fontFajlovi = mainform.getFiles(mainform.sPutanjaFontovi, DMVFile.FILETYPE_FONT);
			}
	        /// <summary>
	        /// Renames the first font in the library and in every list here, and keeps its index.
	        /// </summary>
	        void renameCurrentFontToolStripMenuItem_Click(object sender, System.EventArgs e)
	        {
				SaveAsNewRenameDialog dlg = new SaveAsNewRenameDialog();
				dlg.forma = this;
				dlg.Text = sRenameElement;
				dlg.tbImeElementa.Text = Path.GetFileNameWithoutExtension(cmbFont.SelectedItem.ToString());
				dlg.sPostojeciElementi = this.sFontovi;

			    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
	            {
					// The library file and its line in order.txt take the new name, so the font
					// keeps its place. sNovoImeFonta is read here rather than from the dialog text
					// box.
					string sNovoIme = sNovoImeFonta + Path.GetExtension(sFontovi[iRbrFonta]);
					IzmeniFontuBiblioteci(iRbrFonta, sNovoIme);

					sFontovi[iRbrFonta] = sNovoIme;
					
					// Both combos show the name without its extension and have to change together,
					// because they share indices.
					cmbFont.Items[iRbrFonta] = sNovoImeFonta;
					cmbFont2.Items[iRbrFonta] = sNovoImeFonta;
					
			
					mainform.UgasiMainLoop(); //ugasi main loop
				
					mainform.UcitajBiblioteku();
					mainform.flpLibrary.Controls.Clear();
					mainform.UbaciSlikeuListu();
					mainform.UbaciAnimacijeuListu();
					mainform.UbaciUgradjenePrelazeuListu();
					mainform.UbaciPrelazeuListu();
					mainform.UbaciTekstPaneleuListu();
					mainform.UcitajFontove();
					mainform.UbaciFontoveuListu();
					mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();
					mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();
					if (mainform.bSekvencerMod) mainform.UbaciSekvencerPodprogrameUListu();
					mainform.UbaciDinamickePaneleUListu();					
					mainform.PrikaziFontove();
				
					mainform.UkljuciMainLoop(); //ukljuci main loop
	            }	    
	        }


	        /// <summary>
	        /// Renames the font at iRbrFonta2 the same way.
	        /// </summary>
	        void renameCurrentFontToolStripMenuItem2_Click(object sender, System.EventArgs e)
	        {
					SaveAsNewRenameDialog dlg = new SaveAsNewRenameDialog();
					dlg.forma = this;
					dlg.Text = sRenameElement;
					dlg.tbImeElementa.Text = Path.GetFileNameWithoutExtension(cmbFont2.SelectedItem.ToString());
					dlg.sPostojeciElementi = this.sFontovi;
				
	            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
	            {
					string sNovoIme = sNovoImeFonta + Path.GetExtension(sFontovi[iRbrFonta2]);
					IzmeniFontuBiblioteci(iRbrFonta2, sNovoIme);

					sFontovi[iRbrFonta2] = sNovoIme;
					
					cmbFont.Items[iRbrFonta2] = sNovoImeFonta;
					cmbFont2.Items[iRbrFonta2] = sNovoImeFonta;
			
					mainform.UgasiMainLoop(); //ugasi main loop
				
					mainform.UcitajBiblioteku();
					mainform.flpLibrary.Controls.Clear();
					mainform.UbaciSlikeuListu();
					mainform.UbaciAnimacijeuListu();
					mainform.UbaciUgradjenePrelazeuListu();
					mainform.UbaciPrelazeuListu();
					mainform.UbaciTekstPaneleuListu();
					mainform.UcitajFontove();
					mainform.UbaciFontoveuListu();
					mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();
					mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();
					if (mainform.bSekvencerMod) mainform.UbaciSekvencerPodprogrameUListu();
					mainform.UbaciDinamickePaneleUListu();					
					mainform.PrikaziFontove();
				
					mainform.UkljuciMainLoop(); //ukljuci main loop
	            }	    
	        }

	        void deleteCurrentFontToolStripMenuItem_Click(object sender, System.EventArgs e)
	        {
				// Deleting the library file, its line in order.txt, the combo entries and the list
				// entries only happens if the file exists. Otherwise nothing changes.
				string sFontPath = fontFajlovi[iRbrFonta].Path;
				
				if (File.Exists(sFontPath))
				{
				    IzmeniFontuBiblioteci(iRbrFonta, null);
					
					// Each list is cut at the same index so that all five stay in step.
					cmbFont.Items.RemoveAt(iRbrFonta);
					cmbFont2.Items.RemoveAt(iRbrFonta);
					// With one font left there is nothing to compare. Compare mode is switched off
					// and disabled and cmbFont2 is deselected, so the branch below takes its else
					// path.
					if(cmbFont.Items.Count==1) 
					{
						if(CompareFontsToolStripMenuItem.Checked)CompareFontsToolStripMenuItem.Checked=false;
						CompareFontsToolStripMenuItem.Enabled=false;
						cmbFont2.SelectedIndex=-1;
					}
					sFontovi.RemoveAt(iRbrFonta);

					iFontEncodings.RemoveAt(iRbrFonta);
					bFontBajtovi.RemoveAt(iRbrFonta);

			
					if(CompareFontsToolStripMenuItem.Checked)
					{
						// While comparing, the first combo goes to font 0, or to font 1 when
						// cmbFont2 already shows 0, so the two never show the same font.
						iRbrFonta=0; iRbrFonta2 = cmbFont2.SelectedIndex;
						if(iRbrFonta==iRbrFonta2)iRbrFonta++;
						cmbFont.SelectedIndex=iRbrFonta;
					}
					else
					{
						// Without comparison, the previous font is selected: deleting index 3
						// selects 2, and deleting index 0 selects the new index 0.
						if(iRbrFonta>0) iRbrFonta--;
						cmbFont.SelectedIndex=iRbrFonta;
					}
			
					mainform.UgasiMainLoop(); //ugasi main loop
				
					mainform.UcitajBiblioteku();
					mainform.flpLibrary.Controls.Clear();
					mainform.UbaciSlikeuListu();
					mainform.UbaciAnimacijeuListu();
					mainform.UbaciUgradjenePrelazeuListu();
					mainform.UbaciPrelazeuListu();
					mainform.UbaciTekstPaneleuListu();
					mainform.UcitajFontove();
					mainform.UbaciFontoveuListu();
					mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();
					mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();
					if (mainform.bSekvencerMod) mainform.UbaciSekvencerPodprogrameUListu();
					mainform.UbaciDinamickePaneleUListu();					
					mainform.PrikaziFontove();
				
					mainform.UkljuciMainLoop(); //ukljuci main loop

					}
	            
	        }


	        /// <summary>
	        /// Removes the font at iRbrFonta2 the same way. Only while comparison stays on is the
	        /// second selection reset, to 0 or to 1 when cmbFont already shows 0. Otherwise
	        /// iRbrFonta2 is left as it was.
	        /// </summary>
	        void deleteCurrentFontToolStripMenuItem2_Click(object sender, System.EventArgs e)
	        {
					string sFontPath = fontFajlovi[iRbrFonta2].Path;
				
				if (File.Exists(sFontPath))
				{
				    IzmeniFontuBiblioteci(iRbrFonta2, null);
					
					cmbFont.Items.RemoveAt(iRbrFonta2);
					cmbFont2.Items.RemoveAt(iRbrFonta2);
					if(cmbFont.Items.Count==1) 
					{
						if(CompareFontsToolStripMenuItem.Checked)CompareFontsToolStripMenuItem.Checked=false;
						CompareFontsToolStripMenuItem.Enabled=false;
						cmbFont2.SelectedIndex=-1;
					}
					sFontovi.RemoveAt(iRbrFonta2);

					iFontEncodings.RemoveAt(iRbrFonta2);
					bFontBajtovi.RemoveAt(iRbrFonta2);

			
					if(CompareFontsToolStripMenuItem.Checked)
					{
						iRbrFonta2=0; iRbrFonta = cmbFont.SelectedIndex;
						if(iRbrFonta==iRbrFonta2)iRbrFonta2++;
						cmbFont2.SelectedIndex=iRbrFonta2;
					}
			
					mainform.UgasiMainLoop(); //ugasi main loop
				
					mainform.UcitajBiblioteku();
					mainform.flpLibrary.Controls.Clear();
					mainform.UbaciSlikeuListu();
					mainform.UbaciAnimacijeuListu();
					mainform.UbaciUgradjenePrelazeuListu();
					mainform.UbaciPrelazeuListu();
					mainform.UbaciTekstPaneleuListu();
					mainform.UcitajFontove();
					mainform.UbaciFontoveuListu();
					mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();
					mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();
					if (mainform.bSekvencerMod) mainform.UbaciSekvencerPodprogrameUListu();
					mainform.UbaciDinamickePaneleUListu();					
					mainform.PrikaziFontove();
				
					mainform.UkljuciMainLoop(); //ukljuci main loop

					}
	            
	        }


	        void cbProporcionalan_Click(object sender, System.EventArgs e)
	        {
	            IzmeniProporcionalnost();
	        }
	}
}
