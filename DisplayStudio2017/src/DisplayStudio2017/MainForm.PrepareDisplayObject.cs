/*
 * Turns a loaded display element into a working control on the main form, or returns null when its
 * type is empty. A typed element gets a unique name from the shared counter iBrojac, the form's
 * mouse, drag and context-menu handlers, and then content for its kind. Animations and file-based
 * transitions are read through the Order.txt lookup, and their frame count drives the duration
 * label. Pictures come from the picture library and are rescaled against the form's display and
 * object widths. Text elements are rendered by a PropText configured from the form's display
 * settings and font folder.
 */
using Excel;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using File = System.IO.File;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Returns the same object after setup, or null when TipElementa is the empty string, so
        /// callers must check the result. The type checks are separate ifs on distinct strings, so
        /// at most one branch runs. A null or unknown type still passes the first test, and the
        /// object is named and wired but gets no content.
        /// </summary>
        private DisplejObjekat PripremiDO(DisplejObjekat displejobjekat)
        {
            if (displejobjekat.TipElementa != "")
            {
                // Incremented before use, so each object prepared by this form gets a name the
                // earlier ones did not have.
                iBrojac++;
                displejobjekat.Name = "Objekat" + iBrojac.ToString();
                displejobjekat.AllowDrop = true;
                displejobjekat.MouseClick += displejobjekat_MouseClick;
                displejobjekat.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                displejobjekat.MouseMove += displejobjekat_MouseMove;
                displejobjekat.form1 = this;
                // Windows Forms does not pass a child control's mouse events to its parent, so
                // each child gets the same click, move and double-click handlers as the object
                // itself.
                displejobjekat.Slika.MouseClick += displejobjekat_MouseClick;
                displejobjekat.Ime.MouseClick += displejobjekat_MouseClick;
                displejobjekat.lblText.MouseClick += displejobjekat_MouseClick;
                displejobjekat.panelPodloga.MouseClick += displejobjekat_MouseClick;
                displejobjekat.Slika.MouseMove += displejobjekat_MouseMove;
                displejobjekat.Ime.MouseMove += displejobjekat_MouseMove;
                displejobjekat.lblText.MouseMove += displejobjekat_MouseMove;
                displejobjekat.panelPodloga.MouseMove += displejobjekat_MouseMove;
                displejobjekat.Slika.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                displejobjekat.Ime.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                displejobjekat.lblText.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                displejobjekat.panelPodloga.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                // Drag events are wired only on the object itself, which AllowDrop above makes a
                // drop target.
                displejobjekat.DragEnter += displejobjekat_DragEnter;
                displejobjekat.DragDrop += displejobjekat_DragDrop;
                displejobjekat.ContextMenuStrip = cmsDO;

                if (displejobjekat.TipElementa == "Animacija")
                {
                    string sFajl;
                    // FileType is the animation's type as ProveraAnimacije read it (3 or 7); its
                    // index counts that type's own folder.
                    byte[] bFile = getTFileFromOrderTxt(displejobjekat.IndeksMedija, displejobjekat.FileType, out sFajl);
                    // Param is read from the full file bytes, before removeFAT produces the copy
                    // that the name is taken from.
                    byte[] Param = DMVFile.getFileParamsFromFile(bFile);
                    byte[] bFile1;
                    DMVFile.removeFAT(bFile, out bFile1);
                    string sIme = DMVFile.getFileNameFromFAT(bFile1);
                    // Frame count is the first two parameter bytes, high byte first: Param[0]=1
                    // and Param[1]=44 give 1*256+44 = 300 frames.
                    int iBrFrejm = Param[1] + Param[0] * 256;
                    displejobjekat.BrFrejmova = iBrFrejm;
                    displejobjekat.MediaFile = sFajl;
                    displejobjekat.Ime.Text = sIme;
                    displejobjekat.lblText.Text = (TrajanjeAnimPrelaza(displejobjekat.Freeze, displejobjekat.BrFrejmova, displejobjekat.FrameRate, displejobjekat.Loop)) + " s";
                    // The type icon is picked by position in IListTipMedija: 0 for animations, 1
                    // for pictures, 3 for transitions, 4 for text.
                    displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[0];
                    displejobjekat.Slika.SizeMode = PictureBoxSizeMode.Zoom;
                    Image bBitmap = DMVFile.generateFileImage(displejobjekat.MediaFile, displejobjekat.FileType);
                    displejobjekat.Slika.Image = bBitmap;

                }
                if (displejobjekat.TipElementa == "Slika")
                {
                    // The upload numbers a picture among all pictures (getBackgroundIndex); the element
                    // keeps its file's index in its own folder, as one taken from the Files tab.
                    DMVFile dfSlika = getAllPictureFiles()[displejobjekat.IndeksMedija];
                    string sFajl = dfSlika.Path;
                    byte[] bFile = File.ReadAllBytes(sFajl);
                    byte[] bFile1 = null;
                    DMVFile.removeFAT(bFile, out bFile1);
                    // FileType and IndeksMedija are overwritten with the library file's own
                    // values, so after this call the index counts within that file's folder, not
                    // among all pictures.
                    displejobjekat.FileType = dfSlika.FileType;
                    displejobjekat.IndeksMedija = dfSlika.Index;
                    string sIme = DMVFile.getFileNameFromFAT(bFile1);
                    displejobjekat.MediaFile = sFajl;
                    displejobjekat.Ime.Text = sIme;  // Ucitavamo bajt niz slike
                    Bitmap bmap = (Bitmap)DMVFile.generateFileImage(displejobjekat.MediaFile, displejobjekat.FileType);
                    
                    // Ako je širina dispeja manja od širine displej objekta, mora se uvećati, a ako je veća, mora se umanjiti
                    if (iSirinaDispleja > iSirinaDisplejObjekta)
                    {
                        // Integer division: a 192-wide display and a 64-wide object give iUvecanje
                        // 3, so the picture is redrawn 192/4 = 48 wide and, for a 96-high display,
                        // 96/4 = 24 high. Height uses the width's factor.
                        int iUvecanje = iSirinaDispleja / iSirinaDisplejObjekta; // za koliko treba uvecati
                        int nSirina = iSirinaDispleja / (iUvecanje + 1); // Donja granica slike da bi se dosla na širinu pri pocetku animacije (Freeze=false)
                        int nVisina = iVisinaDispleja / (iUvecanje + 1); // Donja granica slike da bi se dosla na visinu pri pocetku animacije (Freeze=false)

                        Bitmap bmapDonjaGranica = new Bitmap(nSirina, nVisina);
                        Graphics grf = Graphics.FromImage(bmapDonjaGranica);
                        Rectangle srcRect = new Rectangle(0, 0, bmap.Width, bmap.Height);
                        Rectangle dstRect = new Rectangle(0, 0, bmapDonjaGranica.Width, bmapDonjaGranica.Height);
                        // Nearest-neighbour scaling copies pixels as hard-edged blocks with no
                        // blended colours between them.
                        grf.InterpolationMode = InterpolationMode.NearestNeighbor;
                        grf.DrawImage(bmap, dstRect, srcRect, GraphicsUnit.Pixel); // Pomoću grafike se pravi nova slika sa dimenzijama nR i nV u koju se kopira stara

                        bmap = bmapDonjaGranica;
                        displejobjekat.Slika.BackgroundImage = bmap;

                    }
                    else
                    {
                        // Za animaciju prelaza stvarne dimenzije se povecaju tolko puta za koliko se razlikuju iSirinaDispleja i iSirinaDispleja objekta.
                        int nSirina = iSirinaDispleja * (iDeliteljAnimacijePrelazi + 1);
                        int nVisina = iVisinaDispleja * (iDeliteljAnimacijePrelazi + 1);
                        // A zero side would make new Bitmap throw, so each side is raised to at
                        // least 1. With iDeliteljAnimacijePrelazi 1 and a 128x64 display, the copy
                        // is 256x128.
                        if (nSirina == 0)
                        {
                            nSirina = 1;
                        }
                        if (nVisina == 0)
                        {
                            nVisina = 1;
                        }

                        Bitmap bmapDonjaGranica = new Bitmap(nSirina, nVisina);
                        Graphics grf = Graphics.FromImage(bmapDonjaGranica);
                        Rectangle srcRect = new Rectangle(0, 0, bmap.Width, bmap.Height); // Stari rect
                        Rectangle dstRect = new Rectangle(0, 0, bmapDonjaGranica.Width, bmapDonjaGranica.Height); // Novi rect
                        grf.InterpolationMode = InterpolationMode.NearestNeighbor;
                        grf.DrawImage(bmap, dstRect, srcRect, GraphicsUnit.Pixel);  // Pomoću grafike se 
                        //pravi nova slika sa dimenzijama nR i nV u koju se kopira stara

                        bmap = bmapDonjaGranica;
                    }

                    // Covers both branches. The first branch already set the same bitmap, so this
                    // assignment changes nothing there.
                    displejobjekat.Slika.BackgroundImage = bmap;

                    // A picture's duration depends only on Freeze and Loop, since it has no
                    // frames.
                    displejobjekat.lblText.Text = TrajanjeSlike(displejobjekat.Freeze, displejobjekat.Loop) + " s";
                    displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[1];
                }
                if (displejobjekat.TipElementa == "Prelaz")
                {
                    Image img; // Slika za prelaz
                    if (displejobjekat.IndeksMedija >= 0) // Ucitavanje prelaza koji se nalazi u Order.txt
                    {
                        string sFajl;
                        // The upload sends a wipe by its index in its own folder (PWIPE_T8): a 1C
                        // WIPE when that folder holds the index, otherwise a 1C FIXED WIPE.
                        displejobjekat.FileType = getFiles(getFolderOfType(8).Path, 8).Length > displejobjekat.IndeksMedija ? 8 : 2;
                        // The folder choice above works like this: if the type-8 folder holds 5
                        // files, index 4 gives type 8 and index 5 gives type 2. The file is then
                        // read exactly as for animations, using that type.
                        byte[] bFile = getTFileFromOrderTxt(displejobjekat.IndeksMedija, displejobjekat.FileType, out sFajl);
                        byte[] Param = DMVFile.getFileParamsFromFile(bFile);
                        byte[] bFile1;
                        DMVFile.removeFAT(bFile, out bFile1);
                        string sIme = DMVFile.getFileNameFromFAT(bFile1);
                        int iBrFrejm = Param[1] + Param[0] * 256;
                        displejobjekat.BrFrejmova = iBrFrejm;
                        displejobjekat.MediaFile = sFajl;
                        displejobjekat.Ime.Text = sIme;
                        displejobjekat.lblText.Text = (TrajanjeAnimPrelaza(displejobjekat.Freeze, displejobjekat.BrFrejmova,
                            displejobjekat.FrameRate, displejobjekat.Loop)) + " s";
                    }
                    else
                    { // Ucitavanje ugradjenih prelaza
                        // Embedded transitions are numbered from 1 in the name, so
                        // IndeksUgradjenogPrelaza 0 shows "Embedded 1". Their duration is computed
                        // with zero frames.
                        displejobjekat.Ime.Text = "Embedded " + (displejobjekat.IndeksUgradjenogPrelaza + 1).ToString();
                        displejobjekat.lblText.Text = TrajanjeAnimPrelaza(displejobjekat.Freeze, 0d, displejobjekat.FrameRate,
                            displejobjekat.Loop) + " s";
                        displejobjekat.Slika.BackgroundImage = ilSlike.Images[5];
                    }
                    displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[3];
                    displejobjekat.Slika.SizeMode = PictureBoxSizeMode.Zoom;
                    // Runs for both kinds of transition with whatever MediaFile and FileType the
                    // object holds. For embedded ones, this method does not set them.
                    img = DMVFile.generateFileImage(displejobjekat.MediaFile, displejobjekat.FileType);
                    displejobjekat.Slika.Image = img;
                }
                if (displejobjekat.TipElementa == "Tekst")
                {
                    displejobjekat.Ime.Text = "Text";
                    displejobjekat.TipTeksta = "Tekst";
                    // A PropText is configured from the form's settings and driven through its
                    // loading and rendering calls; it is not shown here.
                    PropText proptext = new PropText();
                    proptext.backgroundImageList = getAllPictureFiles();
                    proptext.iSirinaSegmenta = iSirinaSegmenta;
                    proptext.iVisinaSegmenta = iVisinaSegmenta;
                    proptext.bOblikKrsta = bKrst;
                    proptext.bSegmentacijaDispleja = bSegmentacijaDispleja;
                    proptext.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                    // The background colour is copied only when bKrst is set.
                    if (bKrst)
                    {
                        proptext.RbojaPozadine = RbojaPozadine;
                        proptext.GbojaPozadine = GbojaPozadine;
                        proptext.BbojaPozadine = BbojaPozadine;
                    }
                    // Runs after the segment and layout settings are assigned. BojaPiksela is then
                    // set before BojaPikselauBajtNiz converts it.
                    proptext.PripremiPrikazDispleja();
                    proptext.BojaPiksela = BojaPiksela;
                    proptext.BojaPikselauBajtNiz();
                    proptext.mainform = this;

                    // Fonts
                    proptext.cmbFont.Items.Clear();
                    // The four font collections are parallel: each font file adds one entry at the
                    // same position in cmbFont, sFontovi, bFontovi and iFontEncodings, so all four
                    // are cleared together first.
                    proptext.sFontovi.Clear();
                    proptext.bFontovi.Clear();
                    proptext.iFontEncodings.Clear();
                    // Takes the first folder control in flData whose type is the font type; its
                    // files fill the lists below in folder order.
                    DMVFolder flFontFolder = flData.Controls.OfType<DMVFolder>().Where(tb => tb.Type == DMVFile.FILETYPE_FONT).FirstOrDefault();
                    DMVFile[] arrFonts = getFiles(flFontFolder.Path, flFontFolder.Type);
                    proptext.DMVFontFiles = arrFonts;
                    foreach (DMVFile df in arrFonts)
                    {
                        proptext.cmbFont.Items.Add(df.FileName);

                        proptext.sFontovi.Add(df.FileName);
                        proptext.bFontovi.Add(proptext.UcitajFontuBajtNizNoviTip(df.Path));
                        proptext.iFontEncodings.Add(df.FontEncoding);
                    }

                    proptext.TrenutniDO = displejobjekat;
                    // indeksPozadine indexes the same all-pictures list as backgroundImageList. A
                    // negative index skips the MediaFile lookup.
                    proptext.indeksPozadine = proptext.TrenutniDO.IndeksMedija;
                    // The background's library file, as PropText keeps it on OK.
                    if (displejobjekat.IndeksMedija > -1)
                        displejobjekat.MediaFile = proptext.backgroundImageList[displejobjekat.IndeksMedija].Path;
                    // Background, objects, text image and duration are processed in this order,
                    // after TrenutniDO, the fonts and the background file are set.
                    proptext.UcitajPozadinu();
                    proptext.UcitajObjekte();
                    proptext.SlikaTeksta();
                    proptext.RacunajTrajanje();
                    // Both spellings are accepted. TipTeksta was set to "Tekst" at the start of
                    // this branch.
                    if (displejobjekat.TipTeksta == "Tekst" || displejobjekat.TipTeksta == "Text")
                    {
                        displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[4];
                    }
                    
                }
                if (displejobjekat.TipElementa == "DynamicPanel")
                {
                    // A dynamic panel only gets an index label; no media is read for it.
                    int index = displejobjekat.dynamicPanelIndex;
                    displejobjekat.Label = "Index: " + index.ToString();
                }
            }
            else
            {
                // An element with an empty type is neither named nor wired, and iBrojac is left
                // unchanged.
                displejobjekat = null;
            }

            return displejobjekat;
        }
    }
}
