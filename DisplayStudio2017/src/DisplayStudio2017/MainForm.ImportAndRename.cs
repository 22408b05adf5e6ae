/*
 * Imports user media and fonts into the project's library folders, renames library entries, and
 * handles the library context menu, window closing, key-state checks and language selection.
 * UcitajElement picks a branch from the tree node type, checks the file extension, and calls a
 * conversion helper whose boolean result decides whether a counter is raised and the folder's
 * cached file array is rescanned. RenameElement depends on the library panel order (images, then
 * animations, then embedded wipes, then user wipes), so a tile's child index minus those counters
 * gives the index into the matching file array. The counters iBrojSlika, iBrojAnimacija,
 * iBrojUgradjenihPrelaza and iBrojPrelaza, and the fajloviSlike, fajloviAnimacije, fajloviPrelazi
 * and fajloviFontovi arrays, are the shared state that ties importing to renaming.
 * tsmRenameElement_Click stops the main loop before a rename and starts it again afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {

        /// <summary>
        /// sTipElementa is compared against distinct node names, so at most one branch runs per
        /// call; an unknown type or an unaccepted extension leaves everything unchanged.
        /// </summary>
        private void UcitajElement(string sElement, string sTipElementa)
        {
            // SLIKE OBICNE
            if (sTipElementa == "NodeImages")
            {
                // The extension is the text after the last dot, uppercased, so "C:\pics\logo.Png"
                // gives "PNG"; a name with no dot yields the whole string, which matches no
                // accepted extension.
                string sProveritiSlike = sElement.Substring(sElement.LastIndexOf(".") + 1).ToUpper();
                if (sProveritiSlike == "JPG" | sProveritiSlike == "BMP" | sProveritiSlike == "PNG" | sProveritiSlike == "GIF")
                {
                    bool zastarelSadrzaj = true;
                    int VelicinaSlikeWidth = 0;
                    int VelicinaSlikeHeight = 0;

                    // The last argument is false for ordinary images and true for floating ones;
                    // the returned flag gates the rename, counter and rescan below, and the out
                    // parameters receive the picture's size.
                    zastarelSadrzaj = SlikauBmp(sElement, out VelicinaSlikeWidth, out VelicinaSlikeHeight, false);

                    if (zastarelSadrzaj == true)
                    {
                        // The file name is the text after the last backslash; a non-BMP name gets
                        // its extension swapped, so "logo.png" becomes "logo.bmp", because the
                        // library lists only .bmp files.
                        string ImeSlike = sElement.Substring(sElement.LastIndexOf("\\") + 1);
                        if (sProveritiSlike != "BMP")
                        {
                            ImeSlike = ImeSlike.Substring(0, ImeSlike.LastIndexOf(".") + 1) + "bmp";
                        }

                        string sPutanjaSlike = sPutanja + "\\Images\\";
                        string novaPutanja = sPutanjaSlike + ImeSlike;
                        sElement = novaPutanja;

                        // iBrojSlika is the number of image tiles at the front of the library
                        // panel, which RenameElement subtracts to reach animation and wipe
                        // indices.
                        iBrojSlika++;
                        int iBrojSl = iBrojSlika - 1;

                        FileRename(sElement, sPutanjaSlike + ImeSlike);
                        sElement = sPutanjaSlike + ImeSlike;

                        // fajloviSlike is rescanned so RenameElement indexes the folder's current
                        // .bmp files.
                        DirectoryInfo diSlike = new DirectoryInfo(sPutanjaSlike);
                        fajloviSlike = diSlike.GetFiles("*.bmp");
                    }
                }
            }

            // SLIKE PLUTAJUCE
            if (sTipElementa == "NodeFloatingImages")
            {
                string sProveritiSliku = sElement.Substring(sElement.LastIndexOf(".") + 1).ToUpper();
                if (sProveritiSliku == "JPG" | sProveritiSliku == "BMP" | sProveritiSliku == "PNG" | sProveritiSliku == "GIF")
                {
                    bool zastarelSadrzaj = true;
                    int VelicinaSlikeWidth = 0;
                    int VelicinaSlikeHeight = 0;

                    // Floating images pass true and, unlike ordinary images, keep their converted
                    // width and height.
                    zastarelSadrzaj = SlikauBmp(sElement, out VelicinaSlikeWidth, out VelicinaSlikeHeight, true);

                    if (zastarelSadrzaj == true)
                    {
                        string ImeSlike = sElement.Substring(sElement.LastIndexOf("\\") + 1);
                        if (sProveritiSliku != "BMP")
                        {
                            ImeSlike = ImeSlike.Substring(0, ImeSlike.LastIndexOf(".") + 1) + "bmp";
                        }
                        // Sizes go into two parallel lists keyed by the .bmp file name, which is
                        // also the name the file gets in FloatingImages.
                        floatingWidthsList.Add(new KeyValuePair<string, int>(ImeSlike, VelicinaSlikeWidth));
                        floatingHeightsList.Add(new KeyValuePair<string, int>(ImeSlike, VelicinaSlikeHeight));


                        string sPutanjaSlike = sPutanja + "\\FloatingImages\\";
                        string novaPutanja = sPutanjaSlike + ImeSlike;
                        sElement = novaPutanja;

                        iBrojSlika++;
                        int iBrojSl = iBrojSlika - 1;

                        FileRename(sElement, sPutanjaSlike + ImeSlike);
                        sElement = sPutanjaSlike + ImeSlike;

                        // Here the rescan reads the FloatingImages folder into the same
                        // fajloviSlike array that the ordinary branch fills from Images.
                        DirectoryInfo diSlike = new DirectoryInfo(sPutanjaSlike);
                        fajloviSlike = diSlike.GetFiles("*.bmp");
                    }
                }
            }

            // Animations accept AVI or GIF; both helpers get mode 0 here, while the wipe branch
            // passes 1.
            if (sTipElementa == "NodeAnimations")
            {
                string sProveriti = sElement.Substring(sElement.LastIndexOf(".") + 1).ToUpper();
                if (sProveriti == "AVI" | sProveriti == "GIF")
                {
                    bool zastarelSadrzaj = true;
                    if (sProveriti == "AVI")
                    {
                        string ImeFajla = sElement.Substring(sElement.LastIndexOf(@"\") + 1);

                        zastarelSadrzaj = AviuNekompresovaniFormat(sElement, 0);

                        // An AVI's library name takes a .gif extension, so "intro.avi" is tracked
                        // as "Animations\intro.gif".
                        ImeFajla = ImeFajla.Substring(0, ImeFajla.LastIndexOf(".") + 1) + "gif";

                        string sPutanjaFajla = sPutanja + "\\Animations\\";

                        sElement = sPutanjaFajla + ImeFajla;
                    }

                    if (sProveriti == "GIF")
                    {
                        // A GIF keeps its file name, and the path is pointed at the Animations
                        // folder before the shared success step below.
                        zastarelSadrzaj = GifuNekompresovaniFormat(sElement, 0);

                        string ImeFajla1 = sElement.Substring(sElement.LastIndexOf("\\") + 1);

                        string sPutanjaFajla = sPutanja + "\\Animations\\";

                        string NovaPutanja = sPutanjaFajla + ImeFajla1;

                        sElement = NovaPutanja;
                    }

                    // Only on success is iBrojAnimacija raised and fajloviAnimacije rescanned;
                    // RenameElement indexes that array with the tile index minus iBrojSlika.
                    if (zastarelSadrzaj == true)
                    {
                        string sPutanjaFajla = sPutanja + "\\Animations\\";

                        string ImeFajla = sElement.Substring(sElement.LastIndexOf(@"\") + 1);

                        iBrojAnimacija++;
                        int iBrojAnim = iBrojAnimacija - 1;

                        FileRename(sElement, sPutanjaFajla + ImeFajla);

                        DirectoryInfo diFajlovi = new DirectoryInfo(sPutanjaFajla);
                        fajloviAnimacije = diFajlovi.GetFiles("*.gif");
                    }
                }
            }    
            // Floating animations use the same Animations folder, counter and array as ordinary
            // animations.
            if (sTipElementa == "NodeFloatingAnimations")
            {
                string sProveriti = sElement.Substring(sElement.LastIndexOf(".") + 1).ToUpper();
                if (sProveriti == "AVI" | sProveriti == "GIF")
                {
                    bool zastarelSadrzaj = true;
                    if (sProveriti == "AVI")
                    {
                        string ImeFajla = sElement.Substring(sElement.LastIndexOf(@"\") + 1);

                        zastarelSadrzaj = AviuNekompresovaniFormat(sElement, 0);

                        ImeFajla = ImeFajla.Substring(0, ImeFajla.LastIndexOf(".") + 1) + "gif";

                        string sPutanjaFajla = sPutanja + "\\Animations\\";

                        sElement = sPutanjaFajla + ImeFajla;
                    }

                    if (sProveriti == "GIF")
                    {
                        zastarelSadrzaj = GifuNekompresovaniFormat(sElement, 0);

                        string ImeFajla1 = sElement.Substring(sElement.LastIndexOf("\\") + 1);

                        string sPutanjaFajla = sPutanja + "\\Animations\\";

                        string NovaPutanja = sPutanjaFajla + ImeFajla1;

                        sElement = NovaPutanja;
                    }

                    if (zastarelSadrzaj == true)
                    {
                        string sPutanjaFajla = sPutanja + "\\Animations\\";

                        string ImeFajla = sElement.Substring(sElement.LastIndexOf(@"\") + 1);

                        iBrojAnimacija++;
                        int iBrojAnim = iBrojAnimacija - 1;

                        FileRename(sElement, sPutanjaFajla + ImeFajla);

                        DirectoryInfo diFajlovi = new DirectoryInfo(sPutanjaFajla);
                        fajloviAnimacije = diFajlovi.GetFiles("*.gif");
                    }
                }

            }

            // PRELAZI
            if (sTipElementa == "NodeWipes")
            {
                // Wipes follow the same AVI/GIF flow as animations but pass mode 1 and use the
                // Wipes folder.
                string sProveriti = sElement.Substring(sElement.LastIndexOf(".") + 1).ToUpper();
                if (sProveriti == "AVI" | sProveriti == "GIF")
                {
                    bool zastarelSadrzaj = true;
                    if (sProveriti == "AVI")
                    {
                        string ImeFajla = sElement.Substring(sElement.LastIndexOf(@"\") + 1);

                        zastarelSadrzaj = AviuNekompresovaniFormat(sElement, 1);

                        ImeFajla = ImeFajla.Substring(0, ImeFajla.LastIndexOf(".") + 1) + "gif";

                        string sPutanjaFajla = sPutanja + "\\Wipes\\";

                        sElement = sPutanjaFajla + ImeFajla;
                    }
                    // pri dodavanju elementa i swipe se ide kroz proveru nekompresovanosti
                    if (sProveriti == "GIF")
                    {
                        zastarelSadrzaj = GifuNekompresovaniFormat(sElement, 1);

                        string ImeFajla1 = sElement.Substring(sElement.LastIndexOf("\\") + 1);

                        string sPutanjaFajla = sPutanja + "\\Wipes\\";

                        string NovaPutanja = sPutanjaFajla + ImeFajla1;

                        sElement = NovaPutanja;
                    }

                    if (zastarelSadrzaj == true)
                    {
                        string sPutanjaFajla = sPutanja + "\\Wipes\\";

                        string ImeFajla = sElement.Substring(sElement.LastIndexOf(@"\") + 1);

                        // iBrojPrelaza counts user wipes, which sit after the embedded wipes in
                        // the panel.
                        iBrojPrelaza++;
                        int iBrojPrel = iBrojPrelaza - 1;
                        FileRename(sElement, sPutanjaFajla + "\\" + ImeFajla);

                        DirectoryInfo diFajlovi = new DirectoryInfo(sPutanjaFajla);
                        // fajloviPrelazi is indexed in RenameElement after subtracting images,
                        // animations and embedded wipes from the tile index.
                        fajloviPrelazi = diFajlovi.GetFiles("*.gif");
                    }
                }
            }
            
            // Fonts are taken only as .dnt files and are copied rather than converted; the target
            // folder is reset to DATA_FOLDER\Fonts, which RenameElement also uses.
            if (sTipElementa == "NodeFonts")
            {               
                string sProveriti = sElement.Substring(sElement.LastIndexOf(".") + 1).ToUpper();
                if (sProveriti == "DNT")
                {
                    sPutanjaFontovi = Utils.DATA_FOLDER + @"\Fonts";

                    string ImeFajla = sElement.Substring(sElement.LastIndexOf(@"\") + 1);

                    bool proveraDuplikataFonta = true;
                    // Duplicates are detected by exact, case-sensitive comparison with the names
                    // already in the Fonts folder.
                    if (fajloviFontovi.Length != 0)
                    {
                        for (int i = 0; i < fajloviFontovi.Length; i++)
                        {
                            if (fajloviFontovi[i].Name == ImeFajla)
                            {
                                // On a name match the existing font file is deleted and replaced
                                // by the new copy, the array is rescanned, and the flag is cleared
                                // so the copy after the loop is skipped; iBrojFontova stays
                                // unchanged because the number of fonts is the same.
                                DialogResult dr = DialogResult.Yes;
                                if (dr == DialogResult.Yes)
                                {                                                                     
                                    File.Delete(fajloviFontovi[i].FullName);                               
                                    File.Copy(sElement, sPutanjaFontovi + @"\" + ImeFajla);                                       
                                    DirectoryInfo diFontovi = new DirectoryInfo(sPutanjaFontovi);
                                    fajloviFontovi = diFontovi.GetFiles("*.dnt");

                                    proveraDuplikataFonta = false;                               
                                    break;                                   
                                  
                                }
                                else
                                {                                    
                                    int indeksDuplikata = 2;
                                    while (ProveraMedijasaDuplimImenom(fajloviFontovi, ImeFajla, indeksDuplikata) == true)
                                    {
                                        indeksDuplikata += 1;
                                    }
                                    string imeNovogFajla = ImeFajla.Substring(0, ImeFajla.LastIndexOf(".")) +
                                        "(" + indeksDuplikata.ToString() + ")" + ImeFajla.Substring(ImeFajla.LastIndexOf("."));

                                    File.Copy(sElement, sPutanjaFontovi + @"\" + imeNovogFajla);
                                    iBrojFontova++;

                                    DirectoryInfo diFontovi = new DirectoryInfo(sPutanjaFontovi);
                                    fajloviFontovi = diFontovi.GetFiles("*.dnt");

                                    proveraDuplikataFonta = false;
                                    break;
                                }
                            }                           
                        }
                    }
                    // A font with no existing name match raises iBrojFontova and is copied under
                    // its own name; File.Copy throws if that target already exists.
                    if(proveraDuplikataFonta == true)
                    {
                        iBrojFontova++;
                        int iBrojFont = iBrojFontova - 1;
                        File.Copy(sElement, sPutanjaFontovi + @"\" + ImeFajla);                        
                    }
                    
                }
            }
        }



        /// <summary>
        /// Returns true when another tile of the same kind already has the label sNovoIme, in which
        /// case nothing is renamed; false means the rename was carried out. iTip 0 to 3 selects
        /// image, animation, wipe or font, and sStaroIme is used to find the timeline items to
        /// update.
        /// </summary>
        public bool RenameElement(string sNovoIme, string sStaroIme, int iTip, int iRedniBroj)
        {
            bool vecPostoji = false;
            // rename slika
            if (iTip == 0)
           {
                for (int i = 0; i < flpLibrary.Controls.Count; i++)
                {
                    // Every panel child is cast to LibraryObjekat, and the name clash check is
                    // exact and case-sensitive.
                    LibraryObjekat l = (LibraryObjekat)flpLibrary.Controls[i];
                    if (l.TipElementa == "Slika")
                    {
                        if (l.Labela.Text == sNovoIme)
                        {
                            vecPostoji = true;
                            break;
                        }
                    }
                }
                if (vecPostoji == false)
                {
                    // Images come first in the panel, so iRedniBroj indexes fajloviSlike directly;
                    // the new file is always a .bmp in Images.
                    FileRename(fajloviSlike[iRedniBroj].FullName, sPutanja + @"\Images\" + sNovoIme + @".bmp");
                    // UcitajBiblioteku rebuilds the panel, so the tile is fetched again by the
                    // same index before its label, MediaFile and tooltip are set.
                    UcitajBiblioteku();
                    LibraryObjekat l = (LibraryObjekat)flpLibrary.Controls[iRedniBroj];
                    l.Labela.Text = sNovoIme;
                    l.MediaFile = sNovoIme;
                    l.PodesiToolTip();
                    //svim elementima u displeju koji koriste ovaj element da se promeni ime
                    // ucitati sve Displeje pa promeniti imena ukoliko je MedijaFile promenjen
                    for (int k = 0; k < tabControlTimeline.TabPages.Count; k++)
                    {
                        // Each timeline tab's first control is treated as a FlowLayoutPanel of
                        // DisplejObjekat items, and every item of the same type showing the old
                        // name is switched to the new name and MediaFile.
                        FlowLayoutPanel fl = (FlowLayoutPanel)tabControlTimeline.TabPages[k].Controls[0];
                        for (int l1 = 0; l1 < fl.Controls.Count; l1++)
                        {
                            DisplejObjekat dO = (DisplejObjekat)fl.Controls[l1];
                            if (dO.TipElementa == "Slika")
                            {
                                if (dO.Ime.Text == sStaroIme)
                                {
                                    dO.Ime.Text = sNovoIme;
                                    dO.MediaFile = sNovoIme;
                                }
                            }
                        }
                    }
                }
            }
            //rename animacije
            if (iTip == 1)
            {
                for (int i = 0; i < flpLibrary.Controls.Count; i++)
                {
                    LibraryObjekat l = (LibraryObjekat)flpLibrary.Controls[i];
                    if (l.TipElementa == "Animacija")
                    {
                        if (l.Labela.Text == sNovoIme)
                        {
                            vecPostoji = true;
                            break;
                        }
                    }
                }
                // Example: with 4 images, the animation tile at panel index 6 maps to
                // fajloviAnimacije[6 - 4] = fajloviAnimacije[2].
                if (vecPostoji == false)
                {
                    // Animations follow the images in the panel.
                    FileRename(fajloviAnimacije[iRedniBroj - iBrojSlika].FullName, sPutanja + @"\Animations\" + sNovoIme + @".gif");
                    UcitajBiblioteku();
                    LibraryObjekat l = (LibraryObjekat)flpLibrary.Controls[iRedniBroj];
                    l.Labela.Text = sNovoIme;
                    l.MediaFile = sNovoIme;
                    l.PodesiToolTip();
                    for (int k = 0; k < tabControlTimeline.TabPages.Count; k++)
                    {
                        FlowLayoutPanel fl = (FlowLayoutPanel)tabControlTimeline.TabPages[k].Controls[0];
                        for (int l1 = 0; l1 < fl.Controls.Count; l1++)
                        {
                            DisplejObjekat dO = (DisplejObjekat)fl.Controls[l1];
                            if (dO.TipElementa == "Animacija")
                            {
                                if (dO.Ime.Text == sStaroIme)
                                {
                                    dO.Ime.Text = sNovoIme;
                                    dO.MediaFile = sNovoIme;
                                }
                            }
                        }
                    }
                }
            }
            //rename prelaza
            if (iTip == 2)
            {
                for (int i = 0; i < flpLibrary.Controls.Count; i++)
                {
                    LibraryObjekat l = (LibraryObjekat)flpLibrary.Controls[i];
                    if (l.TipElementa == "Prelaz")
                    {
                        if (l.Labela.Text == sNovoIme)
                        {
                            vecPostoji = true;
                            break;
                        }
                    }
                }
                if (vecPostoji == false)
                {
                    // Example: with 4 images, 3 animations and 5 embedded wipes, the wipe tile at
                    // index 14 maps to fajloviPrelazi[14 - 4 - 3 - 5] = fajloviPrelazi[2].
                    FileRename(fajloviPrelazi[iRedniBroj - iBrojSlika - iBrojAnimacija - iBrojUgradjenihPrelaza].FullName, sPutanja + @"\Wipes\" + sNovoIme + @".gif");
                    UcitajBiblioteku();
                    LibraryObjekat l = (LibraryObjekat)flpLibrary.Controls[iRedniBroj];
                    l.Labela.Text = sNovoIme;
                    l.MediaFile = sNovoIme;
                    l.PodesiToolTip();
                    for (int k = 0; k < tabControlTimeline.TabPages.Count; k++)
                    {
                        FlowLayoutPanel fl = (FlowLayoutPanel)tabControlTimeline.TabPages[k].Controls[0];
                        for (int l1 = 0; l1 < fl.Controls.Count; l1++)
                        {
                            DisplejObjekat dO = (DisplejObjekat)fl.Controls[l1];
                            if (dO.TipElementa == "Prelaz")
                            {
                                if (dO.Ime.Text == sStaroIme)
                                {
                                    dO.Ime.Text = sNovoIme;
                                    dO.MediaFile = sNovoIme;
                                }
                            }
                        }
                    }
                }
            }

            // For fonts the file is found through the tile's FontFile, the original extension is
            // kept ("Arial.dnt" renamed to "Titles" becomes "Titles.dnt"), and timeline items are
            // not touched.
            if (iTip == 3)
            {
                for (int i = 0; i < flpLibrary.Controls.Count; i++)
                {
                    LibraryObjekat l = (LibraryObjekat)flpLibrary.Controls[i];
                    if (l.TipElementa == "Font")
                    {
                        if (l.Labela.Text == sNovoIme)
                        {
                            vecPostoji = true;
                            break;
                        }
                    }
                }
                if (vecPostoji == false)
                {
                    // The font is the one whose file the renamed tile names.
                    FileInfo stariFont = new FileInfo(Path.Combine(sPutanjaFontovi, ((LibraryObjekat)flpLibrary.Controls[iRedniBroj]).FontFile));
                    string imePlusEkstenzija = sNovoIme + stariFont.Extension;
                    FileRename(stariFont.FullName, Path.Combine(sPutanjaFontovi, imePlusEkstenzija));
                    // order.txt names the fonts that UcitajFontove loads, so its line follows the file.
                    string orderTxt = Path.Combine(sPutanjaFontovi, "order.txt");
                    // Only lines equal to the old file name are replaced and all other lines are
                    // kept in place; File.ReadAllLines throws if order.txt is absent.
                    File.WriteAllLines(orderTxt, Array.ConvertAll(File.ReadAllLines(orderTxt), red => red == stariFont.Name ? imePlusEkstenzija : red));
                    // UcitajFontove reloads the font tiles, so the tile is fetched again by index
                    // and its FontFile is set to the new name.
                    UcitajFontove();
                    LibraryObjekat l = (LibraryObjekat)flpLibrary.Controls[iRedniBroj];
                    l.Labela.Text = sNovoIme;
                    l.FontFile = imePlusEkstenzija;
                    l.PodesiToolTip();
                }
            }
            return vecPostoji;
        }
        private void tsmRenameElement_Click(object sender, EventArgs e)
        {
            if (POLibrary == null) return;
            // RenameElement's kinds: 0 image, 1 animation, 2 wipe, 3 font.
            int iTip = Array.IndexOf(new string[] { "Slika", "Animacija", "Prelaz", "Font" }, POLibrary.TipElementa);
            if (iTip < 0) return;
            // The panel child index is the iRedniBroj that RenameElement offsets by the counters.
            int iRedniBroj = flpLibrary.Controls.GetChildIndex(POLibrary);
            // Embedded wipes come before the user wipes and have no file to rename.
            if (iTip == 2 && iRedniBroj < iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza)
            {
                MessageBox.Show(sCantRenameEmbeddedWipe, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A small modal dialog is built in code, and AcceptButton lets Enter confirm; closing
            // it or leaving the name empty cancels without stopping the loop.
            TextBox tbName = new TextBox { Text = POLibrary.Labela.Text, Dock = DockStyle.Top };
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Form ff = new Form { Text = tsmRenameElement.Text, AcceptButton = btnOK, ClientSize = new Size(250, 50), StartPosition = FormStartPosition.CenterParent };
            ff.Controls.AddRange(new Control[] { tbName, btnOK });
            if (ff.ShowDialog(this) != DialogResult.OK || tbName.Text.Length == 0) return;
            // The main loop is stopped for the rename and restarted afterwards whether or not the
            // name was taken.
            UgasiMainLoop();
            // The old label is read as an argument before RenameElement changes it, so it still
            // holds the previous name.
            if (RenameElement(tbName.Text, POLibrary.Labela.Text, iTip, iRedniBroj))
                MessageBox.Show("There is element with the same name already!", sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            UkljuciMainLoop();
        }

        /// <summary>
        /// A missing source file is silently ignored; FileInfo.MoveTo throws an IOException when
        /// the target file already exists.
        /// </summary>
        private void FileRename(string FilepathOld, string FilepathNew)
        {
            FileInfo fi = new FileInfo(FilepathOld);
            if (fi.Exists)
            {
                fi.MoveTo(FilepathNew);
            }

        }



        /// <summary>
        /// Each click creates and shows a new modeless About window.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            About About = new About();
            About.Show();
        }

        private void projectToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The menu acts on the library item right-clicked, which becomes POLibrary (else on the
        /// selected one): the editor that fits its type is offered, TRS for media and the floating
        /// entries for pictures, and TRS and Floating are checked as that item is set.
        /// </summary>
        private void cmsLibrary_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // SourceControl may be the tile itself or one of its child controls, so the parent is
            // tried too; a right-click outside any tile keeps the previous POLibrary.
            LibraryObjekat desniKlik = cmsLibrary.SourceControl as LibraryObjekat ?? cmsLibrary.SourceControl?.Parent as LibraryObjekat;
            if (desniKlik != null) POLibrary = desniKlik;
            // With no item, the type is empty, so every type-specific entry is hidden.
            string sTip = POLibrary == null ? "" : POLibrary.TipElementa;
            bool bMedij = sTip == "Slika" || sTip == "Animacija" || sTip == "Prelaz";
            tsmEditFont.Visible = sTip == "Font";
            tsmEditMedia.Visible = toolStripSeparator8.Visible = tRSToolStripMenuItem.Visible = bMedij;
            // The bMedij test comes first so POLibrary is never dereferenced when it is null.
            tRSToolStripMenuItem.Checked = bMedij && POLibrary.TRS;
            floatingToolStripMenuItem.Visible = floatingDimensionsToolStripMenuItem.Visible = floatingPositionToolStripMenuItem.Visible = sTip == "Slika";
            floatingToolStripMenuItem.Checked = sTip == "Slika" && POLibrary.IsFloating;
        }

        /// <summary>
        /// WM_CLOSE is intercepted: with unsaved changes, Yes offers a save dialog but does not
        /// pass the message on, so the window stays open; No stops the loop and closes; Cancel does
        /// nothing.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_CLOSE = 0x0010;

            if (m.Msg == WM_CLOSE)
            {
                if (bSaveProject)
                {
                    DialogResult res = MessageBox.Show(sSaveProjectQuestion, sSaveProject, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (res == DialogResult.Yes)
                    {
                        OdrediFolder("Projekat");
                        SaveFileDialog sfdDialog = new SaveFileDialog();
                        sfdDialog.Filter = ".ddsx files | *.ddsx";
                        sfdDialog.FilterIndex = 2;
                        sfdDialog.RestoreDirectory = true;

                        if (sfdDialog.ShowDialog() == DialogResult.OK)
                        {
                            saveDDSx(sfdDialog.FileName);
                        }
                        SetZadnjiFolder_Nesto("Projekat");
                    }
                    if (res == DialogResult.No)
                    {
                        UgasiMainLoop();
                        base.WndProc(ref m);
                    }
                }
                else
                {
                    // With nothing to save, the main loop is stopped before the default handling
                    // closes the window.
                    UgasiMainLoop();
                    base.WndProc(ref m);
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }


        /// <summary>
        /// GetKeyState sets bit 0x80 while the key is down; the low toggle bit is ignored.
        /// </summary>
        public static bool IsKeyPressed(Keys key)
        {
            return (GetKeyState((short)key) & 0x80) == 0x80;
        }

        private void tsScheduler_Click(object sender, EventArgs e)
        {
            schedulerCall();
        }

        /// <summary>
        /// The menu is rebuilt from lng_*.ini files in DATA_FOLDER\Languages, which is created if
        /// it is absent.
        /// </summary>
        private void UcitajJezike()
        {
            languageToolStripMenuItem.DropDownItems.Clear();

            if (!Directory.Exists(Utils.DATA_FOLDER + "\\Languages"))
                Directory.CreateDirectory(Utils.DATA_FOLDER + "\\Languages");

            DirectoryInfo diJezici = new DirectoryInfo(Utils.DATA_FOLDER + "\\Languages");
            FileInfo[] fajloviJezici = diJezici.GetFiles("lng_*.ini");

            for (int i = 0; i < fajloviJezici.Length; i++)
            {
                // The language name is the text between "lng_" and ".ini": "lng_English.ini" has
                // length 15, so Substring(4, 7) gives "English".
                string pomocni = fajloviJezici[i].Name.Substring(4, fajloviJezici[i].Name.Length - 8);

                languageToolStripMenuItem.DropDownItems.Add(pomocni);

                // The item just added is the last one in the list; it is made checkable on click
                // and wired to tsi_Click.
                ToolStripMenuItem tsMenuItem = (ToolStripMenuItem)languageToolStripMenuItem.DropDownItems[(languageToolStripMenuItem.DropDownItems.Count - 1)];
                tsMenuItem.AccessibleRole = AccessibleRole.RadioButton;
                tsMenuItem.CheckOnClick = true;
                tsMenuItem.Click += new System.EventHandler(tsi_Click);

                // PROVERA DA LI OVAJ JEZIK TREBA DA JE CEKIRAN
                try
                {
                    // The entry matching the saved language, compared case-insensitively, is
                    // checked and its index is remembered; the catch swallows failures such as a
                    // null sLanguage.
                    if (pomocni.ToUpper() == sLanguage.ToUpper())
                    {
                        iPoslednjiIndeksJezika = i;
                        tsMenuItem.CheckState = CheckState.Checked;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// CheckOnClick has already toggled the item when this runs: clicking the current language
        /// re-checks it so one entry always stays checked, while choosing another saves, translates
        /// and unchecks the rest.
        /// </summary>
        private void tsi_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsi = (ToolStripMenuItem)sender;
            int iObjekatKliknut = languageToolStripMenuItem.DropDownItems.IndexOf(tsi);

            if (iPoslednjiIndeksJezika != iObjekatKliknut)
            {
                if (tsi.Checked)
                {
                    sLanguage = tsi.Text;
                    string sPutanjaSetting = Utils.DATA_FOLDER + "\\Languages";
                    string sPutanjaSetting1 = sPutanjaSetting + "\\Settings.ini";

                    // The choice is written to the "Settings" section, key "Language", of
                    // Languages\Settings.ini, and then the UI text and the embedded wipe and text
                    // names are retranslated.
                    Utils.WritePrivateProfileString("Settings", "Language", sLanguage, sPutanjaSetting1);

                    Prevedi();
                    IzmeniImenaUgradjenihPrelazaiTekstova();

                    for (int i = 0; i < languageToolStripMenuItem.DropDownItems.Count; i++)
                    {
                        if (i != iObjekatKliknut)
                        {
                            ToolStripMenuItem pomocni = (ToolStripMenuItem)languageToolStripMenuItem.DropDownItems[i];
                            pomocni.Checked = false;
                        }
                    }
                }

                // The clicked index is remembered even when the click left the item unchecked.
                iPoslednjiIndeksJezika = iObjekatKliknut;
            }
            else
            {
                tsi.Checked = true;
            }
        }
    }
}
