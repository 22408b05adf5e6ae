/*
 * Edits the objects of a text panel and turns them into the timeline object TrenutniDO. The
 * handlers here add a line, date, time or temperature object as a new layer, move or restyle the
 * selected one, and lay out the dot-matrix preview. CitajSlovoizFonta and Linija draw an object's
 * pixels into its own layer slot. ObradiTekstPanel later copies those objects into TrenutniDO and
 * works out its play time. Index 0 of displayobjects and of every pixel's Boje and Layers lists is
 * the background, and each object Sloj owns index Sloj in all of them. PomeriObjekat reads the
 * old/new coordinate pair (iXPomeranjeStari/Novi, iYPomeranjeStari/Novi) that its callers set just
 * before the call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// PropText handlers and helpers that the 2017 code wires and calls and only the 2011 version
    /// held, plus the public entry points the panel editor of the main window calls.
    /// </summary>
    public partial class PropText : System.Windows.Forms.Form
    {
		void btnCenterObject_Click(object sender, EventArgs e)
		{
			// CentrirajObjekat does nothing while the background layer is selected or the object
			// is rolling text.
			CentrirajObjekat();
		}

		void btnLinija_Click(object sender, EventArgs e)
		{
			// bPromenaSloja stays true only while the layer is being created, so handlers fired by
			// the drawing or by the list selection see a layer change in progress.
			bPromenaSloja = true;
			bNewLayer = true;
			tipteksta = PropText.TipTeksta.HorizontalnaLinija;
			// The new object takes the index equal to the current count: with the background and
			// one object present, the line becomes layer 2. CrtajLiniju, run with bNewLayer true,
			// appends the object and a matching slot to every pixel at that index.
			Sloj = displayobjects.Count;
			CrtajLiniju();
			
			// Selecting the entry just added makes the new line the selected object in the list.
			cmbObjects.Items.Add("Object " + Sloj + " - " + sObjectHorizontalLine);
			cmbObjects.SelectedIndex = cmbObjects.Items.Count - 1;
			
			// Both flags are cleared only after drawing and selecting, so later edits are treated
			// as changes to an existing object.
			bPomeranje = false;
			bPromenaSloja = false;
			numTop.Focus();
		}

		void btnDatum_Click(object sender, EventArgs e)
		{
			// Same steps as for the line, but CrtajTekst draws the object from text, which is then
			// centred on the display.
			bPromenaSloja = true;
			bNewLayer = true;
			tipteksta = PropText.TipTeksta.Datum;
			Sloj = displayobjects.Count;
			CrtajTekst();
			
			cmbObjects.Items.Add("Object " + Sloj + " - " + sObjectDate);
			cmbObjects.SelectedIndex = cmbObjects.Items.Count - 1;
			
			bPomeranje = false;
			bPromenaSloja = false;
			CentrirajObjekat();
			// Focus goes to the date format list so the user picks a format for the new object
			// next.
			cmbFormatDatum.Focus();
		}

		void btnVreme_Click(object sender, EventArgs e)
		{
			// Same steps as for the date object, ending in the time format list.
			bPromenaSloja = true;
			bNewLayer = true;
			tipteksta = PropText.TipTeksta.Vreme;
			Sloj = displayobjects.Count;
			CrtajTekst();
						            
			cmbObjects.Items.Add("Object " + Sloj + " - " + sObjectTime);
			cmbObjects.SelectedIndex = cmbObjects.Items.Count - 1;
			
			bPomeranje = false;
			bPromenaSloja = false;
			CentrirajObjekat();
			cmbFormatVreme.Focus();
		}

		void btnTemperatura_Click(object sender, EventArgs e)
		{
			// Same steps as for the date object, ending in the temperature format list.
			bPromenaSloja = true;
			bNewLayer = true;
			tipteksta = PropText.TipTeksta.Temperatura;
			Sloj = displayobjects.Count;
			CrtajTekst();
			
			cmbObjects.Items.Add("Object " + Sloj + " - " + sObjectTemperature);
			cmbObjects.SelectedIndex = cmbObjects.Items.Count - 1;
			
			bPomeranje = false;
			bPromenaSloja = false;
			CentrirajObjekat();
			cmbFormatTemperatura.Focus();
		}

		void cbRollAndStop_CheckedChanged(object sender, EventArgs e)
		{
			// The Focused test limits this to the user's own clicks, so setting the box from code
			// while another object is loaded changes nothing. Lines never take RollAndStop.
			if (cbRollAndStop.Focused && displayobjects[Sloj].Tip != "HorizontalLine") {
				displayobjects[Sloj].RollAndStop = cbRollAndStop.Checked;
			}
		}

		void numLeft_Enter(object sender, EventArgs e)
		{
			// At most one Entered flag is true at a time. A field's ValueChanged moves the object
			// only while the user is in that field, not when code fills the field for a newly
			// selected object.
			bNumLeftEntered = true;
			bNumTopEntered = false;
			bNumZoomEntered = false;
			bNumTextColorEntered = false;
		}

		void numTop_Enter(object sender, EventArgs e)
		{
			bNumTopEntered = true;
			bNumLeftEntered = false;
			bNumZoomEntered = false;
			bNumTextColorEntered = false;
		}

		void numZoom_Enter(object sender, EventArgs e)
		{
			bNumLeftEntered = false;
			bNumTopEntered = false;
			bNumZoomEntered = true;
			bNumTextColorEntered = false;
		}

		void numLeft_Leave(object sender, EventArgs e)
		{
			// A typed value is taken here, while the field still counts as entered, so that it
			// moves the object: the field itself takes it only after Leave (under Mono, not on Tab).
			Utils.uzmiUnetuVrednost(numLeft);
			// The flag is cleared only after the typed value has been taken, so the ValueChanged
			// raised by that read still moves the object.
			bNumLeftEntered = false;
		}

		void numTop_Leave(object sender, EventArgs e)
		{
			// Same as for numLeft: the typed top value is applied while bNumTopEntered is still
			// true.
			Utils.uzmiUnetuVrednost(numTop);
			bNumTopEntered = false;
		}

		void numZoom_Leave(object sender, EventArgs e)
		{
			bNumZoomEntered = false;
		}

		void numLeft_Validating(object sender, CancelEventArgs e)
		{
		}

		void numTop_Validating(object sender, CancelEventArgs e)
		{ 
		}

		void tbTextObjekta_Enter(object sender, EventArgs e)
		{
			// Grows the text box downward to fit the wrapped text. For example, with borders of 4
			// (height 24, client height 20) and text measuring 45 high, the new height is 45 + 4 +
			// 3 = 52. If Top is 300 and the form's client height is 340, then 352 exceeds 330 and
			// the height is cut to 340 − 10 − 300 = 30.
			Size tbSize;
			TextFormatFlags flags;
			int pad;
			int borders;
			int newHeight;
			Size constraintSize = tbTextObjekta.ClientSize;
						
			// Get the maximum width and theheight of the text
			tbSize = new Size(constraintSize.Width, int.MaxValue);
			flags = TextFormatFlags.WordBreak;
			
			// Add a bit of padding to the text display
			pad = 3;
			
			// Find out how much height the borders are taking
			borders = tbTextObjekta.Height - tbTextObjekta.ClientSize.Height;
			
			// Calculate the text display area
	        tbSize = TextRenderer.MeasureText(tbTextObjekta.Text, tbTextObjekta.Font, tbSize, flags);
	        newHeight = tbSize.Height + borders + pad;
	        
	        // Make the textbox go as far down as the textDisplayArea or the ClientSize of the Form is..
	        if(tbTextObjekta.Top + newHeight > (this.ClientSize.Height - 10)) {
	        	newHeight = this.ClientSize.Height - 10 - tbTextObjekta.Top;
	        }
	        
	        tbTextObjekta.Height = newHeight;
		}

		void tbTextObjekta_Leave(object sender, EventArgs e)
		{
			// Shrinks the box back to the height of the font list, so it takes one row of the form
			// again.
			tbTextObjekta.Height = cmbFont.Height;
		}

		void tbTextObjekta_Validating(object sender, CancelEventArgs e)
		{
			// An empty text is replaced by "Text" and redrawn, so leaving the box empty does not
			// leave the object without glyphs.
			if(tbTextObjekta.Text.Length == 0)
			{
				tbTextObjekta.Text = "Text";
				displayobjects[Sloj].Text = tbTextObjekta.Text;
				displayobjects[Sloj].Encoding = codePage;
				CrtajTekst();
			}
		}

		void cmbRollingType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbRollingType.Focused) {
				// The type index selects the reset. 0–1 put the object at left 0 spanning the
				// display width. 2–3 put it at top 0 spanning the display height. 4–5 put it at
				// (0,0). 6–7 put it at left 0 on the bottom rows. Indices above 7 only store the
				// type. For a display 16 high with text 7 high, types 6–7 move the object to top
				// 9.
				displayobjects[Sloj].RollingType = cmbRollingType.SelectedIndex;
				// samo ako je rolovanje vkljuceno
				if(displayobjects[Sloj].RollingText)
				{
					// Prvo resetuj poziciju objekta - skloni ga - pa onda ponovo promeni orientaciju
					// RESETUJ SIRINU OBJEKTA
					if(cmbRollingType.SelectedIndex <= 1)
					{
						// hide the object
						if(numLeft.Value != 0) {
							// Only X changes: the field gives the old X, 0 is the new one, and Y
							// is passed unchanged. numLeft is set afterwards; since the field
							// isn't entered, its ValueChanged only records 0 as the previous value
							// and makes no second move.
							iXPomeranjeStari = (Int32)numLeft.Value;
							iXPomeranjeNovi = 0;
							iYPomeranjeNovi = iYPomeranjeStari;
							PomeriObjekat();
							numLeft.Value = 0;
							// The object now exists, so later redraws reuse its layer instead of
							// adding one.
							bNewLayer = false;
						} else {
							// Already at the target, so only the box is widened: Xend becomes the
							// last display column (95 on a 96-wide display) and Yend stays one
							// text height below Ystart, then the area is redrawn and marked.
							displayobjects[Sloj].Xend = iSirinaDispleja - 1;
							displayobjects[Sloj].Yend = displayobjects[Sloj].Ystart + displayobjects[Sloj].VisinaTeksta - 1;
							OsveziSlikuINVOKE();
							ObeleziObjekat();
						}
					// RESETUJ VISINU OBJEKTA
					} else if (cmbRollingType.SelectedIndex <= 3) {
						// hide the object
						if (numTop.Value != 0) {
							// Mirror of the horizontal case: only Y is reset to 0 and X is kept.
							iYPomeranjeStari = (Int32)numTop.Value;
							iYPomeranjeNovi = 0;
							iXPomeranjeNovi = iXPomeranjeStari;
							PomeriObjekat();
							numTop.Value = 0;
							bNewLayer = false;
						} else {
							// Here the box keeps the text's width and spans the full display
							// height instead.
							displayobjects[Sloj].Xend = displayobjects[Sloj].Xstart + displayobjects[Sloj].SirinaTeksta - 1;
							displayobjects[Sloj].Yend = iVisinaDispleja - 1;
							OsveziSlikuINVOKE();
							ObeleziObjekat();
						}
					} else if (cmbRollingType.SelectedIndex <= 5) {
						// hide the object
						if( numLeft.Value != 0 | numTop.Value != 0) {
							iXPomeranjeStari = (Int32)numLeft.Value;
							iXPomeranjeNovi = 0;
							iYPomeranjeStari = (Int32)numTop.Value;
							iYPomeranjeNovi = 0;
							PomeriObjekat();
							numLeft.Value = 0;
							numTop.Value = 0;
							bNewLayer = false;
						} else {
							displayobjects[Sloj].Xend = iSirinaDispleja - 1;
							displayobjects[Sloj].Yend = displayobjects[Sloj].Ystart + displayobjects[Sloj].VisinaTeksta - 1;
							OsveziSlikuINVOKE();
							ObeleziObjekat();
						}
					} else if (cmbRollingType.SelectedIndex <= 7) {
						// hide the object
						if( numLeft.Value != 0 | numTop.Value != (iVisinaDispleja - displayobjects[Sloj].VisinaTeksta)) {
							iXPomeranjeStari = (Int32)numLeft.Value;
							iXPomeranjeNovi = 0;
							iYPomeranjeStari = (Int32)numTop.Value;
							iYPomeranjeNovi = iVisinaDispleja- displayobjects[Sloj].VisinaTeksta;
							PomeriObjekat();
							numLeft.Value = 0;
							numTop.Value = (iVisinaDispleja- displayobjects[Sloj].VisinaTeksta);
							bNewLayer = false;
						} else {
							displayobjects[Sloj].Xend = iSirinaDispleja - 1;
							displayobjects[Sloj].Yend = displayobjects[Sloj].Ystart + displayobjects[Sloj].VisinaTeksta - 1;
							OsveziSlikuINVOKE();
							ObeleziObjekat();
						}
					}
				}
			}
		}

		void panelPreview_Resize(object sender, EventArgs e)
		{
			
		}

		void panelPreviewPodloga_Resize(object sender, EventArgs e)
		{
			// Recomputes the preview geometry whenever the panel that holds the preview changes
			// size.
			PripremiCrtanjeNakonResize();
		}

		void panelPreviewPodloga_Scroll(object sender, ScrollEventArgs e)
		{
			// Scrolling or clicking the surrounding panel returns focus to the preview itself.
			panelPreview.Focus();
		}

		void panelPreviewPodloga_MouseDown(object sender, MouseEventArgs e)
		{
			panelPreview.Focus();
		}

		void PropText_Shown(object sender, EventArgs e)
		{
			// Focus starts on the preview rather than on the first field of the form.
			panelPreview.Focus();
		}

	    void PropText_KeyPress(object sender, KeyPressEventArgs e)
		{
	    	// The message appears only if Shift, Ctrl and V are all down at the moment of a key
	    	// press, each read with GetKeyState.
	    	if ((IsKeyPressed(Keys.ShiftKey)) && (IsKeyPressed(Keys.ControlKey)) && (IsKeyPressed(Keys.V)) ) {
	    		MessageBox.Show("This software was made by John Example" + "\n" + "Овај програм је створио Џон Пример","About author - О ствараоцу",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);	    	}
	    }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // TrenutniDO is rebuilt first, so the main window applies the edited objects and
            // duration. The background selection window is closed only if it is still open.
            ObradiTekstPanel();
            mainform.DisplejObjekatPromeniParametre(TrenutniDO);
            if (backgroundselection != null && !backgroundselection.IsDisposed) backgroundselection.Close();
            Close();
        }

        private void numLeft_ValueChanged(object sender, EventArgs e)
        {
            // The move uses the difference from the previous value: going from 3 to 5 shifts the
            // object 2 columns right. Lines ignore numLeft because they always span the full
            // width.
            if (bNumLeftEntered && Sloj > 0)
            {
                bNewLayer = false;
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    iXPomeranjeStari = iNumLeftPredhodno;
                    iXPomeranjeNovi = (int)numLeft.Value;
                    iYPomeranjeNovi = iYPomeranjeStari;
                    PomeriObjekat();
                }
            }
            // The previous value is stored on every change, including changes from code, so the
            // next typed change is measured from the value actually shown.
            iNumLeftPredhodno = (int)numLeft.Value;
        }

        private void numTop_ValueChanged(object sender, EventArgs e)
        {
            // Unlike numLeft, numTop moves lines as well, since a line can change rows.
            if (bNumTopEntered && Sloj > 0)
            {
                bNewLayer = false;
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    iYPomeranjeStari = iNumTopPredhodno;
                    iYPomeranjeNovi = (int)numTop.Value;
                    iXPomeranjeNovi = iXPomeranjeStari;
                    PomeriObjekat();
                }
                else
                {
                    iYPomeranjeStari = iNumTopPredhodno;
                    iYPomeranjeNovi = (int)numTop.Value;
                    iXPomeranjeNovi = iXPomeranjeStari;
                    PomeriObjekat();
                }
            }
            // Recorded on every change, for the same reason as iNumLeftPredhodno.
            iNumTopPredhodno = (int)numTop.Value;
        }

        private void numZoom_ValueChanged(object sender, EventArgs e)
        {
            // A new zoom redraws the text at the new size in its existing layer, because bNewLayer
            // is cleared.
            if (bNumZoomEntered && Sloj > 0)
            {
                bNewLayer = false;
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    displayobjects[Sloj].Zoom = (int)numZoom.Value;
                    displayobjects[Sloj].Encoding = codePage;
                    CrtajTekst();
                }
            }
        }

        private void tbTextObjekta_TextChanged(object sender, EventArgs e)
        {
            // Only typing (the box has focus) redraws the object. An empty text or a missing font
            // skips the redraw but still resizes the box.
            if (tbTextObjekta.Focused)
            {
                if (tbTextObjekta.Text.Length > 0 && cmbFont.SelectedIndex >= 0 && Sloj > 0)
                {
                    bNewLayer = false;
                    if (displayobjects[Sloj].Tip != "HorizontalLine")
                    {
                        displayobjects[Sloj].Text = tbTextObjekta.Text;
                        displayobjects[Sloj].Encoding = codePage;
                        CrtajTekst();
                    }
                }

                // Same growing rule as on Enter, so the box follows the number of wrapped lines
                // while typing.
                Size proposedSize = new Size(tbTextObjekta.ClientSize.Width, int.MaxValue);
                TextFormatFlags flags = TextFormatFlags.WordBreak;
                int padding = 3;
                int borders = tbTextObjekta.Height - tbTextObjekta.ClientSize.Height;
                proposedSize = TextRenderer.MeasureText(tbTextObjekta.Text, tbTextObjekta.Font, proposedSize, flags);
                int h = proposedSize.Height + borders + padding;
                if (tbTextObjekta.Top + h > this.ClientSize.Height - 10) h = this.ClientSize.Height - 10 - tbTextObjekta.Top;
                tbTextObjekta.Height = h;
            }

        }

        private void cmbFormatDatum_SelectedIndexChanged(object sender, EventArgs e)
        {

            // The selected format string becomes the object's text and is redrawn, provided a font
            // is chosen and an object is selected.
            if (cmbFormatDatum.Focused && cmbFont.SelectedIndex >= 0 && Sloj > 0)
            {
                bNewLayer = false;
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    displayobjects[Sloj].Text = cmbFormatDatum.Text;
                    displayobjects[Sloj].Encoding = codePage;
                    CrtajTekst();
                }
            }
        }

        private void cmbFormatTemperatura_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Same as for the date format, with the temperature format list.
            if (cmbFormatTemperatura.Focused && cmbFont.SelectedIndex >= 0 && Sloj > 0)
            {
                bNewLayer = false;
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    displayobjects[Sloj].Text = cmbFormatTemperatura.Text;
                    displayobjects[Sloj].Encoding = codePage;
                    CrtajTekst();
                }
            }
        }

        private void cmbFormatVreme_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Same as for the date format, with the time format list.
            if (cmbFormatVreme.Focused && cmbFont.SelectedIndex >= 0 && Sloj > 0)
            {
                bNewLayer = false;
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    displayobjects[Sloj].Text = cmbFormatVreme.Text;
                    displayobjects[Sloj].Encoding = codePage;
                    CrtajTekst();
                }
            }
        }

		void btnTextColor_Click(object sender, System.EventArgs e)
		{
			// Grayscale displays open a modeless picker. bIzborBojeOtvoren blocks a second one,
			// and the picker gets this form, the current colour, the main pixel colour and the
			// intensity from numTextColor.
			if(mainform.tipdispleja == MainForm.TipDispleja.Grayscale){
				if(bIzborBojeOtvoren == false)
				{
					bIzborBojeOtvoren = true;
					
					IzborBojeGrayscale frmIzborBoje = new IzborBojeGrayscale();
					frmIzborBoje.proptext = this;
					frmIzborBoje.bPropertiesText = true;
					frmIzborBoje.panelCurrentColor.BackColor = btnTextColor.BackColor;
					frmIzborBoje.bBojaPiksela = new byte[3];
					frmIzborBoje.bBojaPiksela[0] = mainform.BojaPiksela.R;
					frmIzborBoje.bBojaPiksela[1] = mainform.BojaPiksela.G;
					frmIzborBoje.bBojaPiksela[2] = mainform.BojaPiksela.B;
					frmIzborBoje.indeks = (int)numTextColor.Value;
					frmIzborBoje.UbaciGrayscaleBoje();
					frmIzborBoje.Show();
				}
			}
			else if(mainform.tipdispleja == MainForm.TipDispleja.RGB){
				// RGB displays use the modal ColorDialog, so the flag can be reset as soon as it
				// returns.
				if(bIzborBojeOtvoren == false)
				{
					bIzborBojeOtvoren = true;
					ColorDialog colDialog = new ColorDialog();
					colDialog.Color = btnTextColor.BackColor;
					colDialog.AllowFullOpen = true;
					colDialog.AnyColor = true;
					colDialog.FullOpen = true;
					colDialog.ShowDialog();
					btnTextColor.BackColor = colDialog.Color;
					// A new three-byte array is built for the colour, so the object gets its own
					// array rather than the button's colour.
					BojaPikselaBajtNiz = new byte[3];
					BojaPikselaBajtNiz[0] = btnTextColor.BackColor.R;
					BojaPikselaBajtNiz[1] = btnTextColor.BackColor.G;
					BojaPikselaBajtNiz[2] = btnTextColor.BackColor.B;
					bIzborBojeOtvoren = false;
					
					bNewLayer = false;
	                // Lines are redrawn with CrtajLiniju, other objects with CrtajTekst, both in
	                // the existing layer.
	                displayobjects[Sloj].BojaObjekta = BojaPikselaBajtNiz;
	                if(displayobjects[Sloj].Tip != "HorizontalLine")
					{
						CrtajTekst();
	                }
					else
					{
						CrtajLiniju();
					}
	            }
            }
		}

		void numTextColor_ValueChanged(object sender, System.EventArgs e)
		{
            // The intensity is applied only while the user is in the field and an object other
            // than the background is selected.
            if(bNumTextColorEntered == true)
            {
                if(Sloj > 0)
                {
                    NumTextColorPromenaVrednosti();
                }
            }
		}

		void numTextColor_Enter(object sender, System.EventArgs e)
		{
            // Marks the colour field as the one being edited, so its ValueChanged applies the
            // intensity.
            bNumLeftEntered = false;
            bNumTopEntered = false;
            bNumZoomEntered = true;
            bNumTextColorEntered = true;
		}

		void numTextColor_Leave(object sender, System.EventArgs e)
		{
            bNumTextColorEntered = false;
		}

		public void PripremiPrikazDispleja() {
			if (!bSegmentacijaDispleja) {
				// Without segmentation the pitch is the largest whole cell size that fits both
				// ways. Panel 480×160 with a 96×16 display gives min(5, 10) = 5. The dot is
				// floor(5·4/5) = 4 and the gap ceil(4/4) = 1, so the pitch stays 5. Offsets are
				// (480 − 480)/2 = 0 and (160 − 80)/2 = 40.
				var iSirovaVreInt1 = panelPreview.Width / iSirinaDispleja;
				var iSirovaVreInt2 = panelPreview.Height / iVisinaDispleja;
				iRazmak = Math.Min(iSirovaVreInt1, iSirovaVreInt2);
				
				var iSirovaVreDouble1 = iRazmak * 4d / 5d;
				iSirK = (int)Math.Floor(iSirovaVreDouble1);
				var iSirovaVreDouble2 = iSirK / 4.0;
				iSirR = (int)Math.Ceiling(iSirovaVreDouble2);
				// A pitch of 1 gives a dot of floor(0.8) = 0 and a gap of 0, so the dot is forced
				// to 1 and the pitch becomes 1.
				if (iSirK == 0)
					iSirK = 1; // Ako je razmak 0 staviti 1
				
				iRazmak = iSirK + iSirR;
				iPocetnaX = (panelPreview.Width - iSirinaDispleja * iRazmak) / 2;
				iPocetnaY = (panelPreview.Height - iVisinaDispleja * iRazmak) / 2;
			}
			else {
				// Counts the separators between segments, not the segments: 96 columns in segments
				// of 6 give (96 − 1)/6 = 15 gaps. A size of 0 means no segmentation on that axis.
				if (iSirinaSegmenta > 0)
					iBrojSegmenataPoSirini = (iSirinaDispleja - 1) / iSirinaSegmenta;
				else
					iBrojSegmenataPoSirini = 0;
				if (iVisinaSegmenta > 0)
					iBrojSegmenataPoVisini = (iVisinaDispleja - 1) / iVisinaSegmenta;
				else
					iBrojSegmenataPoVisini = 0;
				
				// Each separator counts as dOdnosRazmakRazdvajac cells. With ratio 2 and 15 gaps
				// the width needs 96 + 30 = 126 cells, so a 630-wide panel gives pitch 5.
				var iSirovaVreInt1 = panelPreview.Width / (iSirinaDispleja + (int)(dOdnosRazmakRazdvajac * (decimal)iBrojSegmenataPoSirini));
				var iSirovaVreInt2 = panelPreview.Height / (iVisinaDispleja + (int)(dOdnosRazmakRazdvajac * (decimal)iBrojSegmenataPoVisini));
				iRazmak = Math.Min(iSirovaVreInt1, iSirovaVreInt2);
				
				var iSirovaVreDouble1 = iRazmak * 4d / 5d;
				iSirK = (int)Math.Floor(iSirovaVreDouble1);
				var iSirovaVreDouble2 = iSirK / 4.0;
				iSirR = (int)Math.Ceiling(iSirovaVreDouble2);
				
				if (iSirK == 0)
					iSirK = 1; // Ako je razmak 0 staviti 1
				
				iRazmak = iSirK + iSirR;
				
				// With pitch 5 and ratio 2 a separator is 10 pixels wide, so the 96-wide display
				// takes 96·5 + 15·10 = 630 pixels and starts at X offset 0.
				iSirinaRazdvajaca = (int)(dOdnosRazmakRazdvajac * (decimal)iRazmak);
				
				
				iPocetnaX = (panelPreview.Width - (iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca)) / 2;
				iPocetnaY = (panelPreview.Height - (iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca)) / 2;
			}
			
			// The pixel data is prepared from these sizes before the empty image is drawn, so both
			// use the new geometry.
			PripremiPodatkeoSlici();
			PraznaSlika();
		}

		public void CentrirajObjekat() {
			// Integer halves of the free space: a 30-wide object on a 96-wide display gets X 33,
			// and a 7-high one on 16 rows gets Y 4.
			if (Sloj > 0 && !displayobjects[Sloj].RollingText) {
				iXPomeranjeStari = displayobjects[Sloj].Xstart;
				iYPomeranjeStari = displayobjects[Sloj].Ystart;
				iXPomeranjeNovi = (iSirinaDispleja - displayobjects[Sloj].SirinaTeksta) / 2;
				iYPomeranjeNovi = (iVisinaDispleja - displayobjects[Sloj].VisinaTeksta) / 2;
				PomeriObjekat();
			}
		}

		public void RacunajTrajanje()
		{
			// Clearing first lets the method run repeatedly without duplicating objects. The copy
			// starts at 1 to leave out the background layer.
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
			// The loop runs from the last object to the first, so the lowest-indexed rolling or
			// blinking object sets RollingType and RollingSpeed last. A blinking object clears
			// RollingText, and a rolling one visited later sets it again.
			for (int i = TrenutniDO.Textobjects.Count - 1; i >= 0 ; i--)
			{
				if(TrenutniDO.Textobjects[i].RollingText)
				{
					TrenutniDO.RollingText = true;
					TrenutniDO.Blinking = false;
					TrenutniDO.RollingType = TrenutniDO.Textobjects[i].RollingType;
					TrenutniDO.RollingSpeed = TrenutniDO.Textobjects[i].RollingSpeed;

					// The panel's text width is the widest rolling object's width.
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
				// The steps of a roll are the display width plus the text width: 96 + 40 = 136.
				// They take the frame-count position of TrajanjeAnimPrelaza, with RollingSpeed in
				// the frame-rate position, as PropAnimation passes BrFrejmova and FrameRate.
				int iPom = iSirinaDispleja + TrenutniDO.SirinaTeksta;
				
				TrenutniDO.lblText.Text =  mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iPom, TrenutniDO.RollingSpeed, TrenutniDO.Loop) + " s";
			}
			else if(TrenutniDO.Blinking)
				TrenutniDO.lblText.Text =  mainform.TrajanjeSlike(TrenutniDO.Freeze * 2, TrenutniDO.Loop) + " s";
			else
				TrenutniDO.lblText.Text =  mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop) + " s";
		}

		void PomeriObjekat()
		{
		    var point = new KoordinataPiksela();
		    var x = 0;
		    var y = 0;
		    var xTemp = 0;
		    var yTemp = 0;
		    // Only the difference between new and old matters: old 10 and new 13 move the object 3
		    // columns right. For lines the X part is forced to 0, so they only move between rows.
		    var iSamoPromenaXstart = iXPomeranjeNovi - iXPomeranjeStari;
		    var iSamoPromenaYstart = iYPomeranjeNovi - iYPomeranjeStari;
		    if (displayobjects[Sloj].Tip == "HorizontalLine")
		        iSamoPromenaXstart = 0;
		    // With no difference nothing is redrawn, but the old/new pair is still synchronised at
		    // the end.
		    if (iSamoPromenaXstart != 0 | iSamoPromenaYstart != 0) {
		        bPomeranje = true;
		        // The redraw area is the old box grown by one pixel on each side and stretched in
		        // the move's direction, then clamped to the display. A box at X 10..19 moved by +3
		        // gives xs 9 and xe 23.
		        var xs = displayobjects[Sloj].Xstart - 1;
		        var ys = displayobjects[Sloj].Ystart - 1;
		        var xe = displayobjects[Sloj].Xend + 1;
		        var ye = displayobjects[Sloj].Yend + 1;
		        if (iSamoPromenaXstart > 0)
		            xe = xe + iSamoPromenaXstart;
		        if (iSamoPromenaXstart < 0)
		            xs = xs + iSamoPromenaXstart;
		        if (iSamoPromenaYstart > 0)
		            ye = ye + iSamoPromenaYstart;
		        if (iSamoPromenaYstart < 0)
		            ys = ys + iSamoPromenaYstart;
		        if (xs < 0)
		            xs = 0;
		        if (ys < 0)
		            ys = 0;
		        if (xs >= iSirinaDispleja)
		            xs = iSirinaDispleja - 1;
		        if (ys >= iVisinaDispleja)
		            ys = iVisinaDispleja - 1;
		        if (xe >= iSirinaDispleja)
		            xe = iSirinaDispleja - 1;
		        if (ye >= iVisinaDispleja)
		            ye = iVisinaDispleja - 1;
		        
		        // Uklanja se stara pozicija tacaka displeja
		        for (var i = 0; i < displayobjects[Sloj].Pixelcoordinates.Count; i++)
		        {
		            // All old cells of this layer are cleared to black before any new cell is set.
		            // Old and new positions overlap, so clearing after setting would erase part of
		            // the moved object.
		            x = displayobjects[Sloj].Pixelcoordinates[i].X;
		            y = displayobjects[Sloj].Pixelcoordinates[i].Y;

		            // Points outside the display are kept in the list but never painted, so moving
		            // the object back shows them again.
		            if (x < iSirinaDispleja & y < iVisinaDispleja & x >= 0 & y >= 0)
		            {
		                displaypixel[y, x].Boje[Sloj] = CrnaBojaBajtNiz;
		                displaypixel[y, x].Layers[Sloj] = false;
		            }
		        }

		        // Spisak se azurira u referentnu tacku objekta i posle se pozicionira na nove X i Y koordinate
		        for (var i = 0; i < displayobjects[Sloj].Pixelcoordinates.Count; i++)
		        {
		            // Every stored point, lit or black, is shifted by the same difference.
		            xTemp = displayobjects[Sloj].Pixelcoordinates[i].X + iSamoPromenaXstart;
		            yTemp = displayobjects[Sloj].Pixelcoordinates[i].Y + iSamoPromenaYstart;

		            point.X = xTemp;
		            point.Y = yTemp;

		            point.Boje = displayobjects[Sloj].Pixelcoordinates[i].Boje; // Read stari instance
		            displayobjects[Sloj].Pixelcoordinates[i] = point; // Write novi instance
		        }

		        // Postavlja se nova pozicija tacaka displeja
		        for (var i = 0; i < displayobjects[Sloj].Pixelcoordinates.Count; i++)
		        {
		            // The third pass paints the shifted points into this layer with their own
		            // colours and marks the layer as present in each cell.
		            x = displayobjects[Sloj].Pixelcoordinates[i].X;
		            y = displayobjects[Sloj].Pixelcoordinates[i].Y;

		            if (x < iSirinaDispleja & y < iVisinaDispleja & x >= 0 & y >= 0)
		            {
		                displaypixel[y, x].Boje[Sloj] = displayobjects[Sloj].Pixelcoordinates[i].Boje;
		                displaypixel[y, x].Layers[Sloj] = true;
		            }
		        }

		        // referentne koordinate objekta 
		        displayobjects[Sloj].Xstart = displayobjects[Sloj].Xstart + iSamoPromenaXstart;
		        // The box moves by the same difference, so its size is unchanged.
		        displayobjects[Sloj].Ystart = displayobjects[Sloj].Ystart + iSamoPromenaYstart;
		        displayobjects[Sloj].Xend = displayobjects[Sloj].Xend + iSamoPromenaXstart;
		        displayobjects[Sloj].Yend = displayobjects[Sloj].Yend + iSamoPromenaYstart;
		        iXPomeranjeStari = iXPomeranjeNovi;
		        iYPomeranjeStari = iYPomeranjeNovi;
		        // bPromenaSloja records whether this move is on a different layer from the
		        // previous move; SlojPred remembers that layer for the next call.
		        if (Sloj != SlojPred)
		            bPromenaSloja = true;
		        else
		            bPromenaSloja = false;
		        SlojPred = Sloj;
		        OsveziSlikuINVOKE(xs, ys, xe, ye);
		        ObeleziObjekat();
		        bPomeranje = false;
		    }
		    // Old is set to new even when nothing moved, so the next call measures from here.
		    iXPomeranjeStari = iXPomeranjeNovi;
		    iYPomeranjeStari = iYPomeranjeNovi;
		}

		void PripremiCrtanjeNakonResize() {
										
			// Runs only after the form has loaded. It keeps the current pitch iRazmak and
			// recomputes only dot size, offsets and panel size.
			if (bFormLoad) {
				
				// PRIPREMI VELIČINU <<PIXEL + RAZMAK>> PREMA VELIČINI PROZORA PREVIEW
				if (!bSegmentacijaDispleja) {
					var iSirovaVreDouble1 = iRazmak * 4d / 5d;
					iSirK = (int)Math.Floor(iSirovaVreDouble1);
					var iSirovaVreDouble2 = iSirK / 4.0;
					iSirR = (int)Math.Ceiling(iSirovaVreDouble2);
					if (iSirK == 0)
						iSirK = 1; // Ako je razmak 0 staviti 1
					
					// Centres the display in the outer panel less 8 pixels. A 500×200 panel with a
					// 96×16 display at pitch 5 gives (500 − 8 − 480)/2 = 6 and (200 − 8 − 80)/2 =
					// 56. A display larger than the panel starts at 0, because negative offsets
					// are raised to 0.
					iPocetnaX = (panelPreviewPodloga.Width - 8 - iSirinaDispleja * iRazmak) / 2;
					iPocetnaY = (panelPreviewPodloga.Height - 8 - iVisinaDispleja * iRazmak) / 2;
					if (iPocetnaX < 0)
						iPocetnaX = 0;
					if (iPocetnaY < 0)
						iPocetnaY = 0;
					
					// panelPreview is sized to the display plus an offset on both sides, 492×192
					// in the example.
					panelPreview.Size = new Size(iPocetnaX * 2 + iSirinaDispleja * iRazmak, iPocetnaY * 2 + iVisinaDispleja * iRazmak);
				}
				else {
					if (iSirinaSegmenta > 0)
						iBrojSegmenataPoSirini = (iSirinaDispleja - 1) / iSirinaSegmenta;
					else
						iBrojSegmenataPoSirini = 0;
					if (iVisinaSegmenta > 0)
						iBrojSegmenataPoVisini = (iVisinaDispleja - 1) / iVisinaSegmenta;
					else
						iBrojSegmenataPoVisini = 0;
					
					var iSirovaVreDouble1 = iRazmak * 4d / 5d;
					iSirK = (int)Math.Floor(iSirovaVreDouble1);
					var iSirovaVreDouble2 = iSirK / 4.0;
					iSirR = (int)Math.Ceiling(iSirovaVreDouble2);
					if (iSirK == 0)
						iSirK = 1; // Ako je razmak 0 staviti 1
					
					iSirinaRazdvajaca = (int)(dOdnosRazmakRazdvajac * (decimal)iRazmak);
					
					// Same centring as above, with the separators added to the display's size.
					iPocetnaX = (panelPreviewPodloga.Width - 8 - (iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca)) / 2;
					iPocetnaY = (panelPreviewPodloga.Height - 8 - (iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca)) / 2;
					if (iPocetnaX < 0)
						iPocetnaX = 0;
					if (iPocetnaY < 0)
						iPocetnaY = 0;
					
					panelPreview.Size = new Size(iPocetnaX * 2 + (iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca), iPocetnaY * 2 + (iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca));
				}
				
				PripremiPodatkeoSlici();
				if (!bSegmentacijaDispleja) {
					for (var i = 0; i < iSirinaDispleja; i++) {
						for (var j = 0; j < iVisinaDispleja; j++) {
							// Each cell's drawing position is its index times the pitch. duzina is
							// the dot size, so the gap between dots is the rest of the pitch.
							displaypixel[j, i].pixel.glX = i * iRazmak;
							displaypixel[j, i].pixel.glY = j * iRazmak;
							displaypixel[j, i].pixel.duzina = iSirK;
						}
					}
				}
				else {
					for (var i = 0; i < iSirinaDispleja; i++) {
						for (var j = 0; j < iVisinaDispleja; j++) {
							// One separator is added per finished segment: with segments of 6,
							// pitch 5 and separator 10, column 13 is at 13·5 + 2·10 = 85.
							if (iSirinaSegmenta > 0)
								displaypixel[j, i].pixel.glX = (i * iRazmak + (i / iSirinaSegmenta) * iSirinaRazdvajaca);
							else
								displaypixel[j, i].pixel.glX = i * iRazmak;
							if (iVisinaSegmenta > 0)
								displaypixel[j, i].pixel.glY = (j * iRazmak + (j / iVisinaSegmenta) * iSirinaRazdvajaca);
							else
								displaypixel[j, i].pixel.glY = j * iRazmak;
							displaypixel[j, i].pixel.duzina = iSirK;
						}
					}
				}
			}
			// Maximising selects the background layer, so no object stays selected after the
			// resize.
			if (WindowState == FormWindowState.Maximized) {
				Sloj = 0;
				SlojPred = 0;
			}
		}

		void CrtajLiniju() {
			
			// Drawing a line switches the preview tool to moving.
			alatka = IzborAlata.Pomeri;
			
			// A new layer appends a black, absent slot to every pixel. The slot lands at index
			// Sloj only if Sloj equals the previous count, as the callers set it.
			if(bNewLayer)
				for (var i = 0; i < iSirinaDispleja; i++) {
					for (var j = 0; j < iVisinaDispleja; j++) {
						displaypixel[j, i].Boje.Add(CrnaBojaBajtNiz);
						displaypixel[j, i].Layers.Add(false);
						displaypixel[j, i].Layer = displaypixel[j, i].Layers.Count - 1;
					}
				}
			else 
				for (var i = 0; i < iSirinaDispleja; i++) {
					for (var j = 0; j < iVisinaDispleja; j++) {
						// Redrawing an existing line first blanks its whole layer, because the
						// line may have changed rows or colour.
						displaypixel[j, i].Boje[Sloj] = CrnaBojaBajtNiz;
		                displaypixel[j, i].Layers[Sloj] = false;
					}
				}
			
			if (bNewLayer) {
				// INICIJALIZACIJA OBJEKTA
				displayobject = new DisplayObject();
				displayobjects.Add(displayobject);
				// A new line has no points yet. Its defaults are fixed, with full intensity 255
				// and the main window's pixel colour.
				displayobjects[Sloj].Pixelcoordinates = new List<KoordinataPiksela>();
				displayobjects[Sloj].Pixelcoordinates.Clear();
				
				// SetInitDisplayObject
				displayobjects[Sloj].Tip = "HorizontalLine";
				displayobjects[Sloj].Blinking = false;
				displayobjects[Sloj].RollingText = false;
				displayobjects[Sloj].RollingSpeed = 0;
				displayobjects[Sloj].RollingType = 0;
				displayobjects[Sloj].Zoom = 0;
				displayobjects[Sloj].FontIndex = 0;
				displayobjects[Sloj].Intenzitet = 255;
				displayobjects[Sloj].BojaObjekta[0] = mainform.BojaPiksela.R;
				displayobjects[Sloj].BojaObjekta[1] = mainform.BojaPiksela.G;
				displayobjects[Sloj].BojaObjekta[2] = mainform.BojaPiksela.B;
			} else {
				// An existing line keeps its object but loses its points, which Linija adds again.
				displayobjects[Sloj].Pixelcoordinates.Clear();
			}
			
			if (bNewLayer) {
				// A new line starts at row 0. A redrawn one keeps its row, and its end is reset to
				// the start so Linija can grow it again.
				displayobjects[Sloj].Xstart = 0;
				displayobjects[Sloj].Ystart = 0;
				displayobjects[Sloj].Xend = 0;
				displayobjects[Sloj].Yend = 0;
			} else {
				displayobjects[Sloj].Xend = displayobjects[Sloj].Xstart;
				displayobjects[Sloj].Yend = displayobjects[Sloj].Ystart;
			}
			
			Linija(displayobjects[Sloj].Ystart);
			OsveziSlikuINVOKE();
			ObeleziObjekat();
		}

		private void IfRTLLanguage()
		{
			// Left edges of the format lists and the text box are aligned with the font list, and
			// the text label with the font label.
			cmbFormatDatum.Left = cmbFont.Location.X;
			cmbFormatTemperatura.Left = cmbFont.Location.X;
			cmbFormatVreme.Left = cmbFont.Location.X;
			tbTextObjekta.Left = cmbFont.Location.X;
			labelText.Left = labelFont.Location.X;
		}

        /// <summary>
        /// Citanje slova iz fonta
        /// </summary>
        private void CitajSlovoizFonta(byte b, byte[] bFont, int xkoor, int ykoor, int iZoom)
        {
            // Set when the character has no data; then nothing is drawn and the pen does not
            // advance.
            bool bNemaSlova = false;

            // Bytes 0 and 1 of the font are the width and height. The text height is the font
            // height times (zoom + 1): 8 rows at zoom 1 give 16.
            iSirinaFonta = bFont[0];
            iVisinaFonta = bFont[1];
            iVisinaTeksta = iVisinaFonta * (iZoom + 1);


            // Widths 1–127 mean a fixed-width font. Width 0 and widths from 128 up mean the
            // proportional layout below.
            if (iSirinaFonta > 0 && iSirinaFonta < 128)
            {

                // Row bytes round the width up to whole bytes: 6 wide takes 1 byte and 12 wide
                // takes 2.
                int iBajtovaPoRedu = (int)Math.Ceiling((Decimal)iSirinaFonta / 8);
                byte[] bTemp = new byte[iVisinaFonta * iBajtovaPoRedu];
                for (int i = 0; i < iVisinaFonta; i++)
                {
                    // A glyph takes height × row bytes and glyphs start at offset 2 from code 32.
                    // For 6×8, code 65 starts at (65 − 32)·8 + 2 = 266. Codes below 32 and rows
                    // past the end of the data mark the character as missing.
                    if (b >= 32)
                    {
                        if ((b - 32) * iVisinaFonta * iBajtovaPoRedu + 2 + i * iBajtovaPoRedu < bFont.Length)
                        {
                            for (int k = 0; k < iBajtovaPoRedu; k++)
                            {
                                bTemp[i * iBajtovaPoRedu + k] = bFont[(b - 32) * iVisinaFonta * iBajtovaPoRedu + 2 + i * iBajtovaPoRedu + k];
                            }
                        }
                        else
                        {
                            bNemaSlova = true;
                        }
                    }
                    else
                    {
                        bNemaSlova = true;
                    }
                }

                if (!bNemaSlova)
                {
                    // The bit array holds one row, one bit per font column.
                    BitArray myBitArray = new BitArray(iBajtovaPoRedu * 8);

                    KoordinataPiksela displaycoordinates;
                    displaycoordinates = new KoordinataPiksela();

                    // Both writes go to this object's own layer slot, so other objects in the same
                    // cells are untouched.
                    int iLayerIndex = Sloj;
                    int iLayerListIndex = Sloj;

                    for (int j = 0; j < iVisinaFonta; j++)
                    {
                        

                        for (int i = 0; i < iSirinaFonta; i++)
                        {
                            // Pixels are read most significant bit first: column 9 is bit 7 − 1 =
                            // 6 of the row's second byte.
                            myBitArray.Set(i, (((bTemp[j * iBajtovaPoRedu + (i / 8)] >> (7 - (i % 8))) & 0x01) == 1 ? true : false));

                            if (myBitArray[i])
                            {
                                for (int m = 0; m < (iZoom + 1); m++)
                                {
                                    for (int n = 0; n < (iZoom + 1); n++)
                                    {
                                        displaycoordinates = new KoordinataPiksela();
                                        // Each font pixel becomes a (zoom + 1)² block. The X of a
                                        // character is the number of characters already placed
                                        // times the font width, scaled by zoom + 1 and offset by
                                        // xkoor.
                                        displaycoordinates.X = (iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m;
                                        displaycoordinates.Y = (iZoom + 1) * j + ykoor + n;
                                        displaycoordinates.Boje = displayobjects[Sloj].BojaObjekta;
                                        displayobjects[Sloj].Pixelcoordinates.Add(displaycoordinates);

                                        if ((displayobjects[Sloj].Xend < ((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m)) ||
                                            (displayobjects[Sloj].Yend < ((iZoom + 1) * j + ykoor + n)))
                                        {
                                            displayobjects[Sloj].Xend = (iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m;
                                            displayobjects[Sloj].Yend = (iZoom + 1) * j + ykoor + n;
                                        }


                                        // The point is stored even off the display, but only cells
                                        // inside the display are painted.
                                        if ((((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m) < iSirinaDispleja) &&
                                            (((iZoom + 1) * j + ykoor + n) < iVisinaDispleja) &&
                                                (((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m) >= 0) &&
                                                (((iZoom + 1) * j + ykoor + n) >= 0))
                                        {

                                            displaypixel[((iZoom + 1) * j + ykoor + n), ((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m)]
                                                    .Boje[iLayerIndex] = displayobjects[Sloj].BojaObjekta;
                                            displaypixel[((iZoom + 1) * j + ykoor + n), ((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m)]
                                                    .Layers[iLayerListIndex] =
                                                    true;

                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Unlit font pixels are stored and painted as black in this layer
                                // too, so the object covers its whole glyph box.
                                for (int m = 0; m < (iZoom + 1); m++)
                                {
                                    for (int n = 0; n < (iZoom + 1); n++)
                                    {
                                        displaycoordinates = new KoordinataPiksela();

                                        displaycoordinates.X = (iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m;
                                        displaycoordinates.Y = (iZoom + 1) * j + ykoor + n;
                                        displaycoordinates.Boje = CrnaBojaBajtNiz;
                                        displayobjects[Sloj].Pixelcoordinates.Add(displaycoordinates);

                                        if ((displayobjects[Sloj].Xend < ((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m)) ||
                                            (displayobjects[Sloj].Yend < ((iZoom + 1) * j + ykoor + n)))
                                        {
                                            displayobjects[Sloj].Xend = (iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m;
                                            displayobjects[Sloj].Yend = (iZoom + 1) * j + ykoor + n;
                                        }

                                        if ((((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m) < iSirinaDispleja) &&
                                            (((iZoom + 1) * j + ykoor + n) < iVisinaDispleja) &&
                                                (((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m) >= 0) &&
                                                (((iZoom + 1) * j + ykoor + n) >= 0))
                                        {
                                            displaypixel[((iZoom + 1) * j + ykoor + n), ((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m)]
                                                    .Boje[iLayerIndex] = CrnaBojaBajtNiz;
                                            displaypixel[((iZoom + 1) * j + ykoor + n), ((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + m)]
                                                    .Layers[iLayerListIndex] =
                                                    true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The fixed-width layout advances by counting characters, and the pen position
                    // follows from the count.
                    iRedniBrKar++;
                    iTrenutnaPozKar = (iZoom + 1) * iRedniBrKar * iSirinaFonta;
                }
            }
            else
            {
                // Here each row takes (width − 128) + 1 bytes, and width 0 gives one byte. Each
                // glyph record holds height × row bytes plus one byte at its end. For width 129
                // and height 16 that is 2 bytes per row and a 33-byte record, starting at (b −
                // 32)·33 + 2.
                int brojac = 1;

                if (iSirinaFonta >= 128)
                    brojac = (iSirinaFonta - 128) + 1;

                byte[] bTemp = new byte[iVisinaFonta * brojac];
                for (int i = 0; i < iVisinaFonta; i++)
                {
                    if (b >= 32)
                    {
                        if ((b - 32) * (iVisinaFonta * brojac + 1) + 2 + i * brojac < bFont.Length)
                        {
                            for (int k = 0; k < brojac; k++)
                            {
                                bTemp[i * brojac + k] = bFont[(b - 32) * (iVisinaFonta * brojac + 1) + 2 + i * brojac + k];
                            }
                        }
                        else
                        {
                            bNemaSlova = true;
                        }
                    }
                    else
                    {
                        bNemaSlova = true;
                    }
                }

                if (!bNemaSlova)
                {

                    // The record's last byte is the glyph's own width. It replaces iSirinaFonta as
                    // the number of columns drawn, so it must stay within row bytes × 8, the size
                    // of the bit array.
                    iSirinaFonta = bFont[(b - 32) * (iVisinaFonta * brojac + 1) + 2 + iVisinaFonta * brojac];
                    BitArray myBitArray = new BitArray(brojac * 8);

                    KoordinataPiksela displaycoordinates;
                    displaycoordinates = new KoordinataPiksela();

                    int iLayerIndex = Sloj;
                    int iLayerListIndex = Sloj;

                    for (int j = 0; j < iVisinaFonta; j++)
                    {
                        for (int i = 0; i < iSirinaFonta; i++)
                        {
                            myBitArray.Set(i, (((bTemp[j * brojac + (i / 8)] >> (7 - (i % 8))) & 0x01) == 1 ? true : false));

                            if (myBitArray[i])
                            {
                                for (int m = 0; m < (iZoom + 1); m++)
                                {
                                    for (int n = 0; n < (iZoom + 1); n++)
                                    {
                                        displaycoordinates = new KoordinataPiksela();
                                     
                                        // The proportional layout positions by the running pen X,
                                        // iTrenutnaPozKar, instead of a character count.
                                        displaycoordinates.X = iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m;
                                        displaycoordinates.Y = (iZoom + 1) * j + ykoor + n;
                                        
                                        displaycoordinates.Boje = displayobjects[Sloj].BojaObjekta;
                                        displayobjects[Sloj].Pixelcoordinates.Add(displaycoordinates);

                                        if ((displayobjects[Sloj].Xend < (iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m)) ||
                                            (displayobjects[Sloj].Yend < ((iZoom + 1) * j + ykoor + n)))
                                        {
                                            displayobjects[Sloj].Xend = iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m;
                                            displayobjects[Sloj].Yend = (iZoom + 1) * j + ykoor + n;
                                        }

                                        if (((iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m) < iSirinaDispleja) &&
                                            (((iZoom + 1) * j + ykoor + n) < iVisinaDispleja) &&
                                            ((iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m) >= 0) &&
                                            (((iZoom + 1) * j + ykoor + n) >= 0))
                                        {

                                            displaypixel[((iZoom + 1) * j + ykoor + n), (iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m)]
                                                    .Boje[iLayerIndex] = displayobjects[Sloj].BojaObjekta;
                                            displaypixel[((iZoom + 1) * j + ykoor + n), (iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m)]
                                                    .Layers[iLayerListIndex] =
                                                    true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int m = 0; m < (iZoom + 1); m++)
                                {
                                    for (int n = 0; n < (iZoom + 1); n++)
                                    {
                                        displaycoordinates = new KoordinataPiksela();

                                        displaycoordinates.X = iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m;    //i1
                                        displaycoordinates.Y = (iZoom + 1) * j + ykoor + n;   //j1
                                   
                                        displaycoordinates.Boje = CrnaBojaBajtNiz;
                                        displayobjects[Sloj].Pixelcoordinates.Add(displaycoordinates);

                                        if ((displayobjects[Sloj].Xend < (iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m)) ||
                                            (displayobjects[Sloj].Yend < ((iZoom + 1) * j + ykoor + n)))
                                        {
                                            displayobjects[Sloj].Xend = iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m;
                                            displayobjects[Sloj].Yend = (iZoom + 1) * j + ykoor + n;
                                        }

                                        if (((iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m) < iSirinaDispleja) &&
                                            (((iZoom + 1) * j + ykoor + n) < iVisinaDispleja) &&
                                            ((iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m) >= 0) &&
                                            (((iZoom + 1) * j + ykoor + n) >= 0))
                                        {
                                            displaypixel[((iZoom + 1) * j + ykoor + n), (iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m)]
                                                    .Boje[iLayerIndex] = CrnaBojaBajtNiz;
                                            displaypixel[((iZoom + 1) * j + ykoor + n), (iTrenutnaPozKar + (iZoom + 1) * i + xkoor + m)]
                                                    .Layers[iLayerListIndex] =
                                                    true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The pen advances by this glyph's own width times zoom + 1.
                    iTrenutnaPozKar = iTrenutnaPozKar + iSirinaFonta * (iZoom + 1);
                }
            }
        }

	    public static bool IsKeyPressed(Keys key)
	    {
	      // A key counts as down when every bit of keyDownBit is set in GetKeyState's result.
	      return((GetKeyState((short)key) & keyDownBit) == keyDownBit);
	    }

		/// <summary>
		/// Rebuilds TrenutniDO from the editor state: it copies the objects, reads the loop
		/// options, renders the panel image, sets the background media and computes the play time
		/// shown in lblText. Each call starts over, because Textobjects is cleared first.
		/// </summary>
		public void ObradiTekstPanel()
		{
			// As in RacunajTrajanje, the background layer is left out and each visible object is
			// copied field by field.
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
				txtobj.Zoom = displayobjects[j].Zoom;
				txtobj.FontIndex = displayobjects[j].FontIndex;
				txtobj.RollAndStop = displayobjects[j].RollAndStop;
				txtobj.BojaObjekta = displayobjects[j].BojaObjekta;
				txtobj.Intenzitet = displayobjects[j].Intenzitet;
				this.TrenutniDO.Textobjects.Add(txtobj);
			}
			// Freeze, Loop and LoopAfterWipe come from the form's fields, which must hold their
			// final values when this runs.
			TrenutniDO.Freeze = (int)numFreeze.Value;
			TrenutniDO.Loop = (int)numLoop.Value;
			TrenutniDO.LoopAfterWipe = cbLoopAfterWipe.Checked;

			SlikaTeksta();
			
			// A negative IndeksMedija means no background, and MediaFile is then left as it was.
			TrenutniDO.IndeksMedija = indeksPozadine;

			// The background's library file, from the list UcitajPozadinu read it from; the
			// project keeps a text panel's background only when MediaFile is set.
			if(TrenutniDO.IndeksMedija > -1)
				TrenutniDO.MediaFile = backgroundImageList[TrenutniDO.IndeksMedija].Path;
			
			/*Azuriranje osobina TrenutniDO*/
			TrenutniDO.SirinaTeksta = 0;
			TrenutniDO.RollingText = false;
			TrenutniDO.Blinking = false;
			// The same rule as RacunajTrajanje: the lowest-indexed rolling or blinking object sets
			// type and speed, and the widest rolling object sets the text width.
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

			

			// Rolling text takes display width plus text width as its step count. The extra
			// transition time is added only if LoopAfterWipe is on, Loop is at least 1 and a
			// transition precedes the panel.
			if(TrenutniDO.RollingText)
			{
				int iPom = iSirinaDispleja + TrenutniDO.SirinaTeksta;
				
				if((TrenutniDO.LoopAfterWipe == false) || (TrenutniDO.Loop <= 0) || (doPrelaz == null))
					TrenutniDO.lblText.Text =  mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iPom, TrenutniDO.RollingSpeed, TrenutniDO.Loop) + " s";
				else
				{
					// For a transition from media, a second TrajanjeAnimPrelaza result, built from
					// Loop − 1 and the frame count of that transition's animation, is added to the
					// panel's own time.
					if(doPrelaz.IndeksMedija >= 0)
					{
						double dUkupnoVreme = Double.Parse(mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iPom, TrenutniDO.RollingSpeed, TrenutniDO.Loop)) + Double.Parse(mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, (TrenutniDO.Loop - 1), mainform.iGifBrFrAnimacija[doPrelaz.IndeksMedija], doPrelaz.FrameRate));

						TrenutniDO.lblText.Text = Math.Round(dUkupnoVreme,4).ToString() + " s";
					}
					else if(doPrelaz.IndeksUgradjenogPrelaza < mainform.iEmbeddedWipeType.Length)
					{
						// Wipe type 0 moves across the display width and type 1 across the height.
						// Other type values leave lblText unchanged.
						if(mainform.iEmbeddedWipeType[doPrelaz.IndeksUgradjenogPrelaza] == 0)
						{
							string sTrajanjeFreeze = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iPom, TrenutniDO.RollingSpeed, TrenutniDO.Loop);
							// Type 0 counts the display width at the transition's frame rate for
							// Loop − 1 repeats: Loop 3 gives 2 repeats of 96 steps on a 96-wide
							// display.
							string sTrajanjeXpomeranja = mainform.TrajanjeAnimPrelaza(0, iSirinaDispleja, doPrelaz.FrameRate, (TrenutniDO.Loop - 1));
							double dUkupnoVreme = Double.Parse(sTrajanjeFreeze) + Double.Parse(sTrajanjeXpomeranja);
							TrenutniDO.lblText.Text = Math.Round(dUkupnoVreme, 4) + " s";
						}
						else if(mainform.iEmbeddedWipeType[doPrelaz.IndeksUgradjenogPrelaza] == 1)
						{
							string sTrajanjeFreeze = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iPom, TrenutniDO.RollingSpeed, TrenutniDO.Loop);
							// Type 1 is the same with the display height as the step count.
							string sTrajanjeYpomeranja = mainform.TrajanjeAnimPrelaza(0, iVisinaDispleja, doPrelaz.FrameRate, (TrenutniDO.Loop - 1));
							double dUkupnoVreme = Double.Parse(sTrajanjeFreeze) + Double.Parse(sTrajanjeYpomeranja);
							TrenutniDO.lblText.Text = Math.Round(dUkupnoVreme,4) + " s";
						}
					}
					else
						TrenutniDO.lblText.Text = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iPom, TrenutniDO.RollingSpeed, TrenutniDO.Loop) + " s";
				}
				
			}
			else if(TrenutniDO.Blinking)
			{
				// Blinking uses twice the freeze time, with the same transition cases as rolling
				// text.
				if((TrenutniDO.LoopAfterWipe == false) || (TrenutniDO.Loop <= 0) || (doPrelaz == null))
					TrenutniDO.lblText.Text =  mainform.TrajanjeSlike(TrenutniDO.Freeze * 2, TrenutniDO.Loop) + " s";
				else
				{
					if(doPrelaz.IndeksMedija >= 0)
					{
						double dUkupnoVreme = Double.Parse(mainform.TrajanjeSlike(TrenutniDO.Freeze * 2, TrenutniDO.Loop)) + Double.Parse(mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, (TrenutniDO.Loop - 1), mainform.iGifBrFrAnimacija[doPrelaz.IndeksMedija], doPrelaz.FrameRate));

						TrenutniDO.lblText.Text = Math.Round(dUkupnoVreme,4).ToString() + " s";
					}
					else if(doPrelaz.IndeksUgradjenogPrelaza < mainform.iEmbeddedWipeType.Length)
					{
						if(mainform.iEmbeddedWipeType[doPrelaz.IndeksUgradjenogPrelaza] == 0)
						{
							string sTrajanjeFreeze = mainform.TrajanjeSlike(TrenutniDO.Freeze * 2, TrenutniDO.Loop);
							string sTrajanjeXpomeranja = mainform.TrajanjeAnimPrelaza(0, iSirinaDispleja, doPrelaz.FrameRate, (TrenutniDO.Loop - 1));
							double dUkupnoVreme = Double.Parse(sTrajanjeFreeze) + Double.Parse(sTrajanjeXpomeranja);
							TrenutniDO.lblText.Text = Math.Round(dUkupnoVreme,4) + " s";
						}
						else if(mainform.iEmbeddedWipeType[doPrelaz.IndeksUgradjenogPrelaza] == 1)
						{
							string sTrajanjeFreeze = mainform.TrajanjeSlike(TrenutniDO.Freeze * 2, TrenutniDO.Loop);
							string sTrajanjeYpomeranja = mainform.TrajanjeAnimPrelaza(0, iVisinaDispleja, doPrelaz.FrameRate, (TrenutniDO.Loop - 1));
							double dUkupnoVreme = Double.Parse(sTrajanjeFreeze) + Double.Parse(sTrajanjeYpomeranja);
							TrenutniDO.lblText.Text = Math.Round(dUkupnoVreme,4) + " s";
						}
					}
					else
						TrenutniDO.lblText.Text = mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop) + " s";
				}
			}
			else
			{
				// Static panels take TrajanjeSlike with the plain freeze time, with the same
				// transition cases.
				if((TrenutniDO.LoopAfterWipe == false) || (TrenutniDO.Loop <= 0) || (doPrelaz == null))
					TrenutniDO.lblText.Text =  mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop) + " s";
				else
				{
					if(doPrelaz.IndeksMedija >= 0)
					{
						double dUkupnoVreme = Double.Parse(mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop)) + Double.Parse(mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, (TrenutniDO.Loop - 1), mainform.iGifBrFrAnimacija[doPrelaz.IndeksMedija], doPrelaz.FrameRate));

						TrenutniDO.lblText.Text = Math.Round(dUkupnoVreme,4).ToString() + " s";
					}
					else if(doPrelaz.IndeksUgradjenogPrelaza < mainform.iEmbeddedWipeType.Length)
					{
						if(mainform.iEmbeddedWipeType[doPrelaz.IndeksUgradjenogPrelaza] == 0)
						{
							string sTrajanjeFreeze = mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop);
							double dPom = Double.Parse(sTrajanjeFreeze);
							string sTrajanjeXpomeranja = mainform.TrajanjeAnimPrelaza(0, iSirinaDispleja, doPrelaz.FrameRate, (int)dPom);
							double dUkupnoVreme = Double.Parse(sTrajanjeFreeze) + Double.Parse(sTrajanjeXpomeranja);
							TrenutniDO.lblText.Text = Math.Round(dUkupnoVreme,4) + " s";
						}
						else if(mainform.iEmbeddedWipeType[doPrelaz.IndeksUgradjenogPrelaza] == 1)
						{
							string sTrajanjeFreeze = mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop);
							double dPom = Double.Parse(sTrajanjeFreeze);
							string sTrajanjeYpomeranja = mainform.TrajanjeAnimPrelaza(0, iVisinaDispleja, doPrelaz.FrameRate, (int)dPom);
							double dUkupnoVreme = Double.Parse(sTrajanjeFreeze) + Double.Parse(sTrajanjeYpomeranja);
							TrenutniDO.lblText.Text = Math.Round(dUkupnoVreme,4) + " s";
						}
					}
					else
						TrenutniDO.lblText.Text = mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop) + " s";
				}
			}
	
			// The name field becomes the timeline object's label text.
			TrenutniDO.Ime.Text = tbName.Text;
		}

		public void NumTextColorPromenaVrednosti()
        {
        	bNewLayer = false;
            
            // Each channel is the main pixel colour scaled by intensity/255, computed in decimal
            // and truncated. Intensity 128 with a main colour of (200, 100, 0) gives (100, 50, 0).
            displayobjects[Sloj].BojaObjekta[0] = (byte)((numTextColor.Value / 255) * (decimal)mainform.BojaPiksela.R);
            displayobjects[Sloj].BojaObjekta[1] = (byte)((numTextColor.Value / 255) * (decimal)mainform.BojaPiksela.G);
            displayobjects[Sloj].BojaObjekta[2] = (byte)((numTextColor.Value / 255) * (decimal)mainform.BojaPiksela.B);
            btnTextColor.BackColor = Color.FromArgb(displayobjects[Sloj].BojaObjekta[0],
                                                    displayobjects[Sloj].BojaObjekta[1],
                                                    displayobjects[Sloj].BojaObjekta[2]);
            
            // The raw field value is stored as the intensity, so the panel can be rebuilt from it.
            displayobjects[Sloj].Intenzitet = (byte)numTextColor.Value;
            
            if(displayobjects[Sloj].Tip != "HorizontalLine")
			{
				CrtajTekst();
            }
			else
			{
				CrtajLiniju();
			}
        }

		void Linija(int ykoor) {
		    // One point is added for each column of the display, all on row ykoor.
		    var point = new KoordinataPiksela();
		    // Crta se objekat u slojevima, arej sloj 0 je background layer i iscrtava se prazna slika background layer-a
		    // A svaki novi objekat se iscrtava u posebnom sloju - layeru
		    // Zbog provere koliziija potrebno je razlaziti sadrzaj svakog novog objekta, i stoga je potebno vrsiti promenu boje u odredjenom sloju
		    var il = Sloj;          // int of the new layer - used to Draw
		    var repLay = Sloj;      // Index of the layer - used for replace tha bool into each pixel
			for(var i = 0; i < iSirinaDispleja; i++)
			{
				point.X = i;
				point.Y = ykoor;
				// Each point gets a fresh three-byte array holding the object's colour.
				point.Boje = new byte[3];
				point.Boje[0] = displayobjects[Sloj].BojaObjekta[0];
				point.Boje[1] = displayobjects[Sloj].BojaObjekta[1];
				point.Boje[2] = displayobjects[Sloj].BojaObjekta[2];
				displayobjects[Sloj].Pixelcoordinates.Add(point);

				if (displayobjects[Sloj].Xend < i | displayobjects[Sloj].Yend < ykoor) {
				    // The box grows as the row is filled, so its end follows the last column
				    // drawn.
				    displayobjects[Sloj].Xend = i + 1;
				    displayobjects[Sloj].Yend = ykoor;
				}

				// Crta se objekat u slojevima, arej sloj 0 je background layer i iscrtava se prazna slika background layer-a
				// A svaki novi objekat se iscrtava u posebnom sloju - layeru
				// dakle da se izbegne da na isti sloj vec postoji crna boja displeja koja se koristi da brise prethodni objekat
				// potebno je kod kreiranja svakog novog objekta (NEW layera) na svaki BYTE odmah staviti određenu crnu boju
				// ZBOG PROVERE KOLIZIJA !!! - otud se slojevi u layerima provaeraju kod kolizija
				if (i < iSirinaDispleja & ykoor < iVisinaDispleja & i >= 0 & ykoor >= 0) {
				    // Cells are painted only when the row lies inside the display. A row outside
				    // it still stores its points but shows nothing.
				    displaypixel[ykoor, i].Boje[il] = point.Boje;
				    displaypixel[ykoor, i].Layers[repLay] = true;
				}
			}
		}


        /// <summary>
        /// Reads a font file of the library (.t004): the glyph data without the file's prefix and
        /// suffix, or null when the file does not exist.
        /// </summary>
        public byte[] UcitajFontuBajtNizNoviTip(string sFontFajl)
        {
            if (File.Exists(sFontFajl))
                return DMVFile.removePrefixAndSuffix(File.ReadAllBytes(sFontFajl));
            return null;
        }

        /// <summary>
        /// OK of the panel editor in the main window: the same as the form's OK button.
        /// </summary>
        public void btnOk()
        {
            btnOK_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// The text box's text goes to the selected text object, set from code rather than typed.
        /// </summary>
        public void textObjektaChanged()
        {
            // Same rule as typing into the box, but without the focus test or resizing the box.
            if (tbTextObjekta.Text.Length > 0 && cmbFont.SelectedIndex >= 0 && Sloj > 0)
            {
                bNewLayer = false;
                if (displayobjects[Sloj].Tip != "HorizontalLine")
                {
                    displayobjects[Sloj].Text = tbTextObjekta.Text;
                    displayobjects[Sloj].Encoding = codePage;
                    CrtajTekst();
                }
            }
        }

        /// <summary>
        /// numZoom's value goes to the selected text object, set from code rather than typed.
        /// </summary>
        public void zoomChanged()
        {
            // Same as the zoom field's ValueChanged, without the Entered test.
            if (Sloj > 0 && displayobjects[Sloj].Tip != "HorizontalLine")
            {
                bNewLayer = false;
                displayobjects[Sloj].Zoom = (int)numZoom.Value;
                displayobjects[Sloj].Encoding = codePage;
                CrtajTekst();
            }
        }

        /// <summary>
        /// Moves the selected object to numLeft, set from code rather than typed.
        /// </summary>
        public void numLeftChanged()
        {
            // Same difference-based move as numLeft_ValueChanged, without the Entered test. The
            // previous value is stored even when nothing moves.
            if (Sloj > 0 && displayobjects[Sloj].Tip != "HorizontalLine")
            {
                bNewLayer = false;
                iXPomeranjeStari = iNumLeftPredhodno;
                iXPomeranjeNovi = (int)numLeft.Value;
                iYPomeranjeNovi = iYPomeranjeStari;
                PomeriObjekat();
            }
            iNumLeftPredhodno = (int)numLeft.Value;
        }

        /// <summary>
        /// Moves the selected object (a line too) to numTop. With bSamoKadJeUnet the move happens
        /// only while the user is in the field, as for the field's own ValueChanged.
        /// </summary>
        public void numTopChanged(bool bSamoKadJeUnet)
        {
            // With false the move happens whatever field has focus. Either way the previous value
            // is stored for the next difference.
            if ((!bSamoKadJeUnet || bNumTopEntered) && Sloj > 0)
            {
                bNewLayer = false;
                iYPomeranjeStari = iNumTopPredhodno;
                iYPomeranjeNovi = (int)numTop.Value;
                iXPomeranjeNovi = iXPomeranjeStari;
                PomeriObjekat();
            }
            iNumTopPredhodno = (int)numTop.Value;
        }
    }
}
