/*
 * Adds, exports, imports and renames the media elements (images, animations, wipes and fonts)
 * shown in the library panel, working on files under the project folder in sPutanja and the Fonts
 * folder beside the executable. The add handler picks files for the selected tree node, then
 * passes each one to UcitajElement, which converts it, saves it with a three-digit order prefix,
 * bumps the matching counter and re-reads that folder's file array. The handler then rebuilds the
 * whole library list. RenameElement relies on the library panel holding images, animations,
 * built-in wipes, wipes and then fonts in that order, so it turns a panel index into a file-array
 * index by subtracting the counters. The main loop is stopped with UgasiMainLoop before these
 * changes and restarted with UkljuciMainLoop afterwards.
 */
using System;
using System.Data.OleDb; // OLEDB connection to EXCEL
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using JockerSoft.Media;
using System.Threading;
using Microsoft.Win32;


namespace DisplayStudio2011 {
	public partial class MainForm : System.Windows.Forms.Form {
		
		/// <summary>
		/// Lets the user pick one or more files for the category selected in tvElements and imports
		/// them. Images, animations and wipes are child nodes at level 1, while fonts is a root
		/// node at level 0. Any other selection leaves the dialog without a filter and NodeType
		/// empty, so UcitajElement ignores the chosen files. A null SelectedNode would throw on the
		/// first Level check.
		/// </summary>
		private void tsmAddElement_Click(System.Object sender, System.EventArgs e)
		{
			DialogResult dr;
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.CheckFileExists = true;
			ofd.CheckPathExists = true;
			ofd.Multiselect = true;
			if (tvElements.SelectedNode.Level == 1)//u tabeli image
			{
				TreeNode node = tvElements.SelectedNode;
				if (node.Name == "NodeImages")
				{
					ofd.DefaultExt = "bmp";
					ofd.Filter = "Bitmap file (*.bmp)|*.bmp|Jpeg file (*.jpg)|*.jpg|Png file (*.png)|*.png|Gif file (*.gif)|*.gif|Image files (*.bmp, *.jpg, *.png, *.gif)|*.bmp;*.jpg;*.png;*.gif";
					// FilterIndex is 1-based, so 5 selects the combined "Image files" entry rather
					// than the single-format entries before it.
					ofd.FilterIndex = 5;
				}
				if (node.Name == "NodeAnimations")
				{
					ofd.DefaultExt = "avi";
					ofd.Filter = "Avi file (*.avi)|*.avi|Gif file (*.gif)|*.gif|Video files (*.avi, *.gif)|*.avi;*.gif";
					ofd.FilterIndex = 3;
				}
				if (node.Name == "NodeWipes")
				{
					ofd.DefaultExt = "avi";
					ofd.Filter = "Avi file (*.avi)|*.avi|Gif file (*.gif)|*.gif|Video files (*.avi, *.gif)|*.avi;*.gif";
					ofd.FilterIndex = 3;
				}
			}

			if (tvElements.SelectedNode.Level == 0)//u tabeli font
			{
				TreeNode node = tvElements.SelectedNode;
				if (node.Name == "NodeFonts")
				{
					ofd.DefaultExt = "dnt";
					ofd.Filter = "Font file (*.dnt)|*.dnt";
				}
			}

			// Reopens the folder used by the previous import. On the first use it falls back to My
			// Documents.
			if (Zadnjifolder.Length > 0)
			{
				ofd.InitialDirectory = Zadnjifolder;
			}
			else
			{
				ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}
            ofd.ValidateNames = true;
			ofd.Title = "Open File...";

			dr = ofd.ShowDialog(this); // parent form handle
			if (dr == System.Windows.Forms.DialogResult.OK)
			{
                Cursor co = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
 				// The folder is remembered from the first selected file, since a multiselect
 				// dialog returns files from a single folder.
 				Zadnjifolder = Path.GetDirectoryName(ofd.FileName);
				// The main loop is stopped and the library panel hidden while files are converted
				// and the list is rebuilt, then both are restored at the end.
				UgasiMainLoop();
				TreeNode treenode = tvElements.SelectedNode;
                panelLibrary.Visible = false;
                UkljuciProgres();
                
				PromeniFormCaption(opensaveprojectprogress, sAddingElements);
				PromeniLabelu(opensaveprojectprogress.labelStatus, sAddingElements);
				PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
				// The progress bar counts imported files, so with three files it runs 0, 1, 2, 3.
				PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, ofd.FileNames.Length);

				string NodeType="";
				if (tvElements.SelectedNode.Level == 1)//u tabeli image
				{
					TreeNode node = tvElements.SelectedNode;
					if (node.Name == "NodeImages")
					{
						NodeType = "NodeImages";
					}
					if (node.Name == "NodeWipes")
					{
						NodeType = "NodeWipes";
					}
					if (node.Name == "NodeAnimations")
					{
						NodeType = "NodeAnimations";
					}
				}

				if (tvElements.SelectedNode.Level == 0)//u tabelu font
				{
					TreeNode node = tvElements.SelectedNode;
					if (node.Name == "NodeFonts")
					{
						NodeType = "NodeFonts";
					}
				}

				for (int i=0; i < ofd.FileNames.Length; i++)
				{
					UcitajElement(ofd.FileNames[i],NodeType);
					// The status label shows only the file name: the text after the last backslash
					// of the full path.
					PromeniLabelu(opensaveprojectprogress.labelStatus, ofd.FileNames[i].Substring(ofd.FileNames[i].LastIndexOf(@"\") + 1));
					PromeniProgresbar(opensaveprojectprogress.pbProgress, i + 1);
				}

				PromeniLabelu(opensaveprojectprogress.labelStatus, sUpdatingLibrary);
				PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
				// The rebuild has nine fixed steps, so the maximum is reset to 9 and each step
				// below advances the bar by one.
				PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, 9);
				UcitajBiblioteku();
				PromeniProgresbar(opensaveprojectprogress.pbProgress, 1);

				// The library panel is cleared and refilled in the same order RenameElement
				// assumes for its index arithmetic: images, animations, built-in wipes, wipes,
				// text panels, then fonts.
				flpLibrary.Controls.Clear();
				PromeniProgresbar(opensaveprojectprogress.pbProgress, 2);
				UbaciSlikeuListu();
				PromeniProgresbar(opensaveprojectprogress.pbProgress, 3);
				UbaciAnimacijeuListu();
				PromeniProgresbar(opensaveprojectprogress.pbProgress, 4);
				UbaciUgradjenePrelazeuListu();
				PromeniProgresbar(opensaveprojectprogress.pbProgress, 5);
				UbaciPrelazeuListu();
				PromeniProgresbar(opensaveprojectprogress.pbProgress, 6);
				UbaciTekstPaneleuListu();
				PromeniProgresbar(opensaveprojectprogress.pbProgress, 7);
				UcitajFontove();
				PromeniProgresbar(opensaveprojectprogress.pbProgress, 8);
				UbaciFontoveuListu();
				PromeniProgresbar(opensaveprojectprogress.pbProgress, 9);

				// Sequencer subprograms are listed only in sequencer mode, after the nine counted
				// steps.
				if (bSekvencerMod)
				{
					UbaciSekvencerPodprogrameUListu();
				}

				panelLibrary.Visible = true;
				UgasiProgres();
                // Sleep blocks the UI thread for half a second so the finished progress window
                // stays visible a moment before control returns.
                System.Threading.Thread.Sleep(500); // ostavi progress bar da se jos malko vidi
                this.Cursor = co;
				UkljuciMainLoop();
				// Setting the node to null and then back makes the selection actually change, so
				// the tree raises its selection events again for the same node.
				tvElements.SelectedNode = null;
				tvElements.SelectedNode = treenode;
			}
		}

		/// <summary>
		/// Writes library element number indeks to sFajlIzvoz, choosing the output format from the
		/// target path's extension, compared case-insensitively. For images, indeks indexes
		/// fajloviSlike; for fonts it indexes fajloviFontovi.
		/// </summary>
		private void IzveziElement(string sFajlIzvoz, int indeks, string sTipElementa)
		{
			if (sTipElementa == "NodeImages")//imamo image
			{
				// The bitmap opened from the library file is disposed after saving, so that file
				// does not stay locked afterwards.
				Bitmap bitmap = (Bitmap)Bitmap.FromFile(fajloviSlike[indeks].FullName);
				// The extension is the text after the last dot, so "C:\out\pic.Jpg" gives "JPG"
				// after ToUpper. An extension other than the four listed writes nothing.
				string sEkstenzija=sFajlIzvoz.Substring(sFajlIzvoz.LastIndexOf(".") + 1);
				if (sEkstenzija.ToUpper() == "BMP")
				{
					bitmap.Save(sFajlIzvoz, ImageFormat.Bmp);
				}
				else if (sEkstenzija.ToUpper() == "JPG")
				{
					bitmap.Save(sFajlIzvoz, ImageFormat.Jpeg);
				}
				else if (sEkstenzija.ToUpper() == "PNG")
				{
					bitmap.Save(sFajlIzvoz, ImageFormat.Png);
				}
				else
				{
					if (sEkstenzija.ToUpper() == "GIF")
					{
						bitmap.Save(sFajlIzvoz, ImageFormat.Gif);
					}
                }
				bitmap.Dispose();
			}

			if (sTipElementa == "NodeAnimations")//imamo animaciju
			{
				string sEkstenzija = sFajlIzvoz.Substring(sFajlIzvoz.LastIndexOf(".") + 1);
				if (sEkstenzija.ToUpper() == "AVI")
				{
					// Animations go through the shared AVI/GIF writers with mode 0, and wipes use
					// mode 1 below. An extension other than AVI or GIF writes nothing.
					NekompresovaniFormatuAvi(sFajlIzvoz, indeks, 0);
				}

				if (sEkstenzija.ToUpper() == "GIF")
				{
					NekompresovaniFormatuGif(sFajlIzvoz, indeks, 0);
				}
			}

			if (sTipElementa == "NodeWipes")//imamo prelaz
			{
				string sEkstenzija = sFajlIzvoz.Substring(sFajlIzvoz.LastIndexOf(".") + 1);
				if (sEkstenzija.ToUpper() == "AVI")
				{
					NekompresovaniFormatuAvi(sFajlIzvoz, indeks, 1);
				}

				if (sEkstenzija.ToUpper() == "GIF")
				{
					NekompresovaniFormatuGif(sFajlIzvoz, indeks, 1);
				}
			}

			if (sTipElementa == "NodeFonts")//imamo font
			{
				// Fonts are copied unchanged, and the last argument allows an existing target file
				// to be overwritten.
				File.Copy(fajloviFontovi[indeks].FullName, sFajlIzvoz, true);
			}
	
		}

		/// <summary>
		/// Imports one file into the project library. It converts the file to the stored format
		/// (bmp for images, gif for animations and wipes, dnt copied as is for fonts), names it
		/// with a three-digit prefix taken from the updated counter, and refreshes the in-memory
		/// file array for that folder. Unsupported extensions and failed conversions are silently
		/// skipped.
		/// </summary>
		private void UcitajElement(string sElement, string sTipElementa)
		{
			if (sTipElementa == "NodeImages")//imamo image
			{
				string sEkstenzija = sElement.Substring(sElement.LastIndexOf(".") + 1).ToUpper();
				if (sEkstenzija == "JPG" | sEkstenzija == "BMP" | sEkstenzija == "PNG" | sEkstenzija == "GIF" )
				{
					bool bProlaz=true;
					// SlikauBmp does the conversion and reports success. The code after it expects
					// the result to sit in the Images folder under the source base name with a
					// .bmp extension.
					bProlaz=SlikauBmp(sElement);
					if (bProlaz)
					{
						string sImePremaBroju;
						sImePremaBroju=sElement.Substring(sElement.LastIndexOf("\\")+1);
						if (sEkstenzija != "BMP")
						{
							sImePremaBroju=sImePremaBroju.Substring(0,sImePremaBroju.LastIndexOf(".")+1)+"bmp";
						}
						string sFolderImages = sPutanja + "\\Images\\";
						string sMediaNew = sFolderImages + sImePremaBroju;
						sElement = sMediaNew;
						// The prefix is the new element's zero-based position. With iBrojSlika at
						// 4, it becomes 5, n is 4, and "photo.bmp" is stored as "004photo.bmp".
						iBrojSlika ++;
						int n = iBrojSlika - 1;
						string s = n.ToString();
						s=s.PadLeft(3,'0');
						
						FileRename(sElement, sFolderImages + s + sImePremaBroju);
						sElement = sFolderImages + s + sImePremaBroju;
				
						//popunjavamo niz sa slikama
						DirectoryInfo dir = new DirectoryInfo(sFolderImages);
						// The file array is re-read from disk, so it follows the directory's own
						// ordering of the prefixed names.
						fajloviSlike = dir.GetFiles("*.bmp");
					}
				}
			}
			else
			{
				if (sTipElementa == "NodeAnimations")//imamo animaciju
				{
					string sEkstenzija = sElement.Substring(sElement.LastIndexOf(".") + 1).ToUpper();
					if (sEkstenzija == "AVI" | sEkstenzija == "GIF" )
					{
						bool bProlaz = true;
						if (sEkstenzija == "AVI")
						{
							string sImePremaBroju;
							sImePremaBroju = sElement.Substring(sElement.LastIndexOf("\\") + 1);
							// An AVI is converted with mode 0 (animation), and its expected output
							// is the same base name with .gif in the Animations folder. bProlaz
							// carries the converter's result.
							bProlaz = AviuNekompresovaniFormat(sElement,0);
							sImePremaBroju = sImePremaBroju.Substring(0, sImePremaBroju.LastIndexOf(".") + 1) + "gif";
							string sFolderAnimations = sPutanja + "\\Animations\\";
							sElement =  sFolderAnimations + sImePremaBroju;
						}

						if (sEkstenzija == "GIF")
						{
							// A GIF is passed through the same kind of conversion, and the
							// resulting file is then expected under its own name in the Animations
							// folder.
							bProlaz = GifuNekompresovaniFormat(sElement,0);
							string sImePremaBroju;
							sImePremaBroju = sElement.Substring(sElement.LastIndexOf("\\") + 1);
							string sFolderAnimations = sPutanja + "\\Animations\\";
							string sMediaNew = sFolderAnimations + sImePremaBroju;
							sElement = sMediaNew;
						}

					
						if (bProlaz)
						{
							string sFolderAnimations = sPutanja + "\\Animations\\";
							string s = sElement.Substring(sElement.LastIndexOf("\\") + 1);
							// As with images, the counter is incremented first and the previous
							// value becomes the prefix, so the first animation gets "000".
							iBrojAnimacija ++;
							int n = iBrojAnimacija - 1;
							string sPrefix = n.ToString();
							sPrefix=sPrefix.PadLeft(3,'0');
							//kopira fajl i brise orginal opet
							FileRename(sElement, sFolderAnimations + sPrefix + s);
						

							//popunjavamo niz sa animacijama
							DirectoryInfo dir = new DirectoryInfo(sFolderAnimations);
							fajloviAnimacije = dir.GetFiles("*.gif");

						}
					}
				}
				else
				{
					if (sTipElementa == "NodeWipes")//imamo prelaz
					{
						string sEkstenzija = sElement.Substring(sElement.LastIndexOf(".") + 1).ToUpper();
						if (sEkstenzija == "AVI" | sEkstenzija == "GIF" )
						{
							bool bProlaz=true;
							if (sEkstenzija == "AVI")
							{
								string sImePremaBroju;
								sImePremaBroju = sElement.Substring(sElement.LastIndexOf("\\") + 1);
								// Wipes repeat the animation path with mode 1 and the Wipes
								// folder, and keep their own counter iBrojPrelaza.
								bProlaz = AviuNekompresovaniFormat(sElement,1);
								sImePremaBroju = sImePremaBroju.Substring(0, sImePremaBroju.LastIndexOf(".") + 1) + "gif";
								string sFolderAnimations = sPutanja + "\\Wipes\\";
								sElement =  sFolderAnimations + sImePremaBroju;
							}

							if (sEkstenzija == "GIF")
							{
								bProlaz = GifuNekompresovaniFormat(sElement,1);
								string sImePremaBroju;
								sImePremaBroju = sElement.Substring(sElement.LastIndexOf("\\") + 1);
								string sFolderAnimations = sPutanja + "\\Wipes\\";
								string sMediaNew = sFolderAnimations + sImePremaBroju;
								sElement = sMediaNew;
							}

							if (bProlaz)
							{
								string sFolderAnimations = sPutanja + "\\Wipes\\";
								string s = sElement.Substring(sElement.LastIndexOf("\\") + 1);
								iBrojPrelaza ++;
								int n = iBrojPrelaza - 1;
								string s1 = n.ToString();
								s1=s1.PadLeft(3,'0');
								//kopira fajl i brise orginal opet
								FileRename(sElement, sFolderAnimations + "\\" + s1 + s);

								//popunjavamo niz sa prelazima
								DirectoryInfo dir = new DirectoryInfo(sFolderAnimations);
								fajloviPrelazi = dir.GetFiles("*.gif");

							}
						}
					}
					else 
					{
						if (sTipElementa == "NodeFonts")//imamo font
						{
							string sEkstenzija = sElement.Substring(sElement.LastIndexOf(".") + 1).ToUpper();
							if (sEkstenzija == "DNT")
							{
								// The Fonts folder is always beside the executable, not inside the
								// project folder.
								sPutanjaFontovi = Path.GetDirectoryName(Application.ExecutablePath) + "\\Fonts";
								string sElementFont = sElement.Substring(sElement.LastIndexOf(@"\") + 1);
								bool bJeLiGaDodao=true;

								if (fajloviFontovi.Length > 0)
								{
									//proveravamo da li je vec se nalazi u Fonts folderu
									for (int i=0;i < fajloviFontovi.Length;i++)
									{
										
										// Stored font names carry a three-character prefix, so
										// Substring(3) recovers the original name for the
										// duplicate check. Only the first match is handled,
										// because of the break below.
										if (fajloviFontovi[i].Name.Substring(3) == sElementFont)
										{
											//ispisuje upozorenje da vec ovaj font postoji i pita da li hoce da prepise
											DialogResult dg = System.Windows.Forms.MessageBox.Show(new Form(){TopMost = true}, sOverwriteFontinLibraryText, sOverwriteFontinLibraryCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
											if (dg == DialogResult.Yes)//prepise
											{
												// Overwrite case: the old file is deleted and the
												// new font is copied under the prefix built from the
												// matching array position i. The counter is left as
												// is because the number of fonts does not change.
												File.Delete(fajloviFontovi[i].FullName);
												string s = (i).ToString();
												s = s.PadLeft(3, '0');
												File.Copy(sElement, sPutanjaFontovi + "\\" + s + sElementFont);
												DirectoryInfo dir = new DirectoryInfo(sPutanjaFontovi);
												fajloviFontovi = dir.GetFiles("*.dnt");
												bJeLiGaDodao=false;
											}
											else
											{
												//mora da promeni ime novog fonta,stavi ime + broj i ucitaj font i posalje nazad da update-uje listu								
												int j=2;

												// Keep-both case: j starts at 2 and grows until
												// ProveraMedijasaDuplimImenom no longer reports a
												// clash. For example, if "arial(2).dnt" already
												// exists, j ends at 3.
												while (ProveraMedijasaDuplimImenom(fajloviFontovi,sElementFont, j))
												{
													//nadje prvo slobodno ime
													j++;
												}
																	
												//mora da kreira novo ime sa slobodnim imenom
												//da skrati ime i stavi ga u zagradu
												string sNoviFont=sElementFont.Substring(0,sElementFont.LastIndexOf("."))+"("+j.ToString()+")"+sElementFont.Substring(sElementFont.LastIndexOf("."));
												string s= fajloviFontovi.Length.ToString();
												s = s.PadLeft(3, '0');
												File.Copy(sElement, sPutanjaFontovi + "\\" + s + sNoviFont);
												iBrojFontova ++;
												//update-uje niz
												DirectoryInfo dir = new DirectoryInfo(sPutanjaFontovi);
												fajloviFontovi = dir.GetFiles("*.dnt");
												bJeLiGaDodao=false;

											}
											break;
										}
									}
								}
	
								// A font with no name clash, including the case of an empty Fonts
								// folder, is copied with the prefix taken from the updated
								// counter. The fonts array is not re-read here.
								if (bJeLiGaDodao)
								{
									iBrojFontova ++;
									int n= iBrojFontova-1;
									string s= n.ToString();
									s = s.PadLeft(3, '0');
									File.Copy(sElement, sPutanjaFontovi + "\\" + s + sElementFont);
								}
							}
						
						}						
					}
				}
			}
		}

		/// <summary>
		/// Renames a library element's file and every placed copy that shows sStaroIme. iTip is 0
		/// for images, 1 for animations, 2 for wipes and 3 for fonts, and iRedniBroj is the
		/// element's index in flpLibrary. It returns true when another library element of that type
		/// already has sNovoIme, and then nothing is renamed. The check also matches the element
		/// itself, so keeping the same name returns true.
		/// </summary>
		public bool RenameElement(string sNovoIme, string sStaroIme, int iTip, int iRedniBroj)
		{
			bool bJeLiGaRenejm = false;

			if (iTip == 0)//slike
			{
				for (int i =	0; i < flpLibrary.Controls.Count; i++)
				{
					LibraryObjekat lo = (LibraryObjekat)flpLibrary.Controls[i];
					if (lo.TipElementa == "Slika")
					{
						if (lo.Labela.Text == sNovoIme)
						{
							bJeLiGaRenejm = true;
							break;
						}
					}
				}
				if (bJeLiGaRenejm == false)
				{
					// Images come first in the library panel, so the panel index is also the
					// fajloviSlike index and the new prefix. Index 2 renamed to "logo" becomes
					// "002logo.bmp".
					FileRename(fajloviSlike[iRedniBroj].FullName, sPutanja + "\\Images\\" + iRedniBroj.ToString().PadLeft(3, '0') + sNovoIme + ".bmp");
					// The file arrays are reloaded so they hold the renamed path. The panel item
					// at the same index is then patched in place instead of rebuilding the panel.
					UcitajBiblioteku();
					LibraryObjekat lo = (LibraryObjekat)flpLibrary.Controls[iRedniBroj];
					lo.Labela.Text = sNovoIme;
					lo.MediaFile = sNovoIme;
					lo.PodesiToolTip();
					//idemo kroz sve delove i promenimo imena sa sStaroIme u parametar sNovoIme
					//list box je pleme od frejmova, pa u tom moramo da promenimo ime elementima u slucaju da je bio u tim frejmovima (stavljen od ranije)

					for (int j = 0; j < tabControlTimeline.TabPages.Count; j++)
					{
						// Each timeline tab is expected to hold a FlowLayoutPanel of
						// DisplejObjekat as its first control. Items of the same type that show
						// the old name get both the label and the media reference updated.
						FlowLayoutPanel flp = (FlowLayoutPanel)tabControlTimeline.TabPages[j].Controls[0];
						for (int k =0; k < flp.Controls.Count; k++)
						{
							DisplejObjekat dispobj = (DisplejObjekat)flp.Controls[k];
							if (dispobj.TipElementa == "Slika")
							{
								if (dispobj.Ime.Text == sStaroIme)
								{
									dispobj.Ime.Text = sNovoIme; 
									dispobj.MediaFile = sNovoIme;
								}
							}
						}
					}
				}
			}

			if (iTip == 1)//animacije
			{
				for (int i = 0; i < flpLibrary.Controls.Count; i++)
				{
					LibraryObjekat lo = (LibraryObjekat)flpLibrary.Controls[i];
					if (lo.TipElementa == "Animacija")
					{
						if (lo.Labela.Text == sNovoIme)
						{
							bJeLiGaRenejm = true;
							break;
						}
					}
				}
				if (bJeLiGaRenejm == false)
				{
					// Animations follow the images in the panel, so the image count is subtracted.
					// With 3 images, panel index 4 is animation file 1, renamed to "001name.gif".
					FileRename(fajloviAnimacije[iRedniBroj - iBrojSlika].FullName, sPutanja + "\\Animations\\" + (iRedniBroj - iBrojSlika).ToString().PadLeft(3, '0') + sNovoIme + ".gif");
					UcitajBiblioteku();
					LibraryObjekat lo = (LibraryObjekat)flpLibrary.Controls[iRedniBroj];
					lo.Labela.Text = sNovoIme;
					lo.MediaFile = sNovoIme;
					lo.PodesiToolTip();
					//idemo kroz sve delove i promenimo imena sa sStaroIme u parametar sNovoIme
					//list box je pleme od frejmova, pa u tom moramo da promenimo ime elementima u slucaju da je bio u tim frejmovima (stavljen od ranije)

					for (int j = 0; j < tabControlTimeline.TabPages.Count; j++)
					{
						FlowLayoutPanel flp = (FlowLayoutPanel)tabControlTimeline.TabPages[j].Controls[0];
						for (int k = 0; k < flp.Controls.Count; k++)
						{
							DisplejObjekat dispobj = (DisplejObjekat)flp.Controls[k];
							if (dispobj.TipElementa == "Animacija")
							{
								if (dispobj.Ime.Text == sStaroIme)
								{
									dispobj.Ime.Text = sNovoIme;
									dispobj.MediaFile = sNovoIme;
								}
							}
						}
					}
				}
			}
			if (iTip == 2)//prelazi
			{
				for (int i = 0; i < flpLibrary.Controls.Count; i++)
				{
					LibraryObjekat lo = (LibraryObjekat)flpLibrary.Controls[i];
					if (lo.TipElementa == "Prelaz")
					{
						if (lo.Labela.Text == sNovoIme)
						{
							bJeLiGaRenejm = true;
							break;
						}
					}
				}
				if (bJeLiGaRenejm == false)
				{
					// Wipe file indexes skip images, animations and built-in wipes. With 3, 2 and
					// 4 of those, panel index 10 becomes wipe file 1.
					FileRename(fajloviPrelazi[iRedniBroj - iBrojSlika - iBrojAnimacija - iBrojUgradjenihPrelaza].FullName, sPutanja + "\\Wipes\\" + (iRedniBroj - iBrojSlika - iBrojAnimacija - iBrojUgradjenihPrelaza).ToString().PadLeft(3, '0') + sNovoIme + ".gif");
					UcitajBiblioteku();
					LibraryObjekat lo = (LibraryObjekat)flpLibrary.Controls[iRedniBroj];
					lo.Labela.Text = sNovoIme;
					lo.MediaFile = sNovoIme;
					lo.PodesiToolTip();
					//idemo kroz sve delove i promenimo imena sa sStaroIme u parametar sNovoIme
					//list box je pleme od frejmova, pa u tom moramo da promenimo ime elementima u slucaju da je bio u tim frejmovima (stavljen od ranije)

					for (int j = 0; j < tabControlTimeline.TabPages.Count; j++)
					{
						FlowLayoutPanel flp = (FlowLayoutPanel)tabControlTimeline.TabPages[j].Controls[0];
						for (int k = 0; k < flp.Controls.Count; k++)
						{
							DisplejObjekat dispobj = (DisplejObjekat)flp.Controls[k];
							if (dispobj.TipElementa == "Prelaz")
							{
								if (dispobj.Ime.Text == sStaroIme)
								{
									dispobj.Ime.Text = sNovoIme;
									dispobj.MediaFile = sNovoIme;
								}
							}
						}
					}
				}
			}
			if (iTip == 3)//fontovi
			{
				for (int i = 0; i < flpLibrary.Controls.Count; i++)
				{
					LibraryObjekat lo = (LibraryObjekat)flpLibrary.Controls[i];
					if (lo.TipElementa == "Font")
					{
						if (lo.Labela.Text == sNovoIme)
						{
							bJeLiGaRenejm = true;
							break;
						}
					}
				}
				if (bJeLiGaRenejm == false)
				{
					// Font indexes subtract every earlier group and one more position. With counts
					// 3, 2, 4 and 1, panel index 11 gives font file 0 and the name "000name.dnt".
					string sNewName = (iRedniBroj - iBrojSlika - iBrojAnimacija - iBrojUgradjenihPrelaza - iBrojPrelaza - 1).ToString().PadLeft(3,'0') + sNovoIme + ".dnt";
					FileRename(fajloviFontovi[iRedniBroj - iBrojSlika - iBrojAnimacija - iBrojUgradjenihPrelaza - iBrojPrelaza-1].FullName,sPutanjaFontovi + "\\" + sNewName);
					// Only the font list is reloaded here, and placed font items are matched in
					// flpFonts rather than in the timeline tabs.
					UcitajFontove();
					LibraryObjekat lo = (LibraryObjekat)flpLibrary.Controls[iRedniBroj];
					lo.Labela.Text = sNovoIme;
					lo.FontFile = sNewName;
					lo.PodesiToolTip();
					//idemo kroz sve delove i promenimo imena sa sStaroIme u parametar sNovoIme
					//list box je pleme od frejmova, pa u tom moramo da promenimo ime elementima u slucaju da je bio u tim frejmovima (stavljen od ranije)

						for (int k = 0; k < flpFonts.Controls.Count; k++)
						{
							DisplejObjekat dispobj = (DisplejObjekat)flpFonts.Controls[k];
							if (dispobj.TipElementa == "Font")
							{
								if (dispobj.Ime.Text == sStaroIme)
								{
									dispobj.Ime.Text = sNovoIme;
									dispobj.FontFile = sNewName;
								}
							}
						}
					}
				}

			return bJeLiGaRenejm;
		}

		/// <summary>
		/// Opens the rename dialog for the selected library item, passing its panel index and a
		/// type code that matches RenameElement's iTip. Nothing opens when no library item is
		/// selected. The main loop stays stopped while the modal dialog is shown.
		/// </summary>
		private void tsmRenameElement_Click(System.Object sender, System.EventArgs e)
		{
            UgasiMainLoop();

			int iRedniBroj=0;
			if (tvElements.SelectedNode.Level == 1)//u tabeli image
			{
				TreeNode node = tvElements.SelectedNode;
				if (node.Name == "NodeImages")
				{
					if (POLibrary != null)
					{
						iRedniBroj=flpLibrary.Controls.GetChildIndex(POLibrary);
						RenameElement ff = new RenameElement();
						ff.mainform = this;
						ff.sStaroIme=POLibrary.Labela.Text;
						ff.tbName.Text=POLibrary.Labela.Text;
						ff.iRedniBroj=iRedniBroj;
						ff.iTip = 0;
						ff.ShowDialog();
					}
				}
				if (node.Name == "NodeAnimations")
				{
					if (POLibrary != null)
					{
						iRedniBroj = flpLibrary.Controls.GetChildIndex(POLibrary);
						RenameElement ff = new RenameElement();
						ff.mainform = this;
						ff.sStaroIme = POLibrary.Labela.Text;
						ff.tbName.Text = POLibrary.Labela.Text;
						ff.iRedniBroj = iRedniBroj;
						ff.iTip = 1;
						ff.ShowDialog();
					}
				}
				if (node.Name == "NodeWipes")
				{
					if (POLibrary != null)
					{
						iRedniBroj = flpLibrary.Controls.GetChildIndex(POLibrary);
						// Built-in wipes occupy the panel slots right after images and animations
						// and cannot be renamed. Only indexes past them open the dialog, and the
						// others get an information message.
						if (iRedniBroj >= iBrojSlika+iBrojAnimacija+iBrojUgradjenihPrelaza)
						{
							RenameElement ff = new RenameElement();
							ff.mainform = this;
							ff.sStaroIme = POLibrary.Labela.Text;
							ff.tbName.Text = POLibrary.Labela.Text;
							ff.iRedniBroj = iRedniBroj;
							ff.iTip = 2;
							ff.ShowDialog();
						}
						else
						{
							System.Windows.Forms.MessageBox.Show(sCantRenameEmbeddedWipe, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}
			}

			if (tvElements.SelectedNode.Level == 0)//u tabeli font
			{
				TreeNode node = tvElements.SelectedNode;
				if (node.Name == "NodeFonts")
				{
					if (POLibrary != null)
					{
						iRedniBroj = flpLibrary.Controls.GetChildIndex(POLibrary);
						RenameElement ff = new RenameElement();
						ff.mainform = this;
						ff.sStaroIme = POLibrary.Labela.Text;
						ff.tbName.Text = POLibrary.Labela.Text;
						ff.iRedniBroj = iRedniBroj;
						ff.iTip = 3;
						ff.ShowDialog();
					}
				}
			}
            UkljuciMainLoop();
		}

		private void tsmRemoveElement_Click(System.Object sender, System.EventArgs e)
		{
			// Removal is handled entirely by ObrisiElementeizLibrary.
			ObrisiElementeizLibrary();
		}
	}
}
