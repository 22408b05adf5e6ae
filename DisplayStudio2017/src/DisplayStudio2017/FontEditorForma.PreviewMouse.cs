/*
 * Handles mouse editing on two pixel grids of a font editor, each with its own fields (the second
 * set ends in 2), plus helpers that pack an edited grid back into a font byte array. A press on a
 * grid first settles any pending whole-font shift through a yes/no prompt. Otherwise, depending on
 * the tool selected for that grid, a press starts a drag or paints one cell. Dragging with a held
 * button then moves every point of the chosen layer or keeps painting. Each edit updates both the
 * per-cell layer state in displaypixel and the per-layer point lists in displayobjects, redraws
 * the grid, packs the grid into the font bytes at the current character's slot, and redraws that
 * character. The height, font and shift controls share the same pending-shift flags, and the font
 * controls also reset the copy buffer.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class FontEditorForma : System.Windows.Forms.Form
    {

        #region ELEMENTI KONTROLE

        #region GARBAGE
        /// <summary>
        /// Replaces the copy buffer's contents with one entry for the character selected in the
        /// second editor. Nothing happens when that character's number is past iPoslednjiKarakter2.
        /// Width and bytes come from SirinaKaraktera and BajtoviKaraktera for that number. The
        /// height is taken from iVisinaFonta and the proportional flag from the second editor's
        /// check box.
        /// </summary>
        private void DodajTrenutniKarakteruCopyBuffer2()
        {
            if (!(this.iRbrKaraktera2 > this.iPoslednjiKarakter2))
            {
                // Clearing first means the buffer holds exactly one entry after this method runs,
                // whatever it held before.
                this.karakterCopyBuffer.Clear();
                KarakterCopy c = new KarakterCopy();
                c.RedniBroj = this.iRbrKaraktera2;
                c.Visina = this.iVisinaFonta;
                c.Sirina = SirinaKaraktera(c.RedniBroj);
                c.KarakterBajtovi = BajtoviKaraktera(c.RedniBroj);
                c.Proporcionalan = this.cbProporcionalan2.Checked;
                this.karakterCopyBuffer.Add(c);
            }
        }

        /// <summary>
        /// During drag and drop, turns off the default drag cursors so each feedback event shows
        /// cursorSlika instead.
        /// </summary>
        private void FontEditorForma_GiveFeedback(System.Object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
        {
            // Use custom cursor
            e.UseDefaultCursors = false;
            System.Windows.Forms.Cursor.Current = this.cursorSlika;

        }
        #endregion
#endregion

        #region KOMANDE VEZANE ZA TABLU
        /// <summary>
        /// Repaints of the first grid panel are handed to OsveziSliku, the same routine the mouse
        /// handlers call after every edit.
        /// </summary>
        private void panelPreview_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            OsveziSliku();
        }
        /// <summary>
        /// Repaints of the second grid panel are handed to OsveziSliku2, which the second grid's
        /// mouse handlers also call after each edit.
        /// </summary>
        private void panelPreview2_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            OsveziSliku2();
        }



        /// <summary>
        /// Mouse press on the first grid. While a whole-font shift is pending, the press only
        /// answers the prompt. Yes keeps the shift through PrihvatiPomeranjeFonta, and No redraws
        /// the font with zero offsets. Both answers clear the flag and the offsets, and the press
        /// itself draws nothing. Otherwise a left or right press is handled by the tool held in
        /// alatka.
        /// </summary>
        private void panelPreview_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.panelPreview.Focus(); // Avoid system beep
            if (this.bPomeranjeSvihKarakteraFonta)
            {
                DialogResult choice = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (choice == System.Windows.Forms.DialogResult.Yes)
                {
                    // The font is marked as changed just before the shift is applied through
                    // PrihvatiPomeranjeFonta.
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta();
                    // The offsets go back to zero once the shift is accepted, so the next press of
                    // the shift button counts from zero again.
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    this.bPomeranjeSvihKarakteraFonta = false;
                }
                else
                {
                    this.bPomeranjeSvihKarakteraFonta = false;
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    // Redrawing with the offsets now at zero drops the shifted preview.
                    CrtajDNTFont(iVertikalaTrenutno, iHorizontalaTrenutno);
                }
            }
            else
            {
                // Only the left and right buttons edit: further down, left paints with
                // BojaPikselaBajtNiz and right with CrnaBojaBajtNiz. The single | and & operators
                // evaluate both sides.
                if ((e.Button == System.Windows.Forms.MouseButtons.Left | e.Button == System.Windows.Forms.MouseButtons.Right))
                {
                    // Keeps a Graphics for this panel in the shared grafika field.
                    this.grafika = this.panelPreview.CreateGraphics();
                    koordinata = new System.Drawing.Point(e.X, e.Y);
                    int x = Convert.ToInt32(this.koordinata.X);
                    int y = Convert.ToInt32(this.koordinata.Y);

                    switch (this.alatka)
                    {

                        /*********** Pomeri alatka ***************/
                        case IzborAlata.Pomeri:
                            OsveziSliku();
                            // Pixel bounds of the grid. With iRazmakEdit 10 and a width of 8
                            // cells, x must lie in 1..79, which gives cells 0..7. The strict x > 0
                            // and y > 0 tests leave out the panel's very first pixel column and
                            // row.
                            if ((x > 0 & y > 0 & x < (this.iRazmakEdit * this.iSirinaDispleja) & y < (this.iRazmakEdit * this.iVisinaDispleja)))
                            {
                                // The drag's start cell is found by subtracting iSirK before
                                // dividing by the cell size. For example, x 57 with iSirK 2 and
                                // spacing 10 gives cell 5.
                                System.Int32 xTacka = (x - this.iSirK) / this.iRazmakEdit;
                                System.Int32 yTacka = (y - this.iSirK) / this.iRazmakEdit;

                                this.iXPomeranje = xTacka;
                                this.iYPomeranje = yTacka;

                                // The current cell and the previous cell both start at the pressed
                                // cell, so the first MouseMove delta is measured from here.
                                this.iXPomeranjeStari = xTacka;
                                this.iYPomeranjeStari = yTacka;

                                // Find the highest layer of the color pixel that was clicked
                                Sloj = this.displaypixel[this.iYPomeranje, this.iXPomeranje].Layers.Count - 1;
                                // Walks down from the top layer index to the first layer that is
                                // set at this cell. It stops at layer 0 even when that layer is
                                // not set, so an empty cell yields Sloj 0. With four layers and
                                // only index 1 set, Sloj goes 3, 2, 1.
                                while (!this.displaypixel[this.iYPomeranje, this.iXPomeranje].Layers[Sloj] & Sloj > 0)
                                {                // Until you find the highest layer where the color dot is we will decrease the iSloj
                                    Sloj = Sloj - 1;
                                }

                                // SlojPred records the layer picked for this drag.
                                SlojPred = Sloj;
                            }
                            break;

                        /*********** Olovka alatka **************/
                        case IzborAlata.Olovka:
                            // The pen uses the same pixel bounds as the move tool, but here the
                            // cell is found without subtracting iSirK.
                            if ((x > 0 & y > 0 & x < (this.iRazmakEdit * this.iSirinaDispleja) & y < (this.iRazmakEdit * this.iVisinaDispleja)))
                            {
                                System.Int32 xTacka = x / this.iRazmakEdit;
                                System.Int32 yTacka = y / this.iRazmakEdit;

                                // The pen always works on the top layer index, not on the highest
                                // layer that is actually set at this cell.
                                Sloj = displaypixel[yTacka, xTacka].Layers.Count - 1;     // Get the index of highest layer, until you find it iSloj++
                                KoordinataPiksela displaypixelnew = new KoordinataPiksela();

                                // Only a point that already exists at this cell in the top layer's
                                // list is recolored. When the list has no such point, neither
                                // structure changes, but the redraw and the write-back below still
                                // run.
                                for (System.Int32 j = 0; j < this.displayobjects[Sloj].Pixelcoordinates.Count; j++)
                                {
                                    if ((displayobjects[Sloj].Pixelcoordinates[j].X == xTacka & displayobjects[Sloj].Pixelcoordinates[j].Y == yTacka))
                                    {
                                        // The list entry is read into a local, recolored according
                                        // to the button, and stored back at the same index j.
                                        displaypixelnew = displayobjects[Sloj].Pixelcoordinates[j];
                                        if (e.Button == MouseButtons.Left)
                                        {
                                            displaypixelnew.Boje = BojaPikselaBajtNiz;
                                        }
                                        if (e.Button == MouseButtons.Right)
                                        {
                                            displaypixelnew.Boje = CrnaBojaBajtNiz;
                                        }
                                        displayobjects[Sloj].Pixelcoordinates[j] = displaypixelnew;
                                        // Both locals hold the same layer index: one indexes the
                                        // colors and the other the layer flags.
                                        System.Int32 iSloj1 = Sloj;
                                        System.Int32 iSloj2 = Sloj;
                                        if (e.Button == MouseButtons.Left)
                                        {
                                            displaypixel[yTacka, xTacka].Boje[iSloj1] = BojaPikselaBajtNiz;
                                        }
                                        if (e.Button == MouseButtons.Right)
                                        {
                                            displaypixel[yTacka, xTacka].Boje[iSloj1] = CrnaBojaBajtNiz;
                                        }
                                        // The layer is marked present at this cell for either
                                        // button, so a right click leaves the layer set with a
                                        // black color rather than clearing it.
                                        displaypixel[yTacka, xTacka].Layers[iSloj2] = true;
                                    }
                                }

                                // After the edit, the grid is redrawn, the font is marked as
                                // changed, the grid is packed into the font bytes, and the
                                // character is redrawn, in that order. The bytes are written
                                // before the character redraw call.
                                OsveziSliku();

                                bPromenaFonta = true;
                                UpisiKarakteruFont(iRbrKaraktera);          // Record to Font image file
                                CrtajKarakterDNTFont(iRbrKaraktera);        // Upload font image to UI
                            }
                            break;

                    }

                }
            }
        }

        /// <summary>
        /// Same press handling as the first grid, but it uses the second grid's flag, offsets,
        /// tool, spacing and layer fields. The koordinata field, the prompt strings and the
        /// bPromenaFonta flag are shared with the first grid.
        /// </summary>
        private void panelPreview2_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.panelPreview2.Focus(); // Avoid system beep
            if (this.bPomeranjeSvihKarakteraFonta2)
            {
                DialogResult choice = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (choice == System.Windows.Forms.DialogResult.Yes)
                {
                    bPromenaFonta = true;
                    // Yes applies the second font's pending shift through PrihvatiPomeranjeFonta2,
                    // and its offsets are then reset to zero.
                    PrihvatiPomeranjeFonta2();
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    this.bPomeranjeSvihKarakteraFonta2 = false;
                }
                else
                {
                    this.bPomeranjeSvihKarakteraFonta2 = false;
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    // No drops the shifted preview of the second font by redrawing it with zero
                    // offsets.
                    CrtajDNTFont2(iVertikalaTrenutno2, iHorizontalaTrenutno2);
                }
            }
            else
            {
                if ((e.Button == System.Windows.Forms.MouseButtons.Left | e.Button == System.Windows.Forms.MouseButtons.Right))
                {
                    // Keeps a Graphics for the second panel in the grafika2 field.
                    this.grafika2 = this.panelPreview2.CreateGraphics();
                    koordinata = new System.Drawing.Point(e.X, e.Y);
                    int x = Convert.ToInt32(this.koordinata.X);
                    int y = Convert.ToInt32(this.koordinata.Y);

                    switch (this.alatka2)
                    {

                        /*********** Pomeri alatka ***************/
                        case IzborAlata.Pomeri:
                            OsveziSliku2();
                            // Bounds use the second grid's spacing and size. For example, spacing
                            // 12 with 10 rows allows y from 1 to 119.
                            if ((x > 0 & y > 0 & x < (this.iRazmakEdit2 * this.iSirinaDispleja2) & y < (this.iRazmakEdit2 * this.iVisinaDispleja2)))
                            {
                                // The drag's start cell on the second grid, found by subtracting
                                // iSirK2 before dividing by the cell size.
                                System.Int32 xTacka = (x - this.iSirK2) / this.iRazmakEdit2;
                                System.Int32 yTacka = (y - this.iSirK2) / this.iRazmakEdit2;

                                this.iXPomeranje2 = xTacka;
                                this.iYPomeranje2 = yTacka;

                                this.iXPomeranjeStari2 = xTacka;
                                this.iYPomeranjeStari2 = yTacka;

                                // Find the highest layer of the color pixel that was clicked
                                Sloj2 = this.displaypixel2[this.iYPomeranje2, this.iXPomeranje2].Layers.Count - 1;
                                // The same downward walk as on the first grid: it stops at the
                                // first set layer or at layer 0.
                                while (!this.displaypixel2[this.iYPomeranje2, this.iXPomeranje2].Layers[Sloj2] & Sloj2 > 0)
                                {                // Until you find the highest layer where the color dot is we will decrease the iSloj
                                    Sloj2 = Sloj2 - 1;
                                }

                                SlojPred2 = Sloj2;
                            }
                            break;

                        /*********** Olovka alatka **************/
                        case IzborAlata.Olovka:
                            if ((x > 0 & y > 0 & x < (this.iRazmakEdit2 * this.iSirinaDispleja2) & y < (this.iRazmakEdit2 * this.iVisinaDispleja2)))
                            {
                                System.Int32 xTacka = x / this.iRazmakEdit2;
                                System.Int32 yTacka = y / this.iRazmakEdit2;
                                // The pen on the second grid also takes the top layer index, not
                                // the highest layer that is set.
                                Sloj2 = displaypixel2[yTacka, xTacka].Layers.Count - 1;     // Get the index of highest layer, until you find it iSloj++
                                KoordinataPiksela displaypixelnew = new KoordinataPiksela();

                                // Recolors the matching point in the top layer's list and the same
                                // cell in displaypixel2. When no point matches, only the redraw
                                // and the write-back happen.
                                for (System.Int32 j = 0; j < this.displayobjects2[Sloj2].Pixelcoordinates.Count; j++)
                                {
                                    if ((displayobjects2[Sloj2].Pixelcoordinates[j].X == xTacka & displayobjects2[Sloj2].Pixelcoordinates[j].Y == yTacka))
                                    {
                                        displaypixelnew = displayobjects2[Sloj2].Pixelcoordinates[j];
                                        if (e.Button == MouseButtons.Left)
                                        {
                                            displaypixelnew.Boje = BojaPikselaBajtNiz;
                                        }
                                        if (e.Button == MouseButtons.Right)
                                        {
                                            displaypixelnew.Boje = CrnaBojaBajtNiz;
                                        }
                                        displayobjects2[Sloj2].Pixelcoordinates[j] = displaypixelnew;
                                        System.Int32 iSloj1 = Sloj2;
                                        System.Int32 iSloj2 = Sloj2;
                                        if (e.Button == MouseButtons.Left)
                                        {
                                            displaypixel2[yTacka, xTacka].Boje[iSloj1] = BojaPikselaBajtNiz;
                                        }
                                        if (e.Button == MouseButtons.Right)
                                        {
                                            displaypixel2[yTacka, xTacka].Boje[iSloj1] = CrnaBojaBajtNiz;
                                        }
                                        // The layer flag is set for both buttons, as on the first
                                        // grid.
                                        displaypixel2[yTacka, xTacka].Layers[iSloj2] = true;
                                    }
                                }

                                OsveziSliku2();

                                // Record to Font image file
                                bPromenaFonta = true;
                                // Packs the second grid into the second font's bytes, at the slot
                                // of iRbrKaraktera2.
                                UpisiKarakteruFont2(iRbrKaraktera2);

                                // Upload font image to UI
                                CrtajKarakterDNTFont2(iRbrKaraktera2);

                            }
                            break;

                    }

                }
            }
        }

        /// <summary>
        /// Drag on the first grid. Clicks is 0 for a plain move, so this runs while a left or right
        /// button is held. The move tool shifts every point of layer Sloj by the number of cells
        /// the cursor has crossed since the last handled event. The pen tool keeps painting the
        /// top-layer cell under the cursor.
        /// </summary>
        private void panelPreview_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {

            if ((e.Button == System.Windows.Forms.MouseButtons.Left | e.Button == System.Windows.Forms.MouseButtons.Right) && e.Clicks == 0)
            {
                koordinata = new System.Drawing.Point(e.X, e.Y);
                int x = Convert.ToInt32(this.koordinata.X);
                int y = Convert.ToInt32(this.koordinata.Y);

                switch (this.alatka)
                {

                    /*********** Pomeranje objekata na tabli **************/
                    case IzborAlata.Pomeri:
                        // Sloj is the layer chosen on the press; it is not searched again here, so
                        // the whole drag moves that one layer.
                        this.grafika = this.panelPreview.CreateGraphics();
                        if ((x > 0 & y > 0 & x < (this.iRazmakEdit * this.iSirinaDispleja) & y < (this.iRazmakEdit * this.iVisinaDispleja)))
                        {
                            // Step 1.  Calculate how many coordinates did x and y change from past mouse event to this one
                            // -----------
                            this.iXPomeranjeNovi = x / this.iRazmakEdit;
                            // The cell under the cursor is computed without the iSirK offset that
                            // the press subtracted.
                            this.iYPomeranjeNovi = y / this.iRazmakEdit;

                            // Delta example: previous cell 3 and cursor at x 57 with spacing 10
                            // give new cell 5, so xBroj is 2. A move that stays inside the same
                            // cell gives 0 and 0, and nothing is done.
                            System.Int32 xBroj = this.iXPomeranjeNovi - this.iXPomeranjeStari;
                            System.Int32 yBroj = this.iYPomeranjeNovi - this.iYPomeranjeStari;


                            if ((xBroj != 0 | yBroj != 0))
                            {

                                // Step 2.  Of those two coordinates, now change in displaypixel, displayobjects colors
                                // -----------
                                /* algoritam for old coordinates: change to default color (black) in displaypixel, and draw them in Graphics to false in displayobjects */
                                // First go through displayobjects array and set their Graphics to false, and their color to Black
                                KoordinataPiksela displaypixelnew = new KoordinataPiksela();
                                // Erases the layer at its old cells by setting the color to black
                                // and clearing the layer flag. Points outside the grid are
                                // skipped, because earlier moves can push list points past the
                                // edges.
                                for (System.Int32 j = 0; j < this.displayobjects[Sloj].Pixelcoordinates.Count; j++)
                                {
                                    System.Int32 iTxnew = this.displayobjects[Sloj].Pixelcoordinates[j].X;
                                    System.Int32 iTynew = this.displayobjects[Sloj].Pixelcoordinates[j].Y;
                                    if (iTxnew < this.iSirinaDispleja & iTynew < this.iVisinaDispleja & (iTxnew >= 0 & iTynew >= 0))
                                    {
                                        displaypixel[iTynew, iTxnew].Boje[Sloj] = CrnaBojaBajtNiz;
                                        displaypixel[iTynew, iTxnew].Layers[Sloj] = false;
                                    }
                                }

                                /* algoritam for new coordinates: change to color for the dot, then set the new coordinates in displayobjects, and set TRUE for displaypixel */
                                // First recalculate new values for positions of dots
                                for (System.Int32 j = 0; j < this.displayobjects[Sloj].Pixelcoordinates.Count; j++)
                                {
                                    // Every point is shifted with no clipping, so coordinates can
                                    // become negative or run past the grid. Such points stay in
                                    // the list and are clipped only when they are written to
                                    // displaypixel, so a later move back can bring them into view
                                    // again.
                                    System.Int32 iTx = this.displayobjects[Sloj].Pixelcoordinates[j].X + xBroj;
                                    System.Int32 iTy = this.displayobjects[Sloj].Pixelcoordinates[j].Y + yBroj;
                                    displaypixelnew.X = iTx;
                                    displaypixelnew.Y = iTy;
                                    // Each point keeps its own color as it moves.
                                    displaypixelnew.Boje = this.displayobjects[Sloj].Pixelcoordinates[j].Boje;
                                    displayobjects[Sloj].Pixelcoordinates[j] = displaypixelnew;
                                }

                                // Then change their values in displaypixel dot to the new color and Graphics on true
                                for (System.Int32 j = 0; j < this.displayobjects[Sloj].Pixelcoordinates.Count; j++)
                                {
                                    // Paints the layer at its new cells with each point's color
                                    // and sets the layer flag, again skipping points that lie
                                    // outside the grid.
                                    System.Int32 iTx = this.displayobjects[Sloj].Pixelcoordinates[j].X;
                                    System.Int32 iTy = this.displayobjects[Sloj].Pixelcoordinates[j].Y;
                                    if (iTx < this.iSirinaDispleja & iTy < this.iVisinaDispleja & (iTx >= 0 & iTy >= 0))
                                    {
                                        displaypixel[iTy, iTx].Boje[Sloj] = this.displayobjects[Sloj].Pixelcoordinates[j].Boje;
                                        displaypixel[iTy, iTx].Layers[Sloj] = true;
                                    }
                                }


                                // If the objects in the display moved on x-axis, for the parts that where displayed on the 'old' location we should fill them with new 'empty' points
                                displaypixelnew.Boje = CrnaBojaBajtNiz;
                                // Moving right (xBroj > 0) adds points in column 0, and moving
                                // left adds them in the last column, one point per row. With 8
                                // rows, that is up to 8 new points. These go only into the list
                                // and are not written to displaypixel here.
                                if (xBroj != 0)
                                {
                                    for (System.Int32 iIndex = 0; iIndex <= this.iVisinaDispleja - 1; iIndex++)
                                    {
                                        if (xBroj > 0)
                                        {
                                            displaypixelnew.X = 0;
                                            displaypixelnew.Y = iIndex;
                                        }
                                        else
                                        {
                                            displaypixelnew.X = this.iSirinaDispleja - 1;
                                            displaypixelnew.Y = iIndex;
                                        }

                                        // Check if the the point is already in a list
                                        Boolean bPostoj = false;
                                        // The duplicate scan covers list indices 0 to
                                        // Count-1-iIndex, so it stops iIndex entries short of the
                                        // end. When every earlier row of this loop appended a
                                        // point, the points left unscanned are exactly those
                                        // appended ones.
                                        for (System.Int32 l = 0; l <= this.displayobjects[Sloj].Pixelcoordinates.Count - 1 - iIndex; l++)
                                        {
                                            if ((displaypixelnew.X == displayobjects[Sloj].Pixelcoordinates[l].X) & (displaypixelnew.Y == displayobjects[Sloj].Pixelcoordinates[l].Y))
                                            {
                                                bPostoj = true;
                                            }
                                        }
                                        // A point already in the list at the same coordinates is
                                        // not added a second time.
                                        if (!bPostoj)
                                            displayobjects[Sloj].Pixelcoordinates.Add(displaypixelnew);
                                    }
                                }

                                // Same algoritam for Y-axes
                                if (yBroj != 0)
                                {
                                    // The Y filler row uses the display width as its X range,
                                    // so it covers columns 0..width-1 of row 0 or of the last
                                    // row.
                                    for (System.Int32 iIndex = 0; iIndex <= this.iSirinaDispleja - 1; iIndex++)
                                    {
                                        // Moving down (yBroj > 0) adds points in row 0, and moving
                                        // up adds them in the last row.
                                        if (yBroj > 0)
                                        {
                                            displaypixelnew.X = iIndex;
                                            displaypixelnew.Y = 0;
                                        }
                                        else
                                        {
                                            displaypixelnew.X = iIndex;
                                            displaypixelnew.Y = this.iVisinaDispleja - 1;
                                        }

                                        // Check if the the point is already in a list
                                        Boolean bPostoj = false;
                                        // The same shortened duplicate scan as the column filler,
                                        // bounded by Count-1-iIndex.
                                        for (System.Int32 l = 0; l <= this.displayobjects[Sloj].Pixelcoordinates.Count - 1 - iIndex; l++)
                                        {
                                            if ((displaypixelnew.X == this.displayobjects[Sloj].Pixelcoordinates[l].X) & (displaypixelnew.Y == displayobjects[Sloj].Pixelcoordinates[l].Y))
                                            {
                                                bPostoj = true;
                                            }
                                        }
                                        if (!bPostoj)
                                        {
                                            displayobjects[Sloj].Pixelcoordinates.Add(displaypixelnew);
                                        }

                                    }
                                }

                                // Also aply changes on start and end points
                                this.displayobjects[Sloj].Xstart = this.displayobjects[Sloj].Xstart + xBroj;
                                // The object's start and end corners shift by the same delta as
                                // its points. For example, Xstart 2 and Xend 6 with xBroj 2 become
                                // 4 and 8.
                                this.displayobjects[Sloj].Ystart = this.displayobjects[Sloj].Ystart + yBroj;
                                this.displayobjects[Sloj].Xend = this.displayobjects[Sloj].Xend + xBroj;
                                this.displayobjects[Sloj].Yend = this.displayobjects[Sloj].Yend + yBroj;

                                // The current cell becomes the reference for the next delta.
                                // Without this, every event would add the whole distance from the
                                // press again.
                                this.iXPomeranjeStari = this.iXPomeranjeNovi;
                                this.iYPomeranjeStari = this.iYPomeranjeNovi;

                                // SlojPred keeps the layer moved by this drag step.
                                SlojPred = Sloj;

                                // Step 3. Redraw the display
                                // ----------
                                OsveziSliku();

                                // Step 4. Record to Font image file
                                // ----------
                                bPromenaFonta = true;
                                // Each handled move step writes the whole character back into the
                                // font bytes, so the shifted layout is stored right away.
                                UpisiKarakteruFont(iRbrKaraktera);

                                // Step 5. Upload font image to UI
                                // ----------
                                CrtajKarakterDNTFont(iRbrKaraktera);


                            }
                        }
                        break;

                    /*********** Olovka alatka **************/
                    case IzborAlata.Olovka:
                        // During a drag, the pen repeats the press logic for the cell under the
                        // cursor, using the same bounds without iSirK.
                        if ((x > 0 & y > 0 & x < (this.iRazmakEdit * this.iSirinaDispleja) & y < (this.iRazmakEdit * this.iVisinaDispleja)))
                        {
                            System.Int32 xTacka = x / this.iRazmakEdit;
                            System.Int32 yTacka = y / this.iRazmakEdit;
                            // Again the top layer index, not the highest set layer.
                            Sloj = displaypixel[yTacka, xTacka].Layers.Count - 1;     // Get the index of highest layer, until you find it Sloj++
                            // Recolors the matching point of the top layer both in the list and in
                            // displaypixel. Cells with no matching point are left as they are.
                            for (System.Int32 j = 0; j < this.displayobjects[Sloj].Pixelcoordinates.Count; j++)
                            {
                                if ((displayobjects[Sloj].Pixelcoordinates[j].X == xTacka & displayobjects[Sloj].Pixelcoordinates[j].Y == yTacka))
                                {
                                    KoordinataPiksela displaypixelnew = displayobjects[Sloj].Pixelcoordinates[j];
                                    if (e.Button == MouseButtons.Left)
                                    {
                                        displaypixelnew.Boje = BojaPikselaBajtNiz;
                                    }
                                    if (e.Button == MouseButtons.Right)
                                    {
                                        displaypixelnew.Boje = CrnaBojaBajtNiz;
                                    }
                                    displayobjects[Sloj].Pixelcoordinates[j] = displaypixelnew;
                                    System.Int32 SlojBoja = Sloj;
                                    System.Int32 SlojLayer = Sloj;
                                    if (e.Button == MouseButtons.Left)
                                    {
                                        displaypixel[yTacka, xTacka].Boje[SlojBoja] = BojaPikselaBajtNiz;
                                    }
                                    if (e.Button == MouseButtons.Right)
                                    {
                                        displaypixel[yTacka, xTacka].Boje[SlojBoja] = CrnaBojaBajtNiz;
                                    }
                                    // The layer flag is set for either button.
                                    displaypixel[yTacka, xTacka].Layers[SlojLayer] = true;
                                }
                            }

                            OsveziSliku();

                            // Record to Font image file
                            bPromenaFonta = true;
                            // Every pen step rewrites the character into the font bytes, so each
                            // painted cell is stored as soon as it is drawn.
                            UpisiKarakteruFont(iRbrKaraktera);

                            // Upload font image to UI
                            CrtajKarakterDNTFont(iRbrKaraktera);

                        }
                        break;

                }

            }
        }

        /// <summary>
        /// Drag on the second grid. It mirrors the first grid's drag, using alatka2, Sloj2 and the
        /// second grid's spacing, size and previous-cell fields.
        /// </summary>
        private void panelPreview2_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {

            if ((e.Button == System.Windows.Forms.MouseButtons.Left | e.Button == System.Windows.Forms.MouseButtons.Right) && e.Clicks == 0)
            {
                koordinata = new System.Drawing.Point(e.X, e.Y);
                int x = Convert.ToInt32(this.koordinata.X);
                int y = Convert.ToInt32(this.koordinata.Y);

                switch (this.alatka2)
                {

                    /*********** Pomeranje objekata na tabli **************/
                    case IzborAlata.Pomeri:
                        // Keeps a Graphics for the second panel in grafika2.
                        this.grafika2 = this.panelPreview2.CreateGraphics();
                        if ((x > 0 & y > 0 & x < (this.iRazmakEdit2 * this.iSirinaDispleja2) & y < (this.iRazmakEdit2 * this.iVisinaDispleja2)))
                        {
                            // Step 1.  Calculate how many coordinates did x and y change from past mouse event to this one
                            // -----------
                            this.iXPomeranjeNovi2 = x / this.iRazmakEdit2;
                            // The cell under the cursor, computed without iSirK2.
                            this.iYPomeranjeNovi2 = y / this.iRazmakEdit2;

                            // The cell delta since the last handled event. The body runs only when
                            // one of the two values is non-zero.
                            System.Int32 xBroj = this.iXPomeranjeNovi2 - this.iXPomeranjeStari2;
                            System.Int32 yBroj = this.iYPomeranjeNovi2 - this.iYPomeranjeStari2;


                            if ((xBroj != 0 | yBroj != 0))
                            {
                                // Step 2.  Of those two coordinates, now change in displaypixel, displayobjects colors
                                // -----------
                                /* algoritam for old coordinates: change to default color (black) in displaypixel, and draw them in Graphics to false in displayobjects */
                                // First go through displayobjects array and set their Graphics to false, and their color to Black
                                KoordinataPiksela displaypixelnew = new KoordinataPiksela();
                                // Erases layer Sloj2 at its old cells inside the second grid.
                                for (System.Int32 j = 0; j < this.displayobjects2[Sloj2].Pixelcoordinates.Count; j++)
                                {
                                    System.Int32 iTxnew = this.displayobjects2[Sloj2].Pixelcoordinates[j].X;
                                    System.Int32 iTynew = this.displayobjects2[Sloj2].Pixelcoordinates[j].Y;
                                    if (iTxnew < this.iSirinaDispleja2 & iTynew < this.iVisinaDispleja2 & (iTxnew >= 0 & iTynew >= 0))
                                    {
                                        displaypixel2[iTynew, iTxnew].Boje[Sloj2] = CrnaBojaBajtNiz;
                                        displaypixel2[iTynew, iTxnew].Layers[Sloj2] = false;
                                    }
                                }
                                /* algoritam for new coordinates: change to color for the dot, then set the new coordinates in displayobjects, and set TRUE for displaypixel */
                                // First recalculate new values for positions of dots
                                for (System.Int32 j = 0; j < this.displayobjects2[Sloj2].Pixelcoordinates.Count; j++)
                                {
                                    // Points are shifted without clipping, so they may lie outside
                                    // the grid until a later move brings them back.
                                    System.Int32 iTx = this.displayobjects2[Sloj2].Pixelcoordinates[j].X + xBroj;
                                    System.Int32 iTy = this.displayobjects2[Sloj2].Pixelcoordinates[j].Y + yBroj;
                                    displaypixelnew.X = iTx;
                                    displaypixelnew.Y = iTy;
                                    displaypixelnew.Boje = this.displayobjects2[Sloj2].Pixelcoordinates[j].Boje;
                                    displayobjects2[Sloj2].Pixelcoordinates[j] = displaypixelnew;
                                }
                                // Then change their values in displaypixel dot to the new color and Graphics on true
                                for (System.Int32 j = 0; j < this.displayobjects2[Sloj2].Pixelcoordinates.Count; j++)
                                {
                                    System.Int32 iTx = this.displayobjects2[Sloj2].Pixelcoordinates[j].X;
                                    System.Int32 iTy = this.displayobjects2[Sloj2].Pixelcoordinates[j].Y;
                                    // Repaints the layer at its new cells, clipped to the second
                                    // grid's size.
                                    if (iTx < this.iSirinaDispleja2 & iTy < this.iVisinaDispleja2 & (iTx >= 0 & iTy >= 0))
                                    {
                                        displaypixel2[iTy, iTx].Boje[Sloj2] = this.displayobjects2[Sloj2].Pixelcoordinates[j].Boje;
                                        displaypixel2[iTy, iTx].Layers[Sloj2] = true;
                                    }
                                }



                                // Just if the objects in the display moved on x-axis, for the parts that where displayed on the 'old' location we should fill them with new 'empty' points
                                displaypixelnew.Boje = CrnaBojaBajtNiz;
                                // The column filler uses column 0 when moving right and the last
                                // column when moving left, with one black point per row of the
                                // second grid.
                                if (xBroj != 0)
                                {
                                    for (System.Int32 iIndex = 0; iIndex <= this.iVisinaDispleja2 - 1; iIndex++)
                                    {
                                        if (xBroj > 0)
                                        {
                                            displaypixelnew.X = 0;
                                            displaypixelnew.Y = iIndex;
                                        }
                                        else
                                        {
                                            displaypixelnew.X = this.iSirinaDispleja2 - 1;
                                            displaypixelnew.Y = iIndex;
                                        }

                                        // Check if the the point is already in a list
                                        Boolean bPostoj = false;
                                        // The shortened duplicate scan stops iIndex entries before
                                        // the end of the list.
                                        for (System.Int32 l = 0; l <= this.displayobjects2[Sloj2].Pixelcoordinates.Count - 1 - iIndex; l++)
                                        {
                                            if ((displaypixelnew.X == displayobjects2[Sloj2].Pixelcoordinates[l].X) & (displaypixelnew.Y == displayobjects2[Sloj2].Pixelcoordinates[l].Y))
                                            {
                                                bPostoj = true;
                                            }
                                        }
                                        if (!bPostoj)
                                            displayobjects2[Sloj2].Pixelcoordinates.Add(displaypixelnew);
                                    }
                                }

                                // Same algoritam for Y-axes
                                if (yBroj != 0)
                                {
                                    // The row filler runs across the second grid's width, in row 0
                                    // when moving down or in the last row when moving up.
                                    for (System.Int32 iIndex = 0; iIndex <= this.iSirinaDispleja2 - 1; iIndex++)
                                    {
                                        if (yBroj > 0)
                                        {
                                            displaypixelnew.X = iIndex;
                                            displaypixelnew.Y = 0;
                                        }
                                        else
                                        {
                                            displaypixelnew.X = iIndex;
                                            displaypixelnew.Y = this.iVisinaDispleja2 - 1;
                                        }

                                        // Check if the the point is already in a list
                                        Boolean bPostoj = false;
                                        // The same shortened duplicate scan for the row filler.
                                        for (System.Int32 l = 0; l <= this.displayobjects2[Sloj2].Pixelcoordinates.Count - 1 - iIndex; l++)
                                        {
                                            if ((displaypixelnew.X == this.displayobjects2[Sloj2].Pixelcoordinates[l].X) & (displaypixelnew.Y == displayobjects2[Sloj2].Pixelcoordinates[l].Y))
                                            {
                                                bPostoj = true;
                                            }
                                        }
                                        if (!bPostoj)
                                            displayobjects2[Sloj2].Pixelcoordinates.Add(displaypixelnew);

                                    }
                                }

                                // Also aply changes on start and end points
                                this.displayobjects2[Sloj2].Xstart = this.displayobjects2[Sloj2].Xstart + xBroj;
                                // Shifts the object's corners by the same delta as its points.
                                this.displayobjects2[Sloj2].Ystart = this.displayobjects2[Sloj2].Ystart + yBroj;
                                this.displayobjects2[Sloj2].Xend = this.displayobjects2[Sloj2].Xend + xBroj;
                                this.displayobjects2[Sloj2].Yend = this.displayobjects2[Sloj2].Yend + yBroj;

                                // The current cell becomes the reference for the next delta on the
                                // second grid.
                                this.iXPomeranjeStari2 = this.iXPomeranjeNovi2;
                                this.iYPomeranjeStari2 = this.iYPomeranjeNovi2;

                                SlojPred2 = Sloj2;

                                // Step 3. Redraw the display
                                // ----------
                                OsveziSliku2();

                                // Step 4. Record to Font image file
                                // ----------
                                bPromenaFonta = true;
                                // Writes the moved layout into the second font's bytes for
                                // iRbrKaraktera2.
                                UpisiKarakteruFont2(iRbrKaraktera2);

                                // Step 5. Upload font image to UI
                                // ----------
                                CrtajKarakterDNTFont2(iRbrKaraktera2);


                            }
                        }
                        break;

                    /*********** Olovka alatka **************/
                    case IzborAlata.Olovka:
                        // The pen during a drag on the second grid, with the same bounds as a
                        // press.
                        if ((x > 0 & y > 0 & x < (this.iRazmakEdit2 * this.iSirinaDispleja2) & y < (this.iRazmakEdit2 * this.iVisinaDispleja2)))
                        {
                            System.Int32 xTacka = x / this.iRazmakEdit2;
                            System.Int32 yTacka = y / this.iRazmakEdit2;
                            // Takes the top layer index of the second grid's cell.
                            Sloj2 = displaypixel2[yTacka, xTacka].Layers.Count - 1;     // Get the index of highest layer, until you find it Sloj++

                            // Recolors the matching point in the list and in displaypixel2.
                            // Without a match, only the redraw and the write-back run.
                            for (System.Int32 j = 0; j < this.displayobjects2[Sloj2].Pixelcoordinates.Count; j++)
                            {
                                if ((displayobjects2[Sloj2].Pixelcoordinates[j].X == xTacka & displayobjects2[Sloj2].Pixelcoordinates[j].Y == yTacka))
                                {
                                    KoordinataPiksela displaypixelnew = displayobjects2[Sloj2].Pixelcoordinates[j];
                                    if (e.Button == MouseButtons.Left)
                                    {
                                        displaypixelnew.Boje = BojaPikselaBajtNiz;
                                    }
                                    if (e.Button == MouseButtons.Right)
                                    {
                                        displaypixelnew.Boje = CrnaBojaBajtNiz;
                                    }
                                    displayobjects2[Sloj2].Pixelcoordinates[j] = displaypixelnew;
                                    System.Int32 SlojBoja = Sloj2;
                                    System.Int32 SlojLayer = Sloj2;
                                    if (e.Button == MouseButtons.Left)
                                    {
                                        displaypixel2[yTacka, xTacka].Boje[SlojBoja] = BojaPikselaBajtNiz;
                                    }
                                    if (e.Button == MouseButtons.Right)
                                    {
                                        displaypixel2[yTacka, xTacka].Boje[SlojBoja] = CrnaBojaBajtNiz;
                                    }
                                    // The layer flag is set for either button.
                                    displaypixel2[yTacka, xTacka].Layers[SlojLayer] = true;
                                }
                            }

                            OsveziSliku2();

                            // Record to Font image file
                            bPromenaFonta = true;
                            // Every pen step stores the second grid into the second font's bytes.
                            UpisiKarakteruFont2(iRbrKaraktera2);

                            // Upload font image to UI
                            CrtajKarakterDNTFont2(iRbrKaraktera2);

                        }
                        break;

                }

            }
        }


        #endregion

        #region KOMANDE VEZANE ZA TOOLSTRIP

        /// <summary>
        /// Selects the move tool for the first grid only; the second grid reads alatka2.
        /// </summary>
        private void btnPomeri_Click(System.Object sender, System.EventArgs e)
        {
            this.alatka = IzborAlata.Pomeri;
        }

        /// <summary>
        /// Selects the pen tool for the first grid only.
        /// </summary>
        private void btnCrtaj_Click(System.Object sender, System.EventArgs e)
        {
            this.alatka = IzborAlata.Olovka;
        }
        #endregion


        #region POMOCNE

        /// <summary>
        /// Byte 0 of the current font's array sets the layout. A value from 1 to 127 is a width in
        /// pixels, rounded up to whole bytes per row, and characters follow one another after a
        /// two-byte header. A value of 0 or 128 and up gives value - 128 + 1 bytes per row (1 for
        /// 0), and each character's stride is one byte more than its rows. The slot comes from
        /// iRbrKaraktera. The grid is packed one bit per cell, most significant bit first, and
        /// copied over that slot.
        /// </summary>
        private void UpisiKarakteruFont(int iRedniBrojKaraktera)
        {
            int iPocetak;
            int iPotrebnoBajtovaSiriniKaraktera;
            // Get the value of 'variable character size control' in byte array
            if (bFontBajtovi[iRbrFonta][0] > 0 & bFontBajtovi[iRbrFonta][0] < 128)
            {
                // Examples: a first byte of 12 gives ceil(12/8) = 2 bytes per row, 8 gives 1, and
                // 9 gives 2. Dividing as decimal keeps the fraction for Ceiling.
                iPotrebnoBajtovaSiriniKaraktera = (int)System.Math.Ceiling(Convert.ToDecimal(bFontBajtovi[iRbrFonta][0]) / 8);

                // Character numbers start at 32, so character 32 is slot 0. With 2 bytes per row
                // and height 16, character 35 starts at 3*16*2+2 = 98.
                iPocetak = (iRbrKaraktera - 32) * iVisinaFonta * iPotrebnoBajtovaSiriniKaraktera + 2;
            }
            else
            {
                // A first byte of 0 falls through with 1 byte per row.
                iPotrebnoBajtovaSiriniKaraktera = 1;
                if (bFontBajtovi[iRbrFonta][0] >= 128)
                {
                    // Examples: 128 gives 1 byte per row, 129 gives 2, and 135 gives 8.
                    iPotrebnoBajtovaSiriniKaraktera = bFontBajtovi[iRbrFonta][0] - 128 + 1;
                }

                // Here the stride is height*bytes+1. With height 16 and 2 bytes per row, character
                // 35 starts at 3*33+2 = 101.
                iPocetak = (iRbrKaraktera - 32) * (iVisinaFonta * iPotrebnoBajtovaSiriniKaraktera + 1) + 2;  // 2 is the constant size of the header for now
            }

            // The buffer is sized from the grid height rather than the font height, and it starts
            // at all zeros, so only lit cells set bits.
            byte[] bFontNizKaraktera = new byte[iVisinaDispleja * iPotrebnoBajtovaSiriniKaraktera];

            // Convert font to byte array
            for (int i = 0; i < this.iVisinaDispleja; i++)
            {
                for (int j = 0; j < this.iSirinaDispleja; j++)
                {

                    // When no layer is set at this cell, the top index is used.
                    int Layer = displaypixel[i, j].Layers.Count - 1;      // Id of the layer is the latter then the Count of layers since the ID is zero based
                    // Scans from the top index downward and takes the first set layer, so the
                    // highest set layer decides the cell's color.
                    for (int l = displaypixel[i, j].Layers.Count - 1; 0 <= l; l--)  // Get the lowest z position layer
                    {
                        if (displaypixel[i, j].Layers[l])
                        {
                            Layer = l;
                            break;
                        }
                    }

                    // if the pixel acitvated in the display
                    if (((displaypixel[i, j].Boje[Layer]) == BojaPikselaBajtNiz))
                    {
                        // If the dot is on, value of every bit of byte is 0 except the specific bit that represents the dot
                        int iVrednostBita = bFontNizKaraktera[i * iPotrebnoBajtovaSiriniKaraktera + j / 8];
                        // Column j goes into byte j/8 of row i, at bit 7 - j%8. Column 10 gives
                        // byte 1 with value 2^5 = 32, and column 0 gives 128. Adding has the same
                        // effect as setting the bit, because each cell's bit is added once to a
                        // zeroed array.
                        iVrednostBita = iVrednostBita + (int)System.Math.Pow(2, 7 - j % 8);
                        bFontNizKaraktera[i * iPotrebnoBajtovaSiriniKaraktera + j / 8] = (byte)iVrednostBita;
                    }
                }
            }
            // Overwrites the character's slot in place. Array.CopyTo throws when the packed rows
            // do not fit between iPocetak and the end of the font array.
            bFontNizKaraktera.CopyTo(bFontBajtovi[iRbrFonta], iPocetak);
        }


        /// <summary>
        /// The same packing for the second grid, using the second font's array, iRbrKaraktera2,
        /// iVisinaFonta2 and the second grid's size.
        /// </summary>
        private void UpisiKarakteruFont2(int iRedniBrojKaraktera)
        {
            int iPocetak;
            int iPotrebnoBajtovaSiriniKaraktera;
            // Get the value of 'variable character size control' in byte array
            if (bFontBajtovi[iRbrFonta2][0] > 0 & bFontBajtovi[iRbrFonta2][0] < 128)
            {
                // Width rounded up to whole bytes. For example, 16 gives 2 and 17 gives 3.
                iPotrebnoBajtovaSiriniKaraktera = (int)System.Math.Ceiling(Convert.ToDecimal(bFontBajtovi[iRbrFonta2][0]) / 8);

                // With height 8 and 1 byte per row, character 40 starts at 8*8*1+2 = 66.
                iPocetak = (iRbrKaraktera2 - 32) * iVisinaFonta2 * iPotrebnoBajtovaSiriniKaraktera + 2;
            }
            else
            {
                iPotrebnoBajtovaSiriniKaraktera = 1;
                if (bFontBajtovi[iRbrFonta2][0] >= 128)
                {
                    // The high-range first byte gives value - 128 + 1 bytes per row.
                    iPotrebnoBajtovaSiriniKaraktera = bFontBajtovi[iRbrFonta2][0] - 128 + 1;
                }
                // Stride of height*bytes+1. For example, height 8 with 1 byte per row puts
                // character 40 at 8*9+2 = 74.
                iPocetak = (iRbrKaraktera2 - 32) * (iVisinaFonta2 * iPotrebnoBajtovaSiriniKaraktera + 1) + 2;  // 2 is the constant size of the header for now
            }

            // A zeroed buffer sized from the second grid's height.
            byte[] bFontNizKaraktera = new byte[iVisinaDispleja2 * iPotrebnoBajtovaSiriniKaraktera];

            // Convert font to byte array
            for (int i = 0; i < this.iVisinaDispleja2; i++)
            {
                for (int j = 0; j < this.iSirinaDispleja2; j++)
                {
                    int Layer = displaypixel2[i, j].Layers.Count - 1;      // Id of the layer is the latter then the Count of layers since the ID is zero based
                    // The highest set layer at the cell decides its color, and the top index is
                    // the default when none is set.
                    for (int l = displaypixel2[i, j].Layers.Count - 1; 0 <= l; l--)  // Get the lowest z position layer
                    {
                        if (displaypixel2[i, j].Layers[l])
                        {
                            Layer = l;
                            break;
                        }
                    }

                    // if the pixel acitvated in the display
                    if (((displaypixel2[i, j].Boje[Layer]) == BojaPikselaBajtNiz))
                    {
                        int iVrednostBita = bFontNizKaraktera[i * iPotrebnoBajtovaSiriniKaraktera + j / 8];
                        // Sets bit 7 - j%8 of byte j/8 in row i. Column 7 gives value 1 in byte 0.
                        iVrednostBita = iVrednostBita + (int)System.Math.Pow(2, 7 - j % 8);
                        bFontNizKaraktera[i * iPotrebnoBajtovaSiriniKaraktera + j / 8] = (byte)iVrednostBita;
                    }
                }
            }

            // Overwrites the second font's slot and throws if the rows run past the array end.
            bFontNizKaraktera.CopyTo(bFontBajtovi[iRbrFonta2], iPocetak);
        }

        /// <summary>
        /// Returns a new array holding brojbajtova bytes read from pocetak. A count of 0 gives an
        /// empty array, and reading past the end of bIzvorni throws IndexOutOfRangeException.
        /// </summary>
        private byte[] IskopirajIzNiza(byte[] bIzvorni, int pocetak, int brojbajtova)
        {
            /* Prekopira odgovarajući deo byte niza u drugi od zadate pozicije sa zadatim brojem bajtova
             * ovo služi za isčitavanje karaktera iz celog zapisa fonta koji se nalaze u karakter bloku */
            // Kopiranje karaktera od baze u memoriju
            byte[] bIskopirani = new byte[brojbajtova];
            for (int i = 0; i < brojbajtova; i++)
            {
                bIskopirani[i] = bIzvorni[pocetak + i];
            }
            return bIskopirani;
        }

        /// <summary>
        /// Concatenates two arrays into a new one. For example, lengths 3 and 2 give 5, with
        /// bDodati starting at index 3.
        /// </summary>
        private byte[] DodajuBajtNiz(byte[] bOsnovni, byte[] bDodati)
        {
            byte[] bOutput = new byte[bOsnovni.Length + bDodati.Length];
            bOsnovni.CopyTo(bOutput, 0);
            bDodati.CopyTo(bOutput, bOsnovni.Length);
            return bOutput;
        }

        /// <summary>
        /// Overwrites rather than inserts: the result keeps bOsnovni's length, with bDodati copied
        /// over it from iPozicija. It returns null when the bytes would not fit. With length 10,
        /// position 8 fits 2 bytes, while 3 bytes give null, so callers must check for null.
        /// </summary>
        private byte[] UmetniuBajtNiz(byte[] bOsnovni, int iPozicija, byte[] bDodati)
        {
            byte[] bOutput = new byte[bOsnovni.Length];
            if (iPozicija + bDodati.Length <= bOsnovni.Length)
            {
                bOsnovni.CopyTo(bOutput, 0);
                bDodati.CopyTo(bOutput, iPozicija);
            }
            else
            {
                bOutput = null;
            }

            return bOutput;
        }
        #endregion

        #region KONTROLE

        /// <summary>
        /// Height control of the first font. A pending shift is settled by the same prompt as a
        /// grid press, and either answer sets bDimenzijePromena so the new height is then applied.
        /// Without a pending shift, the height changes only when bDimenzijePromena was already set.
        /// </summary>
        private void numVisinaFonta_ValueChanged(object sender, EventArgs e)
        {
            if (this.bPomeranjeSvihKarakteraFonta)
            {
                DialogResult choice = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (choice == System.Windows.Forms.DialogResult.Yes)
                {
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta();
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    this.bPomeranjeSvihKarakteraFonta = false;
                }
                else
                {
                    this.bPomeranjeSvihKarakteraFonta = false;
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    CrtajDNTFont(iVertikalaTrenutno, iHorizontalaTrenutno);
                }
                // Forces the height change below to run once the prompt is answered.
                bDimenzijePromena = true;
            }

            if (bDimenzijePromena)
            {
                // Value is decimal and is cast to int for the new height.
                PromeniVisinuFonta((int)this.numVisinaFonta.Value);
            }
        }

        /// <summary>
        /// Height control of the second font, mirroring the first with the second font's flag,
        /// offsets and bDimenzijePromena2.
        /// </summary>
        private void numVisinaFonta2_ValueChanged(object sender, EventArgs e)
        {
            if (this.bPomeranjeSvihKarakteraFonta2)
            {
                DialogResult choice = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (choice == System.Windows.Forms.DialogResult.Yes)
                {
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta2();
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    this.bPomeranjeSvihKarakteraFonta2 = false;
                }
                else
                {
                    this.bPomeranjeSvihKarakteraFonta2 = false;
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    CrtajDNTFont2(iVertikalaTrenutno2, iHorizontalaTrenutno2);
                }
                // Either answer lets the second height change proceed.
                bDimenzijePromena2 = true;
            }

            if (bDimenzijePromena2)
            {
                // Applies the second font's new height.
                PromeniVisinuFonta2((int)this.numVisinaFonta2.Value);
            }
        }

        /// <summary>
        /// Changing the first font discards the copy buffer and its tile highlights, resets the
        /// copy index, and redraws the font with no offset.
        /// </summary>
        private void cmbFont_SelectedIndexChanged(object sender, EventArgs e)
        {
            OcistiCopyBuffer();
            this.iRbrKarakteraCopy = 0;
            CrtajDNTFont(0, 0);
        }

        /// <summary>
        /// Restores the normal border and background on each buffered character's tile, except the
        /// one for the currently selected character. The tile index is the character number minus
        /// 32, which matches the packing slot. The buffer is then emptied.
        /// </summary>
        private void OcistiCopyBuffer()
        {
            for (int i = 0; i < this.karakterCopyBuffer.Count; i++)
            {
                if (!(this.karakterCopyBuffer[i].RedniBroj == this.iRbrKaraktera))
                {
                    FontKarakter c = (FontKarakter)this.flpKarakteri.Controls[this.karakterCopyBuffer[i].RedniBroj - 32];
                    c.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    c.flpPodloga.BackColor = System.Drawing.SystemColors.Control;
                }
            }
            this.karakterCopyBuffer.Clear();
        }

        /// <summary>
        /// Changing the second font resets the copy buffer and copy index and redraws the second
        /// font with no offset.
        /// </summary>
        private void cmbFont2_SelectedIndexChanged(object sender, EventArgs e)
        {
            OcistiCopyBuffer2();
            this.iRbrKarakteraCopy2 = 0;
            CrtajDNTFont2(0, 0);
        }
        /// <summary>
        /// The same reset against the second grid's tiles, working on the same karakterCopyBuffer
        /// the first grid uses. It skips the tile of the second editor's current character.
        /// </summary>
        private void OcistiCopyBuffer2()
        {
            for (int i = 0; i < this.karakterCopyBuffer.Count; i++)
            {
                if (!(this.karakterCopyBuffer[i].RedniBroj == this.iRbrKaraktera2))
                {
                    FontKarakter c = (FontKarakter)this.flpKarakteri2.Controls[this.karakterCopyBuffer[i].RedniBroj - 32];
                    c.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    c.flpPodloga.BackColor = System.Drawing.SystemColors.Control;
                }
            }
            this.karakterCopyBuffer.Clear();
        }

        /// <summary>
        /// Each press lowers the first font's vertical offset by one, so three presses give -3, and
        /// redraws the font with that offset. It also sets the flag, so the next grid press or
        /// height change asks whether to keep the shift: Yes applies it, and No redraws the font
        /// with zero offsets.
        /// </summary>
        private void btnPomeriGore_Click(object sender, EventArgs e)
        {
            this.bPomeranjeSvihKarakteraFonta = true;
            this.iVertikalaTrenutno = this.iVertikalaTrenutno - 1;
            CrtajDNTFont(iVertikalaTrenutno, iHorizontalaTrenutno);
        }


        #endregion

    }

}
