using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DisplayStudio2017{
	public partial class MediaEditor : Form {

        /// <summary>
        /// Saves the current frames under a new name as a new medium of the library.
        /// </summary>
        private void saveMediaAsNewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveAsNewRenameDialog frm = new SaveAsNewRenameDialog();
            frm.frameeditor = this;
            frm.bFontForma = false;
            frm.Text = sSaveElementAsNew;
            frm.tbImeElementa.Text = sImeMedija;
            // The existing names go to the dialog so it can check the new name against its own
            // type.
            if (tsMediaType.SelectedIndex == 0)
            {
                frm.sPostojeciElementi = sImenaAnimacija;
            }
            if (tsMediaType.SelectedIndex == 1)
            {
                frm.sPostojeciElementi = sImenaPrelaza;
            }
            if (tsMediaType.SelectedIndex == 2)
            {
                frm.sPostojeciElementi = sImenaSlika;
            }

            if (frm.ShowDialog() == DialogResult.OK)
            {
                SacuvajKaoNovi();
            }
        }

        /// <summary>
        /// Writes the current frames as sNovoImeMedija, a new file of the selected element's
        /// library folder and type listed at the end of that folder's order.txt, and lists it.
        /// With no element of the type yet, the first library folder of the type, as the Files
        /// tab lists them, takes it, and its order.txt is made if it has none.
        /// </summary>
        private void SacuvajKaoNovi()
        {
            List<DMVFile> fajlovi = new[] { animationFiles, wipeFiles, imageFiles }[tsMediaType.SelectedIndex];
            Func<int, bool> tip = new Func<int, bool>[] { DMVFile.isAnimation, DMVFile.isWipe, DMVFile.isImage }[tsMediaType.SelectedIndex];
            DMVFolder folder = fajlovi.Count > 0 ? mainform.getFolderOfType(fajlovi[tsMediaElements.SelectedIndex].FileType) : mainform.flData.Controls.OfType<DMVFolder>().First(f => tip(f.Type));
            DMVFile novi = new DMVFile();
            novi.FileType = folder.Type;
            novi.FileName = sNovoImeMedija;
            novi.Path = Path.Combine(folder.Path, sNovoImeMedija + ".t" + folder.Type.ToString().PadLeft(3, '0'));
            SacuvajMedij(novi);
            string sOrder = Path.Combine(folder.Path, "order.txt");
            novi.Index = File.Exists(sOrder) ? File.ReadAllLines(sOrder).Length : 0;
            File.AppendAllLines(sOrder, new[] { Path.GetFileName(novi.Path) });
            fajlovi.Add(novi);
            new[] { sImenaAnimacija, sImenaPrelaza, sImenaSlika }[tsMediaType.SelectedIndex].Add(sNovoImeMedija);
            this.tsMediaElements.Items.Add(sNovoImeMedija);
            emitSaved();
        }

        /// <summary>
        /// Renames the selected element's library file, the name kept in its FAT and its line in
        /// order.txt; the objects on the lists that show it follow it.
        /// </summary>
        private void renameCurrentMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveAsNewRenameDialog frm = new SaveAsNewRenameDialog();
            frm.frameeditor = this;
            frm.bFontForma = false;
            frm.Text = sRenameElement;
            frm.tbImeElementa.Text = sImeMedija;
            if (tsMediaType.SelectedIndex == 0)
            {
                frm.sPostojeciElementi = sImenaAnimacija;
            }
            if (tsMediaType.SelectedIndex == 1)
            {
                frm.sPostojeciElementi = sImenaPrelaza;
            }
            if (tsMediaType.SelectedIndex == 2)
            {
                frm.sPostojeciElementi = sImenaSlika;
            }

            if (frm.ShowDialog() == DialogResult.OK)
            {
                DMVFile fajl = new[] { animationFiles, wipeFiles, imageFiles }[tsMediaType.SelectedIndex][tsMediaElements.SelectedIndex];
                string sNoviFajlPath = Path.Combine(Path.GetDirectoryName(fajl.Path), sNovoImeMedija + Path.GetExtension(fajl.Path));
                // The FAT holds the name in bytes 8 to 31, as addPrefixAndSuffix writes it.
                byte[] bFajl = File.ReadAllBytes(fajl.Path);
                byte[] bIme = new byte[24];
                byte[] bNovoIme = System.Text.Encoding.ASCII.GetBytes(sNovoImeMedija);
                Array.Copy(bNovoIme, bIme, Math.Min(bNovoIme.Length, bIme.Length));
                bIme.CopyTo(bFajl, 8);
                File.WriteAllBytes(sNoviFajlPath, bFajl);
                File.Delete(fajl.Path);
                string sOrder = Path.Combine(Path.GetDirectoryName(fajl.Path), "order.txt");
                string[] sRedovi = File.ReadAllLines(sOrder);
                sRedovi[fajl.Index] = Path.GetFileName(sNoviFajlPath);
                File.WriteAllLines(sOrder, sRedovi);
                foreach (TabPage tp in mainform.tabControlTimeline.TabPages)
                    foreach (DisplejObjekat dobj in tp.Controls[0].Controls.OfType<DisplejObjekat>())
                        if (dobj.MediaFile.Replace('/', '\\') == fajl.Path.Replace('/', '\\'))
                            dobj.MediaFile = sNoviFajlPath;
                fajl.Path = sNoviFajlPath;
                fajl.FileName = sNovoImeMedija;
                sImeMedija = sNovoImeMedija;
                if (tsMediaType.SelectedIndex == 0)
                {
                    sImenaAnimacija[tsMediaElements.SelectedIndex] = sNovoImeMedija;
                }
                if (tsMediaType.SelectedIndex == 1)
                {
                    sImenaPrelaza[tsMediaElements.SelectedIndex] = sNovoImeMedija;
                }
                if (tsMediaType.SelectedIndex == 2)
                {
                    sImenaSlika[tsMediaElements.SelectedIndex] = sNovoImeMedija;
                }
                // The flag is lowered only while the list item's text is replaced, and set back
                // right after.
                bFormaPrikazana = false;
                this.tsMediaElements.Items[this.tsMediaElements.SelectedIndex] = sNovoImeMedija;
                bFormaPrikazana = true;
                emitSaved();
            }
        }

        /// <summary>
        /// Deletes the selected element as the library's own Remove Element does: its file, its
        /// line in order.txt and the objects on the lists that show it go.
        /// </summary>
        private void deleteCurrentMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<DMVFile> fajlovi = new[] { animationFiles, wipeFiles, imageFiles }[tsMediaType.SelectedIndex];
            DMVFile fajl = fajlovi[tsMediaElements.SelectedIndex];
            mainform.file_Delete(fajl, e);
            fajlovi.RemoveAt(tsMediaElements.SelectedIndex);
            new[] { sImenaAnimacija, sImenaPrelaza, sImenaSlika }[tsMediaType.SelectedIndex].RemoveAt(tsMediaElements.SelectedIndex);
            // The later files of the folder have moved up a line in order.txt.
            foreach (DMVFile f in fajlovi)
                if (f.FileType == fajl.FileType && f.Index > fajl.Index)
                    f.Index--;
            // The deleted element's changes are not saved into the one shown next.
            bMedijIzmenjen = false;
            emitSaved();
            // After the item is removed, selection moves to the previous element, or stays at
            // 0 when the first one was deleted. Removing it loads nothing, as in rename; with no
            // element left the editing controls are turned off as for an empty media type.
            int i2;
            i2 = tsMediaElements.SelectedIndex;
            bFormaPrikazana = false;
            tsMediaElements.Items.RemoveAt(tsMediaElements.SelectedIndex);
            bFormaPrikazana = true;
            if (i2 > 0)
            {
                i2--;
            }
            if (tsMediaElements.Items.Count > 0)
                tsMediaElements.SelectedIndex=i2;
            else
                tsMediaType_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Imports one or more files into the library folder of the selected element, or with no
        /// element into the first library folder of this media type, as a drop on that folder does,
        /// and lists them.
        /// </summary>
        private void importMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult dr;
            // The modified flag is cleared before the question is asked. Whatever the answer, the
            // import dialog opens next. Saving happens only on Yes.
            if(bMedijIzmenjen)
            {
                bMedijIzmenjen = false;
                DialogResult drResult = MessageBox.Show(sSaveMediaText, sSaveMediaCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (drResult == DialogResult.Yes)
                {
                    SacuvajMedij();
                }

            }
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.Multiselect = true;
            if (tsMediaType.SelectedIndex == 0)
            {
                ofd.DefaultExt = "avi";
                ofd.Filter = "Avi file (*.avi)|*.avi|Gif file (*.gif)|*.gif|Video files (*.avi, *.gif)|*.avi;*.gif";
                ofd.FilterIndex = 3;
            }
            if (tsMediaType.SelectedIndex == 1)
            {
                ofd.DefaultExt = "avi";
                ofd.Filter = "Avi file (*.avi)|*.avi|Gif file (*.gif)|*.gif|Video files (*.avi, *.gif)|*.avi;*.gif";
                ofd.FilterIndex = 3;
            }
            if (tsMediaType.SelectedIndex == 2)
            {
                ofd.DefaultExt = "bmp";
                ofd.Filter = "Bitmap file (*.bmp)|*.bmp|Jpeg file (*.jpg)|*.jpg|Image files (*.bmp, *.jpg)|*.bmp;*.jpg";
                ofd.FilterIndex = 3;
            }
            if (Zadnjifolder.Length > 0)
            {
                ofd.InitialDirectory = Zadnjifolder;
            }
            else
            {
                ofd.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }
            ofd.ValidateNames = true;
            ofd.Title = "Open File...";
            dr = ofd.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                Cursor csKursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // The folder is remembered so the next import or export dialog opens there.
                Zadnjifolder = Path.GetDirectoryName(ofd.FileName);
                List<DMVFile> fajlovi = new[] { animationFiles, wipeFiles, imageFiles }[tsMediaType.SelectedIndex];
                Func<int, bool> tipMedija = new Func<int, bool>[] { DMVFile.isAnimation, DMVFile.isWipe, DMVFile.isImage }[tsMediaType.SelectedIndex];
                DMVFolder folder = mainform.flData.Controls.OfType<DMVFolder>().First(f => fajlovi.Count > 0 ? f.Type == fajlovi[tsMediaElements.SelectedIndex].FileType : tipMedija(f.Type));
                mainform.addFiles(ofd.FileNames, folder);
                bool bDaLiJeSaUcitanZBL;
                bDaLiJeSaUcitanZBL = false;
                foreach (DMVFile f in mainform.getFiles(folder.Path, folder.Type))
                {
                    if (!fajlovi.Exists(x => x.Path == f.Path))
                    {
                        bDaLiJeSaUcitanZBL = true;
                        fajlovi.Add(f);
                        new[] { sImenaAnimacija, sImenaPrelaza, sImenaSlika }[tsMediaType.SelectedIndex].Add(f.FileName);
                        this.tsMediaElements.Items.Add(f.FileName);
                    }
                }
                // Once at least one file was imported, the list is filled again and editing is
                // turned on as for a media type with elements, as Delete turns it off with none left.
                if (bDaLiJeSaUcitanZBL)
                {
                    tsMediaType_SelectedIndexChanged(sender, e);
                }
                emitSaved();
                this.Cursor = csKursor;
                // Selects the last item, which is the most recently imported element when any
                // import succeeded.
                this.tsMediaElements.SelectedIndex = this.tsMediaElements.Items.Count - 1;
            }
        }

        /// <summary>
        /// Exports the selected element to a file the user chooses. The key string passed to
        /// IzveziElement identifies the media type.
        /// </summary>
        private void exportMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfdSaveFileDialog = new SaveFileDialog();
            string sDirektorijum;
            sDirektorijum = "";
            bool bIspravanFajl = true;
            if (tsMediaType.SelectedIndex == 0)
            {
                sfdSaveFileDialog.DefaultExt = "avi";
                sfdSaveFileDialog.Filter = "Avi file (*.avi)|*.avi|Gif file (*.gif)|*.gif";
                sDirektorijum = "NodeAnimations";
            }
            if (tsMediaType.SelectedIndex == 1)
            {
                sfdSaveFileDialog.DefaultExt = "avi";
                sfdSaveFileDialog.Filter = "Avi file (*.avi)|*.avi|Gif file (*.gif)|*.gif";
                sDirektorijum = "NodeWipes";
            }
            if (tsMediaType.SelectedIndex == 2)
            {
                sfdSaveFileDialog.DefaultExt = "bmp";
                sfdSaveFileDialog.Filter = "Bitmap file (*.bmp)|*.bmp|Jpeg file (*.jpg)|*.jpg";
                sDirektorijum = "NodeImages";
            }
            if (bIspravanFajl)
            {
                sfdSaveFileDialog.AddExtension = true;
                sfdSaveFileDialog.CheckFileExists = false;
                sfdSaveFileDialog.CheckPathExists = true;
                sfdSaveFileDialog.FilterIndex = 1;
                // Opens in the last import or export folder, or in the user's documents folder
                // before any has been used.
                if (Zadnjifolder.Length > 0)
                {
                    sfdSaveFileDialog.InitialDirectory = Zadnjifolder;
                }
                else
                {
                    sfdSaveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }
                // Overwriting an existing file needs the user's confirmation in the dialog.
                sfdSaveFileDialog.OverwritePrompt = true;
                sfdSaveFileDialog.ValidateNames = true;
                sfdSaveFileDialog.Title = "Save As...";
                DialogResult dr;
                dr = sfdSaveFileDialog.ShowDialog(this);
                if (dr == DialogResult.OK)
                {
                    Cursor csKursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    Zadnjifolder = Path.GetDirectoryName(sfdSaveFileDialog.FileName);
                    IzveziElement(sfdSaveFileDialog.FileName, sDirektorijum);
                    this.Cursor = csKursor;
                }
            }
        }
	}
}
