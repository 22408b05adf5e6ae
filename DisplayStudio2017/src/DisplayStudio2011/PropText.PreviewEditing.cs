/*
 * Edits the layered preview of a pixel display. Text, time, date and temperature objects are
 * rendered into per-pixel layers, picked and dragged with the mouse, outlined on the preview panel
 * and mirrored into the property controls. Every pixel in displaypixel, indexed row first, keeps
 * parallel Boje and Layers lists with one entry per layer, and Sloj addresses both those lists and
 * displayobjects, so adding an object must add a layer to every pixel at the same index. Layer 0
 * holds the background written by UcitajPozadinu, and Sloj 0 means no object is selected, which
 * hides the property panel. Outlines are drawn through the shared grafika field, which
 * panelPreview_MouseDown sets from the preview panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;


namespace DisplayStudio2011
{
    public partial class PropText : Form
    {
        /// <summary>
        /// Grows the on-screen cell size by one screen pixel per click. iRazmak scales every
        /// hit-test and outline formula in this file, so PripremiCrtanjeNakonResize runs before the
        /// picture is redrawn and the selected object is outlined again. No upper bound is applied
        /// here.
        /// </summary>
        private void btnZoomPlus_Click(object sender, System.EventArgs e)
        {
            iRazmak += 1;
            PripremiCrtanjeNakonResize();
            OsveziSlikuINVOKE();
            ObeleziObjekat();
        }

        /// <summary>
        /// Creates a new plain text object on top of all existing layers and selects it. Sloj is
        /// set to displayobjects.Count before CrtajTekst runs, so the object CrtajTekst appends
        /// lands exactly at index Sloj. For example, with three entries already present the new
        /// object gets index 3, and the combo selects its newly added last item.
        /// </summary>
        private void btnCrtajTekst_Click(object sender, System.EventArgs e)
        {
            // bNewLayer makes CrtajTekst append a layer instead of redrawing an existing one.
            // bPromenaSloja is lowered again once the combo has been updated.
            bPromenaSloja = true;
            bNewLayer = true;
            tipteksta = TipTeksta.Tekst;
            Sloj = displayobjects.Count;
            CrtajTekst();
            // Combo entries follow the object order offset by one, which panelPreview_MouseDown
            // relies on when it sets the combo to Sloj - 1.
            cmbObjects.Items.Add("Object " + Sloj.ToString() + " - " + sObjectText);
            cmbObjects.SelectedIndex = cmbObjects.Items.Count - 1;
            bPomeranje = false;
            bPromenaSloja = false;
            // Centering and focusing the text box come last, after both the object and its combo
            // entry exist.
            CentrirajObjekat();
            tbTextObjekta.Focus();
        }

        /// <summary>
        /// Renders the object at index Sloj from its text into that layer of every pixel. With
        /// bNewLayer set, it appends a black, hidden entry to every pixel's Boje and Layers lists
        /// and adds a DisplayObject with default properties. Otherwise it blanks the existing layer
        /// and keeps the object's settings and start point. The text becomes a byte sequence, each
        /// byte is handed to CitajSlovoizFonta with the object's start point and zoom, and the
        /// width and height are then taken from the end point.
        /// </summary>
        private void CrtajTekst()
        {
            // Drawing a text switches to the moving tool, the only tool the preview mouse handlers
            // act on.
            alatka = IzborAlata.Pomeri;
            int j;
            int i;
            // Appending makes every pixel's lists one entry longer. The new entry's index equals
            // Sloj only if those lists held exactly Sloj entries beforehand.
            if (bNewLayer)
            {
                for (j = 0; j <= iSirinaDispleja - 1; j++) //Prodji kroz svaki piksel
                {
                    for (i = 0; i <= iVisinaDispleja - 1; i++)
                    {
                        displaypixel[i, j].Boje.Add(CrnaBojaBajtNiz); //Obrisi bez crtanja pozadine
                        displaypixel[i, j].Layers.Add(false);
                    }
                }
            }
            else
            {
                // Redrawing an existing object first blanks its whole layer, so pixels of the
                // previous text that the new text no longer covers are not left lit.
                for (j = 0; j <= iSirinaDispleja - 1; j++) //Prodji kroz svaki piksel
                {
                    for (i = 0; i <= iVisinaDispleja - 1; i++)
                    {
                        displaypixel[i, j].Boje[Sloj] = CrnaBojaBajtNiz; //Obrisi sve
                        displaypixel[i, j].Layers[Sloj] = false;
                    }
                }
            }

            // The object is appended before any displayobjects[Sloj] access below, which relies on
            // displayobjects.Count being equal to Sloj on entry.
            if (bNewLayer) //Crtanje prvi put
            {
                displayobject = new DisplayObject();
                displayobjects.Add(displayobject);
                displayobjects[Sloj].Pixelcoordinates = new System.Collections.Generic.List<KoordinataPiksela>();
                displayobjects[Sloj].Pixelcoordinates.Clear();
                // Each kind gets its Tip string and a starting text. Plain text starts as the word
                // Text, while time, date and temperature start with the first entry of their
                // format combo, so that combo must not be empty.
                if (tipteksta == TipTeksta.Tekst) //Za tekst
                {
                    displayobjects[Sloj].Tip = "Text";
                    displayobjects[Sloj].Text = "Text";
                }
                if (tipteksta == TipTeksta.Vreme)
                {
                    displayobjects[Sloj].Tip = "Time";
                    displayobjects[Sloj].Text = cmbFormatVreme.Items[0].ToString();
                }
                if (tipteksta == TipTeksta.Datum)
                {
                    displayobjects[Sloj].Tip = "Date";
                    displayobjects[Sloj].Text = cmbFormatDatum.Items[0].ToString();
                }
                if (tipteksta == TipTeksta.Temperatura)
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
                displayobjects[Sloj].Encoding = codePage;
                // New objects start at intensity 255 and take the colour currently chosen in
                // mainform.BojaPiksela, one byte per channel in red, green, blue order.
                displayobjects[Sloj].Intenzitet = 255;
                //Za RGB boje
                displayobjects[Sloj].BojaObjekta[0] = mainform.BojaPiksela.R; //Crvena
                displayobjects[Sloj].BojaObjekta[1] = mainform.BojaPiksela.G; //Zelena
                displayobjects[Sloj].BojaObjekta[2] = mainform.BojaPiksela.B; //Plava
            }
            else //Ako nema promene sloja obrisati
            {
                // On a redraw the stored pixel list is emptied, so no coordinates of the previous
                // text remain in it.
                displayobjects[Sloj].Pixelcoordinates.Clear();
            }

            // A new object starts with its box collapsed to 0,0. A redraw collapses the end point
            // onto the kept start point, so the end point starts from the start point before the
            // characters are read.
            if (bNewLayer) //Za pocetak i kraj objekta, kada nova tacka crtanja 0,0
            {
                displayobjects[Sloj].Xstart = 0;
                displayobjects[Sloj].Ystart = 0;
                displayobjects[Sloj].Xend = 0;
                displayobjects[Sloj].Yend = 0;
            }
            else if (!bNewLayer) //Za pocetak i kraj objekta, kada nema nove tacke crtanja zadrzi staru
            {
                displayobjects[Sloj].Xend = displayobjects[Sloj].Xstart;
                displayobjects[Sloj].Yend = displayobjects[Sloj].Ystart;
            }
            // The code page is chosen by the object's font index, so each font carries its own
            // encoding in iFontEncodings, and the object's Encoding is overwritten to match it.
            defaultEnkoding = Encoding.GetEncoding(iFontEncodings[displayobjects[Sloj].FontIndex]); //default enkoding za ispis video sample-a teksta
            displayobjects[Sloj].Encoding = iFontEncodings[displayobjects[Sloj].FontIndex];
            byte[] bytes = new byte[0];
            // For code page 1256 the text first goes through Arabization.Arabize. It is then
            // encoded as little-endian UTF-16, and only the low byte of each two-byte unit is
            // kept, giving one byte per unit. For example, a unit 0x1234 yields the byte 0x34.
            if (iFontEncodings[displayobjects[Sloj].FontIndex] == 1256) //CP1256 Arabic
            {
                string ar = Arabization.Arabize(displayobjects[Sloj].Text);
                bytes = Encoding.Unicode.GetBytes(ar);
                var listaArab = new byte[bytes.Length / 2];
                for (var iter = 0; iter < listaArab.Length; iter++)
                {
                    listaArab[iter] = bytes[iter * 2];
                }
                // The kept bytes are copied into a fresh array of the same length, which becomes
                // the sequence fed to the glyph loop.
                bytes = new byte[listaArab.Length];
                for (var iter = 0; iter < bytes.Length; iter++)
                {
                    bytes[iter] = listaArab[iter];
                }
            }
            else
            {
                bytes = defaultEnkoding.GetBytes(displayobjects[Sloj].Text);
            }
            // Both counters are reset before the glyph loop, so each call of CrtajTekst begins
            // with them at zero.
            iRedniBrKar = 0;
            iTrenutnaPozKar = 0;
            // There is one call per byte, each with the same start point and zoom. An empty text
            // makes no call and leaves the end point equal to the start point.
            foreach (byte bt in bytes)
            {
                CitajSlovoizFonta(bt, bFontovi[displayobjects[Sloj].FontIndex], displayobjects[Sloj].Xstart, displayobjects[Sloj].Ystart, displayobjects[Sloj].Zoom);
            }

            // Width and height are inclusive pixel counts. A box from column 5 to column 20 gives
            // a width of 16, and an untouched end point gives 1.
            displayobjects[Sloj].SirinaTeksta = displayobjects[Sloj].Xend - displayobjects[Sloj].Xstart + 1;
            displayobjects[Sloj].VisinaTeksta = displayobjects[Sloj].Yend - displayobjects[Sloj].Ystart + 1;

            //Osvezi sliku
            OsveziSlikuINVOKE();
            // ObeleziObjekat also loads the property panel from the object just drawn.
            ObeleziObjekat();

        }      
        /// <summary>
        /// Selects the object under a left click. The click is converted into a display column and
        /// row, and the topmost lit layer at that pixel becomes Sloj. If the selection changed or
        /// the property panel was hidden, the previous object's area is redrawn and the new object
        /// is highlighted.
        /// </summary>
        private void panelPreview_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {

            panelPreview.Focus();
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A Graphics for the preview panel is stored in grafika, which ObeleziObjekat and
                // IzbrisiObelezavanjeObjekta draw their rectangles on.
                grafika = this.panelPreview.CreateGraphics();
                //Izabrati alatku za pomeranje
                int X = e.X;
                int Y = e.Y;
                int iX;
                int iY;
                int iXofsegmenta;
                int iPix;
                int iYofsegmenta;
                int iPiy;
                IzborAlata iAlata = alatka;
                // Only the moving tool is handled; other tool values pass through without effect.
                switch (iAlata)
                {
                    case IzborAlata.Pomeri:
                        // The preview area spans iSirinaDispleja cells of iRazmak screen pixels
                        // plus one separator of iSirinaRazdvajaca per segment, starting at
                        // iPocetnaX. For example, 64 columns at 4 pixels with 8 segments and
                        // 2-pixel separators span 256 + 16 = 272 pixels. The comparisons are
                        // strict, so a click exactly on an edge line counts as outside.
                        if (X > iPocetnaX & Y > iPocetnaY & X < iPocetnaX + iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca & Y < iPocetnaY + iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca)
                        {
                            //Daj mi piksel na x osi
                            iX = -1;
                            iY = -1;
                            // With segments, the offset is split by the period of one segment plus
                            // its separator. Example: segment width 8, iRazmak 4 and separator 2
                            // give a period of 34. An offset of 75 is segment 2 with remainder 7,
                            // which lies inside the 32 cell pixels, so the pixel is 7 / 4 = 1 and
                            // the column is 2 * 8 + 1 = 17.
                            if (iSirinaSegmenta > 0) //Ako je segmentacija
                            {
                                iXofsegmenta = (int)((X - iPocetnaX) / (iSirinaSegmenta * iRazmak + iSirinaRazdvajaca));
                                iPix = (int)(X - iPocetnaX - iXofsegmenta * (iSirinaSegmenta * iRazmak + iSirinaRazdvajaca));
                                // The remainder inside the segment is converted to a pixel index.
                                // A click on the separator maps to the last pixel of the segment
                                // before it instead of being ignored.
                                if (iPix < iSirinaSegmenta * iRazmak) //Ako je u okviru segmenta
                                {
                                    iPix = (int)(iPix / iRazmak);
                                    iX = (int)(iXofsegmenta * iSirinaSegmenta + iPix);
                                }
                                else //Ako je u prostoru izmedju segmenta
                                {
                                    iPix = (int)(iSirinaSegmenta - 1);
                                    iX = (int)(iXofsegmenta * iSirinaSegmenta + iPix);
                                }
                            }
                            else
                            {
                                // Without segments, the column is the offset divided by the cell
                                // size; for example, offset 75 at iRazmak 4 gives column 18.
                                iX = (int)((X - iPocetnaX) / iRazmak);
                            }
                            //Daj mi piksel na y osi
                            if (iVisinaSegmenta > 0) //Ako je segmentacija
                            {
                                // Rows use the same scheme with iVisinaSegmenta and the same
                                // separator width; a click in a horizontal gap maps to the last
                                // row of the segment above it.
                                iYofsegmenta = (int)((Y - iPocetnaY) / (iVisinaSegmenta * iRazmak + iSirinaRazdvajaca));
                                iPiy = (int)(Y - iPocetnaY - iYofsegmenta * (iVisinaSegmenta * iRazmak + iSirinaRazdvajaca));
                                if (iPiy < iVisinaSegmenta * iRazmak) //Ako je u okviru segmenta
                                {
                                    iPiy = (int)(iPiy / iRazmak);
                                    iY = (int)(iYofsegmenta * iVisinaSegmenta + iPiy);
                                }
                                else //Ako je izmedju segmenata
                                {
                                    iPiy = (int)(iVisinaSegmenta - 1);
                                    iY = (int)(iYofsegmenta * iVisinaSegmenta + iPiy);
                                }
                            }
                            else
                            {
                                iY = (int)((Y - iPocetnaY) / iRazmak);
                            }

                            //Ako je piksel unutar displeja
                            if (iX >= 0 & iY >= 0)
                            {
                                // The old and new drag positions both start at the clicked pixel,
                                // so the first mouse move computes its difference relative to this
                                // click.
                                bPomeranje = false; //Sa true na false
                                this.iXPomeranje = iX;
                                this.iYPomeranje = iY;
                                this.iXPomeranjeStari = iX;
                                this.iYPomeranjeStari = iY;

                                // Searches from the topmost layer down for the first layer lit at
                                // this pixel. If no object layer is lit, the loop stops at 0,
                                // meaning nothing is selected. Example: layers [true, false, true,
                                // false] give Sloj 3, then 2, where the flag is set.
                                Sloj = displaypixel[iY, iX].Layers.Count - 1;
                                while (!displaypixel[iY, iX].Layers[Sloj] & Sloj > 0)
                                {
                                    Sloj -= 1;
                                }
                                //Ako je indeks sloja promenjen, obrisati sliku u prethodnom sloju 
                                if ((Sloj != (SlojPred)) | !gbPanelObjectProperties.Visible)
                                {
                                    // The previous object is redrawn when a different object is
                                    // picked, and also when the panel is hidden even though the
                                    // same index is picked again.
                                    bPromenaSloja = true;
                                    // Index 0 has no object box, so there is nothing to redraw for
                                    // it.
                                    if (SlojPred > 0)
                                    {
                                        // The redraw box is the previous object's box widened by
                                        // one pixel on each side, with each edge clamped into the
                                        // display. For example, Xstart 0 gives -1, which is raised
                                        // to 0.
                                        int iTackaPomeranja5start = displayobjects[SlojPred].Xstart - 1; if (iTackaPomeranja5start < 0) iTackaPomeranja5start = 0;
                                        int iTackaPomeranja6start = displayobjects[SlojPred].Ystart - 1; if (iTackaPomeranja6start < 0) iTackaPomeranja6start = 0;
                                        int iTackaPomeranja5end = displayobjects[SlojPred].Xend + 1;
                                        int iTackaPomeranja6end = displayobjects[SlojPred].Yend + 1;
                                        if (iTackaPomeranja5start >= iSirinaDispleja) iTackaPomeranja5start = iSirinaDispleja - 1;
                                        if (iTackaPomeranja6start >= iVisinaDispleja) iTackaPomeranja6start = iVisinaDispleja - 1;
                                        if (iTackaPomeranja5end >= iSirinaDispleja) iTackaPomeranja5end = iSirinaDispleja - 1;
                                        if (iTackaPomeranja6end >= iVisinaDispleja) iTackaPomeranja6end = iVisinaDispleja - 1;

                                        // Rolling objects get a larger box: types below 2 are
                                        // redrawn across to the last column, and other rolling
                                        // types down to the last row.
                                        if (displayobjects[SlojPred].RollingText)
                                        {
                                            if (displayobjects[SlojPred].RollingType < 2) //Za bliking ceo ekran
                                            {
                                                OsveziSlikuINVOKE(iTackaPomeranja5start, iTackaPomeranja6start, iSirinaDispleja - 1, iTackaPomeranja6end); //Ostali horizontalni Osvezi odjedanput
                                            }
                                            else
                                            {
                                                OsveziSlikuINVOKE(iTackaPomeranja5start, iTackaPomeranja6start, iTackaPomeranja5end, iVisinaDispleja - 1); //Ostali Vertikalni Osvezi odjedanput
                                            }
                                        }
                                        else
                                        {
                                            OsveziSlikuINVOKE(iTackaPomeranja5start, iTackaPomeranja6start, iTackaPomeranja5end, iTackaPomeranja6end); //Osvezi ceo ekran piskvence
                                        }
                                    }
                                    ObeleziObjekat();
                                    // The combo lists objects from index 1 on, so it is set to
                                    // Sloj - 1. For Sloj 0 this is -1, which clears the combo's
                                    // selection.
                                    cmbObjects.SelectedIndex = Sloj - 1; //Prebaci dropdnown na trenutno selektivani objekat
                                }
                                else
                                {
                                    bPromenaSloja = false;
                                }
                                // SlojPred is updated in both cases, so the next click compares
                                // against the object picked now.
                                this.SlojPred = Sloj;
                            }
                        }
                        else //Selektovanje prethodnog objekta
                        {
                            // A click outside the display area drops the selection, and
                            // ObeleziObjekat then hides the property panel.
                            Sloj = 0;
                            ObeleziObjekat();
                        }
                        break;
                }
            }

        }

        /// <summary>
        /// Drags the selected object while the left button is held. The pointer is converted to a
        /// pixel as in panelPreview_MouseDown, and the difference from the last handled pixel
        /// becomes the move, limited by the object's rolling type and kind. The object's pixels are
        /// moved inside its layer, and then a box covering the old and new positions is redrawn.
        /// </summary>
        private void panelPreview_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // WinForms reports zero clicks on mouse-move events, so this effectively tests that
            // the left button is held during the move.
            if (e.Button == System.Windows.Forms.MouseButtons.Left & e.Clicks == 0)
            {
                //Crtanje piksela
                int X = e.X;
                int Y = e.Y;
                this.iXpozProba = X;
                this.iYpozProba = Y;
                int iX;
                int iY;
                int iXofsegmenta;
                int iPix;
                int iYofsegmenta;
                int iPiy;
                KoordinataPiksela noviPiksel;
                IzborAlata iAlata = alatka;
                switch (iAlata)
                {
                    case IzborAlata.Pomeri:
                        if (X > iPocetnaX & Y > iPocetnaY & X < iPocetnaX + iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca & Y < iPocetnaY + iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca)
                        {
                    //Daj mi piksel na x osi
                    iX = -1;
                            iY = -1;
                            // Columns are found as in panelPreview_MouseDown, except that a
                            // position inside a separator becomes remainder / iRazmak - 1.
                            // Example: segment width 8, iRazmak 4 and separator 2 with a remainder
                            // of 33 give 33 / 4 - 1 = 7, the segment's last column.
                            if (iSirinaSegmenta > 0) //Ako je segmentacija
                            {
                                iXofsegmenta = (int)((X - iPocetnaX) / (iSirinaSegmenta * iRazmak + iSirinaRazdvajaca));
                                iPix = (int)(X - iPocetnaX - iXofsegmenta * (iSirinaSegmenta * iRazmak + iSirinaRazdvajaca));
                                if (iPix < iSirinaSegmenta * iRazmak) //Ako je u okviru segmenta
                                {
                                    iPix = (int)(iPix / iRazmak);
                                    iX = (int)(iXofsegmenta * iSirinaSegmenta + iPix);
                                }
                                else //Ako je u prostoru izmedju segmenta
                                {
                                    iPix = (int)(iPix / iRazmak - 1);
                                    iX = (int)(iXofsegmenta * iSirinaSegmenta + iPix);
                                }
                            }
                            else
                            {
                                iX = (int)((X - iPocetnaX) / iRazmak);
                            }
                            //Daj mi piksel na y osi
                            if (iVisinaSegmenta > 0) //Ako je segmentacija
                            {
                                iYofsegmenta = (int)((Y - iPocetnaY) / (iVisinaSegmenta * iRazmak + iSirinaRazdvajaca));
                                iPiy = (int)(Y - iPocetnaY - iYofsegmenta * (iVisinaSegmenta * iRazmak + iSirinaRazdvajaca));
                                if (iPiy < iVisinaSegmenta * iRazmak) //Ako je u okviru segmenta
                                {
                                    iPiy = (int)(iPiy / iRazmak);
                                    iY = (int)(iYofsegmenta * iVisinaSegmenta + iPiy);
                                }
                                else //Ako je izmedju segmenata
                                {
                                    // Rows inside a separator use the same remainder / iRazmak - 1
                                    // form as the columns.
                                    iPiy = (int)(iPiy / iRazmak - 1);
                                    iY = (int)(iYofsegmenta * iVisinaSegmenta + iPiy);
                                }
                            }
                            else
                            {
                                iY = (int)((Y - iPocetnaY) / iRazmak);
                            }

                            //Ako je piksel unutar displeja
                            if (iX >= 0 & iY >= 0 && Sloj > 0)
                            {
                                // Nothing moves while Sloj is 0, so dragging over the background
                                // or after a click outside the display changes nothing.
                                bPromenaSloja = false;
                                noviPiksel = new KoordinataPiksela();
                                int x2 = 0; int y2 = 0; int xn = 0; int yn = 0;
                                iXPomeranjeNovi = iX;
                                iYPomeranjeNovi = iY;
                                // The move is measured from the last pixel that produced a move,
                                // not from the press point, so each event moves the object only by
                                // the newly covered distance. Example: a last pixel at 10,4 and a
                                // current pixel at 12,3 give +2 columns and -1 row.
                                int iXrazlika = iXPomeranjeNovi - iXPomeranjeStari;
                                int iYrazlika = iYPomeranjeNovi - iYPomeranjeStari;
                                // Rolling types restrict the move: types 0 and 1 keep the column,
                                // 2 and 3 keep the row, and 4 to 7 cannot be moved at all. Types
                                // from 8 upward and non-rolling objects move freely in both
                                // directions.
                                if (displayobjects[Sloj].RollingText && displayobjects[Sloj].RollingType < 2) //Ukoliko je vertikalno, ne pomerati horizontalno
                                {
                                    iXrazlika = 0;
                                }
                                else if (displayobjects[Sloj].RollingText && displayobjects[Sloj].RollingType < 4) //Ukoliko je horizontalno, ne pomerati vertikalno
                                {
                                    iYrazlika = 0;
                                }
                                else if (displayobjects[Sloj].RollingText && displayobjects[Sloj].RollingType < 6) //Funkcije koje ne mogu da se pomeraju
                                {
                                    iXrazlika = 0;
                                    iYrazlika = 0;
                                }
                                else if (displayobjects[Sloj].RollingText && displayobjects[Sloj].RollingType < 8) //Funkcije koje ne mogu da se pomeraju
                                {
                                    iXrazlika = 0;
                                    iYrazlika = 0;
                                }
                                // A horizontal line keeps its columns whatever its rolling
                                // setting, so it can only be moved up or down.
                                if (displayobjects[Sloj].Tip == "HorizontalLine") //Horizontalna linija ne moze da se pomera horizontalno
                                {
                                    iXrazlika = 0;
                                }
                                // When both differences are zero, the last-pixel markers are left
                                // as they are, so the next event measures from the same pixel.
                                if (iXrazlika != 0 | iYrazlika != 0)
                                {
                                    bPomeranje = true;
                                    // The redraw box starts as the object's box widened by one
                                    // pixel, then is stretched on the side the object moves
                                    // toward, so it covers both the old and the new position. With
                                    // Xstart 5, Xend 20, Ystart 2, Yend 9 and a move of +2, -1, it
                                    // becomes columns 4 to 23 and rows 0 to 10 before clamping.
                                    int iTackaPomeranja5start = displayobjects[Sloj].Xstart - 1; //ovde smesti tacku za osvezavanje
                                    int iTackaPomeranja6start = displayobjects[Sloj].Ystart - 1; //ovde smesti tacku za osvezavanje
                                    int iTackaPomeranja5end = displayobjects[Sloj].Xend + 1; //ovde smesti tacku za osvezavanje
                                    int iTackaPomeranja6end = displayobjects[Sloj].Yend + 1; //ovde smesti tacku za osvezavanje
                                    if (iXrazlika > 0)
                                    {
                                        iTackaPomeranja5end += iXrazlika;
                                    }
                                    if (iXrazlika < 0)
                                    {
                                        iTackaPomeranja5start += iXrazlika;
                                    }
                                    if (iYrazlika > 0)
                                    {
                                        iTackaPomeranja6end += iYrazlika;
                                    }
                                    if (iYrazlika < 0)
                                    {
                                        iTackaPomeranja6start += iYrazlika;
                                    }
                                    // Clamping keeps the start edges from falling below 0 and
                                    // keeps all edges within the last column and row.
                                    if (iTackaPomeranja5start < 0) iTackaPomeranja5start = 0;
                                    if (iTackaPomeranja6start < 0) iTackaPomeranja6start = 0;
                                    if (iTackaPomeranja5start >= iSirinaDispleja) iTackaPomeranja5start = iSirinaDispleja - 1;
                                    if (iTackaPomeranja6start >= iVisinaDispleja) iTackaPomeranja6start = iVisinaDispleja - 1;
                                    if (iTackaPomeranja5end >= iSirinaDispleja) iTackaPomeranja5end = iSirinaDispleja - 1;
                                    if (iTackaPomeranja6end >= iVisinaDispleja) iTackaPomeranja6end = iVisinaDispleja - 1;
                                    //Prepisi iz mesta na kojem se nalazi u hardver izbrisi piskvence 
                                    for (int i = 0; i < displayobjects[Sloj].Pixelcoordinates.Count; i++)
                                    {
                                        // The move runs in three passes: blank every old pixel of
                                        // the layer, shift all stored coordinates, then light the
                                        // pixels at their new places. Blanking everything before
                                        // lighting anything matters where the old and new
                                        // positions overlap; interleaving the passes would blank
                                        // pixels the moved object had just lit.
                                        x2 = displayobjects[Sloj].Pixelcoordinates[i].X; //ovde smesti cordinate pixela za osvezavanje
                                        y2 = displayobjects[Sloj].Pixelcoordinates[i].Y; //ovde smesti cordinate pixela za osvezavanje
                                        // Coordinates outside the display stay in the list but are
                                        // skipped when writing. An object dragged partly off the
                                        // display therefore gets those pixels back when it is
                                        // dragged in again.
                                        if (x2 < iSirinaDispleja & y2 < iVisinaDispleja & x2 >= 0 & y2 >= 0) //Ako je piksel uopste na displeju, promeni ga
                                        {
                                            displaypixel[y2, x2].Boje[Sloj] = CrnaBojaBajtNiz; //Prenesi u byte niz
                                            displaypixel[y2, x2].Layers[Sloj] = false;
                                        }
                                    }


                                    //Prepisi iz mesta na kojem se nalazi u hardver pozovi piskvence
                                    for (int i = 0; i < displayobjects[Sloj].Pixelcoordinates.Count; i++)
                                    {
                                        xn = displayobjects[Sloj].Pixelcoordinates[i].X + iXrazlika; //ovde smesti cordinate pixela za osvezavanje
                                        yn = displayobjects[Sloj].Pixelcoordinates[i].Y + iYrazlika; //ovde smesti cordinate pixela za osvezavanje
                                        noviPiksel.X = xn;
                                        noviPiksel.Y = yn;
                                        // Each pixel keeps its own stored colour; only its
                                        // position changes.
                                        noviPiksel.Boje = displayobjects[Sloj].Pixelcoordinates[i].Boje;
                                        displayobjects[Sloj].Pixelcoordinates[i] = noviPiksel;
                                    }
                                    //Prepisi iz mesta novog u hardver pozovi piskvence
                                    for (int i = 0; i < displayobjects[Sloj].Pixelcoordinates.Count; i++)
                                    {
                                        xn = displayobjects[Sloj].Pixelcoordinates[i].X; //ovde smesti cordinate pixela za osvezavanje
                                        yn = displayobjects[Sloj].Pixelcoordinates[i].Y; //ovde smesti cordinate pixela za osvezavanje
                                        if (xn < iSirinaDispleja & yn < iVisinaDispleja & xn >= 0 & yn >= 0) //Ako je piksel uopste na displeju, promeni ga
                                        {
                                            displaypixel[yn, xn].Boje[Sloj] = displayobjects[Sloj].Pixelcoordinates[i].Boje; //Prenesi u byte niz
                                            displaypixel[yn, xn].Layers[Sloj] = true;
                                        }
                                    }
                                    // The object's box moves by the same difference. The
                                    // last-pixel markers then advance to the current pixel, which
                                    // keeps the next event's difference incremental.
                                    displayobjects[Sloj].Xstart = displayobjects[Sloj].Xstart + iXrazlika;
                                    displayobjects[Sloj].Ystart = displayobjects[Sloj].Ystart + iYrazlika;
                                    displayobjects[Sloj].Xend = displayobjects[Sloj].Xend + iXrazlika;
                                    displayobjects[Sloj].Yend = displayobjects[Sloj].Yend + iYrazlika;
                                    this.iXPomeranjeStari = iXPomeranjeNovi;
                                    this.iYPomeranjeStari = iYPomeranjeNovi;
                                    // The position fields are shifted by the same move, so they
                                    // keep showing the object's Xstart and Ystart.
                                    numLeft.Value = numLeft.Value + iXrazlika; //Promeni vrednost u polju 
                                    numTop.Value = numTop.Value + iYrazlika; //Promeni vrednost u polju 
                                    if (Sloj != SlojPred)
                                    {
                                        bPromenaSloja = true;
                                    }
                                    else
                                    {
                                        bPromenaSloja = false;
                                    }
                                    SlojPred = Sloj;
                                    // Rolling objects get the same widened boxes that
                                    // ObeleziObjekat uses for their outlines: across to the last
                                    // column for types below 2 and 4 to 7, and down to the last
                                    // row for types 2 and 3. For rolling types from 8 upward, no
                                    // redraw is requested here.
                                    if (displayobjects[Sloj].RollingText)
                                    {
                                        if (displayobjects[Sloj].RollingType < 2) //Za bliking ceo ekran
                                        {
                                            OsveziSlikuINVOKE(iTackaPomeranja5start, iTackaPomeranja6start, iSirinaDispleja - 1, iTackaPomeranja6end); //Ostali horizontalni Osvezi odjedanput
                                        }
                                        else if (displayobjects[Sloj].RollingType < 4) //Za bliking ceo ekran
                                        {
                                            OsveziSlikuINVOKE(iTackaPomeranja5start, iTackaPomeranja6start, iTackaPomeranja5end, iVisinaDispleja - 1); //Ostali Vertikalni Osvezi odjedanput
                                        }
                                        else if (displayobjects[Sloj].RollingType < 6) //Za bliking ceo ekran
                                        {
                                            OsveziSlikuINVOKE(iTackaPomeranja5start, iTackaPomeranja6start, iSirinaDispleja - 1, iTackaPomeranja6end);
                                        }
                                        else if (displayobjects[Sloj].RollingType < 8) //Za bliking ceo ekran
                                        {
                                            OsveziSlikuINVOKE(iTackaPomeranja5start, iTackaPomeranja6start, iSirinaDispleja - 1, iTackaPomeranja6end);
                                        }
                                    }
                                    else
                                    {
                                        OsveziSlikuINVOKE(iTackaPomeranja5start, iTackaPomeranja6start, iTackaPomeranja5end, iTackaPomeranja6end); //Osvezi ceo ekran piskvence
                                    }
                                    // The outline is drawn again for the object's new place after
                                    // the redraw has been requested.
                                    this.ObeleziObjekat();
                                    bPomeranje = false;
                                }
                            }
                        }
                        else //Selektovanje prethodnog objekta
                        {
                            Sloj = 0;
                            ObeleziObjekat();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Draws a grey rectangle over the selected object's box. The rectangle is built from the
        /// screen positions glX and glY stored with its top-left and bottom-right pixels and is
        /// placed at the top-left pixel's stored position as it is. For any rolling object, the box
        /// reaches to the last column.
        /// </summary>
        private void IzbrisiObelezavanjeObjekta()
        {
            if (Sloj > 0)
            {
                int iKoordStart;
                int iPocetnaVrstica;
                int iKrajnjaVrstica;
                int iVertikalaStart;
                int iVertikalaEnd;
                int iYPocetakPravougaonika;
                int iHorizontalaStart;
                int iHorizontalaEnd;
                int iSirinaPravougaonika;
                int iVisinaPravougaonika;
                Size pravougaonik;
                Rectangle rectangle1;

                // iKoordStart and iPocetnaVrstica end up holding the clamped Xstart and Ystart,
                // iKrajnjaVrstica the clamped Xend, and iVertikalaStart the clamped Yend.
                iKoordStart = displayobjects[Sloj].Xstart;
                if (iKoordStart < 0) iKoordStart = 0; //Ako je ispod 0 osvezi od 0
                if (iKoordStart >= iSirinaDispleja) iKoordStart = iSirinaDispleja - 1; ; //Ako je preko iznad highlightuj celu visinu
                iPocetnaVrstica = displayobjects[Sloj].Ystart;
                if (iPocetnaVrstica < 0) iPocetnaVrstica = 0; //Ako je ispod 0 osvezi od 0
                if (iPocetnaVrstica >= iVisinaDispleja) iPocetnaVrstica = iVisinaDispleja - 1;  //Ako je preko highlightuj celu visinu
                iKrajnjaVrstica = displayobjects[Sloj].Xend;
                if (iKrajnjaVrstica < 0) iKrajnjaVrstica = 0; //Ako je ispod 0 osvezi od 0
                // For any rolling object, the right edge moves to the last column whatever its
                // rolling type.
                if (iKrajnjaVrstica >= iSirinaDispleja | displayobjects[Sloj].RollingText) iKrajnjaVrstica = iSirinaDispleja - 1; //Ako je preko ili je rolling, highlightuj celu visinu
                iVertikalaStart = displayobjects[Sloj].Yend;
                if (iVertikalaStart < 0) iVertikalaStart = 0; //Ako je ispod 0 osvezi od 0
                if (iVertikalaStart >= iVisinaDispleja) iVertikalaStart = iVisinaDispleja - 1; ; //Ako je preko iznad highlightuj celu visinu
                iHorizontalaStart = displaypixel[iPocetnaVrstica, iKoordStart].pixel.glX;
                // Adding iRazmak to the end pixel's position makes the rectangle span that whole
                // cell; for example, a start glX of 100, an end glX of 160 and iRazmak 4 give a
                // width of 64.
                iHorizontalaEnd = displaypixel[iVertikalaStart, iKrajnjaVrstica].pixel.glX + iRazmak;
                iSirinaPravougaonika = iHorizontalaEnd - iHorizontalaStart;
                iYPocetakPravougaonika = displaypixel[iPocetnaVrstica, iKoordStart].pixel.glY;
                iVertikalaEnd = displaypixel[iVertikalaStart, iKrajnjaVrstica].pixel.glY + iRazmak;
                iVisinaPravougaonika = iVertikalaEnd - iYPocetakPravougaonika;
                pravougaonik = new Size(iSirinaPravougaonika, iVisinaPravougaonika);
                rectangle1 = new Rectangle(new Point(displaypixel[iPocetnaVrstica, iKoordStart].pixel.glX, displaypixel[iPocetnaVrstica, iKoordStart].pixel.glY), pravougaonik); //Panel za crtanje 
                grafika.DrawRectangle(new System.Drawing.Pen(Color.FromArgb(128, 128, 128)), rectangle1);
            }
        }

        /// <summary>
        /// Shows the selected object. For Sloj above 0, it fills the property panel from
        /// displayobjects[Sloj], shows only the controls that fit the object's kind and the display
        /// type, and draws a white outline around its box on grafika. For Sloj 0, it only hides the
        /// panel.
        /// </summary>
        private void ObeleziObjekat()
        {
            if (Sloj > 0)
            {
                gbPanelObjectProperties.Visible = true;
                // Setting these controls from code can raise their change events;
                // cmbRollingSpeed_SelectedIndexChanged ignores such changes by checking Focused.
                numZoom.Value = displayobjects[Sloj].Zoom;
                numLeft.Value = displayobjects[Sloj].Xstart;
                numTop.Value = displayobjects[Sloj].Ystart;
                cbBlinking.Checked = displayobjects[Sloj].Blinking;
                cbRolling.Checked = displayobjects[Sloj].RollingText;
                // RollingSpeed and RollingType are used directly as combo indices, so they must
                // lie within the combos' item ranges, since SelectedIndex throws for an index out
                // of range.
                cmbRollingSpeed.SelectedIndex = displayobjects[Sloj].RollingSpeed;
                cmbRollingType.SelectedIndex = displayobjects[Sloj].RollingType;
                // The font index is applied only if the combo has that many entries; otherwise the
                // combo keeps its previous choice.
                if (displayobjects[Sloj].FontIndex < cmbFont.Items.Count)
                {
                    cmbFont.SelectedIndex = displayobjects[Sloj].FontIndex;
                }
                cbRollAndStop.Checked = displayobjects[Sloj].RollAndStop;
                // The colour button shows the object's colour on grayscale and RGB displays, and
                // only grayscale also loads the intensity field.
                if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                {
                    btnTextColor.BackColor = Color.FromArgb(displayobjects[Sloj].BojaObjekta[0], displayobjects[Sloj].BojaObjekta[1], displayobjects[Sloj].BojaObjekta[2]);
                    numTextColor.Value = displayobjects[Sloj].Intenzitet;
                }
                else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
                {
                    btnTextColor.BackColor = Color.FromArgb(displayobjects[Sloj].BojaObjekta[0], displayobjects[Sloj].BojaObjekta[1], displayobjects[Sloj].BojaObjekta[2]);
                }

                // Each kind decides which editors are visible. Plain text gets the text box, while
                // time, date and temperature get their format combo preselected with the stored
                // text. A horizontal line hides the text, font and format editors and, through
                // IskljuciUkljuciKontrole(false), the zoom, position, blinking and rolling
                // controls. A Tip not listed here leaves the controls as they were.
                if (displayobjects[Sloj].Tip == "Text")
                {
                    tbTextObjekta.Visible = true;
                    cmbFont.Visible = true;
                    cmbFormatVreme.Visible = false;
                    cmbFormatDatum.Visible = false;
                    cmbFormatTemperatura.Visible = false;
                    labelText.Visible = true;
                    labelText.Text = sLabelText;
                    tbTextObjekta.Text = displayobjects[Sloj].Text;
                    labelFont.Visible = true;
                    if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale | mainform.tipdispleja == MainForm.TipDispleja.RGB)
                    {
                        flpTextColor.Visible = true;
                        if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                        {
                            numTextColor.Visible = true;
                        }
                    }
                    else if (mainform.tipdispleja == MainForm.TipDispleja.Monochrome)
                    {
                        flpTextColor.Visible = false;
                    }
                    IskljuciUkljuciKontrole(true);
                }
                else if (displayobjects[Sloj].Tip == "Time")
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
                    if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale | mainform.tipdispleja == MainForm.TipDispleja.RGB)
                    {
                        flpTextColor.Visible = true;
                        if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                        {
                            numTextColor.Visible = true;
                        }
                    }
                    IskljuciUkljuciKontrole(true);
                }
                else if (displayobjects[Sloj].Tip == "Date")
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
                    if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale | mainform.tipdispleja == MainForm.TipDispleja.RGB)
                    {
                        flpTextColor.Visible = true;
                        if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                        {
                            numTextColor.Visible = true;
                        }
                    }

                    IskljuciUkljuciKontrole(true);
                }
                else if (displayobjects[Sloj].Tip == "Temperature")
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
                    if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale | mainform.tipdispleja == MainForm.TipDispleja.RGB)
                    {
                        flpTextColor.Visible = true;
                        if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                        {
                            numTextColor.Visible = true;
                        }
                    }
                    IskljuciUkljuciKontrole(true);
                }
                else if (displayobjects[Sloj].Tip == "HorizontalLine")
                {
                    tbTextObjekta.Visible = false;
                    cmbFont.Visible = false;
                    cmbFormatVreme.Visible = false;
                    cmbFormatDatum.Visible = false;
                    cmbFormatTemperatura.Visible = false;
                    labelText.Visible = false;
                    labelFont.Visible = false;
                    if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale | mainform.tipdispleja == MainForm.TipDispleja.RGB)
                    {
                        flpTextColor.Visible = true;
                        if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                        {
                            numTextColor.Visible = true;
                        }
                    }
                    else if (mainform.tipdispleja == MainForm.TipDispleja.Monochrome)
                    {
                        flpTextColor.Visible = false;
                    }
                    IskljuciUkljuciKontrole(false);
                    cmbFormatTemperatura.SelectedItem = displayobjects[Sloj].Text;
                }
                //Highlight objekta
                int iKoordStart;
                int iPocetnaVrstica;
                int iKrajnjaVrstica;
                int iVertikalaStart;
                int iVertikalaEnd;
                int iYPocetakPravougaonika;
                int iHorizontalaStart;
                int iHorizontalaEnd;
                int iSirinaPravougaonika;
                int iVisinaPravougaonika;
                Size pravougaonik;
                Rectangle rectangle1;
                //Prvo ocitaj za obojeni tekst
                iKoordStart = displayobjects[Sloj].Xstart;
                iPocetnaVrstica = displayobjects[Sloj].Ystart;
                iKrajnjaVrstica = displayobjects[Sloj].Xend;
                iVertikalaStart = displayobjects[Sloj].Yend;
                // An object whose box starts right of or below the display, or ends left of or
                // above it, gets no outline, though the panel has already been filled.
                if (iKoordStart >= iSirinaDispleja | iKrajnjaVrstica < 0 | iPocetnaVrstica >= iVisinaDispleja | iVertikalaStart < 0) return;
                if (iKoordStart < 0) iKoordStart = 0; //Ako je ispod 0 osvezi od 0
                if (iKoordStart >= iSirinaDispleja) iKoordStart = iSirinaDispleja - 1; ; //Ako je preko iznad highlightuj celu visinu
                if (iPocetnaVrstica < 0) iPocetnaVrstica = 0; //Ako je ispod 0 osvezi od 0
                if (iPocetnaVrstica >= iVisinaDispleja) iPocetnaVrstica = iVisinaDispleja - 1;  //Ako je preko highlightuj celu visinu
                if (iKrajnjaVrstica < 0) iKrajnjaVrstica = 0; //Ako je ispod 0 osvezi od 0
                // Rolling types below 2 and 4 to 7 stretch the outline to the last column, and
                // types 2 and 3 stretch it down to the last row.
                if (iKrajnjaVrstica >= iSirinaDispleja | (displayobjects[Sloj].RollingText && 
                    (displayobjects[Sloj].RollingType < 2 | (displayobjects[Sloj].RollingType >= 4 && displayobjects[Sloj].RollingType < 8)))) iKrajnjaVrstica = iSirinaDispleja - 1; //Ako je preko ili je rolling, highlightuj celu visinu
                if (iVertikalaStart < 0) iVertikalaStart = 0; //Ako je ispod 0 osvezi od 0
                if (iVertikalaStart >= iVisinaDispleja | (displayobjects[Sloj].RollingText && displayobjects[Sloj].RollingType >= 2 && displayobjects[Sloj].RollingType < 4)) iVertikalaStart = iVisinaDispleja - 1; ; //Ako je preko iznad highlightuj celu visinu
                // Width and height come from the stored screen positions of the corner pixels plus
                // one cell. The outline is placed one pixel up and left of the top-left cell and
                // shifted by iPocetnaX and iPocetnaY, the same origin the hit tests in the mouse
                // handlers subtract.
                iHorizontalaStart = displaypixel[iPocetnaVrstica, iKoordStart].pixel.glX;
                iHorizontalaEnd = displaypixel[iVertikalaStart, iKrajnjaVrstica].pixel.glX + iRazmak;
                iSirinaPravougaonika = iHorizontalaEnd - iHorizontalaStart;
                iYPocetakPravougaonika = displaypixel[iPocetnaVrstica, iKoordStart].pixel.glY;
                iVertikalaEnd = displaypixel[iVertikalaStart, iKrajnjaVrstica].pixel.glY + iRazmak;
                iVisinaPravougaonika = iVertikalaEnd - iYPocetakPravougaonika;
                if (!bSegmentacijaDispleja) //Bez segmentacije
                {
                    pravougaonik = new Size(iSirinaPravougaonika, iVisinaPravougaonika);
                    rectangle1 = new Rectangle(new Point(displaypixel[iPocetnaVrstica, iKoordStart].pixel.glX - 1 + iPocetnaX, displaypixel[iPocetnaVrstica, iKoordStart].pixel.glY - 1 + iPocetnaY), pravougaonik); //Panel za crtanje 
                    grafika.DrawRectangle(new System.Drawing.Pen(Color.White), rectangle1);
                }
                else
                {
                    pravougaonik = new Size(iSirinaPravougaonika, iVisinaPravougaonika);
                    rectangle1 = new Rectangle(new Point(displaypixel[iPocetnaVrstica, iKoordStart].pixel.glX - 1 + iPocetnaX, displaypixel[iPocetnaVrstica, iKoordStart].pixel.glY - 1 + iPocetnaY), pravougaonik); //Panel za crtanje 
                    grafika.DrawRectangle(new System.Drawing.Pen(Color.White), rectangle1);
                }
            }
            else
            {
                gbPanelObjectProperties.Visible = false;
            }
        }

        /// <summary>
        /// Shows or hides the zoom, left position, blinking and rolling controls together with
        /// their labels. numTop is not in this group, so a horizontal line, which can only be
        /// dragged up and down, does not have its top position field hidden by this call.
        /// </summary>
        private void IskljuciUkljuciKontrole(bool ukljuci)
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
        /// Writes the chosen speed index into the selected object only while the combo has focus,
        /// so the SelectedIndex that ObeleziObjekat sets from code while loading an object does not
        /// write back. The value stored is the combo index itself, which is how ObeleziObjekat
        /// reads it.
        /// </summary>
        private void cmbRollingSpeed_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbRollingSpeed.Focused)
            {
                displayobjects[Sloj].RollingSpeed = cmbRollingSpeed.SelectedIndex;
            }
        }

        /// <summary>
        /// Copies the background picture chosen by indeksPozadine from mainform.ListaSlika into
        /// layer 0 of every pixel and turns that layer on; a negative index leaves the layers
        /// untouched. The pixel bytes come from the bitmap saved as BMP into memory, using the row
        /// stride reported by LockBits to step between rows.
        /// </summary>
        public void UcitajPozadinu()
        {
            if (indeksPozadine >= 0)
            {
                // The clone is flipped in place below, so working on a copy leaves the picture in
                // mainform.ListaSlika unchanged.
                bmpTekstPanel = (Bitmap)mainform.ListaSlika[indeksPozadine].Clone(); //Klonirati bitmapu, a ne direktno
                // Rotate180FlipX amounts to a vertical flip. BMP stores rows bottom-up, so after
                // the flip the rows read from the saved stream come out top row first.
                bmpTekstPanel.RotateFlip(RotateFlipType.Rotate180FlipX); //Rotirati sve tako da se u ledovima ista slika pojavi
                MemoryStream ms = new MemoryStream();
                bmpTekstPanel.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp); //Bitmap ne moze da se konvertuje u bytearray, tako da MemoryStream . ToArray
                System.Byte[] byteArray = ms.ToArray(); //Bytearray dobijen od MemoryStream . ToArray() compatible sa ostalim operacijama 
                ms.Dispose();
                Rectangle rect = new Rectangle(0, 0, bmpTekstPanel.Width, bmpTekstPanel.Height);
                // LockBits supplies Stride, the padded length of one 24-bit row, while the pixel
                // bytes themselves are taken from the saved stream.
                System.Drawing.Imaging.BitmapData bmpData = bmpTekstPanel.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                IntPtr ptr = bmpData.Scan0; //Adresa prva slike 
                int bytes = bmpData.Stride * bmpTekstPanel.Height; //veliinia slike pomnozena sa 3 u bytovima ( 3 byte-a po pikselu RGB )
                byte[] rgbValues = new byte[bytes];
                // attachments is the padding at the end of each row. Stride rounds 3 * Width up to
                // a multiple of 4, so a width of 10 gives 30 pixel bytes, a stride of 32 and 2
                // bytes of padding.
                int attachments = bmpData.Stride - (bmpTekstPanel.Width * 3); //Kada nadjes byte attachments, Kao kod retrace line, ne kopiraj attachments
                int z = 0;
                // The copy starts 54 bytes into the stream, past the BMP file and info headers,
                // and takes Stride * Height bytes, so the stream must be at least that long.
                for (z = 0; z < bytes; z++) //prepisati sve u bitmapdata
                {
                    rgbValues[z] = byteArray[54 + z];
                }
                bmpTekstPanel.UnlockBits(bmpData);
                z = 0; int iPiksel = 0;
                // Row length is iSirinaDispleja * 3 plus the padding, which equals Stride when the
                // picture is exactly as wide as the display; the picture must also be at least as
                // tall as the display for every index to stay in range.
                int linija = iSirinaDispleja * 3 + attachments;
                int traverse = 3;
                z = 0;
                for (var j = 0; j < iSirinaDispleja; j++)
                {
                    for (var i = 0; i < iVisinaDispleja; i++)
                    {
                        // Example: with a row length of 32, row 1 and column 2 start at byte 32 +
                        // 6 = 38. The bytes are stored blue, green, red, so Boje[0] receives them
                        // reversed as red, green, blue.
                        iPiksel = (i * linija + j * traverse); //trazimo index daljeg na osnovu reda i kolone           
                        // A new three-byte array is assigned before writing. Other code here
                        // stores the shared CrnaBojaBajtNiz array in Boje entries, and writing
                        // into that array in place would change it for every pixel holding it.
                        displaypixel[i, j].Boje[0] = new byte[3];
                        displaypixel[i, j].Boje[0][0] = rgbValues[iPiksel + 2];
                        displaypixel[i, j].Boje[0][1] = rgbValues[iPiksel + 1];
                        displaypixel[i, j].Boje[0][2] = rgbValues[iPiksel];
                        displaypixel[i, j].Layers[0] = true; //Ukljuci prikaz piksela                                         
                    }
                }
            }
        }

        /// <summary>
        /// Blanks the background layer of every pixel and appends one more hidden layer entry to
        /// each pixel. Each pixel's Layer field is pointed at that new last entry, and the whole
        /// picture is redrawn afterwards.
        /// </summary>
        private void ObrisiPozadinu()
        {
            for (int j = 0; j < iSirinaDispleja; j++) //Prodji kroz svaki piksel
            {
                for (int i = 0; i < iVisinaDispleja; i++)
                {
                    // Layer 0 gets the shared CrnaBojaBajtNiz reference, which UcitajPozadinu
                    // replaces with a fresh array before writing colours.
                    displaypixel[i, j].Boje[0] = CrnaBojaBajtNiz; //Obrisi bez crtanja pozadine
                    displaypixel[i, j].Layers.Add(false);
                    displaypixel[i, j].Layer = displaypixel[i, j].Layers.Count - 1;
                }
            }
            OsveziSlikuINVOKE();
        }
    }
}
