/*
 * Keeps a list of frame thumbnails in step with a frame source, IzdFr, and with bAnimacijaBajtovi,
 * a flat byte buffer that holds every frame's pixels back to back. IzlistajFrejmove builds the
 * list from scratch. It picks a thumbnail size and saves the 54-byte BMP header of the first
 * frame. OsveziListuFrejmova reuses, adds or removes thumbnail controls and refills the buffer,
 * and it falls back to a full listing when the display size has changed. Import runs each chosen
 * file through UcitajSliku, which converts the image, inserts its thumbnail and returns its
 * header-less pixel bytes; the handler then splices those bytes into the buffer after the current
 * frame. Export rebuilds BMP files from the saved header and the frames held in frameCopyBuffer.
 */
using LORSATRO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class MediaEditor : Form
    {
        /// <summary>
        /// Builds one thumbnail control per frame of IzdFr and fills bAnimacijaBajtovi with every
        /// frame's pixel bytes. It adds controls without clearing flpFrejmovi first, so a caller
        /// relisting a source must clear the panel beforehand, as OsveziListuFrejmova does.
        /// </summary>
        public void IzlistajFrejmove()
        {
            // With no frame source nothing is listed and all state stays as it was.
            if (this.IzdFr == null)
                return;
            this.bFrejmoviVecIzlistani = true;
            // A medium of another size than the one drawn so far gets its drawing grid anew.
            bool bNovaVelicina = this.iSirinaDispleja != this.IzdFr.iSirinaDispleja || this.iVisinaDispleja != this.IzdFr.iVisinaDispleja;
            // These stored sizes are what the next call here, and OsveziListuFrejmova, compare
            // against to detect a size change.
            this.iSirinaDispleja = this.IzdFr.iSirinaDispleja;
            this.iVisinaDispleja = this.IzdFr.iVisinaDispleja;
            if (bNovaVelicina)
                this.FrameEditor_Shown(this, EventArgs.Empty);
            this.Slajder.Maximum = this.IzdFr.iBrojFrejmova - 1;
            // Mono's TrackBar keeps a Value above a lowered Maximum, where Windows clamps it.
            this.Slajder.Value = Math.Min(this.Slajder.Value, this.Slajder.Maximum);
            // Three bytes per pixel. For example, a 32x16 display gives 1536 bytes per frame, and
            // frame i starts at i * 1536 in the buffer allocated next.
            this.iBrojBajtovaFrejma = this.IzdFr.iSirinaDispleja * this.IzdFr.iVisinaDispleja * 3;
            this.bAnimacijaBajtovi = new byte[this.iBrojBajtovaFrejma * this.IzdFr.iBrojFrejmova];
            // The width-to-height ratio is used below to derive the thumbnail height from its
            // chosen width.
            this.dOdnosStranica = (double)this.IzdFr.iSirinaDispleja / (double)this.IzdFr.iVisinaDispleja;
            // These placeholders are overwritten by whichever of the three branches below runs.
            this.iNovaSirina = 1;
            this.iNovaVisina = 1;
            if (this.IzdFr.iSirinaDispleja < this.iMinimalnaSirinaFrejmaNaListi)
            {
                // This is the integer ceiling of minimum / width, so the thumbnail is a whole
                // multiple of the display width. If the minimum were 64 and the width 20, num = 63
                // / 20 + 1 = 4, giving a width of 80 and a height of 80 / ratio.
                int num = (this.iMinimalnaSirinaFrejmaNaListi - 1) / this.IzdFr.iSirinaDispleja + 1;
                this.iNovaSirina = this.IzdFr.iSirinaDispleja * num;
                this.iNovaVisina = (int)((double)this.iNovaSirina / this.dOdnosStranica);
            }
            else if (this.IzdFr.iSirinaDispleja > this.iMaksimalnaSirinaFrejmaNaListi)
            {
                // This is the integer ceiling of width / maximum, and the width is divided by it.
                // If the width were 300 and the maximum 128, num = 299 / 128 + 1 = 3, giving a
                // width of 100; when the division isn't exact, integer division truncates the
                // result.
                int num = (this.IzdFr.iSirinaDispleja - 1) / this.iMaksimalnaSirinaFrejmaNaListi + 1;
                this.iNovaSirina = this.IzdFr.iSirinaDispleja / num;
                this.iNovaVisina = (int)((double)this.iNovaSirina / this.dOdnosStranica);
            }
            else
            {
                // A width already inside the range is shown at its native size.
                this.iNovaSirina = this.IzdFr.iSirinaDispleja;
                this.iNovaVisina = this.IzdFr.iVisinaDispleja;
            }
            // Each side is raised to 16 on its own, so a very flat display loses its ratio. For
            // example, a 128x4 display becomes a 128x16 thumbnail.
            if (this.iNovaSirina < 16)
                this.iNovaSirina = 16;
            if (this.iNovaVisina < 16)
                this.iNovaVisina = 16;
            // These sizes are set from the first control in the loop and reused for all later
            // ones. With zero frames they stay 0.
            this.iSirinaFrameKontrole = 0;
            this.iVisinaFrameKontrole = 0;
            for (int index1 = 0; index1 < this.IzdFr.iBrojFrejmova; ++index1)
            {
                FrameKontrola frameKontrola = new FrameKontrola();
                if (index1 == 0)
                {
                    // Width is the label, the picture box margins, the thumbnail and the control's
                    // own margins. It is measured once because every control has the same layout.
                    // The splitter is then placed so the list pane holds one column of controls
                    // plus a vertical scroll bar.
                    this.iSirinaFrameKontrole = frameKontrola.labelRedniBroj.Width + frameKontrola.pbFrejm.Margin.Left + this.iNovaSirina + frameKontrola.pbFrejm.Margin.Right + frameKontrola.Margin.Left + frameKontrola.Margin.Right;
                    // Gives 8 pixels of height beyond the thumbnail.
                    this.iVisinaFrameKontrole = this.iNovaVisina + 8;
                    this.splitContainerFrejmLista.SplitterDistance = this.flpFrejmovi.Margin.Left + this.iSirinaFrameKontrole + this.flpFrejmovi.Margin.Right + SystemInformation.VerticalScrollBarWidth + this.splitContainerFrejmLista.Margin.Left + this.splitContainerFrejmLista.Margin.Right;
                }
                // Labels are one-based: frame index 0 shows "1.".
                frameKontrola.labelRedniBroj.Text = (index1 + 1).ToString() + ".";
                frameKontrola.Width = this.iSirinaFrameKontrole;
                frameKontrola.Height = this.iVisinaFrameKontrole;
                frameKontrola.pbFrejm.Width = this.iNovaSirina;
                frameKontrola.pbFrejm.Height = this.iNovaVisina;
                Bitmap src = (Bitmap)null;
                if (this.mainform.tipdispleja == MainForm.TipDispleja.BW)
                    src = this.IzdFr.IzdvojFrejm(index1);
                else if (this.mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                    src = this.IzdFr.IzdvojFrejmGrayscale(index1);
                else if (this.mainform.tipdispleja == MainForm.TipDispleja.RGB)
                    src = this.IzdFr.IzdvojFrejmRGB(index1);
                // For media type index 2, each frame image is flipped vertically before it is
                // drawn (Rotate180FlipX is the same as a vertical flip).
                if (this.tsMediaType.SelectedIndex == 2)
                    src.RotateFlip(RotateFlipType.Rotate180FlipX);
                // The frame is stretched onto a thumbnail-sized bitmap with nearest-neighbour
                // sampling, so each display pixel shows as a hard-edged block and is not blended
                // with its neighbours.
                Bitmap bitmap = new Bitmap(this.iNovaSirina, this.iNovaVisina);
                Graphics graphics = Graphics.FromImage((Image)bitmap);
                Rectangle srcrect = new Rectangle(0, 0, src.Width, src.Height);
                Rectangle destrect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                graphics.DrawImage((Image)src, destrect, srcrect, GraphicsUnit.Pixel);
                src = bitmap;
                frameKontrola.pbFrejm.BackgroundImage = (Image)src;
                // Every visible part of the control gets the same click handler, so a click
                // anywhere on it reaches framekontrola_Click. Each context menu item is wired to
                // the form's own handlers.
                frameKontrola.Click += new EventHandler(this.framekontrola_Click);
                frameKontrola.panelPodloga.Click += new EventHandler(this.framekontrola_Click);
                frameKontrola.pbFrejm.Click += new EventHandler(this.framekontrola_Click);
                frameKontrola.labelRedniBroj.Click += new EventHandler(this.framekontrola_Click);
                frameKontrola.cmsFrejm.Opening += new CancelEventHandler(this.cmsFrejm_Opening);
                frameKontrola.cutToolStripMenuItem.Click += new EventHandler(this.cutToolStripMenuItem_Click);
                frameKontrola.copyToolStripMenuItem.Click += new EventHandler(this.copyToolStripMenuItem_Click);
                frameKontrola.pasteToolStripMenuItem.Click += new EventHandler(this.pasteToolStripMenuItem_Click);
                frameKontrola.deleteToolStripMenuItem.Click += new EventHandler(this.deleteToolStripMenuItem_Click);
                frameKontrola.exportFrameAsImageToolStripMenuItem.Click += new EventHandler(this.exportFrameAsImageToolStripMenuItem_Click);
                frameKontrola.importImageAsFrameToolStripMenuItem.Click += new EventHandler(this.importImageAsFrameToolStripMenuItem_Click);
                // Menu captions come from the form's string fields, so every control shows the
                // same texts.
                frameKontrola.cutToolStripMenuItem.Text = this.sCutToolStripMenuItem;
                frameKontrola.copyToolStripMenuItem.Text = this.sCopyToolStripMenuItem;
                frameKontrola.pasteToolStripMenuItem.Text = this.sPasteToolStripMenuItem;
                frameKontrola.deleteToolStripMenuItem.Text = this.sDeleteToolStripMenuItem;
                frameKontrola.exportFrameAsImageToolStripMenuItem.Text = this.sExportFrameAsImageToolStripMenuItem;
                frameKontrola.importImageAsFrameToolStripMenuItem.Text = this.sImportImageAsFrameToolStripMenuItem;
                this.flpFrejmovi.Controls.Add((Control)frameKontrola);
                // The frame's bytes come back as a whole BMP image, header included, in the
                // extractor that matches the display type.
                byte[] buffer = new byte[0];
                if (this.mainform.tipdispleja == MainForm.TipDispleja.BW)
                    buffer = this.IzdFr.IzdvojFrejmBajtove(index1);
                else if (this.mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                    buffer = this.IzdFr.IzdvojFrejmBajtoveGrayscale(index1);
                else if (this.mainform.tipdispleja == MainForm.TipDispleja.RGB)
                    buffer = this.IzdFr.IzdvojFrejmBajtoveRGB(index1);
                // The header is taken once, from frame 0, and kept for ExportFrames, which joins
                // it to raw frame bytes to rebuild BMP files. All frames have the display's size,
                // so one header serves every frame.
                if (index1 == 0)
                    this.bBMPZaglavlje = this.IskopirajIzNiza(buffer, 0, 54);
                // Only the bytes after the 54-byte header are kept. With 1536-byte frames, frame 2
                // lands at offset 3072.
                byte[] objTarget = this.IskopirajIzNiza(buffer, 54, buffer.Length - 54);
                objTarget.CopyTo((Array)this.bAnimacijaBajtovi, index1 * this.IzdFr.iSirinaDispleja * this.IzdFr.iVisinaDispleja * 3);
            }
        }

        /// <summary>
        /// Refreshes thumbnails and pixel bytes after frames were changed, reusing existing
        /// controls where it can. A size change hands over to a full relisting instead.
        /// </summary>
        public void OsveziListuFrejmova()
        {
            if (this.IzdFr == null)
                return;
            // A medium of another size is listed anew, with frame sizes of its own.
            if (this.iSirinaDispleja != this.IzdFr.iSirinaDispleja || this.iVisinaDispleja != this.IzdFr.iVisinaDispleja)
            {
                // The panel is cleared first because IzlistajFrejmove only appends controls.
                this.flpFrejmovi.Controls.Clear();
                this.IzlistajFrejmove();
                return;
            }
            this.Slajder.Maximum = this.IzdFr.iBrojFrejmova - 1;
            // Mono's TrackBar keeps a Value above a lowered Maximum, where Windows clamps it.
            this.Slajder.Value = Math.Min(this.Slajder.Value, this.Slajder.Maximum);
            // The panel stays hidden while controls change and is shown again at the end of the
            // method.
            this.flpFrejmovi.Visible = false;
            // The buffer is rebuilt for the current frame count. The size is unchanged on this
            // path, so iBrojBajtovaFrejma and the header saved by the earlier listing still hold.
            this.bAnimacijaBajtovi = new byte[this.iBrojBajtovaFrejma * this.IzdFr.iBrojFrejmova];
            for (int index1 = 0; index1 < this.IzdFr.iBrojFrejmova; ++index1)
            {
                // An existing control keeps its label, size and handlers; only its thumbnail image
                // is replaced.
                if (index1 < this.flpFrejmovi.Controls.Count)
                {
                    FrameKontrola control = (FrameKontrola)this.flpFrejmovi.Controls[index1];
                    Bitmap src = (Bitmap)null;
                    if (this.mainform.tipdispleja == MainForm.TipDispleja.BW)
                        src = this.IzdFr.IzdvojFrejm(index1);
                    else if (this.mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                        src = this.IzdFr.IzdvojFrejmGrayscale(index1);
                    else if (this.mainform.tipdispleja == MainForm.TipDispleja.RGB)
                        src = this.IzdFr.IzdvojFrejmRGB(index1);
                    if (this.tsMediaType.SelectedIndex == 2)
                        src.RotateFlip(RotateFlipType.Rotate180FlipX);
                    Bitmap bitmap = new Bitmap(this.iNovaSirina, this.iNovaVisina);
                    Graphics graphics = Graphics.FromImage((Image)bitmap);
                    Rectangle srcrect = new Rectangle(0, 0, src.Width, src.Height);
                    Rectangle destrect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    graphics.DrawImage((Image)src, destrect, srcrect, GraphicsUnit.Pixel);
                    src = bitmap;
                    control.pbFrejm.BackgroundImage = (Image)src;
                    byte[] buffer = new byte[0];
                    if (this.mainform.tipdispleja == MainForm.TipDispleja.BW)
                        buffer = this.IzdFr.IzdvojFrejmBajtove(index1);
                    else if (this.mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                        buffer = this.IzdFr.IzdvojFrejmBajtoveGrayscale(index1);
                    else if (this.mainform.tipdispleja == MainForm.TipDispleja.RGB)
                        buffer = this.IzdFr.IzdvojFrejmBajtoveRGB(index1);
                    byte[] objTarget = this.IskopirajIzNiza(buffer, 54, buffer.Length - 54);
                    objTarget.CopyTo((Array)this.bAnimacijaBajtovi, index1 * this.IzdFr.iSirinaDispleja * this.IzdFr.iVisinaDispleja * 3);
                }
                else
                {
                    // Frames beyond the existing controls get new controls built exactly as in
                    // IzlistajFrejmove.
                    FrameKontrola frameKontrola = new FrameKontrola();
                    frameKontrola.labelRedniBroj.Text = (index1 + 1).ToString() + ".";
                    frameKontrola.Width = this.iSirinaFrameKontrole;
                    frameKontrola.Height = this.iVisinaFrameKontrole;
                    frameKontrola.pbFrejm.Width = this.iNovaSirina;
                    frameKontrola.pbFrejm.Height = this.iNovaVisina;
                    Bitmap src = (Bitmap)null;
                    if (this.mainform.tipdispleja == MainForm.TipDispleja.BW)
                        src = this.IzdFr.IzdvojFrejm(index1);
                    else if (this.mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                        src = this.IzdFr.IzdvojFrejmGrayscale(index1);
                    else if (this.mainform.tipdispleja == MainForm.TipDispleja.RGB)
                        src = this.IzdFr.IzdvojFrejmRGB(index1);
                    if (this.tsMediaType.SelectedIndex == 2)
                        src.RotateFlip(RotateFlipType.Rotate180FlipX);
                    Bitmap bitmap = new Bitmap(this.iNovaSirina, this.iNovaVisina);
                    Graphics graphics = Graphics.FromImage((Image)bitmap);
                    Rectangle srcrect = new Rectangle(0, 0, src.Width, src.Height);
                    Rectangle destrect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    graphics.DrawImage((Image)src, destrect, srcrect, GraphicsUnit.Pixel);
                    src = bitmap;
                    frameKontrola.pbFrejm.BackgroundImage = (Image)src;
                    frameKontrola.Click += new EventHandler(this.framekontrola_Click);
                    frameKontrola.panelPodloga.Click += new EventHandler(this.framekontrola_Click);
                    frameKontrola.pbFrejm.Click += new EventHandler(this.framekontrola_Click);
                    frameKontrola.labelRedniBroj.Click += new EventHandler(this.framekontrola_Click);
                    frameKontrola.cmsFrejm.Opening += new CancelEventHandler(this.cmsFrejm_Opening);
                    frameKontrola.cutToolStripMenuItem.Click += new EventHandler(this.cutToolStripMenuItem_Click);
                    frameKontrola.copyToolStripMenuItem.Click += new EventHandler(this.copyToolStripMenuItem_Click);
                    frameKontrola.pasteToolStripMenuItem.Click += new EventHandler(this.pasteToolStripMenuItem_Click);
                    frameKontrola.deleteToolStripMenuItem.Click += new EventHandler(this.deleteToolStripMenuItem_Click);
                    frameKontrola.exportFrameAsImageToolStripMenuItem.Click += new EventHandler(this.exportFrameAsImageToolStripMenuItem_Click);
                    frameKontrola.importImageAsFrameToolStripMenuItem.Click += new EventHandler(this.importImageAsFrameToolStripMenuItem_Click);
                    frameKontrola.cutToolStripMenuItem.Text = this.sCutToolStripMenuItem;
                    frameKontrola.copyToolStripMenuItem.Text = this.sCopyToolStripMenuItem;
                    frameKontrola.pasteToolStripMenuItem.Text = this.sPasteToolStripMenuItem;
                    frameKontrola.deleteToolStripMenuItem.Text = this.sDeleteToolStripMenuItem;
                    frameKontrola.exportFrameAsImageToolStripMenuItem.Text = this.sExportFrameAsImageToolStripMenuItem;
                    frameKontrola.importImageAsFrameToolStripMenuItem.Text = this.sImportImageAsFrameToolStripMenuItem;
                    this.flpFrejmovi.Controls.Add((Control)frameKontrola);
                    byte[] buffer = new byte[0];
                    if (this.mainform.tipdispleja == MainForm.TipDispleja.BW)
                        buffer = this.IzdFr.IzdvojFrejmBajtove(index1);
                    else if (this.mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                        buffer = this.IzdFr.IzdvojFrejmBajtoveGrayscale(index1);
                    else if (this.mainform.tipdispleja == MainForm.TipDispleja.RGB)
                        buffer = this.IzdFr.IzdvojFrejmBajtoveRGB(index1);
                    byte[] objTarget = this.IskopirajIzNiza(buffer, 54, buffer.Length - 54);
                    objTarget.CopyTo((Array)this.bAnimacijaBajtovi, index1 * this.IzdFr.iSirinaDispleja * this.IzdFr.iVisinaDispleja * 3);
                }
            }
            // Surplus controls are removed from the end. Removing at the same index repeatedly
            // works because later controls shift down each time. For example, with 10 controls and
            // 7 frames, index 7 is removed three times.
            if (this.IzdFr.iBrojFrejmova < this.flpFrejmovi.Controls.Count)
            {
                int count = this.flpFrejmovi.Controls.Count - this.IzdFr.iBrojFrejmova;
                for (int index = 0; index < count; ++index)
                    this.flpFrejmovi.Controls.RemoveAt(this.IzdFr.iBrojFrejmova);
            }
            this.flpFrejmovi.Visible = true;
        }

        /// <summary>
        /// Exports the frames held in frameCopyBuffer, not the frame that was right-clicked. With
        /// nothing held, the method returns before any dialog opens.
        /// </summary>
        private void exportFrameAsImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.frameCopyBuffer.Count <= 0)
                return;
            // The dialog starts in the last remembered folder, or in the user's documents folder
            // when none is stored.
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog()
            {
                SelectedPath = this.Zadnjifolder.Length <= 0 ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : this.Zadnjifolder
            };
            DialogResult dialogResult = folderBrowserDialog.ShowDialog((IWin32Window)this);
            if (dialogResult != DialogResult.OK)
                return;
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            // GetDirectoryName of a folder path returns its parent, so the parent of the chosen
            // folder is remembered. For a drive root it returns null, which is replaced with "" so
            // the Length checks elsewhere keep working.
            this.Zadnjifolder = Path.GetDirectoryName(folderBrowserDialog.SelectedPath);
            if (this.Zadnjifolder == null)
                this.Zadnjifolder = "";
            this.ExportFrames(folderBrowserDialog.SelectedPath);
            this.Cursor = cursor;
        }

        /// <summary>
        /// Writes each frame in frameCopyBuffer as a BMP file in sFolder. Each file is the header
        /// saved by IzlistajFrejmove followed by that frame's stored bytes.
        /// </summary>
        private void ExportFrames(string sFolder)
        {
            for (int index = 0; index < this.frameCopyBuffer.Count; ++index)
            {
                // Each output buffer holds the header plus exactly one frame.
                byte[] buffer = new byte[this.bBMPZaglavlje.Length + this.iBrojBajtovaFrejma];
                this.bBMPZaglavlje.CopyTo((Array)buffer, 0);
                this.frameCopyBuffer[index].FrameBajtovi.CopyTo((Array)buffer, this.bBMPZaglavlje.Length);
                // In black-and-white mode, any pixel with a nonzero channel is forced to pure
                // white, so exported pixels are only black or white. For example, (0, 0, 40)
                // becomes (255, 255, 255).
                if (this.mainform.tipdispleja == MainForm.TipDispleja.BW)
                {
                    // The loop starts at 54, the length of the copied header, and steps one 3-byte
                    // pixel at a time.
                    for (int i = 54; i < buffer.Length; i += 3)
                    {
                        if ((int)buffer[i] != 0 | (int)buffer[i + 1] != 0 | (int)buffer[i + 2] != 0)
                        {
                            buffer[i] = byte.MaxValue;
                            buffer[i + 1] = byte.MaxValue;
                            buffer[i + 2] = byte.MaxValue;
                        }
                    }
                }
                Stream stream = (Stream)new MemoryStream(buffer);
                // The assembled bytes are parsed as a BMP and saved as name_n.bmp with a one-based
                // n. A frame whose RedniBroj is 4 becomes name_5.bmp.
                Bitmap bitmap = new Bitmap(stream);
                bitmap.Save(sFolder + "\\" + this.sImeMedija + "_" + (this.frameCopyBuffer[index].RedniBroj + 1).ToString() + ".bmp");
            }
            // One message is shown after all files are written.
            MessageBox.Show("Frames exported as: " + this.sImeMedija + "_n.bmp");
        }

        /// <summary>
        /// Imports one or more image files as new frames placed right after the current frame
        /// (iRbrFrejma). It updates the controls, the frame count and the byte buffer together.
        /// </summary>
        private void importImageAsFrameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                CheckFileExists = true,
                CheckPathExists = true,
                Multiselect = true,
                DefaultExt = "bmp",
                Filter = "Bitmap file (*.bmp)|*.bmp|Jpeg file (*.jpg)|*.jpg|Image files (*.bmp, *.jpg)|*.bmp;*.jpg",
                FilterIndex = 1,
                InitialDirectory = this.Zadnjifolder.Length <= 0 ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : this.Zadnjifolder,
                ValidateNames = true,
                Title = "Open File..."
            };
            DialogResult dialogResult = openFileDialog.ShowDialog((IWin32Window)this);
            if (dialogResult != DialogResult.OK)
                return;
            // The list stays hidden during insertion and is shown again at the end, even if no
            // file was accepted.
            this.flpFrejmovi.Visible = false;
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            // FileName is the first selected file; here the folder remembered is that file's own
            // directory.
            this.Zadnjifolder = Path.GetDirectoryName(openFileDialog.FileName);
            int frameCount = 0;
            byte[] objSource = new byte[0];
            for (int index = 0; index < openFileDialog.FileNames.Length; ++index)
            {
                // Each accepted file is placed right after the previous accepted one. A declined
                // or unsupported file returns null and doesn't advance frameCount, so positions
                // have no gaps. With iRbrFrejma 1, the first file goes to index 2 and the next to
                // 3.
                byte[] buffer = this.UcitajSliku(openFileDialog.FileNames[index], this.iRbrFrejma + 1 + frameCount);
                if (buffer != null)
                {
                    ++frameCount;
                    // Accepted pixel bytes are appended in file order, matching the order of the
                    // inserted controls.
                    objSource = this.DodajuBajtNiz(objSource, buffer);
                }
            }
            if (frameCount > 0)
            {
                // New frames start at the index after the current frame.
                int iRbrFrejma1 = this.iRbrFrejma + 1;
                int frejmovi2UbacitiOvde = frameCount;
                int brojFrejmova = this.IzdFr.iBrojFrejmova;
                int iNoviBrojFrejmova = brojFrejmova + frejmovi2UbacitiOvde;
                this.IzdFr.iBrojFrejmova = iNoviBrojFrejmova;
                this.Slajder.Maximum = iNoviBrojFrejmova - 1;
                // The new buffer is spliced in three parts. For example, with 5 frames, iRbrFrejma
                // 1 and 2 imports, the insert point is 2: frames 0–1 stay at the start, old frames
                // 2–4 move to 4–6, and the new bytes fill 2–3, for 7 frames in all.
                byte[] objTarget = new byte[iNoviBrojFrejmova * this.iBrojBajtovaFrejma];
                byte[] objSource1 = this.IskopirajIzNiza(this.bAnimacijaBajtovi, 0, iRbrFrejma1 * this.iBrojBajtovaFrejma);
                objSource1.CopyTo((Array)objTarget, 0);
                byte[] objSource2 = this.IskopirajIzNiza(this.bAnimacijaBajtovi, iRbrFrejma1 * this.iBrojBajtovaFrejma, (brojFrejmova - iRbrFrejma1) * this.iBrojBajtovaFrejma);
                objSource2.CopyTo((Array)objTarget, (iRbrFrejma1 + frameCount) * this.iBrojBajtovaFrejma);
                objSource.CopyTo((Array)objTarget, iRbrFrejma1 * this.iBrojBajtovaFrejma);
                this.bAnimacijaBajtovi = objTarget;
                // Only the existing controls pushed down by the insert are renumbered. The new
                // controls were numbered by UcitajSliku.
                for (int index = iRbrFrejma1 + frameCount; index < this.flpFrejmovi.Controls.Count; ++index)
                {
                    FrameKontrola control = (FrameKontrola)this.flpFrejmovi.Controls[index];
                    control.labelRedniBroj.Text = (index + 1).ToString() + ".";
                }
                // The preview shows the frame just before the inserted ones, which is iRbrFrejma.
                // When that index is negative, the first control is shown instead.
                if (iRbrFrejma1 - 1 >= 0)
                {
                    FrameKontrola frejmKontrola = (FrameKontrola)this.flpFrejmovi.Controls[iRbrFrejma1 - 1];
                    this.PrikaziFrejmPreview(frejmKontrola);
                }
                else
                {
                    FrameKontrola frejmKontrola = (FrameKontrola)this.flpFrejmovi.Controls[0];
                    this.PrikaziFrejmPreview(frejmKontrola);
                }
                FrameKontrola frameKontrola = (FrameKontrola)this.flpFrejmovi.Controls[this.iRbrFrejma];
                // AutoScrollPosition reads back negative offsets but is set with positive ones, so
                // X is negated to keep the horizontal scroll. Y is the row offset including
                // margins: frame 3 with height 40 and margins 3 + 3 gives 3 * 46 = 138.
                Point autoScrollPosition = this.flpFrejmovi.AutoScrollPosition;
                int y = this.iRbrFrejma * (frameKontrola.Height + frameKontrola.Margin.Top + frameKontrola.Margin.Bottom);
                int x = -autoScrollPosition.X;
                this.flpFrejmovi.AutoScrollPosition = new Point(x, y);
            }
            this.flpFrejmovi.Visible = true;
            this.Cursor = cursor;
        }


        /// <summary>
        /// A 24-bit copy of the picture. Mono's Clone keeps the source's pixel format whatever
        /// format is asked, so the copy is drawn.
        /// </summary>
        private static Bitmap Kopija24bpp(Bitmap bmp)
        {
            Bitmap kopija = new Bitmap(bmp.Width, bmp.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // Drawing with an explicit width and height keeps the copy the same size in pixels
            // whatever resolution the source image carries; the Graphics is disposed by the using
            // block.
            using (Graphics g = Graphics.FromImage(kopija))
                g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
            return kopija;
        }

        /// <summary>
        /// Loads one image file as a frame for insertion at index iRedniBrojFrejmaZaDodavanje. It
        /// converts the image to the display size and color type, then adds and positions its
        /// thumbnail control. It returns the pixel bytes without the 54-byte BMP header, or null
        /// when the extension isn't accepted or the user declines conversion.
        /// </summary>
        private byte[] UcitajSliku(string sElement, int iRedniBrojFrejmaZaDodavanje)
        {
            byte[] srcimage = (byte[])null;
            bool flag1 = true;
            // The extension is the text after the last dot, upper-cased, and only JPG and BMP
            // pass. Any other extension returns null with no prompt and no control.
            string upper = sElement.Substring(sElement.LastIndexOf(".") + 1).ToUpper();
            if (upper == "JPG" | upper == "BMP")
            {
                Bitmap bitmap1 = (Bitmap)Image.FromFile(sElement);
                bool flag2 = false;
                bool flag3 = false;
                // flag2 marks a picture whose size differs from the display's.
                if (bitmap1.Width != this.IzdFr.iSirinaDispleja | bitmap1.Height != this.IzdFr.iVisinaDispleja)
                    flag2 = true;
                if (flag2)
                {
                    double num1 = (double)bitmap1.Width;
                    double num2 = (double)bitmap1.Height;
                    double num3 = (double)this.IzdFr.iSirinaDispleja;
                    double num4 = (double)this.IzdFr.iVisinaDispleja;
                    // Ratios are compared as exact doubles. For example, 128x64 against a 64x32
                    // display gives 2.0 == 2.0 and is scaled without asking, while 100x30 against
                    // 64x32 triggers the prompt.
                    if (num1 / num2 == num3 / num4)
                        flag3 = true;
                }
                if (flag2 && !flag3)
                {
                    // The message box is owned by a new topmost form, so it appears above other
                    // windows. Answering No leaves flag1 false, so nothing is added and null is
                    // returned.
                    flag1 = MessageBox.Show(new Form() { TopMost = true }, this.sImageFileResolutionNotProportional + " " + this.sWidth + ": " + bitmap1.Width.ToString() + " " + this.sHeight + ": " + bitmap1.Height.ToString() + "\n" + this.sDoYouWantToConvertThisFile + this.sWidth + ": " + this.IzdFr.iSirinaDispleja.ToString() + " " + this.sHeight + ": " + this.IzdFr.iVisinaDispleja.ToString(), this.sConvertThisFile, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes ? false : true;
                }

                if (flag1)
                {
                    Bitmap image1 = (Bitmap)null;
                    Graphics graphics1 = (Graphics)null;
                    Rectangle destrect1 = new Rectangle();
                    Rectangle srcrect1 = new Rectangle();
                    // Three paths lead to a 24-bit image in the display's color type: resize,
                    // re-format to 24 bits, or use the image as it is.
                    if (flag2)
                    {
                        // The whole picture is stretched onto a display-sized 24-bit bitmap, so an
                        // accepted non-proportional image is distorted instead of cropped.
                        Bitmap dst = new Bitmap(this.IzdFr.iSirinaDispleja, this.IzdFr.iVisinaDispleja, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                        graphics1 = Graphics.FromImage((Image)dst);
                        graphics1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                        graphics1.DrawImage((Image)bitmap1, 0, 0, dst.Width, dst.Height);
                        if (this.mainform.tipdispleja == MainForm.TipDispleja.BW)
                        {
                            ConvertToBpp convertToBpp = new ConvertToBpp();
                            Bitmap bitmap2 = convertToBpp.copyToBpp(dst, 1);
                            // The 1-bit and 8-bit results are copied back to 24 bits because the
                            // frame buffer always holds three bytes per pixel.
                            image1 = Kopija24bpp(bitmap2);
                        }
                        else if (this.mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                        {
                            ConvertToBpp convertToBpp = new ConvertToBpp();
                            Bitmap bitmap2 = convertToBpp.copyToBpp(dst, 8);
                            image1 = Kopija24bpp(bitmap2);
                        }
                        else if (this.mainform.tipdispleja == MainForm.TipDispleja.RGB)
                        {
                            image1 = (Bitmap)dst.Clone();
                        }
                    }
                    else if (bitmap1.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                    {
                        // A picture of the right size but another pixel format is first drawn to
                        // 24 bits, so conversion and cloning both start from the same format.
                        Bitmap src = Kopija24bpp(bitmap1);
                        if (this.mainform.tipdispleja == MainForm.TipDispleja.BW)
                        {
                            ConvertToBpp convertToBpp = new ConvertToBpp();
                            Bitmap bitmap2 = convertToBpp.copyToBpp(src, 1);
                            image1 = Kopija24bpp(bitmap2);
                        }
                        else if (this.mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                        {
                            ConvertToBpp convertToBpp = new ConvertToBpp();
                            Bitmap bitmap2 = convertToBpp.copyToBpp(src, 8);
                            image1 = Kopija24bpp(bitmap2);
                        }
                        else if (this.mainform.tipdispleja == MainForm.TipDispleja.RGB)
                        {
                            image1 = (Bitmap)src.Clone();
                        }
                    }
                    else
                    {
                        // A right-sized 24-bit picture is converted directly: 1 bit for
                        // black-and-white, 8 bits for grayscale, and a clone for RGB.
                        if (this.mainform.tipdispleja == MainForm.TipDispleja.BW)
                        {
                            ConvertToBpp convertToBpp = new ConvertToBpp();
                            Bitmap bitmap2 = convertToBpp.copyToBpp(bitmap1, 1);
                            image1 = Kopija24bpp(bitmap2);
                        }
                        else if (this.mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                        {
                            ConvertToBpp convertToBpp = new ConvertToBpp();
                            Bitmap bitmap2 = convertToBpp.copyToBpp(bitmap1, 8);
                            image1 = Kopija24bpp(bitmap2);
                        }
                        else if (this.mainform.tipdispleja == MainForm.TipDispleja.RGB)
                        {
                            image1 = (Bitmap)bitmap1.Clone();
                        }
                    }
                    // Black-and-white and grayscale images get one further pass through their
                    // color methods; RGB images go on unchanged.
                    if (this.mainform.tipdispleja == MainForm.TipDispleja.BW)
                        image1 = this.PromeniBojuSlike(image1);
                    else if (this.mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                        image1 = this.PromeniBojuSlikeGrayscale(image1);
                    // The image is encoded as a BMP in memory, and the 54-byte header is dropped
                    // so the bytes match one frame's slot in bAnimacijaBajtovi.
                    MemoryStream memoryStream1 = new MemoryStream();
                    image1.Save((Stream)memoryStream1, System.Drawing.Imaging.ImageFormat.Bmp);
                    srcimage = memoryStream1.ToArray();
                    srcimage = this.IskopirajIzNiza(srcimage, 54, srcimage.Length - 54);
                    FrameKontrola frameKontrola = new FrameKontrola();
                    // The label shows the one-based position the frame will hold; the caller
                    // renumbers the controls that follow it.
                    frameKontrola.labelRedniBroj.Text = (iRedniBrojFrejmaZaDodavanje + 1).ToString() + ".";
                    frameKontrola.Width = this.iSirinaFrameKontrole;
                    frameKontrola.Height = this.iVisinaFrameKontrole;
                    frameKontrola.pbFrejm.Width = this.iNovaSirina;
                    frameKontrola.pbFrejm.Height = this.iNovaVisina;
                    Bitmap bitmap3 = new Bitmap(this.iNovaSirina, this.iNovaVisina);
                    graphics1 = Graphics.FromImage((Image)bitmap3);
                    // The two rectangle names are swapped relative to their roles in DrawImage:
                    // srcrect1 is the thumbnail destination and destrect1 is the whole source
                    // image.
                    destrect1 = new Rectangle(0, 0, image1.Width, image1.Height);
                    srcrect1 = new Rectangle(0, 0, bitmap3.Width, bitmap3.Height);
                    graphics1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    graphics1.DrawImage((Image)image1, srcrect1, destrect1, GraphicsUnit.Pixel);
                    image1 = bitmap3;
                    frameKontrola.pbFrejm.BackgroundImage = (Image)image1;
                    frameKontrola.Click += new EventHandler(this.framekontrola_Click);
                    frameKontrola.panelPodloga.Click += new EventHandler(this.framekontrola_Click);
                    frameKontrola.pbFrejm.Click += new EventHandler(this.framekontrola_Click);
                    frameKontrola.labelRedniBroj.Click += new EventHandler(this.framekontrola_Click);
                    frameKontrola.cmsFrejm.Opening += new CancelEventHandler(this.cmsFrejm_Opening);
                    frameKontrola.cutToolStripMenuItem.Click += new EventHandler(this.cutToolStripMenuItem_Click);
                    frameKontrola.copyToolStripMenuItem.Click += new EventHandler(this.copyToolStripMenuItem_Click);
                    frameKontrola.pasteToolStripMenuItem.Click += new EventHandler(this.pasteToolStripMenuItem_Click);
                    frameKontrola.deleteToolStripMenuItem.Click += new EventHandler(this.deleteToolStripMenuItem_Click);
                    frameKontrola.exportFrameAsImageToolStripMenuItem.Click += new EventHandler(this.exportFrameAsImageToolStripMenuItem_Click);
                    frameKontrola.importImageAsFrameToolStripMenuItem.Click += new EventHandler(this.importImageAsFrameToolStripMenuItem_Click);
                    frameKontrola.cutToolStripMenuItem.Text = this.sCutToolStripMenuItem;
                    frameKontrola.copyToolStripMenuItem.Text = this.sCopyToolStripMenuItem;
                    frameKontrola.pasteToolStripMenuItem.Text = this.sPasteToolStripMenuItem;
                    frameKontrola.deleteToolStripMenuItem.Text = this.sDeleteToolStripMenuItem;
                    frameKontrola.exportFrameAsImageToolStripMenuItem.Text = this.sExportFrameAsImageToolStripMenuItem;
                    frameKontrola.importImageAsFrameToolStripMenuItem.Text = this.sImportImageAsFrameToolStripMenuItem;
                    // The control is added at the end and then moved to the insert position. For
                    // example, inserting at index 2 in a list of 5 puts it third and pushes the
                    // old third control to index 3.
                    this.flpFrejmovi.Controls.Add((Control)frameKontrola);
                    this.flpFrejmovi.Controls.SetChildIndex((Control)frameKontrola, iRedniBrojFrejmaZaDodavanje);
                }
            }
            // Returns null when the extension was rejected or conversion was declined; otherwise
            // returns the header-less pixel bytes.
            return srcimage;
        }
    }
}
