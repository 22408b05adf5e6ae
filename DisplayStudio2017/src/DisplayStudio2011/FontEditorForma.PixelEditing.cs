/*
 * Turns mouse input on two pixel-grid editors into font data. panelPreview with the plain fields
 * and panelPreview2 with the fields ending in 2 run the same logic side by side. Each editor keeps
 * two views in step: the displaypixel grid, indexed [y, x], holding a color and a presence flag
 * per layer, and displayobjects, holding each layer's list of pixel coordinates and bounds. The
 * move tool shifts a whole layer, and the pencil recolors listed pixels. After each edit the grid
 * is packed into rows of bits inside bFontBajtovi. The arrow buttons set an unconfirmed whole-font
 * shift, which the next preview click or size change must accept or discard.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Windows.Interop;
using Microsoft.Win32;
using System.Data.OleDb;
using System.Xml;
using System.Collections.Generic;
using Excel = Microsoft.Office.Interop.Excel;
using System.Drawing.Imaging;

namespace DisplayStudio2011
{
    /**
     * <summary>Class <c>FontEditorForma</c> is the form for editing NorlaDor format fonts.</summary>
     */
    public partial class FontEditorForma : System.Windows.Forms.Form
    {
        /**
         * <summary>This method can be used to handle actions when the mouse button is
		 * being pressed on font paste preview. It is currently used to apply font paste action.</summary>
         */
        private void panelPreview2_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
			// The panel takes focus before anything else, even when the click only settles a
			// pending shift.
			panelPreview2.Focus();
			// A pending whole-font shift set by the ...2 arrow buttons takes precedence. The click
			// is used only to accept or discard it, and both branches return without running any
			// tool.
			if (bPomeranjeSvihKarakteraFonta2)
            {
				System.Windows.Forms.DialogResult dijalog = System.Windows.Forms.MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                if (dijalog == System.Windows.Forms.DialogResult.Yes)
                {
					// Yes commits the shift and marks the font changed. The offsets are then reset
					// to 0 so that later redraws start unshifted.
					bPromenaFonta = true;
					PrihvatiPomeranjeFonta2 ();
					iHorizontalaTrenutno2 = 0;
					iVertikalaTrenutno2 = 0;
					bPomeranjeSvihKarakteraFonta2 = false;
					return;
				}
                else
                {
					// No drops the shift. The offsets go back to 0 and the font is redrawn with no
					// offset, discarding the previewed movement.
					bPomeranjeSvihKarakteraFonta2 = false;
					iHorizontalaTrenutno2 = 0;
					iVertikalaTrenutno2 = 0;
					CrtajDNTFont2 (iVertikalaTrenutno2, iHorizontalaTrenutno2);
					return;
				}
			}
			// Only the left or right button reaches the tools. The non-short-circuit | has the
			// same result here because both operands are plain comparisons.
			if (e.Button == System.Windows.Forms.MouseButtons.Left | e.Button == System.Windows.Forms.MouseButtons.Right) 
            {
				grafika2 = panelPreview2.CreateGraphics ();
				koordinata = new System.Drawing.Point (e.X, e.Y);
				int iX = koordinata.X;
				int iY = koordinata.Y;
				// alatka2 is the tool for this second editor. The buttons in this file set only
				// alatka.
				switch (alatka2) 
                {
				case IzborAlata.Pomeri:
					OsveziSliku2 ();
					// The press must fall strictly inside the grid of iSirinaDispleja2 by
					// iVisinaDispleja2 cells, each iRazmakEdit2 pixels wide. For example, with a
					// spacing of 10 and a width of 8, iX must be between 1 and 79.
					if (iX > 0 & iY > 0 & iX < iRazmakEdit2 * iSirinaDispleja2 & iY < iRazmakEdit2 * iVisinaDispleja2) 
                    {
						// The cell index is found by removing the iSirK2 offset and then
						// integer-dividing by the cell size. For example, iX = 37 with iSirK2 = 2
						// and a spacing of 10 gives (35) / 10 = cell 3.
						int iXker = (iX - iSirK2) / iRazmakEdit2;
						int iYker = (iY - iSirK2) / iRazmakEdit2;
						// The new and old drag cells both start at the pressed cell, so the first
						// MouseMove measures its delta from this point.
						iXPomeranje2 = iXker;
						iYPomeranje2 = iYker;
						iXPomeranjeStari2 = iXker;
						iYPomeranjeStari2 = iYker;
						// Picks the topmost layer whose flag is set at this cell by scanning down
						// from the last index. The scan stops at 0 even if layer 0 is not flagged.
						// For example, Layers [true, false, true, false] starts at 3, finds it
						// false, and settles on 2.
						Sloj2 = displaypixel2 [iYker,iXker].Layers.Count - 1;
						while (displaypixel2 [iYker,iXker].Layers[Sloj2] == false & Sloj2 > 0) 
                        {
							Sloj2 = Sloj2 - 1;
						}
						// Records the layer chosen for the drag that follows.
						SlojPred2 = Sloj2;
					}
					break;
				case IzborAlata.Olovka:
					if (iX > 0 & iY > 0 & iX < iRazmakEdit2 * iSirinaDispleja2 & iY < iRazmakEdit2 * iVisinaDispleja2) 
                    {
						// The pencil computes the cell by plain division. For example, iX = 37
						// with a spacing of 10 gives cell 3.
						int iX_temp = iX / iRazmakEdit2;
						int iY_temp = iY / iRazmakEdit2;
						// The pencil always edits the last layer (Count - 1), whatever that
						// layer's flag says.
						Sloj2 = displaypixel2 [iY_temp, iX_temp].Layers.Count - 1;
						KoordinataPiksela tempKoordinataPiksela = new KoordinataPiksela();
                        // Only a pixel already listed in the layer's Pixelcoordinates is
                        // recolored. A click on a cell with no entry leaves the data as it was,
                        // but the refresh and write-back below still run.
                        for (int iBrojac = 0; iBrojac < displayobjects2[Sloj2].Pixelcoordinates.Count; iBrojac++)
                        {
                            if (displayobjects2[Sloj2].Pixelcoordinates[iBrojac].X == iX_temp & displayobjects2[Sloj2].Pixelcoordinates[iBrojac].Y == iY_temp)
                            {
                                tempKoordinataPiksela = displayobjects2[Sloj2].Pixelcoordinates[iBrojac];
                                // Left paints with BojaPikselaBajtNiz and right paints with
                                // CrnaBojaBajtNiz.
                                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                                {
                                    tempKoordinataPiksela.Boje = BojaPikselaBajtNiz;
                                }
                                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                                {
                                    tempKoordinataPiksela.Boje = CrnaBojaBajtNiz;
                                }
                                // The edited entry is stored back at the same index. The grid cell
                                // for the same layer is then given the same color, so the list and
                                // the grid agree.
                                displayobjects2[Sloj2].Pixelcoordinates[iBrojac] = tempKoordinataPiksela;
								int iSloj1 = Sloj2;
								int iSloj2 = Sloj2;
                                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                                {
                                    displaypixel2[iY_temp, iX_temp].Boje[iSloj1] = BojaPikselaBajtNiz;
                                }
                                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                                {
                                    displaypixel2[iY_temp, iX_temp].Boje[iSloj1] = CrnaBojaBajtNiz;
                                }
                                // Flags the layer as present at this cell so that the
                                // topmost-layer search in UpisiKarakteruFont2 picks up the new
                                // color.
                                displaypixel2[iY_temp, iX_temp].Layers[iSloj2] = true;
                            }
                        }
						// The editor image is refreshed first. Then the font is marked changed,
						// the grid is packed into the font bytes, and finally the character
						// preview is redrawn.
						OsveziSliku2 ();
						bPromenaFonta = true;
						UpisiKarakteruFont2 (iRbrKaraktera2);
						CrtajKarakterDNTFont2 (iRbrKaraktera2);
					}
					break;
				}
			}// Left and Right
		}
		/**
		 * <summary>This method can be used to handle actions if mouse is being moved
		 * on the preview picture area. It is currently used to move, paste or edit single pixels.</summary>
         */
		private void panelPreview_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Runs only while a button is held during movement; e.Clicks is 0 for drag events.
			if ((e.Button == System.Windows.Forms.MouseButtons.Left | e.Button == System.Windows.Forms.MouseButtons.Right) && e.Clicks == 0) 
            {
				koordinata = new System.Drawing.Point(e.X, e.Y);
				int iX = koordinata.X;
				int iY = koordinata.Y;
				switch (alatka) 
                {
				case IzborAlata.Pomeri:
					grafika = panelPreview.CreateGraphics();
					// Same strict bounds test as for a press. Positions outside the grid are
					// ignored and leave the drag origin unchanged.
					if (iX > 0 & iY > 0 & iX < iRazmakEdit * iSirinaDispleja & iY < iRazmakEdit * iVisinaDispleja) 
                    {
						// Plain division gives the cell under the pointer. For example, iX = 57
						// with iRazmakEdit = 10 gives cell 5.
						iXPomeranjeNovi = iX / iRazmakEdit;
						iYPomeranjeNovi = iY / iRazmakEdit;
						// Delta from the last processed cell. For example, a drag from cell 3 to
						// cell 5 gives iXomer = 2. Movement inside one cell gives 0 and does
						// nothing.
						int iXomer = iXPomeranjeNovi - iXPomeranjeStari;
						int iYomer = iYPomeranjeNovi - iYPomeranjeStari;
						if (iXomer != 0 | iYomer != 0) 
                        {
							// Clear displaypixel[][] entries of the current layer
							KoordinataPiksela tempKoordinataPiksela = new KoordinataPiksela();
							// First pass: clears the layer's old footprint in the grid. Only
							// in-range coordinates are touched, because earlier moves may have
							// pushed some entries off the grid.
							for (int iBrojac = 0; iBrojac < displayobjects [Sloj].Pixelcoordinates.Count; iBrojac++) 
                            {
								int tempX = displayobjects [Sloj].Pixelcoordinates [iBrojac].X;
								int tempY = displayobjects [Sloj].Pixelcoordinates [iBrojac].Y;
								if (tempX < iSirinaDispleja & tempY < iVisinaDispleja & tempX >= 0 & tempY >= 0) 
                                {
									displaypixel [tempY, tempX].Boje[Sloj] = CrnaBojaBajtNiz;
									displaypixel [tempY, tempX].Layers[Sloj] = false; // ovaj tekuci sloj!!!
								}
							}
							// Second pass: shifts every stored coordinate by the delta and keeps
							// its color. Entries that leave the grid stay in the list, so moving
							// back brings them back into view.
							for (int iBrojac = 0; iBrojac < displayobjects [Sloj].Pixelcoordinates.Count; iBrojac++) 
                            {
								int tempX = displayobjects [Sloj].Pixelcoordinates [iBrojac].X + iXomer;
								int tempY = displayobjects [Sloj].Pixelcoordinates [iBrojac].Y + iYomer;
								tempKoordinataPiksela.X = tempX;
								tempKoordinataPiksela.Y = tempY;
								tempKoordinataPiksela.Boje = displayobjects [Sloj].Pixelcoordinates [iBrojac].Boje;
								displayobjects [Sloj].Pixelcoordinates [iBrojac] = tempKoordinataPiksela;
							}
							// Third pass: paints the shifted in-range pixels into the grid for
							// this layer. Clearing must come before painting; otherwise cells
							// where the old and new positions overlap would end up cleared.
							for (int iBrojac = 0; iBrojac < displayobjects [Sloj].Pixelcoordinates.Count; iBrojac++) 
                            {
								int tempX = displayobjects [Sloj].Pixelcoordinates [iBrojac].X;
								int tempY = displayobjects [Sloj].Pixelcoordinates [iBrojac].Y;
								if (tempX < iSirinaDispleja & tempY < iVisinaDispleja & tempX >= 0 & tempY >= 0) 
                                {
									displaypixel [tempY, tempX].Boje[Sloj] = displayobjects [Sloj].Pixelcoordinates [iBrojac].Boje;
									displaypixel [tempY, tempX].Layers[Sloj] = true;
								}
							}
							// Every edge entry added below uses CrnaBojaBajtNiz.
							tempKoordinataPiksela.Boje = CrnaBojaBajtNiz;
							// A horizontal move exposes a column: x = 0 when moving right, or the
							// last column when moving left. Each row of that column gets a
							// CrnaBojaBajtNiz entry unless one is found, so the pencil has an
							// entry to recolor there. These entries go into the list only, not
							// into the grid.
							if (iXomer != 0) 
                            {
								for (int iBrojacY = 0; iBrojacY < iVisinaDispleja; iBrojacY++) 
                                {
									if (iXomer > 0) 
                                    {
										tempKoordinataPiksela.X = 0;
										tempKoordinataPiksela.Y = iBrojacY;
									} else 
                                    {
										tempKoordinataPiksela.X = iSirinaDispleja - 1;
										tempKoordinataPiksela.Y = iBrojacY;
									}
									bool postojiPiksel = false;
									for (int iBrojac = 0; iBrojac < ((displayobjects [Sloj].Pixelcoordinates.Count) - iBrojacY); iBrojac++) 
                                    {
										if (tempKoordinataPiksela.X == displayobjects [Sloj].Pixelcoordinates [iBrojac].X & tempKoordinataPiksela.Y == displayobjects [Sloj].Pixelcoordinates [iBrojac].Y) 
                                        {
											postojiPiksel = true;
										}
									}
									if (!postojiPiksel) 
                                    {
										displayobjects [Sloj].Pixelcoordinates.Add (tempKoordinataPiksela);
									}									
								}
							      
							}
							// A vertical move likewise fills the exposed row: y = 0 when moving
							// down, or the last row when moving up. The same search is done before
							// adding each entry.
							if (iYomer != 0) 
                            {
								for (int iBrojacX = 0; iBrojacX < iSirinaDispleja; iBrojacX++) 
                                {
									if (iYomer > 0) 
                                    {
										tempKoordinataPiksela.X = iBrojacX;
										tempKoordinataPiksela.Y = 0;
									} else 
                                    {
                                        tempKoordinataPiksela.X = iBrojacX;
										tempKoordinataPiksela.Y = iVisinaDispleja - 1;
									}
									bool postojiPiksel = false;
									for (int iBrojac = 0; iBrojac < ((displayobjects [Sloj].Pixelcoordinates.Count) - iBrojacX); iBrojac++) 
                                    {
										if (tempKoordinataPiksela.X == displayobjects [Sloj].Pixelcoordinates [iBrojac].X & tempKoordinataPiksela.Y == displayobjects [Sloj].Pixelcoordinates [iBrojac].Y) 
                                        {
											postojiPiksel = true;
										}
									}
									if (!postojiPiksel) 
                                    {
										displayobjects [Sloj].Pixelcoordinates.Add (tempKoordinataPiksela);
									}
								}
							}
							// The layer's bounding box moves by the same delta as its pixels.
							displayobjects [Sloj].Xstart = displayobjects [Sloj].Xstart + iXomer;
							displayobjects [Sloj].Ystart = displayobjects [Sloj].Ystart + iYomer;
							displayobjects [Sloj].Xend = displayobjects [Sloj].Xend + iXomer;
							displayobjects [Sloj].Yend = displayobjects [Sloj].Yend + iYomer;
							// The current cell becomes the new origin, so the next delta is
							// measured from it rather than from the first press.
							iXPomeranjeStari = iXPomeranjeNovi;
							iYPomeranjeStari = iYPomeranjeNovi;
							SlojPred = Sloj;

							// Same sequence as after a pencil edit: refresh the image, mark the
							// font changed, write the character bytes, then redraw the character.
							OsveziSliku ();
							bPromenaFonta = true;
							UpisiKarakteruFont (iRbrKaraktera);
							CrtajKarakterDNTFont (iRbrKaraktera);
						}
					}
					break;
				// Dragging with the pencil repaints each listed pixel the pointer passes over in
				// the last layer, using the same rules as a single press.
				case IzborAlata.Olovka:
					if (iX > 0 & iY > 0 & iX < iRazmakEdit * iSirinaDispleja & iY < iRazmakEdit * iVisinaDispleja) 
                    {
						int iX_temp = iX / iRazmakEdit;
						int iY_temp = iY / iRazmakEdit;
						Sloj = displaypixel [iY_temp, iX_temp].Layers.Count - 1;
                        for (int iBrojac = 0; iBrojac < displayobjects[Sloj].Pixelcoordinates.Count; iBrojac++)
                        {
                            if (displayobjects[Sloj].Pixelcoordinates[iBrojac].X == iX_temp & displayobjects[Sloj].Pixelcoordinates[iBrojac].Y == iY_temp)
                            {
                                KoordinataPiksela tempKoordinataPiksela = displayobjects[Sloj].Pixelcoordinates[iBrojac];
                                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                                {
                                    tempKoordinataPiksela.Boje = BojaPikselaBajtNiz;
                                }
                                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                                {
                                    tempKoordinataPiksela.Boje = CrnaBojaBajtNiz;
                                }
                                displayobjects[Sloj].Pixelcoordinates[iBrojac] = tempKoordinataPiksela;
                                int iSloj1 = Sloj;
                                int iSloj2 = Sloj;
                                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                                {
                                    displaypixel[iY_temp, iX_temp].Boje[iSloj1] = BojaPikselaBajtNiz;
                                }
                                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                                {
                                    displaypixel[iY_temp, iX_temp].Boje[iSloj1] = CrnaBojaBajtNiz;
                                }
                                displaypixel[iY_temp, iX_temp].Layers[iSloj2] = true;
                            }
                        }
						OsveziSliku ();
						bPromenaFonta = true;
						UpisiKarakteruFont (iRbrKaraktera);
						CrtajKarakterDNTFont (iRbrKaraktera);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Mirrors panelPreview_MouseMove for the second editor, using alatka2, Sloj2,
		/// displaypixel2, displayobjects2 and the other ...2 fields.
		/// </summary>
		private void panelPreview2_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ((e.Button == System.Windows.Forms.MouseButtons.Left | e.Button == System.Windows.Forms.MouseButtons.Right) && e.Clicks == 0) 
            {
				koordinata = new System.Drawing.Point(e.X, e.Y);
				int iX = koordinata.X;
				int iY = koordinata.Y;
				switch (alatka2) 
                {
				case IzborAlata.Pomeri:
					grafika2 = panelPreview2.CreateGraphics();
					if (iX > 0 & iY > 0 & iX < iRazmakEdit2 * iSirinaDispleja2 & iY < iRazmakEdit2 * iVisinaDispleja2) 
                    {
						iXPomeranjeNovi2 = iX / iRazmakEdit2;
						iYPomeranjeNovi2 = iY / iRazmakEdit2;
						int iXomer = iXPomeranjeNovi2 - iXPomeranjeStari2;
						int iYomer = iYPomeranjeNovi2 - iYPomeranjeStari2;
						if (iXomer != 0 | iYomer != 0) 
                        {
							// Clear displaypixel2[][] entries of the current layer
							KoordinataPiksela tempKoordinataPiksela = new KoordinataPiksela();
							for (int iBrojac = 0; iBrojac < displayobjects2 [Sloj2].Pixelcoordinates.Count; iBrojac++) 
                            {
								int tempX = displayobjects2 [Sloj2].Pixelcoordinates [iBrojac].X;
								int tempY = displayobjects2 [Sloj2].Pixelcoordinates [iBrojac].Y;
								if (tempX < iSirinaDispleja2 & tempY < iVisinaDispleja2 & tempX >= 0 & tempY >= 0) 
                                {
									displaypixel2 [tempY, tempX].Boje[Sloj2] = CrnaBojaBajtNiz;
									displaypixel2 [tempY, tempX].Layers[Sloj2] = false; // ovaj tekuci sloj!!!
								}
							}
							for (int iBrojac = 0; iBrojac < displayobjects2 [Sloj2].Pixelcoordinates.Count; iBrojac++) 
                            {
								int tempX = displayobjects2 [Sloj2].Pixelcoordinates [iBrojac].X + iXomer;
								int tempY = displayobjects2 [Sloj2].Pixelcoordinates [iBrojac].Y + iYomer;
								tempKoordinataPiksela.X = tempX;
								tempKoordinataPiksela.Y = tempY;
								tempKoordinataPiksela.Boje = displayobjects2 [Sloj2].Pixelcoordinates [iBrojac].Boje;
								displayobjects2 [Sloj2].Pixelcoordinates [iBrojac] = tempKoordinataPiksela;
							}
							for (int iBrojac = 0; iBrojac < displayobjects2 [Sloj2].Pixelcoordinates.Count; iBrojac++) 
                            {
								int tempX = displayobjects2 [Sloj2].Pixelcoordinates [iBrojac].X;
								int tempY = displayobjects2 [Sloj2].Pixelcoordinates [iBrojac].Y;
								if (tempX < iSirinaDispleja2 & tempY < iVisinaDispleja2 & tempX >= 0 & tempY >= 0) 
                                {
									displaypixel2 [tempY, tempX].Boje[Sloj2] = displayobjects2 [Sloj2].Pixelcoordinates [iBrojac].Boje;
									displaypixel2 [tempY, tempX].Layers[Sloj2] = true;
								}
							}
							if (iXomer != 0) 
                            {
								for (int iBrojacY = 0; iBrojacY < iVisinaDispleja2; iBrojacY++) 
                                {
									if (iXomer > 0) 
                                    {
										tempKoordinataPiksela.X = 0;
										tempKoordinataPiksela.Y = iBrojacY;
									} else 
                                    {
										tempKoordinataPiksela.X = iSirinaDispleja2 - 1;
										tempKoordinataPiksela.Y = iBrojacY;
									}
									bool postojiPiksel = false;
									for (int iBrojac = 0; iBrojac < ((displayobjects2 [Sloj2].Pixelcoordinates.Count) - iBrojacY); iBrojac++) 
                                    {
										if (tempKoordinataPiksela.X == displayobjects2 [Sloj2].Pixelcoordinates [iBrojac].X & tempKoordinataPiksela.Y == displayobjects2 [Sloj2].Pixelcoordinates [iBrojac].Y) 
                                        {
											postojiPiksel = true;
										}
									}
									if (!postojiPiksel) 
                                    {
										displayobjects2 [Sloj2].Pixelcoordinates.Add (tempKoordinataPiksela);
									}									
								}
							      
							}
							if (iYomer != 0) 
                            {
								for (int iBrojacX = 0; iBrojacX < iSirinaDispleja2; iBrojacX++) 
                                {
									if (iYomer > 0) 
                                    {
										tempKoordinataPiksela.X = iBrojacX;
										tempKoordinataPiksela.Y = 0;
									} else 
                                    {
                                        tempKoordinataPiksela.X = iBrojacX;
										tempKoordinataPiksela.Y = iVisinaDispleja2 - 1;
									}
									bool postojiPiksel = false;
									for (int iBrojac = 0; iBrojac < ((displayobjects2 [Sloj2].Pixelcoordinates.Count) - iBrojacX); iBrojac++) 
                                    {
										if (tempKoordinataPiksela.X == displayobjects2 [Sloj2].Pixelcoordinates [iBrojac].X & tempKoordinataPiksela.Y == displayobjects2 [Sloj2].Pixelcoordinates [iBrojac].Y) 
                                        {
											postojiPiksel = true;
										}
									}
									if (!postojiPiksel) 
                                    {
										displayobjects2 [Sloj2].Pixelcoordinates.Add (tempKoordinataPiksela);
									}
								}
							}
							displayobjects2 [Sloj2].Xstart = displayobjects2 [Sloj2].Xstart + iXomer;
							displayobjects2 [Sloj2].Ystart = displayobjects2 [Sloj2].Ystart + iYomer;
							displayobjects2 [Sloj2].Xend = displayobjects2 [Sloj2].Xend + iXomer;
							displayobjects2 [Sloj2].Yend = displayobjects2 [Sloj2].Yend + iYomer;
							iXPomeranjeStari2 = iXPomeranjeNovi2;
							iYPomeranjeStari2 = iYPomeranjeNovi2;
							SlojPred2 = Sloj2;

							OsveziSliku2 ();
							bPromenaFonta = true;
							UpisiKarakteruFont2 (iRbrKaraktera2);
							CrtajKarakterDNTFont2 (iRbrKaraktera2);
						}
					}
					break;
				case IzborAlata.Olovka:
					if (iX > 0 & iY > 0 & iX < iRazmakEdit2 * iSirinaDispleja2 & iY < iRazmakEdit2 * iVisinaDispleja2) 
                    {
						int iX_temp = iX / iRazmakEdit2;
						int iY_temp = iY / iRazmakEdit2;
						Sloj2 = displaypixel2 [iY_temp, iX_temp].Layers.Count - 1;
                        for (int iBrojac = 0; iBrojac < displayobjects2[Sloj2].Pixelcoordinates.Count; iBrojac++)
                        {
                            if (displayobjects2[Sloj2].Pixelcoordinates[iBrojac].X == iX_temp & displayobjects2[Sloj2].Pixelcoordinates[iBrojac].Y == iY_temp)
                            {
                                KoordinataPiksela tempKoordinataPiksela = displayobjects2[Sloj2].Pixelcoordinates[iBrojac];
                                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                                {
                                    tempKoordinataPiksela.Boje = BojaPikselaBajtNiz;
                                }
                                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                                {
                                    tempKoordinataPiksela.Boje = CrnaBojaBajtNiz;
                                }
                                displayobjects2[Sloj2].Pixelcoordinates[iBrojac] = tempKoordinataPiksela;
                                int iSloj1 = Sloj2;
                                int iSloj2 = Sloj2;
                                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                                {
                                    displaypixel2[iY_temp, iX_temp].Boje[iSloj1] = BojaPikselaBajtNiz;
                                }
                                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                                {
                                    displaypixel2[iY_temp, iX_temp].Boje[iSloj1] = CrnaBojaBajtNiz;
                                }
                                displaypixel2[iY_temp, iX_temp].Layers[iSloj2] = true;
                            }
                        }
						OsveziSliku2 ();
						bPromenaFonta = true;
						UpisiKarakteruFont2 (iRbrKaraktera2);
						CrtajKarakterDNTFont2 (iRbrKaraktera2);
					}
					break;
				}
			}
		}
		/**
		 * <summary>This method is called when the "Move pixels" button is pressed.
		 * Only drawing tool is selected then.</summary>
         */
		private void btnPomeri_Click(System.Object sender, System.EventArgs e)
		{
			// Selects the move tool for the first editor only; the second editor reads alatka2.
			alatka = IzborAlata.Pomeri;
		}
		/**
		 * <summary>This method is called when the "Draw Pixels" button is pressed.
		 * Only drawing tool is selected then.</summary>
         */
		private void btnCrtaj_Click(System.Object sender, System.EventArgs e)
		{
			// Selects the pencil for the first editor only.
			alatka = IzborAlata.Olovka;
		}
		/**
		 * <summary>This method is used to save pixel values of matrix display into font data array.
		 * This array is used to save font to the font file later.</summary>
         */
		private void UpisiKarakteruFont(int iRedniBrojKaraktera)
		{
			// Packs the first editor's grid into bits, one row at a time, and writes them into the
			// current font's bytes. The target offset is computed from iRbrKaraktera and
			// iRbrFonta.
			int iRbrPocetka = 0;
			int iBuffera = 1;
			// Header byte 0 between 1 and 127 is treated as a pixel width. That gives ceil(width /
			// 8) bytes per row and a stride of height × bytes, after 2 leading bytes, with
			// characters counted from code 32. For example, width 12 gives 2 bytes per row; with
			// height 16, character 65 starts at 33 × 16 × 2 + 2 = 1058.
			if ((bFontBajtovi [iRbrFonta] [0] > 0) & (bFontBajtovi [iRbrFonta] [0] < 128)) 
            {
				iBuffera = (int)(System.Math.Ceiling((decimal)(bFontBajtovi [iRbrFonta] [0]) / 8));
				iRbrPocetka = (iRbrKaraktera - 32) * iVisinaFonta * iBuffera + 2;
			} else 
            {
				// A value of 0 gives 1 byte per row, and values of 128 or more give value − 127
				// bytes per row. Each record then carries one extra byte. For example, 129 gives 2
				// bytes per row; with height 8, character 33 starts at 1 × (8 × 2 + 1) + 2 = 19.
				iBuffera = 1;
				if (bFontBajtovi [iRbrFonta] [0] >= 128) 
                {
					iBuffera = bFontBajtovi [iRbrFonta] [0] - 128 + 1;
				}
				iRbrPocetka = (iRbrKaraktera - 32) * (iVisinaFonta * iBuffera + 1) + 2;
			}
			// The buffer holds one row of iBuffera bytes per displayed row and starts all zero, so
			// only lit pixels need to set bits.
			byte[] bBajtNiz = new byte[iVisinaDispleja * iBuffera];
			for (int iBrojacY = 0; iBrojacY < iVisinaDispleja; iBrojacY++) 
            {
				for (int iBrojacX = 0; iBrojacX < iSirinaDispleja; iBrojacX++) 
                {
					// The cell's color comes from the highest layer whose flag is set. If no layer
					// is flagged, the last layer's color is used.
					int Sloj = displaypixel [iBrojacY, iBrojacX].Layers.Count - 1;
					// trazi zadnji sloj, za sad zbog rada sa crnim (black) pikselima
					// Trazi koji je najgornji (zadnji, poslednji) sloj u tekucem prikazu za tekuci piksel
					for (int iBrojac = displaypixel[iBrojacY,iBrojacX].Layers.Count-1; iBrojac >= 0; iBrojac--)
                    {
						if(displaypixel[iBrojacY,iBrojacX].Layers[iBrojac])
                        {
							Sloj = iBrojac;
							break;
						}
					}
					// Only cells whose chosen color is BojaPikselaBajtNiz become set bits; every
					// other color stays 0.
					if (displaypixel [iBrojacY, iBrojacX].Boje[Sloj] == BojaPikselaBajtNiz) 
                    {// #FFFFFF bela
						// Bits are stored most significant bit first. Column x goes to byte x / 8
						// of its row and bit 7 − x % 8. For example, x = 10 in row 3 with 2 bytes
						// per row sets value 32 in byte 7.
						int iBroj = bBajtNiz [(iBrojacY * iBuffera) + (iBrojacX / 8)];
						iBroj = iBroj + (int)System.Math.Pow(2, (7 - iBrojacX % 8));
						bBajtNiz [(iBrojacY * iBuffera) + (iBrojacX / 8)] = (byte)iBroj;
					}
				}
			} 
			// The packed rows overwrite the font bytes at the computed offset. Array.CopyTo throws
			// ArgumentException if the font array is too short to hold them.
			bBajtNiz.CopyTo(bFontBajtovi [iRbrFonta], iRbrPocetka);
		}
		/**
		 * <summary>This method is used to save pixel values of second matrix display (in Formatting tab) 
		 * into font data array. This array is used to save font to the font file later.</summary>
         */
		private void UpisiKarakteruFont2(int iRedniBrojKaraktera)
		{
			// Same packing as UpisiKarakteruFont, applied to the second editor with iRbrFonta2,
			// iRbrKaraktera2, iVisinaFonta2 and the display sizes ending in 2.
			int iRbrPocetka = 0;
			int iBuffera = 1;
			if ((bFontBajtovi [iRbrFonta2] [0] > 0) & (bFontBajtovi [iRbrFonta2] [0] < 128)) 
            {
				iBuffera = (int)(System.Math.Ceiling((decimal)(bFontBajtovi [iRbrFonta2] [0]) / 8));
				iRbrPocetka = (iRbrKaraktera2 - 32) * iVisinaFonta2 * iBuffera + 2;
			} else 
            {
				iBuffera = 1;
				if (bFontBajtovi [iRbrFonta2] [0] >= 128) 
                {
					iBuffera = bFontBajtovi [iRbrFonta2] [0] - 128 + 1;
				}
				iRbrPocetka = (iRbrKaraktera2 - 32) * (iVisinaFonta2 * iBuffera + 1) + 2;
			}
			byte[] bBajtNiz = new byte[iVisinaDispleja2 * iBuffera];
			for (int iBrojacY = 0; iBrojacY < iVisinaDispleja2; iBrojacY++) 
            {
				for (int iBrojacX = 0; iBrojacX < iSirinaDispleja2; iBrojacX++) 
                {
					int Sloj = displaypixel2 [iBrojacY, iBrojacX].Layers.Count - 1;
					// trazi zadnji sloj
					// Trazi koji je najgornji (zadnji, poslednji) sloj u tekucem prikazu za tekuci piksel
					for (int iBrojac = displaypixel2[iBrojacY,iBrojacX].Layers.Count-1; iBrojac >= 0; iBrojac--)
                    {
						if(displaypixel2[iBrojacY,iBrojacX].Layers[iBrojac])
                        {
							Sloj = iBrojac;
							break;
						}
					}
					if (displaypixel2 [iBrojacY, iBrojacX].Boje[Sloj] == BojaPikselaBajtNiz) 
                    {
						int iBroj = bBajtNiz [(iBrojacY * iBuffera) + (iBrojacX / 8)];
						iBroj = iBroj + (int)System.Math.Pow(2, (7 - iBrojacX % 8));
						bBajtNiz [(iBrojacY * iBuffera) + (iBrojacX / 8)] = (byte)iBroj;
					}
				}
			} 
			bBajtNiz.CopyTo(bFontBajtovi [iRbrFonta2], iRbrPocetka);
		}
		/**
		 * <summary>This method stores bytes to the new byte array. This can
		 * be used to initialize output byte array before saving file.
		 * If we forget to store some byte, for example, we can fill it 
		 * later in other method, where we can also increase its
		 * length if necessary.</summary>
         */
		private byte[] IskopirajIzNiza(byte[] bIzvorni, int pocetak, int brojbajtova)
		{
			// Returns a new array containing brojbajtova bytes taken from pocetak onward. A count
			// of 0 gives an empty array, and a source that is too short throws
			// IndexOutOfRangeException.
			byte[] bNiz = new byte[brojbajtova];
			for (int brojac = 0; brojac < brojbajtova; brojac++) 
            {
				bNiz[brojac] = bIzvorni[pocetak + brojac];
			}
			return bNiz;
		}
		/**
		 * <summary>This method appends bDodati byte array to 
         * bOsnovni byte array. We can use it to append, for example,
         * new characters to the existing font stored in byte array.</summary>
         */
		private byte[] DodajuBajtNiz(byte[] bOsnovni, byte[] bDodati)
		{
			// Builds a new array of combined length with bOsnovni first and bDodati after it;
			// neither input is changed.
			byte[] bIzlazni = new byte[bOsnovni.Length + bDodati.Length];
			bOsnovni.CopyTo(bIzlazni, 0);
			bDodati.CopyTo(bIzlazni, bOsnovni.Length);
			return bIzlazni;
		}
		/**
		 * <summary>This method inserts byte array bDodati in byte array bOsnovni, 
         * on position iPozicija.</summary>
         */
		private byte[] UmetniuBajtNiz(byte[] bOsnovni, int iPozicija, byte[] bDodati)
		{
			// Overwrites bytes in a copy rather than shifting them, so the result keeps the length
			// of bOsnovni. It returns null when the insert would run past the end; for example,
			// length 10, position 8 and 3 bytes gives 11 > 10.
			byte[] bIzlazni = new byte[bOsnovni.Length];
			if (iPozicija + bDodati.Length <= bOsnovni.Length) 
            {
				bOsnovni.CopyTo(bIzlazni, 0);
				bDodati.CopyTo(bIzlazni, iPozicija);
			} else 
            {
				bIzlazni = null;
			}
			return bIzlazni;
		}
		/**
		 * <summary>This method is called when the value of the "height" numeric control
		 * (up-down) changes. It can be used to change visible height of font characters,
		 * i.e. display height used to edit font.</summary>
         */
		private void numVisinaFonta_ValueChanged(System.Object sender, System.EventArgs e)
		{
			// A pending shift must be accepted or dropped before the height changes. Either answer
			// sets bDimenzijePromena, so the resize then proceeds.
			if (bPomeranjeSvihKarakteraFonta)
            {
				System.Windows.Forms.DialogResult dijalog = System.Windows.Forms.MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                if (dijalog == System.Windows.Forms.DialogResult.Yes) 
                {
					bPromenaFonta = true;
					PrihvatiPomeranjeFonta ();
					iHorizontalaTrenutno = 0;
					iVertikalaTrenutno = 0;
					bPomeranjeSvihKarakteraFonta = false;
				} else 
                {
					bPomeranjeSvihKarakteraFonta = false;
					iHorizontalaTrenutno = 0;
					iVertikalaTrenutno = 0;
					CrtajDNTFont (iVertikalaTrenutno, iHorizontalaTrenutno);
				}
				bDimenzijePromena = true;
			}
			// The resize runs only while bDimenzijePromena is true. Nothing here sets it back to
			// false.
			if (bDimenzijePromena == true)
            {
				PromeniVisinuFonta ((int)numVisinaFonta.Value);
			}
		}

		/// <summary>
		/// Same flow as numVisinaFonta_ValueChanged for the second editor, using its ...2 flags and
		/// offsets.
		/// </summary>
		private void numVisinaFonta2_ValueChanged(System.Object sender, System.EventArgs e)
		{
			if (bPomeranjeSvihKarakteraFonta2) 
            {
				System.Windows.Forms.DialogResult dijalog = System.Windows.Forms.MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
				if (dijalog == System.Windows.Forms.DialogResult.Yes) 
                {
					bPromenaFonta = true;
					PrihvatiPomeranjeFonta2 ();
					iHorizontalaTrenutno2 = 0;
					iVertikalaTrenutno2 = 0;
					bPomeranjeSvihKarakteraFonta2 = false;
				} else 
                {
					bPomeranjeSvihKarakteraFonta2 = false;
					iHorizontalaTrenutno2 = 0;
					iVertikalaTrenutno2 = 0;
					CrtajDNTFont2 (iVertikalaTrenutno2, iHorizontalaTrenutno2);
				}
				bDimenzijePromena2 = true;
			}
			if (bDimenzijePromena2 == true) 
            {
				PromeniVisinuFonta2 ((int)numVisinaFonta2.Value);
			}
		}
		/**
		 * <summary>This method is called when font from font registry is changed in left side
		 * of Edit tab. Necessary changes are done to enable font editing and preview to refresh. 
         * Copied characters are removed from buffer, etc.</summary>
         */
		private void cmbFont_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			// Switching fonts empties the copy buffer and resets the copy index first, so no
			// character copied from the old font can be pasted into the new one. The font is then
			// redrawn with no offset.
			OcistiCopyBuffer ();
			iRbrKarakteraCopy = 0;
			CrtajDNTFont (0, 0);
		}
		/**
		 * <summary>This method is used to remove copied characters from the buffer if
		 * the font is changed after characters were copied. This can be used to prevent
		 * inadvertent font corruption.</summary>
         */
		private void OcistiCopyBuffer()
		{
			// Restores the normal look of each buffered character tile except the one being
			// edited. The tile index is RedniBroj − 32 because the tiles start at code 32; for
			// example, 65 maps to control 33.
			for (int brojac = 0; brojac < karakterCopyBuffer.Count; brojac++) 
            {
				if (karakterCopyBuffer [brojac].RedniBroj != iRbrKaraktera) 
                {
                    FontKarakter tmpKarakter = (FontKarakter)flpKarakteri.Controls[karakterCopyBuffer[brojac].RedniBroj - 32];
                    tmpKarakter.BorderStyle = BorderStyle.FixedSingle;
                    tmpKarakter.flpPodloga.BackColor = System.Drawing.SystemColors.Control;
				}
			}
			// The buffer is emptied only after every tile has been restored.
			karakterCopyBuffer.Clear ();
		}
		/**
		 * <summary>This method is called when the second font (in Formatting tab) is changed.
		 * Copied characters are removed from buffer and the font preview is refreshed.</summary>
         */
		private void cmbFont2_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			// Same reset for the second font: empty the buffer, zero the copy index, and redraw
			// with no offset.
			OcistiCopyBuffer2 ();
			iRbrKarakteraCopy2 = 0;
			CrtajDNTFont2 (0, 0);
		}
        /**
		 * <summary>This method is used to remove copied characters from the buffer if
		 * the font is changed after characters were copied. This can be used to prevent
		 * inadvertent font corruption.</summary>
         */
		private void OcistiCopyBuffer2()
		{
			// Uses the same karakterCopyBuffer as OcistiCopyBuffer, but restores tiles in
			// flpKarakteri2 and skips iRbrKaraktera2.
			for (int brojac = 0; brojac < karakterCopyBuffer.Count; brojac++) 
            {
				if (karakterCopyBuffer[brojac].RedniBroj != iRbrKaraktera2)
                {
                    FontKarakter tmpKarakter = (FontKarakter)flpKarakteri2.Controls[karakterCopyBuffer[brojac].RedniBroj - 32];
                    tmpKarakter.BorderStyle = BorderStyle.FixedSingle;
                    tmpKarakter.flpPodloga.BackColor = System.Drawing.SystemColors.Control;
				}
			}
			karakterCopyBuffer.Clear ();
		}
        /**
		 * <summary>This method can be used to shift characters in font (move pixels "up").</summary>
         */
		private void btnPomeriGore_Click(System.Object sender, System.EventArgs e)
		{
			// The arrow buttons only preview a shift. Each click moves the offset by one and
			// redraws, and nothing is committed until it is confirmed. For example, two Up clicks
			// leave iVertikalaTrenutno at −2.
			bPomeranjeSvihKarakteraFonta = true;
			iVertikalaTrenutno = iVertikalaTrenutno - 1;
			CrtajDNTFont (iVertikalaTrenutno, iHorizontalaTrenutno);
		}
        /**
		 * <summary>This method can be used to shift characters in second font (in Formatting tab).</summary>
         */
		private void btnPomeriGore2_Click(System.Object sender, System.EventArgs e)
		{
			// Up for the second editor lowers iVertikalaTrenutno2 by one and redraws it with both
			// offsets.
			bPomeranjeSvihKarakteraFonta2 = true;
			iVertikalaTrenutno2 = iVertikalaTrenutno2 - 1;
			CrtajDNTFont2 (iVertikalaTrenutno2, iHorizontalaTrenutno2);
		}

		/**
		 * <summary>This method can be used to shift characters in font (move pixels "down").</summary>
         */
		private void btnPomeriDole_Click(System.Object sender, System.EventArgs e)
		{
			// Down raises the vertical offset by one, the opposite of Up.
			bPomeranjeSvihKarakteraFonta = true;
			iVertikalaTrenutno = iVertikalaTrenutno + 1;
			CrtajDNTFont (iVertikalaTrenutno, iHorizontalaTrenutno);
		}
        /**
		 * <summary>This method can be used to shift characters in second font (in Formatting tab).</summary>
         */
		private void btnPomeriDole2_Click(System.Object sender, System.EventArgs e)
		{
			// Down for the second editor raises iVertikalaTrenutno2 by one.
			bPomeranjeSvihKarakteraFonta2 = true;
			iVertikalaTrenutno2 = iVertikalaTrenutno2 + 1;
			CrtajDNTFont2 (iVertikalaTrenutno2, iHorizontalaTrenutno2);
		}
        /**
		 * <summary>This method can be used to shift characters in font (move pixels to "left").</summary>
         */
		private void btnPomeriLevo_Click(System.Object sender, System.EventArgs e)
		{
			// Left lowers the horizontal offset by one; the vertical offset is passed unchanged.
			bPomeranjeSvihKarakteraFonta = true;
			iHorizontalaTrenutno = iHorizontalaTrenutno - 1;
			CrtajDNTFont (iVertikalaTrenutno, iHorizontalaTrenutno);
		}
        /**
		 * <summary>This method can be used to shift characters in second font (in Formatting tab).</summary>
         */
		private void btnPomeriLevo2_Click(System.Object sender, System.EventArgs e)
		{
			// Left for the second editor lowers iHorizontalaTrenutno2 by one.
			bPomeranjeSvihKarakteraFonta2 = true;
			iHorizontalaTrenutno2 = iHorizontalaTrenutno2 - 1;
			CrtajDNTFont2 (iVertikalaTrenutno2, iHorizontalaTrenutno2);
		}
        /**
		 * <summary>This method can be used to shift characters in font (move pixels to "right").</summary>
         */
		private void btnPomeriDesno_Click(System.Object sender, System.EventArgs e)
		{
			// Right raises the horizontal offset by one; a Left click followed by a Right click
			// returns it to its value before them.
			bPomeranjeSvihKarakteraFonta = true;
			iHorizontalaTrenutno = iHorizontalaTrenutno + 1;
			CrtajDNTFont (iVertikalaTrenutno, iHorizontalaTrenutno);
		}
        /**
		 * <summary>This method can be used to shift characters in second font (in Formatting tab).</summary>
         */
		private void btnPomeriDesno2_Click(System.Object sender, System.EventArgs e)
		{
			// Right for the second editor raises iHorizontalaTrenutno2 by one.
			bPomeranjeSvihKarakteraFonta2 = true;
			iHorizontalaTrenutno2 = iHorizontalaTrenutno2 + 1;
			CrtajDNTFont2 (iVertikalaTrenutno2, iHorizontalaTrenutno2);
		}
		/**
		 * <summary>This method is called when the value of width up-down control changes.
		 * It can be used to change width of font characters as displayed for editing and preview.</summary>
         */
		private void numSirinaFonta_ValueChanged(System.Object sender, System.EventArgs e)
		{
			// A pending shift must be settled before the width changes, as in the height handler.
			// Either answer lets PromeniSirinuFonta run.
			if (bPomeranjeSvihKarakteraFonta) 
            {
				System.Windows.Forms.DialogResult dijalog = System.Windows.Forms.MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
				if (dijalog == System.Windows.Forms.DialogResult.Yes) 
                {
					bPromenaFonta = true;
					PrihvatiPomeranjeFonta ();
					iHorizontalaTrenutno = 0;
					iVertikalaTrenutno = 0;
					bPomeranjeSvihKarakteraFonta = false;
				} else 
                {
					bPomeranjeSvihKarakteraFonta = false;
					iHorizontalaTrenutno = 0;
					iVertikalaTrenutno = 0;
					CrtajDNTFont (iVertikalaTrenutno, iHorizontalaTrenutno);
				}
				bDimenzijePromena = true;
			}
			if (bDimenzijePromena == true) 
            {
				PromeniSirinuFonta ((int)numSirinaFonta.Value);
			}
		}
        /**
		 * <summary>This method is called when the value of width up-down control changes in
         * second font (in Formatting view). It can be used to change width of font characters as displayed for editing and preview.</summary>
         */
		private void numSirinaFonta2_ValueChanged(System.Object sender, System.EventArgs e)
		{
			// Same flow for the second editor's width, using bPomeranjeSvihKarakteraFonta2 and
			// bDimenzijePromena2.
			if (bPomeranjeSvihKarakteraFonta2) 
            {
				System.Windows.Forms.DialogResult dijalog = System.Windows.Forms.MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
				if (dijalog == System.Windows.Forms.DialogResult.Yes) 
                {
					bPromenaFonta = true;
					PrihvatiPomeranjeFonta2 ();
					iHorizontalaTrenutno2 = 0;
					iVertikalaTrenutno2 = 0;
					bPomeranjeSvihKarakteraFonta2 = false;
				} else 
                {
					bPomeranjeSvihKarakteraFonta2 = false;
					iHorizontalaTrenutno2 = 0;
					iVertikalaTrenutno2 = 0;
					CrtajDNTFont2 (iVertikalaTrenutno2, iHorizontalaTrenutno2);
				}
				bDimenzijePromena2 = true;
			}
			if (bDimenzijePromena2 == true) 
            {
				PromeniSirinuFonta2 ((int)numSirinaFonta2.Value);
			}
		}
	}
}
