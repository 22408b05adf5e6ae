/*
 * Lets the user pick, drag and delete the layered objects shown on an LED-matrix preview panel,
 * and keeps each pixel's per-layer data in step with the object list. The mouse handlers turn
 * panel coordinates into a display column and row, allowing for the LED pitch iRazmak and the
 * separator strips between segment boxes. MouseDown picks the topmost set layer under the pointer
 * as Sloj, and MouseMove shifts that object's pixels by whole LEDs. Every entry of displaypixel
 * keeps parallel Boje and Layers lists: index 0 is the background, and index n belongs to
 * displayobjects[n] and to cmbObjects item n-1, so loading and removal add or remove that same
 * index everywhere. SlojPred remembers the last highlighted object so its area can be repainted
 * before ObeleziObjekat draws a new white selection rectangle. UcitajPozadinu fills layer 0 from a
 * bitmap, and UcitajObjekte builds one layer per stored text object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Resources;
using System.Text;
using System.Linq;




namespace DisplayStudio2017
{
    public partial class PropText : System.Windows.Forms.Form
    {
        /// <summary>
        /// A left click with the move tool selects whatever object is drawn on the clicked LED. A
        /// click outside the matrix clears the selection, while a click on an LED also records that
        /// cell as the starting point for a drag in panelPreview_MouseMove.
        /// </summary>
        private void panelPreview_MouseDown(object sender, MouseEventArgs e)
        {
            int xPoz = 0;
            int yPoz = 0;
            // Focus moves to the panel so that PropText_KeyDown's Delete handling, which requires
            // panelPreview.Focused, acts on the object picked here.
            panelPreview.Focus();
            if (e.Button == MouseButtons.Left)
            {
                // The Graphics goes into the shared Grafika field because ObeleziObjekat and
                // IzbrisiObelezavanjeObjekta draw their rectangles on it.
                Grafika = panelPreview.CreateGraphics();
                int x = e.X;
                int y = e.Y;
                switch (alatka)
                {
                    case IzborAlata.Pomeri:
                        // This hit-tests against the drawn matrix, whose width is every LED at
                        // pitch iRazmak plus one separator per segment. For example, iPocetnaX 10,
                        // 64 columns at pitch 4 and 2 segments with 3-pixel separators give the
                        // open range 10 < x < 272.
                        if (x > iPocetnaX & y > iPocetnaY & x < iPocetnaX + iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca & y < iPocetnaY + iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca)
                        {
                            xPoz = -1;
                            yPoz = -1;
                            if (iSirinaSegmenta > 0)
                            {
                                int indeksBoxaX;
                                int x1;
                                int indeksUBoxu;
                                // With segments, each box spans iSirinaSegmenta LEDs plus one
                                // separator. Example: 32-LED segments, pitch 4 and separator 3
                                // give a box pitch of 131. Then x 150 with iPocetnaX 10 is offset
                                // 140, which is box 1 with remainder x1 9, LED 2 in that box, and
                                // column 34.
                                indeksBoxaX = (x - iPocetnaX) / (iSirinaSegmenta * iRazmak + iSirinaRazdvajaca);
                                x1 = x - iPocetnaX - indeksBoxaX * (iSirinaSegmenta * iRazmak + iSirinaRazdvajaca);
                                if (x1 < iSirinaSegmenta * iRazmak)
                                {
                                    indeksUBoxu = x1 / iRazmak;
                                    xPoz = indeksBoxaX * iSirinaSegmenta + indeksUBoxu;
                                }
                                else
                                {
                                    // The offset falls in the separator strip past the last LED of
                                    // the box. It maps back onto the last LED, so a click on a gap
                                    // still selects a real column.
                                    indeksUBoxu = iSirinaSegmenta - 1;
                                    xPoz = indeksBoxaX * iSirinaSegmenta + indeksUBoxu;
                                }
                            }
                            else
                            {
                                // Without segments the matrix is a plain grid, so the column is
                                // just the offset divided by the LED pitch.
                                xPoz = (x - iPocetnaX) / iRazmak;
                            }
                            if (iVisinaSegmenta > 0)
                            {
                                int indeksBoxaY;
                                int y1;
                                int indeksUBoxu;
                                // Rows are found the same way, with iVisinaSegmenta LEDs per box
                                // and the same separator width between boxes.
                                indeksBoxaY = (y - iPocetnaY) / (iVisinaSegmenta * iRazmak + iSirinaRazdvajaca);
                                y1 = y - iPocetnaY - indeksBoxaY * (iVisinaSegmenta * iRazmak + iSirinaRazdvajaca);
                                if (y1 < iVisinaSegmenta * iRazmak)
                                {
                                    indeksUBoxu = y1 / iRazmak;
                                    yPoz = indeksBoxaY * iVisinaSegmenta + indeksUBoxu;
                                }
                                else
                                {
                                    indeksUBoxu = iVisinaSegmenta - 1;
                                    yPoz = indeksBoxaY * iVisinaSegmenta + indeksUBoxu;
                                }
                            }
                            else
                            {
                                yPoz = (y - iPocetnaY) / iRazmak;
                            }
                            if (xPoz >= 0 & yPoz >= 0)
                            {
                                // The drag reference starts at the clicked cell.
                                // panelPreview_MouseMove measures each step from iXPomeranjeStari
                                // and iYPomeranjeStari, so without this reset the first move would
                                // jump by the distance left over from the previous drag.
                                bPomeranje = false;
                                iXPomeranje = xPoz;
                                iYPomeranje = yPoz;
                                iXPomeranjeStari = xPoz;
                                iYPomeranjeStari = yPoz;
                                // The topmost-layer search starts at the highest layer and steps
                                // down while that layer has no pixel here. The loop stops at 0, so
                                // Sloj ends as 0 (background, nothing selected) when no object
                                // covers the LED. With layers [true, false, true, false] it checks
                                // layer 3, then stops at 2.
                                Sloj = displaypixel[yPoz, xPoz].Layers.Count - 1;
                                while (!displaypixel[yPoz, xPoz].Layers[Sloj] & Sloj > 0)
                                {
                                    Sloj--;
                                }
                                // Selection work is redone only when a different layer was hit or
                                // the properties panel is hidden. Clicking the already selected
                                // object again just sets bPromenaSloja to false.
                                if (!(Sloj == SlojPred) | !gbPanelObjectProperties.Visible)
                                {
                                    bPromenaSloja = true;
                                    // Before the new highlight is drawn, the previous object's
                                    // area is repainted to remove its white rectangle. That area
                                    // is the object's bounds grown by one LED on each side and
                                    // clamped to the display. Rolling objects with RollingType
                                    // below 2 are repainted out to the right edge and other
                                    // rolling types down to the bottom edge, since ObeleziObjekat
                                    // draws rolling objects' frames out to a display edge.
                                    if (SlojPred > 0)
                                    {
                                        int startx = displayobjects[SlojPred].Xstart - 1;
                                        int starty = displayobjects[SlojPred].Ystart - 1;
                                        int endx = displayobjects[SlojPred].Xend + 1;
                                        int endy = displayobjects[SlojPred].Yend + 1;
                                        if (startx < 0)
                                            startx = 0;
                                        if (starty < 0)
                                            starty = 0;
                                        if (!(startx < iSirinaDispleja))
                                            startx = iSirinaDispleja - 1;
                                        if (!(starty < iVisinaDispleja))
                                            starty = iVisinaDispleja - 1;
                                        if (!(endx < iSirinaDispleja))
                                            endx = iSirinaDispleja - 1;
                                        if (!(endy < iVisinaDispleja))
                                            endy = iVisinaDispleja - 1;
                                        if (displayobjects[SlojPred].RollingText)
                                        {
                                            if (displayobjects[SlojPred].RollingType < 2)
                                            {
                                                OsveziSlikuINVOKE(startx, starty, iSirinaDispleja - 1, endy);
                                            }
                                            else
                                            {
                                                OsveziSlikuINVOKE(startx, starty, endx, iVisinaDispleja - 1);
                                            }
                                        }
                                        else
                                        {
                                            OsveziSlikuINVOKE(startx, starty, endx, endy);
                                        }
                                    }
                                    // ObeleziObjekat runs first so the controls show the new
                                    // object. Setting SelectedIndex to Sloj - 1 then gives -1 (no
                                    // item) when the background was hit. When the index changes it
                                    // raises SelectedIndexChanged, and
                                    // cmbObjects_SelectedIndexChanged, if attached, turns that
                                    // index back into the same Sloj.
                                    ObeleziObjekat();
                                    cmbObjects.SelectedIndex = Sloj - 1;
                                }
                                else
                                {
                                    bPromenaSloja = false;
                                }
                                // Stored so the next selection change knows which area to repaint.
                                SlojPred = Sloj;
                            }
                        }
                        else
                        {
                            // Clicking outside the matrix deselects, and ObeleziObjekat with Sloj
                            // 0 hides the properties panel. SlojPred is left as it was, so its
                            // area is still repainted on the next selection.
                            Sloj = 0;
                            ObeleziObjekat();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// While the left button is held, the selected object moves by whole LEDs as the pointer
        /// crosses cell boundaries. Clicks is 0 on a move event, so the press itself is left to
        /// panelPreview_MouseDown.
        /// </summary>
        private void panelPreview_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks == 0)
            {
                int x = e.X;
                int y = e.Y;
                // The raw panel coordinates are stored in iXpozProba and iYpozProba before any hit
                // test.
                iXpozProba = e.X;
                iYpozProba = e.Y;
                switch (alatka)
                {
                    case IzborAlata.Pomeri:
                        // This uses the same hit test and cell mapping as panelPreview_MouseDown,
                        // so drag cells line up with click cells.
                        if (x > iPocetnaX & y > iPocetnaY & x < iPocetnaX + iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca & y < iPocetnaY + iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca)
                        {
                            int xPoz = -1;
                            int yPoz = -1;
                            if (iSirinaSegmenta > 0)
                            {
                                int indeksBoxaX;
                                int x1;
                                int indeksUBoxu;
                                indeksBoxaX = (x - iPocetnaX) / (iSirinaSegmenta * iRazmak + iSirinaRazdvajaca);
                                x1 = x - iPocetnaX - indeksBoxaX * (iSirinaSegmenta * iRazmak + iSirinaRazdvajaca);
                                if (x1 < iSirinaSegmenta * iRazmak)
                                {
                                    indeksUBoxu = x1 / iRazmak;
                                    xPoz = indeksBoxaX * iSirinaSegmenta + indeksUBoxu;
                                }
                                else
                                {
                                    // In the separator the LED index is x1 / iRazmak - 1. With
                                    // pitch 4, 32-LED segments and a 3-pixel separator, x1 from
                                    // 128 to 130 gives 32 - 1 = 31, the box's last LED, the same
                                    // cell MouseDown picks.
                                    indeksUBoxu = x1 / iRazmak - 1;
                                    xPoz = indeksBoxaX * iSirinaSegmenta + indeksUBoxu;
                                }
                            }
                            else
                            {
                                xPoz = (x - iPocetnaX) / iRazmak;
                            }
                            if (iVisinaSegmenta > 0)
                            {
                                int indeksBoxaY;
                                int y1;
                                int indeksUBoxu;
                                indeksBoxaY = (y - iPocetnaY) / (iVisinaSegmenta * iRazmak + iSirinaRazdvajaca);
                                y1 = y - iPocetnaY - indeksBoxaY * (iVisinaSegmenta * iRazmak + iSirinaRazdvajaca);
                                if (y1 < iVisinaSegmenta * iRazmak)
                                {
                                    indeksUBoxu = y1 / iRazmak;
                                    yPoz = indeksBoxaY * iVisinaSegmenta + indeksUBoxu;
                                }
                                else
                                {
                                    indeksUBoxu = y1 / iRazmak - 1;
                                    yPoz = indeksBoxaY * iVisinaSegmenta + indeksUBoxu;
                                }
                            }
                            else
                            {
                                yPoz = (y - iPocetnaY) / iRazmak;
                            }
                            if (xPoz >= 0 & yPoz >= 0)
                            {
                                // Nothing moves unless an object was selected by the preceding
                                // MouseDown.
                                if (Sloj > 0)
                                {
                                    // Dragging the selected object does not count as a layer
                                    // change.
                                    bPromenaSloja = false;
                                    KoordinataPiksela koordinate = new KoordinataPiksela();
                                    int xs = 0;
                                    int ys = 0;
                                    int x3 = 0;
                                    int y3 = 0;
                                    iXPomeranjeNovi = xPoz;
                                    iYPomeranjeNovi = yPoz;
                                    // Deltas are measured from the last cell the object was moved
                                    // to, not from the press point. Dragging from column 10 to 13
                                    // gives XPomeraj 3, and the next event at column 14 gives 1.
                                    int XPomeraj = iXPomeranjeNovi - iXPomeranjeStari;
                                    int YPomeraj = iYPomeranjeNovi - iYPomeranjeStari;
                                    // Rolling objects are locked on some axes. RollingType 0-1
                                    // keeps its column, 2-3 keeps its row, and 4-7 has both deltas
                                    // zeroed; types from 8 up are not locked here.
                                    if (displayobjects[Sloj].RollingText && displayobjects[Sloj].RollingType < 2)
                                    {
                                        XPomeraj = 0;
                                    }
                                    else if (displayobjects[Sloj].RollingText && displayobjects[Sloj].RollingType < 4)
                                    {
                                        YPomeraj = 0;
                                    }
                                    else if (displayobjects[Sloj].RollingText && displayobjects[Sloj].RollingType < 6)
                                    {
                                        XPomeraj = 0;
                                        YPomeraj = 0;
                                    }
                                    else if (displayobjects[Sloj].RollingText && displayobjects[Sloj].RollingType < 8)
                                    {
                                        XPomeraj = 0;
                                        YPomeraj = 0;
                                    }
                                    // Horizontal lines can only be dragged up and down, since
                                    // their column is fixed; ObeleziObjekat also hides numLeft for
                                    // them.
                                    if (displayobjects[Sloj].Tip == "HorizontalLine")
                                    {
                                        XPomeraj = 0;
                                    }
                                    // A move within the same LED, or one fully cancelled by the
                                    // locks above, changes nothing and skips the repaint.
                                    if (XPomeraj != 0 | YPomeraj != 0)
                                    {
                                        bPomeranje = true;
                                        // The repaint area is the object's bounds grown by one LED
                                        // and stretched in the direction of travel, so it covers
                                        // both the old and the new position. Moving left by 2 from
                                        // Xstart 5 gives startx 5 - 1 - 2 = 2, which is then
                                        // clamped into the display.
                                        int startx = displayobjects[Sloj].Xstart - 1;
                                        int starty = displayobjects[Sloj].Ystart - 1;
                                        int endx = displayobjects[Sloj].Xend + 1;
                                        int endy = displayobjects[Sloj].Yend + 1;
                                        if (XPomeraj > 0)
                                            endx = endx + XPomeraj;
                                        if (XPomeraj < 0)
                                            startx = startx + XPomeraj;
                                        if (YPomeraj > 0)
                                            endy = endy + YPomeraj;
                                        if (YPomeraj < 0)
                                            starty = starty + YPomeraj;
                                        if (startx < 0)
                                            startx = 0;
                                        if (starty < 0)
                                            starty = 0;
                                        if (!(startx < iSirinaDispleja))
                                            startx = iSirinaDispleja - 1;
                                        if (!(starty < iVisinaDispleja))
                                            starty = iVisinaDispleja - 1;
                                        if (!(endx < iSirinaDispleja))
                                            endx = iSirinaDispleja - 1;
                                        if (!(endy < iVisinaDispleja))
                                            endy = iVisinaDispleja - 1;
                                        // Step one wipes the object's current pixels out of its
                                        // own layer and leaves other layers untouched. Coordinates
                                        // outside the display are skipped because objects may
                                        // extend past the edges.
                                        for (int i = 0; i < displayobjects[Sloj].Pixelcoordinates.Count; i++)
                                        {/*Brisanje sadrzaja sloja*/
                                            xs = displayobjects[Sloj].Pixelcoordinates[i].X;
                                            ys = displayobjects[Sloj].Pixelcoordinates[i].Y;
                                            if (xs < iSirinaDispleja & ys < iVisinaDispleja & (xs >= 0 & ys >= 0))
                                            {
                                                displaypixel[ys, xs].Boje[Sloj] = CrnaBojaBajtNiz;
                                                displaypixel[ys, xs].Layers[Sloj] = false;
                                            }
                                        }
                                        // Step two shifts every stored coordinate by the delta and
                                        // keeps its color. There are no range checks, so an object
                                        // can move partly off the display and come back later with
                                        // its shape intact.
                                        for (int i = 0; i < displayobjects[Sloj].Pixelcoordinates.Count; i++)
                                        {/*Novo ispisivanje u istom sloju*/
                                            x3 = displayobjects[Sloj].Pixelcoordinates[i].X + XPomeraj;
                                            y3 = displayobjects[Sloj].Pixelcoordinates[i].Y + YPomeraj;
                                            koordinate.X = x3;
                                            koordinate.Y = y3;
                                            koordinate.Boje = displayobjects[Sloj].Pixelcoordinates[i].Boje;
                                            displayobjects[Sloj].Pixelcoordinates[i] = koordinate;
                                        }
                                        // Step three stamps the shifted pixels into the layer. All
                                        // old pixels must be cleared before any are stamped:
                                        // clearing and stamping one pixel at a time would erase
                                        // new pixels that overlap old ones.
                                        for (int i = 0; i < displayobjects[Sloj].Pixelcoordinates.Count; i++)
                                        {
                                            x3 = displayobjects[Sloj].Pixelcoordinates[i].X;
                                            y3 = displayobjects[Sloj].Pixelcoordinates[i].Y;
                                            if (x3 < iSirinaDispleja & y3 < iVisinaDispleja & (x3 >= 0 & y3 >= 0))
                                            {
                                                displaypixel[y3, x3].Boje[Sloj] = displayobjects[Sloj].Pixelcoordinates[i].Boje;
                                                displaypixel[y3, x3].Layers[Sloj] = true;
                                            }
                                        }
                                        // The bounding box moves with the pixels, so later
                                        // repaints and highlights use the new position.
                                        displayobjects[Sloj].Xstart = displayobjects[Sloj].Xstart + XPomeraj;
                                        displayobjects[Sloj].Ystart = displayobjects[Sloj].Ystart + YPomeraj;
                                        displayobjects[Sloj].Xend = displayobjects[Sloj].Xend + XPomeraj;
                                        displayobjects[Sloj].Yend = displayobjects[Sloj].Yend + YPomeraj;
                                        // Advancing the reference makes the next delta
                                        // incremental.
                                        iXPomeranjeStari = iXPomeranjeNovi;
                                        iYPomeranjeStari = iYPomeranjeNovi;
                                        // The position boxes follow the drag. A NumericUpDown
                                        // throws ArgumentOutOfRangeException when given a Value
                                        // outside its Minimum and Maximum.
                                        numLeft.Value = numLeft.Value + XPomeraj;
                                        numTop.Value = numTop.Value + YPomeraj;
                                        // bPromenaSloja records whether the object moved here
                                        // differs from the one last highlighted.
                                        if (!(Sloj == SlojPred))
                                        {
                                            bPromenaSloja = true;
                                        }
                                        else
                                        {
                                            bPromenaSloja = false;
                                        }
                                        SlojPred = Sloj;
                                        // Rolling objects are repainted out to the right edge,
                                        // except RollingType 2-3, which is repainted down to the
                                        // bottom edge.
                                        if (displayobjects[Sloj].RollingText)
                                        {
                                            if (displayobjects[Sloj].RollingType < 2)
                                            {
                                                OsveziSlikuINVOKE(startx, starty, iSirinaDispleja - 1, endy);
                                            }
                                            else if (displayobjects[Sloj].RollingType < 4)
                                            {
                                                OsveziSlikuINVOKE(startx, starty, endx, iVisinaDispleja - 1);
                                            }
                                            else if (displayobjects[Sloj].RollingType < 6)
                                            {
                                                OsveziSlikuINVOKE(startx, starty, iSirinaDispleja - 1, endy);
                                            }
                                            else if (displayobjects[Sloj].RollingType < 8)
                                            {
                                                OsveziSlikuINVOKE(startx, starty, iSirinaDispleja - 1, endy);
                                            }
                                        }
                                        else
                                        {
                                            OsveziSlikuINVOKE(startx, starty, endx, endy);
                                        }
                                        // The highlight is drawn again at the object's new
                                        // position.
                                        ObeleziObjekat();
                                        bPomeranje = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // As in MouseDown, dragging outside the matrix drops the selection.
                            Sloj = 0;
                            ObeleziObjekat();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Draws a gray (128, 128, 128) outline on Grafika over the selected object's bounds. Each
        /// corner is clamped into the display before it indexes displaypixel, and rolling objects
        /// reach to the right edge.
        /// </summary>
        void IzbrisiObelezavanjeObjekta()
        {
            if (Sloj > 0)
            {
                int xstart = displayobjects[Sloj].Xstart;
                if (xstart < 0)
                    xstart = 0;
                if (!(xstart < iSirinaDispleja))
                    xstart = iSirinaDispleja - 1;
                int ystart = displayobjects[Sloj].Ystart;
                if (ystart < 0)
                    ystart = 0;
                if (!(ystart < iVisinaDispleja))
                    ystart = iVisinaDispleja - 1;
                int xend = displayobjects[Sloj].Xend;
                if (xend < 0)
                    xend = 0;
                if (xend >= iSirinaDispleja | displayobjects[Sloj].RollingText)
                    xend = iSirinaDispleja - 1;
                int yend = displayobjects[Sloj].Yend;
                if (yend < 0)
                    yend = 0;
                if (!(yend < iVisinaDispleja))
                    yend = iVisinaDispleja - 1;
                // Width and height come from drawing positions. x1 is the first LED's left edge
                // and x2 is the last LED's left edge plus one pitch, so glX 0 and 60 at pitch 4
                // give a width of 64.
                int x1 = displaypixel[ystart, xstart].pixel.glX;
                int x2 = displaypixel[yend, xend].pixel.glX + iRazmak;
                int w = x2 - x1;
                int y1 = displaypixel[ystart, xstart].pixel.glY;
                int y2 = displaypixel[yend, xend].pixel.glY + iRazmak;
                int h = y2 - y1;
                Size sizeRectangle = new Size(w, h);
                Rectangle oDrawRect = new Rectangle(new Point(displaypixel[ystart, xstart].pixel.glX, displaypixel[ystart, xstart].pixel.glY), sizeRectangle);
                Grafika.DrawRectangle(new Pen(Color.FromArgb(128, 128, 128)), oDrawRect);
            }
        }

        /// <summary>
        /// Shows the selected object in the properties panel and draws a white rectangle round it
        /// on the Grafika field, which panelPreview_MouseDown sets from the panel. With Sloj 0 it
        /// only hides the panel.
        /// </summary>
        void ObeleziObjekat()
        {
            int xpoz = 0;
            int ypoz = 0;
            int endx = 0;
            int endy = 0;
            if (Sloj > 0)
            {
                gbPanelObjectProperties.Visible = true;
                // Loading values into the controls can raise their change events.
                // cmbRollingSpeed_SelectedIndexChanged ignores changes made while its combo is not
                // focused, so this load does not write back into the object.
                numZoom.Value = displayobjects[Sloj].Zoom;
                numLeft.Value = displayobjects[Sloj].Xstart;
                numTop.Value = displayobjects[Sloj].Ystart;
                cbBlinking.Checked = displayobjects[Sloj].Blinking;
                cbRolling.Checked = displayobjects[Sloj].RollingText;
                cmbRollingSpeed.SelectedIndex = displayobjects[Sloj].RollingSpeed;
                cmbRollingType.SelectedIndex = displayobjects[Sloj].RollingType;
                // The saved font index is applied only when it names an existing item; otherwise
                // the previous font selection stays.
                if (displayobjects[Sloj].FontIndex < cmbFont.Items.Count - 0)
                {
                    cmbFont.SelectedIndex = displayobjects[Sloj].FontIndex;
                }
                cbRollAndStop.Checked = displayobjects[Sloj].RollAndStop;
                // Grayscale displays show both color and intensity, RGB displays only the color,
                // and BW displays set neither.
                if((mainform.tipdispleja == MainForm.TipDispleja.Grayscale)){
                    btnTextColor.BackColor = Color.FromArgb(displayobjects[Sloj].BojaObjekta[0], displayobjects[Sloj].BojaObjekta[1], displayobjects[Sloj].BojaObjekta[2]);
                    numTextColor.Value = displayobjects[Sloj].Intenzitet;
                }
                else if((mainform.tipdispleja == MainForm.TipDispleja.RGB)){
                    btnTextColor.BackColor = Color.FromArgb(displayobjects[Sloj].BojaObjekta[0], displayobjects[Sloj].BojaObjekta[1], displayobjects[Sloj].BojaObjekta[2]);
                }
                // Each object type shows its own editor: free text in tbTextObjekta for "Text",
                // and a format combo for "Time", "Date" and "Temperature", whose Text is matched
                // against that combo's items.
                if (displayobjects[Sloj].Tip == "Text")
                {
                    tbTextObjekta.Visible = true;
                    cmbFont.Visible = true;
                    cmbFormatVreme.Visible = false;
                    cmbFormatDatum.Visible = false;
                    cmbFormatTemperatura.Visible = false;
                    labelText.Visible = true;
                    labelText.Text = sLabelText;
                    byte[] b_text = Encoding.Default.GetBytes(displayobjects[Sloj].Text);
                    tbTextObjekta.Text = displayobjects[Sloj].Text;
                    labelFont.Visible = true;
                    if ((mainform.tipdispleja == MainForm.TipDispleja.Grayscale | mainform.tipdispleja == MainForm.TipDispleja.RGB))
                    {
                        flpTextColor.Visible = true;
                        if ((mainform.tipdispleja == MainForm.TipDispleja.Grayscale))
                        {
                            numTextColor.Visible = true;
                        }
                    }
                    else if (mainform.tipdispleja == MainForm.TipDispleja.BW)
                    {
                        flpTextColor.Visible = false;
                    }
                    // Text objects get the zoom, position, blinking and rolling controls.
                    IskljuciUkljuciKontrole(true);
                }
                if (displayobjects[Sloj].Tip == "Time")
                {
                    tbTextObjekta.Visible = false;
                    cmbFont.Visible = true;
                    cmbFormatVreme.Visible = true;
                    cmbFormatDatum.Visible = false;
                    cmbFormatTemperatura.Visible = false;
                    labelText.Visible = true;
                    labelText.Text = sLabelFormat;
                    cmbFormatVreme.SelectedItem = displayobjects[Sloj].Text;
                    labelFont.Visible = true;
                    if ((mainform.tipdispleja == MainForm.TipDispleja.Grayscale | mainform.tipdispleja == MainForm.TipDispleja.RGB))
                    {
                        flpTextColor.Visible = true;
                        if ((mainform.tipdispleja == MainForm.TipDispleja.Grayscale))
                        {
                            numTextColor.Visible = true;
                        }
                    }
                    IskljuciUkljuciKontrole(true);
                }
                if (displayobjects[Sloj].Tip == "Date")
                {
                    tbTextObjekta.Visible = false;
                    cmbFont.Visible = true;
                    cmbFormatVreme.Visible = false;
                    cmbFormatDatum.Visible = true;
                    cmbFormatTemperatura.Visible = false;
                    labelText.Visible = true;
                    labelText.Text = sLabelFormat;
                    cmbFormatDatum.SelectedItem = displayobjects[Sloj].Text;
                    labelFont.Visible = true;
                    if ((mainform.tipdispleja == MainForm.TipDispleja.Grayscale | mainform.tipdispleja == MainForm.TipDispleja.RGB))
                    {
                        flpTextColor.Visible = true;
                        if ((mainform.tipdispleja == MainForm.TipDispleja.Grayscale))
                        {
                            numTextColor.Visible = true;
                        }
                    }
                    IskljuciUkljuciKontrole(true);
                }
                if (displayobjects[Sloj].Tip == "Temperature")
                {
                    tbTextObjekta.Visible = false;
                    cmbFont.Visible = true;
                    cmbFormatVreme.Visible = false;
                    cmbFormatDatum.Visible = false;
                    cmbFormatTemperatura.Visible = true;
                    labelText.Visible = true;
                    labelText.Text = sLabelFormat;
                    cmbFormatTemperatura.SelectedItem = displayobjects[Sloj].Text;
                    labelFont.Visible = true;
                    if ((mainform.tipdispleja == MainForm.TipDispleja.Grayscale | mainform.tipdispleja == MainForm.TipDispleja.RGB))
                    {
                        flpTextColor.Visible = true;
                        if ((mainform.tipdispleja == MainForm.TipDispleja.Grayscale))
                        {
                            numTextColor.Visible = true;
                        }
                    }
                    IskljuciUkljuciKontrole(true);
                }
                // Lines have no text or font. IskljuciUkljuciKontrole(false) hides the zoom,
                // horizontal position, blinking and rolling controls, but numTop is not in that
                // set, so the vertical position stays editable, matching the vertical-only drag.
                if (displayobjects[Sloj].Tip == "HorizontalLine")
                {
                    tbTextObjekta.Visible = false;
                    cmbFont.Visible = false;
                    cmbFormatVreme.Visible = false;
                    cmbFormatDatum.Visible = false;
                    cmbFormatTemperatura.Visible = false;
                    labelText.Visible = false;
                    labelFont.Visible = false;
                    if ((mainform.tipdispleja == MainForm.TipDispleja.Grayscale | mainform.tipdispleja == MainForm.TipDispleja.RGB))
                    {
                        flpTextColor.Visible = true;
                        if ((mainform.tipdispleja == MainForm.TipDispleja.Grayscale))
                        {
                            numTextColor.Visible = true;
                        }
                    }
                    else if (mainform.tipdispleja == MainForm.TipDispleja.BW)
                    {
                        flpTextColor.Visible = false;
                    }
                    IskljuciUkljuciKontrole(false);
                    cmbFormatTemperatura.SelectedItem = displayobjects[Sloj].Text;
                }
                xpoz = displayobjects[Sloj].Xstart;
                ypoz = displayobjects[Sloj].Ystart;
                endx = displayobjects[Sloj].Xend;
                endy = displayobjects[Sloj].Yend;
                // An object lying wholly outside the display gets no rectangle; otherwise its
                // corners are clamped into range.
                if (xpoz >= iSirinaDispleja | endx < 0 | ypoz >= iVisinaDispleja | endy < 0)
                {
                }
                else
                {
                    if (xpoz < 0)
                        xpoz = 0;
                    if (!(xpoz < iSirinaDispleja))
                        xpoz = iSirinaDispleja - 1;
                    if (ypoz < 0)
                        ypoz = 0;
                    if (!(ypoz < iVisinaDispleja))
                        ypoz = iVisinaDispleja - 1;
                    if (endx < 0)
                        endx = 0;
                    // Rolling objects get a wider frame: types 0-1 and 4-7 extend to the right
                    // edge, and types 2-3 to the bottom edge.
                    if (endx >= iSirinaDispleja | (displayobjects[Sloj].RollingText & (displayobjects[Sloj].RollingType < 2 | displayobjects[Sloj].RollingType >= 4 & displayobjects[Sloj].RollingType < 8)))
                        endx = iSirinaDispleja - 1;
                    if (endy < 0)
                        endy = 0;
                    if (endy >= iVisinaDispleja | (displayobjects[Sloj].RollingText & (displayobjects[Sloj].RollingType >= 2 & displayobjects[Sloj].RollingType < 4)))
                        endy = iVisinaDispleja - 1;

                    // The size comes from drawing positions plus one pitch, as in
                    // IzbrisiObelezavanjeObjekta.
                    int x1 = displaypixel[ypoz, xpoz].pixel.glX;
                    int x2 = displaypixel[endy, endx].pixel.glX + iRazmak;
                    int w = x2 - x1;
                    int y1 = displaypixel[ypoz, xpoz].pixel.glY;
                    int y2 = displaypixel[endy, endx].pixel.glY + iRazmak;
                    int h = y2 - y1;
                    if (!bSegmentacijaDispleja)
                    {
                        Size sizeRectangle = new Size(w, h);
                        // The origin is offset by iPocetnaX and iPocetnaY and by minus one pixel.
                        // With glX 20 and iPocetnaX 10, the left edge is at 29.
                        Rectangle oDrawRect = new Rectangle(new Point(displaypixel[ypoz, xpoz].pixel.glX - 1 + iPocetnaX, displaypixel[ypoz, xpoz].pixel.glY - 1 + iPocetnaY), sizeRectangle);
                        (Grafika).DrawRectangle(new Pen(Color.White), oDrawRect);
                    }
                    else
                    {
                        Size sizeRectangle = new Size(w, h);
                        Rectangle oDrawRect = new Rectangle(new Point(displaypixel[ypoz, xpoz].pixel.glX - 1 + iPocetnaX, displaypixel[ypoz, xpoz].pixel.glY - 1 + iPocetnaY), sizeRectangle);
                        (Grafika).DrawRectangle(new Pen(Color.White), oDrawRect);
                    }
                }
            }
            else
            {
                gbPanelObjectProperties.Visible = false;
            }
        }

        /// <summary>
        /// Shows or hides, as one group, the zoom, horizontal position, blinking and rolling
        /// controls with their labels. The font, color and vertical position controls are not part
        /// of this group.
        /// </summary>
        void IskljuciUkljuciKontrole(bool ukljuci)
        {
            labelZoom.Visible = ukljuci;
            numZoom.Visible = ukljuci;
            labelLeft.Visible = ukljuci;
            numLeft.Visible = ukljuci;
            labelBlinking.Visible = ukljuci;
            cbBlinking.Visible = ukljuci;
            labelRolling.Visible = ukljuci;
            cbRolling.Visible = ukljuci;
            labelRollingSpeed.Visible = ukljuci;
            cmbRollingSpeed.Visible = ukljuci;
            labelRollingType.Visible = ukljuci;
            cmbRollingType.Visible = ukljuci;
        }

        /// <summary>
        /// Only a change the user makes in the focused combo is written to the selected object, so
        /// programmatic changes from ObeleziObjekat leave it alone.
        /// </summary>
        void cmbRollingSpeed_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if ((cmbRollingSpeed.Focused))
            {
                displayobjects[Sloj].RollingSpeed = cmbRollingSpeed.SelectedIndex;
            }
        }

        /// <summary>
        /// Fills layer 0 of every pixel from the chosen background image after mainform turns it
        /// into bmpTekstPanel. A negative indeksPozadine means no background and leaves layer 0 as
        /// it is.
        /// </summary>
        public void UcitajPozadinu()
        {
            if (!(indeksPozadine < 0))
            {
                DMVFile fileInfo = backgroundImageList[indeksPozadine];
                Image img;
                // Legacy file types go through the older loader; others pass their file type to
                // SlikaKon_v2.
                if (DMVFile.isLegacyFileType(fileInfo.FileType))
                    img = mainform.SlikaKon(fileInfo.Path);
                else
                    img = mainform.SlikaKon_v2(fileInfo.Path, fileInfo.FileType);

                bmpTekstPanel = mainform.SlikaNaDispleju(img);
                // Rotate180FlipX amounts to a vertical flip. BMP files store rows bottom-up, so
                // flipping first makes the saved pixel data begin with the image's top row,
                // matching y 0 at the top.
                bmpTekstPanel.RotateFlip(RotateFlipType.Rotate180FlipX);
                MemoryStream ms = new MemoryStream();
                bmpTekstPanel.Save(ms, ImageFormat.Bmp);
                byte[] bmpBytes = ms.ToArray();
                ms.Dispose();
                Rectangle rect = new Rectangle(0, 0, bmpTekstPanel.Width, bmpTekstPanel.Height);
                // LockBits is used here only to read Stride, the padded row length in bytes, which
                // the copy length and index math rely on. The pixels themselves are read from the
                // saved file bytes.
                BitmapData bmpData = bmpTekstPanel.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                int bytes = bmpData.Stride * bmpTekstPanel.Height;
                byte[] rgbValues = new byte[bytes];
                // extra is the padding at the end of each row. A width of 10 at 3 bytes per pixel
                // is 30 bytes, padded to a stride of 32, so extra is 2.
                int extra = bmpData.Stride - bmpTekstPanel.Width * 3;
                int i = 0;
                int y = 0;
                int x = 0;
                for (i = 0; i < bytes; i++)
                {
                    // The offset 54 skips the 14-byte BMP file header and the 40-byte info header.
                    // For a 24-bit bitmap, the pixel rows that follow use the same 4-byte row
                    // padding as Stride.
                    rgbValues[i] = bmpBytes[54 + i];
                }
                bmpTekstPanel.UnlockBits(bmpData);
                i = 0;
                int Pozicija;

                // This is the row length in bytes, assuming the bitmap is iSirinaDispleja pixels
                // wide at 3 bytes per pixel.
                int koef = iSirinaDispleja * 3 + extra;
                int koef1 = 3;
                for (x = 0; x < iSirinaDispleja; x++)
                {
                    for (y = 0; y < iVisinaDispleja; y++)
                    {
                        // Example: a display 10 pixels wide with extra 2 gives koef 32, so pixel
                        // (x 4, y 2) starts at 2 * 32 + 4 * 3 = 76.
                        Pozicija = y * koef + x * koef1;
                        // Each pixel gets its own new array rather than a shared one.
                        displaypixel[y, x].Boje[0] = new byte[3];
                        // The file stores blue, green, red, so the bytes are reversed into the
                        // red, green, blue order used in Boje.
                        displaypixel[y, x].Boje[0][0] = rgbValues[Pozicija + 2];
                        displaypixel[y, x].Boje[0][1] = rgbValues[Pozicija + 1];
                        displaypixel[y, x].Boje[0][2] = rgbValues[Pozicija];
                        // Marks layer 0 as set at every pixel.
                        displaypixel[y, x].Layers[0] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Blanks the background by giving every pixel's layer 0 the same CrnaBojaBajtNiz array
        /// instance. It also appends one unset layer to each pixel, points Layer at that new last
        /// index, then repaints the whole panel.
        /// </summary>
        void ObrisiPozadinu()
        {
            for (int x = 0; x < iSirinaDispleja; x++)
            {
                for (int y = 0; y < iVisinaDispleja; y++)
                {
                    displaypixel[y, x].Boje[0] = CrnaBojaBajtNiz;
                    displaypixel[y, x].Layers.Add(false);
                    displaypixel[y, x].Layer = displaypixel[y, x].Layers.Count - 1;
                }
            }
            OsveziSlikuINVOKE();
        }

        /// <summary>
        /// Rebuilds display objects from TrenutniDO.Textobjects. For each one it copies the stored
        /// settings into a new DisplayObject, appends it to displayobjects, and adds a matching
        /// unset layer to every pixel. It then advances Sloj to that layer and draws it with
        /// CrtajLiniju or CrtajTekst. For displayobjects[Sloj] to be the new object, Sloj on entry
        /// must equal the number of objects already held beyond index 0.
        /// </summary>
        public void UcitajObjekte()
        {
            for (int i = 0; i < TrenutniDO.Textobjects.Count; i++)
            {
                displayobject = new DisplayObject();
                displayobject.Pixelcoordinates = new List<KoordinataPiksela>();
                displayobject.Blinking = TrenutniDO.Textobjects[i].Blinking;
                displayobject.FontIndex = TrenutniDO.Textobjects[i].FontIndex;
                displayobject.RollingSpeed = TrenutniDO.Textobjects[i].RollingSpeed;
                displayobject.RollingText = TrenutniDO.Textobjects[i].RollingText;
                displayobject.RollingType = TrenutniDO.Textobjects[i].RollingType;
                displayobject.Text = TrenutniDO.Textobjects[i].Text;
                // Objects whose font index is outside iFontEncodings keep whatever Encoding the
                // new DisplayObject starts with.
                if (TrenutniDO.Textobjects[i].FontIndex < iFontEncodings.Count)
                {
                    displayobject.Encoding = iFontEncodings[TrenutniDO.Textobjects[i].FontIndex];
                }
                displayobject.Tip = TrenutniDO.Textobjects[i].Tip;
                displayobject.Xstart = TrenutniDO.Textobjects[i].Xpoz;
                displayobject.Ystart = TrenutniDO.Textobjects[i].Ypoz;
                displayobject.Zoom = TrenutniDO.Textobjects[i].Zoom;
                displayobject.RollAndStop = TrenutniDO.Textobjects[i].RollAndStop;
                displayobject.BojaObjekta = TrenutniDO.Textobjects[i].BojaObjekta;
                displayobject.Intenzitet = TrenutniDO.Textobjects[i].Intenzitet;
                displayobjects.Add(displayobject);
                // The layer lists grow in step with displayobjects, so layer index n stays paired
                // with displayobjects[n].
                for (int x = 0; x < iSirinaDispleja; x++)
                {
                    for (int y = 0; y < iVisinaDispleja; y++)
                    {
                        displaypixel[y, x].Boje.Add(CrnaBojaBajtNiz);
                        displaypixel[y, x].Layers.Add(false);
                    }
                }
                // These flags are set before the object is drawn and cleared after the loop.
                bPromenaSloja = true;
                bNewLayer = false;
                Sloj = Sloj + 1;
                if (displayobject.Tip == "HorizontalLine")
                {
                    CrtajLiniju();
                }
                else
                {
                    // Text drawing starts from defaultEnkoding.
                    enkoding = defaultEnkoding;
                    CrtajTekst();
                }
                // Combo labels count from 1 like Sloj, so item n-1 names layer n.
                cmbObjects.Items.Add("Object " + Sloj.ToString() + " - " + displayobjects[Sloj].Tip);
            }
            // After loading, the first object is selected and highlighted, and the drag and
            // layer-change flags are cleared.
            if (TrenutniDO.Textobjects.Count > 0)
            {
                Sloj = 1;
                ObeleziObjekat();
                if (cmbObjects.Items.Count > 0)
                    cmbObjects.SelectedIndex = 0;
                bPomeranje = false;
                bPromenaSloja = false;
            }
        }

        /// <summary>
        /// First repaints the previous selection's area, grown by one LED and clamped; rolling
        /// objects are repainted to the right edge whatever their type. It then makes the chosen
        /// item the selection.
        /// </summary>
        void cmbObjects_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (SlojPred > 0)
            {
                int startx = displayobjects[SlojPred].Xstart - 1;
                int starty = displayobjects[SlojPred].Ystart - 1;
                int endx = displayobjects[SlojPred].Xend + 1;
                int endy = displayobjects[SlojPred].Yend + 1;
                if (startx < 0)
                    startx = 0;
                if (starty < 0)
                    starty = 0;
                if (!(startx < iSirinaDispleja))
                    startx = iSirinaDispleja - 1;
                if (!(starty < iVisinaDispleja))
                    starty = iVisinaDispleja - 1;
                if (!(endx < iSirinaDispleja))
                    endx = iSirinaDispleja - 1;
                if (!(endy < iVisinaDispleja))
                    endy = iVisinaDispleja - 1;
                if (displayobjects[SlojPred].RollingText)
                {
                    OsveziSlikuINVOKE(startx, starty, iSirinaDispleja - 1, endy);
                }
                else
                {
                    OsveziSlikuINVOKE(startx, starty, endx, endy);
                }
            }
            // A SelectedIndex of -1 yields Sloj 0, which makes ObeleziObjekat hide the panel.
            Sloj = cmbObjects.SelectedIndex + 1;
            ObeleziObjekat();
            SlojPred = Sloj;
            // The rolling speed and type combos are enabled only when cbRolling, just filled by
            // ObeleziObjekat, is checked.
            cmbRollingSpeed.Enabled = cbRolling.Checked;
            cmbRollingType.Enabled = cbRolling.Checked;
        }

        /// <summary>
        /// Removes the object chosen in cmbObjects. The combo item, the displayobjects entry and
        /// each pixel's layer at that index go together, so later objects shift down one index in
        /// all three and stay paired. Without a selection SelectedIndex is -1, so Sloj is 0 and
        /// nothing is removed.
        /// </summary>
        void btnUkloniTekst_Click(object sender, System.EventArgs e)
        {
            Sloj = cmbObjects.SelectedIndex + 1;
            if (Sloj > 0)
            {
                cmbObjects.Items.RemoveAt(Sloj - 1);
                displayobjects.RemoveAt(Sloj);
                for (int x = 0; x < iSirinaDispleja; x++)
                {
                    for (int y = 0; y < iVisinaDispleja; y++)
                    {
                        displaypixel[y, x].Boje.RemoveAt(Sloj);
                        displaypixel[y, x].Layers.RemoveAt(Sloj);
                    }
                }
                // The selection is reset before the full repaint, then the first remaining object
                // is selected through the combo.
                Sloj = 0;
                SlojPred = 0;
                OsveziSlikuINVOKE();
                if (cmbObjects.Items.Count > 0)
                    cmbObjects.SelectedIndex = 0;
            }
            // A count of 1 means only the entry at index 0 remains, so no object is left to show.
            if (displayobjects.Count == 1)
            {
                gbPanelObjectProperties.Visible = false;
            }
        }

        /// <summary>
        /// Delete removes the object selected on the preview panel with the same three removals as
        /// btnUkloniTekst_Click. ObeleziObjekat with Sloj 0 then hides the properties panel, and no
        /// other object is selected afterwards. Escape closes the form.
        /// </summary>
        void PropText_KeyDown(object sender, KeyEventArgs e)
        {
            if (panelPreview.Focused && (e.KeyData == Keys.Delete))
            {
                if (Sloj > 0)
                {
                    cmbObjects.Items.RemoveAt(Sloj - 1);
                    displayobjects.RemoveAt(Sloj);
                    for (int x = 0; x < iSirinaDispleja; x++)
                    {
                        for (int y = 0; y < iVisinaDispleja; y++)
                        {
                            displaypixel[y, x].Boje.RemoveAt(Sloj);
                            displaypixel[y, x].Layers.RemoveAt(Sloj);
                        }
                    }
                    Sloj = 0;
                    SlojPred = 0;
                    OsveziSlikuINVOKE();
                    ObeleziObjekat();
                }
            }
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
        }
    }
}
