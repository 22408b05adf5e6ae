/*
 * Manages the object layers of the display editor form: it loads saved text objects into the layer
 * model, adds time, date, temperature and horizontal line objects, and selects, moves, centres and
 * deletes them. It also sizes the preview grid. Each object sits in displayobjects at index Sloj,
 * and every displaypixel cell keeps an entry at that same index in its Boje and Layers lists, so
 * each add or remove here touches all of them together to keep indices aligned. Sloj is the
 * selected layer and SlojPred the one selected before it, and cmbObjects item n-1 stands for layer
 * n. The flags bNewLayer, bPromenaSloja and bPomeranje are set before the shared drawing calls and
 * cleared after them, so those calls know whether to append a layer or rewrite the current one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AviFile;

namespace DisplayStudio2011
{
	///-- BASE FORM FOR OBJECTS
	public partial class PropText : Form
	{ 
		// Get object(s) from opened project
		public void UcitajObjekte() {
		    // Rebuilds one layer per saved object. Sloj is raised once per object and then used to
		    // read back the caption, so displayobjects[Sloj] is the object just appended only when
		    // Sloj starts at displayobjects.Count - 1, for example 0 when only the layer 0 entry
		    // exists.
		    for (var i = 0; i < TrenutniDO.Textobjects.Count; i++) {
		        displayobject = new DisplayObject {
		            Pixelcoordinates = new List<KoordinataPiksela>(),
		            Blinking = TrenutniDO.Textobjects[i].Blinking,
		            FontIndex = TrenutniDO.Textobjects[i].FontIndex,
		            RollingSpeed = TrenutniDO.Textobjects[i].RollingSpeed,
		            RollingText = TrenutniDO.Textobjects[i].RollingText,
		            RollingType = TrenutniDO.Textobjects[i].RollingType,
		            Text = TrenutniDO.Textobjects[i].Text
		        };
		        // The encoding is copied from iFontEncodings only when the stored font index falls
		        // inside that list; otherwise the object keeps the encoding it was created with.
		        if (TrenutniDO.Textobjects[i].FontIndex < iFontEncodings.Count) displayobject.Encoding = iFontEncodings[TrenutniDO.Textobjects[i].FontIndex];
		        displayobject.Tip = TrenutniDO.Textobjects[i].Tip;
		        displayobject.Xstart = TrenutniDO.Textobjects[i].Xpoz;
		        displayobject.Ystart = TrenutniDO.Textobjects[i].Ypoz;
		        displayobject.Zoom = TrenutniDO.Textobjects[i].Zoom;
		        displayobject.RollAndStop = TrenutniDO.Textobjects[i].RollAndStop;
		        displayobject.BojaObjekta = TrenutniDO.Textobjects[i].BojaObjekta;
		        displayobject.Intenzitet = TrenutniDO.Textobjects[i].Intenzitet;
		        
		        displayobjects.Add(displayobject);
		        
		        // Appends a black, unset entry to every pixel so that each pixel's Boje and Layers
		        // lists grow in step with displayobjects and index Sloj exists before drawing.
		        for (var k = 0; k < iSirinaDispleja; k++) {
		            for (var l = 0; l < iVisinaDispleja; l++) {
		                displaypixel[l, k].Boje.Add(CrnaBojaBajtNiz);
		                displaypixel[l, k].Layers.Add(false);
		            }
		        }
		        
		        // bNewLayer is false because the layer was already appended above; CrtajLiniju
		        // then resets and reuses layer Sloj instead of adding another one.
		        bPromenaSloja = true;
		        bNewLayer = false;
		        Sloj++;
		        
		        // An object whose Tip is "HorizontalLine" is redrawn as a full-width line; every
		        // other Tip goes through text drawing with the default encoding.
		        if (displayobject.Tip == "HorizontalLine")
		            CrtajLiniju();
		        else {
		            enkoding = defaultEnkoding;
		            CrtajTekst();
		        }
		        
		        cmbObjects.Items.Add("Object " + Sloj + " - " + displayobjects[Sloj].Tip);
		    }
		    
		    // After loading, layer 1 and combo index 0 (the first loaded object) are selected, and
		    // the move and layer-change flags are cleared.
		    if (TrenutniDO.Textobjects.Count > 0) {
		        Sloj = 1;
		        ObeleziObjekat();
		        if (cmbObjects.Items.Count > 0)
		            cmbObjects.SelectedIndex = 0;
		        bPomeranje = false;
		        bPromenaSloja = false;
		    }
		}
		
		// SELECT LAYER
		void cmbObjects_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SlojPred 0 means nothing was selected before, so there is no highlight to wipe. The
			// previous bounds are widened by one pixel on each side and clamped; for example
			// Xstart 0 gives xs -1, which is clamped to 0.
			if (SlojPred > 0) {
				
				// Wipe old rectangle
				var xs = displayobjects[SlojPred].Xstart - 1;
				var ys = displayobjects[SlojPred].Ystart - 1;
				var xe = displayobjects[SlojPred].Xend + 1;
				var ye = displayobjects[SlojPred].Yend + 1;
				if (xs < 0) xs = 0;
				if (ys < 0) ys = 0;
				if (xs >= iSirinaDispleja) xs = iSirinaDispleja - 1;
				if (ys >= iVisinaDispleja) ys = iVisinaDispleja - 1;
				if (xe >= iSirinaDispleja) xe = iSirinaDispleja - 1;
				if (ye >= iVisinaDispleja) ye = iVisinaDispleja - 1;
				
				// If the object is a rolling text
				// redraw the refreshed object (full rolling) + finally the rectangle
				if (displayobjects[SlojPred].RollingText)
					OsveziSlikuINVOKE(xs, ys, iSirinaDispleja - 1, ye);
				else
					OsveziSlikuINVOKE(xs, ys, xe, ye);
			}
			// Combo index 0 maps to layer 1 because layer 0 has no combo item.
			Sloj = cmbObjects.SelectedIndex + 1;
			ObeleziObjekat();
			SlojPred = Sloj;
						
			// The speed and type combos can only be used while rolling is checked.
			cmbRollingSpeed.Enabled = cbRolling.Checked;
			cmbRollingType.Enabled = cbRolling.Checked;
		}
		
		/// <summary>
		/// Removes the selected object by taking out combo item Sloj-1, displayobjects entry Sloj,
		/// and entry Sloj of every pixel's Boje and Layers, so higher layers shift down by one in
		/// all three places. With no combo selection the index is -1, so Sloj is 0 and nothing is
		/// removed. Reselecting item 0 fires cmbObjects_SelectedIndexChanged, which sets Sloj back
		/// to 1.
		/// </summary>
		void btnUkloniTekst_Click(object sender, EventArgs e)
		{
			Sloj = cmbObjects.SelectedIndex + 1;
			if (Sloj > 0) {
				cmbObjects.Items.RemoveAt(Sloj - 1);
				displayobjects.RemoveAt(Sloj);
				for (var i = 0; i < iSirinaDispleja; i++) {
					for (var j = 0; j < iVisinaDispleja; j++) {
						displaypixel[j, i].Boje.RemoveAt(Sloj);
						displaypixel[j, i].Layers.RemoveAt(Sloj);
					}
				}
				Sloj = 0;
				SlojPred = 0;
				OsveziSlikuINVOKE();
				if (cmbObjects.Items.Count > 0)
					cmbObjects.SelectedIndex = 0;
			}
			// When only the layer 0 entry is left, the properties panel is hidden.
			if(displayobjects.Count == 1)
				gbPanelObjectProperties.Visible = false;
		}
		
		void PropText_KeyDown(object sender, KeyEventArgs e)
		{
			// Brisanje objekta
			if (panelPreview.Focused)
			{
				// Delete does the same three-way removal as btnUkloniTekst_Click, but only while
				// the preview has focus and a layer is selected. It does not reselect a combo
				// item, so Sloj stays 0.
				if (e.KeyData == Keys.Delete && Sloj > 0) {
					cmbObjects.Items.RemoveAt(Sloj - 1);
					displayobjects.RemoveAt(Sloj);
					for (var i = 0; i < iSirinaDispleja; i++) {
						for (var j = 0; j < iVisinaDispleja; j++) {
							displaypixel[j, i].Boje.RemoveAt(Sloj);
							displaypixel[j, i].Layers.RemoveAt(Sloj);
						}
					}
					Sloj = 0;
					SlojPred = 0;
					OsveziSlikuINVOKE();
					ObeleziObjekat();
				}
			}

			// Escape closes the form whatever control has focus.
			if (e.KeyData == Keys.Escape)
				Close();
		}
	
		// Detect key combination
	    void PropText_KeyPress(object sender, KeyPressEventArgs e)
		{
	    	// When Shift, Ctrl and V are held down together, an about-author message box is shown.
	    	if ((IsKeyPressed(Keys.ShiftKey)) && (IsKeyPressed(Keys.ControlKey)) && (IsKeyPressed(Keys.V)) ) {
	    		MessageBox.Show("This software was made by John Example" + "\n" + "Овај програм је створио Џон Пример","About author - О ствараоцу",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);	    	}
	    }
	    /// <summary>
	    /// A key counts as pressed when bit 128 of the value returned by GetKeyState is set.
	    /// </summary>
	    public static bool IsKeyPressed(Keys key)
	    {
	      return((GetKeyState((short)key) & 128) == 128);
	    }
		
		
		// Resize EVENT - panelPodloga
		void panelPreviewPodloga_Resize(object sender, EventArgs e)
		{
			PripremiCrtanjeNakonResize();
		}
		// PRIPREMA CRTANJA NAKON RESIZE
		void PripremiCrtanjeNakonResize() {
										
			// Layout only runs once bFormLoad is set, and it uses the iRazmak pitch already
			// computed. Pixel size iSirK is 4/5 of the pitch rounded down, and the gap iSirR is a
			// quarter of iSirK rounded up; for example pitch 10 gives 8 and 2.
			if (bFormLoad) {
				
				// PRIPREMI VELIČINU <<PIXEL + RAZMAK>> PREMA VELIČINI PROZORA PREVIEW
				if (!bSegmentacijaDispleja) {
					var iSirovaVreDouble1 = iRazmak * 4d / 5d;
					iSirK = (int)Math.Floor(iSirovaVreDouble1);
					var iSirovaVreDouble2 = iSirK / 4.0;
					iSirR = (int)Math.Ceiling(iSirovaVreDouble2);
					// The gap is computed before this floor applies, so pitch 1 gives iSirK 0,
					// then iSirR 0, then iSirK 1.
					if (iSirK == 0)
						iSirK = 1; // Ako je razmak 0 staviti 1
					
					// Centres the grid in the host panel after subtracting 8 px. Negative offsets
					// are clamped to 0, so a grid larger than the host makes panelPreview larger
					// than the host.
					iPocetnaX = (panelPreviewPodloga.Width - 8 - iSirinaDispleja * iRazmak) / 2;
					iPocetnaY = (panelPreviewPodloga.Height - 8 - iVisinaDispleja * iRazmak) / 2;
					if (iPocetnaX < 0)
						iPocetnaX = 0;
					if (iPocetnaY < 0)
						iPocetnaY = 0;
					
					panelPreview.Size = new Size(iPocetnaX * 2 + iSirinaDispleja * iRazmak, iPocetnaY * 2 + iVisinaDispleja * iRazmak);
				}
				else {
					// Separators between segments are counted as (size-1)/segment; for example 96
					// columns with 32-column segments gives 95/32 = 2 separators, so no separator
					// follows the last segment. A segment size of 0 means no separators.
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
					
					// The separator width is the ratio times the pitch, truncated; for example a
					// ratio of 0.5 and pitch 10 gives 5.
					iSirinaRazdvajaca = (int)(dOdnosRazmakRazdvajac * (decimal)iRazmak);
					
					iPocetnaX = (panelPreviewPodloga.Width - 8 - (iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca)) / 2;
					iPocetnaY = (panelPreviewPodloga.Height - 8 - (iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca)) / 2;
					if (iPocetnaX < 0)
						iPocetnaX = 0;
					if (iPocetnaY < 0)
						iPocetnaY = 0;
					
					panelPreview.Size = new Size(iPocetnaX * 2 + (iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca), iPocetnaY * 2 + (iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca));
				}
				
				// Each pixel's top-left offset inside the panel is its column or row times the
				// pitch, and its drawn size is iSirK.
				PripremiPodatkeoSlici();
				if (!bSegmentacijaDispleja) {
					for (var i = 0; i < iSirinaDispleja; i++) {
						for (var j = 0; j < iVisinaDispleja; j++) {
							displaypixel[j, i].pixel.glX = i * iRazmak;
							displaypixel[j, i].pixel.glY = j * iRazmak;
							displaypixel[j, i].pixel.duzina = iSirK;
						}
					}
				}
				else {
					for (var i = 0; i < iSirinaDispleja; i++) {
						for (var j = 0; j < iVisinaDispleja; j++) {
							// With segmentation, each separator crossed adds its width; for
							// example column 40, segment 32, pitch 10 and separator 5 give 400 +
							// 1*5 = 405.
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
			// Maximizing clears the current and previous selection, so the next selection change
			// skips wiping an old highlight.
			if (WindowState == FormWindowState.Maximized) {
				Sloj = 0;
				SlojPred = 0;
			}
		}
		// Resize EVENT - panelPreview
		void panelPreview_Resize(object sender, EventArgs e)
		{
			
		}
		
		
		// Editor - klik na dugme za dodavanje TIME teksta
		void btnVreme_Click(object sender, EventArgs e)
		{
			// Flags are set so the drawing call appends a new layer, and Sloj is set to
			// displayobjects.Count, which is the index the new object gets. Selecting the new
			// combo item fires the selection handler, which highlights it. The flags are then
			// cleared and the object is centred.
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
		// Editor - klik na dugme za dodavanje DATE teksta
		void btnDatum_Click(object sender, EventArgs e)
		{
			// Follows the same sequence as btnVreme_Click, for a date object.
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
			cmbFormatDatum.Focus();
		}
		// Editor - klik na dugme za dodavanje TEMPERATURE teksta
		void btnTemperatura_Click(object sender, EventArgs e)
		{
			// Follows the same sequence as btnVreme_Click, for a temperature object.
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
		
		
		// Podesavanje enkodinga za string iz CULTURE trenutnog vrha ulaza(ИНПУТА)
		void PodesiEnkodingSaTastature() {
			// Takes the ANSI code page of the current keyboard input culture and keeps it in
			// codePage for later text edits. Code page 0, which cultures without an ANSI code page
			// report, falls back to UTF-8.
			var currLCID = new CultureInfo(InputLanguage.CurrentInputLanguage.Culture.LCID);
			codePage = currLCID.TextInfo.ANSICodePage;
			enkoding = codePage.Equals(0) ? System.Text.Encoding.UTF8 : System.Text.Encoding.GetEncoding(codePage);
		}
		
		// Podesavanje enkodinga za fontove
		void PodesiEnkodingIzObjekta(int codePageObject) {
			// Applies the same 0-means-UTF-8 rule to a code page supplied by the caller.
			enkoding = codePageObject.Equals(0) ? System.Text.Encoding.UTF8 : System.Text.Encoding.GetEncoding(codePageObject);
		}
						
		
		// Editor - klik na dugme za dodavanje LINIJE
		void btnLinija_Click(object sender, EventArgs e)
		{
			// Follows the same sequence as the text buttons but does not centre. Focus goes to
			// numTop because PomeriObjekat ignores horizontal moves for lines.
			bPromenaSloja = true;
			bNewLayer = true;
			tipteksta = PropText.TipTeksta.HorizontalnaLinija;
			Sloj = displayobjects.Count;
			CrtajLiniju();
			
			cmbObjects.Items.Add("Object " + Sloj + " - " + sObjectHorizontalLine);
			cmbObjects.SelectedIndex = cmbObjects.Items.Count - 1;
			
			bPomeranje = false;
			bPromenaSloja = false;
			numTop.Focus();
		}
		void CrtajLiniju() {
			
			alatka = IzborAlata.Pomeri;
			
			// A new layer appends a black, unset entry to every pixel and points each pixel's
			// Layer at the new top index. An existing layer is reset to black and unset in every
			// pixel so the line is drawn again from scratch.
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
						displaypixel[j, i].Boje[Sloj] = CrnaBojaBajtNiz;
		                displaypixel[j, i].Layers[Sloj] = false;
					}
				}
			
			// A new line takes default settings, full intensity and the main form's current pixel
			// colour.
			if (bNewLayer) {
				// INICIJALIZACIJA OBJEKTA
				displayobject = new DisplayObject();
				displayobjects.Add(displayobject);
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
				displayobjects[Sloj].Pixelcoordinates.Clear();
			}
			
			// A new line starts at 0,0. An existing line keeps Ystart, and its end bounds collapse
			// onto the start so Linija can grow them again.
			if (bNewLayer) {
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
		/// <summary>
		/// Draws a line across every column on row ykoor into layer Sloj and records each point in
		/// Pixelcoordinates.
		/// </summary>
		void Linija(int ykoor) {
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
				// Each point gets its own colour array copied from BojaObjekta, and the pixel's
				// Boje entry refers to that same array.
				point.Boje = new byte[3];
				point.Boje[0] = displayobjects[Sloj].BojaObjekta[0];
				point.Boje[1] = displayobjects[Sloj].BojaObjekta[1];
				point.Boje[2] = displayobjects[Sloj].BojaObjekta[2];
				displayobjects[Sloj].Pixelcoordinates.Add(point);

				// The bounds grow whenever i passes Xend. Starting from Xend 0, i=1 sets it to 2,
				// i=2 leaves it, and i=3 sets it to 4. Yend takes ykoor on the first growth.
				if (displayobjects[Sloj].Xend < i | displayobjects[Sloj].Yend < ykoor) {
				    displayobjects[Sloj].Xend = i + 1;
				    displayobjects[Sloj].Yend = ykoor;
				}

				// Crta se objekat u slojevima, arej sloj 0 je background layer i iscrtava se prazna slika background layer-a
				// A svaki novi objekat se iscrtava u posebnom sloju - layeru
				// dakle da se izbegne da na isti sloj vec postoji crna boja displeja koja se koristi da brise prethodni objekat
				// potebno je kod kreiranja svakog novog objekta (NEW layera) na svaki BYTE odmah staviti određenu crnu boju
				// ZBOG PROVERE KOLIZIJA !!! - otud se slojevi u layerima provaeraju kod kolizija
				if (i < iSirinaDispleja & ykoor < iVisinaDispleja & i >= 0 & ykoor >= 0) {
				    // Points outside the display are still recorded in Pixelcoordinates but are
				    // not painted, so a later move can bring them back onto the grid.
				    displaypixel[ykoor, i].Boje[il] = point.Boje;
				    displaypixel[ykoor, i].Layers[repLay] = true;
				}
			}
		}
		
		// READ FONT
		public byte[] UcitajFontuBajtNiz(string sFontFajl)
		{
			// The path is plain concatenation, so sAppFolder must end with its own separator. The
			// method returns the whole file, or null when the file does not exist, and the int
			// cast limits it to files under 2 GB.
			if(File.Exists(sAppFolder + sFontFajl))
			{
				var fs = new FileStream(sAppFolder + sFontFajl, FileMode.Open, FileAccess.Read);
				var r = new BinaryReader(fs);
				var length = fs.Length;
				var rb = new byte[(int) length];
				rb = r.ReadBytes((int) length);
				r.Close();
				fs.Dispose();

				return rb;
			}
			return null;
		}
		
		/// <summary>
		/// The rename is done as a move and does nothing when the source file does not exist.
		/// </summary>
		void FileRename(string FilepathOld, string FilepathNew) {
			var fi = new FileInfo(FilepathOld);
			if (fi.Exists) {
				fi.MoveTo(FilepathNew); // .MoveTo() = .rename();
			}
		}
		
		void PropText_Shown(object sender, EventArgs e)
		{
			// Gives the preview focus on show so that Delete reaches PropText_KeyDown.
			panelPreview.Focus();
		}
		
		/// <summary>
		/// Pitch is the smaller of width/columns and height/rows, using integer division, so
		/// display dimensions must be nonzero. It is then rebuilt as iSirK+iSirR; for example 7
		/// gives 5+2 = 7 and 13 gives 10+3 = 13, while 0 becomes 1+0 = 1.
		/// </summary>
		public void PripremiPrikazDispleja() {
			if (!bSegmentacijaDispleja) {
				var iSirovaVreInt1 = panelPreview.Width / iSirinaDispleja;
				var iSirovaVreInt2 = panelPreview.Height / iVisinaDispleja;
				iRazmak = Math.Min(iSirovaVreInt1, iSirovaVreInt2);
				
				var iSirovaVreDouble1 = iRazmak * 4d / 5d;
				iSirK = (int)Math.Floor(iSirovaVreDouble1);
				var iSirovaVreDouble2 = iSirK / 4.0;
				iSirR = (int)Math.Ceiling(iSirovaVreDouble2);
				if (iSirK == 0)
					iSirK = 1; // Ako je razmak 0 staviti 1
				
				iRazmak = iSirK + iSirR;
				// Centres the grid with no margin and no clamping, unlike the resize path.
				iPocetnaX = (panelPreview.Width - iSirinaDispleja * iRazmak) / 2;
				iPocetnaY = (panelPreview.Height - iVisinaDispleja * iRazmak) / 2;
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
				
				// Separators are counted in pitch units when dividing: ratio times the separator
				// count, truncated and added to the pixel count.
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
				
				iSirinaRazdvajaca = (int)(dOdnosRazmakRazdvajac * (decimal)iRazmak);
				
				
				iPocetnaX = (panelPreview.Width - (iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca)) / 2;
				iPocetnaY = (panelPreview.Height - (iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca)) / 2;
			}
			
			// Prepares the pixel data and then draws the blank image, both with the new geometry.
			PripremiPodatkeoSlici();
			PraznaSlika();
		}
		
		// POMERI OBJEKAT UZ ODABRANE STRELICE (NORMALNE ILI TRIPUT)
		void PomeriObjekat()
		{
		    // Moves layer Sloj by iXPomeranjeNovi-iXPomeranjeStari and
		    // iYPomeranjeNovi-iYPomeranjeStari, which callers set beforehand. Lines ignore the X
		    // delta. A zero delta still syncs Stari to Novi.
		    var point = new KoordinataPiksela();
		    var x = 0;
		    var y = 0;
		    var xTemp = 0;
		    var yTemp = 0;
		    var iSamoPromenaXstart = iXPomeranjeNovi - iXPomeranjeStari;
		    var iSamoPromenaYstart = iYPomeranjeNovi - iYPomeranjeStari;
		    if (displayobjects[Sloj].Tip == "HorizontalLine")
		        iSamoPromenaXstart = 0;
		    if (iSamoPromenaXstart != 0 | iSamoPromenaYstart != 0) {
		        bPomeranje = true;
		        // The refresh rectangle covers the old bounds plus one pixel, stretched in the
		        // direction of the move; for example Xstart 10, Xend 20 and a move of +5 give xs 9
		        // and xe 26.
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
		            x = displayobjects[Sloj].Pixelcoordinates[i].X;
		            y = displayobjects[Sloj].Pixelcoordinates[i].Y;

		            if (x < iSirinaDispleja & y < iVisinaDispleja & x >= 0 & y >= 0)
		            {
		                displaypixel[y, x].Boje[Sloj] = CrnaBojaBajtNiz;
		                displaypixel[y, x].Layers[Sloj] = false;
		            }
		        }

		        // Spisak se azurira u referentnu tacku objekta i posle se pozicionira na nove X i Y koordinate
		        for (var i = 0; i < displayobjects[Sloj].Pixelcoordinates.Count; i++)
		        {
		            xTemp = displayobjects[Sloj].Pixelcoordinates[i].X + iSamoPromenaXstart;
		            yTemp = displayobjects[Sloj].Pixelcoordinates[i].Y + iSamoPromenaYstart;

		            point.X = xTemp;
		            point.Y = yTemp;

		            point.Boje = displayobjects[Sloj].Pixelcoordinates[i].Boje; // Read stari instance
		            // The list entry is replaced whole, and it carries the same colour array as
		            // before.
		            displayobjects[Sloj].Pixelcoordinates[i] = point; // Write novi instance
		        }

		        // Postavlja se nova pozicija tacaka displeja
		        for (var i = 0; i < displayobjects[Sloj].Pixelcoordinates.Count; i++)
		        {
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
		        displayobjects[Sloj].Ystart = displayobjects[Sloj].Ystart + iSamoPromenaYstart;
		        displayobjects[Sloj].Xend = displayobjects[Sloj].Xend + iSamoPromenaXstart;
		        displayobjects[Sloj].Yend = displayobjects[Sloj].Yend + iSamoPromenaYstart;
		        iXPomeranjeStari = iXPomeranjeNovi;
		        iYPomeranjeStari = iYPomeranjeNovi;
		        // Records whether this move targets a different layer from the last one, then
		        // remembers the layer in SlojPred.
		        if (Sloj != SlojPred)
		            bPromenaSloja = true;
		        else
		            bPromenaSloja = false;
		        SlojPred = Sloj;
		        OsveziSlikuINVOKE(xs, ys, xe, ye);
		        ObeleziObjekat();
		        bPomeranje = false;
		    }
		    iXPomeranjeStari = iXPomeranjeNovi;
		    iYPomeranjeStari = iYPomeranjeNovi;
		}
		void btnCenterObject_Click(object sender, EventArgs e)
		{
			CentrirajObjekat();
		}
		
		// Centriraj objekat
		public void CentrirajObjekat() {
			// Skips layer 0 and rolling text. The new start is (display - text size)/2; for
			// example 96 columns and a 40-wide text give 28. Lines only move vertically.
			if (Sloj > 0 && !displayobjects[Sloj].RollingText) {
				iXPomeranjeStari = displayobjects[Sloj].Xstart;
				iYPomeranjeStari = displayobjects[Sloj].Ystart;
				iXPomeranjeNovi = (iSirinaDispleja - displayobjects[Sloj].SirinaTeksta) / 2;
				iYPomeranjeNovi = (iVisinaDispleja - displayobjects[Sloj].VisinaTeksta) / 2;
				PomeriObjekat();
			}
		}
		
		void tbTextObjekta_Validating(object sender, CancelEventArgs e)
		{
			// Empty text is replaced by "Text" and redrawn with the code page last taken from the
			// keyboard.
			if(tbTextObjekta.Text.Length == 0)
			{
				tbTextObjekta.Text = "Text";
				displayobjects[Sloj].Text = tbTextObjekta.Text;
				displayobjects[Sloj].Encoding = codePage;
				CrtajTekst();
			}
		}
		void numTop_Validating(object sender, CancelEventArgs e)
		{ 
		}
		void numLeft_Validating(object sender, CancelEventArgs e)
		{
		}
		
		void numLeft_Enter(object sender, EventArgs e)
		{
			// The Enter handlers keep the entered flags mutually exclusive; each Leave handler
			// clears only its own flag.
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
			bNumLeftEntered = false;
		}
		void numTop_Leave(object sender, EventArgs e)
		{
			bNumTopEntered = false;
		}
		void numZoom_Leave(object sender, EventArgs e)
		{
			bNumZoomEntered = false;
		}
		void button1_Click(object sender, EventArgs e)
		{
		}
		void textBox1_TextChanged(object sender, EventArgs e)
		{}
		void tbTextObjekta_Leave(object sender, EventArgs e)
		{
			// Collapses the text box to the font combo's height on leave.
			tbTextObjekta.Height = cmbFont.Height;
		}
		void tbTextObjekta_Enter(object sender, EventArgs e)
		{
			// On enter the text box grows to fit the wrapped text: it is measured at the client
			// width with unlimited height, then the border height and 3 px are added. For example
			// a 60 px text with 4 px borders gives 67. The height is capped so the box ends 10 px
			// above the bottom of the form's client area.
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
				
		void panelPreviewPodloga_MouseDown(object sender, MouseEventArgs e)
		{
			// Clicking or scrolling the host returns focus to the preview so that its keys keep
			// working.
			panelPreview.Focus();
		}
		// Prevents panelPreview focus when scrolling
		void panelPreviewPodloga_Scroll(object sender, ScrollEventArgs e)
		{
			panelPreview.Focus();
		}
		
		
		void cmbRollingType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Acts only on user changes, because programmatic SelectedIndex changes fire while the
			// combo is not focused. Types 0-1 move the object to the left edge, or stretch its
			// bounds to the right edge when it is already there. Types 2-3 move it to the top row.
			// Types 4-5 move it to 0,0. Types 6-7 move it to the left edge and the bottom rows;
			// for example 32 rows and 16-high text give Y 16.
			if (cmbRollingType.Focused) {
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
							iXPomeranjeStari = (Int32)numLeft.Value;
							iXPomeranjeNovi = 0;
							// Setting Novi equal to Stari makes the Y delta zero, so only X moves.
							iYPomeranjeNovi = iYPomeranjeStari;
							PomeriObjekat();
							numLeft.Value = 0;
							bNewLayer = false;
						} else {
							displayobjects[Sloj].Xend = iSirinaDispleja - 1;
							displayobjects[Sloj].Yend = displayobjects[Sloj].Ystart + displayobjects[Sloj].VisinaTeksta - 1;
							OsveziSlikuINVOKE();
							ObeleziObjekat();
						}
					// RESETUJ VISINU OBJEKTA
					} else if (cmbRollingType.SelectedIndex <= 3) {
						// hide the object
						if (numTop.Value != 0) {
							iYPomeranjeStari = (Int32)numTop.Value;
							iYPomeranjeNovi = 0;
							iXPomeranjeNovi = iXPomeranjeStari;
							PomeriObjekat();
							numTop.Value = 0;
							bNewLayer = false;
						} else {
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

		
		void cbRollAndStop_CheckedChanged(object sender, EventArgs e)
		{
			// Only user changes to objects that are not lines are stored.
			if (cbRollAndStop.Focused && displayobjects[Sloj].Tip != "HorizontalLine") {
				displayobjects[Sloj].RollAndStop = cbRollAndStop.Checked;
			}
		}
	}
}
