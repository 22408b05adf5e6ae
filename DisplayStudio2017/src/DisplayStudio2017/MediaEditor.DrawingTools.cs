/*
 * Handles drawing on a pixel-grid panel. Mouse events on panelCrtanje turn screen points into
 * cells of displaypixel and, depending on the chosen tool, paint, flood-fill, pick colours, select
 * a rectangle or drag the selection. Each pixel keeps a list of colours, one per history step
 * (Boje), and Sloj indexes the step being shown; a press of the pen or fill, the first grab of a
 * move and the text button each copy step Sloj-1 into a new step Sloj, so undo and redo only move
 * Sloj. Selection state (anchor cell, signed lengths, move offset, grab offset, captured pixels)
 * is shared by MouseDown, MouseMove, ObeleziObjekatCrno and the tool buttons, and MouseDown has to
 * run before MouseMove for a stroke, selection or drag to work. After a change the image is
 * refreshed and IzEditovanjauAnimaciju is called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace DisplayStudio2017
{
    public partial class MediaEditor : Form
    {
        #region Oblik komande

        /// <summary>
        /// Erases the selection outline by drawing the same rectangle again in the panel's
        /// background colour. It acts only for the select, move and text tools, only with a valid
        /// anchor, and only when both signed lengths are non-zero. The four branches pick the
        /// rectangle's top-left corner from the signs of the lengths, and the current move offset
        /// shifts it by whole cells. Example: lengths 3 and 2 with iRazmak 4 give a rectangle 16 by
        /// 12 pixels that starts at the anchor cell's corner.
        /// </summary>
        private void ObeleziObjekatCrno()
        {
            if (alatka == IzborAlata.Selektuj | alatka == IzborAlata.Pomeri | alatka == IzborAlata.Tekst)
            {
                if (iXPocetakSelekcija >= 0 & iYPocetakSelekcija >= 0)
                {
                    if (iXDuzinaSelekcija != 0 & iYDuzinaSelekcija != 0)
                    {
                        // A selection spans |length|+1 cells on each axis, because both the anchor
                        // cell and the cursor cell are included; for example, length -3 covers 4
                        // cells.
                        int iX_neg = Math.Abs(iXDuzinaSelekcija)+1;
                        int iY_neg = Math.Abs(iYDuzinaSelekcija)+1;

                        if (iX_neg > 0 & iY_neg > 0)
                        {
                            if (iXDuzinaSelekcija > 0 & iYDuzinaSelekcija > 0)
                            {
                                // Corner of the anchor cell in panel pixels: its stored glX/glY,
                                // offset by the grid origin iPocetnaX/iPocetnaY and moved back one
                                // pixel up and to the left.
                                Point pocetna = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
                                    displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);

                                // Shifts the corner by the move offset in whole cells, so the
                                // erased outline follows a selection that has already been
                                // dragged.
                                pocetna.X += iXPomerajSelekcije * iRazmak;
                                pocetna.Y += iYPomerajSelekcije * iRazmak;

                                Size velicina = new Size(iX_neg * iRazmak, iY_neg * iRazmak);

                                Rectangle r = new Rectangle(pocetna, velicina);
                                // The background colour paints over the outline drawn earlier; a
                                // new Pen is made on each call.
                                grafika.DrawRectangle(new Pen(panelCrtanje.BackColor), r);
                            }
                            if (iXDuzinaSelekcija > 0 & iYDuzinaSelekcija < 0)
                            {
                                Point pocetna = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
                                    displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);

                                pocetna.X += iXPomerajSelekcije * iRazmak;
                                // Dragged upward from the anchor: the corner goes up by the full
                                // selection height, so the rectangle covers the rows above the
                                // anchor.
                                pocetna.Y -= iY_neg * iRazmak;
                                pocetna.Y += iYPomerajSelekcije * iRazmak;

                                Size velicina = new Size(iX_neg * iRazmak, iY_neg * iRazmak);

                                Rectangle r = new Rectangle(pocetna, velicina);
                                grafika.DrawRectangle(new Pen(panelCrtanje.BackColor), r);
                            }
                            if (iXDuzinaSelekcija < 0 & iYDuzinaSelekcija < 0)
                            {
                                Point pocetna = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
                                    displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);

                                // Dragged left and up: both corner coordinates are pulled back by
                                // the full width and height before the move offset is added.
                                pocetna.X -= iX_neg * iRazmak;
                                pocetna.X += iXPomerajSelekcije * iRazmak;
                                pocetna.Y -= iY_neg * iRazmak;
                                pocetna.Y += iYPomerajSelekcije * iRazmak;

                                Size velicina = new Size(iX_neg * iRazmak, iY_neg * iRazmak);

                                Rectangle r = new Rectangle(pocetna, velicina);
                                grafika.DrawRectangle(new Pen(panelCrtanje.BackColor), r);
                            }
                            if (iXDuzinaSelekcija < 0 & iYDuzinaSelekcija > 0)
                            {
                                Point pocetna = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
                                    displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);

                                // Dragged left and down: only X is pulled back; Y stays on the
                                // anchor row plus the move offset.
                                pocetna.X -= iX_neg * iRazmak;
                                pocetna.X += iXPomerajSelekcije * iRazmak;
                                pocetna.Y += iYPomerajSelekcije * iRazmak;

                                Size velicina = new Size(iX_neg * iRazmak, iY_neg * iRazmak);

                                Rectangle r = new Rectangle(pocetna, velicina);
                                grafika.DrawRectangle(new Pen(panelCrtanje.BackColor), r);

                            }
                        }
                    }
                }

            }
        }

        #endregion

        #region MediaEditor_Paint

        /// <summary>
        /// Redraws the pixel image and then the selection mark on every paint request, so the mark
        /// is drawn again after the image each time the panel repaints.
        /// </summary>
        private void panelCrtanje_Paint(object sender, PaintEventArgs e)
        {
            OsveziSlikuINVOKE();
            ObeleziObjekat();
        }

        #endregion

        #region FrameEditor_MouseDown

        /// <summary>
        /// Starts an action for the chosen tool on a left or right press. The press point becomes a
        /// cell by subtracting the grid origin and dividing by the cell pitch iRazmak; for example,
        /// origin 10, iRazmak 8 and X 35 give column 3. Each branch first checks that the point
        /// lies strictly inside the grid, so a press outside does nothing, except that the select
        /// tool drops its anchor.
        /// </summary>
        private void panelCrtanje_MouseDown(object sender, MouseEventArgs e)
        {
            panelCrtanje.Focus();
            bPanelCrtanjeFocus = true;
            bFLPFrejmoviFocus = false;

            if (e.Button == MouseButtons.Left | e.Button == MouseButtons.Right)
            {
                // A new Graphics for the panel is taken on each press and kept in grafika, which
                // ObeleziObjekatCrno and the outline drawing use later.
                grafika = panelCrtanje.CreateGraphics();

                koordinata = new Point(e.X, e.Y);

                int X = koordinata.X;
                int Y = koordinata.Y;

                switch (alatka)
                {
                    #region Olovka

                    //Olovka
                    case IzborAlata.Olovka:

                        if (X > iPocetnaX & Y > iPocetnaY & X < iPocetnaX + iSirinaDispleja * iRazmak & Y < iPocetnaY + iVisinaDispleja * iRazmak)
                        {
                            bNoviObjekat = false;
                            int iX = (X - iPocetnaX) / iRazmak;
                            int iY = (Y - iPocetnaY) / iRazmak;

                            // Opens a new history step. If Sloj now equals the number of stored
                            // steps, every pixel gets a new entry holding the previous step's
                            // colour; otherwise the entry already at Sloj, left over from an undo,
                            // is overwritten with the previous colour. Either way step Sloj starts
                            // as a copy of Sloj-1, and the whole pen stroke, continued in
                            // MouseMove, goes into this one step.
                            Sloj++;
                            if (Sloj == UkupnoPostojecihSlojeva)
                            {//ako dodajem novi sloj
                                for (int x = 0; x < iSirinaDispleja; x++)
                                {
                                    for (int y = 0; y < iVisinaDispleja; y++)
                                    {
                                        // Only the colour array reference is carried over. Edits
                                        // in this file replace Boje entries and never change the
                                        // bytes in place, so arrays shared between steps stay as
                                        // they were.
                                        displaypixel[y, x].Boje.Add(displaypixel[y, x].Boje[Sloj - 1]);
                                    }
                                }
                                UkupnoPostojecihSlojeva++;
                            }
                            else
                            {
                                for (int x = 0; x < iSirinaDispleja; x++)
                                {
                                    for (int y = 0; y < iVisinaDispleja; y++)
                                    {
                                        displaypixel[y, x].Boje[Sloj] = displaypixel[y, x].Boje[Sloj - 1];
                                    }
                                }
                            }

                            // The left button paints with the first colour and the right button
                            // with the second.
                            if (e.Button == MouseButtons.Left)
                            {
                                displaypixel[iY, iX].Boje[Sloj] = BojaPikselaPrva;
                            }
                            else
                            {
                                displaypixel[iY, iX].Boje[Sloj] = BojaPikselaDruga;
                            }

                            // Redraws the grid, then hands the edited picture on through
                            // IzEditovanjauAnimaciju.
                            OsveziSlikuINVOKE();
                            IzEditovanjauAnimaciju();
                        }
                        break;

                    #endregion

                    #region Selektuj

                    // Starts a new selection at the pressed cell. The anchor is set, the lengths
                    // and move offsets are zeroed, and an empty pixel list is created for
                    // MouseMove to fill. The old and new tracking positions both start at this
                    // cell, so MouseMove acts only once the cursor reaches another cell.
                    case IzborAlata.Selektuj:
                        if (X > iPocetnaX & Y > iPocetnaY & X < iPocetnaX + iSirinaDispleja * iRazmak & Y < iPocetnaY + iVisinaDispleja * iRazmak)
                        {
                            bNoviObjekat = false;
                            int iX = (X - iPocetnaX) / iRazmak;
                            int iY = (Y - iPocetnaY) / iRazmak;

                            iXPomeranje = iX;
                            iYPomeranje = iY;
                            iXPomeranjeStari = iX;
                            iYPomeranjeStari = iY;

                            iXPocetakSelekcija = iX;
                            iYPocetakSelekcija = iY;
                            iXDuzinaSelekcija = 0;
                            iYDuzinaSelekcija = 0;
                            iXPomerajSelekcije = 0;
                            iYPomerajSelekcije = 0;

                            displayobject = new DisplayObject();
                            displayobject.Pixelcoordinates = new List<KoordinataPiksela>();
                        }
                        else
                        {
                            // A press outside the grid sets the anchor to -1, which turns off
                            // ObeleziObjekatCrno and the move tool until a new selection is made.
                            iXPocetakSelekcija = -1;
                            iYPocetakSelekcija = -1;
                        }
                        break;

                    #endregion

                    #region Pomeri

                    // Grabs the selection for dragging; this needs a valid anchor and at least one
                    // captured pixel.
                    case IzborAlata.Pomeri:
                        if (X > iPocetnaX & Y > iPocetnaY & X < iPocetnaX + iSirinaDispleja * iRazmak & Y < iPocetnaY + iVisinaDispleja * iRazmak)
                        {
                            if (iXPocetakSelekcija >= 0 & iYPocetakSelekcija >= 0)
                            {
                                if (displayobject.Pixelcoordinates.Count > 0)
                                {
                                    int iX = (X - iPocetnaX) / iRazmak;
                                    int iY = (Y - iPocetnaY) / iRazmak;
                                    // Grab offset: how far the pressed cell lies from the
                                    // selection's current anchor, that is, the anchor plus any
                                    // earlier move. Example: anchor 2, earlier move 3 and a press
                                    // at column 6 give 1. MouseMove subtracts this value so the
                                    // grabbed cell stays under the cursor.
                                    iXPomerajOdPocetkaSelekcije = iX - iXPocetakSelekcija - iXPomerajSelekcije;
                                    iYPomerajOdPocetkaSelekcije = iY - iYPocetakSelekcija - iYPomerajSelekcije;
                                    iXPomeranje = iX;
                                    iYPomeranje = iY;
                                    iXPomeranjeStari = iX;
                                    iYPomeranjeStari = iY;

                                    // Hit test against the selection's current bounds, inclusive
                                    // at both ends. Each sign combination of the lengths orders
                                    // the low and high edges differently. If the press is outside,
                                    // bUZoniSelekcije stays false and MouseMove moves nothing.
                                    bUZoniSelekcije = false;

                                    if (iXDuzinaSelekcija > 0 & iYDuzinaSelekcija > 0)
                                    {
                                        if (iX >= iXPocetakSelekcija + iXPomerajSelekcije & iX <= iXPocetakSelekcija + iXDuzinaSelekcija + iXPomerajSelekcije &
                                            iY >= iYPocetakSelekcija + iYPomerajSelekcije & iY <= iYPocetakSelekcija + iYDuzinaSelekcija + iYPomerajSelekcije)
                                        {
                                            bUZoniSelekcije = true;
                                        }

                                    }
                                    if (iXDuzinaSelekcija > 0 & iYDuzinaSelekcija < 0)
                                    {
                                        if (iX >= iXPocetakSelekcija + iXPomerajSelekcije & iX <= iXPocetakSelekcija + iXDuzinaSelekcija + iXPomerajSelekcije &
                                            iY >= iYPocetakSelekcija + iYDuzinaSelekcija + iYPomerajSelekcije & iY <= iYPocetakSelekcija + iYPomerajSelekcije)
                                        {
                                            bUZoniSelekcije = true;
                                        }

                                    }
                                    if (iXDuzinaSelekcija < 0 & iYDuzinaSelekcija < 0)
                                    {
                                        if (iX >= iXPocetakSelekcija + iXDuzinaSelekcija + iXPomerajSelekcije & iX <= iXPocetakSelekcija + iXPomerajSelekcije &
                                            iY >= iYPocetakSelekcija + iYDuzinaSelekcija + iYPomerajSelekcije & iY <= iYPocetakSelekcija + iYPomerajSelekcije)
                                        {
                                            bUZoniSelekcije = true;
                                        }

                                    }

                                    if (iXDuzinaSelekcija < 0 & iYDuzinaSelekcija > 0)
                                    {
                                        if (iX >= iXPocetakSelekcija + iXDuzinaSelekcija + iXPomerajSelekcije & iX <= iXPocetakSelekcija + iXPomerajSelekcije &
                                            iY >= iYPocetakSelekcija + iYPomerajSelekcije & iY <= iYPocetakSelekcija + iYDuzinaSelekcija + iYPomerajSelekcije)
                                        {
                                            bUZoniSelekcije = true;
                                        }

                                    }
                                    if (bUZoniSelekcije)
                                    {
                                        // Only the first grab after a selection, an undo or a tool
                                        // reset opens a history step. Later grabs reuse step Sloj,
                                        // because MouseMove rebuilds it from Sloj-1 on every move,
                                        // so a series of drags undoes as one step.
                                        if (bPrvoPomeranje)
                                        {
                                            bPrvoPomeranje = false;
                                            Sloj++;

                                            // Same step opening as the pen: a new entry is
                                            // appended when Sloj passes the stored count,
                                            // otherwise the existing entry is overwritten.
                                            if (Sloj == UkupnoPostojecihSlojeva)
                                            {//ako dodajem novi sloj
                                                for (int x = 0; x < iSirinaDispleja; x++)
                                                {
                                                    for (int y = 0; y < iVisinaDispleja; y++)
                                                    {
                                                        displaypixel[y, x].Boje.Add(displaypixel[y, x].Boje[Sloj - 1]);
                                                    }
                                                }
                                                UkupnoPostojecihSlojeva++;
                                            }
                                            else
                                            {
                                                for (int x = 0; x < iSirinaDispleja; x++)
                                                {
                                                    for (int y = 0; y < iVisinaDispleja; y++)
                                                    {
                                                        displaypixel[y, x].Boje[Sloj] = displaypixel[y, x].Boje[Sloj - 1];
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                        break;

                    #endregion

                    #region Popuni

                    //Popuni
                    case IzborAlata.Popuni:
                        // The image is refreshed before the bounds check, so a press outside the
                        // grid still redraws.
                        OsveziSlikuINVOKE();
                        if (X > iPocetnaX & Y > iPocetnaY & X < iPocetnaX + iSirinaDispleja * iRazmak & Y < iPocetnaY + iVisinaDispleja * iRazmak)
                        {
                            bNoviObjekat = false;
                            int iX = (X - iPocetnaX) / iRazmak;
                            int iY = (Y - iPocetnaY) / iRazmak;

                            // Opens a new history step in the same way as the pen, so each fill
                            // can be undone on its own.
                            Sloj++;
                            if (Sloj == UkupnoPostojecihSlojeva)
                            {//ako dodajem novi sloj
                                for (int x = 0; x < iSirinaDispleja; x++)
                                {
                                    for (int y = 0; y < iVisinaDispleja; y++)
                                    {
                                        displaypixel[y, x].Boje.Add(displaypixel[y, x].Boje[Sloj - 1]);
                                    }
                                }
                                UkupnoPostojecihSlojeva++;
                            }
                            else
                            {
                                for (int x = 0; x < iSirinaDispleja; x++)
                                {
                                    for (int y = 0; y < iVisinaDispleja; y++)
                                    {
                                        displaypixel[y, x].Boje[Sloj] = displaypixel[y, x].Boje[Sloj - 1];
                                    }
                                }
                            }
                            if (e.Button == MouseButtons.Left)
                            {
                                // The seed colour is the clicked cell's colour in the new step,
                                // and the connected area of that colour is replaced. A right-click
                                // fills with the second colour instead.
                                SeedFill_1(iY, iX, BojaPikselaPrva, displaypixel[iY, iX].Boje[Sloj]);
                            }
                            if (e.Button == MouseButtons.Right)
                            {
                                SeedFill_1(iY, iX, BojaPikselaDruga, displaypixel[iY, iX].Boje[Sloj]);

                            }
                            OsveziSlikuINVOKE();
                            IzEditovanjauAnimaciju();
                        }


                        break;
                    #endregion

                    #region Pokupi boju

                    // Colour picker: copies the clicked cell's colour in the shown step into the
                    // first (left button) or second (right button) colour. It paints the matching
                    // button using the first three bytes as red, green and blue, and it opens no
                    // history step.
                    case IzborAlata.PokupiBoju:
                        if (X > iPocetnaX & Y > iPocetnaY & X < iPocetnaX + iSirinaDispleja * iRazmak & Y < iPocetnaY + iVisinaDispleja * iRazmak)
                        {
                            bNoviObjekat = false;
                            int iX = (X - iPocetnaX) / iRazmak;
                            int iY = (Y - iPocetnaY) / iRazmak;

                            if (e.Button == MouseButtons.Left)
                            {
                                BojaPikselaPrva = displaypixel[iY, iX].Boje[Sloj];
                                btnPrvaBoja.BackColor = Color.FromArgb(BojaPikselaPrva[0], BojaPikselaPrva[1], BojaPikselaPrva[2]);
                            }
                            else
                            {
                                BojaPikselaDruga = displaypixel[iY, iX].Boje[Sloj];
                                btnDrugaBoja.BackColor = Color.FromArgb(BojaPikselaDruga[0], BojaPikselaDruga[1], BojaPikselaDruga[2]);

                            }

                        }
                        break;

                        #endregion
                }
            }

        }

        /// <summary>
        /// Four-way flood fill that uses an explicit stack instead of recursion. Starting at (xx,
        /// yy), each popped cell that is inside the grid, is not already Boja, and matches
        /// BojaPocetna in its first three bytes gets Boja, and its neighbours are pushed. Cells
        /// outside the grid are dropped when popped. The Point holds x,y, while displaypixel is
        /// indexed [y, x].
        /// </summary>
        private void SeedFill_1(int yy, int xx, byte[] Boja, byte[] BojaPocetna)
        {//koordinate x i y su koordinate pixela u displaypixel nizu
            var stack = new Stack<System.Drawing.Point>();
            stack.Push(new System.Drawing.Point(xx, yy));//x,y
            while (stack.Count > 0)
            {
                var point = stack.Pop();

                int ix = point.X;
                int iy = point.Y;

                if (ix >= 0 & ix < iSirinaDispleja & iy >= 0 & iy < iVisinaDispleja)
                {
                    // Skipping cells that already have the fill colour ends the loop when Boja
                    // equals the seed colour; without this check each cell would be repainted and
                    // pushed again without end.
                    if (Boja[0] != displaypixel[iy, ix].Boje[Sloj][0] || Boja[1] != displaypixel[iy, ix].Boje[Sloj][1] || Boja[2] != displaypixel[iy, ix].Boje[Sloj][2])
                    {
                        if (displaypixel[iy, ix].Boje[Sloj][0] == BojaPocetna[0] &&
                                displaypixel[iy, ix].Boje[Sloj][1] == BojaPocetna[1] &&
                                    displaypixel[iy, ix].Boje[Sloj][2] == BojaPocetna[2])
                        {
                            // Every filled cell gets the same Boja array reference. The cell
                            // itself is pushed once more, but on its next pop it already equals
                            // Boja and is dropped.
                            displaypixel[iy, ix].Boje[Sloj] = Boja;
                            stack.Push(new System.Drawing.Point(ix, iy));//x,y                                                                        
                            stack.Push(new System.Drawing.Point(ix, iy - 1));//x,y                                                                        
                            stack.Push(new System.Drawing.Point(ix, iy + 1));//x,y                                                                        
                            stack.Push(new System.Drawing.Point(ix - 1, iy));//x,y                                                                        
                            stack.Push(new System.Drawing.Point(ix + 1, iy));//x,y                                                                        

                        }
                    }
                }
            }
        }

        #endregion

        #region FrameEditor_MouseMove

        /// <summary>
        /// Continues the action started in MouseDown while a button is held: pen strokes, growing
        /// the selection, or dragging it. Cell numbers come from the same origin and pitch
        /// arithmetic as in MouseDown.
        /// </summary>
        private void panelCrtanje_MouseMove(object sender, MouseEventArgs e)
        {
            // Single | binds tighter than &&, so this reads as (left or right) and Clicks <= 1,
            // which means a held-button drag.
            // (a move has no click count on Windows; Mono gives it the last press's count, 1)
            if (e.Button == MouseButtons.Left | e.Button == MouseButtons.Right && e.Clicks <= 1)
            {
                panelCrtanje.Focus();
                bPanelCrtanjeFocus = true;
                bFLPFrejmoviFocus = false;

                // A new Graphics is taken for every handled move; the select branch draws its
                // white outline with it.
                grafika = panelCrtanje.CreateGraphics();

                koordinata = new Point(e.X, e.Y);

                int X = koordinata.X;
                int Y = koordinata.Y;

                switch (alatka)
                {
                    #region Crta olovkom

                    //Olovka
                    case IzborAlata.Olovka:

                        // Paints into the step opened at MouseDown without opening another, so the
                        // press and the whole drag undo together.
                        if (X > iPocetnaX & Y > iPocetnaY & X < iPocetnaX + iSirinaDispleja * iRazmak & Y < iPocetnaY + iVisinaDispleja * iRazmak)
                        {
                            int iX = (X - iPocetnaX) / iRazmak;
                            int iY = (Y - iPocetnaY) / iRazmak;

                            if (e.Button == MouseButtons.Left)
                            {
                                displaypixel[iY, iX].Boje[Sloj] = BojaPikselaPrva;
                            }
                            else
                            {
                                displaypixel[iY, iX].Boje[Sloj] = BojaPikselaDruga;
                            }
                            OsveziSlikuINVOKE();
                            IzEditovanjauAnimaciju();
                        }
                        break;

                    #endregion

                    #region Selektuj pikselBoja

                    // Grows the selection from the anchor to the cursor cell, but only when the
                    // cursor has moved into another cell since the last handled event.
                    case IzborAlata.Selektuj:
                        if (X > iPocetnaX & Y > iPocetnaY & X < iPocetnaX + iSirinaDispleja * iRazmak & Y < iPocetnaY + iVisinaDispleja * iRazmak)
                        {
                            int iX = (X - iPocetnaX) / iRazmak;
                            int iY = (Y - iPocetnaY) / iRazmak;

                            iXPomeranjeNovi = (X - iPocetnaX) / iRazmak;
                            iYPomeranjeNovi = (Y - iPocetnaY) / iRazmak;

                            int iXRazlika = iXPomeranjeNovi - iXPomeranjeStari;
                            int iYRazlika = iYPomeranjeNovi - iYPomeranjeStari;

                            if (iXRazlika != 0 | iYRazlika != 0)
                            {
                                if (iXPocetakSelekcija >= 0 & iYPocetakSelekcija >= 0)
                                {
                                    // Signed lengths are negative when dragging left or up.
                                    // Example: anchor (5,5) and cursor (2,7) give lengths -3 and
                                    // 2, so 4 columns and 3 rows.
                                    iXDuzinaSelekcija = iX - iXPocetakSelekcija;
                                    iYDuzinaSelekcija = iY - iYPocetakSelekcija;


                                    int iXDuzinaSelekcijaUkupno = Math.Abs(iXDuzinaSelekcija) + 1;
                                    int iYDuzinaSelekcijaUkupno = Math.Abs(iYDuzinaSelekcija) + 1;

                                    // A zero length becomes 1 after the cell counts are taken, so
                                    // a one-column or one-row selection takes a positive-direction
                                    // branch below while still spanning one cell.
                                    // ObeleziObjekatCrno and the move hit test both need non-zero
                                    // lengths.
                                    if (iXDuzinaSelekcija == 0) { iXDuzinaSelekcija = 1; }
                                    if (iYDuzinaSelekcija == 0) { iYDuzinaSelekcija = 1; }

                                    if (iXDuzinaSelekcijaUkupno > 0 & iYDuzinaSelekcijaUkupno > 0)
                                    {
                                        // Refreshes the image before the new white outline is
                                        // drawn.
                                        OsveziSlikuINVOKE();

                                        // The pixel list is rebuilt from scratch on each handled
                                        // move. Every entry records a cell position and that
                                        // cell's colour in the shown step, walking from the anchor
                                        // outward in the drag's direction.
                                        KoordinataPiksela kp = new KoordinataPiksela();
                                        displayobject.Pixelcoordinates.Clear();

                                        if (iXDuzinaSelekcija > 0 & iYDuzinaSelekcija > 0)
                                        {
                                            for (int i = 0; i < iXDuzinaSelekcijaUkupno; i++)
                                            {
                                                for (int j = 0; j < iYDuzinaSelekcijaUkupno; j++)
                                                {
                                                    kp.X = iXPocetakSelekcija + i;
                                                    kp.Y = iYPocetakSelekcija + j;
                                                    kp.Boje = displaypixel[iYPocetakSelekcija + j, iXPocetakSelekcija + i].Boje[Sloj];
                                                    displayobject.Pixelcoordinates.Add(kp);
                                                }
                                            }

                                            // White outline: its size is the cell count times the
                                            // pitch, and its top-left corner is the anchor cell in
                                            // this down-right case.
                                            Size velicina = new
                                                Size(iXDuzinaSelekcijaUkupno * iRazmak, iYDuzinaSelekcijaUkupno * iRazmak);
                                            Rectangle r = new Rectangle
                                                (new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
                                                displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY), velicina);
                                            grafika.DrawRectangle(new Pen(Color.White), r);

                                        }
                                        else if (iXDuzinaSelekcija > 0 & iYDuzinaSelekcija < 0)
                                        {
                                            for (int i = 0; i < iXDuzinaSelekcijaUkupno; i++)
                                            {
                                                for (int j = 0; j < iYDuzinaSelekcijaUkupno; j++)
                                                {
                                                    kp.X = iXPocetakSelekcija + i;
                                                    kp.Y = iYPocetakSelekcija - j;
                                                    kp.Boje = displaypixel[iYPocetakSelekcija - j,
                                                        iXPocetakSelekcija + i].Boje[Sloj];
                                                    displayobject.Pixelcoordinates.Add(kp);
                                                }
                                            }
                                            Size velicina = new
                                                Size(iXDuzinaSelekcijaUkupno * iRazmak, iYDuzinaSelekcijaUkupno * iRazmak);
                                            // Dragged up: the corner comes from the top selected
                                            // row, the anchor row minus the count plus one, which
                                            // is the cursor row.
                                            Rectangle r = new Rectangle
                                                (new Point(displaypixel[iYPocetakSelekcija - iYDuzinaSelekcijaUkupno + 1, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
                                                    displaypixel[iYPocetakSelekcija - iYDuzinaSelekcijaUkupno + 1, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY),
                                                    velicina);
                                            grafika.DrawRectangle(new Pen(Color.White), r);

                                        }
                                        else if (iXDuzinaSelekcija < 0 & iYDuzinaSelekcija < 0)
                                        {
                                            for (int i = 0; i < iXDuzinaSelekcijaUkupno; i++)
                                            {
                                                for (int j = 0; j < iYDuzinaSelekcijaUkupno; j++)
                                                {
                                                    kp.X = iXPocetakSelekcija - i;
                                                    kp.Y = iYPocetakSelekcija - j;
                                                    kp.Boje = displaypixel[iYPocetakSelekcija - j, iXPocetakSelekcija - i].Boje[Sloj];
                                                    displayobject.Pixelcoordinates.Add(kp);
                                                }
                                            }
                                            Size velicina = new
                                                Size(iXDuzinaSelekcijaUkupno * iRazmak, iYDuzinaSelekcijaUkupno * iRazmak);
                                            // Dragged left and up: the corner comes from the
                                            // cursor cell, which is the top-left of the box.
                                            Rectangle r = new Rectangle
                                                (new Point(displaypixel[iYPocetakSelekcija - iYDuzinaSelekcijaUkupno + 1,
                                                iXPocetakSelekcija - iXDuzinaSelekcijaUkupno + 1].pixel.glX - 1 + iPocetnaX,
                                                    displaypixel[iYPocetakSelekcija - iYDuzinaSelekcijaUkupno + 1,
                                                    iXPocetakSelekcija - iXDuzinaSelekcijaUkupno + 1].pixel.glY - 1 + iPocetnaY),
                                                    velicina);
                                            grafika.DrawRectangle(new Pen(Color.White), r);
                                        }
                                        else if (iXDuzinaSelekcija < 0 & iYDuzinaSelekcija > 0)
                                        {
                                            for (int i = 0; i < iXDuzinaSelekcijaUkupno; i++)
                                            {
                                                for (int j = 0; j < iYDuzinaSelekcijaUkupno; j++)
                                                {
                                                    kp.X = iXPocetakSelekcija - i;
                                                    kp.Y = iYPocetakSelekcija + j;
                                                    kp.Boje = displaypixel[iYPocetakSelekcija + j, iXPocetakSelekcija - i].Boje[Sloj];
                                                    displayobject.Pixelcoordinates.Add(kp);
                                                }
                                            }
                                            Size velicina = new Size(iXDuzinaSelekcijaUkupno * iRazmak, iYDuzinaSelekcijaUkupno * iRazmak);
                                            // Dragged left and down: the corner is at the cursor
                                            // column on the anchor row.
                                            Rectangle r = new Rectangle
                                                (new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija - iXDuzinaSelekcijaUkupno + 1].pixel.glX - 1 + iPocetnaX,
                                                displaypixel[iYPocetakSelekcija, iXPocetakSelekcija - iXDuzinaSelekcijaUkupno + 1].pixel.glY - 1 + iPocetnaY),
                                                velicina);
                                            grafika.DrawRectangle(new Pen(Color.White), r);

                                        }

                                    }
                                }

                                // Remembers the handled cell, so the next event acts only after
                                // another cell is reached.
                                iXPomeranjeStari = iXPomeranjeNovi;
                                iYPomeranjeStari = iYPomeranjeNovi;
                            }
                        }

                        break;

                    #endregion

                    #region Pomeri

                    // Drags the grabbed selection. It erases the old outline and refreshes, then,
                    // if the cursor has crossed into another cell and the press landed inside the
                    // selection, rebuilds the step from the one before it with the captured pixels
                    // at the new offset.
                    case IzborAlata.Pomeri:

                        // Runs while the offsets still hold the last position, so the erased
                        // rectangle matches the outline on screen.
                        ObeleziObjekatCrno();

                        OsveziSlikuINVOKE();
                        if (X > iPocetnaX & Y > iPocetnaY & X < iPocetnaX + iSirinaDispleja * iRazmak & Y < iPocetnaY + iVisinaDispleja * iRazmak)
                        {
                            int iX = (X - iPocetnaX) / iRazmak;
                            int iY = (Y - iPocetnaY) / iRazmak;

                            iXPomeranjeNovi = (X - iPocetnaX) / iRazmak;
                            iYPomeranjeNovi = (Y - iPocetnaY) / iRazmak;

                            int iXRazlika = iXPomeranjeNovi - iXPomeranjeStari;
                            int iYRazlika = iYPomeranjeNovi - iYPomeranjeStari;
                            if (bUZoniSelekcije)
                            {

                                if (iXRazlika != 0 | iYRazlika != 0)
                                {
                                    if (iXPocetakSelekcija >= 0 & iYPocetakSelekcija >= 0)
                                    {
                                        // The new offset keeps the grabbed cell under the cursor:
                                        // cursor minus anchor minus grab offset. Example: anchor
                                        // 2, grab offset 1 and cursor at column 7 give offset 4.
                                        iXPomerajSelekcije = iX - iXPocetakSelekcija;
                                        iYPomerajSelekcije = iY - iYPocetakSelekcija;
                                        iXPomerajSelekcije -= iXPomerajOdPocetkaSelekcije;
                                        iYPomerajSelekcije -= iYPomerajOdPocetkaSelekcije;

                                        int iXtmp = 0;
                                        int iYtmp = 0;
                                        int iXnew = 0;
                                        int iYnew = 0;
                                        // Resets step Sloj to the previous step, so every move
                                        // starts from the picture before the drag and earlier
                                        // positions of the selection disappear. This needs Sloj to
                                        // be at least 1, which the step opened at the first grab
                                        // or by the text button provides.
                                        for (int i = 0; i < iSirinaDispleja; i++)
                                        {
                                            for (int j = 0; j < iVisinaDispleja; j++)
                                            {
                                                displaypixel[j, i].Boje[Sloj] = displaypixel[j, i].Boje[Sloj - 1];
                                            }
                                        }
                                        // When a part of the picture is moved, its original cells
                                        // are first filled with the second colour. For a new text
                                        // object (bNoviObjekat) they are left unchanged.
                                        if (!bNoviObjekat)
                                        {//ovo radi kada se pomeri deo slike
                                            for (int i = 0; i < displayobject.Pixelcoordinates.Count; i++)
                                            {
                                                iXtmp = displayobject.Pixelcoordinates[i].X;
                                                iYtmp = displayobject.Pixelcoordinates[i].Y;
                                                if (iXtmp < iSirinaDispleja & iYtmp < iVisinaDispleja & iXtmp >= 0 & iYtmp >= 0)
                                                {
                                                    displaypixel[iYtmp, iXtmp].Boje[Sloj] = BojaPikselaDruga;
                                                }
                                            }
                                        }
                                        // Copies each captured colour to its shifted cell. Cells
                                        // pushed past a grid edge are skipped, but their colours
                                        // stay in the pixel list, so dragging back brings them
                                        // back.
                                        for (int i = 0; i < displayobject.Pixelcoordinates.Count; i++)
                                        {
                                            iXnew = displayobject.Pixelcoordinates[i].X + iXPomerajSelekcije;
                                            iYnew = displayobject.Pixelcoordinates[i].Y + iYPomerajSelekcije;
                                            if (iXnew < iSirinaDispleja & iYnew < iVisinaDispleja & iXnew >= 0 & iYnew >= 0)
                                            {
                                                displaypixel[iYnew, iXnew].Boje[Sloj] = displayobject.Pixelcoordinates[i].Boje;
                                            }
                                        }

                                        ObeleziObjekat();
                                        IzEditovanjauAnimaciju();
                                    }
                                }
                            }

                            // Updated whenever the cursor is inside the grid, even outside the
                            // selection, so cell changes are always measured from the last event.
                            iXPomeranjeStari = iXPomeranjeNovi;
                            iYPomeranjeStari = iYPomeranjeNovi;
                        }


                        break;

                    #endregion

                }
            }
        }

        #endregion

        #region FrameEditor_MouseUp

        private void panelCrtanje_MouseUp(object sender, MouseEventArgs e)
        {

        }

        #endregion

        #region MediaEditor_Load

        private void FrameEditor_Load(object sender, EventArgs e)
        {
            bFormLoad = true;
        }

        #endregion

        #region btnUndo_Click

        /// <summary>
        /// Goes back one history step; later steps stay stored so redo can return to them. The move
        /// offsets are zeroed and bPrvoPomeranje is set, so the next drag opens its own step
        /// instead of rebuilding the one just undone.
        /// </summary>
        private void btnUndo_Click(object sender, EventArgs e)
        {
            if (Sloj > 0)
            {
                Sloj--;

                OsveziSlikuINVOKE();
                IzEditovanjauAnimaciju();

                iXPomerajSelekcije = 0;
                iYPomerajSelekcije = 0;
                bPrvoPomeranje = true;
            }
        }

        #endregion

        #region btnRedo_Click

        private void btnRedo_Click(object sender, EventArgs e)
        {
            // Goes forward only while a stored step exists above Sloj. UkupnoPostojecihSlojeva
            // counts the stored steps, so the highest index is that count minus one.
            if (Sloj < UkupnoPostojecihSlojeva - 1)
            {
                Sloj++;

                OsveziSlikuINVOKE();
                IzEditovanjauAnimaciju();
            }

        }

        #endregion

        #region rbCrtaj_CheckedChanged

        /// <summary>
        /// Switches to the pen and clears the selection: the pixel list is emptied, the anchor goes
        /// to -1 (which turns off the outline and the move tool), the offsets are zeroed, and the
        /// next grab will open a fresh step. Any open text dialog is closed.
        /// </summary>
        private void rbCrtaj_CheckedChanged(object sender, EventArgs e)
        {
            if (rbCrtaj.Checked)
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
                if (tsif != null)
                {
                    if (bTextDijalogOtvoren)
                    {
                        tsif.Close();
                    }
                }
            }

        }

        #endregion

        #region rbPomeri_CheckedChanged

        /// <summary>
        /// Switches to the move tool and keeps the current anchor and captured pixels; only the
        /// move offsets restart at zero.
        /// </summary>
        private void rbPomeri_CheckedChanged(object sender, EventArgs e)
        {
            if (rbPomeri.Checked)
            {
                alatka = IzborAlata.Pomeri;
                iXPomerajSelekcije = 0;
                iYPomerajSelekcije = 0;
            }
        }

        #endregion

        #region rbOdaberiBoju_CheckedChanged

        /// <summary>
        /// Switches to the colour picker and zeroes the move offsets; the selection itself is kept.
        /// </summary>
        private void rbOdaberiBoju_CheckedChanged(object sender, EventArgs e)
        {
            if (rbOdaberiBoju.Checked)
            {
                alatka = IzborAlata.PokupiBoju;
                iXPomerajSelekcije = 0;
                iYPomerajSelekcije = 0;
            }
        }


        #endregion

        #region rbObelezi_CheckedChanged

        /// <summary>
        /// Switches to selection. Because alatka is set first, ObeleziObjekatCrno acts and erases
        /// the outline still on screen, before the offsets it uses are zeroed. The rest of the
        /// selection state is then cleared as for the pen, and any open text dialog is closed.
        /// </summary>
        private void rbObelezi_CheckedChanged(object sender, EventArgs e)
        {
            if (rbObelezi.Checked)
            {
                alatka = IzborAlata.Selektuj;
                ObeleziObjekatCrno();
                OsveziSlikuINVOKE();
                displayobject.Pixelcoordinates.Clear();
                iXPocetakSelekcija = -1;
                iYPocetakSelekcija = -1;
                iXPomerajSelekcije = 0;
                iYPomerajSelekcije = 0;
                bPrvoPomeranje = true;

                if (tsif != null)
                {
                    if (bTextDijalogOtvoren)
                    {
                        tsif.Close();
                    }
                }
            }

        }

        #endregion

        #region rtPopuni_CheckedChanged

        /// <summary>
        /// Switches to fill, clears the selection state as for the pen, and closes any open text
        /// dialog.
        /// </summary>
        private void rbPopuni_CheckedChanged(object sender, EventArgs e)
        {
            if (rbPopuni.Checked)
            {
                alatka = IzborAlata.Popuni;
                ObeleziObjekatCrno();
                OsveziSlikuINVOKE();
                displayobject.Pixelcoordinates.Clear();
                iXPocetakSelekcija = -1;
                iYPocetakSelekcija = -1;
                iXPomerajSelekcije = 0;
                iYPomerajSelekcije = 0;
                bPrvoPomeranje = true;

                if (tsif != null)
                {
                    if (bTextDijalogOtvoren)
                    {
                        tsif.Close();
                    }
                }
            }
        }

        #endregion

        #region btnText_Click

        /// <summary>
        /// Opens the text dialog unless one is already open. It clears the selection with the
        /// anchor at cell (0,0) and zero lengths, and opens a history step itself. For that reason
        /// bPrvoPomeranje is false, so the first grab does not open another step, and bNoviObjekat
        /// is set, so moving will not blank the source cells.
        /// </summary>
        private void btnText_Click(object sender, EventArgs e)
        {
            if (!bTextDijalogOtvoren)
            {
                ObeleziObjekatCrno();
                OsveziSlikuINVOKE();
                displayobject.Pixelcoordinates.Clear();
                iXPocetakSelekcija = 0;
                iYPocetakSelekcija = 0;
                iXPomerajSelekcije = 0;
                iYPomerajSelekcije = 0;
                iXDuzinaSelekcija = 0;
                iYDuzinaSelekcija = 0;
                bPrvoPomeranje = false;
                bNoviObjekat = true;

                // Opens the step the text object will be placed into, with the same
                // append-or-overwrite rule as the pen.
                Sloj++;

                if (Sloj == UkupnoPostojecihSlojeva)
                {//ako dodajem novi sloj
                    for (int x = 0; x < iSirinaDispleja; x++)
                    {
                        for (int y = 0; y < iVisinaDispleja; y++)
                        {
                            displaypixel[y, x].Boje.Add(displaypixel[y, x].Boje[Sloj - 1]);
                        }
                    }
                    UkupnoPostojecihSlojeva++;
                }
                else
                {
                    for (int x = 0; x < iSirinaDispleja; x++)
                    {
                        for (int y = 0; y < iVisinaDispleja; y++)
                        {
                            displaypixel[y, x].Boje[Sloj] = displaypixel[y, x].Boje[Sloj - 1];
                        }
                    }
                }
                // Checking rbPomeri raises its CheckedChanged handler if it was unchecked, which
                // selects the move tool and zeroes the offsets.
                rbPomeri.Checked = true;

                // The dialog is shown modeless with a reference back to this editor, and its
                // fields are filled from the current font, with "Text" as the starting content.
                // bTextDijalogOtvoren blocks a second dialog.
                tsif = new TekstSaIzboromFonta();
                tsif.frameeditor = this;
                tsif.tbText.Font = fontTrenutni;
                tsif.tbText.Text = "Text";
                tsif.tbName.Text = tsif.tbText.Font.Name;
                tsif.tbStyle.Text = tsif.tbText.Font.Style.ToString();
                tsif.tbSize.Text = tsif.tbText.Font.Size.ToString();
                bTextDijalogOtvoren = true;
                tsif.Show();

            }
        }

        #endregion

        #region rbText_CheckedChanged

        private void rbText_CheckedChanged(object sender, EventArgs e)
        {

        }


        #endregion

    }
}
