/*
 * Turns a file picked from the project's file panels into a DisplejObjekat tile and places it.
 * Animations, images, text, dynamic panels and transitions go on the selected timeline tab,
 * sequencer effects go on the selected sequencer tab, and fonts become the highlighted font tile.
 * DodajDMVFileuTimeline builds the tile and reads duration data from the media file. Only when
 * placement succeeds does it pass the tile to UbaciLabeluNaVremenskuLiniju and OtvoriProperties.
 * The form fields POTimeline and POFonts record the highlighted tile and are reassigned during
 * placement. zameniIndekseDisplejObjektima keeps timeline tiles pointing at the right media when
 * two media indices of one file type trade places.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.IO.Ports;
using LORSATRO;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
    /// <summary>
    /// Builds a tile for dmvf, fills in its media, duration label and type icon according to
    /// elementType(), then places it by type. A transition that cannot be placed, and a font
    /// rejected by the width check, are built but never added, labelled or opened in properties.
    /// </summary>
    private void DodajDMVFileuTimeline(DMVFile dmvf){
        // Set to true only by a branch that actually placed or selected the tile; it gates the
        // final label and properties calls.
        bool flag = false;
        this.bNovi = false;
        // The counter rises even when the tile is later dropped, so names stay unique but may skip
        // numbers, e.g. Objekat3 followed by Objekat5.
        this.iBrojac++;
        DisplejObjekat displejobjekat = new DisplejObjekat();
        displejobjekat.Name = "Objekat" + this.iBrojac.ToString();
        displejobjekat.AllowDrop = true;
        displejobjekat.MouseClick += displejobjekat_MouseClick;
        displejobjekat.MouseDoubleClick += displejobjekat_MouseDoubleClick;
        displejobjekat.MouseMove += displejobjekat_MouseMove;
        displejobjekat.form1 = this;
        // WinForms raises mouse events on the control under the pointer, so each child control is
        // wired to the same handlers; a click on the picture or a label then acts like a click on
        // the tile.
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
        displejobjekat.Ime.Text = dmvf.FileName;
        displejobjekat.DragEnter += displejobjekat_DragEnter;
        displejobjekat.DragDrop += displejobjekat_DragDrop;
        displejobjekat.FileType = dmvf.FileType;
        displejobjekat.TipElementa = dmvf.elementType();
        // Fonts take the other branch with a different context menu; every other element type uses
        // cmsDO.
        if (displejobjekat.TipElementa != "Font"){
            displejobjekat.ContextMenuStrip = this.cmsDO;
            if (displejobjekat.TipElementa == "Animacija"){
                displejobjekat.MediaFile = dmvf.Path;
                displejobjekat.IndeksMedija = dmvf.Index;
                displejobjekat.FrameRate = 1;
                // The first two parameter bytes hold the frame count high byte first, e.g. bytes
                // 0x01,0x2C give 1*256+44 = 300 frames.
                byte[] bbytes = DMVFile.getFileParamsFromFile(System.IO.File.ReadAllBytes(dmvf.Path));
                int brbytes= (int)bbytes[1] + ((int)bbytes[0]) * 0x100;
                displejobjekat.BrFrejmova = brbytes;
                // FrameRate is set to 1 just above, so the label reflects one frame per step
                // together with the tile's Freeze and Loop values.
                displejobjekat.lblText.Text = this.TrajanjeAnimPrelaza(displejobjekat.Freeze, displejobjekat.BrFrejmova, displejobjekat.FrameRate, displejobjekat.Loop) + " s";
                displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[0];
                Image i = DMVFile.generateFileImage(displejobjekat.MediaFile, displejobjekat.FileType);
                displejobjekat.Slika.SizeMode = PictureBoxSizeMode.Zoom;
                displejobjekat.Slika.Image = i;
            }
            if (displejobjekat.TipElementa == "Slika"){
                displejobjekat.MediaFile = dmvf.Path;
                displejobjekat.IndeksMedija = dmvf.Index;
                Image image = null;
                // Legacy file types are decoded by SlikaKon, newer ones by SlikaKon_v2, which also
                // receives the file type.
                if (DMVFile.isLegacyFileType(dmvf.FileType)) image = this.SlikaKon(dmvf.Path);
                else image = this.SlikaKon_v2(dmvf.Path, dmvf.FileType);
                // When resizing is enabled, the image is redrawn to the display size divided or
                // multiplied by (iDeliteljAnimacijePrelazi + 1). Otherwise the decoded image is
                // used unchanged.
                if (this.bIzmeniDimenzijeAnimacijePrelazi){
                    Bitmap bitmap = (Bitmap)image;
                    if (this.bUmanji){
                        // Integer division, e.g. a 128x32 display with divisor 1 gives 64x16, and
                        // a 3x1 display with divisor 3 gives 0x0, which is raised to 1x1 below.
                        int width = this.iSirinaDispleja / (this.iDeliteljAnimacijePrelazi + 1);
                        int height = this.iVisinaDispleja / (this.iDeliteljAnimacijePrelazi + 1);
                        // new Bitmap rejects a zero width or height, so each dimension is clamped
                        // to at least one pixel.
                        if (width == 0){
                            width = 1;
                        }
                        if (height == 0){
                            height = 1;
                        }
                        Bitmap bitmap2 = new Bitmap(width, height);
                        Graphics graphics = Graphics.FromImage(bitmap2);
                        Rectangle srcRect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                        Rectangle destRect = new Rectangle(0, 0, bitmap2.Width, bitmap2.Height);
                        // Nearest-neighbour sampling keeps each display pixel a hard-edged block
                        // instead of blending neighbours while scaling.
                        graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                        graphics.DrawImage(bitmap, destRect, srcRect, GraphicsUnit.Pixel);
                        bitmap = bitmap2;
                    }
                    else{
                        // Enlarging case, e.g. a 128x32 display with divisor 1 gives a 256x64
                        // bitmap; the whole source image is stretched onto it.
                        int num5 = this.iSirinaDispleja * (this.iDeliteljAnimacijePrelazi + 1);
                        int num6 = this.iVisinaDispleja * (this.iDeliteljAnimacijePrelazi + 1);
                        if (num5 == 0){
                            num5 = 1;
                        }
                        if (num6 == 0){
                            num6 = 1;
                        }
                        Bitmap bitmap3 = new Bitmap(num5, num6);
                        Graphics graphics2 = Graphics.FromImage(bitmap3);
                        Rectangle rectangle3 = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                        Rectangle rectangle4 = new Rectangle(0, 0, bitmap3.Width, bitmap3.Height);
                        graphics2.InterpolationMode = InterpolationMode.NearestNeighbor;
                        graphics2.DrawImage(bitmap, rectangle4, rectangle3, GraphicsUnit.Pixel);
                        bitmap = bitmap3;
                    }
                    displejobjekat.Slika.BackgroundImage = bitmap;
                }
                else{
                    displejobjekat.Slika.BackgroundImage = image;
                }
                // Images get a default hold of 10 before the duration label is computed from it.
                displejobjekat.Freeze = 10;
                displejobjekat.lblText.Text = this.TrajanjeSlike(displejobjekat.Freeze, displejobjekat.Loop) + " s";
                displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[1];
            }
            if (displejobjekat.TipElementa == "Tekst"){
                // Text tiles have no media file, so IndeksMedija is -1 and TipTeksta comes from
                // the file.
                bool flag2 = true;
                displejobjekat.IndeksMedija = -1;
                displejobjekat.Freeze = 10;
                displejobjekat.TipTeksta = dmvf.tipTeksta();
                // A PropText editor is configured from the form's display settings but never
                // shown; here it only renders the text and computes its duration for the new tile.
                PropText pt = new PropText();
                pt.backgroundImageList = this.getAllPictureFiles();
                pt.iSirinaSegmenta = this.iSirinaSegmenta;
                pt.iVisinaSegmenta = this.iVisinaSegmenta;
                pt.bOblikKrsta = this.bKrst;
                pt.bSegmentacijaDispleja = this.bSegmentacijaDispleja;
                pt.dOdnosRazmakRazdvajac = this.dOdnosRazmakRazdvajac;
                // Background colour components are copied only for the cross-shaped display
                // layout.
                if (this.bKrst == true){
                    pt.RbojaPozadine = this.RbojaPozadine;
                    pt.GbojaPozadine = this.GbojaPozadine;
                    pt.BbojaPozadine = this.BbojaPozadine;
                }
                // The display preview is prepared before the pixel colour is assigned, and
                // BojaPikselauBajtNiz then converts that colour, so these three calls keep this
                // order.
                pt.PripremiPrikazDispleja();
                pt.BojaPiksela = this.BojaPiksela;
                pt.BojaPikselauBajtNiz();
                pt.mainform = this;
                pt.cmbFont.Items.Clear();
                pt.sFontovi.Clear();
                pt.bFontovi.Clear();
                pt.iFontEncodings.Clear();
                // The fonts offered to the text come from the folder panel in flData whose Type is
                // the font file type.
                DMVFolder tbFont = flData.Controls.OfType<DMVFolder>().Where(tb => tb.Type == DMVFile.FILETYPE_FONT).FirstOrDefault();
                DMVFile[] filesFonts = this.getFiles(tbFont.Path, tbFont.Type);
                pt.DMVFontFiles = filesFonts;
                // cmbFont, sFontovi, bFontovi and iFontEncodings are cleared above and then filled
                // in the same loop, so position i in each list refers to the same font file.
                foreach (DMVFile file in filesFonts){
                    pt.cmbFont.Items.Add(file.FileName);
                    pt.sFontovi.Add(file.FileName);
                    pt.bFontovi.Add(pt.UcitajFontuBajtNizNoviTip(file.Path));
                    pt.iFontEncodings.Add(file.FontEncoding);
                }
                // The editor is bound to the new tile; its background index is the tile's
                // IndeksMedija, which is -1 here. The load, render and duration steps then run in
                // that order on that tile.
                pt.TrenutniDO = displejobjekat;
                pt.indeksPozadine = pt.TrenutniDO.IndeksMedija;
                pt.UcitajPozadinu();
                pt.UcitajObjekte();
                pt.SlikaTeksta();
                pt.RacunajTrajanje();
                // Both spellings of the text type get the text icon; other text types keep the
                // icon left by the editor calls.
                if ((displejobjekat.TipTeksta == "Tekst") || (displejobjekat.TipTeksta == "Text")){
                    displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[4];
                }
                // Font, zoom, blinking and rolling settings are reset on the tile after the editor
                // has run.
                displejobjekat.FontIndex = 0;
                displejobjekat.Zoom = 0;
                displejobjekat.Blinking = false;
                displejobjekat.RollingText = false;
            }
            // Dynamic panels keep their file path and index, use the text-type icon, and start as
            // panel type 0.
            if (displejobjekat.TipElementa == "DynamicPanel"){
                displejobjekat.MediaFile = dmvf.Path;
                displejobjekat.IndeksMedija = dmvf.Index;
                displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[4];
                bool flag4 = true;
                displejobjekat.dynamicPanelType = 0;
            }
            // Sequencer effects start with a zero duration label; they are placed on the sequencer
            // tab further down.
            if (displejobjekat.TipElementa == "SekvencerEfekat"){
                displejobjekat.lblText.Text = "0 s";
                displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[0];
            }
            // Transitions are the only type whose placement depends on the highlighted timeline
            // tile; every other type is handled in the else branch below.
            if (displejobjekat.TipElementa == "Prelaz"){
                displejobjekat.MediaFile = dmvf.Path;
                displejobjekat.IndeksMedija = dmvf.Index;
                displejobjekat.IndeksUgradjenogPrelaza = dmvf.IndeksUgradjenogPrelaza;
                displejobjekat.FrameRate = 1;
                // A non-negative IndeksMedija means the transition comes from a file. A negative
                // one selects a built-in wipe through IndeksUgradjenogPrelaza.
                if (displejobjekat.IndeksMedija >= 0){
                    byte[] wbytes = DMVFile.getFileParamsFromFile(System.IO.File.ReadAllBytes(dmvf.Path));
                    // Same high-byte-first frame count as for animations.
                    int brbytes= (int)wbytes[1] + ((int)wbytes[0]) * 0x100;
                    displejobjekat.BrFrejmova = brbytes;
                    displejobjekat.lblText.Text = this.TrajanjeAnimPrelaza(displejobjekat.Freeze, displejobjekat.BrFrejmova, displejobjekat.FrameRate, displejobjekat.Loop) + " s";
                }
                else{
                    // An embedded wipe moves one frame per display column or row, so width or
                    // height stands in for the frame count, e.g. a 128-wide display gives 128
                    // frames. A wipe type other than 0 or 1 leaves the label empty.
                    if (displejobjekat.IndeksUgradjenogPrelaza < this.iEmbeddedWipeType.Length){
                        if (this.iEmbeddedWipeType[displejobjekat.IndeksUgradjenogPrelaza] == 0){ // Horizontal embedded wipe
                            displejobjekat.lblText.Text = this.TrajanjeAnimPrelaza(displejobjekat.Freeze,
                                                                                   this.iSirinaDispleja, displejobjekat.FrameRate, displejobjekat.Loop) + " s";
                        }
                        else if (this.iEmbeddedWipeType[displejobjekat.IndeksUgradjenogPrelaza] == 1){ // Vertical embedded wipe
                            displejobjekat.lblText.Text = this.TrajanjeAnimPrelaza(displejobjekat.Freeze,
                                                                                   this.iVisinaDispleja, displejobjekat.FrameRate, displejobjekat.Loop) + " s";
                        }
                    }
                    else{
                        // An index past the end of iEmbeddedWipeType gets a zero-frame duration.
                        displejobjekat.lblText.Text = this.TrajanjeAnimPrelaza(displejobjekat.Freeze, 0.0,
                                                                               displejobjekat.FrameRate, displejobjekat.Loop) + " s";
                    }
                    // Built-in wipes get a fixed preview from ilSlike; the generated image
                    // assigned below is set on Image and is drawn over this background.
                    displejobjekat.Slika.BackgroundImage = this.ilSlike.Images[5];
                }
                Image image2 = DMVFile.generateFileImage(displejobjekat.MediaFile, displejobjekat.FileType);
                displejobjekat.Slika.SizeMode = PictureBoxSizeMode.Zoom;
                displejobjekat.Slika.Image = image2;
                displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[3];
                // A transition is inserted only when a timeline tile is highlighted, that tile is
                // on the selected tab, and neither it nor the tile before it is a transition. This
                // keeps two transitions from being placed next to each other.
                if (this.POTimeline != null){
                    FlowLayoutPanel flowLayoutPanel2 = (FlowLayoutPanel)this.tabControlTimeline.TabPages[this.tabControlTimeline.SelectedIndex].Controls[0];
                    FlowLayoutPanel flowLayoutPanel = (FlowLayoutPanel)this.POTimeline.Parent;
                    if(flowLayoutPanel == flowLayoutPanel2 && this.POTimeline.TipElementa != "Prelaz"){
                        if (flowLayoutPanel2.Controls.Count >= 1){
                            // POTimeline is in this panel, so index is at least 0; index 0 means
                            // the highlighted tile is first and has no predecessor to check.
                            int index = flowLayoutPanel2.Controls.IndexOf(this.POTimeline);
                            if (index > 0){
                                DisplejObjekat displejobjekat2 = (DisplejObjekat)flowLayoutPanel2.Controls[index - 1];
                                if (displejobjekat2.TipElementa != "Prelaz"){
                                    flowLayoutPanel2.Controls.Add(displejobjekat);
                                    // The transition takes the highlighted tile's position and
                                    // pushes it one step right, e.g. with tiles A,B,C and B
                                    // highlighted the order becomes A,T,B,C.
                                    flowLayoutPanel2.Controls.SetChildIndex(displejobjekat, index);
                                    this.bSaveProject = true;
                                    // The project is marked as changed before the tile goes to
                                    // OcistiCopyBaferiDodajNoviObjekat.
                                    this.OcistiCopyBaferiDodajNoviObjekat(displejobjekat);
                                    // The border is drawn once on the tile's current surface
                                    // rather than in a Paint handler, so a later repaint removes
                                    // it. That is how the previous highlight gets cleared.
                                    Graphics graphics3 = displejobjekat.CreateGraphics();
                                    ControlPaint.DrawBorder(graphics3, displejobjekat.ClientRectangle,
                                                            SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                                            SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                                            SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                                            SystemColors.Highlight,3,ButtonBorderStyle.Solid);
                                    // The new tile becomes the highlighted one, so a following
                                    // transition is placed relative to it.
                                    this.POTimeline = displejobjekat;
                                    flag = true;
                                }
                            }
                            else{
                                // The highlighted tile is first, so the transition is inserted at
                                // position 0 ahead of it.
                                flowLayoutPanel2.Controls.Add(displejobjekat);
                                flowLayoutPanel2.Controls.SetChildIndex(displejobjekat, index);
                                this.bSaveProject = true;
                                this.OcistiCopyBaferiDodajNoviObjekat(displejobjekat);
                                Graphics graphics4 = displejobjekat.CreateGraphics();
                                ControlPaint.DrawBorder(graphics4, displejobjekat.ClientRectangle,
                                                        SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                                        SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                                        SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                                        SystemColors.Highlight,3,ButtonBorderStyle.Solid);
                                this.POTimeline = displejobjekat;
                                flag = true;
                            }
                        }
                    }
                }
            }
            else{
                // Text tiles are appended to the end of the selected timeline tab.
                if (dmvf.elementType() == "Tekst"){
                    bool flag5 = true;
                    FlowLayoutPanel flowLayoutPanel3 = (FlowLayoutPanel)this.tabControlTimeline.TabPages[this.tabControlTimeline.SelectedIndex].Controls[0];
                    flowLayoutPanel3.Controls.Add(displejobjekat);
                    this.bSaveProject = true;
                    this.OcistiCopyBaferiDodajNoviObjekat(displejobjekat);
                    Graphics graphics5 = displejobjekat.CreateGraphics();
                    ControlPaint.DrawBorder(graphics5, displejobjekat.ClientRectangle,
                                            SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                            SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                            SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                            SystemColors.Highlight,3,ButtonBorderStyle.Solid);
                    this.POTimeline = displejobjekat;
                    flag = true;
                } else {
                    // Every other non-transition type except sequencer effects is appended to the
                    // end of the selected timeline tab.
                    if (displejobjekat.TipElementa != "SekvencerEfekat"){
                        FlowLayoutPanel flowLayoutPanel4 = (FlowLayoutPanel)this.tabControlTimeline.TabPages[this.tabControlTimeline.SelectedIndex].Controls[0];
                        flowLayoutPanel4.Controls.Add(displejobjekat);
                        this.bSaveProject = true;
                        this.OcistiCopyBaferiDodajNoviObjekat(displejobjekat);
                        Graphics graphics6 = displejobjekat.CreateGraphics();
                        ControlPaint.DrawBorder(graphics6, displejobjekat.ClientRectangle,
                                                SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                                SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                                SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                                SystemColors.Highlight,3,ButtonBorderStyle.Solid);
                        this.POTimeline = displejobjekat;
                        flag = true;
                    }
                    else{
                        // Sequencer effects go to the selected sequencer tab instead, yet still
                        // become POTimeline.
                        FlowLayoutPanel flowLayoutPanel5 = (FlowLayoutPanel)this.tabControlSekvencer.TabPages[this.tabControlSekvencer.SelectedIndex].Controls[0];
                        flowLayoutPanel5.Controls.Add(displejobjekat);
                        this.bSaveProject = true;
                        this.OcistiCopyBaferiDodajNoviObjekat(displejobjekat);
                        Graphics graphics7 = displejobjekat.CreateGraphics();
                        ControlPaint.DrawBorder(graphics7, displejobjekat.ClientRectangle,
                                                SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                                SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                                SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                                SystemColors.Highlight,3,ButtonBorderStyle.Solid);
                        this.POTimeline = displejobjekat;
                        flag = true;
                        // Each effect tile gets its own fresh subprogram parameter object.
                        SekvencerPodprogramParametri sekvencerPodprogramParametri = new SekvencerPodprogramParametri();
                        displejobjekat.Sep = sekvencerPodprogramParametri;
                    }
                }
            }
        }
        else{
            // Font tiles are never added to a panel here; they only become the highlighted font
            // through POFonts.
            displejobjekat.ContextMenuStrip = this.cmsFont;
            displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[2];
            displejobjekat.Slika.BackgroundImage = this.ilSlike.Images[0];
            // The font file is the source path with its extension replaced by .dnt. The width
            // check below reads that full path as it is.
            displejobjekat.FontFile = System.IO.Path.ChangeExtension(dmvf.Path, ".dnt");
            displejobjekat.lblText.Text = "";
            bool fontDozvoljen = true;
            // Without wide-font support, fonts wider than 8 are rejected except width 128, e.g. 8
            // passes, 16 is refused with a message, and 128 passes.
            if (!this.bWideFonts){
                int sirinaFonta = this.OdrediSirinuFonta(displejobjekat.FontFile);
                if (sirinaFonta > 8 && sirinaFonta != 128){
                    fontDozvoljen = false;
                    MessageBox.Show(this.sWideFontsNotSupportedbyDisplay, this.sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            if (fontDozvoljen){
                this.bSaveProject = true;
                // Invalidating the previous font tile repaints it and erases its highlight border
                // before the new tile is highlighted.
                if (this.POFonts != null && this.POFonts != displejobjekat){
                    this.POFonts.Invalidate();
                }
                Graphics graphics8 = displejobjekat.CreateGraphics();
                ControlPaint.DrawBorder(graphics8, displejobjekat.ClientRectangle,
                                        SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                        SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                        SystemColors.Highlight,3,ButtonBorderStyle.Solid,
                                        SystemColors.Highlight,3,ButtonBorderStyle.Solid);
                this.POFonts = displejobjekat;
                flag = true;
            }
        }
        // Only a tile that was placed or selected gets a timeline label and has its properties
        // opened.
        if(flag){
            this.UbaciLabeluNaVremenskuLiniju(displejobjekat);
            this.OtvoriProperties(displejobjekat);
        }
    }
        /// <summary>
        /// Swaps two media indices across every timeline tab, changing only tiles whose FileType
        /// equals Type. Sequencer tabs are not visited, and each tab's first control is assumed to
        /// hold only DisplejObjekat tiles.
        /// </summary>
        private void zameniIndekseDisplejObjektima(int DOindex1, int DOindex2, int Type){
            for (int i = 0; i < tabControlTimeline.TabPages.Count; i++){
                for (int j = 0; j < tabControlTimeline.TabPages[i].Controls[0].Controls.Count; j++){
                    DisplejObjekat DO = (DisplejObjekat)tabControlTimeline.TabPages[i].Controls[0].Controls[j];
                    if(DO.FileType == Type){
                        // Swapping 2 and 5 turns a tile at 2 into 5 and a tile at 5 into 2, while
                        // a tile at 3 is left alone. The else-if keeps a tile from being swapped
                        // back in the same pass.
                        if (DO.IndeksMedija == DOindex1)
                            DO.IndeksMedija = DOindex2;
                        else if (DO.IndeksMedija == DOindex2)
                            DO.IndeksMedija = DOindex1;
                    }
                }
            }
        }
        private void urediIndekseDisplejObjekata(int Type, string orderpath){
        }
    } // end of class
} // end of namespace
