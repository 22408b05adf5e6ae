/*
 * Draws the preview of a grid of display pixels. Each display pixel keeps parallel per-layer lists
 * of on/off flags (Layers) and colors (Boje), and the highest layer whose flag is set picks the
 * color that is painted as an iSirK-by-iSirK cell on an iRazmak grid. The four-argument
 * OsveziSliku repaints a rectangle of display pixels through a temporary bitmap. The parameterless
 * OsveziSliku repaints the whole grid through the shared bmpSlika, rgbValues, rect, ptr and bytes
 * fields. Both can add separator gaps between segments and can limit drawing to a cross shape.
 * Text goes from iscrtajTekst to CrtajTekst, which prepares a layer and a DisplayObject, encodes
 * the text, passes each byte to CitajSlovoizFonta and then repaints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Reflection;
using System.Text;
using System.Media;

namespace DisplayStudio2017
{
	public partial class PropText : System.Windows.Forms.Form
	{
        /// <summary>
        /// Repaints only columns xPocetak..xKraj and rows yPocetak..yKraj, with both ends included;
        /// if either end comes before its start, nothing is drawn. displaypixel is indexed [row,
        /// column], so it is read as [j, i] throughout.
        /// </summary>
        void OsveziSliku(int xPocetak, int yPocetak, int xKraj, int yKraj)
		{
			if((xKraj >= xPocetak) & (yKraj >= yPocetak))
			{
				// Without segmentation the temporary bitmap is columns × iRazmak by rows × iRazmak
				// pixels; for example xPocetak 2, xKraj 5 and iRazmak 4 give a width of 16.
				if(!bSegmentacijaDispleja)
				{
					// Proracunom broja kolona svakog displej piksela u osnovnom trenutku dimenzije bitmape

					Bitmap bmpJedinstvenaBitmapa = new Bitmap(((xKraj - xPocetak + 1) * iRazmak), ((yKraj - yPocetak + 1) * iRazmak));
					Rectangle rectJedinstveniKvadar = new Rectangle(0, 0, bmpJedinstvenaBitmapa.Width, bmpJedinstvenaBitmapa.Height);
					
					// Format24bppRgb stores each pixel as blue, green, red bytes in that order,
					// and scanlines are Stride bytes apart.
					System.Drawing.Imaging.BitmapData bmpdatajedinstvenakvadar = bmpJedinstvenaBitmapa.LockBits(rectJedinstveniKvadar,
					                                                                       System.Drawing.Imaging.ImageLockMode.ReadWrite,
					                                                                       System.Drawing.Imaging.PixelFormat.Format24bppRgb);
					
					IntPtr ptrJedinstveniKvadar = bmpdatajedinstvenakvadar.Scan0;
					// The whole locked area is built in this managed buffer and then written back
					// with a single Marshal.Copy.
					int bytesJedinstveniKvadar = bmpdatajedinstvenakvadar.Stride * bmpJedinstvenaBitmapa.Height;
					byte[] rgbValuesJedinstveniKvadar = new byte[bytesJedinstveniKvadar];
					
					// Stride is rounded up to a multiple of 4 bytes, so this is the padding at the
					// end of each scanline; a 5-pixel width needs 15 bytes, gets a Stride of 16,
					// and leaves a padding of 1.
					int iRazlikaStrideFrejmUvecanog = bmpdatajedinstvenakvadar.Stride - bmpJedinstvenaBitmapa.Width * 3;
					
					int i = 0;
					int j = 0;					
					int k = 0;
					int l = 0;
					
					// Every byte starts at 128 so the gaps between cells, and the pixels outside
					// the cross, show as mid-gray.
					for (i = 0; i < rgbValuesJedinstveniKvadar.Length; i++)
					{
						rgbValuesJedinstveniKvadar[i] = 128;
					}
					int iPocetnaPozDispleja = 0;
					// A display row covers iRazmak scanlines, so this value is Stride × iRazmak;
					// with 10 columns, iRazmak 4 and no padding it is 120 × 4 = 480 bytes.
					int iPomerajRedaPoKarakteru = ((xKraj - xPocetak + 1) * iRazmak * 3 + iRazlikaStrideFrejmUvecanog) * iRazmak;
					int iZauzecePoPikselu = 3 * iRazmak;
					// This equals Stride − iSirK × 3, the jump from the end of one cell scanline
					// to the cell's first byte on the next scanline. When iSirK is less than
					// iRazmak, the leftover columns and rows stay gray as grid gaps.
					int iRazlikaStrideFrejmUvecanogSaZauzecem = ((xKraj - xPocetak + 1) * iRazmak - iSirK) * 3 + iRazlikaStrideFrejmUvecanog;
					byte plavaBoja = 0;
					byte zelenaBoja = 0;
					byte crvenaBoja = 0;
					byte[] pomBojaNiz = null;
					if(!bOblikKrsta)
					{
						for (i = xPocetak; i < (xKraj + 1); i++)
						{
							for (j = yPocetak; j < (yKraj + 1); j++)
							{
								int iWidthToDraw;
								
								// If no layer flag is set, the last layer's color is used.
								// Otherwise the downward scan picks the highest set layer; for
								// example Layers [true, false, true, false] gives 2, and all false
								// gives 3. Every pixel needs at least one layer entry.
								iWidthToDraw = displaypixel[j, i].Layers.Count - 1;	
								
								k = displaypixel[j, i].Layers.Count - 1;
								
								for (; k >= 0; k--)
								{
									if (displaypixel[j, i].Layers[k])
									{
										iWidthToDraw = k;
										break;
									}
								}
								
								// For example, with the 480-byte row step and a 12-byte pixel
								// step, the pixel one row and two columns past the start begins at
								// 480 + 24 = 504.
								iPocetnaPozDispleja = ((j - yPocetak) * iPomerajRedaPoKarakteru + (i - xPocetak) * iZauzecePoPikselu);
								// Element 0 goes to offset +2, which Format24bppRgb treats as red,
								// and element 2 goes to offset +0, which is blue. The color arrays
								// are therefore read as R, G, B, the same order CrtajTekst uses
								// when it fills BojaObjekta from BojaPiksela.
								pomBojaNiz = displaypixel[j, i].Boje[iWidthToDraw];
								plavaBoja = pomBojaNiz[0];
								zelenaBoja = pomBojaNiz[1];
								crvenaBoja = pomBojaNiz[2];
								// Writes the iSirK × iSirK square of the cell one scanline at a
								// time.
								for (k = 0; k < iSirK; k++)
								{
									for (l = 0; l < iSirK; l++)
									{
										rgbValuesJedinstveniKvadar[iPocetnaPozDispleja + 2] = plavaBoja;
										rgbValuesJedinstveniKvadar[iPocetnaPozDispleja + 1] = zelenaBoja;
										rgbValuesJedinstveniKvadar[iPocetnaPozDispleja] = crvenaBoja;
										iPocetnaPozDispleja += 3;
									}
									iPocetnaPozDispleja += iRazlikaStrideFrejmUvecanogSaZauzecem;
								}
							}
						}
					}
					else
					{
						for (i = xPocetak; i < (xKraj + 1); i++)
						{
							for (j = yPocetak; j < (yKraj + 1); j++)
							{
								int iWidthToDraw;
								
								// The cross test measures both axes in thirds of iVisinaDispleja.
								// With 9 rows, columns 3..5 are drawn on every row, and columns
								// 0..2 and 6..8 are drawn only on rows 3..5. Cells that fail the
								// test are skipped and stay gray.
								bool bkontrola = (i < (iVisinaDispleja / 3) & (j >= (iVisinaDispleja / 3) & j < 2 * iVisinaDispleja / 3)) | (i >= (iVisinaDispleja / 3) & i < 2 * iVisinaDispleja / 3) | (i >= 2 * iVisinaDispleja / 3 & i < iVisinaDispleja & (j >= (iVisinaDispleja / 3) & j < 2 * iVisinaDispleja / 3));
								
								if(bkontrola)
								{
									iWidthToDraw = displaypixel[j, i].Layers.Count - 1;	
									
									k = displaypixel[j, i].Layers.Count - 1;
									
									for (; k >= 0; k--)
									{
										if (displaypixel[j, i].Layers[k])
										{
											iWidthToDraw = k;
											break;
										}
									}
									
									iPocetnaPozDispleja = ((j - yPocetak) * iPomerajRedaPoKarakteru + (i - xPocetak) * iZauzecePoPikselu);
									pomBojaNiz = displaypixel[j, i].Boje[iWidthToDraw];
									plavaBoja = pomBojaNiz[0];
									zelenaBoja = pomBojaNiz[1];
									crvenaBoja = pomBojaNiz[2];
									for (k = 0; k < iSirK; k++)
									{
										for (l = 0; l < iSirK; l++)
										{
											rgbValuesJedinstveniKvadar[iPocetnaPozDispleja + 2] = plavaBoja;
											rgbValuesJedinstveniKvadar[iPocetnaPozDispleja + 1] = zelenaBoja;
											rgbValuesJedinstveniKvadar[iPocetnaPozDispleja] = crvenaBoja;
											iPocetnaPozDispleja += 3;
										}
										iPocetnaPozDispleja += iRazlikaStrideFrejmUvecanogSaZauzecem;
									}
								}
							}
						}
					}
					
					// The bitmap must be unlocked before GetHbitmap, or the changes would not be
					// in the handle it returns.
					System.Runtime.InteropServices.Marshal.Copy(rgbValuesJedinstveniKvadar, 0, ptrJedinstveniKvadar, bytesJedinstveniKvadar);
					bmpJedinstvenaBitmapa.UnlockBits(bmpdatajedinstvenakvadar);
					
					// The blit path takes the Graphics HDC, selects a GDI copy of the bitmap into
					// a compatible memory DC, and copies it onto the screen DC.
					IntPtr hdcsrc = Grafika.GetHdc();
					IntPtr hdcMem = DisplayStudio2017.PropText.CreateCompatibleDC(hdcsrc);
					IntPtr bmSave = DisplayStudio2017.PropText.SelectObject(hdcMem, bmpJedinstvenaBitmapa.GetHbitmap());
					
					// The destination is the preview origin plus the rectangle's starting cell
					// times iRazmak, so the patch covers exactly the cells it replaces.
					PropText.BitBlt(hdcsrc, (iPocetnaX + (xPocetak * iRazmak)), (iPocetnaY + (yPocetak * iRazmak)), bmpJedinstvenaBitmapa.Width, bmpJedinstvenaBitmapa.Height, hdcMem, 0, 0, PropText.TernaryRasterOperations.SRCCOPY);
					
					// Selecting the saved object back returns the handle from GetHbitmap, so
					// deleting bmpOld frees that GDI bitmap. This must happen before DeleteDC.
					IntPtr bmpOld = DisplayStudio2017.PropText.SelectObject(hdcMem, bmSave);

                    DeleteObject(bmpOld);
					
                    DeleteDC(hdcMem);
					
                    // ReleaseHdc must follow GetHdc before Grafika can be drawn with again.
                    Grafika.ReleaseHdc(hdcsrc);
				}
				else
				{
					// In segmented mode, a display pixel's segment column is x / iSirinaSegmenta
					// and its segment row is y / iVisinaSegmenta.
					int iPocetnaKolonaSegmenta = 0;
					int iPocetnaVrstaSegmenta = 0;
					int iZavrsnaKolonaSegmenta = 0;
					int iZavrsnaVrstaSegmenta = 0;
					// A segment size of zero means there are no separators along that axis, and it
					// also avoids dividing by zero.
					if(iSirinaSegmenta > 0)
					{
						iPocetnaKolonaSegmenta = xPocetak / iSirinaSegmenta;
						iZavrsnaKolonaSegmenta = xKraj / iSirinaSegmenta;
					}
					if(iVisinaSegmenta > 0)
					{
						iPocetnaVrstaSegmenta = yPocetak / iVisinaSegmenta;
						iZavrsnaVrstaSegmenta = yKraj / iVisinaSegmenta;
					}
					
					// These counts are the segment boundaries inside the range. For example,
					// iSirinaSegmenta 8 with columns 5..17 gives 17/8 − 5/8 = 2. The bitmap grows
					// by iSirinaRazdvajaca pixels per boundary, and that same width is used for
					// both vertical and horizontal separators.
					int iRaznZavPocSegKol = iZavrsnaKolonaSegmenta - iPocetnaKolonaSegmenta;
					int iRaznZavPocSegVr = iZavrsnaVrstaSegmenta - iPocetnaVrstaSegmenta;
					
					// Proracunom broja kolona svakog displej piksela u uvecanom trenutku 
					
					Bitmap bmpJedinstvenaBitmapa = new Bitmap(((xKraj - xPocetak + 1) * iRazmak + iSirinaRazdvajaca * iRaznZavPocSegKol), ((yKraj - yPocetak + 1) * iRazmak + iSirinaRazdvajaca * iRaznZavPocSegVr));
					Rectangle rectJedinstveniKvadar = new Rectangle(0, 0, bmpJedinstvenaBitmapa.Width, bmpJedinstvenaBitmapa.Height);
					
					System.Drawing.Imaging.BitmapData bmpdatajedinstvenakvadar = bmpJedinstvenaBitmapa.LockBits(rectJedinstveniKvadar,
					                                                                       System.Drawing.Imaging.ImageLockMode.ReadWrite,
					                                                                       System.Drawing.Imaging.PixelFormat.Format24bppRgb);
					
					IntPtr ptrJedinstveniKvadar = bmpdatajedinstvenakvadar.Scan0;
					int bytesJedinstveniKvadar = bmpdatajedinstvenakvadar.Stride * bmpJedinstvenaBitmapa.Height;
					byte[] rgbValuesJedinstveniKvadar = new byte[bytesJedinstveniKvadar];
					
					int iRazlikaStrideFrejmUvecanog = bmpdatajedinstvenakvadar.Stride - bmpJedinstvenaBitmapa.Width * 3;
					
					int i = 0;
					int j = 0;					
					int k = 0;
					int l = 0;
					for (i = 0; i < rgbValuesJedinstveniKvadar.Length; i++)
					{
						rgbValuesJedinstveniKvadar[i] = 128;
					}
					
					int iPocetnaPozDispleja = 0;
					int iPomerajRedaPoKarakteru = ((xKraj - xPocetak + 1) * iRazmak * 3 + iRazlikaStrideFrejmUvecanog) * iRazmak;
					int iZauzecePoPikselu = 3 * iRazmak;
					// This is again Stride − iSirK × 3, because the row length used here already
					// counts the crossed separators.
					int iUvecanoZauzeceRedaPoKarakteru = ((xKraj - xPocetak + 1) * iRazmak - iSirK  + iRaznZavPocSegKol * iSirinaRazdvajaca) * 3 + iRazlikaStrideFrejmUvecanog;
					byte plavaBoja = 0;
					byte zelenaBoja = 0;
					byte crvenaBoja = 0;
					byte[] pomBojaNiz = null;
					if(!bOblikKrsta)
					{
						for (i = xPocetak; i < (xKraj + 1); i++)
						{
							for (j = yPocetak; j < (yKraj + 1); j++)
							{
								int iWidthToDraw;
								
								iWidthToDraw = displaypixel[j, i].Layers.Count - 1;	
								
								k = displaypixel[j, i].Layers.Count - 1;
								
								for (; k >= 0; k--)
								{
									if (displaypixel[j, i].Layers[k])
									{
										iWidthToDraw = k;
										break;
									}
								}
					            
								// The first term steps whole display rows using the widened row
								// length. The second adds one separator band per horizontal
								// boundary crossed. The last two terms do the same across columns.
								// (i − xPocetak + xPocetak % w) / w equals i/w − xPocetak/w; for
								// example w 8, xPocetak 5 and i 9 give (4 + 5) / 8 = 1 separator.
								if(iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
								{
									iPocetnaPozDispleja = (j - yPocetak) * (((xKraj - xPocetak + 1) * iRazmak * 3 + iRaznZavPocSegKol * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmUvecanog) * iRazmak) + ((j - yPocetak + yPocetak % iVisinaSegmenta) / iVisinaSegmenta) * (((xKraj - xPocetak + 1) * iRazmak * 3 + iRaznZavPocSegKol * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmUvecanog) * iSirinaRazdvajaca) + (i - xPocetak) * iZauzecePoPikselu + ((i - xPocetak + xPocetak % iSirinaSegmenta) / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
								}
								// Only vertical separators: the row term has no separator band.
								if(iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
								{
									iPocetnaPozDispleja = (j - yPocetak) * (((xKraj - xPocetak + 1) * iRazmak * 3 + iRaznZavPocSegKol * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmUvecanog) * iRazmak) + (i - xPocetak) * iZauzecePoPikselu + ((i - xPocetak + xPocetak % iSirinaSegmenta) / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
								}
								// Only horizontal separators: no separator bytes are added within
								// a scanline. The three branches cover the cases where at least
								// one segment size is positive.
								if(iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
								{
									iPocetnaPozDispleja = (j - yPocetak) * (((xKraj - xPocetak + 1) * iRazmak * 3 + iRaznZavPocSegKol * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmUvecanog) * iRazmak) + ((j - yPocetak + yPocetak % iVisinaSegmenta) / iVisinaSegmenta) * (((xKraj - xPocetak + 1) * iRazmak * 3 + iRaznZavPocSegKol * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmUvecanog) * iSirinaRazdvajaca) + (i - xPocetak) * iZauzecePoPikselu;
								}

								pomBojaNiz = displaypixel[j, i].Boje[iWidthToDraw];
								plavaBoja = pomBojaNiz[0];
								zelenaBoja = pomBojaNiz[1];
								crvenaBoja = pomBojaNiz[2];
								for (k = 0; k < iSirK; k++)
								{
									for (l = 0; l < iSirK; l++)
									{
										rgbValuesJedinstveniKvadar[iPocetnaPozDispleja + 2] = plavaBoja;
										rgbValuesJedinstveniKvadar[iPocetnaPozDispleja + 1] = zelenaBoja;
										rgbValuesJedinstveniKvadar[iPocetnaPozDispleja] = crvenaBoja;
										iPocetnaPozDispleja += 3;
									}
									iPocetnaPozDispleja += iUvecanoZauzeceRedaPoKarakteru;
								}
							}
						}
					}
					else
					{
						for (i = xPocetak; i < (xKraj + 1); i++)
						{
							for (j = yPocetak; j < (yKraj + 1); j++)
							{
								int iWidthToDraw = 0;
								
								// Same cross test and the same offset branches as the non-cross
								// path just above.
								bool bkontrola = (i < (iVisinaDispleja / 3) & (j >= (iVisinaDispleja / 3) & j < 2 * iVisinaDispleja / 3)) | (i >= (iVisinaDispleja / 3) & i < 2 * iVisinaDispleja / 3) | (i >= 2 * iVisinaDispleja / 3 & i < iVisinaDispleja & (j >= (iVisinaDispleja / 3) & j < 2 * iVisinaDispleja / 3));
								
								if(bkontrola)
								{
									iWidthToDraw = displaypixel[j, i].Layers.Count - 1;
									
									k = displaypixel[j, i].Layers.Count - 1;
									
									for (; k >= 0; k--)
									{
										if (displaypixel[j, i].Layers[k])
										{
											iWidthToDraw = k;
											break;
										}
									}
									
									if(iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
									{
										iPocetnaPozDispleja = (j - yPocetak) * (((xKraj - xPocetak + 1) * iRazmak * 3 + iRaznZavPocSegKol * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmUvecanog) * iRazmak) + ((j - yPocetak + yPocetak % iVisinaSegmenta) / iVisinaSegmenta) * (((xKraj - xPocetak + 1) * iRazmak * 3 + iRaznZavPocSegKol * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmUvecanog) * iSirinaRazdvajaca) + (i - xPocetak) * iZauzecePoPikselu + ((i - xPocetak + xPocetak % iSirinaSegmenta) / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
									}
									if(iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
									{
										iPocetnaPozDispleja = (j - yPocetak) * (((xKraj - xPocetak + 1) * iRazmak * 3 + iRaznZavPocSegKol * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmUvecanog) * iRazmak) + (i - xPocetak) * iZauzecePoPikselu + ((i - xPocetak + xPocetak % iSirinaSegmenta) / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
									}
									if(iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
									{
										iPocetnaPozDispleja = (j - yPocetak) * (((xKraj - xPocetak + 1) * iRazmak * 3 + iRaznZavPocSegKol * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmUvecanog) * iRazmak) + ((j - yPocetak + yPocetak % iVisinaSegmenta) / iVisinaSegmenta) * (((xKraj - xPocetak + 1) * iRazmak * 3 + iRaznZavPocSegKol * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejmUvecanog) * iSirinaRazdvajaca) + (i - xPocetak) * iZauzecePoPikselu;
									}

									
									pomBojaNiz = displaypixel[j, i].Boje[iWidthToDraw];
									plavaBoja=pomBojaNiz[0];
									zelenaBoja = pomBojaNiz[1];
									crvenaBoja = pomBojaNiz[2];
									for (k = 0; k < iSirK; k++)
									{
										for (l = 0; l < iSirK; l++)
										{
											rgbValuesJedinstveniKvadar[iPocetnaPozDispleja + 2] = plavaBoja;
											rgbValuesJedinstveniKvadar[iPocetnaPozDispleja + 1] = zelenaBoja;
											rgbValuesJedinstveniKvadar[iPocetnaPozDispleja] = crvenaBoja;
											iPocetnaPozDispleja += 3;
										}
										iPocetnaPozDispleja += iUvecanoZauzeceRedaPoKarakteru;
									}
								}
							}
						}
					}
					
					System.Runtime.InteropServices.Marshal.Copy(rgbValuesJedinstveniKvadar, 0, ptrJedinstveniKvadar, bytesJedinstveniKvadar);
					bmpJedinstvenaBitmapa.UnlockBits(bmpdatajedinstvenakvadar);
					
					IntPtr hdcsrc = Grafika.GetHdc();
					IntPtr hdcMem = DisplayStudio2017.PropText.CreateCompatibleDC(hdcsrc);
					IntPtr bmSave = DisplayStudio2017.PropText.SelectObject(hdcMem, bmpJedinstvenaBitmapa.GetHbitmap());
					// The patch is shifted right by the separators to the left of the starting
					// segment, xPocetak / iSirinaSegmenta of them. For example xPocetak 17, w 8
					// and a separator of 2 add 4 pixels; rows are shifted the same way.
					if(iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
					{
						PropText.BitBlt(hdcsrc, (iPocetnaX + (xPocetak * iRazmak) + xPocetak / iSirinaSegmenta * iSirinaRazdvajaca), (iPocetnaY + (yPocetak * iRazmak) + yPocetak / iVisinaSegmenta * iSirinaRazdvajaca), bmpJedinstvenaBitmapa.Width, bmpJedinstvenaBitmapa.Height, hdcMem, 0, 0, PropText.TernaryRasterOperations.SRCCOPY);
					}
					if(iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
					{
						PropText.BitBlt(hdcsrc, (iPocetnaX + (xPocetak * iRazmak) + xPocetak / iSirinaSegmenta * iSirinaRazdvajaca), (iPocetnaY + (yPocetak * iRazmak)), bmpJedinstvenaBitmapa.Width, bmpJedinstvenaBitmapa.Height, hdcMem, 0, 0, PropText.TernaryRasterOperations.SRCCOPY);
					}
					if(iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
					{
						PropText.BitBlt(hdcsrc, (iPocetnaX + (xPocetak * iRazmak)), (iPocetnaY + (yPocetak * iRazmak) + yPocetak / iVisinaSegmenta * iSirinaRazdvajaca), bmpJedinstvenaBitmapa.Width, bmpJedinstvenaBitmapa.Height, hdcMem, 0, 0, PropText.TernaryRasterOperations.SRCCOPY);
					}
					
					IntPtr bmpOld = DisplayStudio2017.PropText.SelectObject(hdcMem, bmSave);
                    DeleteObject(bmpOld);
					
                    DeleteDC(hdcMem);
					
                    Grafika.ReleaseHdc(hdcsrc);
				}
			}
        }
		
		/// <summary>
		/// Redraws the whole preview on panelPreview's UI thread. When called from another thread
		/// it re-enters itself through Invoke, and Invoke waits for the repaint to finish.
		/// </summary>
		void OsveziSlikuINVOKE()
		{
			if (panelPreview.InvokeRequired)
				panelPreview.Invoke(new MethodInvoker(() => OsveziSlikuINVOKE()));
			else
				OsveziSliku();
		}
		
		/// <summary>
		/// Repaints the full grid into the shared bmpSlika using rgbValues, bytes, rect and
		/// iRazlikaStrideFrejm. Unlike the rectangle version, it does not refill rgbValues with
		/// gray, so any cell it skips keeps its earlier bytes.
		/// </summary>
		public void OsveziSliku()
		{
			// bmpData and ptr are stored in fields; the lock is released at the end of this
			// method.
			bmpData = bmpSlika.LockBits(rect,
			                            System.Drawing.Imaging.ImageLockMode.ReadWrite,
			                            System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			ptr = bmpData.Scan0;
			
			if(!bSegmentacijaDispleja)
			{
				int i = 0;				
				int j = 0;				
				int k = 0;
				int l = 0;
				int n = 0;
				int p = 0;
				
				// This is the full-width counterpart of the rectangle offsets; the starting column
				// and row are 0, so pixel (i, j) begins at j × row step + i × 3 × iRazmak.
				int iPomerajRedaPoKarakteru = ((iSirinaDispleja * iRazmak * 3 + iRazlikaStrideFrejm) * iRazmak);
				int iZauzecePoPikselu = 3 * iRazmak;
				int iRazlikaStrideFrejmSaUkZauzecem = ((iSirinaDispleja * iRazmak - iSirK) * 3 + iRazlikaStrideFrejm);
				byte plavaBoja = 0;
				byte zelenaBoja = 0;
				byte crvenaBoja = 0;
				byte[] pomBojaNiz = null;
				if(!bOblikKrsta)
				{
					for (i = 0; i < iSirinaDispleja; i++)
					{
						for (j = 0; j < iVisinaDispleja; j++)
						{
							int iWidthToDraw;
							
							iWidthToDraw = displaypixel[j, i].Layers.Count - 1;
							
							n = displaypixel[j, i].Layers.Count - 1;
							
							for (; n >= 0; n--)
							{
								if (displaypixel[j, i].Layers[n])
								{
									iWidthToDraw = n;
									break;
								}
							}
							
							p = j * iPomerajRedaPoKarakteru + (i) * iZauzecePoPikselu;
							pomBojaNiz = displaypixel[j, i].Boje[iWidthToDraw];
							plavaBoja = pomBojaNiz[0];
							zelenaBoja = pomBojaNiz[1];
							crvenaBoja = pomBojaNiz[2];
							for (k = 0; k < iSirK; k++)
							{
								for (l = 0; l < iSirK; l++)
								{
									rgbValues[p + 2] = plavaBoja;
									rgbValues[p + 1] = zelenaBoja;
									rgbValues[p] = crvenaBoja;
									p += 3;
								}
								p += iRazlikaStrideFrejmSaUkZauzecem;
							}
						}
					}
				}
				else
				{
					for (i = 0; i < iSirinaDispleja; i++)
					{
						for (j = 0; j < iVisinaDispleja; j++)
						{
							int iWidthToDraw;
							
							// Cross mode skips cells outside the cross, so those cells keep
							// whatever rgbValues already held.
							bool bkontrola = (i < (iVisinaDispleja / 3) & (j >= (iVisinaDispleja / 3) & j < 2 * iVisinaDispleja / 3)) | (i >= (iVisinaDispleja / 3) & i < 2 * iVisinaDispleja / 3) | (i >= 2 * iVisinaDispleja / 3 & i < iVisinaDispleja & (j >= (iVisinaDispleja / 3) & j < 2 * iVisinaDispleja / 3));
							
							if(bkontrola)
							{
								iWidthToDraw = displaypixel[j, i].Layers.Count - 1;
								
								n = displaypixel[j, i].Layers.Count - 1;
								
								for (; n >= 0; n--)
								{
									if (displaypixel[j, i].Layers[n])
									{
										iWidthToDraw = n;
										break;
									}
								}
								
								p = j * iPomerajRedaPoKarakteru + (i) * iZauzecePoPikselu;
								pomBojaNiz = displaypixel[j, i].Boje[iWidthToDraw];
								plavaBoja = pomBojaNiz[0];
								zelenaBoja = pomBojaNiz[1];
								crvenaBoja = pomBojaNiz[2];
								for (k = 0; k < iSirK; k++)
								{
									for (l = 0; l < iSirK; l++)
									{
										rgbValues[p + 2] = plavaBoja;
										rgbValues[p + 1] = zelenaBoja;
										rgbValues[p] = crvenaBoja;
										p += 3;
									}
									p += iRazlikaStrideFrejmSaUkZauzecem;
								}
							}
						}
					}
				}
				
			}
			else
			{
				int i = 0;				
				int j = 0;				
				int k = 0;
				int l = 0;
				int n = 0;
				int p = 0;
				
				int iPomerajRedaPoKarakteru = ((iSirinaDispleja * iRazmak * 3 + iRazlikaStrideFrejm) * iRazmak);
				int iZauzecePoPikselu = 3 * iRazmak;
				// Every row includes iBrojSegmenataPoSirini separators, so these terms must match
				// the real width and Stride of bmpSlika, or cells land on the wrong scanlines.
				int iRazlikaStrideFrejmSaUkZauzecem = ((iSirinaDispleja * iRazmak - iSirK + iBrojSegmenataPoSirini * iSirinaRazdvajaca) * 3 + iRazlikaStrideFrejm);
				byte plavaBoja = 0;
				byte zelenaBoja = 0;
				byte crvenaBoja = 0;
				byte[] pomBojaNiz = null;
				if(!bOblikKrsta)
				{
					for (i = 0; i < iSirinaDispleja; i++)
					{
						for (j = 0; j < iVisinaDispleja; j++)
						{
							int iWidthToDraw;
							
							iWidthToDraw = displaypixel[j, i].Layers.Count - 1;
							
							n = displaypixel[j, i].Layers.Count - 1;
							
							for (; n >= 0; n--)
							{
								if (displaypixel[j, i].Layers[n])
								{
									iWidthToDraw = n;
									break;
								}
							}
							
							if(iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
							{
								// Because the repaint starts at 0, the separators before a pixel
								// are simply j / iVisinaSegmenta bands and i / iSirinaSegmenta
								// gaps. For example i 9 with w 8 and a separator of 2 adds 1 × 2 ×
								// 3 = 6 bytes.
								p = j * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + j / iVisinaSegmenta * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca) + (i) * iZauzecePoPikselu + i / iSirinaSegmenta * iSirinaRazdvajaca * 3;
							}
							if(iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
							{
								p = j * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + (i) * iZauzecePoPikselu + i / iSirinaSegmenta * iSirinaRazdvajaca * 3;
							}
							if(iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
							{
								p = j * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + j / iVisinaSegmenta * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca) + (i) * iZauzecePoPikselu;
							}
							
							
							pomBojaNiz = displaypixel[j, i].Boje[iWidthToDraw];
							plavaBoja=pomBojaNiz[0];
							zelenaBoja = pomBojaNiz[1];
							crvenaBoja = pomBojaNiz[2];
							for (k = 0; k < iSirK; k++)
							{
								for (l = 0; l < iSirK; l++)
								{
									rgbValues[p + 2] = plavaBoja;
									rgbValues[p + 1] = zelenaBoja;
									rgbValues[p] = crvenaBoja;
									p += 3;
								}
								p += iRazlikaStrideFrejmSaUkZauzecem;
							}
						}
					}
				}
				else
				{
					for (i = 0; i < iSirinaDispleja; i++)
					{
						for (j = 0; j < iVisinaDispleja; j++)
						{
							int iWidthToDraw;
							
							bool bkontrola = (i < (iVisinaDispleja / 3) & (j >= (iVisinaDispleja / 3) & j < 2 * iVisinaDispleja / 3)) | (i >= (iVisinaDispleja / 3) & i < 2 * iVisinaDispleja / 3) | (i >= 2 * iVisinaDispleja / 3 & i < iVisinaDispleja & (j >= (iVisinaDispleja / 3) & j < 2 * iVisinaDispleja / 3));
							
							if(bkontrola)
							{
								iWidthToDraw = displaypixel[j, i].Layers.Count - 1;
								
								n = displaypixel[j, i].Layers.Count - 1;
								
								for (; n >= 0; n--)
								{
									if (displaypixel[j, i].Layers[n])
									{
										iWidthToDraw = n;
										break;
									}
								}
								
								if(iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
								{
									p = j * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + j / iVisinaSegmenta * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca) + (i) * iZauzecePoPikselu + i / iSirinaSegmenta * iSirinaRazdvajaca * 3;
								}
								if(iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
								{
									p = j * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + (i) * iZauzecePoPikselu + i / iSirinaSegmenta * iSirinaRazdvajaca * 3;
								}
								if(iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
								{
									p = j * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + j / iVisinaSegmenta * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca) + (i) * iZauzecePoPikselu;
								}


								pomBojaNiz = displaypixel[j, i].Boje[iWidthToDraw];
								plavaBoja = pomBojaNiz[0];
								zelenaBoja = pomBojaNiz[1];
								crvenaBoja = pomBojaNiz[2];
								for (k = 0; k < iSirK; k++)
								{
									for (l = 0; l < iSirK; l++)
									{
										rgbValues[p + 2] = plavaBoja;
										rgbValues[p + 1] = zelenaBoja;
										rgbValues[p] = crvenaBoja;
										p += 3;
									}
									p += iRazlikaStrideFrejmSaUkZauzecem;
								}
							}
						}
					}
				}
				
				
			}
			// Writes the whole buffer back, unlocks, and then blits the full image at the preview
			// origin using the same GDI select, blit, restore and delete sequence as the rectangle
			// repaint.
			System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
			bmpSlika.UnlockBits(bmpData);
			
			IntPtr hdcsrc = Grafika.GetHdc();
			IntPtr hdcMem = DisplayStudio2017.PropText.CreateCompatibleDC(hdcsrc);
			IntPtr bmSave = DisplayStudio2017.PropText.SelectObject(hdcMem, bmpSlika.GetHbitmap());
			
			PropText.BitBlt(hdcsrc, iPocetnaX, iPocetnaY, bmpSlika.Width, bmpSlika.Height, hdcMem, 0, 0, PropText.TernaryRasterOperations.SRCCOPY);
			
			IntPtr bmpOld = DisplayStudio2017.PropText.SelectObject(hdcMem, bmSave);
            DeleteObject(bmpOld);
			
            DeleteDC(hdcMem);
			
            Grafika.ReleaseHdc(hdcsrc);
		}
		
		/// <summary>
		/// Zooms out by one step, with iRazmak never below 1. PripremiCrtanjeNakonResize runs
		/// before the repaint so the redraw uses the new scale. The panel is also invalidated,
		/// because a smaller image does not cover what was drawn before.
		/// </summary>
		void btnZoomMinus_Click(object sender, System.EventArgs e)
		{
			if (iRazmak>1)
			{
				iRazmak--;
				PripremiCrtanjeNakonResize();
				panelPreview.Invalidate();
				OsveziSlikuINVOKE();
				ObeleziObjekat();
			}
		}

		/// <summary>
		/// Zooms in by one step with no upper limit on iRazmak. The larger image covers the old
		/// one, so no Invalidate is called here.
		/// </summary>
		void btnZoomPlus_Click(object sender, System.EventArgs e)
		{
			iRazmak++;
			PripremiCrtanjeNakonResize();
			OsveziSlikuINVOKE();
			ObeleziObjekat();
		}
		
		void btnCrtajTekst_Click(object sender, System.EventArgs e)
		{
			iscrtajTekst();
		}
		
		/// <summary>
		/// Creates a new text object on a new top layer. Sloj is set to displayobjects.Count before
		/// CrtajTekst, because that is the index the new object gets when CrtajTekst adds it. The
		/// combo entry is then added and selected so the selection and the layer index stay
		/// aligned.
		/// </summary>
		public void iscrtajTekst()
		{
			bPromenaSloja = true;
			bNewLayer = true;
			tipteksta = TipTeksta.Tekst;
			Sloj = displayobjects.Count;
			CrtajTekst();
			cmbObjects.Items.Add("Object " + Sloj + " - " + sObjectText);
			cmbObjects.SelectedIndex = cmbObjects.Items.Count - 1;
			bPomeranje = false;
			bPromenaSloja = false;
			// bPromenaSloja is true only while the object is being created, and it is cleared
			// before centering.
			CentrirajObjekat();
			tbTextObjekta.Focus();
		}
		
		/// <summary>
		/// Renders displayobjects[Sloj] into layer Sloj of every display pixel. If bNewLayer is
		/// set, it adds that layer and a new object with defaults; otherwise it clears and redraws
		/// the existing layer in place.
		/// </summary>
		void CrtajTekst()
		{
			
			alatka = IzborAlata.Pomeri;
			// Brisanje starih vrednosti svakog dpl piksela
			if(bNewLayer == true)
			{
				int i=0;
				int j=0;
				for (i = 0; i < iSirinaDispleja; i++)
				{
					for (j = 0; j < iVisinaDispleja; j++)
					{
						// Every pixel's new color entry refers to the same CrnaBojaBajtNiz array
						// instance, so later changes must replace entries rather than edit the
						// array in place.
						displaypixel[j, i].Boje.Add(CrnaBojaBajtNiz);
						displaypixel[j, i].Layers.Add(false);
					}
				}
			}
			else
			{
				int i=0;
				int j=0;
				for (i = 0; i < iSirinaDispleja; i++)
				{
					for (j = 0; j < iVisinaDispleja; j++)
					{
						// Clearing an existing layer assumes every pixel's Boje and Layers already
						// have an entry at index Sloj.
						displaypixel[j, i].Boje[Sloj] = CrnaBojaBajtNiz;
						displaypixel[j, i].Layers[Sloj] = false;
					}
				}
			}
			
			if(bNewLayer == true)
			{
				// The new object must be added before displayobjects[Sloj] is read; Sloj equals
				// the list count before the Add.
				displayobject = new DisplayObject();
				displayobjects.Add(displayobject);
				
				displayobjects[Sloj].Pixelcoordinates = new List<KoordinataPiksela>();
				displayobjects[Sloj].Pixelcoordinates.Clear();
				
				if(tipteksta == TipTeksta.Tekst)
				{
					displayobjects[Sloj].Tip = "Text";
					displayobjects[Sloj].Text = "Text";
				}
				if(tipteksta == TipTeksta.Vreme)
				{
					displayobjects[Sloj].Tip = "Time";
					// Time, Date and Temperature objects start with the first entry of their
					// format combo box as their text, so each combo must have at least one item.
					displayobjects[Sloj].Text =  cmbFormatVreme.Items[0].ToString();
				}
				if(tipteksta == TipTeksta.Datum)
				{
					displayobjects[Sloj].Tip = "Date";
					displayobjects[Sloj].Text = cmbFormatDatum.Items[0].ToString();
				}
				if(tipteksta == TipTeksta.Temperatura)
				{
					displayobjects[Sloj].Tip = "Temperature";
					displayobjects[Sloj].Text = cmbFormatTemperatura.Items[0].ToString();
				}
				
				displayobjects[Sloj].Blinking = false;
				displayobjects[Sloj].RollingText = false;
				
				displayobjects[Sloj].RollingSpeed = 0;
				displayobjects[Sloj].RollingType = 0;
				displayobjects[Sloj].Zoom = 0;
				displayobjects[Sloj].FontIndex = 0;
				// This Encoding value is replaced below by the selected font's code page.
				displayobjects[Sloj].Encoding = codePage;
				displayobjects[Sloj].Intenzitet = 255;
				// BojaObjekta is filled in R, G, B order, the order the repaint reads color arrays
				// in.
				displayobjects[Sloj].BojaObjekta[0] = mainform.BojaPiksela.R;
				displayobjects[Sloj].BojaObjekta[1] = mainform.BojaPiksela.G;
				displayobjects[Sloj].BojaObjekta[2] = mainform.BojaPiksela.B;
				
			}
			else
			{
				displayobjects[Sloj].Pixelcoordinates.Clear();
			}
			
			//    Startne koordinate se podešavaju samo ako je kreiran novi Sloj
			if(bNewLayer == true)
			{
				displayobjects[Sloj].Xstart=0;
				displayobjects[Sloj].Ystart=0;
				displayobjects[Sloj].Xend = 0;
				displayobjects[Sloj].Yend = 0;
			}
			else
			{
				// For an existing object the end coordinates are reset to the start. After the
				// per-byte loop, SirinaTeksta and VisinaTeksta then reflect only what that loop
				// set, and they are 1 if nothing moved them.
				displayobjects[Sloj].Xend = displayobjects[Sloj].Xstart;
				displayobjects[Sloj].Yend = displayobjects[Sloj].Ystart;
			}
			
			// biranje fonta na strani software-a
			if(iFontEncodings[displayobjects[Sloj].FontIndex] == 1259)
			{
				// Four font code page values select specific ISO 8859 encodings by name, as the
				// inline comments label them. Any other value is passed straight to
				// Encoding.GetEncoding as a code page number.
				defaultEnkoding = System.Text.Encoding.GetEncoding("iso-8859-3"); // Turski jezik
			}
			else if(iFontEncodings[displayobjects[Sloj].FontIndex] == 1260)
			{
				defaultEnkoding = System.Text.Encoding.GetEncoding("iso-8859-2"); // latinica
			}
			else if(iFontEncodings[displayobjects[Sloj].FontIndex] == 1261)
			{
				defaultEnkoding = System.Text.Encoding.GetEncoding("iso-8859-1"); // Latinica
			}
			else if (iFontEncodings[displayobjects[Sloj].FontIndex] == 1262)
			{
				defaultEnkoding = System.Text.Encoding.GetEncoding("iso-8859-5"); // Cirilica
			}
			else
			{
				defaultEnkoding = System.Text.Encoding.GetEncoding((iFontEncodings[displayobjects[Sloj].FontIndex]));
			}
			
			displayobjects[Sloj].Encoding = iFontEncodings[displayobjects[Sloj].FontIndex];
			byte[] array1;
			array1 = new byte[0];
			// For fonts using code page 1256, the text goes through Arabization.Arabize, is
			// encoded as UTF-16 little-endian, and only the low byte of each character is kept.
			// For example "AB" gives 41 00 42 00, which becomes 41 42.
			if (iFontEncodings[displayobjects[Sloj].FontIndex] == 1256)
			{
				string ets = Arabization.Arabize(displayobjects[Sloj].Text);
				array1 = Encoding.Unicode.GetBytes(ets);
				byte[] pnr = new byte[array1.Length / 2];
				for (int zs = 0; zs < pnr.Length; zs++)
				{
					pnr[zs] = array1[zs*2];
				}
				array1 = new byte[pnr.Length];
				for (int yj = 0; yj < array1.Length; yj++)
				{
					array1[yj] = pnr[yj];
				}
			}
			else
			{
				array1 = defaultEnkoding.GetBytes(displayobjects[Sloj].Text);
			}
			// The character counters are reset so the first byte is placed at the object's start.
			// CitajSlovoizFonta is then called once per encoded byte, with the object's font table
			// from bFontovi, its start point and its Zoom.
			iRedniBrKar=0;
			iTrenutnaPozKar=0;
			foreach (byte bZnak in array1)
			{
				CitajSlovoizFonta(bZnak, bFontovi[displayobjects[Sloj].FontIndex], displayobjects[Sloj].Xstart, displayobjects[Sloj].Ystart, displayobjects[Sloj].Zoom);
			}
			
			// Size is inclusive of both ends; for example Xstart 3 and Xend 14 give a width of 12.
			displayobjects[Sloj].SirinaTeksta = displayobjects[Sloj].Xend - displayobjects[Sloj].Xstart + 1;
			displayobjects[Sloj].VisinaTeksta = displayobjects[Sloj].Yend - displayobjects[Sloj].Ystart + 1;
			// After the layer is filled, the whole preview is repainted on the UI thread and the
			// object is marked again.
			OsveziSlikuINVOKE();
			ObeleziObjekat();
			
		}
	}
}
