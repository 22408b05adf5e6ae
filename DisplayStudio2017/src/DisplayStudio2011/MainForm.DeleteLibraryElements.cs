/*
 * Removes the selected library images, animations, wipes or fonts from disk and from the open
 * project, and also handles library context-menu selection, window messages and key checks.
 * cmsLibrary_Opening builds the selection in CopyBufferLibrary, with POLibrary as the anchor item.
 * ObrisiElementeizLibrary turns each selected item's position in flpLibrary into an index within
 * its category. It then prunes or reindexes matching entries in the copy and paste timeline
 * buffers and in every timeline tab, and deletes the file. Finally it renumbers the three-digit
 * prefixes of the remaining files through FileRename and refills the library panel. For images,
 * animations and wipes, a timeline entry's IndeksMedija must match its file's position in the
 * folder listing, so each deletion shifts the higher indexes down by one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ExpandingWindowsForms;
using MagicEditorPro;
using MruStripMenu;
using WFCKnightsBattle;

namespace DisplayStudio2011;

public partial class MainForm : Form
{
	/// <summary>
	/// Acts only when POLibrary is set, and only on the node selected in tvElements: NodeImages,
	/// NodeAnimations or NodeWipes at level 1, or NodeFonts at level 0. Each branch clears
	/// POLibrary and does its work between UgasiMainLoop and UkljuciMainLoop. It then clears
	/// flpLibrary and refills it, so the panel's children after the call are whatever the fill
	/// methods add.
	/// </summary>
	private void ObrisiElementeizLibrary()
	{
		if (tvElements.SelectedNode.Level == 1)
		{
			TreeNode selectedNode = tvElements.SelectedNode;
			int iIndeksMedia = 0;
			if (selectedNode.Name == "NodeImages" && POLibrary != null)
			{
				UgasiMainLoop();
				POLibrary = null;
				// Child indexes are read from flpLibrary, which is not refilled until after this
				// loop, so every selected item still has its child index from the original layout.
				for (int i = 0; i < CopyBufferLibrary.Count; i++)
				{
					// Images are added to flpLibrary first, so an image's child index in the panel
					// is also its index in fajloviSlike. The IndeksMedija stored on timeline
					// entries has already shifted down once for each earlier processed image below it.
					int iOriginalniIndeks = flpLibrary.Controls.GetChildIndex(CopyBufferLibrary[i]);
					iIndeksMedia = iOriginalniIndeks;
					// Example: selected images at child indexes 4 and then 2 give indexes 4 and 2,
					// because no earlier item lies below 2. In the order 2 then 4, the second
					// becomes 4 - 1 = 3, because deleting 2 already shifted it down.
					for (int p = 0; p < i; p++)
					{
						if (flpLibrary.Controls.GetChildIndex(CopyBufferLibrary[p]) < iOriginalniIndeks)
						{
							iIndeksMedia--;
						}
					}
					// The label text is kept because the timeline tabs below match images by
					// displayed name, not by index.
					string sImeSlike = CopyBufferLibrary[i].Labela.Text;
					for (int j = 0; j < CopyBufferTimeline.Count; j++)
					{
						// A deleted image also takes out a transition entry directly before it.
						// Each removal steps j back so the entry that slides into the freed slot
						// is not skipped. With [Prelaz, Slika, X] and j = 1, j ends at -1 and the
						// loop resumes at X in slot 0.
						if (CopyBufferTimeline[j].TipElementa == "Slika")
						{
							if (CopyBufferTimeline[j].IndeksMedija == iIndeksMedia)
							{
								if (j > 0 && CopyBufferTimeline[j - 1].TipElementa == "Prelaz")
								{
									CopyBufferTimeline.Remove(CopyBufferTimeline[j - 1]);
									j--;
								}
								CopyBufferTimeline.Remove(CopyBufferTimeline[j]);
								j--;
							}
							else if (CopyBufferTimeline[j].IndeksMedija > iIndeksMedia)
							{
								CopyBufferTimeline[j].IndeksMedija = CopyBufferTimeline[j].IndeksMedija - 1;
							}
						}
						else if (CopyBufferTimeline[j].TipElementa == "Tekst")
						{
							// A text entry pointing at the deleted image moves to the image before
							// it, or to -1 when the deleted image was index 0. Text entries above
							// it shift down, the same as image entries.
							if (CopyBufferTimeline[j].IndeksMedija == iIndeksMedia)
							{
								if (iIndeksMedia > 0)
								{
									CopyBufferTimeline[j].IndeksMedija = iIndeksMedia - 1;
								}
								else
								{
									CopyBufferTimeline[j].IndeksMedija = -1;
								}
							}
							else if (CopyBufferTimeline[j].IndeksMedija > iIndeksMedia)
							{
								CopyBufferTimeline[j].IndeksMedija = CopyBufferTimeline[j].IndeksMedija - 1;
							}
						}
					}
					// The paste buffer gets the same pruning and reindexing, so a later paste
					// neither restores entries for the deleted image nor points at shifted
					// indexes.
					for (int k = 0; k < PasteBufferTimeline.Count; k++)
					{
						if (PasteBufferTimeline[k].TipElementa == "Slika")
						{
							if (PasteBufferTimeline[k].IndeksMedija == iIndeksMedia)
							{
								if (k > 0 && PasteBufferTimeline[k - 1].TipElementa == "Prelaz")
								{
									PasteBufferTimeline.Remove(PasteBufferTimeline[k - 1]);
									k--;
								}
								PasteBufferTimeline.Remove(PasteBufferTimeline[k]);
								k--;
							}
							else if (PasteBufferTimeline[k].IndeksMedija > iIndeksMedia)
							{
								PasteBufferTimeline[k].IndeksMedija = PasteBufferTimeline[k].IndeksMedija - 1;
							}
						}
						else if (PasteBufferTimeline[k].TipElementa == "Tekst")
						{
							if (PasteBufferTimeline[k].IndeksMedija == iIndeksMedia)
							{
								if (iIndeksMedia > 0)
								{
									PasteBufferTimeline[k].IndeksMedija = iIndeksMedia - 1;
								}
								else
								{
									PasteBufferTimeline[k].IndeksMedija = -1;
								}
							}
							else if (PasteBufferTimeline[k].IndeksMedija > iIndeksMedia)
							{
								PasteBufferTimeline[k].IndeksMedija = PasteBufferTimeline[k].IndeksMedija - 1;
							}
						}
					}
					for (int l = 0; l < tabControlTimeline.TabPages.Count; l++)
					{
						// Each timeline tab must hold a FlowLayoutPanel as its first control, and
						// that panel may contain only DisplejObjekat children; otherwise these
						// casts throw.
						FlowLayoutPanel panel = (FlowLayoutPanel)tabControlTimeline.TabPages[l].Controls[0];
						for (int m = 0; m < panel.Controls.Count; m++)
						{
							DisplejObjekat objekat = (DisplejObjekat)panel.Controls[m];
							if (objekat.TipElementa == "Slika")
							{
								// Every timeline image showing this library label is removed,
								// along with a transition just before it. Disposing a control
								// takes it out of the panel, so each m-- keeps the next child from
								// being skipped.
								if (objekat.Ime.Text == sImeSlike)
								{
									if (m > 0)
									{
										DisplejObjekat prethodniObjekat = (DisplejObjekat)panel.Controls[m - 1];
										if (prethodniObjekat.TipElementa == "Prelaz")
										{
											// Buffer entries that survived the index pass above
											// are dropped here too, so the buffer keeps no
											// reference to the control being disposed.
											if (CopyBufferTimeline.Contains(prethodniObjekat))
											{
												CopyBufferTimeline.Remove(prethodniObjekat);
											}
											prethodniObjekat.Dispose();
											m--;
										}
									}
									// POTimeline is cleared before disposal so it does not keep
									// pointing at the removed control.
									if (POTimeline == objekat)
									{
										POTimeline = null;
									}
									objekat.Dispose();
									if (CopyBufferTimeline.Contains(objekat))
									{
										CopyBufferTimeline.Remove(objekat);
									}
									m--;
								}
								else if (objekat.IndeksMedija > iIndeksMedia)
								{
									objekat.IndeksMedija--;
								}
							}
							else if (objekat.TipElementa == "Tekst")
							{
								if (objekat.IndeksMedija == iIndeksMedia)
								{
									if (iIndeksMedia > 0)
									{
										objekat.IndeksMedija = iIndeksMedia - 1;
									}
									else
									{
										objekat.IndeksMedija = -1;
									}
								}
								else if (objekat.IndeksMedija > iIndeksMedia)
								{
									objekat.IndeksMedija--;
								}
							}
						}
					}
					string sFolder = sPutanja + "\\Images\\";
					// fajloviSlike still holds the listing from before this pass, so iOriginalniIndeks
					// indexes the same array the library was built from.
					System.IO.File.Delete(sFolder + fajloviSlike[iOriginalniIndeks].Name);
				}
				CopyBufferLibrary.Clear();
				DirectoryInfo directoryInfo = new DirectoryInfo(sPutanja + "\\Images\\");
				fajloviSlike = directoryInfo.GetFiles("*.bmp");
				// Renumbering: the folder is listed again, and each file whose first three
				// characters differ from its zero-padded position n is renamed to match. Example:
				// after 001_b.bmp is deleted, a listing of 000_a.bmp and 002_c.bmp renames
				// 002_c.bmp to 001_c.bmp, so file positions and indexes agree again.
				for (int n = 0; n < fajloviSlike.Length; n++)
				{
					if (fajloviSlike[n].FullName != sPutanja + "\\Images\\" + n.ToString().PadLeft(3, '0') + fajloviSlike[n].Name.Substring(3))
					{
						FileRename(fajloviSlike[n].FullName, sPutanja + "\\Images\\" + n.ToString().PadLeft(3, '0') + fajloviSlike[n].Name.Substring(3));
					}
				}
				// The library is reloaded and flpLibrary is refilled in this category order:
				// images, animations, embedded wipes, wipes, text panels, fonts, then sequencer
				// subprograms in sequencer mode. The index offsets in every branch depend on this
				// order.
				UcitajBiblioteku();
				flpLibrary.Controls.Clear();
				UbaciSlikeuListu();
				UbaciAnimacijeuListu();
				UbaciUgradjenePrelazeuListu();
				UbaciPrelazeuListu();
				UbaciTekstPaneleuListu();
				UcitajFontove();
				UbaciFontoveuListu();
				if (bSekvencerMod)
				{
					UbaciSekvencerPodprogrameUListu();
				}
				PrikaziSlike();
				UkljuciMainLoop();
			}
			if (selectedNode.Name == "NodeAnimations" && POLibrary != null)
			{
				UgasiMainLoop();
				POLibrary = null;
				for (int i = 0; i < CopyBufferLibrary.Count; i++)
				{
					// Images come before animations in flpLibrary, so subtracting iBrojSlika gives
					// the position in fajloviAnimacije. Example: with iBrojSlika = 5, an animation
					// at child index 7 has index 2.
					iIndeksMedia = flpLibrary.Controls.GetChildIndex(CopyBufferLibrary[i]) - iBrojSlika;
					for (int j = 0; j < CopyBufferTimeline.Count; j++)
					{
						// Only animation entries are pruned or shifted here; text entries are left
						// as they are.
						if (CopyBufferTimeline[j].TipElementa == "Animacija")
						{
							if (CopyBufferTimeline[j].IndeksMedija == iIndeksMedia)
							{
								if (j > 0 && CopyBufferTimeline[j - 1].TipElementa == "Prelaz")
								{
									CopyBufferTimeline.Remove(CopyBufferTimeline[j - 1]);
									j--;
								}
								CopyBufferTimeline.Remove(CopyBufferTimeline[j]);
								j--;
							}
							else if (CopyBufferTimeline[j].IndeksMedija > iIndeksMedia)
							{
								CopyBufferTimeline[j].IndeksMedija = CopyBufferTimeline[j].IndeksMedija - 1;
							}
						}
					}
					for (int k = 0; k < PasteBufferTimeline.Count; k++)
					{
						if (PasteBufferTimeline[k].TipElementa == "Animacija")
						{
							if (PasteBufferTimeline[k].IndeksMedija == iIndeksMedia)
							{
								if (k > 0 && PasteBufferTimeline[k - 1].TipElementa == "Prelaz")
								{
									PasteBufferTimeline.Remove(PasteBufferTimeline[k - 1]);
									k--;
								}
								PasteBufferTimeline.Remove(PasteBufferTimeline[k]);
								k--;
							}
							else if (PasteBufferTimeline[k].IndeksMedija > iIndeksMedia)
							{
								PasteBufferTimeline[k].IndeksMedija = PasteBufferTimeline[k].IndeksMedija - 1;
							}
						}
					}
					for (int l = 0; l < tabControlTimeline.TabPages.Count; l++)
					{
						FlowLayoutPanel panel = (FlowLayoutPanel)tabControlTimeline.TabPages[l].Controls[0];
						for (int m = 0; m < panel.Controls.Count; m++)
						{
							DisplejObjekat objekat = (DisplejObjekat)panel.Controls[m];
							// Timeline animations are matched by IndeksMedija rather than by name.
							// A transition directly before a match is disposed with it, and m--
							// keeps the scan in step as disposed controls leave the panel.
							if (objekat.TipElementa == "Animacija")
							{
								if (objekat.IndeksMedija == iIndeksMedia)
								{
									if (m > 0)
									{
										DisplejObjekat prethodniObjekat = (DisplejObjekat)panel.Controls[m - 1];
										if (prethodniObjekat.TipElementa == "Prelaz")
										{
											prethodniObjekat.Dispose();
											m--;
										}
									}
									if (POTimeline == objekat)
									{
										POTimeline = null;
									}
									objekat.Dispose();
									m--;
								}
								else if (objekat.IndeksMedija > iIndeksMedia)
								{
									objekat.IndeksMedija--;
								}
							}
						}
					}
					string sFolder = sPutanja + "\\Animations\\";
					// fajloviAnimacije still holds the listing from before this pass; it is
					// replaced only by the re-listing after the loop.
					System.IO.File.Delete(sFolder + fajloviAnimacije[iIndeksMedia].Name);
				}
				CopyBufferLibrary.Clear();
				DirectoryInfo directoryInfo2 = new DirectoryInfo(sPutanja + "\\Animations\\");
				fajloviAnimacije = directoryInfo2.GetFiles("*.gif");
				// This is the same three-digit renumbering used for images, applied to the .gif
				// files in the Animations folder.
				for (int n = 0; n < fajloviAnimacije.Length; n++)
				{
					if (fajloviAnimacije[n].FullName != sPutanja + "\\Animations\\" + n.ToString().PadLeft(3, '0') + fajloviAnimacije[n].Name.Substring(3))
					{
						FileRename(fajloviAnimacije[n].FullName, sPutanja + "\\Animations\\" + n.ToString().PadLeft(3, '0') + fajloviAnimacije[n].Name.Substring(3));
					}
				}
				UcitajBiblioteku();
				flpLibrary.Controls.Clear();
				UbaciSlikeuListu();
				UbaciAnimacijeuListu();
				UbaciUgradjenePrelazeuListu();
				UbaciPrelazeuListu();
				UbaciTekstPaneleuListu();
				UcitajFontove();
				UbaciFontoveuListu();
				if (bSekvencerMod)
				{
					UbaciSekvencerPodprogrameUListu();
				}
				PrikaziAnimacije();
				UkljuciMainLoop();
			}
			// Control also reaches this point after the image and animation branches, so any node
			// other than NodeWipes stops here.
			if (!(selectedNode.Name == "NodeWipes") || POLibrary == null)
			{
				return;
			}
			UgasiMainLoop();
			POLibrary = null;
			for (int i = 0; i < CopyBufferLibrary.Count; i++)
			{
				// Embedded wipes cannot be deleted. Each one in the selection shows a message and
				// is skipped, while the other selected items are still processed.
				if (CopyBufferLibrary[i].IndeksUgradjenogPrelaza >= 0)
				{
					MessageBox.Show(sCantRemoveEmbeddedWipe, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					continue;
				}
				// Example: 5 images, 3 animations and 2 embedded wipes place the first wipe file
				// at child index 10, which gives index 0. A negative result means the item is not
				// a wipe file, so it is skipped.
				iIndeksMedia = flpLibrary.Controls.GetChildIndex(CopyBufferLibrary[i]) - iBrojSlika - iBrojAnimacija - iBrojUgradjenihPrelaza;
				if (iIndeksMedia < 0)
				{
					continue;
				}
				for (int j = 0; j < CopyBufferTimeline.Count; j++)
				{
					if (CopyBufferTimeline[j].TipElementa == "Prelaz")
					{
						if (CopyBufferTimeline[j].IndeksMedija == iIndeksMedia)
						{
							// In the buffers, a deleted wipe also removes a transition entry
							// directly before it. The j-- steps keep the scan from skipping the
							// entry that slides down.
							if (j > 0 && CopyBufferTimeline[j - 1].TipElementa == "Prelaz")
							{
								CopyBufferTimeline.Remove(CopyBufferTimeline[j - 1]);
								j--;
							}
							CopyBufferTimeline.Remove(CopyBufferTimeline[j]);
							j--;
						}
						else if (CopyBufferTimeline[j].IndeksMedija > iIndeksMedia)
						{
							CopyBufferTimeline[j].IndeksMedija = CopyBufferTimeline[j].IndeksMedija - 1;
						}
					}
				}
				for (int k = 0; k < PasteBufferTimeline.Count; k++)
				{
					if (PasteBufferTimeline[k].TipElementa == "Prelaz")
					{
						if (PasteBufferTimeline[k].IndeksMedija == iIndeksMedia)
						{
							if (k > 0 && PasteBufferTimeline[k - 1].TipElementa == "Prelaz")
							{
								PasteBufferTimeline.Remove(PasteBufferTimeline[k - 1]);
								k--;
							}
							PasteBufferTimeline.Remove(PasteBufferTimeline[k]);
							k--;
						}
						else if (PasteBufferTimeline[k].IndeksMedija > iIndeksMedia)
						{
							PasteBufferTimeline[k].IndeksMedija = PasteBufferTimeline[k].IndeksMedija - 1;
						}
					}
				}
				for (int l = 0; l < tabControlTimeline.TabPages.Count; l++)
				{
					FlowLayoutPanel panel = (FlowLayoutPanel)tabControlTimeline.TabPages[l].Controls[0];
					for (int m = 0; m < panel.Controls.Count; m++)
					{
						DisplejObjekat objekat = (DisplejObjekat)panel.Controls[m];
						// On the timeline only the matching transition itself is disposed; nothing
						// before it is removed.
						if (objekat.TipElementa == "Prelaz" && objekat.IndeksMedija == iIndeksMedia)
						{
							if (POTimeline == objekat)
							{
								POTimeline = null;
							}
							objekat.Dispose();
							m--;
						}
						else if (objekat.TipElementa == "Prelaz" && objekat.IndeksMedija > iIndeksMedia)
						{
							objekat.IndeksMedija--;
						}
					}
				}
				string sFolder = sPutanja + "\\Wipes\\";
				System.IO.File.Delete(sFolder + fajloviPrelazi[iIndeksMedia].Name);
			}
			// The re-listing and refill after the loop run even if every selected item was an
			// embedded wipe and nothing was deleted.
			CopyBufferLibrary.Clear();
			DirectoryInfo directoryInfo3 = new DirectoryInfo(sPutanja + "\\Wipes\\");
			fajloviPrelazi = directoryInfo3.GetFiles("*.gif");
			for (int n = 0; n < fajloviPrelazi.Length; n++)
			{
				if (fajloviPrelazi[n].FullName != sPutanja + "\\Wipes\\" + n.ToString().PadLeft(3, '0') + fajloviPrelazi[n].Name.Substring(3))
				{
					FileRename(fajloviPrelazi[n].FullName, sPutanja + "\\Wipes\\" + n.ToString().PadLeft(3, '0') + fajloviPrelazi[n].Name.Substring(3));
				}
			}
			UcitajBiblioteku();
			flpLibrary.Controls.Clear();
			UbaciSlikeuListu();
			UbaciAnimacijeuListu();
			UbaciUgradjenePrelazeuListu();
			UbaciPrelazeuListu();
			UbaciTekstPaneleuListu();
			UcitajFontove();
			UbaciFontoveuListu();
			if (bSekvencerMod)
			{
				UbaciSekvencerPodprogrameUListu();
			}
			PrikaziPrelaze();
			UkljuciMainLoop();
		}
		// Level-1 nodes end here; only level-0 nodes go on to the font branch.
		if (tvElements.SelectedNode.Level != 0)
		{
			return;
		}
		TreeNode selectedNode2 = tvElements.SelectedNode;
		int iIndeksMedia2 = 0;
		if (selectedNode2.Name == "NodeFonts" && POLibrary != null)
		{
			UgasiMainLoop();
			POLibrary = null;
			for (int i = 0; i < CopyBufferLibrary.Count; i++)
			{
				// Fonts come after every other category in flpLibrary, so all five preceding
				// counts are subtracted. Example: 5 + 3 + 2 + 4 + 1 = 15 items before the fonts
				// put a font at child index 16 at index 1.
				iIndeksMedia2 = flpLibrary.Controls.GetChildIndex(CopyBufferLibrary[i]) - iBrojSlika - iBrojAnimacija - iBrojUgradjenihPrelaza - iBrojPrelaza - iBrojTekstova;
				// sPutanjaFontovi is set only inside this loop. With an empty selection it keeps
				// its earlier value for the re-listing below.
				sPutanjaFontovi = Path.GetDirectoryName(Application.ExecutablePath) + "\\Fonts\\";
				System.IO.File.Delete(sPutanjaFontovi + fajloviFontovi[iIndeksMedia2].Name);
			}
			CopyBufferLibrary.Clear();
			DirectoryInfo directoryInfo4 = new DirectoryInfo(sPutanjaFontovi);
			fajloviFontovi = directoryInfo4.GetFiles("*.dnt");
			for (int n = 0; n < fajloviFontovi.Length; n++)
			{
				// The fonts folder gets the same three-digit renumbering, applied to .dnt files.
				string sNovaPutanja = sPutanjaFontovi + n.ToString().PadLeft(3, '0') + fajloviFontovi[n].Name.Substring(3);
				if (fajloviFontovi[n].FullName != sNovaPutanja)
				{
					FileRename(fajloviFontovi[n].FullName, sNovaPutanja);
				}
			}
			UcitajBiblioteku();
			flpLibrary.Controls.Clear();
			UbaciSlikeuListu();
			UbaciAnimacijeuListu();
			UbaciUgradjenePrelazeuListu();
			UbaciPrelazeuListu();
			UbaciTekstPaneleuListu();
			UcitajFontove();
			UbaciFontoveuListu();
			if (bSekvencerMod)
			{
				UbaciSekvencerPodprogrameUListu();
			}
			PrikaziFontove();
			// Two follow-up passes run after the refill; the second runs only while tabTimeLine is
			// the selected project tab.
			UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();
			if (tabProject.SelectedTab == tabTimeLine)
			{
				ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();
			}
			UkljuciMainLoop();
		}
	}

	/// <summary>
	/// Moves the file only if it exists, so a missing source is ignored without error.
	/// FileInfo.MoveTo throws IOException if the target already exists, so the renumbering depends
	/// on each new name being free.
	/// </summary>
	private void FileRename(string FilepathOld, string FilepathNew)
	{
		FileInfo fileInfo = new FileInfo(FilepathOld);
		if (fileInfo.Exists)
		{
			fileInfo.MoveTo(FilepathNew);
		}
	}

	private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
	{
		// About opens as a modeless window, and each click creates a new instance.
		About about = new About();
		about.Show();
	}

	private void projectToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Runs when the library context menu opens and applies click-style selection first. Ctrl
	/// toggles one item, Shift selects a range from the anchor POLibrary, and a plain click on an
	/// unselected item makes it the only selection. It then enables or hides the element menu items
	/// to suit the node selected in tvElements.
	/// </summary>
	private void cmsLibrary_Opening(object sender, CancelEventArgs e)
	{
		ContextMenuStrip meni = (ContextMenuStrip)sender;
		LibraryObjekat objekat = new LibraryObjekat();
		// The check uses exact type equality, so only a control whose runtime type is exactly
		// LibraryObjekat is handled as a library item.
		if (meni.SourceControl.GetType() == objekat.GetType())
		{
			objekat = (LibraryObjekat)meni.SourceControl;
			if (POLibrary == null)
			{
				POLibrary = objekat;
			}
			// The anchor differs from the clicked item only after an earlier selection; on the
			// first open, POLibrary was just set to this item.
			if (POLibrary != objekat)
			{
				if (IsKeyPressed(Keys.ControlKey))
				{
					// A true result is treated as meaning the item was already selected, so it is
					// taken out of the buffer and un-highlighted; otherwise it is drawn as
					// selected.
					if (DodajDisplejObjekatuCopyBafer(objekat))
					{
						UkloniDisplejObjekatizCopyBafera(objekat);
						objekat.Labela.BackColor = Color.White;
						objekat.Labela.ForeColor = Color.Black;
						objekat.Invalidate();
					}
					else
					{
						objekat.Labela.BackColor = SystemColors.Highlight;
						objekat.Labela.ForeColor = Color.White;
						// The border is drawn straight onto the control's surface, outside its
						// Paint handler, so any repaint erases it. That is why deselection only
						// resets the label colors and calls Invalidate.
						Graphics graphics = objekat.CreateGraphics();
						ControlPaint.DrawBorder(graphics, objekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
					}
				}
				else if (IsKeyPressed(Keys.ShiftKey))
				{
					// The previous selection is dropped, but the anchor keeps its highlight
					// because it is part of the new range.
					for (int i = 0; i < CopyBufferLibrary.Count; i++)
					{
						if (CopyBufferLibrary[i] != POLibrary)
						{
							CopyBufferLibrary[i].Labela.BackColor = Color.White;
							CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
							CopyBufferLibrary[i].Invalidate();
						}
					}
					CopyBufferLibrary.Clear();
					int iPrvi = flpLibrary.Controls.IndexOf(POLibrary);
					int iPoslednji = flpLibrary.Controls.IndexOf(objekat);
					// Example: anchor at index 2 and clicked item at 5 selects 2 through 5 and
					// highlights 3, 4 and 5. Clicking at 0 instead selects 0 through 2 and
					// highlights 0 and 1. The anchor is added to the buffer but not redrawn.
					if (iPoslednji > iPrvi)
					{
						for (int j = iPrvi; j <= iPoslednji; j++)
						{
							LibraryObjekat objekatIzListe = (LibraryObjekat)flpLibrary.Controls[j];
							DodajDisplejObjekatuCopyBafer(objekatIzListe);
							if (j > iPrvi)
							{
								objekatIzListe.Labela.BackColor = SystemColors.Highlight;
								objekatIzListe.Labela.ForeColor = Color.White;
								Graphics graphics = objekatIzListe.CreateGraphics();
								ControlPaint.DrawBorder(graphics, objekatIzListe.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
							}
						}
					}
					else
					{
						for (int k = iPoslednji; k <= iPrvi; k++)
						{
							LibraryObjekat objekatIzListe = (LibraryObjekat)flpLibrary.Controls[k];
							DodajDisplejObjekatuCopyBafer(objekatIzListe);
							if (k < iPrvi)
							{
								objekatIzListe.Labela.BackColor = SystemColors.Highlight;
								objekatIzListe.Labela.ForeColor = Color.White;
								Graphics graphics = objekatIzListe.CreateGraphics();
								ControlPaint.DrawBorder(graphics, objekatIzListe.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
							}
						}
					}
				}
				else if (!CopyBufferLibrary.Contains(objekat))
				{
					// A plain click on an unselected item replaces the selection with that item
					// alone. A plain click on an item already selected changes nothing, so the
					// menu acts on the whole selection.
					for (int l = 0; l < CopyBufferLibrary.Count; l++)
					{
						if (CopyBufferLibrary[l] != objekat)
						{
							CopyBufferLibrary[l].Labela.BackColor = Color.White;
							CopyBufferLibrary[l].Labela.ForeColor = Color.Black;
							CopyBufferLibrary[l].Invalidate();
						}
					}
					CopyBufferLibrary.Clear();
					DodajDisplejObjekatuCopyBafer(objekat);
					objekat.Labela.BackColor = SystemColors.Highlight;
					objekat.Labela.ForeColor = Color.White;
					Graphics graphics = objekat.CreateGraphics();
					ControlPaint.DrawBorder(graphics, objekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
				}
				// The clicked item becomes the anchor for the next Shift range.
				POLibrary = objekat;
			}
			else if (IsKeyPressed(Keys.ControlKey))
			{
				// Ctrl on the anchor itself toggles it the same way as on any other item.
				if (DodajDisplejObjekatuCopyBafer(objekat))
				{
					UkloniDisplejObjekatizCopyBafera(objekat);
					objekat.Labela.BackColor = Color.White;
					objekat.Labela.ForeColor = Color.Black;
					objekat.Invalidate();
				}
				else
				{
					objekat.Labela.BackColor = SystemColors.Highlight;
					objekat.Labela.ForeColor = Color.White;
					Graphics graphics = objekat.CreateGraphics();
					ControlPaint.DrawBorder(graphics, objekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
				}
			}
			else if (!CopyBufferLibrary.Contains(objekat))
			{
				for (int m = 0; m < CopyBufferLibrary.Count; m++)
				{
					if (CopyBufferLibrary[m] != objekat)
					{
						CopyBufferLibrary[m].Labela.BackColor = Color.White;
						CopyBufferLibrary[m].Labela.ForeColor = Color.Black;
						CopyBufferLibrary[m].Invalidate();
					}
				}
				CopyBufferLibrary.Clear();
				DodajDisplejObjekatuCopyBafer(objekat);
				objekat.Labela.BackColor = SystemColors.Highlight;
				objekat.Labela.ForeColor = Color.White;
				Graphics graphics = objekat.CreateGraphics();
				ControlPaint.DrawBorder(graphics, objekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
			}
		}
		// The action items come in pairs, a tsm item and its ToolStripMenuItem twin, which are
		// always set together; only tsmEditFont and tsmEditMedia have no twin.
		if (tvElements.SelectedNode.Level == 0)
		{
			TreeNode selectedNode = tvElements.SelectedNode;
			// NodeMedia disables everything. NodeFonts enables everything and shows font editing
			// in place of media editing. NodeSequences disables everything and hides both edit
			// items. Any other root node leaves the items unchanged.
			if (selectedNode.Name == "NodeMedia")
			{
				tsmAddElement.Enabled = false;
				addElementToolStripMenuItem.Enabled = false;
				tsmExportElement.Enabled = false;
				exportElementToolStripMenuItem.Enabled = false;
				tsmRemoveElement.Enabled = false;
				removeElementToolStripMenuItem.Enabled = false;
				tsmRenameElement.Enabled = false;
				renameElementToolStripMenuItem.Enabled = false;
				tsmEditFont.Visible = false;
				tsmEditMedia.Visible = true;
				tsmEditMedia.Enabled = false;
				tsmSort.Enabled = false;
				sortToolStripMenuItem.Enabled = false;
			}
			else if (selectedNode.Name == "NodeFonts")
			{
				tsmAddElement.Enabled = true;
				addElementToolStripMenuItem.Enabled = true;
				tsmExportElement.Enabled = true;
				exportElementToolStripMenuItem.Enabled = true;
				tsmRemoveElement.Enabled = true;
				removeElementToolStripMenuItem.Enabled = true;
				tsmRenameElement.Enabled = true;
				renameElementToolStripMenuItem.Enabled = true;
				tsmEditFont.Visible = true;
				tsmEditMedia.Visible = false;
				tsmEditMedia.Enabled = true;
				tsmSort.Enabled = true;
				sortToolStripMenuItem.Enabled = true;
			}
			else if (selectedNode.Name == "NodeSequences")
			{
				tsmAddElement.Enabled = false;
				addElementToolStripMenuItem.Enabled = false;
				tsmExportElement.Enabled = false;
				exportElementToolStripMenuItem.Enabled = false;
				tsmRemoveElement.Enabled = false;
				removeElementToolStripMenuItem.Enabled = false;
				tsmRenameElement.Enabled = false;
				renameElementToolStripMenuItem.Enabled = false;
				tsmEditFont.Visible = false;
				tsmEditMedia.Visible = false;
				tsmEditMedia.Enabled = false;
				tsmSort.Enabled = false;
				sortToolStripMenuItem.Enabled = false;
			}
		}
		else
		{
			// Every non-root node enables all actions first; level-1 nodes are adjusted further
			// below.
			tsmAddElement.Enabled = true;
			addElementToolStripMenuItem.Enabled = true;
			tsmExportElement.Enabled = true;
			exportElementToolStripMenuItem.Enabled = true;
			tsmRemoveElement.Enabled = true;
			removeElementToolStripMenuItem.Enabled = true;
			tsmRenameElement.Enabled = true;
			renameElementToolStripMenuItem.Enabled = true;
			tsmEditMedia.Enabled = true;
			tsmSort.Enabled = true;
			sortToolStripMenuItem.Enabled = true;
		}
		if (tvElements.SelectedNode.Level != 1)
		{
			return;
		}
		// Level-1 nodes show media editing in place of font editing, and NodeTexts turns off every
		// action.
		tsmEditFont.Visible = false;
		tsmEditMedia.Visible = true;
		if (tvElements.SelectedNode.Name == "NodeTexts")
		{
			tsmAddElement.Enabled = false;
			addElementToolStripMenuItem.Enabled = false;
			tsmExportElement.Enabled = false;
			exportElementToolStripMenuItem.Enabled = false;
			tsmRemoveElement.Enabled = false;
			removeElementToolStripMenuItem.Enabled = false;
			tsmRenameElement.Enabled = false;
			renameElementToolStripMenuItem.Enabled = false;
			tsmEditMedia.Enabled = false;
			tsmSort.Enabled = false;
			sortToolStripMenuItem.Enabled = false;
		}
		else
		{
			tsmAddElement.Enabled = true;
			addElementToolStripMenuItem.Enabled = true;
			tsmExportElement.Enabled = true;
			exportElementToolStripMenuItem.Enabled = true;
			tsmRemoveElement.Enabled = true;
			removeElementToolStripMenuItem.Enabled = true;
			tsmRenameElement.Enabled = true;
			renameElementToolStripMenuItem.Enabled = true;
			tsmEditMedia.Enabled = true;
			tsmSort.Enabled = true;
			sortToolStripMenuItem.Enabled = true;
		}
	}

	protected override void WndProc(ref Message m)
	{
		// Only message 16 is intercepted; every other message goes straight to the base handler.
		if (m.Msg != 16)
		{
			base.WndProc(ref m);
			return;
		}
		// With bSaveProject set, only a No answer passes the message to the base handler. Yes runs
		// SaveDialog and Cancel does nothing further; both swallow the message, and in
		// AktivniPaneli mode both call UkljuciMainLoop to undo the UgasiMainLoop call made here.
		// With no pending save, the message is passed on after UgasiMainLoop.
		if (modrada == ModRada.AktivniPaneli)
		{
			UgasiMainLoop();
		}
		if (bSaveProject)
		{
			DialogResult rezultat = MessageBox.Show(sSaveProjectQuestion, sSaveProject, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
			if (rezultat == DialogResult.Yes)
			{
				SaveDialog();
			}
			if (rezultat == DialogResult.No)
			{
				UgasiMainLoop();
				base.WndProc(ref m);
			}
			else if (modrada == ModRada.AktivniPaneli)
			{
				UkljuciMainLoop();
			}
		}
		else
		{
			UgasiMainLoop();
			base.WndProc(ref m);
		}
	}

	public static bool IsKeyPressed(Keys key)
	{
		// Checks bit 0x80 of GetKeyState's result for the key and ignores every other bit.
		// cmsLibrary_Opening uses it to tell Ctrl and Shift clicks apart.
		return (GetKeyState((short)key) & 0x80) == 128;
	}
}
