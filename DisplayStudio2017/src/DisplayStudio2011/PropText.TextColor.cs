/*
 * Handles the colour and intensity of the selected text or line layer in the text properties form.
 * The colour button opens a grayscale picker or a standard colour dialog, depending on the main
 * form's display type. The numeric intensity field scales the main form's pixel colour into the
 * layer's colour. Both paths write into displayobjects[Sloj] and then redraw with CrtajLiniju for
 * "HorizontalLine" layers or CrtajTekst for all others.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2011
{
	public partial class PropText : Form
	{
		private enum IzborAlata
		{
			Olovka = 0,
			Linija = 1,
			Popuni = 2,
			Selektuj = 3,
			Pomeri = 4,
			PokupiBoju = 5
		}
		
		public enum TernaryRasterOperations : uint
		{
			SRCCOPY = 0x00CC0020, /* dest = source                   */
			SRCPAINT = 0x00EE0086, /* dest = source OR dest           */
			SRCAND = 0x008800C6, /* dest = source AND dest          */
			SRCINVERT = 0x00660046, /* dest = source XOR dest          */
			SRCERASE = 0x00440328, /* dest = source AND (NOT dest )   */
			NOTSRCCOPY = 0x00330008, /* dest = (NOT source)             */
			NOTSRCERASE = 0x001100A6, /* dest = (NOT src) AND (NOT dest) */
			MERGECOPY = 0x00C000CA, /* dest = (source AND pattern)     */
			MERGEPAINT = 0x00BB0226, /* dest = (NOT source) OR dest     */
			PATCOPY = 0x00F00021, /* dest = pattern                  */
			PATPAINT = 0x00FB0A09, /* dest = DPSnoo                   */
			PATINVERT = 0x005A0049, /* dest = pattern XOR dest         */
			DSTINVERT = 0x00550009, /* dest = (NOT dest)               */
			BLACKNESS = 0x00000042, /* dest = BLACK                    */
			WHITENESS = 0x00FF0062 /* dest = WHITE                    */
		}
		
		private void IfRTLLanguage()
		{
			// Lines up the format combos and text box with the left edge of cmbFont, and the text
			// label with labelFont.
			cmbFormatDatum.Left = cmbFont.Location.X;
			cmbFormatTemperatura.Left = cmbFont.Location.X;
			cmbFormatVreme.Left = cmbFont.Location.X;
			tbTextObjekta.Left = cmbFont.Location.X;
			labelText.Left = labelFont.Location.X;
		}
		
		void btnTextColor_Click(object sender, System.EventArgs e)
		{
			if(mainform.tipdispleja == MainForm.TipDispleja.Grayscale){
				// The bIzborBojeOtvoren flag stops a second picker from opening while one is
				// already marked open; this branch sets it but does not clear it.
				if(bIzborBojeOtvoren == false)
				{
					bIzborBojeOtvoren = true;
					
					IzborBojeGrayscale frmIzborBoje = new IzborBojeGrayscale();
					// The picker gets a reference to this form, the current button colour, the
					// main pixel colour and the numeric index, so it can report its choice back.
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
				if(bIzborBojeOtvoren == false)
				{
					bIzborBojeOtvoren = true;
					ColorDialog colDialog = new ColorDialog();
					// The dialog starts on the current colour, so closing it without a choice
					// writes the same colour back.
					colDialog.Color = btnTextColor.BackColor;
					colDialog.AllowFullOpen = true;
					colDialog.AnyColor = true;
					colDialog.FullOpen = true;
					colDialog.ShowDialog();
					btnTextColor.BackColor = colDialog.Color;
					// A new three-byte RGB array is built and stored by reference as the layer's
					// colour.
					BojaPikselaBajtNiz = new byte[3];
					BojaPikselaBajtNiz[0] = btnTextColor.BackColor.R;
					BojaPikselaBajtNiz[1] = btnTextColor.BackColor.G;
					BojaPikselaBajtNiz[2] = btnTextColor.BackColor.B;
					bIzborBojeOtvoren = false;
					
					bNewLayer = false;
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
            // This only reacts while the field has focus and the layer index is above zero, so
            // value changes made while the field is not focused do not rewrite a layer.
            if(bNumTextColorEntered == true)
            {
                if(Sloj > 0)
                {
                    NumTextColorPromenaVrednosti();
                }
            }
		}
		
		public void NumTextColorPromenaVrednosti()
        {
        	bNewLayer = false;
            
            // Each channel is value/255 times the main colour channel, and the cast truncates. For
            // example, 128 with R=200 gives 100.39, which becomes 100.
            displayobjects[Sloj].BojaObjekta[0] = (byte)((numTextColor.Value / 255) * (decimal)mainform.BojaPiksela.R);
            displayobjects[Sloj].BojaObjekta[1] = (byte)((numTextColor.Value / 255) * (decimal)mainform.BojaPiksela.G);
            displayobjects[Sloj].BojaObjekta[2] = (byte)((numTextColor.Value / 255) * (decimal)mainform.BojaPiksela.B);
            btnTextColor.BackColor = Color.FromArgb(displayobjects[Sloj].BojaObjekta[0],
                                                    displayobjects[Sloj].BojaObjekta[1],
                                                    displayobjects[Sloj].BojaObjekta[2]);
            
            // The unscaled numeric value is kept separately as the layer's intensity.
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
		
		void numTextColor_Enter(object sender, System.EventArgs e)
		{
            // Entering this field clears the Left and Top focus flags, so their change handlers
            // stay inactive while this field is edited.
            bNumLeftEntered = false;
            bNumTopEntered = false;
            bNumZoomEntered = true;
            bNumTextColorEntered = true;
		}
		
		void numTextColor_Leave(object sender, System.EventArgs e)
		{
            bNumTextColorEntered = false;
		}
		
		private enum TipTeksta
		{
			Tekst = 0,
			Vreme = 1,
			Datum = 2,
			Temperatura = 3,
			HorizontalnaLinija = 4
		};
	}
}
