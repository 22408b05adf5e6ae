/*
 * Exports the element being edited to AVI, GIF, BMP or JPG, swaps the element list when the user
 * picks another media type or element, and draws the display grid. Drawing uses one 24-bit bitmap,
 * bmpSlika, backed by the byte buffer rgbValues. Each display cell is an iSirK-square block of
 * that buffer, placed every iRazmak pixels, and the bitmap is copied to panelCrtanje with GDI
 * BitBlt at iPocetnaX, iPocetnaY. FrameEditor_Shown must run first: it allocates displaypixel,
 * works out the geometry, creates the bitmap through PripremiPodatkeoSlici and resets every cell
 * in PraznaSlika. OsveziSliku, the resize path and ObeleziObjekat all rely on that shared state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Gif.Components;

namespace DisplayStudio2017
{
	public partial class MediaEditor : Form
	{
		#region Izvoz elementa-animacije i prelaza u avi ili gif
		/// <summary>
		/// Picks the export path from the element type and the text after the last dot of the file
		/// name, compared in upper case. An unmatched type or extension writes nothing. A name with
		/// no dot makes LastIndexOf return -1, so the whole name is taken as the extension.
		/// </summary>
		private void IzveziElement(string sFajlIzvoz, string sTipElementa)
		{
			if (sTipElementa == "NodeAnimations") {
				// Animations and wipes use the same raw-frame exporters.
				string sFormat = sFajlIzvoz.Substring(sFajlIzvoz.LastIndexOf(".") + 1);
				if (sFormat.ToUpper() == "AVI") {
					NekompresovaniFormatuAvi(sFajlIzvoz);
				}
				if (sFormat.ToUpper() == "GIF") {
					NekompresovaniFormatuGif(sFajlIzvoz);
				}
			}
			if (sTipElementa == "NodeWipes") {
				string sFormat = sFajlIzvoz.Substring(sFajlIzvoz.LastIndexOf(".") + 1);
				if (sFormat.ToUpper() == "AVI") {
					NekompresovaniFormatuAvi(sFajlIzvoz);
				}
				if (sFormat.ToUpper() == "GIF") {
					NekompresovaniFormatuGif(sFajlIzvoz);
				}
			}
			if (sTipElementa == "NodeImages") {
				// Frame 0 is rendered in white with bOblikKrsta off, so lit cells come out white;
				// the user's colour and shape are put back after saving.
				IzdFr.bRed = 255;
				IzdFr.bGreen = 255;
				IzdFr.bBlue = 255;
				IzdFr.bOblikKrsta = false;
				// The extraction method follows the display type: RGB, grayscale, or the plain
				// single-colour path for any other type.
				Bitmap exportImage = mainform.tipdispleja == MainForm.TipDispleja.RGB ? IzdFr.IzdvojFrejmRGB(0) : mainform.tipdispleja == MainForm.TipDispleja.Grayscale ? IzdFr.IzdvojFrejmGrayscale(0) : IzdFr.IzdvojFrejm(0);
				// Rotate180FlipX gives the same result as a vertical flip, so the rows come out
				// top to bottom in the saved file.
				exportImage.RotateFlip(RotateFlipType.Rotate180FlipX);
				string sFormat = sFajlIzvoz.Substring(sFajlIzvoz.LastIndexOf(".") + 1);
				if (sFormat.ToUpper() == "BMP") {
					exportImage.Save(sFajlIzvoz, ImageFormat.Bmp);
				}
				if (sFormat.ToUpper() == "JPG") {
					exportImage.Save(sFajlIzvoz, ImageFormat.Jpeg);
				}
				// Restores the colour from BojaPikselaPrva (indices 0, 1 and 2 as red, green and
				// blue) and the form's own bOblikKrsta value.
				IzdFr.bRed = BojaPikselaPrva[0];
				IzdFr.bGreen = BojaPikselaPrva[1];
				IzdFr.bBlue = BojaPikselaPrva[2];
				IzdFr.bOblikKrsta = bOblikKrsta;
			}
		}
		#endregion

		#region Izvoz animacije u NekompresovaniAVI format
		/// <summary>
		/// Builds each frame as an in-memory BMP: the bBMPZaglavlje header followed by that frame's
		/// slice of bAnimacijaBajtovi. The bitmap is decoded from that and written to a 30 fps
		/// uncompressed AVI. Any exception, including a short byte array or a file that cannot be
		/// written, is caught and returns false.
		/// </summary>
		private bool NekompresovaniFormatuAvi(string sFileName)
		{
			bool bDaLiJeIzvozUspeo = true;
			try {
				// Prievi prvi frejm
				byte[] exportBytes = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];
				bBMPZaglavlje.CopyTo(exportBytes, 0);
				// The header is copied once; each frame overwrites only the bytes after it, so the
				// same buffer is reused for every frame.
				IskopirajIzNiza(bAnimacijaBajtovi, 0, iBrojBajtovaFrejma).CopyTo(exportBytes, bBMPZaglavlje.Length);
				// Walks the buffer from byte 54 in steps of three, one pixel per step. Any pixel
				// that is not pure black is forced to white, so the exported frames are two-tone.
				for (int z = 54; z < exportBytes.Length; z += 3) {
					if (exportBytes[z + 2] != 0 | exportBytes[z + 1] != 0 | exportBytes[z] != 0) {
						exportBytes[z + 2] = 255;
						exportBytes[z + 1] = 255;
						exportBytes[z] = 255;
					}
				}
				Stream stream = new MemoryStream(exportBytes);
				Bitmap bitmap = new Bitmap(stream);
				// The first frame has to be decoded before the stream exists, because
				// AddVideoStream takes it to set the frame size and format.
				AviFile.AviManager manager = new AviFile.AviManager(sFileName, false);
				double dFrameRate = 30;
				AviFile.VideoStream videoStream = manager.AddVideoStream(false, dFrameRate, bitmap);
				// Frame i starts at i * iBrojBajtovaFrejma. For example, with 6144-byte frames,
				// frame 3 starts at 18432. bAnimacijaBajtovi must hold IzdFr.iBrojFrejmova whole
				// frames.
				for (int i = 1; i < IzdFr.iBrojFrejmova; i++) {
					IskopirajIzNiza(bAnimacijaBajtovi, i * iBrojBajtovaFrejma, iBrojBajtovaFrejma).CopyTo(exportBytes, bBMPZaglavlje.Length);
					for (int z = 54; z < exportBytes.Length; z += 3) {
						if (exportBytes[z + 2] != 0 | exportBytes[z + 1] != 0 | exportBytes[z] != 0) {
							exportBytes[z + 2] = 255;
							exportBytes[z + 1] = 255;
							exportBytes[z] = 255;
						}
					}
					stream = new MemoryStream(exportBytes);
					bitmap = new Bitmap(stream);
					videoStream.AddFrame(bitmap);
				}
				// Close finishes the AVI file; it is only reached if no frame threw.
				manager.Close();
			} catch {
				bDaLiJeIzvozUspeo = false;
			}
			return bDaLiJeIzvozUspeo;
		}
		#endregion

		#region Izvoz animacije u GIF format
		/// <summary>
		/// Same per-frame BMP build and black/white thresholding as the AVI export, fed to an
		/// animated GIF encoder. Unlike the AVI path there is no try/catch here, so encoder or
		/// decode errors propagate to the caller.
		/// </summary>
		private bool NekompresovaniFormatuGif(string sFileName)
		{
			bool bDaLiJeIzvozUspeo = true;
			AnimatedGifEncoder encoder = new AnimatedGifEncoder();
			encoder.Start(sFileName);
			// A 33 ms delay per frame is about 30 frames per second, matching the AVI export rate.
			encoder.SetDelay(33);
			// A repeat count of 0 asks the encoder to loop the animation without end.
			encoder.SetRepeat(0);
			byte[] exportBytes = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];
			bBMPZaglavlje.CopyTo(exportBytes, 0);
			System.IO.Stream stream = null;
			Bitmap bitmap = null;
			// Frame 0 goes through the loop like the others, because the encoder needs no special
			// first frame.
			for (int i = 0; i < IzdFr.iBrojFrejmova; i++) {
				IskopirajIzNiza(bAnimacijaBajtovi, i * iBrojBajtovaFrejma, iBrojBajtovaFrejma).CopyTo(exportBytes, bBMPZaglavlje.Length);
				for (int k = 54; k < exportBytes.Length; k += 3) {
					if (exportBytes[k + 2] != 0 | exportBytes[k + 1] != 0 | exportBytes[k] != 0) {
						exportBytes[k + 2] = 255;
						exportBytes[k + 1] = 255;
						exportBytes[k] = 255;
					}
				}
				stream = new MemoryStream(exportBytes);
				bitmap = new Bitmap(stream);
				encoder.AddFrame(bitmap);
			}
			// Finish writes the GIF trailer and closes the output file; frames added before it are
			// not a complete file on their own.
			encoder.Finish();
			return bDaLiJeIzvozUspeo;
		}
		#endregion

		#region TsMediaType_SelectedIndexChanged
		/// <summary>
		/// Set only while the Cancel branch puts the previous index back, so the event raised by
		/// that assignment is ignored.
		/// </summary>
		private bool bVracanjeTipaMedija = false;

		/// <summary>
		/// Index 0 lists animations, 1 lists wipes and 2 lists images. Each branch fills
		/// tsMediaElements and enables or disables the whole editing UI depending on whether that
		/// list is empty.
		/// </summary>
		private void tsMediaType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Cancel puts the previous media type back and keeps the changes. Otherwise the flag
			// is cleared, so choosing No throws the changes away, and this question is not asked
			// again by the handler that fires when the element list changes.
			if (bVracanjeTipaMedija)
				return;
			if (bMedijIzmenjen) {
				DialogResult result = MessageBox.Show(sSaveMediaText, sSaveMediaCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (result == DialogResult.Cancel) {
					bVracanjeTipaMedija = true;
					// Assigning SelectedIndex raises this event again at once, before the flag is
					// reset on the next line.
					tsMediaType.SelectedIndex = iPoslednjiIndeksMediaType;
					bVracanjeTipaMedija = false;
					return;
				}
				// Yes and No both continue the switch; only Yes saves first.
				bMedijIzmenjen = false;
				if (result == DialogResult.Yes)
					SacuvajMedij();
			}
			// The old names are cleared even when the new list is empty, so nothing from the
			// previous type stays selectable.
			tsMediaElements.Items.Clear();
			if (tsMediaType.SelectedIndex == 0) {
				for (int i = 0; i < sImenaAnimacija.Count; i++) {
					tsMediaElements.Items.Add(sImenaAnimacija[i]);
				}
				if (sImenaAnimacija.Count > 0) {
					// Selecting index 0 fires tsMediaElements_SelectedIndexChanged, which loads
					// the first element of the new type.
					tsMediaElements.SelectedIndex = 0;
					flpFrejmovi.Visible = true;
					panelCrtanje.Enabled = true;
					panelCrtanje.Visible = true;
					panelAlatke.Enabled = true;
					rbPlay.Enabled = true;
					rbFrame.Enabled = true;
					rbStop.Enabled = true;
					cmbFrameRate.Enabled = true;
					panelPreview.Visible = true;
					btnDodajFrejm.Enabled = true;
					btnOduzmiFrejm.Enabled = true;
					Slajder.Enabled = true;
					saveMediaToolStripMenuItem.Enabled = true;
					saveMediaAsNewToolStripMenuItem.Enabled = true;
					renameCurrentMediaToolStripMenuItem.Enabled = true;
					deleteCurrentMediaToolStripMenuItem.Enabled = true;
					exportMediaToolStripMenuItem.Enabled = true;
				} else {
					// With no elements of this type, the drawing, playback, frame and media-menu
					// controls are hidden or disabled, so nothing can act on an element that does
					// not exist.
					flpFrejmovi.Visible = false;
					panelCrtanje.Enabled = false;
					panelCrtanje.Visible = false;
					panelAlatke.Enabled = false;
					rbPlay.Enabled = false;
					rbFrame.Enabled = false;
					rbStop.Enabled = false;
					cmbFrameRate.Enabled = false;
					panelPreview.Visible = false;
					btnDodajFrejm.Enabled = false;
					btnOduzmiFrejm.Enabled = false;
					Slajder.Enabled = false;
					saveMediaToolStripMenuItem.Enabled = false;
					saveMediaAsNewToolStripMenuItem.Enabled = false;
					renameCurrentMediaToolStripMenuItem.Enabled = false;
					deleteCurrentMediaToolStripMenuItem.Enabled = false;
					exportMediaToolStripMenuItem.Enabled = false;
				}
			}
			if (tsMediaType.SelectedIndex == 1) {
				for (int i = 0; i < sImenaPrelaza.Count; i++) {
					tsMediaElements.Items.Add(sImenaPrelaza[i]);
				}
				if (sImenaPrelaza.Count > 0) {
					tsMediaElements.SelectedIndex = 0;
					flpFrejmovi.Visible = true;
					panelCrtanje.Enabled = true;
					panelCrtanje.Visible = true;
					panelAlatke.Enabled = true;
					rbPlay.Enabled = true;
					rbFrame.Enabled = true;
					rbStop.Enabled = true;
					cmbFrameRate.Enabled = true;
					panelPreview.Visible = true;
					btnDodajFrejm.Enabled = true;
					btnOduzmiFrejm.Enabled = true;
					Slajder.Enabled = true;
					saveMediaToolStripMenuItem.Enabled = true;
					saveMediaAsNewToolStripMenuItem.Enabled = true;
					renameCurrentMediaToolStripMenuItem.Enabled = true;
					deleteCurrentMediaToolStripMenuItem.Enabled = true;
					exportMediaToolStripMenuItem.Enabled = true;
				} else {
					flpFrejmovi.Visible = false;
					panelCrtanje.Enabled = false;
					panelCrtanje.Visible = false;
					panelAlatke.Enabled = false;
					panelPreview.Visible = false;
					rbPlay.Enabled = false;
					rbFrame.Enabled = false;
					rbStop.Enabled = false;
					cmbFrameRate.Enabled = false;
					panelPreview.Visible = false;
					btnDodajFrejm.Enabled = false;
					btnOduzmiFrejm.Enabled = false;
					Slajder.Enabled = false;
					saveMediaToolStripMenuItem.Enabled = false;
					saveMediaAsNewToolStripMenuItem.Enabled = false;
					renameCurrentMediaToolStripMenuItem.Enabled = false;
					deleteCurrentMediaToolStripMenuItem.Enabled = false;
					exportMediaToolStripMenuItem.Enabled = false;
				}
			}
			if (tsMediaType.SelectedIndex == 2) {
				for (int i = 0; i < sImenaSlika.Count; i++) {
					tsMediaElements.Items.Add(sImenaSlika[i]);
				}
				if (sImenaSlika.Count > 0) {
					tsMediaElements.SelectedIndex = 0;
					flpFrejmovi.Visible = true;
					panelCrtanje.Enabled = true;
					panelCrtanje.Visible = true;
					panelAlatke.Enabled = true;
					rbPlay.Enabled = true;
					rbFrame.Enabled = true;
					rbStop.Enabled = true;
					cmbFrameRate.Enabled = true;
					panelPreview.Visible = true;
					btnDodajFrejm.Enabled = true;
					btnOduzmiFrejm.Enabled = true;
					Slajder.Enabled = true;
					saveMediaToolStripMenuItem.Enabled = true;
					saveMediaAsNewToolStripMenuItem.Enabled = true;
					renameCurrentMediaToolStripMenuItem.Enabled = true;
					deleteCurrentMediaToolStripMenuItem.Enabled = true;
					exportMediaToolStripMenuItem.Enabled = true;
				} else {
					flpFrejmovi.Visible = false;
					panelCrtanje.Enabled = false;
					panelCrtanje.Visible = false;
					panelAlatke.Enabled = false;
					rbPlay.Enabled = false;
					rbFrame.Enabled = false;
					rbStop.Enabled = false;
					cmbFrameRate.Enabled = false;
					panelPreview.Visible = false;
					btnDodajFrejm.Enabled = false;
					btnOduzmiFrejm.Enabled = false;
					Slajder.Enabled = false;
					saveMediaToolStripMenuItem.Enabled = false;
					saveMediaAsNewToolStripMenuItem.Enabled = false;
					renameCurrentMediaToolStripMenuItem.Enabled = false;
					deleteCurrentMediaToolStripMenuItem.Enabled = false;
					exportMediaToolStripMenuItem.Enabled = false;
				}
			}
			// Stored last so a later Cancel can return to the type that was fully shown.
			iPoslednjiIndeksMediaType = tsMediaType.SelectedIndex;
		}
		#endregion

		#region TsMediaELements_SelectedIndexChanged
		/// <summary>
		/// Loads the chosen animation, wipe or image into IzdFr, builds or refreshes the frame
		/// thumbnails, then shows the first thumbnail and draws the current frame.
		/// </summary>
		private void tsMediaElements_SelectedIndexChanged(object sender, EventArgs e)
		{
			// bFormaPrikazana is only set in FrameEditor_Shown, so selection changes made while
			// the form is being set up do not load anything.
			if (bFormaPrikazana) {
				if (bMedijIzmenjen) {
					// The flag is cleared before asking. Only Yes saves; any other answer goes on
					// loading the new element, and the unsaved changes are not kept.
					bMedijIzmenjen = false;
					DialogResult result = MessageBox.Show(sSaveMediaText, sSaveMediaCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if (result == DialogResult.Yes)
						SacuvajMedij();
				}
				if (tsMediaType.SelectedIndex == 0) {
					// tsMediaElements was filled from the name list of the same type, so its index
					// is used directly in animationFiles.
					sImeFajlaMedija = animationFiles[tsMediaElements.SelectedIndex].FileName;
					sImeMedija = animationFiles[tsMediaElements.SelectedIndex].FileName;
					IzdFr = mainform.UcitajAnimacijaPrelaz(animationFiles[tsMediaElements.SelectedIndex].Path);
					// The thumbnails are created on the first load and reused afterwards.
					if (bFrejmoviVecIzlistani) {
						OsveziListuFrejmova();
					} else {
						IzlistajFrejmove();
					}
					// Assumes the frame panel holds at least one FrameKontrola after listing.
					FrameKontrola Frame = (FrameKontrola)flpFrejmovi.Controls[0];
					PrikaziFrejmPreview(Frame);
					iTrenutniFrejm = Slajder.Value;
					CrtajFrejmBezTajmera();
				}
				if (tsMediaType.SelectedIndex == 1) {
					sImeFajlaMedija = wipeFiles[tsMediaElements.SelectedIndex].FileName;
					sImeMedija = wipeFiles[tsMediaElements.SelectedIndex].FileName;
					IzdFr = mainform.UcitajAnimacijaPrelaz(wipeFiles[tsMediaElements.SelectedIndex].Path);
					if (bFrejmoviVecIzlistani) {
						OsveziListuFrejmova();
					} else {
						IzlistajFrejmove();
					}
					FrameKontrola Frame = (FrameKontrola)flpFrejmovi.Controls[0];
					PrikaziFrejmPreview(Frame);
					iTrenutniFrejm = Slajder.Value;
					CrtajFrejmBezTajmera();
				}
				if (tsMediaType.SelectedIndex == 2) {
					sImeFajlaMedija = imageFiles[tsMediaElements.SelectedIndex].FileName;
					sImeMedija = imageFiles[tsMediaElements.SelectedIndex].FileName;
					IzdFr = mainform.UcitajAnimacijaPrelaz(imageFiles[tsMediaElements.SelectedIndex].Path);
					if (bFrejmoviVecIzlistani) {
						OsveziListuFrejmova();
					} else {
						IzlistajFrejmove();
					}
					FrameKontrola Frame = (FrameKontrola)flpFrejmovi.Controls[0];
					PrikaziFrejmPreview(Frame);
					iTrenutniFrejm = Slajder.Value;
					CrtajFrejmBezTajmera();
				}
				// Remembers the element index alongside iPoslednjiIndeksMediaType.
				iPoslednjiIndeksMediaElement = tsMediaElements.SelectedIndex;
				flpFrejmovi.Visible = true;
				panelCrtanje.Enabled = true;
				panelCrtanje.Visible = true;
			}
		}
		#endregion

		/// <summary>
		/// Runs once the form is visible, when the panel sizes are final, and sets up all grid and
		/// preview geometry from them.
		/// </summary>
		private void FrameEditor_Shown(object sender, EventArgs e)
		{
			bFormaPrikazana = true;
			// Pripremi displej
			displaypixel = new DisplayPixel[iVisinaDispleja, iSirinaDispleja];
			// Both arrays are indexed [row, column]. Each cell's colour and layer lists are
			// created empty here and filled by PraznaSlika.
			Layer = new int[iVisinaDispleja, iSirinaDispleja];
			for (int x = 0; x < iSirinaDispleja; x++) {
				for (int y = 0; y < iVisinaDispleja; y++) {
					displaypixel[y, x].Boje = new List<byte[]>();
					displaypixel[y, x].Layers = new List<bool>();
				}
			}
			// Crtanje displeja
			// Izracunaj sirinu piksela i rebra piksela
			int rez1 = panelCrtanje.Width / iSirinaDispleja;
			int rez2 = panelCrtanje.Height / iVisinaDispleja;
			// The cell pitch is whichever axis fits fewer pixels per cell, so the whole grid fits
			// the panel.
			iRazmak = Math.Min(rez1, rez2);
			double dStranicaK = iRazmak * 4d / 5d;
			// Sirina i debljina piksela
			iSirK = (int)Math.Floor(dStranicaK);
			double fRebroR = iSirK / 4.0;
			iSirR = (int)Math.Ceiling(fRebroR);
			// At a pitch of 1, iSirK floors to 0 and iSirR to 0. The cell is then forced to 1
			// pixel and the pitch stays 1, with no gap.
			if (iSirK == 0)
				iSirK = 1;
			// The pitch is rebuilt from cell plus gap, so it can differ from the first division
			// result.
			iRazmak = iSirK + iSirR;
			// Pripremi izgled displeja za animier
			iPocetnaX = (panelCrtanje.Width - (iSirinaDispleja * iRazmak)) / 2;
			// The grid is centred, so the leftover space is split equally on both sides.
			iPocetnaY = (panelCrtanje.Height - (iVisinaDispleja * iRazmak)) / 2;
			PripremiPodatkeoSlici();
			PraznaSlika();
			// An unsegmented preview uses the same cell/gap rule as the main grid, scaled to
			// panelPreview.
			if (!bSegmentacijaDispleja) {
				int rezPreview1 = panelPreview.Width / iSirinaDispleja;
				int rezPreview2 = panelPreview.Height / iVisinaDispleja;
				iRazmakPreview = Math.Min(rezPreview1, rezPreview2);
				double dStranicaKPreview = (iRazmakPreview * 4d) / 5d;
				iSirKPreview = (int)Math.Floor(dStranicaKPreview);
				double fRebroRPreview = iSirKPreview / 4.0;
				iSirRPreview = (int)Math.Ceiling(fRebroRPreview);
				if (iSirKPreview == 0)
					iSirKPreview = 1;
				iRazmakPreview = iSirKPreview + iSirRPreview;
				iPocetnaXPreview = (panelPreview.Width - (iSirinaDispleja * iRazmakPreview)) / 2;
				iPocetnaYPreview = (panelPreview.Height - (iVisinaDispleja * iRazmakPreview)) / 2;
			} else {
				// The separator count is (size − 1) / segment size. For example, a width of 64
				// with 16-wide segments gives 63 / 16 = 3 separators between 4 segments. A zero
				// segment size means no separators.
				if (iSirinaSegmenta > 0)
					iBrojSegmenataPoSirini = (iSirinaDispleja - 1) / iSirinaSegmenta;
				else
					iBrojSegmenataPoSirini = 0;
				if (iVisinaSegmenta > 0)
					iBrojSegmenataPoVisini = (iVisinaDispleja - 1) / iVisinaSegmenta;
				else
					iBrojSegmenataPoVisini = 0;
				// Each separator takes up dOdnosRazmakRazdvajac cell pitches of room, truncated to
				// whole pitches, when working out how many pixels a cell may use.
				int rezPreview1 = panelPreview.Width / (iSirinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoSirini));
				int rezPreview2 = panelPreview.Height / (iVisinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoVisini));
				iRazmakPreview = Math.Min(rezPreview1, rezPreview2);
				double dStranicaKPreview = (iRazmakPreview * 4d) / 5d;
				iSirKPreview = (int)Math.Floor(dStranicaKPreview);
				double fRebroRPreview = iSirKPreview / 4.0;
				iSirRPreview = (int)Math.Ceiling(fRebroRPreview);
				if (iSirKPreview == 0)
					iSirKPreview = 1;
				iRazmakPreview = iSirKPreview + iSirRPreview;
				// Separator width in pixels is the ratio times the final preview pitch, truncated.
				iSirinaRazdvajaca = (int)(dOdnosRazmakRazdvajac * iRazmakPreview);
				// The centring subtracts both the cells and the separators from the preview size.
				iPocetnaXPreview = (panelPreview.Width - (iSirinaDispleja * iRazmakPreview + iBrojSegmenataPoSirini * iSirinaRazdvajaca)) / 2;
				iPocetnaYPreview = (panelPreview.Height - (iVisinaDispleja * iRazmakPreview + iBrojSegmenataPoVisini * iSirinaRazdvajaca)) / 2;

			}
			PripremiPodatkeoSliciPreview();
			PripremiIzdvajanjeFrejmovaPreview();
			// Stopwatch ticks per second, kept for converting tick counts into time.
			frekvencija = System.Diagnostics.Stopwatch.Frequency;
			// Only when frames are already listed: the first one is shown, the slider is reset and
			// the label counts frames from 1.
			if (flpFrejmovi.Controls.Count > 0) {
				FrameKontrola Frame = (FrameKontrola)flpFrejmovi.Controls[0];
				PrikaziFrejmPreview(Frame);
				Slajder.Value = 0;
				labelCurrentFrame.Text = sCurrentFrame + ": " + (iTrenutniFrejm + 1).ToString();
				CrtajFrejmBezTajmera();
			}
		}
		/// <summary>
		/// Svodi crtanje slike na samo crtanje sa promenom stanja piksela u jednoj iteraciji
		/// Znatno brze crta sliku
		/// </summary>
		#region OsveziSlikuINVOKE
		private void OsveziSlikuINVOKE()
		{
			// Redraws on the thread that owns panelCrtanje; calls from other threads are
			// marshalled there with Invoke, which waits for the redraw to finish.
			if (panelCrtanje.InvokeRequired)
				panelCrtanje.Invoke(new MethodInvoker(delegate { OsveziSlikuINVOKE(); }));
			else
				OsveziSliku();
		}
		#endregion
		#region OsveziSliku
		/// <summary>
		/// Svodi crtanje slike na samo crtanje sa promenom stanja piksela u jednoj iteraciji
		/// Znatno brze crta sliku
		/// </summary>
		public void OsveziSliku()
		{
			// Locks the bitmap for each redraw, rewrites every cell block in rgbValues, copies the
			// whole buffer back and unlocks. The gap pixels between cells are never written here.
			bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			ptr = bmpData.Scan0;

			int x, y, z, z1;
			int glavniIndeks, sporedniIndeks;
			// In the 24-bit buffer one display row covers iRazmak bitmap rows, each
			// bmpData.Stride bytes wide. After each painted line of iSirK pixels
			// the index jumps by the rest of the row, so the next line starts under the first one.
			// The stride already includes any padding at the end of each row.
			int repSirina = bmpData.Stride * iRazmak;
			int repSirinaRazliku = 3 * iRazmak;
			int repDuzina = bmpData.Stride - iSirK * 3;

			byte r = 0;
			byte g = 0;
			byte b = 0;
			byte[] boja = null;
			x = 0;
			while (x < iSirinaDispleja) {
				y = 0;
				while (y < iVisinaDispleja) {
					// Every cell shows its colour at index Sloj. After PraznaSlika each Boje list
					// holds exactly one entry, so Sloj must be a valid index into every cell's
					// list.
					z1 = Sloj;
					
					// Byte offset of the cell's top-left pixel. With a stride of 1920 and a pitch
					// of 10, cell row 2, column 3 starts at 2 * 19200 + 3 * 30 = 38490.
					sporedniIndeks = y * repSirina + x * repSirinaRazliku;
					boja = displaypixel[y, x].Boje[z1];
					r = boja[0];
					g = boja[1];
					b = boja[2];
					z = 0;
					while (z < iSirK) {
						z1 = 0;
						while (z1 < iSirK) {
							rgbValues[sporedniIndeks + 2] = r;
							rgbValues[sporedniIndeks + 1] = g;
							// The buffer stores each pixel as blue, green, red, which is why red
							// goes to offset + 2.
							rgbValues[sporedniIndeks] = b;
							sporedniIndeks += 3;
							z1++;
						}
						sporedniIndeks += repDuzina;
						z++;
					}
					y++;
				}
				x++;
			}

			// The buffer is copied back in full, which is why its size `bytes` was taken as stride
			// times height.
			Marshal.Copy(rgbValues, 0, ptr, bytes);
			bmpSlika.UnlockBits(bmpData);

			// GetHbitmap makes a new GDI bitmap on every call. It is selected into a memory DC,
			// blitted to the panel's DC, then swapped back out; the handle SelectObject returns is
			// that new bitmap and is deleted. The DC is freed and the panel HDC released.
			IntPtr dc1 = grafika.GetHdc();
			IntPtr dc2 = CreateCompatibleDC(dc1);
			IntPtr oldBmp = SelectObject(dc2, bmpSlika.GetHbitmap());
			BitBlt(dc1, iPocetnaX, iPocetnaY, bmpSlika.Width, bmpSlika.Height, dc2, 0, 0, TernaryRasterOperations.SRCCOPY);
			IntPtr newBmp = SelectObject(dc2, oldBmp);
			DeleteObject(newBmp);
			DeleteDC(dc2);
			grafika.ReleaseHdc(dc1);
		}
		#endregion
		/// <summary>
		/// Priprema bitmapu i ostale elemente za primanje promena
		/// </summary>
		#region Pripremi podatke o slici
		public void PripremiPodatkeoSlici()
		{
			// Creates a new Graphics for the panel and a new bitmap sized pitch × cell count, so
			// it must run again whenever iRazmak or the display size changes.
			grafika = panelCrtanje.CreateGraphics();
			// Node bitmapa
			bmpSlika = new Bitmap(iSirinaDispleja * iRazmak, iVisinaDispleja * iRazmak);
			// Zaključaj bitmapu
			rect = new Rectangle(0, 0, bmpSlika.Width, bmpSlika.Height);
			bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			// Adresa prvog reda
			ptr = bmpData.Scan0;
			// Suma bitova u nizu bitmape
			bytes = bmpData.Stride * bmpSlika.Height;
			// Inicijalizuj niz
			rgbValues = new byte[bytes];
			// All bytes start at mid-grey. Cell blocks are painted over later, so only the gaps
			// between cells keep this grey.
			for (int i = 0; i < rgbValues.Length; i++) {
				// Inicijalna boja za strukture
				rgbValues[i] = 128;
			}
			// Skopiraj bitove u bitmapu
			Marshal.Copy(rgbValues, 0, ptr, bytes);
			bmpSlika.UnlockBits(bmpData);
		}
		#endregion
		#region PraznaSlika
		/// <summary>
		/// Prazna slika
		/// Zatamnjuje sve elemente displeja
		/// </summary>
		public void PraznaSlika()
		{
			// Resets the drawing to a single black layer and paints every cell block black, then
			// shows the result at once.
			bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			ptr = bmpData.Scan0;
			int x, y, z, z1;
			int glavniIndeks, sporedniIndeks;
			int repSirina = bmpData.Stride * iRazmak;
			int repSirinaRazliku = 3 * iRazmak;
			int repDuzina = bmpData.Stride - iSirK * 3;
			// Layer count goes back to one, matching the single colour and layer flag each cell
			// gets below.
			UkupnoPostojecihSlojeva = 1;
			byte[] boja;
			x = 0;
			while (x < iSirinaDispleja) {
				y = 0;
				while (y < iVisinaDispleja) {
					// Cell positions in bitmap pixels. ObeleziObjekat uses them, adding iPocetnaX
					// and iPocetnaY, to place the selection outline.
					displaypixel[y, x].pixel.glX = x * iRazmak;
					displaypixel[y, x].pixel.glY = y * iRazmak;
					displaypixel[y, x].pixel.duzina = iSirK;
					displaypixel[y, x].Layer = 0;
					displaypixel[y, x].Boje.Clear();
					// A new byte[3] is all zeros, so every cell starts black on layer 0, and that
					// layer is marked present.
					displaypixel[y, x].Boje.Add(new byte[3]);
					displaypixel[y, x].Layers.Clear();
					displaypixel[y, x].Layers.Add(true);
					sporedniIndeks = y * repSirina + x * repSirinaRazliku;
					z = 0;
					while (z < iSirK) {
						z1 = 0;
						while (z1 < iSirK) {
							rgbValues[sporedniIndeks + 2] = 0;
							rgbValues[sporedniIndeks + 1] = 0;
							rgbValues[sporedniIndeks] = 0;
							sporedniIndeks += 3;
							z1++;
						}
						sporedniIndeks += repDuzina;
						z++;
					}
					y++;
				}
				x++;
			}
			Marshal.Copy(rgbValues, 0, ptr, bytes);
			bmpSlika.UnlockBits(bmpData);
			IntPtr dc1 = grafika.GetHdc();
			IntPtr dc2 = CreateCompatibleDC(dc1);
			IntPtr oldBmp = SelectObject(dc2, bmpSlika.GetHbitmap());
			BitBlt(dc1, iPocetnaX, iPocetnaY, bmpSlika.Width, bmpSlika.Height, dc2, 0, 0, TernaryRasterOperations.SRCCOPY);
			IntPtr newBmp = SelectObject(dc2, oldBmp);
			DeleteObject(newBmp);
			DeleteDC(dc2);
			grafika.ReleaseHdc(dc1);
		}
		#endregion
		#region panelCrtanjePodloga_Resize
		/// <summary>
		/// Re-centres the grid in the outer panel whenever it changes size.
		/// </summary>
		private void panelCrtanjePodloga_Resize(object sender, EventArgs e)
		{
			PripremiCrtanjeNakonResize();
		}
		#endregion
		#region PripremiCrtanjeNakonResize
		/// <summary>
		/// Keeps the current pitch iRazmak and only re-derives cell size, offsets and the bitmap.
		/// The grid is re-centred, not rescaled.
		/// </summary>
		private void PripremiCrtanjeNakonResize()
		{
			// Before bFormLoad is set only the selection outline is redrawn.
			if (bFormLoad) {
				panelCrtanje.Invalidate();
				iWidth = panelCrtanje.Width;
				iHeight = panelCrtanje.Height;
				double dStranicaK = iRazmak * 4d / 5d;
				// Sirina i debljina piksela
				iSirK = (int)Math.Floor(dStranicaK);
				double fRebroR = iSirK / 4.0;
				iSirR = (int)Math.Ceiling(fRebroR);
				if (iSirK == 0)
					iSirK = 1;
				// The outer panel minus 8 pixels is used for centring, and negative margins are
				// clamped to 0. A 700-wide outer panel with a 640-pixel grid gives (700 − 8 − 640)
				// / 2 = 26, and panelCrtanje becomes 26 * 2 + 640 = 692 wide.
				iPocetnaX = (panelCrtanjePodloga.Width - 8 - (iSirinaDispleja * iRazmak)) / 2;
				iPocetnaY = (panelCrtanjePodloga.Height - 8 - (iVisinaDispleja * iRazmak)) / 2;
				if (iPocetnaX < 0)
					iPocetnaX = 0;
				if (iPocetnaY < 0)
					iPocetnaY = 0;
				panelCrtanje.Size = new Size((iPocetnaX * 2 + iSirinaDispleja * iRazmak), iPocetnaY * 2 + iVisinaDispleja * iRazmak);
				// The bitmap and Graphics are recreated for the new panel size before the cell
				// positions are refreshed.
				PripremiPodatkeoSlici();
				for (int x = 0; x < iSirinaDispleja; x++) {
					for (int y = 0; y < iVisinaDispleja; y++) {
						displaypixel[y, x].pixel.glX = x * iRazmak;
						displaypixel[y, x].pixel.glY = y * iRazmak;
						displaypixel[y, x].pixel.duzina = iSirK;
					}
				}
			}
			// Runs whether or not the geometry was rebuilt, so an active selection is outlined
			// again after a resize.
			ObeleziObjekat();
		}
		#endregion
		#region panelCrtanje_Resize
		private void panelCrtanje_Resize(object sender, EventArgs e)
		{

		}
		#endregion
		#region ObeleziObjekat
		/// <summary>
		/// Draws a white outline around the current selection, only for the select, move and text
		/// tools. It draws straight on the panel's Graphics, not into the bitmap buffer.
		/// </summary>
		private void ObeleziObjekat()
		{
			if (alatka == IzborAlata.Selektuj | alatka == IzborAlata.Pomeri | alatka == IzborAlata.Tekst) {
				// A negative start or a zero length on either axis means there is no selection to
				// outline.
				if (iXPocetakSelekcija >= 0 & iYPocetakSelekcija >= 0) {
					if (iXDuzinaSelekcija != 0 & iYDuzinaSelekcija != 0) {
						int absDuzinaX = Math.Abs(iXDuzinaSelekcija);
						int absDuzinaY = Math.Abs(iYDuzinaSelekcija);
						if (absDuzinaX > 0 & absDuzinaY > 0) {
							if (iXDuzinaSelekcija > 0 & iYDuzinaSelekcija > 0) {
								// The outline starts one pixel above and to the left of the start
								// cell, shifted by the move offset in whole pitches. Its size is
								// the absolute lengths times iRazmak.
								Point objePom = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
									displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);
								objePom.X = objePom.X + iXPomerajSelekcije * iRazmak;
								objePom.Y = objePom.Y + iYPomerajSelekcije * iRazmak;
								Size objeSize = new Size(absDuzinaX * iRazmak, absDuzinaY * iRazmak);
								Rectangle objeRect = new Rectangle(objePom, objeSize);
								grafika.DrawRectangle(new Pen(Color.White), objeRect);
							}
							// A negative length on an axis moves the origin back by that many
							// pitches, so the outline grows up or left from the start cell. For
							// example, an X length of −4 at pitch 10 starting at glX 50 with
							// iPocetnaX 26 gives X = 50 − 1 + 26 − 40 = 35, and a width of 40.
							if (iXDuzinaSelekcija > 0 & iYDuzinaSelekcija < 0) {
								int startX = iXPocetakSelekcija + iXPomerajSelekcije;
								int startY = iYPocetakSelekcija - absDuzinaY + iYPomerajSelekcije;
								Point objePom = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
									displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);
								objePom.X = objePom.X + iXPomerajSelekcije * iRazmak;
								objePom.Y = objePom.Y - absDuzinaY * iRazmak + iYPomerajSelekcije * iRazmak;
								Size objeSize = new Size(absDuzinaX * iRazmak, absDuzinaY * iRazmak);
								Rectangle objeRect = new Rectangle(objePom, objeSize);
								grafika.DrawRectangle(new Pen(Color.White), objeRect);
							}
							// Both lengths are negative: the outline extends up and to the left of
							// the start cell.
							if (iXDuzinaSelekcija < 0 & iYDuzinaSelekcija < 0) {
								Point objePom = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
									displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);
								objePom.X = objePom.X - absDuzinaX * iRazmak + iXPomerajSelekcije * iRazmak;
								objePom.Y = objePom.Y - absDuzinaY * iRazmak + iYPomerajSelekcije * iRazmak;
								Size objeSize = new Size(absDuzinaX * iRazmak, absDuzinaY * iRazmak);
								Rectangle objeRect = new Rectangle(objePom, objeSize);
								grafika.DrawRectangle(new Pen(Color.White), objeRect);
							}
							// Negative X and positive Y: the origin moves left only, and the
							// outline extends downward.
							if (iXDuzinaSelekcija < 0 & iYDuzinaSelekcija > 0) {
								Point objePom = new Point(displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glX - 1 + iPocetnaX,
									displaypixel[iYPocetakSelekcija, iXPocetakSelekcija].pixel.glY - 1 + iPocetnaY);
								objePom.X = objePom.X - absDuzinaX * iRazmak + iXPomerajSelekcije * iRazmak;
								objePom.Y = objePom.Y + iYPomerajSelekcije * iRazmak;
								Size objeSize = new Size(absDuzinaX * iRazmak, absDuzinaY * iRazmak);
								Rectangle objeRect = new Rectangle(objePom, objeSize);
								grafika.DrawRectangle(new Pen(Color.White), objeRect);
							}
						}
					}
				}
			}
		}
		#endregion
	}
}
