/*
 * Handles mouse editing of a grid of display cells on panelCrtanje: pencil, flood fill, color
 * picking, rectangular selection and moving a selection, plus undo, redo and tool switching. Each
 * cell in displaypixel keeps a list of color arrays, one per history layer; Sloj is the layer
 * being shown and edited, and UkupnoPostojecihSlojeva is the number of layers. An edit opens a new
 * layer on mouse down by carrying the previous layer forward, then writes into it on mouse down
 * and move, so a stroke or a run of moves undoes as one step. Selection state lives in shared
 * fields (anchor cell, signed extent, move offset); the drag code sets them, and ObeleziObjekat
 * and ObeleziObjekatCrno read them to draw or paint over the outline through grafika, which the
 * mouse handlers create from the panel. After each change the image is redrawn with
 * OsveziSlikuINVOKE and IzEditovanjauAnimaciju is called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace DisplayStudio2011
{
	public partial class MediaEditor : Form
	{
		/// <summary>
		/// Draws the white outline of the current selection onto grafika. The rectangle starts at
		/// the anchor cell's glX/glY plus the panel origin, minus one pixel on each axis, and is
		/// shifted by the move offset in whole cells of iRazmak pixels. For a negative extent it is
		/// also shifted left or up by the extent's size, so it still spans from the cursor side to
		/// the anchor. Width and height are |extent| × iRazmak.
		/// </summary>
		private void ObeleziObjekat()
		{
			// & binds tighter than &&, so this reads: tool is Selektuj, Pomeri or Tekst, and the
			// anchor is set (not -1), and both extents are non-zero. The anchor is -1 after a
			// Selektuj click that missed the grid and after switching to the pencil.
			if((alatka == IzborAlata.Selektuj | alatka == IzborAlata.Pomeri | alatka == IzborAlata.Tekst)
			   && iXPocetakSelekcija >= 0 & iYPocetakSelekcija >= 0
			   && iXDuzinaSelekcija != 0 & iYDuzinaSelekcija != 0)
			{
				int iXDuzina = Math.Abs(iXDuzinaSelekcija);
				int iYDuzina = Math.Abs(iYDuzinaSelekcija);
				
				if(iXDuzina > 0 & iYDuzina > 0)
				{
					// Both extents are non-zero here, so exactly one of the four sign cases below
					// matches.
					if(iXDuzinaSelekcija > 0 & iYDuzinaSelekcija > 0)
					{
						Point p = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
						                    displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);

						p.X = p.X + iXPomerajSelekcije * iRazmak;
						p.Y = p.Y + iYPomerajSelekcije * iRazmak;

						Size size = new Size(iXDuzina * iRazmak, iYDuzina * iRazmak);
						Rectangle rect = new Rectangle(p, size);
						grafika.DrawRectangle(new Pen(Color.White), rect);
					}
					
					if(iXDuzinaSelekcija > 0 & iYDuzinaSelekcija < 0)
					{
						Point p = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
						                    displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);

						p.X = p.X + iXPomerajSelekcije * iRazmak;
						// Example: extent Y = -3, iRazmak = 10, no offset: the top edge moves 30
						// px above the anchor cell and the height is 30, so the rectangle ends at
						// the anchor.
						p.Y = p.Y - iYDuzina * iRazmak + iYPomerajSelekcije * iRazmak;

						Size size = new Size(iXDuzina * iRazmak, iYDuzina * iRazmak);
						Rectangle rect = new Rectangle(p, size);
						grafika.DrawRectangle(new Pen(Color.White), rect);
					}
						
					if(iXDuzinaSelekcija < 0 & iYDuzinaSelekcija < 0)
					{
						Point p = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
						                    displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);

						p.X = p.X - iXDuzina * iRazmak + iXPomerajSelekcije * iRazmak;
						p.Y = p.Y - iYDuzina * iRazmak + iYPomerajSelekcije * iRazmak;

						Size size = new Size(iXDuzina * iRazmak, iYDuzina * iRazmak);
						Rectangle rect = new Rectangle(p, size);
						grafika.DrawRectangle(new Pen(Color.White), rect);
					}
						
					if(iXDuzinaSelekcija < 0 & iYDuzinaSelekcija > 0)
					{
						Point p = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
						                    displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);

						p.X = p.X - iXDuzina * iRazmak + iXPomerajSelekcije * iRazmak;
						p.Y = p.Y + iYPomerajSelekcije * iRazmak;

						Size size = new Size(iXDuzina * iRazmak, iYDuzina * iRazmak);
						Rectangle rect = new Rectangle(p, size);
						grafika.DrawRectangle(new Pen(Color.White), rect);
					}
						
				}
			}
		}
		
		/// <summary>
		/// Draws the same rectangle as ObeleziObjekat in the panel's background color, to paint
		/// over an earlier outline before the selection moves. Each side is one cell longer
		/// (|extent| + 1), the size the Selektuj drag draws, so that outline is covered too.
		/// </summary>
		private void ObeleziObjekatCrno()
		{
			if((alatka == IzborAlata.Selektuj | alatka == IzborAlata.Pomeri | alatka == IzborAlata.Tekst)
			   && iXPocetakSelekcija >= 0 & iYPocetakSelekcija >= 0
			   && iXDuzinaSelekcija != 0 & iYDuzinaSelekcija != 0)
			{
				// Inclusive cell count: an extent of 2 spans 3 cells, so the rectangle is 3 ×
				// iRazmak wide.
				int iXDuzina = Math.Abs(iXDuzinaSelekcija) + 1;
				int iYDuzina = Math.Abs(iYDuzinaSelekcija) + 1;
				
				if(iXDuzina > 0 & iYDuzina > 0)
				{
					if(iXDuzinaSelekcija > 0 & iYDuzinaSelekcija > 0)
					{
						Point p = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
						                    displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);

						p.X = p.X + iXPomerajSelekcije * iRazmak;
						p.Y = p.Y + iYPomerajSelekcije * iRazmak;

						Size size = new Size(iXDuzina * iRazmak, iYDuzina * iRazmak);
						Rectangle rect = new Rectangle(p, size);
						grafika.DrawRectangle(new Pen(panelCrtanje.BackColor), rect);
					}
					
					if(iXDuzinaSelekcija > 0 & iYDuzinaSelekcija < 0)
					{
						Point p = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
						                    displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);

						p.X = p.X + iXPomerajSelekcije * iRazmak;
						p.Y = p.Y - iYDuzina * iRazmak + iYPomerajSelekcije * iRazmak;

						Size size = new Size(iXDuzina * iRazmak, iYDuzina * iRazmak);
						Rectangle rect = new Rectangle(p, size);
						grafika.DrawRectangle(new Pen(panelCrtanje.BackColor), rect);
					}
						
					if(iXDuzinaSelekcija < 0 & iYDuzinaSelekcija < 0)
					{
						Point p = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
						                    displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);

						p.X = p.X - iXDuzina * iRazmak + iXPomerajSelekcije * iRazmak;
						p.Y = p.Y - iYDuzina * iRazmak + iYPomerajSelekcije * iRazmak;

						Size size = new Size(iXDuzina * iRazmak, iYDuzina * iRazmak);
						Rectangle rect = new Rectangle(p, size);
						grafika.DrawRectangle(new Pen(panelCrtanje.BackColor), rect);
					}
						
					if(iXDuzinaSelekcija < 0 & iYDuzinaSelekcija > 0)
					{
						Point p = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
						                    displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);

						p.X = p.X - iXDuzina * iRazmak + iXPomerajSelekcije * iRazmak;
						p.Y = p.Y + iYPomerajSelekcije * iRazmak;

						Size size = new Size(iXDuzina * iRazmak, iYDuzina * iRazmak);
						Rectangle rect = new Rectangle(p, size);
						grafika.DrawRectangle(new Pen(panelCrtanje.BackColor), rect);
					}
						
				}
			}
		}
		
		/// <summary>
		/// The image is repainted first and the outline drawn last; in the other order the repaint
		/// would cover the outline.
		/// </summary>
		void panelCrtanje_Paint(object sender, PaintEventArgs e)
		{
			OsveziSlikuINVOKE();
			ObeleziObjekat();
		}
		
		/// <summary>
		/// Starts an action for the active tool, for the left or right button only; the left button
		/// uses the first color and the right the second. Presses outside the grid area are ignored
		/// by every tool, except that Selektuj then clears the anchor.
		/// </summary>
		void panelCrtanje_MouseDown(object sender, MouseEventArgs e)
		{
			panelCrtanje.Focus();
			
			bPanelCrtanjeFocus = true;
			bFLPFrejmoviFocus = false;
			
			if(e.Button == MouseButtons.Left | e.Button == MouseButtons.Right)
			{
				// Kept in a field because ObeleziObjekat and ObeleziObjekatCrno draw through it.
				grafika = panelCrtanje.CreateGraphics();
				
				koordinata = new Point(e.X, e.Y);
				int iX = koordinata.X;
				int iY = koordinata.Y;
				
				switch (alatka) {
						
					case IzborAlata.Linija:
						break;
						
					case IzborAlata.Olovka:
						
						// Strict comparisons, so a press exactly on iPocetnaX or iPocetnaY counts
						// as outside. The cell index is integer division: with iPocetnaX = 20 and
						// iRazmak = 8, a press at x = 45 gives (45 - 20) / 8 = 3.
						if(iX > iPocetnaX & iY > iPocetnaY & iX < iPocetnaX + iSirinaDispleja * iRazmak & iY < iPocetnaY + iVisinaDispleja * iRazmak)
						{
							bNoviObjekat = false;
							
							int iXKok = (iX - iPocetnaX) / iRazmak;
							int iYKok = (iY - iPocetnaY) / iRazmak;
							
							// Opens a new history layer. If Sloj was the top, every cell gets a
							// new list entry referencing the previous layer's color array. After
							// an undo, the existing slot is overwritten from the previous layer
							// instead and the layer count stays the same. Edits then replace array
							// references in the new layer, so the layer below keeps its colors for
							// undo.
							Sloj = Sloj + 1;
							
							if(Sloj == UkupnoPostojecihSlojeva)
							{
								for(int x = 0; x < iSirinaDispleja; x++)
									for(int y = 0; y < iVisinaDispleja; y++)
										displaypixel[y, x].Boje.Add(displaypixel[y, x].Boje[Sloj - 1]);
								
								UkupnoPostojecihSlojeva = UkupnoPostojecihSlojeva + 1;
							}
							else
							{
								for(int x = 0; x < iSirinaDispleja; x++)
									for(int y = 0; y < iVisinaDispleja; y++)
										displaypixel[y, x].Boje[Sloj] = displaypixel[y, x].Boje[Sloj - 1];
								
							}
							
							if(e.Button == MouseButtons.Left)
							{
								// Only the pressed cell changes here; MouseMove keeps painting
								// into this same layer, so the whole stroke undoes as one step.
								displaypixel[iYKok, iXKok].Boje[Sloj] = BojaPikselaPrva;
							}
							else
							{
								displaypixel[iYKok, iXKok].Boje[Sloj] = BojaPikselaDruga;
							}
							
							OsveziSlikuINVOKE();
							
							IzEditovanjauAnimaciju();
						}
						
						break;
						
					case IzborAlata.Selektuj:
						
						if(iX > iPocetnaX & iY > iPocetnaY & iX < iPocetnaX + iSirinaDispleja * iRazmak & iY < iPocetnaY + iVisinaDispleja * iRazmak)
						{
							bNoviObjekat = false;
							
							// Pressing inside the grid anchors the selection at this cell and
							// resets extent, offset and captured pixels; the rectangle grows from
							// here as the mouse moves.
							int iXKok = (iX - iPocetnaX) / iRazmak;
							int iYKok = (iY - iPocetnaY) / iRazmak;
							
							iXPomeranje = iXKok;
							iYPomeranje = iYKok;
							
							// Stored so MouseMove can tell when the cursor enters a different
							// cell.
							iXPomeranjeStari = iXKok;
							iYPomeranjeStari = iYKok;
							
							iXPocetakSelekcija = iXKok;
							iYPocetakSelekcija = iYKok;
							iXDuzinaSelekcija = 0;
							iYDuzinaSelekcija = 0;
							
							iXPomerajSelekcije = 0;
							iYPomerajSelekcije = 0;
							
							displayobject = new DisplayObject();
							displayobject.Pixelcoordinates = new List<KoordinataPiksela>();
							
						}
						else
						{
							// -1 marks no selection, which stops the outline and the Pomeri tool.
							iXPocetakSelekcija = -1;
							iYPocetakSelekcija = -1;
						}
						break;
						
					case IzborAlata.Pomeri:
						
						if(iX > iPocetnaX & iY > iPocetnaY & iX < iPocetnaX + iSirinaDispleja * iRazmak & iY < iPocetnaY + iVisinaDispleja * iRazmak)
						{
							// Moving needs an anchor and at least one captured pixel, and only a
							// Selektuj drag fills that list.
							if(iXPocetakSelekcija >= 0 & iYPocetakSelekcija >= 0 && displayobject.Pixelcoordinates.Count > 0)
							{
								int iXKok = (iX - iPocetnaX) / iRazmak;
								int iYKok = (iY - iPocetnaY) / iRazmak;
								
								// Grab point relative to the selection's current place (anchor
								// plus offset). Example: anchor (3,3), offset (0,0), press at
								// (5,4) gives (2,1); MouseMove subtracts it so the same grab point
								// stays under the cursor.
								iXPomerajOdPocetkaSelekcije = iXKok - iXPocetakSelekcija - iXPomerajSelekcije;
								iYPomerajOdPocetkaSelekcije = iYKok - iYPocetakSelekcija - iYPomerajSelekcije;
								
								iXPomeranje = iXKok;
								iYPomeranje = iYKok;
								
								iXPomeranjeStari = iXKok;
								iYPomeranjeStari = iYKok;
								
								// Cleared first, then set if the pressed cell lies inside the
								// moved rectangle. The rectangle spans from anchor to anchor plus
								// extent, both ends inclusive, and each sign case puts the smaller
								// end first. An extent of zero matches none of the cases.
								bUZoniSelekcije = false;
								
								if(iXDuzinaSelekcija > 0 & iYDuzinaSelekcija > 0)
									if(iXKok >= iXPocetakSelekcija + iXPomerajSelekcije & iXKok <= iXPocetakSelekcija + iXDuzinaSelekcija + iXPomerajSelekcije
									   & iYKok >= iYPocetakSelekcija + iYPomerajSelekcije & iYKok <= iYPocetakSelekcija + iYDuzinaSelekcija + iYPomerajSelekcije)
								{
									bUZoniSelekcije = true;
								}
								
								if(iXDuzinaSelekcija > 0 & iYDuzinaSelekcija < 0)
									if(iXKok >= iXPocetakSelekcija + iXPomerajSelekcije & iXKok <= iXPocetakSelekcija + iXDuzinaSelekcija + iXPomerajSelekcije
									   & iYKok >= iYPocetakSelekcija + iYDuzinaSelekcija + iYPomerajSelekcije & iYKok <= iYPocetakSelekcija + iYPomerajSelekcije)
								{
									bUZoniSelekcije = true;
								}
								
								if(iXDuzinaSelekcija < 0 & iYDuzinaSelekcija < 0)
									if(iXKok >= iXPocetakSelekcija + iXDuzinaSelekcija + iXPomerajSelekcije & iXKok <= iXPocetakSelekcija + iXPomerajSelekcije
									   & iYKok >= iYPocetakSelekcija + iYDuzinaSelekcija + iYPomerajSelekcije & iYKok <= iYPocetakSelekcija + iYPomerajSelekcije)
								{
									bUZoniSelekcije = true;
								}
								
								if(iXDuzinaSelekcija < 0 & iYDuzinaSelekcija > 0)
									if(iXKok >= iXPocetakSelekcija + iXDuzinaSelekcija + iXPomerajSelekcije & iXKok <= iXPocetakSelekcija + iXPomerajSelekcije
									   & iYKok >= iYPocetakSelekcija + iYPomerajSelekcije & iYKok <= iYPocetakSelekcija + iYDuzinaSelekcija + iYPomerajSelekcije)
								{
									bUZoniSelekcije = true;
								}
								
								
								// Only the first press inside the selection opens a layer; later
								// presses reuse it, because MouseMove rebuilds that layer from the
								// one below on every step. Undo and switching to the pencil set
								// bPrvoPomeranje true again.
								if(bUZoniSelekcije && bPrvoPomeranje)
								{
									bPrvoPomeranje = false;
									
									Sloj = Sloj + 1;
									
									// Same layer opening as the pencil.
									if(Sloj == UkupnoPostojecihSlojeva)
									{
										for(int x = 0; x < iSirinaDispleja; x++)
											for(int y = 0; y < iVisinaDispleja; y++)
												displaypixel[y, x].Boje.Add(displaypixel[y, x].Boje[Sloj - 1]);
										
										UkupnoPostojecihSlojeva = UkupnoPostojecihSlojeva + 1;
									}
									else
									{
										for(int x = 0; x < iSirinaDispleja; x++)
											for(int y = 0; y < iVisinaDispleja; y++)
												displaypixel[y, x].Boje[Sloj] = displaypixel[y, x].Boje[Sloj - 1];
									}
								}
								
							}
							
						}
						break;
						
					case IzborAlata.Popuni:
						
						OsveziSlikuINVOKE();
						
						if(iX > iPocetnaX & iY > iPocetnaY & iX < iPocetnaX + iSirinaDispleja * iRazmak & iY < iPocetnaY + iVisinaDispleja * iRazmak)
						{
							bNoviObjekat = false;
							
							int iXKok = (iX - iPocetnaX) / iRazmak;
							int iYKok = (iY - iPocetnaY) / iRazmak;
							
							// The fill opens its own layer like the pencil, so one fill undoes as
							// one step.
							Sloj = Sloj + 1;
							
							if(Sloj == UkupnoPostojecihSlojeva)
							{
								for(int x = 0; x < iSirinaDispleja; x++)
									for(int y = 0; y < iVisinaDispleja; y++)
										displaypixel[y, x].Boje.Add(displaypixel[y, x].Boje[Sloj - 1]);
								
								UkupnoPostojecihSlojeva = UkupnoPostojecihSlojeva + 1;
							}
							else
							{
								for(int x = 0; x < iSirinaDispleja; x++)
									for(int y = 0; y < iVisinaDispleja; y++)
										displaypixel[y, x].Boje[Sloj] = displaypixel[y, x].Boje[Sloj - 1];
							}
							
							if(e.Button == MouseButtons.Left)
							{
								// The pressed cell's color on the new layer is passed as the color
								// to replace; SeedFill changes every connected cell holding
								// exactly that color.
								SeedFill(iYKok, iXKok, BojaPikselaPrva, displaypixel[iYKok, iXKok].Boje[Sloj]);
							}
							
							if(e.Button == MouseButtons.Right)
							{
								SeedFill(iYKok, iXKok, BojaPikselaDruga, displaypixel[iYKok, iXKok].Boje[Sloj]);
							}
							
							OsveziSlikuINVOKE();
							
							IzEditovanjauAnimaciju();
						}
						
						break;
						
					case IzborAlata.PokupiBoju:
						
						if(iX > iPocetnaX & iY > iPocetnaY & iX < iPocetnaX + iSirinaDispleja * iRazmak & iY < iPocetnaY + iVisinaDispleja * iRazmak)
						{
							bNoviObjekat = false;
							
							int iXKok = (iX - iPocetnaX) / iRazmak;
							int iYKok = (iY - iPocetnaY) / iRazmak;
							
							if(e.Button == MouseButtons.Left)
							{
								// The cell's color array on the current layer becomes the first
								// color, and the button shows it with bytes 0, 1 and 2 taken as
								// red, green and blue.
								BojaPikselaPrva = displaypixel[iYKok, iXKok].Boje[Sloj];
								btnPrvaBoja.BackColor = Color.FromArgb(BojaPikselaPrva[0], BojaPikselaPrva[1], BojaPikselaPrva[2]);
							}
							else
							{
								BojaPikselaDruga = displaypixel[iYKok, iXKok].Boje[Sloj];
								btnDrugaBoja.BackColor = Color.FromArgb(BojaPikselaDruga[0], BojaPikselaDruga[1], BojaPikselaDruga[2]);
							}
						}
						
						break;
				}
				
			}
		}
		

		/// <summary>
		/// Recursive four-way flood fill on the current layer. &amp; and | bind tighter than
		/// &amp;&amp;, so the test is: cell in bounds, its color differs from Boja in some byte,
		/// and it equals BojaPocetna in all three bytes. Bounds are checked first, so out-of-range
		/// neighbours stop before indexing. The differs test also stops at once when Boja equals
		/// BojaPocetna. Only bytes 0 to 2 are compared, and recursion depth can reach the number of
		/// cells filled.
		/// </summary>
		void SeedFill(int y, int x, byte[] Boja, byte[] BojaPocetna)
		{
			if(x >= 0 & x < iSirinaDispleja & y >= 0 & y < iVisinaDispleja
			   && displaypixel[y, x].Boje[Sloj][0] != Boja[0] | displaypixel[y, x].Boje[Sloj][1] != Boja[1] | displaypixel[y, x].Boje[Sloj][2] != Boja[2]
			   && displaypixel[y, x].Boje[Sloj][0] == BojaPocetna[0] & displaypixel[y, x].Boje[Sloj][1] == BojaPocetna[1] & displaypixel[y, x].Boje[Sloj][2] == BojaPocetna[2])
			{
				// Replaces the array reference rather than changing its bytes, so BojaPocetna,
				// which may be this same array, keeps the original color for the remaining
				// comparisons.
				displaypixel[y, x].Boje[Sloj] = Boja;
				
				// This self-call returns at once, since the cell now holds Boja.
				SeedFill(y, x , Boja, BojaPocetna);
				SeedFill(y - 1, x , Boja, BojaPocetna);
				SeedFill(y + 1, x , Boja, BojaPocetna);
				SeedFill(y, x - 1, Boja, BojaPocetna);
				SeedFill(y, x + 1, Boja, BojaPocetna);
			}
		}
		
		/// <summary>
		/// Runs only while left or right is held; the condition reads as (left | right) &amp;&amp;
		/// Clicks == 0. Each tool continues what MouseDown started, writing into the layer opened
		/// there.
		/// </summary>
		void panelCrtanje_MouseMove(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left | e.Button == MouseButtons.Right && e.Clicks == 0)
			{
				panelCrtanje.Focus();
				
				bPanelCrtanjeFocus = true;
				bFLPFrejmoviFocus = false;

				grafika = panelCrtanje.CreateGraphics();
				
				koordinata = new Point(e.X, e.Y);
				int iX = koordinata.X;
				int iY = koordinata.Y;
				
				switch (alatka) {
					case IzborAlata.Olovka:
						
						// No new layer here: the cells join the layer MouseDown opened.
						if(iX > iPocetnaX & iY > iPocetnaY & iX < iPocetnaX + iSirinaDispleja * iRazmak & iY < iPocetnaY + iVisinaDispleja * iRazmak)
						{
							int iXKok = (iX - iPocetnaX) / iRazmak;
							int iYKok = (iY - iPocetnaY) / iRazmak;
							
							if(e.Button == MouseButtons.Left)
							{
								displaypixel[iYKok, iXKok].Boje[Sloj] = BojaPikselaPrva;
							}
							else
							{
								displaypixel[iYKok, iXKok].Boje[Sloj] = BojaPikselaDruga;
							}
							
							OsveziSlikuINVOKE();
							IzEditovanjauAnimaciju();
						}
						
						break;
						
					case IzborAlata.Selektuj:
						
						if(iX > iPocetnaX & iY > iPocetnaY & iX < iPocetnaX + iSirinaDispleja * iRazmak & iY < iPocetnaY + iVisinaDispleja * iRazmak)
						{
							int iXKok = (iX - iPocetnaX) / iRazmak;
							int iYKok = (iY - iPocetnaY) / iRazmak;
							
							// Cell under the cursor, compared with the previous one, so work
							// happens only when the cursor crosses into another cell.
							iXPomeranjeNovi = (iX - iPocetnaX) / iRazmak;
							iYPomeranjeNovi = (iY - iPocetnaY) / iRazmak;
							
							int iXPomeranje = iXPomeranjeNovi - iXPomeranjeStari;
							int iYPomeranje = iYPomeranjeNovi - iYPomeranjeStari;
							
							if(iXPomeranje != 0 | iYPomeranje != 0)
							{
								if(iXPocetakSelekcija >= 0 & iYPocetakSelekcija >= 0)
								{
									// Signed extent from anchor to cursor. Example: anchor (4,6),
									// cursor (2,9) gives -2 and +3, so 3 × 4 cells in the X<0, Y>0
									// branch: columns 4, 3, 2 and rows 6 to 9, 12 captured pixels,
									// with the outline starting at column 4 - 3 + 1 = 2.
									iXDuzinaSelekcija = iXKok - iXPocetakSelekcija;
									iYDuzinaSelekcija = iYKok - iYPocetakSelekcija;
									
									int iXDuzina = Math.Abs(iXDuzinaSelekcija) + 1;
									int iYDuzina = Math.Abs(iYDuzinaSelekcija) + 1;
									
									// Zero is stored as 1 after the sizes are taken, so a
									// one-cell-wide drag uses the positive branches below and
									// passes the non-zero checks in ObeleziObjekat and Pomeri.
									if(iXDuzinaSelekcija == 0)
										iXDuzinaSelekcija = 1;
									if(iYDuzinaSelekcija == 0)
										iYDuzinaSelekcija = 1;
									
									if(iXDuzina > 0 & iYDuzina > 0)
									{
										// Repaints to remove the previous outline before the new
										// one is drawn.
										OsveziSlikuINVOKE();
										
										KoordinataPiksela koordinataPiksela = new KoordinataPiksela();
										// The captured list is rebuilt on every cell change with
										// each cell's position and its color on the current layer;
										// Pomeri later writes these colors at shifted positions.
										displayobject.Pixelcoordinates.Clear();
										
										if(iXDuzinaSelekcija > 0 & iYDuzinaSelekcija > 0)
										{
											for(int x = 0; x < iXDuzina; x++)
												for(int y = 0; y < iYDuzina; y++)
											{
												koordinataPiksela.X = iXPocetakSelekcija + x;
												koordinataPiksela.Y = iYPocetakSelekcija + y;
												koordinataPiksela.Boje = displaypixel[iYPocetakSelekcija + y, iXPocetakSelekcija + x].Boje[Sloj];
												
												displayobject.Pixelcoordinates.Add(koordinataPiksela);
												
											}
											Size size = new Size(iXDuzina * iRazmak, iYDuzina * iRazmak);
											Rectangle rect = new Rectangle(new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX, displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY), size);
											grafika.DrawRectangle(new Pen(Color.White), rect);
										}
										else if(iXDuzinaSelekcija > 0 & iYDuzinaSelekcija < 0)
										{
											for(int x = 0; x < iXDuzina; x++)
												for(int y = 0; y < iYDuzina; y++)
											{
												koordinataPiksela.X = iXPocetakSelekcija + x;
												koordinataPiksela.Y = iYPocetakSelekcija - y;
												koordinataPiksela.Boje = displaypixel[iYPocetakSelekcija - y, iXPocetakSelekcija + x].Boje[Sloj];
												
												displayobject.Pixelcoordinates.Add(koordinataPiksela);
												
											}
											
											Size size = new Size(iXDuzina * iRazmak, iYDuzina * iRazmak);
											// The outline starts from the topmost row, anchor row
											// minus (size - 1), so the rectangle runs from there
											// down to the anchor.
											Rectangle rect = new Rectangle(new Point(displaypixel[iYPocetakSelekcija - iYDuzina + 1, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX, displaypixel[iYPocetakSelekcija - iYDuzina + 1, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY), size);
											grafika.DrawRectangle(new Pen(Color.White), rect);
										}
										else if(iXDuzinaSelekcija < 0 & iYDuzinaSelekcija < 0)
										{
											for(int x = 0; x < iXDuzina; x++)
												for(int y = 0; y < iYDuzina; y++)
											{
												koordinataPiksela.X = iXPocetakSelekcija - x;
												koordinataPiksela.Y = iYPocetakSelekcija - y;
												koordinataPiksela.Boje = displaypixel[iYPocetakSelekcija - y, iXPocetakSelekcija - x].Boje[Sloj];
												
												displayobject.Pixelcoordinates.Add(koordinataPiksela);
												
											}
											
											Size size = new Size(iXDuzina * iRazmak, iYDuzina * iRazmak);
											Rectangle rect = new Rectangle(new Point(displaypixel[iYPocetakSelekcija - iYDuzina + 1, iXPocetakSelekcija - iXDuzina + 1].pixel.glX - 1 + iPocetnaX, displaypixel[iYPocetakSelekcija - iYDuzina + 1, iXPocetakSelekcija - iXDuzina + 1].pixel.glY - 1 + iPocetnaY), size);
											grafika.DrawRectangle(new Pen(Color.White), rect);
										}
										else if(iXDuzinaSelekcija < 0 & iYDuzinaSelekcija > 0)
										{
											for(int x = 0; x < iXDuzina; x++)
												for(int y = 0; y < iYDuzina; y++)
											{
												koordinataPiksela.X = iXPocetakSelekcija - x;
												koordinataPiksela.Y = iYPocetakSelekcija + y;
												koordinataPiksela.Boje = displaypixel[iYPocetakSelekcija + y, iXPocetakSelekcija - x].Boje[Sloj];
												
												displayobject.Pixelcoordinates.Add(koordinataPiksela);
												
											}
											
											Size size = new Size(iXDuzina * iRazmak, iYDuzina * iRazmak);
											Rectangle rect = new Rectangle(new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija - iXDuzina + 1].pixel.glX - 1 + iPocetnaX, displaypixel[iYPocetakSelekcija, iXPocetakSelekcija - iXDuzina + 1].pixel.glY - 1 + iPocetnaY), size);
											grafika.DrawRectangle(new Pen(Color.White), rect);
										}
									}
								}
							}
							
							iXPomeranjeStari = iXPomeranjeNovi;
							iYPomeranjeStari = iYPomeranjeNovi;
						}
						break;
						
					case IzborAlata.Pomeri:
						// The old outline is painted over and the image redrawn before anything
						// moves.
						ObeleziObjekatCrno();
						OsveziSlikuINVOKE();
						
						if(iX > iPocetnaX & iY > iPocetnaY & iX < iPocetnaX + iSirinaDispleja * iRazmak & iY < iPocetnaY + iVisinaDispleja * iRazmak)
						{
							int iXKok = (iX - iPocetnaX) / iRazmak;
							int iYKok = (iY - iPocetnaY) / iRazmak;
							
							iXPomeranjeNovi = (iX - iPocetnaX) / iRazmak;
							iYPomeranjeNovi = (iY - iPocetnaY) / iRazmak;
							
							int iXPomeranje = iXPomeranjeNovi - iXPomeranjeStari;
							int iYPomeranje = iYPomeranjeNovi - iYPomeranjeStari;
							// Reads as bUZoniSelekcije && (cell changed) && (anchor set); the
							// press must have landed inside the selection.
							if(bUZoniSelekcije && iXPomeranje != 0 | iYPomeranje != 0 && iXPocetakSelekcija >= 0 & iYPocetakSelekcija >= 0)
							{
								// New offset = cursor cell - anchor - grab point. With anchor
								// (3,3) and grab point (2,1), a cursor at (7,6) gives (2,2).
								iXPomerajSelekcije = iXKok - iXPocetakSelekcija;
								iYPomerajSelekcije = iYKok - iYPocetakSelekcija;
								
								iXPomerajSelekcije = iXPomerajSelekcije - iXPomerajOdPocetkaSelekcije;
								iYPomerajSelekcije = iYPomerajSelekcije - iYPomerajOdPocetkaSelekcije;
								
								int x = 0;
								int y = 0;
								int iXKoor = 0;
								int iYKoor = 0;
								
								// The layer is reset from the one below on every step, so each
								// move starts from the state before the move run and earlier
								// positions leave no trace.
								for(x = 0; x < iSirinaDispleja; x++)
									for(y = 0; y < iVisinaDispleja; y++)
									{
										displaypixel[y, x].Boje[Sloj] = displaypixel[y, x].Boje[Sloj - 1];
									}
								
								// While bNoviObjekat is false, the cells the selection came from
								// are filled with the second color before the pixels are placed.
								if(!bNoviObjekat)
									for(int i = 0; i < displayobject.Pixelcoordinates.Count; i++)
								{
									x = displayobject.Pixelcoordinates[i].X;
									y = displayobject.Pixelcoordinates[i].Y;
									if(x < iSirinaDispleja & y < iVisinaDispleja && x >= 0 & y >= 0)
									{
										displaypixel[y, x].Boje[Sloj] = BojaPikselaDruga;
									}
								}
								
								// Writes each captured color at its position plus the offset,
								// skipping cells that fall outside the display.
								for(int i = 0; i < displayobject.Pixelcoordinates.Count; i++)
								{
									iXKoor = displayobject.Pixelcoordinates[i].X + iXPomerajSelekcije;
									iYKoor = displayobject.Pixelcoordinates[i].Y + iYPomerajSelekcije;
									if(iXKoor < iSirinaDispleja & iYKoor < iVisinaDispleja && iXKoor >= 0 & iYKoor >= 0)
									{
										displaypixel[iYKoor, iXKoor].Boje[Sloj] = displayobject.Pixelcoordinates[i].Boje;
									}
								}
								
								ObeleziObjekat();
								
								IzEditovanjauAnimaciju();
							}
							
							iXPomeranjeStari = iXPomeranjeNovi;
							iYPomeranjeStari = iYPomeranjeNovi;
						}
						break;
				}
			}
			
		}
		
		void panelCrtanje_MouseUp(object sender, MouseEventArgs e)
		{
			
		}

		void FrameEditor_Load(object sender, EventArgs e)
		{

			bFormLoad = true;
		}

		/// <summary>
		/// Steps back one layer without deleting any, so redo can return to it. Zeroing the offset
		/// puts the outline back at the anchor, and resetting bPrvoPomeranje makes the next move
		/// open a fresh layer.
		/// </summary>
		void btnUndo_Click(object sender, EventArgs e)
		{
			if(Sloj > 0)
			{
				Sloj--;
				OsveziSlikuINVOKE();
				
				IzEditovanjauAnimaciju();
				
				iXPomerajSelekcije = 0;
				iYPomerajSelekcije = 0;
				
				bPrvoPomeranje = true;
			}
		}
		
		void btnRedo_Click(object sender, EventArgs e)
		{
			// Redo works while layers above Sloj exist; an edit after undo overwrites the next
			// slot but keeps the layer count.
			if(Sloj < UkupnoPostojecihSlojeva - 1)
			{
				Sloj++;
				OsveziSlikuINVOKE();
				
				IzEditovanjauAnimaciju();
			}
		}
		
		void rbCrtaj_CheckedChanged(object sender, EventArgs e)
		{
			// Switching to the pencil drops the selection: captured pixels cleared, anchor set to
			// -1 so the outline and Pomeri stop, offset zeroed and bPrvoPomeranje reset. An open
			// tsif dialog is closed while bTextDijalogOtvoren is set.
			if(rbCrtaj.Checked)
			{
				alatka = IzborAlata.Olovka;
				ObeleziObjekatCrno();
				OsveziSlikuINVOKE();
				displayobject.Pixelcoordinates.Clear();
				
				iXPocetakSelekcija = -1;
				iYPocetakSelekcija = -1;
				
				iXPomerajSelekcije = 0;
				iYPomerajSelekcije = 0;

				bPrvoPomeranje = true;
				
				if(tsif != null)
				{
					if(bTextDijalogOtvoren)
					{
						tsif.Close();
					}
				}
				
			}
		}
		
		void rbPomeri_CheckedChanged(object sender, EventArgs e)
		{
			if(rbPomeri.Checked)
			{
				// The offset is zeroed on switching, so the outline and hit test measure from the
				// anchor again.
				alatka = IzborAlata.Pomeri;
				
				iXPomerajSelekcije = 0;
				iYPomerajSelekcije = 0;
			}
		}
		
		void rbOdaberiBoju_CheckedChanged(object sender, EventArgs e)
		{
			if(rbOdaberiBoju.Checked)
			{
				// The offset is zeroed here as well, so the outline measures from the anchor
				// again.
				alatka = IzborAlata.PokupiBoju;
				
				iXPomerajSelekcije = 0;
				iYPomerajSelekcije = 0;
			}
		}
	}
}
