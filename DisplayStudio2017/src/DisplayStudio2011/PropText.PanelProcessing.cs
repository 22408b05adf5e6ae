/*
 * Builds and times the finished text panel for the display editor form. The edited layers in
 * displayobjects are copied into TrenutniDO's text objects, and the layer flags are folded into
 * panel-wide RollingText, Blinking, rolling type, speed and width. From those, the panel's
 * duration text is computed, with a wipe transition added when one is set and looping after the
 * wipe is enabled. CrtajSlikuPanela turns the per-pixel layer colours in displaypixel into a
 * 24-bit bitmap, and SlikaTeksta may rescale it for the panel preview. The event handlers below
 * edit the current layer (Sloj) and keep the dialog's controls consistent with it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2011
{
	public partial class PropText : System.Windows.Forms.Form
	{
		/// <summary>
		/// Commits the dialog into TrenutniDO in a fixed order: text objects, then freeze and loop
		/// settings, then the preview image, background media and flags, then duration and name.
		/// The duration branches read the flags and the loop settings written earlier, so these
		/// steps must stay in this order.
		/// </summary>
		public void ObradiTekstPanel()
		{
			// The list is rebuilt from scratch on every call, so calling this twice does not
			// duplicate objects.
			this.TrenutniDO.Textobjects.Clear();
			// Copying starts at index 1, so displayobjects[0] never becomes a text object; cmbFont
			// also refuses to edit Sloj 0.
			for (int j = 1; j < displayobjects.Count; j++)
			{
				DisplejObjekat.TextObject txtobj = new DisplejObjekat.TextObject();
				txtobj.Tip = displayobjects[j].Tip;
				txtobj.Text = displayobjects[j].Text;
				txtobj.SirinaTeksta = displayobjects[j].SirinaTeksta;
				txtobj.VisinaTeksta = displayobjects[j].VisinaTeksta;
				txtobj.Xpoz = displayobjects[j].Xstart;
				txtobj.Ypoz = displayobjects[j].Ystart;
				txtobj.Blinking = displayobjects[j].Blinking;
				txtobj.RollingText = displayobjects[j].RollingText;
				txtobj.RollingSpeed = displayobjects[j].RollingSpeed;
				txtobj.RollingType = displayobjects[j].RollingType;
				txtobj.Zoom = displayobjects[j].Zoom;
				txtobj.FontIndex = displayobjects[j].FontIndex;
				txtobj.RollAndStop = displayobjects[j].RollAndStop;
				txtobj.BojaObjekta = displayobjects[j].BojaObjekta;
				txtobj.Intenzitet = displayobjects[j].Intenzitet;
				this.TrenutniDO.Textobjects.Add(txtobj);
			}
			// These must be stored before the duration code below, which reads Freeze, Loop and
			// LoopAfterWipe from TrenutniDO and not from the controls.
			TrenutniDO.Freeze = (int)numFreeze.Value;
			TrenutniDO.Loop = (int)numLoop.Value;
			TrenutniDO.LoopAfterWipe = cbLoopAfterWipe.Checked;

			// Renders displaypixel into TrenutniDO.Slika and keeps the full-size render in
			// bmpTekstPanel.
			SlikaTeksta();
			
			TrenutniDO.IndeksMedija = indeksPozadine;

			// The stored name drops the first 3 and the last 4 characters of the image file's
			// Name; a name shorter than 7 characters would make Substring throw.
			if(TrenutniDO.IndeksMedija > -1)
				TrenutniDO.MediaFile = mainform.fajloviSlike[TrenutniDO.IndeksMedija].Name.Substring(3, mainform.fajloviSlike[TrenutniDO.IndeksMedija].Name.Length - 7);
			
			/*Azuriranje osobina TrenutniDO*/
			TrenutniDO.SirinaTeksta = 0;
			TrenutniDO.RollingText = false;
			TrenutniDO.Blinking = false;
			// The loop runs from the last object down to index 0, and each match overwrites the
			// panel flags, type and speed. The flagged object with the lowest index therefore
			// decides the result, and if one object has both flags, blinking wins because it is
			// checked second.
			for (int i = TrenutniDO.Textobjects.Count - 1; i >= 0 ; i--)
			{
				if(TrenutniDO.Textobjects[i].RollingText)
				{
					TrenutniDO.RollingText = true;
					TrenutniDO.Blinking = false;
					TrenutniDO.RollingType = TrenutniDO.Textobjects[i].RollingType;
					TrenutniDO.RollingSpeed = TrenutniDO.Textobjects[i].RollingSpeed;

					// SirinaTeksta ends as the widest of all rolling objects, even if a
					// lower-indexed blinking object later clears RollingText.
					if(TrenutniDO.Textobjects[i].SirinaTeksta > TrenutniDO.SirinaTeksta)
						TrenutniDO.SirinaTeksta = TrenutniDO.Textobjects[i].SirinaTeksta;
				}

				if(TrenutniDO.Textobjects[i].Blinking)
				{
					TrenutniDO.Blinking = true;
					TrenutniDO.RollingText = false;
					TrenutniDO.RollingType = TrenutniDO.Textobjects[i].RollingType;
					TrenutniDO.RollingSpeed = TrenutniDO.Textobjects[i].RollingSpeed;
				}
			}

			

			if(TrenutniDO.RollingText)
			{
				// The rolling distance is the display width plus the text width. For example, a
				// 96-pixel display and 40-pixel text give 136.
				int iPom = iSirinaDispleja + TrenutniDO.SirinaTeksta;
				
				// Without LoopAfterWipe, a positive Loop and a transition object, only the panel's
				// own animation time counts.
				if((TrenutniDO.LoopAfterWipe == false) || (TrenutniDO.Loop <= 0) || (doPrelaz == null))
					TrenutniDO.Trajanje.Text =  mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iPom, TrenutniDO.RollingSpeed, TrenutniDO.Loop) + " s";
				else
				{
					if(doPrelaz.IndeksMedija >= 0)
					{
						// TrajanjeAnimPrelaza returns a string, so both parts are parsed with the
						// current culture's number format and summed. The media transition part
						// uses the GIF frame count at doPrelaz.IndeksMedija and Loop minus 1
						// repetitions.
						double dUkupnoVreme = Double.Parse(mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iPom, TrenutniDO.RollingSpeed, TrenutniDO.Loop)) + Double.Parse(mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, (TrenutniDO.Loop - 1), mainform.iGifBrFrAnimacija[doPrelaz.IndeksMedija], doPrelaz.FrameRate));

						TrenutniDO.Trajanje.Text = Math.Round(dUkupnoVreme,4).ToString() + " s";
					}
					else if(doPrelaz.IndeksUgradjenogPrelaza < mainform.iEmbeddedWipeType.Length)
					{
						// Built-in wipe type 0 moves across the display width and type 1 across
						// its height. Any other type value leaves Trajanje.Text as it was.
						if(mainform.iEmbeddedWipeType[doPrelaz.IndeksUgradjenogPrelaza] == 0)
						{
							string sTrajanjeFreeze = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iPom, TrenutniDO.RollingSpeed, TrenutniDO.Loop);
							string sTrajanjeXpomeranja = mainform.TrajanjeAnimPrelaza(0, iSirinaDispleja, doPrelaz.FrameRate, (TrenutniDO.Loop - 1));
							double dUkupnoVreme = Double.Parse(sTrajanjeFreeze) + Double.Parse(sTrajanjeXpomeranja);
							TrenutniDO.Trajanje.Text = Math.Round(dUkupnoVreme, 4) + " s";
						}
						else if(mainform.iEmbeddedWipeType[doPrelaz.IndeksUgradjenogPrelaza] == 1)
						{
							string sTrajanjeFreeze = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iPom, TrenutniDO.RollingSpeed, TrenutniDO.Loop);
							string sTrajanjeYpomeranja = mainform.TrajanjeAnimPrelaza(0, iVisinaDispleja, doPrelaz.FrameRate, (TrenutniDO.Loop - 1));
							double dUkupnoVreme = Double.Parse(sTrajanjeFreeze) + Double.Parse(sTrajanjeYpomeranja);
							TrenutniDO.Trajanje.Text = Math.Round(dUkupnoVreme,4) + " s";
						}
					}
					else
						TrenutniDO.Trajanje.Text = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iPom, TrenutniDO.RollingSpeed, TrenutniDO.Loop) + " s";
				}
				
			}
			else if(TrenutniDO.Blinking)
			{
				// Blinking time is computed with Freeze doubled, one on period and one off period
				// per cycle.
				if((TrenutniDO.LoopAfterWipe == false) || (TrenutniDO.Loop <= 0) || (doPrelaz == null))
					TrenutniDO.Trajanje.Text =  mainform.TrajanjeSlike(TrenutniDO.Freeze * 2, TrenutniDO.Loop) + " s";
				else
				{
					if(doPrelaz.IndeksMedija >= 0)
					{
						double dUkupnoVreme = Double.Parse(mainform.TrajanjeSlike(TrenutniDO.Freeze * 2, TrenutniDO.Loop)) + Double.Parse(mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, (TrenutniDO.Loop - 1), mainform.iGifBrFrAnimacija[doPrelaz.IndeksMedija], doPrelaz.FrameRate));

						TrenutniDO.Trajanje.Text = Math.Round(dUkupnoVreme,4).ToString() + " s";
					}
					else if(doPrelaz.IndeksUgradjenogPrelaza < mainform.iEmbeddedWipeType.Length)
					{
						if(mainform.iEmbeddedWipeType[doPrelaz.IndeksUgradjenogPrelaza] == 0)
						{
							string sTrajanjeFreeze = mainform.TrajanjeSlike(TrenutniDO.Freeze * 2, TrenutniDO.Loop);
							string sTrajanjeXpomeranja = mainform.TrajanjeAnimPrelaza(0, iSirinaDispleja, doPrelaz.FrameRate, (TrenutniDO.Loop - 1));
							double dUkupnoVreme = Double.Parse(sTrajanjeFreeze) + Double.Parse(sTrajanjeXpomeranja);
							TrenutniDO.Trajanje.Text = Math.Round(dUkupnoVreme,4) + " s";
						}
						else if(mainform.iEmbeddedWipeType[doPrelaz.IndeksUgradjenogPrelaza] == 1)
						{
							string sTrajanjeFreeze = mainform.TrajanjeSlike(TrenutniDO.Freeze * 2, TrenutniDO.Loop);
							string sTrajanjeYpomeranja = mainform.TrajanjeAnimPrelaza(0, iVisinaDispleja, doPrelaz.FrameRate, (TrenutniDO.Loop - 1));
							double dUkupnoVreme = Double.Parse(sTrajanjeFreeze) + Double.Parse(sTrajanjeYpomeranja);
							TrenutniDO.Trajanje.Text = Math.Round(dUkupnoVreme,4) + " s";
						}
					}
					else
						TrenutniDO.Trajanje.Text = mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop) + " s";
				}
			}
			else
			{
				// A static panel uses Freeze and Loop directly, with no movement distance.
				if((TrenutniDO.LoopAfterWipe == false) || (TrenutniDO.Loop <= 0) || (doPrelaz == null))
					TrenutniDO.Trajanje.Text =  mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop) + " s";
				else
				{
					if(doPrelaz.IndeksMedija >= 0)
					{
						double dUkupnoVreme = Double.Parse(mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop)) + Double.Parse(mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, (TrenutniDO.Loop - 1), mainform.iGifBrFrAnimacija[doPrelaz.IndeksMedija], doPrelaz.FrameRate));

						TrenutniDO.Trajanje.Text = Math.Round(dUkupnoVreme,4).ToString() + " s";
					}
					else if(doPrelaz.IndeksUgradjenogPrelaza < mainform.iEmbeddedWipeType.Length)
					{
						if(mainform.iEmbeddedWipeType[doPrelaz.IndeksUgradjenogPrelaza] == 0)
						{
							string sTrajanjeFreeze = mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop);
							double dPom = Double.Parse(sTrajanjeFreeze);
							// Here the parsed static duration, truncated to an int, is passed as
							// the last argument instead of Loop minus 1.
							string sTrajanjeXpomeranja = mainform.TrajanjeAnimPrelaza(0, iSirinaDispleja, doPrelaz.FrameRate, (int)dPom);
							double dUkupnoVreme = Double.Parse(sTrajanjeFreeze) + Double.Parse(sTrajanjeXpomeranja);
							TrenutniDO.Trajanje.Text = Math.Round(dUkupnoVreme,4) + " s";
						}
						else if(mainform.iEmbeddedWipeType[doPrelaz.IndeksUgradjenogPrelaza] == 1)
						{
							string sTrajanjeFreeze = mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop);
							double dPom = Double.Parse(sTrajanjeFreeze);
							string sTrajanjeYpomeranja = mainform.TrajanjeAnimPrelaza(0, iVisinaDispleja, doPrelaz.FrameRate, (int)dPom);
							double dUkupnoVreme = Double.Parse(sTrajanjeFreeze) + Double.Parse(sTrajanjeYpomeranja);
							TrenutniDO.Trajanje.Text = Math.Round(dUkupnoVreme,4) + " s";
						}
					}
					else
						TrenutniDO.Trajanje.Text = mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop) + " s";
				}
			}
	
			// The name is written last, after the duration, and in every branch.
			TrenutniDO.Ime.Text = tbName.Text;
		}

		/*Racunanje trajanja ne mora da se ponovi sve ovo jer se samo menja trajanje, a ne nase i treba bas vratiti bez preracunavanja*/
		public void RacunajTrajanje()
		{
			// Rebuilds the text objects and panel flags exactly as ObradiTekstPanel does, but uses
			// the Freeze and Loop already stored in TrenutniDO. It does not render the image,
			// touch the background or add any transition time.
			this.TrenutniDO.Textobjects.Clear();
			for (int j = 1; j < displayobjects.Count; j++)
			{
				DisplejObjekat.TextObject txtobj = new DisplejObjekat.TextObject();
				txtobj.Tip = displayobjects[j].Tip;
				txtobj.Text = displayobjects[j].Text;
				txtobj.SirinaTeksta = displayobjects[j].SirinaTeksta;
				txtobj.VisinaTeksta = displayobjects[j].VisinaTeksta;
				txtobj.Xpoz = displayobjects[j].Xstart;
				txtobj.Ypoz = displayobjects[j].Ystart;
				txtobj.Blinking = displayobjects[j].Blinking;
				txtobj.RollingText = displayobjects[j].RollingText;
				txtobj.RollingSpeed = displayobjects[j].RollingSpeed;
				txtobj.RollingType = displayobjects[j].RollingType;
				txtobj.RollAndStop = displayobjects[j].RollAndStop;
				txtobj.Zoom = displayobjects[j].Zoom;
				txtobj.FontIndex = displayobjects[j].FontIndex;
				txtobj.Intenzitet = displayobjects[j].Intenzitet;
				txtobj.BojaObjekta = displayobjects[j].BojaObjekta;
				this.TrenutniDO.Textobjects.Add(txtobj);
			}

			/*Azuriranje osobina TrenutniDO*/
			TrenutniDO.SirinaTeksta = 0;
			TrenutniDO.RollingText = false;
			TrenutniDO.Blinking = false;
			for (int i = TrenutniDO.Textobjects.Count - 1; i >= 0 ; i--)
			{
				if(TrenutniDO.Textobjects[i].RollingText)
				{
					TrenutniDO.RollingText = true;
					TrenutniDO.Blinking = false;
					TrenutniDO.RollingType = TrenutniDO.Textobjects[i].RollingType;
					TrenutniDO.RollingSpeed = TrenutniDO.Textobjects[i].RollingSpeed;

					if(TrenutniDO.Textobjects[i].SirinaTeksta > TrenutniDO.SirinaTeksta)
						TrenutniDO.SirinaTeksta = TrenutniDO.Textobjects[i].SirinaTeksta;
				}

				if(TrenutniDO.Textobjects[i].Blinking)
				{
					TrenutniDO.Blinking = true;
					TrenutniDO.RollingText = false;
					TrenutniDO.RollingType = TrenutniDO.Textobjects[i].RollingType;
					TrenutniDO.RollingSpeed = TrenutniDO.Textobjects[i].RollingSpeed;
				}
			}

			// The same three duration formulas as the no-transition case of ObradiTekstPanel:
			// rolling by distance, blinking with doubled freeze, static otherwise.
			if(TrenutniDO.RollingText)
			{
				int iPom = iSirinaDispleja + TrenutniDO.SirinaTeksta;
				
				TrenutniDO.Trajanje.Text =  mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iPom, TrenutniDO.RollingSpeed, TrenutniDO.Loop) + " s";
			}
			else if(TrenutniDO.Blinking)
				TrenutniDO.Trajanje.Text =  mainform.TrajanjeSlike(TrenutniDO.Freeze * 2, TrenutniDO.Loop) + " s";
			else
				TrenutniDO.Trajanje.Text =  mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop) + " s";
		}

		/// <summary>
		/// Renders the panel and, when the main form asks for resized transition animations, scales
		/// it before showing it. bmpTekstPanel always keeps the unscaled render.
		/// </summary>
		public void SlikaTeksta()
		{
			bmpTekstPanel = CrtajSlikuPanela();

			if (mainform.bIzmeniDimenzijeAnimacijePrelazi)
			{
				Bitmap bmp = bmpTekstPanel;
				if (mainform.bUmanji)
                {
					// The factor is the divider plus one. With a 96×16 display and a divider of 2,
					// shrinking gives 32×5 and enlarging gives 288×48. A result of 0 is raised to
					// 1 because Bitmap rejects zero sizes.
					int sirina = iSirinaDispleja / (mainform.iDeliteljAnimacijePrelazi + 1);
					int visina = iVisinaDispleja / (mainform.iDeliteljAnimacijePrelazi + 1);
					if (sirina == 0)
						sirina = 1;
					if (visina == 0)
						visina = 1;
					Bitmap destBmp = new Bitmap(sirina, visina);
					Graphics g = Graphics.FromImage(destBmp);
					Rectangle rSource = new Rectangle(0, 0, bmp.Width, bmp.Height);
					Rectangle rDest = new Rectangle(0, 0, destBmp.Width, destBmp.Height);
					// Nearest-neighbour sampling keeps each LED pixel as a hard-edged block with
					// no blended colours.
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
					g.DrawImage(bmp, rDest, rSource, GraphicsUnit.Pixel);
					bmp = destBmp;
				}
				else
                {
					int sirina = iSirinaDispleja * (mainform.iDeliteljAnimacijePrelazi + 1);
					int visina = iVisinaDispleja * (mainform.iDeliteljAnimacijePrelazi + 1);
					if (sirina == 0)
						sirina = 1;
					if (visina == 0)
						visina = 1;
					Bitmap destBmp = new Bitmap(sirina, visina);
					Graphics g = Graphics.FromImage(destBmp);
					Rectangle rSource = new Rectangle(0, 0, bmp.Width, bmp.Height);
					Rectangle rDest = new Rectangle(0, 0, destBmp.Width, destBmp.Height);
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
					g.DrawImage(bmp, rDest, rSource, GraphicsUnit.Pixel);
					bmp = destBmp;
				}
				// Only the preview image gets the scaled bitmap.
				TrenutniDO.Slika.BackgroundImage = bmp;
			}
			else
				TrenutniDO.Slika.BackgroundImage = bmpTekstPanel;
		}


		/// <summary>
		/// Fills a display-sized 24-bit bitmap through LockBits, walking by column and then by row.
		/// Each pixel takes its colour from the topmost active layer. In cross mode, pixels outside
		/// the cross get the background colour.
		/// </summary>
		private Bitmap CrtajSlikuPanela()
		{
			Bitmap bmp = new Bitmap(iSirinaDispleja, iVisinaDispleja);
			Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            System.Drawing.Imaging.BitmapData bmpdata;
            // The lock must be released with UnlockBits after Marshal.Copy, or the bitmap stays
            // unusable.
            bmpdata = bmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            IntPtr ptr = bmpdata.Scan0;                //pocetak prostora u memoriji gde je smestena slika
            int bytes = bmpdata.Stride * bmp.Height;   //broj bajtova u memoriji(duzina slike * visina = broj byte-ova u memoriji)
            byte[] rgbValues = new byte[bytes];        //niz koji ce uzeti sve bajtove iz memorije u kojima je smestena slika

            // Rows are padded to a multiple of 4 bytes. For a width of 10, 30 bytes of pixels give
            // a Stride of 32 and a padding of 2.
            int padding = bmpdata.Stride - (bmp.Width * 3);   //razlika duzine slike zapisane u memoriju u odnosu na stvarnu duzinu
            int column = 0, row = 0;                          //pocetne vrednosti promenljivih za kolonu i red
            byte R = 0, G = 0, B = 0;                         //inicijalna vrednost R, G, B byte-ova za boju pixela
            int index = 0;
            byte[] colorValues = new byte[3];                 //niz za smestanje R, G, B boje pixela
            // With the bitmap as wide as the display, this value equals bmpdata.Stride, so it is
            // the byte length of one row.
            int iComputePadding = iSirinaDispleja * 3 + padding;   //izracunatin padding pri konverziji bitnog niza u matricu bimapa
            int iIndex = 3;
            int iComputePadding2 = (iSirinaDispleja - 1) * 3 + padding;

			if (!bOblikKrsta)
            {
				for (column = 0; column < iSirinaDispleja; column++)
				{
					for (row = 0; row < iVisinaDispleja; row++)
					{
						// The search picks the highest-index layer whose flag is true. If no flag
						// is set, the top layer's colour is used anyway.
						int iSloj = displaypixel[row, column].Layers.Count - 1;
						for (int o = displaypixel[row, column].Layers.Count - 1; o >= 0; o--)
						{
							if (displaypixel[row, column].Layers[o])
							{
								iSloj = o;
								break;
							}
						}
						// Byte offset equals row times row length plus 3 per column. With a Stride
						// of 32, row 1 and column 2 start at byte 38.
						index = row * iComputePadding + column * iIndex;
						colorValues = displaypixel[row, column].Boje[iSloj];
						R = colorValues[0];
						G = colorValues[1];
						B = colorValues[2];

						// Boje stores colours as R, G, B, but a Format24bppRgb row holds each
						// pixel in memory as B, G, R, hence the reversed writes.
						rgbValues[index + 2] = R;
						rgbValues[index + 1] = G;
						rgbValues[index + 0] = B;
						index += 3;
						index += iComputePadding2;
					}
				}
			}
			else
            {
				for (column = 0; column < iSirinaDispleja; column++)
				{
					for (row = 0; row < iVisinaDispleja; row++)
					{
						index = row * iComputePadding + column * iIndex;
						// Both axes are cut into thirds of the display height. With a height of 9,
						// columns 3–5 are lit in every row, and columns 0–2 and 6–8 only in rows
						// 3–5, forming a plus. Columns from the height onward always get the
						// background colour.
						if ((column < iVisinaDispleja / 3 && (row >= iVisinaDispleja / 3 && row < 2 * iVisinaDispleja / 3)) ||
							(column >= iVisinaDispleja / 3 && column < 2 * iVisinaDispleja / 3) ||
							(column >= 2 * iVisinaDispleja / 3 && column < iVisinaDispleja && (row >= iVisinaDispleja / 3 && row < 2 * iVisinaDispleja / 3)))
						{
							int iSloj = displaypixel[row, column].Layers.Count - 1;
							for (int o = displaypixel[row, column].Layers.Count - 1; o >= 0; o--)
							{
								if (displaypixel[row, column].Layers[o])
								{
									iSloj = o;
									break;
								}
							}
							colorValues = displaypixel[row, column].Boje[iSloj];
							R = colorValues[0];
							G = colorValues[1];
							B = colorValues[2];

							rgbValues[index + 2] = R;
							rgbValues[index + 1] = G;
							rgbValues[index + 0] = B;
							index += 3;
							index += iComputePadding2;
						}
                        else
                        {
							// Pixels outside the cross are painted with the stored background
							// colour, not with any layer colour.
							rgbValues[index + 2] = RbojaPozadine;
							rgbValues[index + 1] = GbojaPozadine;
							rgbValues[index + 0] = BbojaPozadine;
							index += 3;
							index += iComputePadding2;
						}
					}
				}
			}

			// The whole buffer, padding bytes included, is copied back in one call.
			System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);  //niz byte-ova smesti u memoriju, odakle se uzima za konverziju u bitmapu
            bmp.UnlockBits(bmpdata);                                                //zakljuca se nakon zatvaranja pristupa, da se preuzama slika promenjerima
            return bmp;
		}

		/// <summary>
		/// Returns the current character position, iTrenutnaPozKar, as the text width.
		/// </summary>
		public int SirinaTeksta()
		{
			int iSirina = iTrenutnaPozKar;

			return iSirina;
		}

		/// <summary>
		/// Returns the stored text height unchanged.
		/// </summary>
		public int VisinaTeksta()
		{
			int iVisina = iVisinaTeksta;
			return iVisina;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Applies a font picked by the user to the current layer, with horizontal lines excluded.
		/// </summary>
		private void cmbFont_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The Focused check skips changes made from code, and Sloj 0 is never edited.
			if (cmbFont.Focused && Sloj > 0)
			{
				bNewLayer = false;
				if(displayobjects[Sloj].Tip != "HorizontalLine")
				{
					displayobjects[Sloj].FontIndex = cmbFont.SelectedIndex;
					displayobjects[Sloj].Encoding = codePage;

					// For a font flagged in bSirokFont, zoom is forced to 0 on both the control
					// and the layer, then capped at 0. Other fonts allow zoom up to 3.
					if (bSirokFont[displayobjects[Sloj].FontIndex])
					{
						if (numZoom.Value > 0)
						{
							numZoom.Value = 0;
							displayobjects[Sloj].Zoom = 0;
						}
						numZoom.Maximum = 0;
					}
					else
					{
						numZoom.Maximum = 3;
					}
					
					// Redraws so the new font's size is reflected on the canvas.
					CrtajTekst();
				}
			}
		}

		/// <summary>
		/// A new selector is created on every click and wired with this form, zoom 1 and the
		/// display size.
		/// </summary>
		private void btnAddBackground_Click(object sender, System.EventArgs e)
		{
			backgroundselection = new BackgroundSelection();
			backgroundselection.propText = this;
			backgroundselection.iZoomSlike = 1;
			backgroundselection.iSirinaDispleja = iSirinaDispleja;
			backgroundselection.iVisinaDispleja = iVisinaDispleja;
			
			// Each main-form image is cloned, so the selector works on its own copies.
			backgroundselection.ListaSlika.Clear();
			for (int i = 0; i < mainform.ListaSlika.Count; i++)
				backgroundselection.ListaSlika.Add(mainform.ListaSlika[i].Clone() as Image);

			// The instance is always rebuilt, but it is shown only when isBacgroundSelectionShow
			// is false.
			if (!isBacgroundSelectionShow)
			{
				backgroundselection.Show();
			}	
		}

		/// <summary>
		/// Turns rolling on or off for the current layer and snaps the object to the start position
		/// that the chosen rolling type needs.
		/// </summary>
		private void cbRolling_CheckedChanged(object sender, System.EventArgs e)
		{
			if (cbRolling.Focused)
			{
				if (displayobjects[Sloj].Tip != "HorizontalLine")
				{
					this.displayobjects[this.Sloj].RollingText = this.cbRolling.Checked;

					// Rolling and blinking are exclusive, so enabling rolling clears blinking on
					// every layer, index 0 included.
					if (this.displayobjects[this.Sloj].RollingText)
					{
						for (int j = 0; j < this.displayobjects.Count; j++)
						{
							this.displayobjects[j].Blinking = false;
						}
						// Rolling types are handled in pairs: indices 0–1 reset X, 2–3 reset Y,
						// 4–5 reset both, and 6–7 reset X and place the text on the bottom row.
						if (cmbRollingType.SelectedIndex < 2)
						{

							// If the object is off position, it is moved to X 0 with Y kept.
							// Otherwise its bounds are stretched to the right edge of the display.
							if (this.numLeft.Value != 0)
							{
								this.iXPomeranjeStari = (int)this.numLeft.Value;
								this.iXPomeranjeNovi = 0;
								this.iYPomeranjeNovi = this.iYPomeranjeStari;
								this.PomeriObjekat();
								this.numLeft.Value = 0;
								this.bNewLayer = false;
							}
							else
							{
								this.displayobjects[this.Sloj].Xend = this.iSirinaDispleja - 1;
								this.displayobjects[this.Sloj].Yend = this.displayobjects[this.Sloj].Ystart + this.displayobjects[this.Sloj].VisinaTeksta - 1;
								this.OsveziSlikuINVOKE();
								this.ObeleziObjekat();
							}
						}
						else if (cmbRollingType.SelectedIndex < 4)
						{
							// Vertical types move the object to Y 0, or stretch its bounds down to
							// the last display row.
							if (this.numTop.Value != 0)
							{
								this.iYPomeranjeStari = (int)this.numTop.Value;
								this.iYPomeranjeNovi = 0;
								this.iXPomeranjeNovi = this.iXPomeranjeStari;
								this.PomeriObjekat();
								this.numTop.Value = 0;
								this.bNewLayer = false;
							}
							else
							{
								this.displayobjects[this.Sloj].Xend = this.displayobjects[this.Sloj].Xstart + this.displayobjects[this.Sloj].SirinaTeksta - 1;
								this.displayobjects[this.Sloj].Yend = this.iVisinaDispleja - 1;
								this.OsveziSlikuINVOKE();
								this.ObeleziObjekat();
							}
						}
						else if (cmbRollingType.SelectedIndex < 6)
						{
							// Both coordinates are reset to 0 when either is non-zero.
							if (this.numLeft.Value != 0 || this.numTop.Value != 0)
							{
								this.iXPomeranjeStari = (int)this.numLeft.Value;
								this.iXPomeranjeNovi = 0;
								this.iYPomeranjeStari = (int)this.numTop.Value;
								this.iYPomeranjeNovi = 0;
								this.PomeriObjekat();
								this.numLeft.Value = 0;
								this.numTop.Value = 0;
								this.bNewLayer = false;
							}
							else
							{
								this.displayobjects[this.Sloj].Xend = this.iSirinaDispleja - 1;
								this.displayobjects[this.Sloj].Yend = this.displayobjects[this.Sloj].Ystart + this.displayobjects[this.Sloj].VisinaTeksta - 1;
								this.OsveziSlikuINVOKE();
								this.ObeleziObjekat();
							}
						}
						else if (cmbRollingType.SelectedIndex < 8)
						{
							// The target top is the display height minus the text height; for
							// example, a height of 16 and text 7 high give 9.
							if (this.numLeft.Value != 0 || this.numTop.Value != this.iVisinaDispleja - displayobjects[Sloj].VisinaTeksta)
							{
								this.iXPomeranjeStari = (int)this.numLeft.Value;
								this.iXPomeranjeNovi = 0;
								this.iYPomeranjeStari = (int)this.numTop.Value;
								this.iYPomeranjeNovi = this.iVisinaDispleja - displayobjects[Sloj].VisinaTeksta;
								this.PomeriObjekat();
								this.numLeft.Value = 0;
								this.numTop.Value = this.iVisinaDispleja - displayobjects[Sloj].VisinaTeksta;
								this.bNewLayer = false;
							}
							else
							{
								this.displayobjects[this.Sloj].Xend = this.iSirinaDispleja - 1;
								this.displayobjects[this.Sloj].Yend = this.displayobjects[this.Sloj].Ystart + this.displayobjects[this.Sloj].VisinaTeksta - 1;
								this.OsveziSlikuINVOKE();
								this.ObeleziObjekat();
							}
						}
					}
					else
					{
						// Turning rolling off shrinks the bounds back to the text's own width and
						// height.
						this.bNewLayer = false;
						this.displayobjects[this.Sloj].Xend = this.displayobjects[this.Sloj].Xstart + this.displayobjects[this.Sloj].SirinaTeksta - 1;
						this.displayobjects[this.Sloj].Yend = this.displayobjects[this.Sloj].Ystart + this.displayobjects[this.Sloj].VisinaTeksta - 1;
						this.OsveziSlikuINVOKE();
						this.ObeleziObjekat();
					}

					// The speed and type pickers are usable only while rolling is checked.
					cmbRollingSpeed.Enabled = cbRolling.Checked;
					cmbRollingType.Enabled = cbRolling.Checked;
				}
						
				// Rolling forces freeze to 0; this runs even for a horizontal line layer.
				if (cbRolling.Checked)
					numFreeze.Value = 0;
			}
		}
	

		/// <summary>
		/// Sets blinking on the current layer. Enabling it clears rolling on every layer.
		/// </summary>
		private void cbBlinking_CheckedChanged(object sender, System.EventArgs e)
		{
			if (cbBlinking.Focused)
			{
				if (displayobjects[Sloj].Tip != "HorizontalLine")
				{
					this.displayobjects[this.Sloj].Blinking = this.cbBlinking.Checked;
					if (this.cbBlinking.Checked == true)
					{
						for (int j = 0; j < displayobjects.Count; j++)
						{
							this.displayobjects[j].RollingText = false;
						}
						// The rolling handler's focus guard fails here, so unchecking does not
						// change numFreeze or the speed and type pickers.
						cbRolling.Checked = false;
					}
				}
			}
		}

		/// <summary>
		/// Detaches the background from the panel.
		/// </summary>
		private void btnRemoveBackground_Click(object sender, System.EventArgs e)
		{

			TrenutniDO.IndeksMedija = -1;
			TrenutniDO.MediaFile = "";

			// Resetting indeksPozadine keeps ObradiTekstPanel from writing the media index and
			// file back.
			indeksPozadine = -1;
			
			ObrisiPozadinu();
		}

		/// <summary>
		/// Marks the form as loaded, then sets up tooltips for the toolbar buttons, each with a
		/// 5-second display, a 200 ms delay and showing even when the form is inactive.
		/// </summary>
		private void PropText_Load(object sender, System.EventArgs e)
		{
			bFormLoad = true;
			ToolTip tTip = new ToolTip();
			ToolTip tTipBck = new ToolTip();
			ToolTip tTipText = new ToolTip();
			ToolTip tTipTime = new ToolTip();
			ToolTip tTipDate = new ToolTip();
			ToolTip tTipTemperature = new ToolTip();
			ToolTip tTipLine = new ToolTip();
			ToolTip tTipRemove = new ToolTip();
			ToolTip tTipCenter = new ToolTip();
			ToolTip tTipZoom = new ToolTip();
			ToolTip tTipZoomMinus = new ToolTip();
			// Set up the delays for the ToolTip.
			tTip.AutoPopDelay = 5000;
			tTipBck.AutoPopDelay = 5000;
			tTipText.AutoPopDelay = 5000;
			tTipTime.AutoPopDelay = 5000;
			tTipDate.AutoPopDelay = 5000;
			tTipTemperature.AutoPopDelay = 5000;
			tTipLine.AutoPopDelay = 5000;
			tTipRemove.AutoPopDelay = 5000;
			tTipCenter.AutoPopDelay = 5000;
			tTipZoom.AutoPopDelay = 5000;
			tTipZoomMinus.AutoPopDelay = 5000;

			tTip.InitialDelay = 200;
			tTipBck.InitialDelay = 200;
			tTipText.InitialDelay = 200;
			tTipTime.InitialDelay = 200;
			tTipDate.InitialDelay = 200;
			tTipTemperature.InitialDelay = 200;
			tTipLine.InitialDelay = 200;
			tTipRemove.InitialDelay = 200;
			tTipCenter.InitialDelay = 200;
			tTipZoom.InitialDelay = 200;
			tTipZoomMinus.InitialDelay = 200;

			tTip.ReshowDelay = 200;
			tTipBck.ReshowDelay = 200;
			tTipText.ReshowDelay = 200;
			tTipTime.ReshowDelay = 200;
			tTipDate.ReshowDelay = 200;
			tTipTemperature.ReshowDelay = 200;
			tTipLine.ReshowDelay = 200;
			tTipRemove.ReshowDelay = 200;
			tTipCenter.ReshowDelay = 200;
			tTipZoom.ReshowDelay = 200;
			tTipZoomMinus.ReshowDelay = 200;

			// Force the ToolTip text to be displayed whether or not the form is active.
			tTip.ShowAlways = true;
			tTipBck.ShowAlways = true;
			tTipText.ShowAlways = true;
			tTipTime.ShowAlways = true;
			tTipDate.ShowAlways = true;
			tTipTemperature.ShowAlways = true;
			tTipLine.ShowAlways = true;
			tTipRemove.ShowAlways = true;
			tTipCenter.ShowAlways = true;
			tTipZoom.ShowAlways = true;
			tTipZoomMinus.ShowAlways = true;

			// Set up the ToolTip text for the Button and Checkbox.
			tTip.SetToolTip(this.btnAddBackground, sAddBackground);
			tTipBck.SetToolTip(this.btnRemoveBackground, sRemoveBackground);
			tTipText.SetToolTip(this.btnCrtajTekst, sAddText);
			tTipTime.SetToolTip(this.btnVreme, sAddTime);
			tTipDate.SetToolTip(this.btnDatum, sAddDate);
			tTipTemperature.SetToolTip(this.btnTemperatura, sAddTemperature);
			tTipLine.SetToolTip(this.btnLinija, sAddLine);
			tTipRemove.SetToolTip(this.btnUkloniTekst, sRemoveObject);
			tTipCenter.SetToolTip(this.btnCenterObject, sCenterObject);
			tTipZoom.SetToolTip(this.btnZoomPlus, sZoomPlus);
			tTipZoomMinus.SetToolTip(this.btnZoomMinus, sZoomMinus);
			// Rolling options start disabled until rolling is checked.
			cmbRollingSpeed.Enabled = false;
			cmbRollingType.Enabled = false;
        }
	}
}
