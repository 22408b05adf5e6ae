using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace DisplayStudio2011
{
	/// <summary>
	/// Converts frames stored back to back in bRawData into 24-bit BMP images or BMP byte arrays.
	/// Three storage formats are handled: one bit per pixel, one grey byte per pixel, and three
	/// bytes per pixel. Methods write into shared fields such as g, bmpZoom and the streams, so
	/// calls on one instance must not overlap.
	/// </summary>
	public class IzdvajanjeFrejmova
	{
		public byte[] bLastFrame;
		public byte[] bRawData;

		public int iBrojFrejmova;
		public int iVisinaDispleja    = 1;
		public int iSirinaDispleja = 1;

		/// <summary>
		/// The lit-pixel colour defaults to black, so a one-bit frame stays all black until bRed,
		/// bGreen and bBlue are set.
		/// </summary>
		public byte bRed = 0;
		public byte bGreen = 0;
		public byte bBlue = 0;
        /// <summary>
        /// This background colour is used only when bOblikKrsta is set, and only for pixels outside
        /// the cross.
        /// </summary>
        public byte bRedPozadina = 255;
        public byte bGreenPozadina = 255;
        public byte bBluePozadina = 255;

		/// <summary>
		/// When set, every method paints a cross and fills everything else with the background
		/// colour. The cross is a vertical bar over columns H/3 to 2H/3 plus a horizontal band over
		/// rows H/3 to 2H/3 that reaches column H, where H is the height. Both are measured against
		/// the height only.
		/// </summary>
		public bool bOblikKrsta;

        /// <summary>
        /// Kept as a field because a Bitmap built from a stream needs that stream to stay open for
        /// as long as the Bitmap is used.
        /// </summary>
        private Stream streamNovi; //Memory stream iz frejm fajla
        private Bitmap bmpslika;   //Originalna slika bez manipulacije
        private Bitmap bmpZoom;    //Umanjena slika sa "ispravljenim" proporcijama
        private Graphics g;        //Za obradu uvecanih slika 
        /// <summary>
        /// Same lifetime rule as streamNovi: the stream must outlive the Bitmap built from it.
        /// </summary>
        private Stream streamNoviZoom; //Za konverziju nakon prevodjenja

        Rectangle srcRect = new System.Drawing.Rectangle();
        Rectangle dstRect = new System.Drawing.Rectangle();


		public IzdvajanjeFrejmova()
		{
		}

		/// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>2 ili 1 bit/piksel slika koja sadrzi jedan frejm</returns>
		public Bitmap IzdvojFrejm(int iBrojFrejma)
		{
            //Velicina frejma mora biti deljiva sa 8; baytovi i slike su izdeljene sa 8
            int iBitmapSirina = (int)(Math.Ceiling((double)iSirinaDispleja / 32) * 32);//Iopet u pikselima a ne bajtovima
            	
            //Dovoljno je napraviti tek bilo kakvu bitmapu standardne velicine, tako da mozemo
            //iz nje izvuci Bitmap header, koji treba umetnuti u slike koje prikazujemo.
            Bitmap bmpSlika = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);

            //Izdvajamo deo niza, od pozicije bBrojFrejma * iVisinaDispleja * velicinaBitmape/8
			//do pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina/8
            int iPocetak = iBrojFrejma * (iVisinaDispleja * iBitmapSirina/8); //u bajtovima
			// Throws if bRawData is shorter than the end of the requested frame. Frame offsets are
			// int products, so very large frame counts or sizes overflow.
			byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina/8);

            //Konvertujemo headerbitmape u memorystream.
            //Obzirom da to nije cela bitmapa, vec samo header, u memorystreamu se nalaze samo svi podaci od headera
            MemoryStream memoryStreamSlika = new MemoryStream();
			// The saved file starts with a 54-byte header: 14 bytes of file header plus 40 bytes
			// of info header. The 24-bit format has no palette, so pixels start at offset 54.
			bmpSlika.Save(memoryStreamSlika, ImageFormat.Bmp);
			byte[] bAllArray = memoryStreamSlika.ToArray();
			


			//Stavljamo page u bitmapu - bitmapa ica odozdo nagore,a bajtovi u bajtniz odozgo nagore.
			//Dakle, mozemo dodati bajtove fejmona u bitmapu

            int iStartY = 0;
            int iEndY = iVisinaDispleja;

            int iStartX = 0;
            int iEndX = iSirinaDispleja;

            // BMP rows are stored bottom-up. Source row i therefore goes to file row H-1-i, and
            // iIndeksGore is the offset of the last stored row.
            int iIndeksGore = (iEndY - 1) * (((iSirinaDispleja * 3 + 3) / 4) * 4);
            // The destination row step here is width*3 bytes padded to a multiple of 4.
            int iPomeraj = ((iSirinaDispleja * 3 + 3) / 4) * 4;
            
			//Raw podaci u nizu nisu rounded nego su samo u punoj pikesl sirini. iBytePath nam znaci koliko bajtova ima po redu
			//iBytePath = 134 za iSirinaDispleja = 1072 odnosno iBitmapSirina = 1072
			int iBytePath = iBitmapSirina/8;
			int iIndeks = 0;
			byte dzaba = 0;
			int iBytovDaNemaVisak = 0;
			
			///////////////////////////Sredjivanje bajtova u fejmu///
			if (!bOblikKrsta)
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						// Pixel address = 54 header bytes + offset of row H-1-i + 3 bytes per
						// column. For example, with W=10 and H=4, pixel (i=0, y=2) lands at 54 +
						// 96 + 6 = 156.
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						// Pixels are packed most significant bit first. For example, column y=10
						// tests mask 128>>2 = 0x20 in byte 1 of the row.
						dzaba = Convert.ToByte(128 >> y%8);
						iBytovDaNemaVisak = Convert.ToInt32((bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX)/8] & dzaba));
						if (iBytovDaNemaVisak > 0)
						{
							// BMP stores each pixel as blue, green, red. Offset +2 is red and
							// offset 0 is blue.
							bAllArray[iIndeks + 2] = bRed;
							bAllArray[iIndeks + 1] = bGreen;
							bAllArray[iIndeks] = bBlue;
						}
						else
						{
							bAllArray[iIndeks + 2] = 0;
							bAllArray[iIndeks + 1] = 0;
							bAllArray[iIndeks] = 0;
						}
					}
				}
			}
			else
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;

						// Non-short-circuit & binds tighter than |, so this is three alternatives
						// ORed together: left arm, full-height middle bar, and right arm. For
						// example, with H=90 the arms cover rows 30..59, the bar covers columns
						// 30..59, and columns 90 and beyond always get the background.
						if(y < iVisinaDispleja/3 & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) |
							y >= iVisinaDispleja/3 & y < 2 * iVisinaDispleja/3 |
							y >= 2 * iVisinaDispleja/3 & y < iVisinaDispleja & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) ) 
						{
							dzaba = Convert.ToByte(128 >> y%8);
							iBytovDaNemaVisak = Convert.ToInt32((bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX)/8] & dzaba));
							if (iBytovDaNemaVisak > 0)
							{
								bAllArray[iIndeks + 2] = bRed;
								bAllArray[iIndeks + 1] = bGreen;
								bAllArray[iIndeks] = bBlue;
							}
							else
							{
								bAllArray[iIndeks + 2] = 0;
								bAllArray[iIndeks + 1] = 0;
								bAllArray[iIndeks] = 0;
							}
						}
						else
						{
							bAllArray[iIndeks + 2] = bRedPozadina;
							bAllArray[iIndeks + 1] = bGreenPozadina;
							bAllArray[iIndeks] = bBluePozadina;
						}

					}
				}
			}

			/////////////////////////////Cuvamo fejm u bitmapi//////////
			Stream streamStream = new MemoryStream(bAllArray);

			// The Bitmap reads from streamStream, which is not closed here. Disposing that stream
			// early would break later use of the image.
			Bitmap newFrejm = new Bitmap(streamStream);

			return newFrejm;
		}

		/// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>24 bit/piksel slika koja sadrzi jedan frejm</returns>
		public Bitmap IzdvojFrejmGrayscale(int iBrojFrejma)
		{
			// Greyscale rows are padded to a multiple of 4 pixels, which is 4 bytes. For example,
			// width 10 gives 12 bytes per row.
			int iBitmapSirina = (int)(Math.Ceiling((double)iSirinaDispleja / 4) * 4);//Iopet u pikselima a ne bajtovima
            	
			//Dovoljno je napraviti tek bilo kakvu bitmapu standardne velicine, tako da mozemo
			//iz nje izvuci Bitmap header, koji treba umetnuti u slike koje prikazujemo.
			Bitmap bmpSlika = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
            
			//Izdvajamo deo niza, od pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina
			int iPocetak = iBrojFrejma * iVisinaDispleja * iBitmapSirina; //u bajtovima
			byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina);
            
			//Konvertujemo headerbitmape u memorystream.
			//Obzirom da to nije cela bitmapa, vec samo header, u memorystreamu se nalaze samo svi podaci od headera
			MemoryStream memoryStreamSlika = new MemoryStream();
			bmpSlika.Save(memoryStreamSlika, ImageFormat.Bmp);
			byte[] bAllArray = memoryStreamSlika.ToArray();
			
			//Stavljamo page u bitmapu - bitmapa ica odozdo nagore,a bajtovi u bajtniz odozgo nagore.
			//Dakle, mozemo dodati bajtove fejmona u bitmapu
            
			int iStartY = 0;
			int iEndY = iVisinaDispleja;

			int iStartX = 0;
			int iEndX = iSirinaDispleja;

			int iIndeksGore = (iEndY - 1) * (((iSirinaDispleja * 3 + 3) / 4) * 4);
			int iPomeraj = ((iSirinaDispleja * 3 + 3) / 4) * 4;

			//iBytePath nam znaci koliko bajtova ima po redu
			int iBytePath = iBitmapSirina;
			int iIndeks = 0;
			byte dzaba = 0;
			double dBytovDaNemaVisak = 0;
			
			///////////////////////////Sredjivanje bajtova u fejmu///
			if (!bOblikKrsta)
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						dzaba = bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX) ];
						// Dividing by 256 keeps the result below 256, so the byte cast cannot
						// overflow. For example, grey 128 with bRed 200 gives 100, and grey 255
						// with 255 gives 254.
						dBytovDaNemaVisak = Convert.ToDouble(dzaba/256d);
						bAllArray[iIndeks + 2] = (byte)(dBytovDaNemaVisak * bRed);
						bAllArray[iIndeks + 1] = (byte)(dBytovDaNemaVisak * bGreen);
						bAllArray[iIndeks] = (byte)(dBytovDaNemaVisak * bBlue);
					}
				}
			}
			else
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						if(y < iVisinaDispleja/3 & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) |
							y >= iVisinaDispleja/3 & y < 2 * iVisinaDispleja/3 |
							y >= 2 * iVisinaDispleja/3 & y < iVisinaDispleja & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) ) 
						{
							dzaba = bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX) ];
							dBytovDaNemaVisak = Convert.ToDouble(dzaba/256d);
							bAllArray[iIndeks + 2] = (byte)(dBytovDaNemaVisak * bRed);
							bAllArray[iIndeks + 1] = (byte)(dBytovDaNemaVisak * bGreen);
							bAllArray[iIndeks] = (byte)(dBytovDaNemaVisak * bBlue);
						}
						else
						{
							bAllArray[iIndeks + 2] = bRedPozadina;
							bAllArray[iIndeks + 1] = bGreenPozadina;
							bAllArray[iIndeks] = bBluePozadina;
						}
					}
				}
			}

			/////////////////////////////Cuvamo fejm u bitmapi//////////
			Stream streamStream = new MemoryStream(bAllArray);

			Bitmap newFrejm = new Bitmap(streamStream);

			return newFrejm;
		}

		/// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm i vraca 24 bitnu slicicu
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>24 bit/piksel slika koja sadrzi jedan frejm</returns>
		public Bitmap IzdvojFrejmRGB(int iBrojFrejma)
		{
			// The row width is padded to a multiple of 4 pixels and then multiplied by 3 bytes.
			// For example, width 10 gives 36 bytes per row.
			int iBitmapSirina = (int)(Math.Ceiling((double)iSirinaDispleja / 4) * 4);//Iopet u pikselima a ne bajtovima
			Bitmap bmpSlika = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
            
			//Izdvajamo deo niza, od pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina * 3
			int iPocetak = iBrojFrejma * iVisinaDispleja * iBitmapSirina * 3; //u bajtovima
			byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina * 3);
            
			//Konvertujemo headerbitmape u memorystream.
			//Obzirom da to nije cela bitmapa, vec samo header, u memorystreamu se nalaze samo svi podaci od headera
			MemoryStream memoryStreamSlika = new MemoryStream();
			bmpSlika.Save(memoryStreamSlika, ImageFormat.Bmp);
			byte[] bAllArray = memoryStreamSlika.ToArray();
			

			//Stavljamo page u bitmapu - bitmapa ica odozdo nagore,a bajtovi u bajtniz odozgo nagore.
			//Dakle, mozemo dodati bajtove fejmona u bitmapu

			int iStartY = 0;
			int iEndY = iVisinaDispleja;

			int iStartX = 0;
			int iEndX = iSirinaDispleja;

			int iIndeksGore = (iEndY - 1) * (((iSirinaDispleja * 3 + 3) / 4) * 4);
			int iPomeraj = ((iSirinaDispleja * 3 + 3) / 4) * 4;

			//iBytePath nam znaci koliko bajtova ima po redu
			int iBytePath = iBitmapSirina * 3;
			int iIndeks = 0;
			int iIndeksIzvora = 0;

			if (!bOblikKrsta)
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						// The source is read top-down with padded rows. The destination is written
						// bottom-up with width*3 rows.
						iIndeksIzvora = (i-iStartY) * iBytePath + (y-iStartX)*3;
						bAllArray[iIndeks + 2] = bSlikaJedanFrejm[iIndeksIzvora+2];
						bAllArray[iIndeks + 1] = bSlikaJedanFrejm[iIndeksIzvora+1];
						bAllArray[iIndeks ]    = bSlikaJedanFrejm[iIndeksIzvora];
					}
				}
			}
			else
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;

						if(y < iVisinaDispleja/3 & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) |
							y >= iVisinaDispleja/3 & y < 2 * iVisinaDispleja/3 |
							y >= 2 * iVisinaDispleja/3 & y < iVisinaDispleja & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) ) 
						{
							iIndeksIzvora = (i-iStartY) * iBytePath + (y-iStartX)*3;
							bAllArray[iIndeks + 2] = bSlikaJedanFrejm[iIndeksIzvora+2];
							bAllArray[iIndeks + 1] = bSlikaJedanFrejm[iIndeksIzvora+1];
							bAllArray[iIndeks ]    = bSlikaJedanFrejm[iIndeksIzvora];
						}
						else
						{
							bAllArray[iIndeks + 2] = bRedPozadina;
							bAllArray[iIndeks + 1] = bGreenPozadina;
							bAllArray[iIndeks] = bBluePozadina;
						}
					}
				}
			}

			/////////////////////////////Cuvamo fejm u bitmapi//////////
			Stream streamStream = new MemoryStream(bAllArray);

			Bitmap newFrejm = new Bitmap(streamStream);

			return newFrejm;
		}

		/// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>byte[] sa zaglavljem i svim pikselima u 24bit RGB vrednostima</returns>
		public byte[] IzdvojFrejmBajtove(int iBrojFrejma)
		{
			//Velicina frejma mora biti deljiva sa 8; baytovi i slike su izdeljene sa 8
			int iBitmapSirina = (int)(Math.Ceiling((double)iSirinaDispleja / 32) * 32);//Iopet u pikselima a ne bajtovima
			Bitmap bmpSlika = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
            
			//Izdvajamo deo niza, od pozicije bBrojFrejma * iVisinaDispleja * velicinaBitmape/8
			//do pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina/8
			int iPocetak = iBrojFrejma * (iVisinaDispleja * iBitmapSirina/8); //u bajtovima
			byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina/8);

			//Konvertujemo headerbitmape u memorystream.
			//Obzirom da to nije cela bitmapa, vec samo header, u memorystreamu se nalaze samo svi podaci od headera
			MemoryStream memoryStreamSlika = new MemoryStream();
			bmpSlika.Save(memoryStreamSlika, ImageFormat.Bmp);
			byte[] bAllArray = memoryStreamSlika.ToArray();
			

			//Stavljamo page u bitmapu - bitmapa ica odozdo nagore,a bajtovi u bajtniz odozgo nagore.
			//Dakle, mozemo dodati bajtove fejmona u bitmapu

			int iStartY = 0;
			int iEndY = iVisinaDispleja;

			int iStartX = 0;
			int iEndX = iSirinaDispleja;

			int iIndeksGore = (iEndY - 1) * (((iSirinaDispleja * 3 + 3) / 4) * 4);
			int iPomeraj = ((iSirinaDispleja * 3 + 3) / 4) * 4;
			
			//Raw podaci u nizu nisu rounded nego su samo u punoj pikesl sirini. iBytePath nam znaci koliko bajtova ima po redu
			//iBytePath = 134 za iSirinaDispleja = 1072 odnosno iBitmapSirina = 1072
			int iBytePath = iBitmapSirina/8;
			int iIndeks = 0;
			byte dzaba = 0;
			int iBytovDaNemaVisak = 0;
			
			///////////////////////////Sredjivanje bajtova u fejmu///
			if (!bOblikKrsta)
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						dzaba = Convert.ToByte(128 >> y%8);
						iBytovDaNemaVisak = Convert.ToInt32((bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX)/8] & dzaba));
						if (iBytovDaNemaVisak > 0)
						{
							bAllArray[iIndeks + 2] = bRed;
							bAllArray[iIndeks + 1] = bGreen;
							bAllArray[iIndeks] = bBlue;
						}
						else
						{
							bAllArray[iIndeks + 2] = 0;
							bAllArray[iIndeks + 1] = 0;
							bAllArray[iIndeks] = 0;
						}
					}
				}
			}
			else
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						if(y < iVisinaDispleja/3 & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) |
							y >= iVisinaDispleja/3 & y < 2 * iVisinaDispleja/3 |
							y >= 2 * iVisinaDispleja/3 & y < iVisinaDispleja & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) ) 
						{
							dzaba = Convert.ToByte(128 >> y%8);
							iBytovDaNemaVisak = Convert.ToInt32((bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX)/8] & dzaba));
							if (iBytovDaNemaVisak > 0)
							{
								bAllArray[iIndeks + 2] = bRed;
								bAllArray[iIndeks + 1] = bGreen;
								bAllArray[iIndeks] = bBlue;
							}
							else
							{
								bAllArray[iIndeks + 2] = 0;
								bAllArray[iIndeks + 1] = 0;
								bAllArray[iIndeks] = 0;
							}
						}
						else
						{
							bAllArray[iIndeks + 2] = bRedPozadina;
							bAllArray[iIndeks + 1] = bGreenPozadina;
							bAllArray[iIndeks] = bBluePozadina;
						}

					}
				}
			}


			return bAllArray;
		}

		/// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>byte[] sa zaglavljem i svim pikselima u 24bit RGB vrednostima</returns>
		public byte[] IzdvojFrejmBajtoveGrayscale(int iBrojFrejma)
		{
			int iBitmapSirina = (int)(Math.Ceiling((double)iSirinaDispleja / 4) * 4);//Iopet u pikselima a ne bajtovima
			Bitmap bmpSlika = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
            
			//Izdvajamo deo niza, od pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina
			int iPocetak = iBrojFrejma * iVisinaDispleja * iBitmapSirina; //u bajtovima
			byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina);
            
			//Konvertujemo headerbitmape u memorystream.
			//Obzirom da to nije cela bitmapa, vec samo header, u memorystreamu se nalaze samo svi podaci od headera
			MemoryStream memoryStreamSlika = new MemoryStream();
			bmpSlika.Save(memoryStreamSlika, ImageFormat.Bmp);
			byte[] bAllArray = memoryStreamSlika.ToArray();
			

			//Stavljamo page u bitmapu - bitmapa ica odozdo nagore,a bajtovi u bajtniz odozgo nagore.
			//Dakle, mozemo dodati bajtove fejmona u bitmapu

			int iStartY = 0;
			int iEndY = iVisinaDispleja;

			int iStartX = 0;
			int iEndX = iSirinaDispleja;

			int iIndeksGore = (iEndY - 1) * (((iSirinaDispleja * 3 + 3) / 4) * 4);
			int iPomeraj = ((iSirinaDispleja * 3 + 3) / 4) * 4;

			//iBytePath nam znaci koliko bajtova ima po redu
			int iBytePath = iBitmapSirina;
			int iIndeks = 0;
			byte dzaba = 0;
			double dBytovDaNemaVisak = 0;
			
			///////////////////////////Sredjivanje bajtova u fejmu///
			if (!bOblikKrsta)
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						dzaba = bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX) ];
						dBytovDaNemaVisak = Convert.ToDouble(dzaba/256d);
						bAllArray[iIndeks + 2] = (byte)(dBytovDaNemaVisak * bRed);
						bAllArray[iIndeks + 1] = (byte)(dBytovDaNemaVisak * bGreen);
						bAllArray[iIndeks] = (byte)(dBytovDaNemaVisak * bBlue);
					}
				}
			}
			else
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						if(y < iVisinaDispleja/3 & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) |
							y >= iVisinaDispleja/3 & y < 2 * iVisinaDispleja/3 |
							y >= 2 * iVisinaDispleja/3 & y < iVisinaDispleja & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) ) 
						{
							dzaba = bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX) ];
							dBytovDaNemaVisak = Convert.ToDouble(dzaba/256d);
							bAllArray[iIndeks + 2] = (byte)(dBytovDaNemaVisak * bRed);
							bAllArray[iIndeks + 1] = (byte)(dBytovDaNemaVisak * bGreen);
							bAllArray[iIndeks] = (byte)(dBytovDaNemaVisak * bBlue);
						}
						else
						{
							bAllArray[iIndeks + 2] = bRedPozadina;
							bAllArray[iIndeks + 1] = bGreenPozadina;
							bAllArray[iIndeks] = bBluePozadina;
						}
					}
				}
			}

			return bAllArray;
		}

		/// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm i vraca 24 bitne bajtove
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>byte[] sa zaglavljem i svim pikselima u 24bit RGB vrednostima</returns>
		public byte[] IzdvojFrejmBajtoveRGB(int iBrojFrejma)
		{
			int iBitmapSirina = (int)(Math.Ceiling((double)iSirinaDispleja / 4) * 4);//Iopet u pikselima a ne bajtovima
			Bitmap bmpSlika = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
            
			//Izdvajamo deo niza, od pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina * 3
			int iPocetak = iBrojFrejma * iVisinaDispleja * iBitmapSirina * 3; //u bajtovima
			byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina * 3);
            
			//Konvertujemo headerbitmape u memorystream.
			//Obzirom da to nije cela bitmapa, vec samo header, u memorystreamu se nalaze samo svi podaci od headera
			MemoryStream memoryStreamSlika = new MemoryStream();
			bmpSlika.Save(memoryStreamSlika, ImageFormat.Bmp);
			byte[] bAllArray = memoryStreamSlika.ToArray();
			

			//Stavljamo page u bitmapu - bitmapa ica odozdo nagore,a bajtovi u bajtniz odozgo nagore.
			//Dakle, mozemo dodati bajtove fejmona u bitmapu

			int iStartY = 0;
			int iEndY = iVisinaDispleja;

			int iStartX = 0;
			int iEndX = iSirinaDispleja;

			int iIndeksGore = (iEndY - 1) * (((iSirinaDispleja * 3 + 3) / 4) * 4);
			int iPomeraj = ((iSirinaDispleja * 3 + 3) / 4) * 4;

			//iBytePath nam znaci koliko bajtova ima po redu
			int iBytePath = iBitmapSirina * 3;
			int iIndeks = 0;
			int iIndeksIzvora = 0;

			if (!bOblikKrsta)
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						iIndeksIzvora = (i-iStartY) * iBytePath + (y-iStartX)*3;
						bAllArray[iIndeks + 2] = bSlikaJedanFrejm[iIndeksIzvora+2];
						bAllArray[iIndeks + 1] = bSlikaJedanFrejm[iIndeksIzvora+1];
						bAllArray[iIndeks ]    = bSlikaJedanFrejm[iIndeksIzvora];
					}
				}
			}
			else
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;

						if(y < iVisinaDispleja/3 & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) |
							y >= iVisinaDispleja/3 & y < 2 * iVisinaDispleja/3 |
							y >= 2 * iVisinaDispleja/3 & y < iVisinaDispleja & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) ) 
						{
							iIndeksIzvora = (i-iStartY) * iBytePath + (y-iStartX)*3;
							bAllArray[iIndeks + 2] = bSlikaJedanFrejm[iIndeksIzvora+2];
							bAllArray[iIndeks + 1] = bSlikaJedanFrejm[iIndeksIzvora+1];
							bAllArray[iIndeks ]    = bSlikaJedanFrejm[iIndeksIzvora];
						}
						else
						{
							bAllArray[iIndeks + 2] = bRedPozadina;
							bAllArray[iIndeks + 1] = bGreenPozadina;
							bAllArray[iIndeks] = bBluePozadina;
						}
					}
				}
			}

			return bAllArray;
		}







		/// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm za zadatu sirinu bitmape
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>2 ili 1 bit/piksel slika koja sadrzi jedan frejm</returns>
		public Bitmap IzdvojFrejm(int iBrojFrejma, int iBitmapSirina, byte[] buff)
		{
			//Izdvajamo deo niza, od pozicije bBrojFrejma * iVisinaDispleja * velicinaBitmape/8
			//do pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina/8
			int iPocetak = iBrojFrejma * (iVisinaDispleja * iBitmapSirina/8); //u bajtovima
			// iBitmapSirina must match how the frames are laid out in bRawData. A wrong value
			// shifts every frame after the first.
			byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina/8);

			//Stavljamo page u bitmapu - bitmapa ica odozdo nagore,a bajtovi u bajtniz odozgo nagore.
			//Dakle, mozemo dodati bajtove fejmona u bitmapu

			int iStartY = 0;
			int iEndY = iVisinaDispleja;

			int iStartX = 0;
			int iEndX = iSirinaDispleja;

			int iIndeksGore = (iEndY - 1) * (((iSirinaDispleja * 3 + 3) / 4) * 4);
			int iPomeraj = ((iSirinaDispleja * 3 + 3) / 4) * 4;
			
			//Raw podaci u nizu nisu rounded nego su samo u punoj pikesl sirini. iBytePath nam znaci koliko bajtova ima po redu
			//iBytePath = 134 za iSirinaDispleja = 1072 odnosno iBitmapSirina = 1072
			int iBytePath = iBitmapSirina/8;
			int iIndeks = 0;
			byte dzaba = 0;
			int iBytovDaNemaVisak = 0;
			
			///////////////////////////Sredjivanje bajtova u fejmu///
			if (!bOblikKrsta)
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						dzaba = Convert.ToByte(128 >> y%8);
						iBytovDaNemaVisak = Convert.ToInt32((bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX)/8] & dzaba));
						if (iBytovDaNemaVisak > 0)
						{
							buff[iIndeks + 2] = bRed;
							buff[iIndeks + 1] = bGreen;
							buff[iIndeks] = bBlue;
						}
						else
						{
							buff[iIndeks + 2] = 0;
							buff[iIndeks + 1] = 0;
							buff[iIndeks] = 0;
						}
					}
				}
			}
			else
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						if(y < iVisinaDispleja/3 & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) |
							y >= iVisinaDispleja/3 & y < 2 * iVisinaDispleja/3 |
							y >= 2 * iVisinaDispleja/3 & y < iVisinaDispleja & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) ) 
						{
							dzaba = Convert.ToByte(128 >> y%8);
							iBytovDaNemaVisak = Convert.ToInt32((bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX)/8] & dzaba));
							if (iBytovDaNemaVisak > 0)
							{
								buff[iIndeks + 2] = bRed;
								buff[iIndeks + 1] = bGreen;
								buff[iIndeks] = bBlue;
							}
							else
							{
								buff[iIndeks + 2] = 0;
								buff[iIndeks + 1] = 0;
								buff[iIndeks] = 0;
							}
						}
						else
						{
							buff[iIndeks + 2] = bRedPozadina;
							buff[iIndeks + 1] = bGreenPozadina;
							buff[iIndeks] = bBluePozadina;
						}
					}
				}
			}

			/////////////////////////////Cuvamo fejm u bitmapi//////////
			Stream streamStream = new MemoryStream(buff);

			// The returned Bitmap reads from buff through the stream, so the caller must not
			// change buff while the image is in use.
			Bitmap newFrejm = new Bitmap(streamStream);

			return newFrejm;
		}

		/// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>24 bit/piksel slika koja sadrzi jedan frejm</returns>
		public Bitmap IzdvojFrejmGrayscale(int iBrojFrejma, int iBitmapSirina, byte[] buff)
		{
			//Izdvajamo deo niza, od pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina
			int iPocetak = iBrojFrejma * iVisinaDispleja * iBitmapSirina; //u bajtovima
			byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina);
            
			//Stavljamo page u bitmapu - bitmapa ica odozdo nagore,a bajtovi u bajtniz odozgo nagore.
			//Dakle, mozemo dodati bajtove fejmona u bitmapu
            
			int iStartY = 0;
			int iEndY = iVisinaDispleja;

			int iStartX = 0;
			int iEndX = iSirinaDispleja;

			int iIndeksGore = (iEndY - 1) * (((iSirinaDispleja * 3 + 3) / 4) * 4);
			int iPomeraj = ((iSirinaDispleja * 3 + 3) / 4) * 4;

			//iBytePath nam znaci koliko bajtova ima po redu
			int iBytePath = iBitmapSirina;
			int iIndeks = 0;
			byte dzaba = 0;
			double dBytovDaNemaVisak = 0;
			
			///////////////////////////Sredjivanje bajtova u fejmu///
			if (!bOblikKrsta)
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						dzaba = bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX) ];
						dBytovDaNemaVisak = Convert.ToDouble(dzaba/256d);
						buff[iIndeks + 2] = (byte)(dBytovDaNemaVisak * bRed);
						buff[iIndeks + 1] = (byte)(dBytovDaNemaVisak * bGreen);
						buff[iIndeks] = (byte)(dBytovDaNemaVisak * bBlue);
					}
				}
			}
			else
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						if(y < iVisinaDispleja/3 & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) |
							y >= iVisinaDispleja/3 & y < 2 * iVisinaDispleja/3 |
							y >= 2 * iVisinaDispleja/3 & y < iVisinaDispleja & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) ) 
						{
							dzaba = bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX) ];
							dBytovDaNemaVisak = Convert.ToDouble(dzaba/256d);
							buff[iIndeks + 2] = (byte)(dBytovDaNemaVisak * bRed);
							buff[iIndeks + 1] = (byte)(dBytovDaNemaVisak * bGreen);
							buff[iIndeks] = (byte)(dBytovDaNemaVisak * bBlue);
						}
						else
						{
							buff[iIndeks + 2] = bRedPozadina;
							buff[iIndeks + 1] = bGreenPozadina;
							buff[iIndeks] = bBluePozadina;
						}
					}
				}
			}

			/////////////////////////////Cuvamo fejm u bitmapi//////////
			Stream streamStream = new MemoryStream(buff);

			Bitmap newFrejm = new Bitmap(streamStream);

			return newFrejm;
		}

		/// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm i vraca 24 bitnu slicicu
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>24 bit/piksel slika koja sadrzi jedan frejm</returns>
		public Bitmap IzdvojFrejmRGB(int iBrojFrejma, int iBitmapSirina, byte[] buff)
		{
			//Izdvajamo deo niza, od pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina * 3
			int iPocetak = iBrojFrejma * iVisinaDispleja * iBitmapSirina * 3; //u bajtovima
			byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina * 3);
            
			//Stavljamo page u bitmapu - bitmapa ica odozdo nagore,a bajtovi u bajtniz odozgo nagore.
			//Dakle, mozemo dodati bajtove fejmona u bitmapu

			int iStartY = 0;
			int iEndY = iVisinaDispleja;

			int iStartX = 0;
			int iEndX = iSirinaDispleja;

			int iIndeksGore = (iEndY - 1) * (((iSirinaDispleja * 3 + 3) / 4) * 4);
			int iPomeraj = ((iSirinaDispleja * 3 + 3) / 4) * 4;

			//iBytePath nam znaci koliko bajtova ima po redu
			int iBytePath = iBitmapSirina * 3;
			int iIndeks = 0;
			int iIndeksIzvora = 0;

			if (!bOblikKrsta)
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						iIndeksIzvora = (i-iStartY) * iBytePath + (y-iStartX)*3;
						buff[iIndeks + 2] = bSlikaJedanFrejm[iIndeksIzvora+2];
						buff[iIndeks + 1] = bSlikaJedanFrejm[iIndeksIzvora+1];
						buff[iIndeks ]    = bSlikaJedanFrejm[iIndeksIzvora];
					}
				}
			}
			else
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;

						if(y < iVisinaDispleja/3 & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) |
							y >= iVisinaDispleja/3 & y < 2 * iVisinaDispleja/3 |
							y >= 2 * iVisinaDispleja/3 & y < iVisinaDispleja & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) ) 
						{
							iIndeksIzvora = (i-iStartY) * iBytePath + (y-iStartX)*3;
							buff[iIndeks + 2] = bSlikaJedanFrejm[iIndeksIzvora+2];
							buff[iIndeks + 1] = bSlikaJedanFrejm[iIndeksIzvora+1];
							buff[iIndeks ]    = bSlikaJedanFrejm[iIndeksIzvora];
						}
						else
						{
							buff[iIndeks + 2] = bRedPozadina;
							buff[iIndeks + 1] = bGreenPozadina;
							buff[iIndeks] = bBluePozadina;
						}
					}
				}
			}

			/////////////////////////////Cuvamo fejm u bitmapi//////////
			Stream streamStream = new MemoryStream(buff);

			Bitmap newFrejm = new Bitmap(streamStream);

			return newFrejm;
		}

		/// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>byte[] sa svim pikselima u 24bit RGB vrednostima</returns>
		public byte[] IzdvojFrejmBajtove(int iBrojFrejma, int iBitmapSirina, byte[] buff)
		{
			//Izdvajamo deo niza, od pozicije bBrojFrejma * iVisinaDispleja * velicinaBitmape/8
			//do pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina/8
			int iPocetak = iBrojFrejma * (iVisinaDispleja * iBitmapSirina/8); //u bajtovima
			byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina/8);

			//Stavljamo page u bitmapu - bitmapa ica odozdo nagore,a bajtovi u bajtniz odozgo nagore.
			//Dakle, mozemo dodati bajtove fejmona u bitmapu

			int iStartY = 0;
			int iEndY = iVisinaDispleja;

			int iStartX = 0;
			int iEndX = iSirinaDispleja;

			int iIndeksGore = (iEndY - 1) * iSirinaDispleja * 3;
			int iPomeraj = iSirinaDispleja * 3;
			
			//Raw podaci u nizu nisu rounded nego su samo u punoj pikesl sirini. iBytePath nam znaci koliko bajtova ima po redu
			//iBytePath = 134 za iSirinaDispleja = 1072 odnosno iBitmapSirina = 1072
			int iBytePath = iBitmapSirina/8;
			int iIndeks = 0;
			byte dzaba = 0;
			int iBytovDaNemaVisak = 0;
			
			///////////////////////////Sredjivanje bajtova u fejmu///
			if (!bOblikKrsta)
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						dzaba = Convert.ToByte(128 >> y%8);
						iBytovDaNemaVisak = Convert.ToInt32((bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX)/8] & dzaba));
						if (iBytovDaNemaVisak > 0)
						{
							buff[iIndeks + 2] = bRed;
							buff[iIndeks + 1] = bGreen;
							buff[iIndeks] = bBlue;
						}
						else
						{
							buff[iIndeks + 2] = 0;
							buff[iIndeks + 1] = 0;
							buff[iIndeks] = 0;
						}
					}
				}
			}
			else
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						if(y < iVisinaDispleja/3 & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) |
							y >= iVisinaDispleja/3 & y < 2 * iVisinaDispleja/3 |
							y >= 2 * iVisinaDispleja/3 & y < iVisinaDispleja & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) ) 
						{
							dzaba = Convert.ToByte(128 >> y%8);
							iBytovDaNemaVisak = Convert.ToInt32((bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX)/8] & dzaba));
							if (iBytovDaNemaVisak > 0)
							{
								buff[iIndeks + 2] = bRed;
								buff[iIndeks + 1] = bGreen;
								buff[iIndeks] = bBlue;
							}
							else
							{
								buff[iIndeks + 2] = 0;
								buff[iIndeks + 1] = 0;
								buff[iIndeks] = 0;
							}
						}
						else
						{
							buff[iIndeks + 2] = bRedPozadina;
							buff[iIndeks + 1] = bGreenPozadina;
							buff[iIndeks] = bBluePozadina;
						}
					}
				}
			}


			return buff;
		}

		/// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>byte[] sa svim pikselima u 24bit RGB vrednostima grayscale konverzija</returns>
		public byte[] IzdvojFrejmBajtoveGrayscale(int iBrojFrejma, int iBitmapSirina, byte[] buff)
		{
			//Izdvajamo deo niza, od pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina
			int iPocetak = iBrojFrejma * iVisinaDispleja * iBitmapSirina; //u bajtovima
			byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina);
            
			//Stavljamo page u bitmapu - bitmapa ica odozdo nagore,a bajtovi u bajtniz odozgo nagore.
			//Dakle, mozemo dodati bajtove fejmona u bitmapu

			int iStartY = 0;
			int iEndY = iVisinaDispleja;

			int iStartX = 0;
			int iEndX = iSirinaDispleja;

			int iIndeksGore = (iEndY - 1) * iSirinaDispleja * 3;
			int iPomeraj = iSirinaDispleja * 3;

			//iBytePath nam znaci koliko bajtova ima po redu
			int iBytePath = iBitmapSirina;
			int iIndeks = 0;
			byte dzaba = 0;
			double dBytovDaNemaVisak = 0;
			
			///////////////////////////Sredjivanje bajtova u fejmu///
			if (!bOblikKrsta)
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						dzaba = bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX) ];
						dBytovDaNemaVisak = Convert.ToDouble(dzaba/256d);
						buff[iIndeks + 2] = (byte)(dBytovDaNemaVisak * bRed);
						buff[iIndeks + 1] = (byte)(dBytovDaNemaVisak * bGreen);
						buff[iIndeks] = (byte)(dBytovDaNemaVisak * bBlue);
					}
				}
			}
			else
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						if(y < iVisinaDispleja/3 & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) |
							y >= iVisinaDispleja/3 & y < 2 * iVisinaDispleja/3 |
							y >= 2 * iVisinaDispleja/3 & y < iVisinaDispleja & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) ) 
						{
							dzaba = bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX) ];
							dBytovDaNemaVisak = Convert.ToDouble(dzaba/256d);
							buff[iIndeks + 2] = (byte)(dBytovDaNemaVisak * bRed);
							buff[iIndeks + 1] = (byte)(dBytovDaNemaVisak * bGreen);
							buff[iIndeks] = (byte)(dBytovDaNemaVisak * bBlue);
						}
						else
						{
							buff[iIndeks + 2] = bRedPozadina;
							buff[iIndeks + 1] = bGreenPozadina;
							buff[iIndeks] = bBluePozadina;
						}
					}
				}
			}

			return buff;
		}

		/// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm i vraca 24 bitne bajtove
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>byte[] sa svim pikselima u 24bit RGB vrednostima</returns>
		public byte[] IzdvojFrejmBajtoveRGB(int iBrojFrejma, int iBitmapSirina, byte[] buff)
		{
			//Izdvajamo deo niza, od pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina * 3
			int iPocetak = iBrojFrejma * iVisinaDispleja * iBitmapSirina * 3; //u bajtovima
			byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina * 3);
            
			//Stavljamo page u bitmapu - bitmapa ica odozdo nagore,a bajtovi u bajtniz odozgo nagore.
			//Dakle, mozemo dodati bajtove fejmona u bitmapu

			int iStartY = 0;
			int iEndY = iVisinaDispleja;

			int iStartX = 0;
			int iEndX = iSirinaDispleja;

			int iIndeksGore = (iEndY - 1) * iSirinaDispleja * 3;
			int iPomeraj = iSirinaDispleja * 3;

			//iBytePath nam znaci koliko bajtova ima po redu
			int iBytePath = iBitmapSirina * 3;
			int iIndeks = 0;
			int iIndeksIzvora = 0;

			if (!bOblikKrsta)
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;
						iIndeksIzvora = (i-iStartY) * iBytePath + (y-iStartX)*3;
						buff[iIndeks + 2] = bSlikaJedanFrejm[iIndeksIzvora+2];
						buff[iIndeks + 1] = bSlikaJedanFrejm[iIndeksIzvora+1];
						buff[iIndeks ]    = bSlikaJedanFrejm[iIndeksIzvora];
					}
				}
			}
			else
			{
				for (int i = iStartY; i < iEndY; i ++)
				{
					for(int y = iStartX; y < iEndX; y ++)
					{
						iIndeks = 54 + iIndeksGore - i*iPomeraj + y*3;

						if(y < iVisinaDispleja/3 & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) |
							y >= iVisinaDispleja/3 & y < 2 * iVisinaDispleja/3 |
							y >= 2 * iVisinaDispleja/3 & y < iVisinaDispleja & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) ) 
						{
							iIndeksIzvora = (i-iStartY) * iBytePath + (y-iStartX)*3;
							buff[iIndeks + 2] = bSlikaJedanFrejm[iIndeksIzvora+2];
							buff[iIndeks + 1] = bSlikaJedanFrejm[iIndeksIzvora+1];
							buff[iIndeks ]    = bSlikaJedanFrejm[iIndeksIzvora];
						}
						else
						{
							buff[iIndeks + 2] = bRedPozadina;
							buff[iIndeks + 1] = bGreenPozadina;
							buff[iIndeks] = bBluePozadina;
						}
					}
				}
			}

			return buff;
		}

		/// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm i menja mu velicinu upisujuci piksele direktno u buffer
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>24 bit/piksel slika koja sadrzi jedan frejm</returns>
		public Bitmap IzdvojFrejmiPromeniVelicinuSTARO(int iBrojFrejma, int iBitmapSirina, byte[] buff, bool bUmanji, int iZoom)
		{
			//Izdvajamo deo niza, od pozicije bBrojFrejma * iVisinaDispleja * velicinaBitmape/8
			//do pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina/8
			int iPocetak = iBrojFrejma * (iVisinaDispleja * iBitmapSirina/8); //u bajtovima
			byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina/8);

			if(bUmanji)
			{
				// These lines change the display size fields themselves. After a reduction call
				// the stored height and width are at least iZoom+1.
				if(iVisinaDispleja < iZoom + 1) {iVisinaDispleja = iZoom + 1;}
				if(iSirinaDispleja < iZoom + 1) {iSirinaDispleja = iZoom + 1;}

				int iStartY = 0;
				int iEndY = iVisinaDispleja;
				// An odd height is rounded up to even before sampling.
				if(iEndY%2 == 1) {iEndY ++;}

				int iStartX = 0;
				int iEndX = iSirinaDispleja;
			
				// In reduced mode the row offset and step come from the size divided by iZoom+1,
				// and source pixels are sampled every 2*iZoom rows and columns (every one when iZoom is 0).
				int iIndeksGore = (iEndY/(iZoom + 1) - 1) * (iSirinaDispleja/(iZoom + 1)) * 3;
				int iPomeraj = iSirinaDispleja/(iZoom + 1) * 3/(iZoom + 1);
			
				//iBytePath nam znaci koliko bajtova ima po redu
				int iBytePath = iBitmapSirina/8;
				int iIndeks = 0;
				byte dzaba = 0;
				int iBytovDaNemaVisak = 0;
				///////////////////////////Sredjivanje bajtova u fejmu///
				if (!bOblikKrsta)
				{
					for (int i = iStartY; i < iEndY; i += Math.Max(1, 2*iZoom))
					{
						for(int y = iStartX; y < iEndX; y += Math.Max(1, 2*iZoom))
						{
							iIndeks = 54 + iIndeksGore - i*iPomeraj + y/(iZoom + 1)*3;
							dzaba = Convert.ToByte(128 >> y%8);
							iBytovDaNemaVisak = Convert.ToInt32((bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX)/8] & dzaba));
							if (iBytovDaNemaVisak > 0)
							{
								buff[iIndeks + 2] = bRed;
								buff[iIndeks + 1] = bGreen;
								buff[iIndeks] = bBlue;
							}
							else
							{
								buff[iIndeks + 2] = 0;
								buff[iIndeks + 1] = 0;
								buff[iIndeks] = 0;
							}
						}
					}
				}
				else
				{
					for (int i = iStartY; i < iEndY; i += Math.Max(1, 2*iZoom))
					{
						for(int y = iStartX; y < iEndX; y += Math.Max(1, 2*iZoom))
						{
							iIndeks = 54 + iIndeksGore - i*iPomeraj + y/(iZoom + 1)*3;
							if(y < iVisinaDispleja/3 & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) |
								y >= iVisinaDispleja/3 & y < 2 * iVisinaDispleja/3 |
								y >= 2 * iVisinaDispleja/3 & y < iVisinaDispleja & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) ) 
							{
								dzaba = Convert.ToByte(128 >> y%8);
								iBytovDaNemaVisak = Convert.ToInt32((bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX)/8] & dzaba));
								if (iBytovDaNemaVisak > 0)
								{
									buff[iIndeks + 2] = bRed;
									buff[iIndeks + 1] = bGreen;
									buff[iIndeks] = bBlue;
								}
								else
								{
									buff[iIndeks + 2] = 0;
									buff[iIndeks + 1] = 0;
									buff[iIndeks] = 0;
								}
							}
							else
							{
								buff[iIndeks + 2] = bRedPozadina;
								buff[iIndeks + 1] = bGreenPozadina;
								buff[iIndeks] = bBluePozadina;
							}
						}
					}
				}
			}
			else //Obrnuto. Bice uvecano
			{
				int iStartY = 0;
				int iEndY = iVisinaDispleja;

				int iStartX = 0;
				int iEndX = iSirinaDispleja;
			
				// In enlarged mode each scaled row is W*(Z+1)*3 bytes, and each source row covers
				// Z+1 of them. Here Z is iZoom.
				int iIndeksGore = (iEndY-1) * (iZoom+1) * iSirinaDispleja * (iZoom+1) * 3;
				int iPomeraj = iSirinaDispleja*(iZoom+1)*3 * (iZoom+1);

				int iBytePath = iBitmapSirina/8;
				// After Z+1 pixels have been written across, adding this step moves to the same
				// column one scaled row further on. For example, with W=10 and Z=1: 6 bytes
				// written + 54 = 60, which is one scaled row.
				int iBojaIndex = (iSirinaDispleja - 1) * (iZoom+1) * 3;
				int iIndeks = 0;
				byte dzaba = 0;
				int iBytovDaNemaVisak = 0;

				if (!bOblikKrsta)
				{
					for (int i = iStartY; i < iEndY; i ++)
					{
						for(int y = iStartX; y < iEndX; y ++)
						{
							// Each source pixel becomes a square block of (Z+1) by (Z+1) pixels,
							// starting at column y*(Z+1).
							iIndeks = 54 + iIndeksGore - i*iPomeraj + y*(iZoom+1)*3;
							dzaba = Convert.ToByte(128 >> y%8);
							iBytovDaNemaVisak = Convert.ToInt32((bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX)/8] & dzaba));
							if (iBytovDaNemaVisak > 0)
							{
								for (int j = 0; j < iZoom+1; j++)
								{
									for (int k = 0; k < iZoom+1; k++)
									{
										buff[iIndeks + 2] = bRed;
										buff[iIndeks + 1] = bGreen;
										buff[iIndeks] = bBlue;
										iIndeks += 3;
									}
									iIndeks += iBojaIndex;
								}
							}
							else
							{
								for (int j = 0; j < iZoom+1; j++)
								{
									for (int k = 0; k < iZoom+1; k++)
									{
										buff[iIndeks + 2] = 0;
										buff[iIndeks + 1] = 0;
										buff[iIndeks] = 0;
										iIndeks += 3;
									}
									iIndeks += iBojaIndex;
								}
							}
						}
					}
				}
				else
				{
					for (int i = iStartY; i < iEndY; i ++)
					{
						for(int y = iStartX; y < iEndX; y ++)
						{
							iIndeks = 54 + iIndeksGore - i*iPomeraj + y*(iZoom+1)*3;
							if(y < iVisinaDispleja/3 & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) |
								y >= iVisinaDispleja/3 & y < 2 * iVisinaDispleja/3 |
								y >= 2 * iVisinaDispleja/3 & y < iVisinaDispleja & (i >= iVisinaDispleja/3 & i < 2 * iVisinaDispleja/3) ) 
							{
								dzaba = Convert.ToByte(128 >> y%8);
								iBytovDaNemaVisak = Convert.ToInt32((bSlikaJedanFrejm[(i-iStartY) * iBytePath + (y-iStartX)/8] & dzaba));
								if (iBytovDaNemaVisak > 0)
								{
									for (int j = 0; j < iZoom+1; j++)
									{
										for (int k = 0; k < iZoom+1; k++)
										{
											buff[iIndeks + 2] = bRed;
											buff[iIndeks + 1] = bGreen;
											buff[iIndeks] = bBlue;
											iIndeks += 3;
										}
										iIndeks += iBojaIndex;
									}
								}
								else
								{
									for (int j = 0; j < iZoom+1; j++)
									{
										for (int k = 0; k < iZoom+1; k++)
										{
											buff[iIndeks + 2] = 0;
											buff[iIndeks + 1] = 0;
											buff[iIndeks] = 0;
											iIndeks += 3;
										}
										iIndeks += iBojaIndex;
									}
								}
							}
							else
							{
								for (int j = 0; j < iZoom+1; j++)
								{
									for (int k = 0; k < iZoom+1; k++)
									{
										buff[iIndeks + 2] = bRedPozadina;
										buff[iIndeks + 1] = bGreenPozadina;
										buff[iIndeks] = bBluePozadina;
										iIndeks += 3;
									}
									iIndeks += iBojaIndex;
								}
							}
						}
					}
				}
			}

			/////////////////////////////Cuvamo fejm u bitmapi//////////
			Stream streamStream = new MemoryStream(buff);

			Bitmap newFrejm = new Bitmap(streamStream);

			return newFrejm;
		}

		/// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm i menja mu velicinu
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>24 bit/piksel slika promenjene velicine</returns>
        public Bitmap IzdvojFrejmiPromeniVelicinu(int iBrojFrejma, int iBitmapSirina, byte[] bFrameSaZaglavljem, bool bUmanji, int iZoom)
        {
            //Izdvajamo deo niza, od pozicije bBrojFrejma * iVisinaDispleja * velicinaBitmape/8 do pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina/8
            int iPocetak = iBrojFrejma * (iVisinaDispleja * iBitmapSirina / 8); //POcetak u bajtovima
            // bFrameSaZaglavljem must already hold a one-bit BMP header and palette in its first
            // 62 bytes, and be big enough for the frame behind them.
            byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina / 8);

            //Ubacujemo frejm u bajtniz od pozicije 62, iza zaglavlja i palete.
            bSlikaJedanFrejm.CopyTo(bFrameSaZaglavljem, 62);

            //Boja upaljenog piksela u paleti
            bFrameSaZaglavljem[58] = bBlue;
            bFrameSaZaglavljem[59] = bGreen;
            bFrameSaZaglavljem[60] = bRed;

            streamNovi = new MemoryStream(bFrameSaZaglavljem);
            // streamNovi must stay open while bmpslika is used, and it is kept in a field for that
            // reason.
            bmpslika = new Bitmap(streamNovi);
            int iWidth = 0;
            int iHeight = 0;
            if (bUmanji)
            {
                // Reduction divides both sides by iZoom+1 and never goes below 1. For example,
                // width 128 with iZoom 1 gives 64.
                iWidth = iSirinaDispleja / (iZoom + 1);
                iHeight = iVisinaDispleja / (iZoom + 1);
                if (iWidth < 1) { iWidth = 1; }
                if (iHeight < 1) { iHeight = 1; }
                bmpZoom = new Bitmap(iWidth, iHeight, PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(bmpZoom);
                srcRect = new System.Drawing.Rectangle(0, 0, bmpslika.Width, bmpslika.Height);
                dstRect = new System.Drawing.Rectangle(0, 0, bmpZoom.Width, bmpZoom.Height);
                // Nearest neighbour keeps each display pixel a solid block of one colour and
                // avoids blending when the image is enlarged.
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                g.DrawImage(bmpslika,
                    dstRect,
                    srcRect,
                    System.Drawing.GraphicsUnit.Pixel);
                // The raw rows are top-down but were placed where BMP expects bottom-up rows, so
                // the decoded image is upside down. This turns it back: a 180° rotation plus a
                // horizontal flip equals a vertical flip.
                bmpZoom.RotateFlip(RotateFlipType.Rotate180FlipX);
            }
            else
            {
                // Enlargement multiplies both sides by iZoom+1. For example, 64x32 with iZoom 3
                // becomes 256x128.
                iWidth = iSirinaDispleja * (iZoom + 1);
                iHeight = iVisinaDispleja * (iZoom + 1);
                bmpZoom = new Bitmap(iWidth, iHeight, PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(bmpZoom);

                srcRect = new System.Drawing.Rectangle(0, 0, bmpslika.Width, bmpslika.Height);
                dstRect = new System.Drawing.Rectangle(0, 0, bmpZoom.Width, bmpZoom.Height);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                g.DrawImage(bmpslika,
                    dstRect,
                    srcRect,
                    System.Drawing.GraphicsUnit.Pixel);
                bmpZoom.RotateFlip(RotateFlipType.Rotate180FlipX);
            }

            if (bOblikKrsta)
            {
                //Bojimo pozadinu van krsta
                MemoryStream memoryStreamSlika = new MemoryStream();
                bmpZoom.Save(memoryStreamSlika, ImageFormat.Bmp);
                byte[] bAllArray = memoryStreamSlika.ToArray();

                int iStartY = 0;
                int iEndY = iHeight;

                int iStartX = 0;
                int iEndX = iWidth;

                // Saved 24-bit BMP rows are padded to 4 bytes. For example, width 5 gives 15 bytes
                // padded to 16, so iManje is 1.
                int iSirinaBitmape = (int)(Math.Ceiling((double)(iWidth * 3) / 4) * 4);
                int iManje = iSirinaBitmape - iWidth * 3;
                // Offset of the last stored row, because the saved file is bottom-up.
                int iIndeksGore = (iEndY - 1) * (iWidth * 3 + iManje);
                int iPomeraj = iWidth * 3 + iManje;

                int iIndeks = 0;
                ///////////////////////////Sredjivanje bajtova u fejmu///

                for (int i = iStartY; i < iEndY; i++)
                {
                    for (int y = iStartX; y < iEndX; y++)
                    {
                        iIndeks = 54 + iIndeksGore - i * iPomeraj + y * 3;
                        // The cross is tested against the scaled height. Pixels inside it keep
                        // their drawn colour.
                        if (y < iHeight / 3 & (i >= iHeight / 3 & i < 2 * iHeight / 3) |
                            y >= iHeight / 3 & y < 2 * iHeight / 3 |
                            y >= 2 * iHeight / 3 & y < iHeight & (i >= iHeight / 3 & i < 2 * iHeight / 3))
                        {
                            //NIsta!
                        }
                        else
                        {
                            bAllArray[iIndeks + 2] = bRedPozadina;
                            bAllArray[iIndeks + 1] = bGreenPozadina;
                            bAllArray[iIndeks] = bBluePozadina;
                        }
                    }
                }

                streamNoviZoom = new MemoryStream(bAllArray);
                // The recoloured bytes are decoded again. streamNoviZoom has to stay open while
                // the returned Bitmap is used.
                bmpZoom = new Bitmap(streamNoviZoom);
            }

            return bmpZoom;

	}//void IzdvojFrejmiPromeniVelicinu
        
        /// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm i menja mu velicinu
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>24 bit/piksel slika promenjene velicine</returns>
        public Bitmap IzdvojFrejmGrayscaleiPromeniVelicinu(int iBrojFrejma, int iBitmapSirina, byte[] bFrameSaZaglavljem, bool bUmanji, int iZoom)
        {
            //Izdvajamo deo niza, od pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina
            int iPocetak = iBrojFrejma * iVisinaDispleja * iBitmapSirina; //POcetak u bajtovima
            byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina);

            //Ubacujemo frejm u prazan bajtniz od 1078 pozicija - posto tek tu kreću da se formiraju piskeli. 
            bSlikaJedanFrejm.CopyTo(bFrameSaZaglavljem, 1078);

            streamNovi = new MemoryStream(bFrameSaZaglavljem);
            bmpslika = new Bitmap(streamNovi);

            int iWidth = 0;
            int iHeight = 0;

            if (bUmanji)
            {
                iWidth = iSirinaDispleja / (iZoom + 1);
                iHeight = iVisinaDispleja / (iZoom + 1);
                if (iWidth < 1) { iWidth = 1; }
                if (iHeight < 1) { iHeight = 1; }
                bmpZoom = new Bitmap(iWidth, iHeight, PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(bmpZoom);
                srcRect = new System.Drawing.Rectangle(0, 0, bmpslika.Width, bmpslika.Height);
                dstRect = new System.Drawing.Rectangle(0, 0, bmpZoom.Width, bmpZoom.Height);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                g.DrawImage(bmpslika,
                    dstRect,
                    srcRect,
                    System.Drawing.GraphicsUnit.Pixel);
                bmpZoom.RotateFlip(RotateFlipType.Rotate180FlipX);
            }
            else
            {
                iWidth = iSirinaDispleja * (iZoom + 1);
                iHeight = iVisinaDispleja * (iZoom + 1);
                bmpZoom = new Bitmap(iWidth, iHeight, PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(bmpZoom);

                srcRect = new System.Drawing.Rectangle(0, 0, bmpslika.Width, bmpslika.Height);
                dstRect = new System.Drawing.Rectangle(0, 0, bmpZoom.Width, bmpZoom.Height);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                g.DrawImage(bmpslika,
                    dstRect,
                    srcRect,
                    System.Drawing.GraphicsUnit.Pixel);
                bmpZoom.RotateFlip(RotateFlipType.Rotate180FlipX);
            }

            if (bOblikKrsta)
            {
                //Bojimo piksele u krstu i pozadinu van krsta
                MemoryStream memoryStreamSlika = new MemoryStream();
                bmpZoom.Save(memoryStreamSlika, ImageFormat.Bmp);
                byte[] bAllArray = memoryStreamSlika.ToArray();

                int iStartY = 0;
                int iEndY = iHeight;

                int iStartX = 0;
                int iEndX = iWidth;

                int iSirinaBitmape = (int)(Math.Ceiling((double)(iWidth * 3) / 4) * 4);
                int iManje = iSirinaBitmape - iWidth * 3;
                int iIndeksGore = (iEndY - 1) * (iWidth * 3 + iManje);
                int iPomeraj = iWidth * 3 + iManje;

                int iIndeks = 0;
                double dBytovDaNemaVisak = 0;
 
                for (int i = iStartY; i < iEndY; i++)
                {
                    for (int y = iStartX; y < iEndX; y++)
                    {
                        iIndeks = 54 + iIndeksGore - i * iPomeraj + y * 3;

                        // Inside the cross the blue byte is taken as the grey level. This relies
                        // on the palette giving equal channels for each grey value.
                        if (y < iHeight / 3 & (i >= iHeight / 3 & i < 2 * iHeight / 3) |
                             y >= iHeight / 3 & y < 2 * iHeight / 3 |
                             y >= 2 * iHeight / 3 & y < iHeight & (i >= iHeight / 3 & i < 2 * iHeight / 3))
                        {
                            // Divides by 256 as in the unscaled greyscale methods. For example,
                            // grey 200 with bGreen 255 gives 199.
                            dBytovDaNemaVisak = Convert.ToDouble(bAllArray[iIndeks] / 256d);
                            bAllArray[iIndeks + 2] = (byte)(dBytovDaNemaVisak * bRed);
                            bAllArray[iIndeks + 1] = (byte)(dBytovDaNemaVisak * bGreen);
                            bAllArray[iIndeks] = (byte)(dBytovDaNemaVisak * bBlue);
                        }
                        else
                        {
                            bAllArray[iIndeks + 2] = bRedPozadina;
                            bAllArray[iIndeks + 1] = bGreenPozadina;
                            bAllArray[iIndeks] = bBluePozadina;
                        }
                    }
                }

                streamNoviZoom = new MemoryStream(bAllArray);
                bmpZoom = new Bitmap(streamNoviZoom);
            }
            
            else
            {
                //Bojimo sive tonove zadatom bojom
                MemoryStream memoryStreamSlika = new MemoryStream();
                bmpZoom.Save(memoryStreamSlika, ImageFormat.Bmp);
                byte[] bAllArray = memoryStreamSlika.ToArray();
                //Stavljamo page u bitmapu - bitmapa ica odozdo nagore,a bajtovi u bajtniz odozgo nagore.
                //Dakle, mozemo dodati bajtove fejmona u bitmapu

                int iStartY = 0;
                int iEndY = iHeight;

                int iStartX = 0;
                int iEndX = iWidth;

                int iSirinaBitmape = (int)(Math.Ceiling((double)(iWidth * 3) / 4) * 4);
                int iManje = iSirinaBitmape - iWidth * 3;
                int iIndeksGore = (iEndY - 1) * (iWidth * 3 + iManje);
                int iPomeraj = iWidth * 3 + iManje;
 
                int iIndeks = 0;
                double dBytovDaNemaVisak = 0;

                // Without the cross, every pixel is tinted from its blue byte in the same way.
                for (int i = iStartY; i < iEndY; i++)
                {
                    for (int y = iStartX; y < iEndX; y++)
                    {
                        iIndeks = 54 + iIndeksGore - i * iPomeraj + y * 3;
                        dBytovDaNemaVisak = Convert.ToDouble(bAllArray[iIndeks] / 256d);
                        bAllArray[iIndeks + 2] = (byte)(dBytovDaNemaVisak * bRed);
                        bAllArray[iIndeks + 1] = (byte)(dBytovDaNemaVisak * bGreen);
                        bAllArray[iIndeks] = (byte)(dBytovDaNemaVisak * bBlue);
                    }
                }

                streamNoviZoom = new MemoryStream(bAllArray);
                bmpZoom = new Bitmap(streamNoviZoom);
 
            }
            
            return bmpZoom;
            }//void IzdvojFrejmGrayscaleiPromeniVelicinu
        
        /// <summary>
		/// Izdvaja iz celog niza 2 jedan frejm i menja mu velicinu
		/// </summary>
		/// <param name="iBrojFrejma">Indeks frejma</param>
		/// <returns>24 bit/piksel slika promenjene velicine</returns>
        public Bitmap IzdvojFrejmRGBiPromeniVelicinu(int iBrojFrejma, int iBitmapSirina, byte[] bFrameSaZaglavljem, bool bUmanji, int iZoom)
        {
            //Izdvajamo deo niza, od pozicije iBrojFrejma * iVisinaDispleja * iBitmapSirina * 3
            int iPocetak = iBrojFrejma * iVisinaDispleja * iBitmapSirina * 3; //u bajtovima
            byte[] bSlikaJedanFrejm = IskopirajIzNiza(bRawData, iPocetak, iVisinaDispleja * iBitmapSirina * 3);

            //Ubacujemo frejm u bajtniz iza zaglavlja od 54 bajta
            bSlikaJedanFrejm.CopyTo(bFrameSaZaglavljem, 54);


            streamNovi = new MemoryStream(bFrameSaZaglavljem);
            bmpslika = new Bitmap(streamNovi);
            int iWidth = 0;
            int iHeight = 0;
            if (bUmanji)
            {
                iWidth = iSirinaDispleja / (iZoom + 1);
                iHeight = iVisinaDispleja / (iZoom + 1);
                if (iWidth < 1) { iWidth = 1; }
                if (iHeight < 1) { iHeight = 1; }
                bmpZoom = new Bitmap(iWidth, iHeight, PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(bmpZoom);
                srcRect = new System.Drawing.Rectangle(0, 0, bmpslika.Width, bmpslika.Height);
                dstRect = new System.Drawing.Rectangle(0, 0, bmpZoom.Width, bmpZoom.Height);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                g.DrawImage(bmpslika,
                    dstRect,
                    srcRect,
                    System.Drawing.GraphicsUnit.Pixel);
                bmpZoom.RotateFlip(RotateFlipType.Rotate180FlipX);
            }
            else
            {
                iWidth = iSirinaDispleja * (iZoom + 1);
                iHeight = iVisinaDispleja * (iZoom + 1);
                bmpZoom = new Bitmap(iWidth, iHeight, PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(bmpZoom);

                srcRect = new System.Drawing.Rectangle(0, 0, bmpslika.Width, bmpslika.Height);
                dstRect = new System.Drawing.Rectangle(0, 0, bmpZoom.Width, bmpZoom.Height);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                g.DrawImage(bmpslika,
                    dstRect,
                    srcRect,
                    System.Drawing.GraphicsUnit.Pixel);
                bmpZoom.RotateFlip(RotateFlipType.Rotate180FlipX);
            }

            if (bOblikKrsta)
            {
                //Bojimo pozadinu van krsta
                MemoryStream memoryStreamSlika = new MemoryStream();
                bmpZoom.Save(memoryStreamSlika, ImageFormat.Bmp);
                byte[] bAllArray = memoryStreamSlika.ToArray();

                int iStartY = 0;
                int iEndY = iHeight;

                int iStartX = 0;
                int iEndX = iWidth;

                int iSirinaBitmape = (int)(Math.Ceiling((double)(iWidth * 3) / 4) * 4);
                int iManje = iSirinaBitmape - iWidth * 3;
                int iIndeksGore = (iEndY - 1) * (iWidth * 3 + iManje);
                int iPomeraj = iWidth * 3 + iManje;

                int iIndeks = 0;
                ///////////////////////////Sredjivanje bajtova u fejmu///

                for (int i = iStartY; i < iEndY; i++)
                {
                    for (int y = iStartX; y < iEndX; y++)
                    {
                        iIndeks = 54 + iIndeksGore - i * iPomeraj + y * 3;
                        if (y < iHeight / 3 & (i >= iHeight / 3 & i < 2 * iHeight / 3) |
                            y >= iHeight / 3 & y < 2 * iHeight / 3 |
                            y >= 2 * iHeight / 3 & y < iHeight & (i >= iHeight / 3 & i < 2 * iHeight / 3))
                        {
                            //NIsta!
                        }
                        else
                        {
                            bAllArray[iIndeks + 2] = bRedPozadina;
                            bAllArray[iIndeks + 1] = bGreenPozadina;
                            bAllArray[iIndeks] = bBluePozadina;
                        }
                    }
                }

                streamNoviZoom = new MemoryStream(bAllArray);
                bmpZoom = new Bitmap(streamNoviZoom);
            }

            return bmpZoom;
        }//void IzdvojFrejmRGBiPromeniVelicinu
        
        /// <summary>
        /// Copies brojbajtova bytes starting at pocetak. Zero gives an empty array, and running
        /// past the end of bIzvorni throws.
        /// </summary>
        private byte[] IskopirajIzNiza(byte[] bIzvorni, int pocetak, int brojbajtova)
		{
			byte[] bProme = new byte[brojbajtova];
			for (int i = 0; i < brojbajtova; i ++)
			{
				bProme[i] = bIzvorni[pocetak + i];
			}
			return bProme;
		}
		
		private byte[] DodajuBajtNiz(byte[] bOsnovni, byte[] bDodati)
		{
			byte[] bDodatiNiz = new byte[bOsnovni.Length + bDodati.Length];
			bOsnovni.CopyTo(bDodatiNiz, 0);
			bDodati .CopyTo(bDodatiNiz, bOsnovni.Length);
			return bDodatiNiz;
		}
	}
}
