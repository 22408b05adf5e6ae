/*
 * Converts images and animations into the pixel layouts the display editor works with, and fills
 * the library panel with animation and transition tiles. The four bitmap methods share one
 * pattern. The bitmap is saved as a BMP so its bottom-up pixel rows can be taken from after the
 * header, and the rows are edited in a byte array indexed by column and row. The array is then
 * copied back over the locked bits, and the vertical flip this causes is undone with RotateFlip.
 * UcitajAnimacijaPrelaz decodes a file by its first-byte type into an IzdvajanjeFrejmova holding
 * raw frames sized for the current tipdispleja, and KonvertujAnimacije and KonvertujPrelaze run it
 * over every listed file. The GIF methods decode a GIF with GifDecoder and write either a new GIF
 * or concatenated raw frames.
 */
using DisplayStudio2017.Properties;
using LORSATRO;
using Gif.Components;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DisplayStudio2017
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Tints the image's grayscale brightness white and, when bKrst is set, paints everything
		/// outside a plus-shaped area with the background colour. The pixel index uses
		/// iSirinaDispleja as the row width, so the bitmap is expected to be that wide and at least
		/// iVisinaDispleja tall. The bitmap passed in is changed in place and returned.
		/// </summary>
		private Bitmap PretvoriUKrstPrikazIPromeniBojuGrayscalePasteBufferDrugaRezolucija(Bitmap bmpUlaz)
		{
			MemoryStream memoryStream = new MemoryStream();
			// Saving as BMP gives the pixel rows bottom-up after a 54-byte header (a 14-byte file
			// header plus a 40-byte info header). Each row is padded to 4 bytes, the same padding
			// the 24bpp Stride uses.
			bmpUlaz.Save(memoryStream, ImageFormat.Bmp);
			byte[] array = memoryStream.ToArray();
			memoryStream.Dispose();
			Rectangle rect = new Rectangle(0, 0, bmpUlaz.Width, bmpUlaz.Height);
			BitmapData bitmapData = bmpUlaz.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			IntPtr scan = bitmapData.Scan0;
			int num = bitmapData.Stride * bmpUlaz.Height;
			byte[] array2 = new byte[num];
			int num2 = bitmapData.Stride - bmpUlaz.Width * 3;
			int i = 0;
			int num3 = 0;
			// Copies exactly Stride × Height bytes, starting just after the header.
			for (i = 0; i < num; i++)
			{
				array2[i] = array[54 + i];
			}
			i = 0;
			int num7 = 0;
			// num9 is the byte length of one row. For a display 30 pixels wide in a 30-pixel
			// bitmap, that is 90 bytes plus 2 bytes of Stride padding, giving 92.
			int num9 = iSirinaDispleja * 3 + num2;
			int num10 = 3;
			double num12 = 0.0;
			// All three multipliers are 255, so the result is a gray of the source brightness.
			byte b = byte.MaxValue;
			byte b2 = byte.MaxValue;
			byte b3 = byte.MaxValue;
			if (!bKrst)
			{
				for (i = 0; i < iSirinaDispleja; i++)
				{
					num3 = 0;
					while (num3 < iVisinaDispleja)
					{
						num7 = num3 * num9 + i * num10;
						// Brightness is read from the blue byte alone and scaled by 1/256. A blue
						// of 128 gives 0.5, so each channel becomes 0.5 × 255 = 127; a blue of 255
						// maps to 254.
						num12 = (double)array2[num7] / 256.0;
						array2[num7 + 2] = (byte)(num12 * (double)(int)b);
						array2[num7 + 1] = (byte)(num12 * (double)(int)b2);
						array2[num7] = (byte)(num12 * (double)(int)b3);
						num3++;
					}
				}
			}
			else
			{
				for (i = 0; i < iSirinaDispleja; i++)
				{
					num3 = 0;
					while (num3 < iVisinaDispleja)
					{
						num7 = num3 * num9 + i * num10;
						// The plus shape is measured in thirds of the height, for both columns and
						// rows. With a height of 96, columns 0 to 31 and 64 to 95 keep only rows
						// 32 to 63, columns 32 to 63 keep every row, and columns from 96 on fall
						// to the background.
						if ((i < iVisinaDispleja / 3 && num3 >= iVisinaDispleja / 3 && num3 < 2 * iVisinaDispleja / 3) | (i >= iVisinaDispleja / 3 && i < 2 * iVisinaDispleja / 3) | (i >= 2 * iVisinaDispleja / 3 && i < iVisinaDispleja && num3 >= iVisinaDispleja / 3 && num3 < 2 * iVisinaDispleja / 3))
						{
							num12 = (double)array2[num7] / 256.0;
							array2[num7 + 2] = (byte)(num12 * (double)(int)b);
							array2[num7 + 1] = (byte)(num12 * (double)(int)b2);
							array2[num7] = (byte)(num12 * (double)(int)b3);
						}
						else
						{
							array2[num7 + 2] = RbojaPozadine;
							array2[num7 + 1] = GbojaPozadine;
							array2[num7] = BbojaPozadine;
						}
						num3++;
					}
				}
			}
			// Copying bottom-up rows to the top-down Scan0 turns the image upside down.
			// Rotate180FlipX is a vertical flip, so it restores the orientation.
			Marshal.Copy(array2, 0, scan, num);
			bmpUlaz.UnlockBits(bitmapData);
			bmpUlaz.RotateFlip(RotateFlipType.Rotate180FlipX);
			return bmpUlaz;
		}

		/// <summary>
		/// Follows the same steps as the white version, but the brightness tints BojaPiksela
		/// instead of white. A blue of 128 with a pixel colour of (255, 0, 0) gives (127, 0, 0).
		/// </summary>
		private Bitmap PretvoriUKrstPrikazIPromeniBojuGrayscale(Bitmap bmpUlaz)
		{
			MemoryStream memoryStream = new MemoryStream();
			bmpUlaz.Save(memoryStream, ImageFormat.Bmp);
			byte[] array = memoryStream.ToArray();
			memoryStream.Dispose();
			Rectangle rect = new Rectangle(0, 0, bmpUlaz.Width, bmpUlaz.Height);
			BitmapData bitmapData = bmpUlaz.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			IntPtr scan = bitmapData.Scan0;
			int num = bitmapData.Stride * bmpUlaz.Height;
			byte[] array2 = new byte[num];
			int num2 = bitmapData.Stride - bmpUlaz.Width * 3;
			int i = 0;
			int num3 = 0;
			for (i = 0; i < num; i++)
			{
				array2[i] = array[54 + i];
			}
			i = 0;
			int num7 = 0;
			int num9 = iSirinaDispleja * 3 + num2;
			int num10 = 3;
			double num12 = 0.0;
			byte b = BojaPiksela.R;
			byte b2 = BojaPiksela.G;
			byte b3 = BojaPiksela.B;
			if (!bKrst)
			{
				for (i = 0; i < iSirinaDispleja; i++)
				{
					num3 = 0;
					while (num3 < iVisinaDispleja)
					{
						num7 = num3 * num9 + i * num10;
						num12 = (double)array2[num7] / 256.0;
						array2[num7 + 2] = (byte)(num12 * (double)(int)b);
						array2[num7 + 1] = (byte)(num12 * (double)(int)b2);
						array2[num7] = (byte)(num12 * (double)(int)b3);
						num3++;
					}
				}
			}
			else
			{
				for (i = 0; i < iSirinaDispleja; i++)
				{
					num3 = 0;
					while (num3 < iVisinaDispleja)
					{
						num7 = num3 * num9 + i * num10;
						if ((i < iVisinaDispleja / 3 && num3 >= iVisinaDispleja / 3 && num3 < 2 * iVisinaDispleja / 3) | (i >= iVisinaDispleja / 3 && i < 2 * iVisinaDispleja / 3) | (i >= 2 * iVisinaDispleja / 3 && i < iVisinaDispleja && num3 >= iVisinaDispleja / 3 && num3 < 2 * iVisinaDispleja / 3))
						{
							num12 = (double)array2[num7] / 256.0;
							array2[num7 + 2] = (byte)(num12 * (double)(int)b);
							array2[num7 + 1] = (byte)(num12 * (double)(int)b2);
							array2[num7] = (byte)(num12 * (double)(int)b3);
						}
						else
						{
							array2[num7 + 2] = RbojaPozadine;
							array2[num7 + 1] = GbojaPozadine;
							array2[num7] = BbojaPozadine;
						}
						num3++;
					}
				}
			}
			Marshal.Copy(array2, 0, scan, num);
			bmpUlaz.UnlockBits(bitmapData);
			bmpUlaz.RotateFlip(RotateFlipType.Rotate180FlipX);
			return bmpUlaz;
		}

		/// <summary>
		/// Leaves the pixels inside the plus shape as they are and sets every pixel outside it to
		/// the background colour. It applies the cross whether or not bKrst is set.
		/// </summary>
		private Bitmap PretvoriUKrstRGB(Bitmap bmpUlaz)
		{
			MemoryStream memoryStream = new MemoryStream();
			bmpUlaz.Save(memoryStream, ImageFormat.Bmp);
			byte[] array = memoryStream.ToArray();
			memoryStream.Dispose();
			Rectangle rect = new Rectangle(0, 0, bmpUlaz.Width, bmpUlaz.Height);
			BitmapData bitmapData = bmpUlaz.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			IntPtr scan = bitmapData.Scan0;
			int num = bitmapData.Stride * bmpUlaz.Height;
			byte[] array2 = new byte[num];
			int num2 = bitmapData.Stride - bmpUlaz.Width * 3;
			int i = 0;
			int num3 = 0;
			for (i = 0; i < num; i++)
			{
				array2[i] = array[54 + i];
			}
			i = 0;
			int num7 = 0;
			int num9 = iSirinaDispleja * 3 + num2;
			int num10 = 3;
			for (i = 0; i < iSirinaDispleja; i++)
			{
				num3 = 0;
				while (num3 < iVisinaDispleja)
				{
					num7 = num3 * num9 + i * num10;
					// The empty branch keeps the pixel unchanged; the condition is the same one
					// the grayscale methods use.
					if ((i < iVisinaDispleja / 3 && num3 >= iVisinaDispleja / 3 && num3 < 2 * iVisinaDispleja / 3) | (i >= iVisinaDispleja / 3 && i < 2 * iVisinaDispleja / 3) | (i >= 2 * iVisinaDispleja / 3 && i < iVisinaDispleja && num3 >= iVisinaDispleja / 3 && num3 < 2 * iVisinaDispleja / 3))
					{
					}
					else
					{
						array2[num7 + 2] = RbojaPozadine;
						array2[num7 + 1] = GbojaPozadine;
						array2[num7] = BbojaPozadine;
					}
					num3++;
				}
			}
			Marshal.Copy(array2, 0, scan, num);
			bmpUlaz.UnlockBits(bitmapData);
			bmpUlaz.RotateFlip(RotateFlipType.Rotate180FlipX);
			return bmpUlaz;
		}

		/// <summary>
		/// Recolours the image to a single colour: every pixel with any non-zero channel becomes
		/// BojaPiksela, and pure black stays black. A dim (1, 0, 0) therefore turns fully lit. It
		/// uses the same BMP round trip and flip as the methods above.
		/// </summary>
		private Bitmap PromeniBojuSlike(Bitmap bmpUlaz)
		{
			MemoryStream memoryStream = new MemoryStream();
			bmpUlaz.Save(memoryStream, ImageFormat.Bmp);
			byte[] array = memoryStream.ToArray();
			memoryStream.Dispose();
			Rectangle rect = new Rectangle(0, 0, bmpUlaz.Width, bmpUlaz.Height);
			BitmapData bitmapData = bmpUlaz.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			IntPtr scan = bitmapData.Scan0;
			int num = bitmapData.Stride * bmpUlaz.Height;
			byte[] array2 = new byte[num];
			int num2 = bitmapData.Stride - bmpUlaz.Width * 3;
			int i = 0;
			int num3 = 0;
			for (i = 0; i < num; i++)
			{
				array2[i] = array[54 + i];
			}
			i = 0;
			int num7 = 0;
			int num9 = iSirinaDispleja * 3 + num2;
			int num10 = 3;
			byte b = BojaPiksela.R;
			byte b2 = BojaPiksela.G;
			byte b3 = BojaPiksela.B;
			for (i = 0; i < iSirinaDispleja; i++)
			{
				num3 = 0;
				while (num3 < iVisinaDispleja)
				{
					num7 = num3 * num9 + i * num10;
					if (array2[num7 + 2] > 0 || array2[num7 + 1] > 0 || array2[num7] > 0)
					{
						array2[num7 + 2] = b;
						array2[num7 + 1] = b2;
						array2[num7] = b3;
					}
					num3++;
				}
			}
			Marshal.Copy(array2, 0, scan, num);
			bmpUlaz.UnlockBits(bitmapData);
			bmpUlaz.RotateFlip(RotateFlipType.Rotate180FlipX);
			return bmpUlaz;
		}

		private void KonvertujAnimacije()
		{
			// The three lists are cleared first so that the frames loaded into ListaAnimacijaIF
			// line up with the indices of fajloviAnimacije, which the library tiles store as
			// IndeksMedija.
			ListaAnimacija.Clear();
			ListaAnimacijaIF.Clear();
			ListaAnimacija2.Clear();
			for (int i = 0; i < iBrojAnimacija; i++)
			{
				ListaAnimacijaIF.Add(UcitajAnimacijaPrelaz(fajloviAnimacije[i].FullName));
				// Count - 1 is the item just added, which equals index i since the list started
				// empty. The frame count goes into the per-animation array, and both the library
				// and timeline counters restart at zero.
				iGifBrFrAnimacija[i] = ListaAnimacijaIF[ListaAnimacijaIF.Count - 1].iBrojFrejmova;
				iGifTrFrAnimacijaLibrary[i] = 0;
				iGifTrFrAnimacijaTimeline[i] = 0;
				// Records whether the cross layout was active when the frames were loaded.
				ListaAnimacijaIF[i].bOblikKrsta = bKrst;
			}
		}

		/// <summary>
		/// Adds one library tile for each animation file. The same handlers go on the tile, its
		/// picture and its label, so a click, move, double-click or drop on any part of the tile
		/// reaches the same code. IndeksMedija links the tile back to its position in
		/// fajloviAnimacije.
		/// </summary>
		public void UbaciAnimacijeuListu()
		{
			for (int i = 0; i < iBrojAnimacija; i++)
			{
				LibraryObjekat libraryObjekat = new LibraryObjekat();
				libraryObjekat.Name = "Animacija" + i;
				libraryObjekat.form1 = this;
				libraryObjekat.BackColor = Color.White;
				libraryObjekat.Labela.Text = fajloviAnimacije[i].Name;
				libraryObjekat.MouseClick += sil_MouseClick;
				libraryObjekat.Slika.MouseClick += sil_MouseClick;
				libraryObjekat.Labela.MouseClick += sil_MouseClick;
				libraryObjekat.MouseMove += sil_MouseMove;
				libraryObjekat.Slika.MouseMove += sil_MouseMove;
				libraryObjekat.Labela.MouseMove += sil_MouseMove;
				libraryObjekat.MouseDoubleClick += sil_MouseDoubleClick;
				libraryObjekat.Slika.MouseDoubleClick += sil_MouseDoubleClick;
				libraryObjekat.Labela.MouseDoubleClick += sil_MouseDoubleClick;
				libraryObjekat.AllowDrop = true;
				libraryObjekat.DragEnter += sil_DragEnter;
				libraryObjekat.Slika.DragEnter += sil_DragEnter;
				libraryObjekat.Labela.DragEnter += sil_DragEnter;
				libraryObjekat.DragDrop += sil_DragDrop;
				libraryObjekat.Slika.DragDrop += sil_DragDrop;
				libraryObjekat.Labela.DragDrop += sil_DragDrop;
				libraryObjekat.ContextMenuStrip = cmsLibrary;
				libraryObjekat.TipElementa = "Animacija";
				libraryObjekat.IndeksMedija = i;
				libraryObjekat.MediaFile = fajloviAnimacije[i].Name;
				libraryObjekat.PodesiDimenzije();
				flpLibrary.Controls.Add(libraryObjekat);
			}
		}

		/// <summary>
		/// Works like KonvertujAnimacije but for transition files, and does not set the cross flag.
		/// </summary>
		private void KonvertujPrelaze()
		{
			ListaPrelaza.Clear();
			ListaPrelazaIF.Clear();
			ListaPrelaza2.Clear();
			for (int i = 0; i < iBrojPrelaza; i++)
			{
				ListaPrelazaIF.Add(UcitajAnimacijaPrelaz(fajloviPrelazi[i].FullName));
				iGifBrFrPrelaza[i] = ListaPrelazaIF[ListaPrelazaIF.Count - 1].iBrojFrejmova;
				iGifTrFrPrelazaLibrary[i] = 0;
				iGifTrFrPrelazaTimeline[i] = 0;
			}
		}

		/// <summary>
		/// Adds tiles for the built-in transitions, which have no file. IndeksMedija is -1 and
		/// IndeksUgradjenogPrelaza carries the transition's number, the reverse of the pairing file
		/// transitions use. Every tile shows image 5 of ilSlike and is numbered from 1 in its
		/// label.
		/// </summary>
		public void UbaciUgradjenePrelazeuListu()
		{
			for (int i = 0; i < iBrojUgradjenihPrelaza; i++)
			{
				LibraryObjekat libraryObjekat = new LibraryObjekat();
				libraryObjekat.Name = "UgradjeniPrelaz" + i;
				libraryObjekat.form1 = this;
				libraryObjekat.BackColor = Color.White;
				libraryObjekat.Labela.Text = "Embedded " + (i + 1);
				libraryObjekat.Slika.Image = ilSlike.Images[5];
				libraryObjekat.MouseClick += sil_MouseClick;
				libraryObjekat.Slika.MouseClick += sil_MouseClick;
				libraryObjekat.Labela.MouseClick += sil_MouseClick;
				libraryObjekat.MouseMove += sil_MouseMove;
				libraryObjekat.Slika.MouseMove += sil_MouseMove;
				libraryObjekat.Labela.MouseMove += sil_MouseMove;
				libraryObjekat.MouseDoubleClick += sil_MouseDoubleClick;
				libraryObjekat.Slika.MouseDoubleClick += sil_MouseDoubleClick;
				libraryObjekat.Labela.MouseDoubleClick += sil_MouseDoubleClick;
				libraryObjekat.DragEnter += sil_DragEnter;
				libraryObjekat.Slika.DragEnter += sil_DragEnter;
				libraryObjekat.Labela.DragEnter += sil_DragEnter;
				libraryObjekat.DragDrop += sil_DragDrop;
				libraryObjekat.Slika.DragDrop += sil_DragDrop;
				libraryObjekat.Labela.DragDrop += sil_DragDrop;
				libraryObjekat.ContextMenuStrip = cmsLibrary;
				libraryObjekat.TipElementa = "Prelaz";
				libraryObjekat.IndeksMedija = -1;
				libraryObjekat.IndeksUgradjenogPrelaza = i;
				flpLibrary.Controls.Add(libraryObjekat);
			}
		}

		/// <summary>
		/// File transitions set IndeksMedija to the file index and IndeksUgradjenogPrelaza to -1,
		/// the reverse of built-in ones.
		/// </summary>
		public void UbaciPrelazeuListu()
		{
			for (int i = 0; i < iBrojPrelaza; i++)
			{
				LibraryObjekat libraryObjekat = new LibraryObjekat();
				libraryObjekat.Name = "Prelaz" + i;
				libraryObjekat.form1 = this;
				libraryObjekat.BackColor = Color.White;
				libraryObjekat.Labela.Text = fajloviPrelazi[i].Name;
				libraryObjekat.MouseClick += sil_MouseClick;
				libraryObjekat.Slika.MouseClick += sil_MouseClick;
				libraryObjekat.Labela.MouseClick += sil_MouseClick;
				libraryObjekat.MouseMove += sil_MouseMove;
				libraryObjekat.Slika.MouseMove += sil_MouseMove;
				libraryObjekat.Labela.MouseMove += sil_MouseMove;
				libraryObjekat.MouseDoubleClick += sil_MouseDoubleClick;
				libraryObjekat.Slika.MouseDoubleClick += sil_MouseDoubleClick;
				libraryObjekat.Labela.MouseDoubleClick += sil_MouseDoubleClick;
				libraryObjekat.AllowDrop = true;
				libraryObjekat.DragEnter += sil_DragEnter;
				libraryObjekat.Slika.DragEnter += sil_DragEnter;
				libraryObjekat.Labela.DragEnter += sil_DragEnter;
				libraryObjekat.DragDrop += sil_DragDrop;
				libraryObjekat.Slika.DragDrop += sil_DragDrop;
				libraryObjekat.Labela.DragDrop += sil_DragDrop;
				libraryObjekat.ContextMenuStrip = cmsLibrary;
				libraryObjekat.TipElementa = "Prelaz";
				libraryObjekat.IndeksMedija = i;
				libraryObjekat.IndeksUgradjenogPrelaza = -1;
				libraryObjekat.MediaFile = fajloviPrelazi[i].Name;
				libraryObjekat.PodesiDimenzije();
				flpLibrary.Controls.Add(libraryObjekat);
			}
		}

		/// <summary>
		/// Loads an image, re-encodes it as a GIF in memory and disposes the original, so the
		/// returned image no longer depends on the file. GDI+ needs the stream to stay open for the
		/// returned image's lifetime, which is why the stream is not disposed here.
		/// </summary>
		private Image AnimacijaKon(string sFileName)
		{
			Image image = null;
			image = Image.FromFile(sFileName);
			MemoryStream memoryStream = new MemoryStream();
			image.Save(memoryStream, ImageFormat.Gif);
			image.Dispose();
			byte[] buffer = memoryStream.ToArray();
			Stream stream = new MemoryStream(buffer);
			return Image.FromStream(stream);
		}

		/// <summary>
		/// Reads a display file whose first byte is its type. It returns the file's frames
		/// decompressed and laid out for the current display type, together with the width, height
		/// and frame count.
		/// </summary>
		public IzdvajanjeFrejmova UcitajAnimacijaPrelaz(string sFileName)
		{
			IzdvajanjeFrejmova izdvajanjeFrejmova = new IzdvajanjeFrejmova();
			byte[] array = File.ReadAllBytes(sFileName);
			byte[] dataBytes = DMVFile.getDataBytes(array, array[0]);
			byte b = array[1];
			byte b2 = array[2];
			int num;
			int num2;
			bool bSlika = false;
			// Older non-image files have no size of their own, so they take the display size from
			// the settings.
			if (DMVFile.isOldFileType(array[0]) && !DMVFile.isImage(array[0]))
			{
				num = Settings.Default.SirinaDispleja;
				num2 = Settings.Default.VisinaDispleja;
			}
			else if (DMVFile.isImage(array[0]))
			{
				// Bytes 1 and 2 give the image size in a type-dependent way. For types 5 and 11,
				// byte 1 is multiplied by 8, so 10 and 16 mean 80 × 16. Type 12 also doubles the
				// height, giving 80 × 32. Types 21, 32, 22 and 1 store the width and height
				// directly. Any other image type uses the settings.
				int tipFajla = array[0];
				if (tipFajla == 5 || tipFajla == 11)
				{
					num = b * 8;
					num2 = b2;
				}
				else if (tipFajla == 12)
				{
					num = b * 8;
					num2 = b2 * 2;
				}
				else if (tipFajla == 21 || tipFajla == 32 || tipFajla == 22 || tipFajla == 1)
				{
					num = b;
					num2 = b2;
				}
				else
				{
					num = Settings.Default.SirinaDispleja;
					num2 = Settings.Default.VisinaDispleja;
				}
			}
			else
			{
				// Other files store width and height as big-endian 16-bit values at bytes 33 to
				// 36; for example, bytes 0x01 and 0x40 give 320.
				num = array[33] * 256 + array[34];
				num2 = array[35] * 256 + array[36];
			}
			// Bytes 1 and 2, read as one big-endian number, are passed to the decompressor; an
			// image is given 1 instead.
			int num3 = (int)b * 256 + (int)b2;
			if (DMVFile.isImage(array[0]))
			{
				num3 = 1;
			}
			int num4 = 0;
			// num4 selects the decoding mode: 0 for black-and-white animations, wipes and images,
			// and 1 for the rest. For images the black-and-white check runs last, so it wins if a
			// type also counts as 2C or RGB. Image types that match none of the three checks keep
			// 0.
			if (DMVFile.isAnimation(array[0]) || DMVFile.isWipe(array[0]))
			{
				num4 = ((!DMVFile.isBWAnimWipe(array[0])) ? 1 : 0);
			}
			else
			{
				bSlika = true;
				if (DMVFile.is2CImage(array[0]) || DMVFile.isRGBImage(array[0]))
				{
					num4 = 1;
				}
				if (DMVFile.isBWImage(array[0]))
				{
					num4 = 0;
				}
			}
			izdvajanjeFrejmova.bRawData = LORSATROController.DecompressAnimationOld(dataBytes, num4, num, num2, num3, bSlika);
			if (num4 == 0 && tipdispleja != TipDispleja.BW)
			{
				// A 1C file decodes to 1 bit a pixel, rows padded to 32 pixels. On RGB and
				// Grayscale its frames are given in the display's layout below: a lit bit becomes
				// white, 3 bytes on RGB and 1 on Grayscale, rows padded to 4 pixels.
				int iBajtova = (tipdispleja == TipDispleja.RGB) ? 3 : 1;
				// Worked example for width 42 on RGB: a 1C row is ceil(42/32) × 4 = 8 bytes, and
				// an output row is 44 pixels × 3 = 132 bytes. Output byte 125 lies in row 0,
				// column 125 / 3 = 41, so it reads source byte 5 with mask 0x80 >> 1 = 0x40.
				// Columns 42 and 43 are padding and stay 0.
				int iRed1C = (int)(Math.Ceiling((double)num / 32.0) * 4.0);
				int iRed = (int)(Math.Ceiling((double)num / 4.0) * 4.0) * iBajtova;
				// The output holds one new row for each whole 1C row; any trailing partial row is
				// dropped by the integer division.
				byte[] array2 = new byte[izdvajanjeFrejmova.bRawData.Length / iRed1C * iRed];
				for (int i = 0; i < array2.Length; i++)
				{
					int kolona = i % iRed / iBajtova;
					if (kolona < num && (izdvajanjeFrejmova.bRawData[i / iRed * iRed1C + kolona / 8] & (0x80 >> kolona % 8)) != 0)
					{
						array2[i] = 0xFF;
					}
				}
				izdvajanjeFrejmova.bRawData = array2;
			}
			// The frames keep the size the file's header gives, which may differ from the display's.
			izdvajanjeFrejmova.iSirinaDispleja = num;
			izdvajanjeFrejmova.iVisinaDispleja = num2;
			// Frame count is the data length divided by one frame's bytes. On BW each row is
			// padded to 32 pixels at 1 bit each, so width 40 and height 16 give 64 × 16 / 8 = 128
			// bytes a frame, and 1280 bytes hold 10 frames.
			if (tipdispleja == TipDispleja.BW)
			{
				int num5 = (int)(Math.Ceiling((double)num / 32.0) * 32.0);
				izdvajanjeFrejmova.iBrojFrejmova = izdvajanjeFrejmova.bRawData.Length / (num2 * num5 / 8);
				izdvajanjeFrejmova.bRed = BojaPiksela.R;
				izdvajanjeFrejmova.bGreen = BojaPiksela.G;
				izdvajanjeFrejmova.bBlue = BojaPiksela.B;
			}
			else if (tipdispleja == TipDispleja.Grayscale)
			{
				// Grayscale uses one byte a pixel, with rows padded to 4 pixels, so width 42 and
				// height 16 give 44 × 16 = 704 bytes a frame.
				int num5 = (int)(Math.Ceiling((double)num / 4.0) * 4.0);
				izdvajanjeFrejmova.iBrojFrejmova = izdvajanjeFrejmova.bRawData.Length / (num2 * num5);
				izdvajanjeFrejmova.bRed = BojaPiksela.R;
				izdvajanjeFrejmova.bGreen = BojaPiksela.G;
				izdvajanjeFrejmova.bBlue = BojaPiksela.B;
			}
			else if (tipdispleja == TipDispleja.RGB)
			{
				// RGB uses three bytes a pixel. It leaves the colour fields as the new object had
				// them.
				int num5 = (int)(Math.Ceiling((double)num / 4.0) * 4.0);
				izdvajanjeFrejmova.iBrojFrejmova = izdvajanjeFrejmova.bRawData.Length / (num2 * num5 * 3);
			}
			return izdvajanjeFrejmova;
		}

		/// <summary>
		/// Reads a file of raw frames with no header and no decompression, sized by the
		/// paste-buffer fields rather than by anything in the file. It counts whole frames with the
		/// same per-type formulas as UcitajAnimacijaPrelaz. BW and Grayscale frames get white as
		/// their colour rather than BojaPiksela.
		/// </summary>
		public IzdvajanjeFrejmova UcitajAnimacijaPrelazPasteBufferDrugaRezolucija(string sFileName)
		{
			IzdvajanjeFrejmova izdvajanjeFrejmova = new IzdvajanjeFrejmova();
			izdvajanjeFrejmova.iVisinaDispleja = iPasteBufferVisinaDispleja;
			izdvajanjeFrejmova.iSirinaDispleja = iPasteBufferSirinaDispleja;
			FileStream fileStream = new FileStream(sFileName, FileMode.Open);
			izdvajanjeFrejmova.bRawData = new byte[fileStream.Length];
			fileStream.Read(izdvajanjeFrejmova.bRawData, 0, izdvajanjeFrejmova.bRawData.Length);
			fileStream.Close();
			if (tipdispleja == TipDispleja.BW)
			{
				int num = (int)(Math.Ceiling((double)iPasteBufferSirinaDispleja / 32.0) * 32.0);
				izdvajanjeFrejmova.iBrojFrejmova = izdvajanjeFrejmova.bRawData.Length / (iPasteBufferVisinaDispleja * num / 8);
				izdvajanjeFrejmova.bRed = byte.MaxValue;
				izdvajanjeFrejmova.bGreen = byte.MaxValue;
				izdvajanjeFrejmova.bBlue = byte.MaxValue;
			}
			else if (tipdispleja == TipDispleja.Grayscale)
			{
				int num = (int)(Math.Ceiling((double)iPasteBufferSirinaDispleja / 4.0) * 4.0);
				izdvajanjeFrejmova.iBrojFrejmova = izdvajanjeFrejmova.bRawData.Length / (iPasteBufferVisinaDispleja * num);
				izdvajanjeFrejmova.bRed = byte.MaxValue;
				izdvajanjeFrejmova.bGreen = byte.MaxValue;
				izdvajanjeFrejmova.bBlue = byte.MaxValue;
			}
			else if (tipdispleja == TipDispleja.RGB)
			{
				int num = (int)(Math.Ceiling((double)iPasteBufferSirinaDispleja / 4.0) * 4.0);
				izdvajanjeFrejmova.iBrojFrejmova = izdvajanjeFrejmova.bRawData.Length / (iPasteBufferVisinaDispleja * num * 3);
			}
			return izdvajanjeFrejmova;
		}

		/// <summary>
		/// Decodes a GIF, scales every frame to width × height and converts it with
		/// KonvertujuCrnoBelo. The frames are written as a new GIF to outStream with a delay of 100
		/// ms a frame and endless looping.
		/// </summary>
		public void ResizeConvertBW(FileStream inStream, FileStream outStream, int width, int height)
		{
			GifDecoder gifDecoder = new GifDecoder();
			gifDecoder.Read(inStream);
			AnimatedGifEncoder animatedGifEncoder = new AnimatedGifEncoder();
			animatedGifEncoder.SetSize(width, height);
			animatedGifEncoder.SetDelay(100);
			animatedGifEncoder.SetRepeat(0);
			animatedGifEncoder.Start(outStream);
			for (int i = 0; i < gifDecoder.GetFrameCount(); i++)
			{
				Bitmap bitmap = (Bitmap)gifDecoder.GetFrame(i);
				Bitmap bitmap2 = new Bitmap(width, height, PixelFormat.Format24bppRgb);
				Graphics graphics = Graphics.FromImage(bitmap2);
				Rectangle srcRect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
				Rectangle destRect = new Rectangle(0, 0, bitmap2.Width, bitmap2.Height);
				// Nearest-neighbour scaling copies source pixels without blending, so no
				// intermediate colours appear at edges. The whole source frame is stretched to
				// fill the target, without keeping its aspect ratio.
				graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
				graphics.DrawImage(bitmap, destRect, srcRect, GraphicsUnit.Pixel);
				Bitmap image = KonvertujuCrnoBelo(bitmap2);
				animatedGifEncoder.AddFrame(image);
			}
			// Finish completes the GIF before the stream is flushed; outStream is left open for
			// the caller.
			animatedGifEncoder.Finish();
			outStream.Flush();
		}

		/// <summary>
		/// Turns every GIF frame into the raw frame layout that the loaders above read for the
		/// current display type. All frames are written back to back to outStream in a single
		/// write, so an empty GIF writes nothing.
		/// </summary>
		public void ResizeConverttoRawData(FileStream inStream, FileStream outStream, int width, int height)
		{
			GifDecoder gifDecoder = new GifDecoder();
			gifDecoder.Read(inStream);
			byte[] newArray = new byte[0];
			for (int i = 0; i < gifDecoder.GetFrameCount(); i++)
			{
				Bitmap bitmap = (Bitmap)gifDecoder.GetFrame(i);
				Bitmap bitmap2 = new Bitmap(width, height, PixelFormat.Format24bppRgb);
				Graphics graphics = Graphics.FromImage(bitmap2);
				Rectangle srcRect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
				Rectangle destRect = new Rectangle(0, 0, bitmap2.Width, bitmap2.Height);
				graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
				graphics.DrawImage(bitmap, destRect, srcRect, GraphicsUnit.Pixel);
				// BMP stores rows bottom-up, so flipping before saving puts the top row first in
				// the bytes taken after the header.
				bitmap2.RotateFlip(RotateFlipType.Rotate180FlipX);
				if (tipdispleja == TipDispleja.BW)
				{
					ConvertToBpp convertToBpp = new ConvertToBpp();
					Bitmap bmp = convertToBpp.copyToBpp(bitmap2, 1);
					MemoryStream memoryStream = new MemoryStream();
					bmp.Save(memoryStream, ImageFormat.Bmp);
					byte[] array = memoryStream.ToArray();
					// A 1bpp BMP has a 62-byte header: 54 bytes plus a two-colour palette of 4
					// bytes each. Rows are padded to 4 bytes, which is 32 pixels, matching the BW
					// frame layout.
					byte[] array2 = new byte[array.Length - 62];
					for (int j = 0; j < array2.Length; j++)
					{
						array2[j] = array[62 + j];
					}
					newArray = DodajuBajtNiz(newArray, array2);
				}
				else if (tipdispleja == TipDispleja.Grayscale)
				{
					ConvertToBpp convertToBpp = new ConvertToBpp();
					Bitmap bmp = convertToBpp.copyToBpp(bitmap2, 8);
					MemoryStream memoryStream = new MemoryStream();
					bmp.Save(memoryStream, ImageFormat.Bmp);
					byte[] array = memoryStream.ToArray();
					// An 8bpp BMP carries a 256-entry palette, so its pixels start at 54 + 1024 =
					// 1078. Rows are padded to 4 pixels, as the Grayscale frame count expects.
					byte[] array2 = new byte[array.Length - 1078];
					for (int k = 0; k < array2.Length; k++)
					{
						array2[k] = array[1078 + k];
					}
					newArray = DodajuBajtNiz(newArray, array2);
				}
				else if (tipdispleja == TipDispleja.RGB)
				{
					MemoryStream memoryStream = new MemoryStream();
					bitmap2.Save(memoryStream, ImageFormat.Bmp);
					byte[] array = memoryStream.ToArray();
					// A 24bpp BMP has no palette, so its pixels start right after the 54-byte
					// header.
					byte[] array2 = new byte[array.Length - 54];
					for (int l = 0; l < array2.Length; l++)
					{
						array2[l] = array[54 + l];
					}
					newArray = DodajuBajtNiz(newArray, array2);
				}
			}
			outStream.Write(newArray, 0, newArray.Length);
			outStream.Flush();
		}

		/// <summary>
		/// Re-encodes a GIF without scaling: frames keep their own size, and width and height only
		/// set the encoder's size. Frames that are not already 24bpp RGB are cloned into that
		/// format before being added.
		/// </summary>
		public void ConvertBW(FileStream inStream, FileStream outStream, int width, int height)
		{
			GifDecoder gifDecoder = new GifDecoder();
			gifDecoder.Read(inStream);
			AnimatedGifEncoder animatedGifEncoder = new AnimatedGifEncoder();
			animatedGifEncoder.SetSize(width, height);
			animatedGifEncoder.SetDelay(100);
			animatedGifEncoder.SetRepeat(0);
			animatedGifEncoder.Start(outStream);
			for (int i = 0; i < gifDecoder.GetFrameCount(); i++)
			{
				Bitmap bitmap = (Bitmap)gifDecoder.GetFrame(i);
				if (bitmap.PixelFormat != PixelFormat.Format24bppRgb)
				{
					Bitmap image = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), PixelFormat.Format24bppRgb);
					animatedGifEncoder.AddFrame(image);
				}
				else
				{
					animatedGifEncoder.AddFrame(bitmap);
				}
			}
			animatedGifEncoder.Finish();
			outStream.Flush();
		}
	}
}
