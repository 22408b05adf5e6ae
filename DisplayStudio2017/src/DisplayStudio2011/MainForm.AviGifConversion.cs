using System;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Win32;
using DexterLib;
using JockerSoft.Media;
using Gif.Components;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {

		public bool AviuNekompresovaniFormat(string sFileName, int iTip)//iTip je 0 za animacije, a 1 za prelaze
		{
			bool bOK = true; 
			string sPutLib = "";
            if (iTip == 0) sPutLib = sPutanja + "\\Animations\\";
            if (iTip == 1) sPutLib = sPutanja + "\\Wipes\\";            
			int indi = sFileName.LastIndexOf("\\");
			// The library name is the source name with its last four characters (the ".avi"
			// extension) replaced by ".gif"; e.g. "C:\clips\run.avi" becomes "run.gif". The
			// content written under it is raw pixel data, not a GIF.
			string sPom = sFileName.Substring(indi + 1, sFileName.Length - 4 - indi - 1) + ".gif";
			sPom = sPutLib + sPom;

			AviFile.AviManager aviManager = null;
			AviFile.VideoStream aviss = null;
			try
			{
				aviManager = new AviFile.AviManager(sFileName, true);
				aviss = aviManager.GetVideoStream();
				// Streams under 16 bits per pixel are first exported to a temporary uncompressed
				// AVI next to the target, named target + ".avi", and reopened, so frames are read
				// from that copy.
				if (aviss.CountBitsPerPixel < 16)
				{
					//copy the old AVI file to a new file,
					//while decompressing to a raw AVI
					aviss.ExportStreamNekompresovan(sPom + ".avi");
					//close the old file
					aviManager = null;
					aviss = null;
					//open the new one
					aviManager = new AviFile.AviManager(sPom + ".avi", true);
					aviss = aviManager.GetVideoStream();
				}
			}
            catch
            {
				// Any failure opening or exporting removes the temporary AVI so no partial file is
				// left in the library folder.
				if (System.IO.File.Exists(sPom + ".avi"))
				{
					System.IO.File.Delete(sPom + ".avi");
				}
				bOK = false;
                MessageBox.Show(new Form { TopMost = true },sErrorinAVIFile, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			if (bOK == true)
			{
				bool bResize = false; //ovim se resava pitanje resajza frejmova aviju avtomatski, tipa da li da se automatski resizuje i da se ne pita ili da se pita da li zelis.
				bool bAutoResizeAvi = false;
				//ovde treba izvrsiti proveru da li je brejmova aviija manja ili veca od brejma displeja i to da li je identicna ili ne. Ako je viseka ili manja povbljemo poruku i zaustavljamo se.
				if (aviss.Width != iSirinaDispleja || aviss.Height != iVisinaDispleja)
				{
					bResize = true; //obavesni meni da pravi razliku u rezoluciji
					double dAviWidth = Convert.ToDouble(aviss.Width);
					double dAviHeight = Convert.ToDouble(aviss.Height);
					double dDispWidth = Convert.ToDouble(iSirinaDispleja);
					double dDispHeight = Convert.ToDouble(iVisinaDispleja);

					// Exact floating point equality of the two aspect ratios decides auto scaling;
					// e.g. 192x64 into 96x32 gives 3.0 both sides and scales silently, anything
					// else asks the user.
					if (((dAviWidth / dAviHeight) == (dDispWidth / dDispHeight)))
					{
						bAutoResizeAvi = true; //ukljuci automatski resize - bez provere od strane korisnika
					}
				}
                DialogResult dr;
                if(bResize==true && bAutoResizeAvi==false)
                {
                    Form frmOwner = new Form();
                    frmOwner.TopMost = true;
                    // Answering No leaves bOK false, so no frames are converted and nothing is
                    // written.
                    dr=MessageBox.Show(frmOwner ,sAviFileResolutionNotProportional+" "+sWidth+": "+aviss.Width.ToString()+" "+sHeight+": "+aviss.Height.ToString()+"\n"+ sDoYouWantToConvertThisFile + sWidth + ": " + iSirinaDispleja.ToString() + " " + sHeight + ": " + iVisinaDispleja.ToString(), sConvertThisFile, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        bOK = true;
                       
                    }

                    else
                    {
                        bOK = false;
                        aviManager.Close();
                        if (System.IO.File.Exists(sPom + ".avi"))
                        {
                            System.IO.File.Delete(sPom + ".avi");
                        }
                    }
                }                                        

            if (bOK == true)
            { 

				int pomBrojIzdvojenihFrejmova = aviss.CountFrames;
				Bitmap frame;

				aviss.GetFrameOpen();
				// Frames are appended in order into one buffer, so the output file is all frames
				// back to back with no header or frame count.
				byte[] pomNiz = new byte[0]; //pomocni niz koji pakuje sve podatke svih frejmova zajedno hronoloski

				for (int i = 0; i < pomBrojIzdvojenihFrejmova; i++)
				{
					frame = aviss.GetBitmap(i);
					// BMP stores rows bottom-up, and the raw data is taken straight from the saved
					// BMP, so the frame is flipped vertically first to make the stored row order
					// come out top-down.
					frame.RotateFlip(RotateFlipType.Rotate180FlipX); //Rotiranje slike za konvertovanje u Raw slicicu pikad mora da se rotira slika

					//u slucaju da se AVI file i displej ne poklapaju po rezoluciji resajzovati AVI file i to u dve nove bitap mape
					Bitmap frameResize;
					MemoryStream ms = new MemoryStream();
					if (bResize == true)
					{
						//resajzuj frejm i sacuvaj ga u pomocni, privremeni bitmap
						frameResize = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format32bppArgb);
						Graphics g = Graphics.FromImage(frameResize);
						Rectangle r1 = new Rectangle(0, 0, frame.Width, frame.Height);
						Rectangle r2 = new Rectangle(0, 0, frameResize.Width, frameResize.Height);
						// Nearest neighbour keeps pixels hard-edged, which suits a low resolution
						// sign better than blended pixels.
						g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
						g.DrawImage(frame, r2,r1, GraphicsUnit.Pixel);
						//konvertuj pomocni Bitmap u Raw Memory Stream
						if (tipdispleja == TipDispleja.BWW)
						{
							//konvertuj frame bitmapu u 1bpp
							ConvertToBpp convertMono = new ConvertToBpp();
							Bitmap resMono = convertMono.copyToBpp((Bitmap)frameResize, 1);
							ms = new MemoryStream();
							resMono.Save(ms, ImageFormat.Bmp);
						}
						if (tipdispleja == TipDispleja.Grayscale)
						{
							//konvertuj frame bitmapu u 8bpp
							ConvertToBpp convert8bpp = new ConvertToBpp();
							Bitmap resGray = convert8bpp.copyToBpp((Bitmap)frameResize, 8);
							ms = new MemoryStream();
							resGray.Save(ms, ImageFormat.Bmp);
						}
						if (tipdispleja == TipDispleja.RGB)
						{
							Bitmap input = frameResize;
							Bitmap output = new Bitmap(input.Width, input.Height, PixelFormat.Format24bppRgb);
							using (Graphics b = Graphics.FromImage(output))
							{
								b.DrawImage(input, new Rectangle(0, 0, output.Width, output.Height));
							}
							ms = new MemoryStream();
							output.Save(ms, ImageFormat.Bmp);

						}
					}
					//u slucaju da se AVI file i displej isti po rezoluciji
					else
					{
						if (tipdispleja == TipDispleja.BWW)
						{
							//konvertuj frame bitmapu u 1bpp
							ConvertToBpp convertMono = new ConvertToBpp();
							Bitmap resMono = convertMono.copyToBpp((Bitmap)frame, 1);
							ms = new MemoryStream();
							resMono.Save(ms, ImageFormat.Bmp);
						}
						if (tipdispleja == TipDispleja.Grayscale)
						{
							//konvertuj frame bitmapu u 8bpp
							ConvertToBpp convert8bpp = new ConvertToBpp();
							Bitmap resGray = convert8bpp.copyToBpp((Bitmap)frame, 8);
							ms = new MemoryStream();
							resGray.Save(ms, ImageFormat.Bmp);
						}
						if (tipdispleja == TipDispleja.RGB)
						{
							Bitmap input = frame;
							Bitmap output = new Bitmap(input.Width, input.Height, PixelFormat.Format24bppRgb);
							using (Graphics b = Graphics.FromImage(output))
							{
								b.DrawImage(input, new Rectangle(0, 0, output.Width, output.Height));
							}
							ms = new MemoryStream();
							output.Save(ms, ImageFormat.Bmp);

						}
					}


					if (tipdispleja == TipDispleja.BWW)
					{
						byte[] pomNizBytova = ms.ToArray();
						// In 1bpp mode the 62 bytes skipped are the 14-byte file header, the
						// 40-byte info header and a two-entry palette (2 x 4 bytes); only pixel
						// rows stay, bottom row first as BMP stores them.
						byte[] pomNiz2 = new byte[pomNizBytova.Length - 62];
						for (int o = 0; o < pomNiz2.Length; o++)
						{
							pomNiz2[o] = pomNizBytova[62 + o]; //odsisava se Bitmap Header
						}
						pomNiz = DodajuBajtNiz(pomNiz, pomNiz2); //dodaj trenutan frejm memory streama na ostale
					}
					if (tipdispleja == TipDispleja.Grayscale)
					{
						byte[] pomNizBytova = ms.ToArray();
						// In 8bpp mode the 1078 bytes skipped are 14 + 40 header bytes plus a
						// 256-entry palette (256 x 4 = 1024); what remains is one byte per pixel.
						byte[] pomNiz2 = new byte[pomNizBytova.Length - 1078];
						for (int o = 0; o < pomNiz2.Length; o++)
						{
							pomNiz2[o] = pomNizBytova[1078 + o]; //odsisava se Bitmap Header
						}
						pomNiz = DodajuBajtNiz(pomNiz, pomNiz2); //dodaj trenutan frejm memory streama na ostale
					}
					if (tipdispleja == TipDispleja.RGB)
					{
						byte[] pomNizBytova = ms.ToArray();
						// A 24bpp bitmap has no palette, so only the 14 + 40 = 54 header bytes
						// come off; rows keep any padding that BMP adds to reach a multiple of 4
						// bytes.
						byte[] pomNiz2 = new byte[pomNizBytova.Length - 54];
						for (int o = 0; o < pomNiz2.Length; o++)
						{
							pomNiz2[o] = pomNizBytova[54 + o]; //odsisava se Bitmap Header
						}
						pomNiz = DodajuBajtNiz(pomNiz, pomNiz2); //dodaj trenutan frejm memory streama na ostale
					}
				}
				//Snimanje konvertovanog Raw podatka u fajl

				FileStream fs = new FileStream(sPom, FileMode.Create);
				fs.Write(pomNiz, 0, pomNiz.Length);
				fs.Close();
				aviss.GetFrameClose();
				aviManager.Close();
				// The temporary uncompressed AVI is deleted only after the AVI manager is closed,
				// since the file is still open until then.
				if (System.IO.File.Exists(sPom + ".avi"))
				{
					System.IO.File.Delete(sPom + ".avi");
				}
				// sPom is reset to the bare file name because library entries are compared by name
				// without the folder and without their three-digit prefix.
				sPom = sFileName.Substring(indi + 1, sFileName.Length - 4 - indi - 1) + ".gif"; //Nazivfajla koji je spasen u  biblioteku gif falja

				if (iTip == 0) //da li je kopijra u biblioteku animacija
				{
					if (fajloviAnimacije != null) //da li je biblioteka animacija prazna ili nije
					{
						for (int i = 0; i < fajloviAnimacije.Length; i++)
						{
							// Library files carry a three-digit order prefix, so Substring(3)
							// strips it before comparing with the new name.
							if (fajloviAnimacije[i].Name.Substring(3) == sPom) //proverava novi fajl sa fajlovima u biblioteci
							{
								DialogResult dr2;
                                dr2 = MessageBox.Show(new Form { TopMost = true }, sOverwriteAnimationinLibraryText, sOverwriteAnimationinLibraryCaption,MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								// Overwrite deletes the old entry and renames the new file with
								// the old entry's index as its prefix, so it takes the old
								// position in the list.
								if (dr2 == DialogResult.Yes)
								{
									//prepisi postojeci fajl
									System.IO.File.Delete(fajloviAnimacije[i].FullName);
									string oldFileName = i.ToString().PadLeft(3, '0');
									FileRename(sPutLib + sPom,sPutLib + oldFileName + sPom);
									// bOK is set false after a name clash is resolved, so the
									// caller gets false even though the file was saved.
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(sPutLib);
									// The file list is reread after the rename so it reflects the
									// new file and the later checks see current names.
									fajloviAnimacije = d.GetFiles("*.gif");
									break;
								}
								else
								{
									// Starting at 2, j climbs until ProveraMedijasaDuplimImenom
									// returns false, giving a name like "run(2).gif" that is not
									// yet used.
									int j = 2;
									for (; ProveraMedijasaDuplimImenom(fajloviAnimacije, sPom, j); j++)
									{
									};
									string sPomm = sPom.Substring(0, sPom.LastIndexOf(".")) + "(" + j.ToString() + ")" + sPom.Substring(sPom.LastIndexOf("."));
									// The renamed copy is appended at the end, so the counter is
									// raised first and its new value becomes the prefix, e.g. 7
									// becomes "008".
									iBrojAnimacija++;
									string oldFileName = iBrojAnimacija.ToString().PadLeft(3, '0');
									
									FileRename(sPutLib + sPom,sPutLib + oldFileName + sPomm);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(sPutLib);
									fajloviAnimacije = d.GetFiles("*.gif");
									break;
								}
							}
						}
					}
				}
				if (iTip == 1) //da li je kopijra u biblioteku prelaza
				{
					if (fajloviPrelazi != null) //da li je biblioteka prelaza prazna ili nije
					{
						for (int i = 0; i < fajloviPrelazi.Length; i++)
						{
							if (fajloviPrelazi[i].Name.Substring(3) == sPom) //proverava novi fajl sa fajlovima u biblioteci
							{
								DialogResult dr2;
                                dr2 = MessageBox.Show(new Form { TopMost = true }, sOverwriteWipeinLibraryText, sOverwriteWipeinLibraryCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								if (dr2 == DialogResult.Yes)
								{
									//prepisi postojeci fajl
									System.IO.File.Delete(fajloviPrelazi[i].FullName);
									string oldFileName = i.ToString().PadLeft(3, '0');
									FileRename(sPutLib + sPom, sPutLib + oldFileName + sPom);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(sPutLib);
									fajloviPrelazi = d.GetFiles("*.gif");
									break;
								}
								else
								{
									int j = 2;
									for (; ProveraMedijasaDuplimImenom(fajloviPrelazi, sPom, j); j++)
									{
									};
									string sPomm = sPom.Substring(0, sPom.LastIndexOf(".")) + "(" + j.ToString() + ")" + sPom.Substring(sPom.LastIndexOf("."));
									iBrojPrelaza++;
									string oldFileName = iBrojPrelaza.ToString().PadLeft(3, '0');
									FileRename(sPutLib + sPom, sPutLib + oldFileName + sPomm);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(sPutLib);
									fajloviPrelazi = d.GetFiles("*.gif");
									break;
								}
							}
						}
					}
				}
			}
			}
			return bOK;
		}

        /// <summary>
        /// Writes a backup GIF of one library entry, animation for 0 and wipe for 1, at 33 ms per
        /// frame, looping forever. Colours are set to white and the cross shape is turned off while
        /// encoding, then restored from the current settings.
        /// </summary>
        private bool NekompresovaniFormatuGif(string sFileName, int indeks, int iTip)
		{
			bool bOK = true; 
			if (iTip == 0)
			{
				ListaAnimacijaIF[indeks].bRed = 255;
				ListaAnimacijaIF[indeks].bGreen = 255;
				ListaAnimacijaIF[indeks].bBlue = 255;
				ListaAnimacijaIF[indeks].bOblikKrsta = false;
				AnimatedGifEncoder e = new AnimatedGifEncoder();
				e.Start(sFileName);
				e.SetDelay(33);
				//-1:no repeat,0:always repeat
				e.SetRepeat(0);
				// The loop starts at frame 1, so frame 0 is never written to the GIF.
				for (int i = 1; i < ListaAnimacijaIF[indeks].iBrojFrejmova; i++)
				{
					e.AddFrame(ListaAnimacijaIF[indeks].IzdvojFrejm(i));
				}
				e.Finish();
				//vrati tekuce boje
				ListaAnimacijaIF[indeks].bRed = BojaPiksela.R;
				ListaAnimacijaIF[indeks].bGreen = BojaPiksela.G;
				ListaAnimacijaIF[indeks].bBlue = BojaPiksela.B;
				ListaAnimacijaIF[indeks].bOblikKrsta = bKrst;
			}
			if (iTip == 1)
			{
				//privremeno sve postavi na belo za potrebe snimanja backup-a
				ListaPrelazaIF[indeks].bRed = 255;
				ListaPrelazaIF[indeks].bGreen = 255;
				ListaPrelazaIF[indeks].bBlue = 255;
				ListaPrelazaIF[indeks].bOblikKrsta = false;
				AnimatedGifEncoder e = new AnimatedGifEncoder();
				e.Start(sFileName);
				e.SetDelay(33);
				//-1:no repeat,0:always repeat
				e.SetRepeat(0);
				for (int i = 1; i < ListaPrelazaIF[indeks].iBrojFrejmova; i++)
				{
					e.AddFrame(ListaPrelazaIF[indeks].IzdvojFrejm(i));
				}
				e.Finish();
				//vrati tekuce boje
				ListaPrelazaIF[indeks].bRed = BojaPiksela.R;
				ListaPrelazaIF[indeks].bGreen = BojaPiksela.G;
				ListaPrelazaIF[indeks].bBlue = BojaPiksela.B;
				ListaPrelazaIF[indeks].bOblikKrsta = bKrst;
			}
			return bOK;
		}

		/// <summary>
		/// GIF counterpart of the AVI import: same proportion check and prompt, then raw conversion
		/// into the library folder under the source file name, then the same name clash handling.
		/// Returns false on refusal and also after a clash was resolved.
		/// </summary>
		public bool GifuNekompresovaniFormat(string sFileName, int iTip)
		{
			bool bOK = true;
			bool bResize = false; //ovim se resava pitanje resajza frejmova aviju avtomatski, tipa da li da se automatski resizuje i da se ne pita ili da se pita da li zelis.
			bool bAutoResize = false;
			System.Drawing.Image image = System.Drawing.Image.FromFile(sFileName);

			if (image.Width != iSirinaDispleja || image.Height != iVisinaDispleja)
			{
				bResize = true; //obavesni meni da pravi razliku u rezoluciji
				double dAviWidth = Convert.ToDouble(image.Width);
				double dAviHeight = Convert.ToDouble(image.Height);
				double dDispWidth = Convert.ToDouble(iSirinaDispleja);
				double dDispHeight = Convert.ToDouble(iVisinaDispleja);

				if (((dAviWidth / dAviHeight) == (dDispWidth / dDispHeight)))
				{
					bAutoResize = true; //ukljuci automatski resize - bez provere od strane korisnika
				}
			}
            DialogResult dr;
            if (bResize == true && bAutoResize == false)
            {
                Form frmOwner = new Form();
                frmOwner.TopMost = true;
                dr = MessageBox.Show(frmOwner, sAviFileResolutionNotProportional + " " + sWidth + ": " + image.Width.ToString() + " " + sHeight + ": " + image.Height.ToString() + "\n" + sDoYouWantToConvertThisFile + sWidth + ": " + iSirinaDispleja.ToString() + " " + sHeight + ": " + iVisinaDispleja.ToString(), sConvertThisFile, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (dr == DialogResult.Yes)
				{
					bOK = true;
				}

				else
				{
					bOK = false;
				}
			}
			// The image is disposed before the file is opened again as a stream, because
			// Image.FromFile keeps the file locked while it is alive.
			image.Dispose();

			string spogif = "";
			if (iTip == 0) spogif = sPutanja + "\\Animations\\";
			if (iTip == 1) spogif = sPutanja + "\\Wipes\\";
			int iIndi = sFileName.LastIndexOf("\\");
			// Here the name keeps its original extension, unlike the AVI import which forces
			// ".gif".
			string sPomif = sFileName.Substring(iIndi + 1);
			sPomif = spogif + sPomif;
			if (bOK == true)
			{
				// Scaling goes through ResizeConverttoRawData whenever the sizes differ, whether
				// the ratio matched or the user agreed.
				if (bResize == true)
				{
					FileStream infs = new FileStream(sFileName, FileMode.Open, FileAccess.Read);
					FileStream outfs = new FileStream(sPomif, FileMode.Create);
					ResizeConverttoRawData(infs, outfs, iSirinaDispleja, iVisinaDispleja);
					infs.Close();
					outfs.Close();
				}
				else
				{
					FileStream infs = new FileStream(sFileName, FileMode.Open, FileAccess.Read);
					FileStream outfs = new FileStream(sPomif, FileMode.Create);
					ConverttoRawData(infs, outfs, iSirinaDispleja, iVisinaDispleja);
					infs.Close();
					outfs.Close();
				}

				sPomif = sFileName.Substring(iIndi + 1);
                if (iTip == 0 && fajloviAnimacije != null) //da li je kopijra u biblioteku animacija
				{
					if (fajloviAnimacije != null) //da li je biblioteka animacija prazna ili nije
					{
						for (int i = 0; i < fajloviAnimacije.Length; i++)
						{
							if (fajloviAnimacije[i].Name.Substring(3) == sPomif) //proverava novi fajl sa fajlovima u biblioteci
							{
                                dr = MessageBox.Show(new Form { TopMost = true }, sOverwriteAnimationinLibraryText, sOverwriteAnimationinLibraryCaption,MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								if (dr == DialogResult.Yes)
								{
									//prepisi postojeci fajl
									File.Delete(fajloviAnimacije[i].FullName);
									string sOldFileName = i.ToString().PadLeft(3, '0');
									FileRename(spogif + sPomif, spogif + sOldFileName + sPomif);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(spogif);
									fajloviAnimacije = d.GetFiles("*.gif");
									break;
								}
								else
								{
									int j = 2;
									for (; ProveraMedijasaDuplimImenom(fajloviAnimacije, sPomif, j); j++)
									{
									};
									string sPomm = sPomif.Substring(0, sPomif.LastIndexOf(".")) + "(" + j.ToString() + ")" + sPomif.Substring(sPomif.LastIndexOf("."));
									iBrojAnimacija++;
									string oldFileName = iBrojAnimacija.ToString().PadLeft(3, '0');
									FileRename(spogif + sPomif, spogif + oldFileName + sPomm);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(spogif);
									fajloviAnimacije = d.GetFiles("*.gif");
									break;
								}
							}
						}
					}
				}
				if (iTip == 1 && fajloviPrelazi != null) //da li je kopijra u biblioteku prelaza
				{
					if (fajloviPrelazi != null) //da li je biblioteka prelaza prazna ili nije
					{
						for (int i = 0; i < fajloviPrelazi.Length; i++)
						{
							if (fajloviPrelazi[i].Name.Substring(3) == sPomif) //proverava novi fajl sa fajlovima u biblioteci
							{
                                dr = MessageBox.Show(new Form { TopMost = true }, sOverwriteWipeinLibraryText, sOverwriteWipeinLibraryCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								if (dr == DialogResult.Yes)
								{
									//prepisi postojeci fajl
									File.Delete(fajloviPrelazi[i].FullName);
									string oldFileName = i.ToString().PadLeft(3, '0');
									FileRename(spogif + sPomif, spogif + oldFileName + sPomif);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(spogif);
									fajloviPrelazi = d.GetFiles("*.gif");
									break;
								}
								else
								{
									int j = 2;
									for (; ProveraMedijasaDuplimImenom(fajloviPrelazi, sPomif, j); j++)
									{
									};
									string sPomm = sPomif.Substring(0, sPomif.LastIndexOf(".")) + "(" + j.ToString() + ")" + sPomif.Substring(sPomif.LastIndexOf("."));
									iBrojPrelaza++;
									string oldFileName = iBrojPrelaza.ToString().PadLeft(3, '0');
									FileRename(spogif + sPomif, spogif + oldFileName + sPomm);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(spogif);
									fajloviPrelazi = d.GetFiles("*.gif");
									break;
								}
							}
						}
					}
				}
			}

			return bOK;
		}
	}
}
