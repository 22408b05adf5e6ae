namespace DisplayStudio2017
{
    public partial class FontEditorForma
    {
        /// <summary>
        /// Builds the editor: the first font on the left (panelFont), the second font for
        /// comparing on the right (panelFont2, hidden until fonts are compared). Each side has its
        /// menu, the font settings (flpKarakteriPodesavanja), the enlarged character (panelPreview)
        /// and the character tiles (flpKarakteri). The cmbFontEncodings items are the Windows code
        /// pages from 1250 on, so an item's index is its code page minus 1250.
        /// </summary>
        private void InitializeComponent()
        {
            object[] encodings = new object[] {
            "1250 Central European", "1251 Cyrillic", "1252 Western European", "1253 Greek", "1254 Turkish",
            "1255 Hebrew", "1256 Arabic", "1257 Baltic", "1258 Vietnamese"};
            this.components = new System.ComponentModel.Container();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.panelFont = new System.Windows.Forms.Panel();
            this.panelFont2 = new System.Windows.Forms.Panel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuStrip2 = new System.Windows.Forms.MenuStrip();
            this.FontFiletoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompareFontsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scrollFontsSimultaneouslyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FontFiletoolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.flpKarakteriPodesavanja = new System.Windows.Forms.FlowLayoutPanel();
            this.panelKarakteriPodesavanja = new System.Windows.Forms.Panel();
            this.gbFont = new System.Windows.Forms.GroupBox();
            this.lFont = new System.Windows.Forms.Label();
            this.cmbFont = new System.Windows.Forms.ComboBox();
            this.lEncoding = new System.Windows.Forms.Label();
            this.cmbFontEncodings = new System.Windows.Forms.ComboBox();
            this.lLastCharacter = new System.Windows.Forms.Label();
            this.numPoslednjiKarakter = new System.Windows.Forms.NumericUpDown();
            this.cbProporcionalan = new System.Windows.Forms.CheckBox();
            this.gbCharacter = new System.Windows.Forms.GroupBox();
            this.lCharacterHeight = new System.Windows.Forms.Label();
            this.numVisinaFonta = new System.Windows.Forms.NumericUpDown();
            this.lCharacterWidth = new System.Windows.Forms.Label();
            this.numSirinaFonta = new System.Windows.Forms.NumericUpDown();
            this.rbCrtaj = new System.Windows.Forms.RadioButton();
            this.rbPomeri = new System.Windows.Forms.RadioButton();
            this.gbShiftCharacters = new System.Windows.Forms.GroupBox();
            this.btnPomeriGore = new System.Windows.Forms.Button();
            this.btnPomeriDole = new System.Windows.Forms.Button();
            this.btnPomeriLevo = new System.Windows.Forms.Button();
            this.btnPomeriDesno = new System.Windows.Forms.Button();
            this.btnPrihvatiPomeranjeFonta = new System.Windows.Forms.Button();
            this.gbWidestCharacter = new System.Windows.Forms.GroupBox();
            this.lWidestCharacterName = new System.Windows.Forms.Label();
            this.lWidestName = new System.Windows.Forms.Label();
            this.lWidestCharacterWidth = new System.Windows.Forms.Label();
            this.lWidestWidth = new System.Windows.Forms.Label();
            this.lWidestCharacterHeight = new System.Windows.Forms.Label();
            this.lWidestPosition = new System.Windows.Forms.Label();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.flpKarakteri = new System.Windows.Forms.FlowLayoutPanel();
            this.SaveFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveFontAsNewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RenameCurrentFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteCurrentFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ImportDntFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ImportWindowsFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExportDntFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flpKarakteriPodesavanja2 = new System.Windows.Forms.FlowLayoutPanel();
            this.panelKarakteriPodesavanja2 = new System.Windows.Forms.Panel();
            this.gbFont2 = new System.Windows.Forms.GroupBox();
            this.lFont2 = new System.Windows.Forms.Label();
            this.cmbFont2 = new System.Windows.Forms.ComboBox();
            this.lEncoding2 = new System.Windows.Forms.Label();
            this.cmbFontEncodings2 = new System.Windows.Forms.ComboBox();
            this.lLastCharacter2 = new System.Windows.Forms.Label();
            this.numPoslednjiKarakter2 = new System.Windows.Forms.NumericUpDown();
            this.cbProporcionalan2 = new System.Windows.Forms.CheckBox();
            this.gbCharacter2 = new System.Windows.Forms.GroupBox();
            this.lCharacterHeight2 = new System.Windows.Forms.Label();
            this.numVisinaFonta2 = new System.Windows.Forms.NumericUpDown();
            this.lCharacterWidth2 = new System.Windows.Forms.Label();
            this.numSirinaFonta2 = new System.Windows.Forms.NumericUpDown();
            this.rbCrtaj2 = new System.Windows.Forms.RadioButton();
            this.rbPomeri2 = new System.Windows.Forms.RadioButton();
            this.gbShiftCharacters2 = new System.Windows.Forms.GroupBox();
            this.btnPomeriGore2 = new System.Windows.Forms.Button();
            this.btnPomeriDole2 = new System.Windows.Forms.Button();
            this.btnPomeriLevo2 = new System.Windows.Forms.Button();
            this.btnPomeriDesno2 = new System.Windows.Forms.Button();
            this.btnPrihvatiPomeranjeFonta2 = new System.Windows.Forms.Button();
            this.gbWidestCharacter2 = new System.Windows.Forms.GroupBox();
            this.lWidestCharacterName2 = new System.Windows.Forms.Label();
            this.lWidestName2 = new System.Windows.Forms.Label();
            this.lWidestCharacterWidth2 = new System.Windows.Forms.Label();
            this.lWidestWidth2 = new System.Windows.Forms.Label();
            this.lWidestCharacterHeight2 = new System.Windows.Forms.Label();
            this.lWidestPosition2 = new System.Windows.Forms.Label();
            this.panelPreview2 = new System.Windows.Forms.Panel();
            this.flpKarakteri2 = new System.Windows.Forms.FlowLayoutPanel();
            this.SaveFontToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveFontAsNewToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.RenameCurrentFontToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteCurrentFontToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ImportDntFontToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ImportWindowsFontToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ExportDntFontToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel9 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel10 = new System.Windows.Forms.FlowLayoutPanel();
            this.panelFont.SuspendLayout();
            this.panelFont2.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FontFiletoolStripMenuItem,
            this.CompareFontsToolStripMenuItem,
            this.scrollFontsSimultaneouslyToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            this.FontFiletoolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SaveFontToolStripMenuItem,
            this.SaveFontAsNewToolStripMenuItem,
            this.RenameCurrentFontToolStripMenuItem,
            this.DeleteCurrentFontToolStripMenuItem,
            this.ImportDntFontToolStripMenuItem,
            this.ImportWindowsFontToolStripMenuItem,
            this.ExportDntFontToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.FontFiletoolStripMenuItem.Name = "FontFiletoolStripMenuItem";
            this.FontFiletoolStripMenuItem.Text = "Font file";
            this.SaveFontToolStripMenuItem.Name = "SaveFontToolStripMenuItem";
            this.SaveFontToolStripMenuItem.Text = "Save font";
            this.SaveFontAsNewToolStripMenuItem.Name = "SaveFontAsNewToolStripMenuItem";
            this.SaveFontAsNewToolStripMenuItem.Text = "Save font as new...";
            this.RenameCurrentFontToolStripMenuItem.Name = "RenameCurrentFontToolStripMenuItem";
            this.RenameCurrentFontToolStripMenuItem.Text = "Rename current font...";
            this.DeleteCurrentFontToolStripMenuItem.Name = "DeleteCurrentFontToolStripMenuItem";
            this.DeleteCurrentFontToolStripMenuItem.Text = "Delete current font";
            this.ImportDntFontToolStripMenuItem.Name = "ImportDntFontToolStripMenuItem";
            this.ImportDntFontToolStripMenuItem.Text = "Import DNT font...";
            this.ImportWindowsFontToolStripMenuItem.Name = "ImportWindowsFontToolStripMenuItem";
            this.ImportWindowsFontToolStripMenuItem.Text = "Import Windows font...";
            this.ExportDntFontToolStripMenuItem.Name = "ExportDntFontToolStripMenuItem";
            this.ExportDntFontToolStripMenuItem.Text = "Export DNT font...";
            // 
            // menuStrip2
            // 
            this.menuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FontFiletoolStripMenuItem2
});
            this.menuStrip2.Name = "menuStrip2";
            this.FontFiletoolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SaveFontToolStripMenuItem2,
            this.SaveFontAsNewToolStripMenuItem2,
            this.RenameCurrentFontToolStripMenuItem2,
            this.DeleteCurrentFontToolStripMenuItem2,
            this.ImportDntFontToolStripMenuItem2,
            this.ImportWindowsFontToolStripMenuItem2,
            this.ExportDntFontToolStripMenuItem2});
            this.FontFiletoolStripMenuItem2.Name = "FontFiletoolStripMenuItem2";
            this.FontFiletoolStripMenuItem2.Text = "Font file";
            this.SaveFontToolStripMenuItem2.Name = "SaveFontToolStripMenuItem2";
            this.SaveFontToolStripMenuItem2.Text = "Save font";
            this.SaveFontAsNewToolStripMenuItem2.Name = "SaveFontAsNewToolStripMenuItem2";
            this.SaveFontAsNewToolStripMenuItem2.Text = "Save font as new...";
            this.RenameCurrentFontToolStripMenuItem2.Name = "RenameCurrentFontToolStripMenuItem2";
            this.RenameCurrentFontToolStripMenuItem2.Text = "Rename current font...";
            this.DeleteCurrentFontToolStripMenuItem2.Name = "DeleteCurrentFontToolStripMenuItem2";
            this.DeleteCurrentFontToolStripMenuItem2.Text = "Delete current font";
            this.ImportDntFontToolStripMenuItem2.Name = "ImportDntFontToolStripMenuItem2";
            this.ImportDntFontToolStripMenuItem2.Text = "Import DNT font...";
            this.ImportWindowsFontToolStripMenuItem2.Name = "ImportWindowsFontToolStripMenuItem2";
            this.ImportWindowsFontToolStripMenuItem2.Text = "Import Windows font...";
            this.ExportDntFontToolStripMenuItem2.Name = "ExportDntFontToolStripMenuItem2";
            this.ExportDntFontToolStripMenuItem2.Text = "Export DNT font...";
            this.CompareFontsToolStripMenuItem.CheckOnClick = true;
            this.CompareFontsToolStripMenuItem.Name = "CompareFontsToolStripMenuItem";
            this.CompareFontsToolStripMenuItem.Text = "Compare fonts";
            this.scrollFontsSimultaneouslyToolStripMenuItem.CheckOnClick = true;
            this.scrollFontsSimultaneouslyToolStripMenuItem.Name = "scrollFontsSimultaneouslyToolStripMenuItem";
            this.scrollFontsSimultaneouslyToolStripMenuItem.Text = "Scroll fonts simultaneously";
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "Exit";
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // panelFont
            // 
            this.panelFont.Size = new System.Drawing.Size(600, 760);
            this.panelFont.Controls.Add(this.flpKarakteri);
            this.panelFont.Controls.Add(this.flpKarakteriPodesavanja);
            this.panelFont.Controls.Add(this.menuStrip1);
            this.panelFont.Name = "panelFont";
            // 
            // flpKarakteriPodesavanja: the font settings above the character tiles
            // 
            this.flpKarakteriPodesavanja.Controls.Add(this.gbFont);
            this.flpKarakteriPodesavanja.Controls.Add(this.gbCharacter);
            this.flpKarakteriPodesavanja.Controls.Add(this.gbShiftCharacters);
            this.flpKarakteriPodesavanja.Controls.Add(this.gbWidestCharacter);
            this.flpKarakteriPodesavanja.Controls.Add(this.panelKarakteriPodesavanja);
            this.flpKarakteriPodesavanja.Location = new System.Drawing.Point(3, 27);
            this.flpKarakteriPodesavanja.Name = "flpKarakteriPodesavanja";
            this.flpKarakteriPodesavanja.Size = new System.Drawing.Size(594, 330);
            // 
            // gbFont
            // 
            this.gbFont.Size = new System.Drawing.Size(150, 196);
            this.gbFont.Controls.Add(this.flowLayoutPanel1);
            this.gbFont.Name = "gbFont";
            this.gbFont.Text = "Font";
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.WrapContents = false;
            this.flowLayoutPanel1.Controls.Add(this.lFont);
            this.flowLayoutPanel1.Controls.Add(this.cmbFont);
            this.flowLayoutPanel1.Controls.Add(this.lEncoding);
            this.flowLayoutPanel1.Controls.Add(this.cmbFontEncodings);
            this.flowLayoutPanel1.Controls.Add(this.lLastCharacter);
            this.flowLayoutPanel1.Controls.Add(this.numPoslednjiKarakter);
            this.flowLayoutPanel1.Controls.Add(this.cbProporcionalan);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.lFont.AutoSize = true;
            this.lFont.Name = "lFont";
            this.lFont.Text = "Font:";
            this.cmbFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFont.Name = "cmbFont";
            this.cmbFont.Size = new System.Drawing.Size(130, 21);
            this.lEncoding.AutoSize = true;
            this.lEncoding.Name = "lEncoding";
            this.lEncoding.Text = "Encoding:";
            this.cmbFontEncodings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFontEncodings.Items.AddRange(encodings);
            this.cmbFontEncodings.Name = "cmbFontEncodings";
            this.cmbFontEncodings.Size = new System.Drawing.Size(130, 21);
            this.lLastCharacter.AutoSize = true;
            this.lLastCharacter.Name = "lLastCharacter";
            this.lLastCharacter.Text = "Last character:";
            this.numPoslednjiKarakter.Maximum = 255;
            this.numPoslednjiKarakter.Minimum = 32;
            this.numPoslednjiKarakter.Size = new System.Drawing.Size(80, 20);
            this.numPoslednjiKarakter.Name = "numPoslednjiKarakter";
            this.numPoslednjiKarakter.Value = 255;
            this.cbProporcionalan.AutoSize = true;
            this.cbProporcionalan.Name = "cbProporcionalan";
            this.cbProporcionalan.Text = "Proportional";
            // 
            // gbCharacter
            // 
            this.gbCharacter.Size = new System.Drawing.Size(130, 196);
            this.gbCharacter.Controls.Add(this.flowLayoutPanel2);
            this.gbCharacter.Name = "gbCharacter";
            this.gbCharacter.Text = "Character";
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.WrapContents = false;
            this.flowLayoutPanel2.Controls.Add(this.lCharacterHeight);
            this.flowLayoutPanel2.Controls.Add(this.numVisinaFonta);
            this.flowLayoutPanel2.Controls.Add(this.lCharacterWidth);
            this.flowLayoutPanel2.Controls.Add(this.numSirinaFonta);
            this.flowLayoutPanel2.Controls.Add(this.flowLayoutPanel5);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.lCharacterHeight.AutoSize = true;
            this.lCharacterHeight.Name = "lCharacterHeight";
            this.lCharacterHeight.Text = "Height:";
            this.numVisinaFonta.Maximum = 255;
            this.numVisinaFonta.Size = new System.Drawing.Size(80, 20);
            this.numVisinaFonta.Name = "numVisinaFonta";
            this.lCharacterWidth.AutoSize = true;
            this.lCharacterWidth.Name = "lCharacterWidth";
            this.lCharacterWidth.Text = "Width:";
            this.numSirinaFonta.Maximum = 255;
            this.numSirinaFonta.Size = new System.Drawing.Size(80, 20);
            this.numSirinaFonta.Name = "numSirinaFonta";
            this.flowLayoutPanel5.AutoSize = true;
            this.flowLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel5.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel5.Controls.Add(this.rbCrtaj);
            this.flowLayoutPanel5.Controls.Add(this.rbPomeri);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.rbCrtaj.AutoSize = true;
            this.rbCrtaj.Name = "rbCrtaj";
            this.rbCrtaj.Text = "Draw";
            this.rbPomeri.AutoSize = true;
            this.rbPomeri.Checked = true;
            this.rbPomeri.Name = "rbPomeri";
            this.rbPomeri.Text = "Move";
            // 
            // gbShiftCharacters
            // 
            this.gbShiftCharacters.Size = new System.Drawing.Size(110, 196);
            this.gbShiftCharacters.Controls.Add(this.flowLayoutPanel3);
            this.gbShiftCharacters.Name = "gbShiftCharacters";
            this.gbShiftCharacters.Text = "Shift characters";
            this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel3.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel3.WrapContents = false;
            this.flowLayoutPanel3.Controls.Add(this.btnPomeriGore);
            this.flowLayoutPanel3.Controls.Add(this.btnPomeriDole);
            this.flowLayoutPanel3.Controls.Add(this.btnPomeriLevo);
            this.flowLayoutPanel3.Controls.Add(this.btnPomeriDesno);
            this.flowLayoutPanel3.Controls.Add(this.btnPrihvatiPomeranjeFonta);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.btnPomeriGore.Name = "btnPomeriGore";
            this.btnPomeriGore.Text = "Up";
            this.btnPomeriDole.Name = "btnPomeriDole";
            this.btnPomeriDole.Text = "Down";
            this.btnPomeriLevo.Name = "btnPomeriLevo";
            this.btnPomeriLevo.Text = "Left";
            this.btnPomeriDesno.Name = "btnPomeriDesno";
            this.btnPomeriDesno.Text = "Right";
            this.btnPrihvatiPomeranjeFonta.Name = "btnPrihvatiPomeranjeFonta";
            this.btnPrihvatiPomeranjeFonta.Text = "Apply";
            // 
            // gbWidestCharacter
            // 
            this.gbWidestCharacter.Size = new System.Drawing.Size(160, 196);
            this.gbWidestCharacter.Controls.Add(this.flowLayoutPanel4);
            this.gbWidestCharacter.Name = "gbWidestCharacter";
            this.gbWidestCharacter.Text = "Widest character";
            this.flowLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel4.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel4.WrapContents = false;
            this.flowLayoutPanel4.Controls.Add(this.lWidestCharacterName);
            this.flowLayoutPanel4.Controls.Add(this.lWidestName);
            this.flowLayoutPanel4.Controls.Add(this.lWidestCharacterWidth);
            this.flowLayoutPanel4.Controls.Add(this.lWidestWidth);
            this.flowLayoutPanel4.Controls.Add(this.lWidestCharacterHeight);
            this.flowLayoutPanel4.Controls.Add(this.lWidestPosition);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.lWidestCharacterName.AutoSize = true;
            this.lWidestCharacterName.Name = "lWidestCharacterName";
            this.lWidestCharacterName.Text = "Character:";
            this.lWidestName.AutoSize = true;
            this.lWidestName.Name = "lWidestName";
            this.lWidestCharacterWidth.AutoSize = true;
            this.lWidestCharacterWidth.Name = "lWidestCharacterWidth";
            this.lWidestCharacterWidth.Text = "Width:";
            this.lWidestWidth.AutoSize = true;
            this.lWidestWidth.Name = "lWidestWidth";
            this.lWidestCharacterHeight.AutoSize = true;
            this.lWidestCharacterHeight.Name = "lWidestCharacterHeight";
            this.lWidestCharacterHeight.Text = "Position:";
            this.lWidestPosition.AutoSize = true;
            this.lWidestPosition.Name = "lWidestPosition";
            // 
            // panelKarakteriPodesavanja: the enlarged character being edited
            // 
            this.panelKarakteriPodesavanja.Controls.Add(this.panelPreview);
            this.panelKarakteriPodesavanja.Name = "panelKarakteriPodesavanja";
            this.panelKarakteriPodesavanja.Size = new System.Drawing.Size(580, 120);
            this.panelPreview.BackColor = System.Drawing.Color.Black;
            this.panelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPreview.Name = "panelPreview";
            // 
            // flpKarakteri: one FontKarakter tile for each character code from 32 to 255
            // 
            this.flpKarakteri.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpKarakteri.AutoScroll = true;
            this.flpKarakteri.Location = new System.Drawing.Point(3, 367);
            this.flpKarakteri.Name = "flpKarakteri";
            this.flpKarakteri.Size = new System.Drawing.Size(594, 390);
            // 
            // panelFont2
            // 
            this.panelFont2.Size = new System.Drawing.Size(600, 760);
            this.panelFont2.Controls.Add(this.flpKarakteri2);
            this.panelFont2.Controls.Add(this.flpKarakteriPodesavanja2);
            this.panelFont2.Controls.Add(this.menuStrip2);
            this.panelFont2.Name = "panelFont2";
            // 
            // flpKarakteriPodesavanja2: the font settings above the character tiles
            // 
            this.flpKarakteriPodesavanja2.Controls.Add(this.gbFont2);
            this.flpKarakteriPodesavanja2.Controls.Add(this.gbCharacter2);
            this.flpKarakteriPodesavanja2.Controls.Add(this.gbShiftCharacters2);
            this.flpKarakteriPodesavanja2.Controls.Add(this.gbWidestCharacter2);
            this.flpKarakteriPodesavanja2.Controls.Add(this.panelKarakteriPodesavanja2);
            this.flpKarakteriPodesavanja2.Location = new System.Drawing.Point(3, 27);
            this.flpKarakteriPodesavanja2.Name = "flpKarakteriPodesavanja2";
            this.flpKarakteriPodesavanja2.Size = new System.Drawing.Size(594, 330);
            // 
            // gbFont2
            // 
            this.gbFont2.Size = new System.Drawing.Size(150, 196);
            this.gbFont2.Controls.Add(this.flowLayoutPanel6);
            this.gbFont2.Name = "gbFont2";
            this.gbFont2.Text = "Font";
            this.flowLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel6.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel6.WrapContents = false;
            this.flowLayoutPanel6.Controls.Add(this.lFont2);
            this.flowLayoutPanel6.Controls.Add(this.cmbFont2);
            this.flowLayoutPanel6.Controls.Add(this.lEncoding2);
            this.flowLayoutPanel6.Controls.Add(this.cmbFontEncodings2);
            this.flowLayoutPanel6.Controls.Add(this.lLastCharacter2);
            this.flowLayoutPanel6.Controls.Add(this.numPoslednjiKarakter2);
            this.flowLayoutPanel6.Controls.Add(this.cbProporcionalan2);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.lFont2.AutoSize = true;
            this.lFont2.Name = "lFont2";
            this.lFont2.Text = "Font:";
            this.cmbFont2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFont2.Name = "cmbFont2";
            this.cmbFont2.Size = new System.Drawing.Size(130, 21);
            this.lEncoding2.AutoSize = true;
            this.lEncoding2.Name = "lEncoding2";
            this.lEncoding2.Text = "Encoding:";
            this.cmbFontEncodings2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFontEncodings2.Items.AddRange(encodings);
            this.cmbFontEncodings2.Name = "cmbFontEncodings2";
            this.cmbFontEncodings2.Size = new System.Drawing.Size(130, 21);
            this.lLastCharacter2.AutoSize = true;
            this.lLastCharacter2.Name = "lLastCharacter2";
            this.lLastCharacter2.Text = "Last character:";
            this.numPoslednjiKarakter2.Maximum = 255;
            this.numPoslednjiKarakter2.Minimum = 32;
            this.numPoslednjiKarakter2.Size = new System.Drawing.Size(80, 20);
            this.numPoslednjiKarakter2.Name = "numPoslednjiKarakter2";
            this.numPoslednjiKarakter2.Value = 255;
            this.cbProporcionalan2.AutoSize = true;
            this.cbProporcionalan2.Name = "cbProporcionalan2";
            this.cbProporcionalan2.Text = "Proportional";
            // 
            // gbCharacter2
            // 
            this.gbCharacter2.Size = new System.Drawing.Size(130, 196);
            this.gbCharacter2.Controls.Add(this.flowLayoutPanel7);
            this.gbCharacter2.Name = "gbCharacter2";
            this.gbCharacter2.Text = "Character";
            this.flowLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel7.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel7.WrapContents = false;
            this.flowLayoutPanel7.Controls.Add(this.lCharacterHeight2);
            this.flowLayoutPanel7.Controls.Add(this.numVisinaFonta2);
            this.flowLayoutPanel7.Controls.Add(this.lCharacterWidth2);
            this.flowLayoutPanel7.Controls.Add(this.numSirinaFonta2);
            this.flowLayoutPanel7.Controls.Add(this.flowLayoutPanel10);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            this.lCharacterHeight2.AutoSize = true;
            this.lCharacterHeight2.Name = "lCharacterHeight2";
            this.lCharacterHeight2.Text = "Height:";
            this.numVisinaFonta2.Maximum = 255;
            this.numVisinaFonta2.Size = new System.Drawing.Size(80, 20);
            this.numVisinaFonta2.Name = "numVisinaFonta2";
            this.lCharacterWidth2.AutoSize = true;
            this.lCharacterWidth2.Name = "lCharacterWidth2";
            this.lCharacterWidth2.Text = "Width:";
            this.numSirinaFonta2.Maximum = 255;
            this.numSirinaFonta2.Size = new System.Drawing.Size(80, 20);
            this.numSirinaFonta2.Name = "numSirinaFonta2";
            this.flowLayoutPanel10.AutoSize = true;
            this.flowLayoutPanel10.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel10.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel10.Controls.Add(this.rbCrtaj2);
            this.flowLayoutPanel10.Controls.Add(this.rbPomeri2);
            this.flowLayoutPanel10.Name = "flowLayoutPanel10";
            this.rbCrtaj2.AutoSize = true;
            this.rbCrtaj2.Name = "rbCrtaj2";
            this.rbCrtaj2.Text = "Draw";
            this.rbPomeri2.AutoSize = true;
            this.rbPomeri2.Checked = true;
            this.rbPomeri2.Name = "rbPomeri2";
            this.rbPomeri2.Text = "Move";
            // 
            // gbShiftCharacters2
            // 
            this.gbShiftCharacters2.Size = new System.Drawing.Size(110, 196);
            this.gbShiftCharacters2.Controls.Add(this.flowLayoutPanel8);
            this.gbShiftCharacters2.Name = "gbShiftCharacters2";
            this.gbShiftCharacters2.Text = "Shift characters";
            this.flowLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel8.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel8.WrapContents = false;
            this.flowLayoutPanel8.Controls.Add(this.btnPomeriGore2);
            this.flowLayoutPanel8.Controls.Add(this.btnPomeriDole2);
            this.flowLayoutPanel8.Controls.Add(this.btnPomeriLevo2);
            this.flowLayoutPanel8.Controls.Add(this.btnPomeriDesno2);
            this.flowLayoutPanel8.Controls.Add(this.btnPrihvatiPomeranjeFonta2);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            this.btnPomeriGore2.Name = "btnPomeriGore2";
            this.btnPomeriGore2.Text = "Up";
            this.btnPomeriDole2.Name = "btnPomeriDole2";
            this.btnPomeriDole2.Text = "Down";
            this.btnPomeriLevo2.Name = "btnPomeriLevo2";
            this.btnPomeriLevo2.Text = "Left";
            this.btnPomeriDesno2.Name = "btnPomeriDesno2";
            this.btnPomeriDesno2.Text = "Right";
            this.btnPrihvatiPomeranjeFonta2.Name = "btnPrihvatiPomeranjeFonta2";
            this.btnPrihvatiPomeranjeFonta2.Text = "Apply";
            // 
            // gbWidestCharacter2
            // 
            this.gbWidestCharacter2.Size = new System.Drawing.Size(160, 196);
            this.gbWidestCharacter2.Controls.Add(this.flowLayoutPanel9);
            this.gbWidestCharacter2.Name = "gbWidestCharacter2";
            this.gbWidestCharacter2.Text = "Widest character";
            this.flowLayoutPanel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel9.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel9.WrapContents = false;
            this.flowLayoutPanel9.Controls.Add(this.lWidestCharacterName2);
            this.flowLayoutPanel9.Controls.Add(this.lWidestName2);
            this.flowLayoutPanel9.Controls.Add(this.lWidestCharacterWidth2);
            this.flowLayoutPanel9.Controls.Add(this.lWidestWidth2);
            this.flowLayoutPanel9.Controls.Add(this.lWidestCharacterHeight2);
            this.flowLayoutPanel9.Controls.Add(this.lWidestPosition2);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            this.lWidestCharacterName2.AutoSize = true;
            this.lWidestCharacterName2.Name = "lWidestCharacterName2";
            this.lWidestCharacterName2.Text = "Character:";
            this.lWidestName2.AutoSize = true;
            this.lWidestName2.Name = "lWidestName2";
            this.lWidestCharacterWidth2.AutoSize = true;
            this.lWidestCharacterWidth2.Name = "lWidestCharacterWidth2";
            this.lWidestCharacterWidth2.Text = "Width:";
            this.lWidestWidth2.AutoSize = true;
            this.lWidestWidth2.Name = "lWidestWidth2";
            this.lWidestCharacterHeight2.AutoSize = true;
            this.lWidestCharacterHeight2.Name = "lWidestCharacterHeight2";
            this.lWidestCharacterHeight2.Text = "Position:";
            this.lWidestPosition2.AutoSize = true;
            this.lWidestPosition2.Name = "lWidestPosition2";
            // 
            // panelKarakteriPodesavanja2: the enlarged character being edited
            // 
            this.panelKarakteriPodesavanja2.Controls.Add(this.panelPreview2);
            this.panelKarakteriPodesavanja2.Name = "panelKarakteriPodesavanja2";
            this.panelKarakteriPodesavanja2.Size = new System.Drawing.Size(580, 120);
            this.panelPreview2.BackColor = System.Drawing.Color.Black;
            this.panelPreview2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPreview2.Name = "panelPreview2";
            // 
            // flpKarakteri2: one FontKarakter tile for each character code from 32 to 255
            // 
            this.flpKarakteri2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpKarakteri2.AutoScroll = true;
            this.flpKarakteri2.Location = new System.Drawing.Point(3, 367);
            this.flpKarakteri2.Name = "flpKarakteri2";
            this.flpKarakteri2.Size = new System.Drawing.Size(594, 390);
            this.panelFont.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFont2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelFont2.Visible = false;
            // 
            // FontEditorForma
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(600, 760);
            this.Controls.Add(this.panelFont);
            this.Controls.Add(this.panelFont2);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FontEditorForma";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Font editor";
            this.cbProporcionalan.Click += new System.EventHandler(this.cbProporcionalan_Click);
            this.numPoslednjiKarakter.ValueChanged += new System.EventHandler(this.numPoslednjiKarakter_ValueChanged);
            this.rbCrtaj.CheckedChanged += new System.EventHandler(this.rbCrtaj_CheckedChanged);
            this.rbPomeri.CheckedChanged += new System.EventHandler(this.rbPomeri_CheckedChanged);
            this.cmbFontEncodings.SelectedIndexChanged += new System.EventHandler(this.cmbFontEncodings_SelectedIndexChanged);
            this.cmbFont.SelectedIndexChanged += new System.EventHandler(this.cmbFont_SelectedIndexChanged);
            this.numVisinaFonta.ValueChanged += new System.EventHandler(this.numVisinaFonta_ValueChanged);
            this.numSirinaFonta.ValueChanged += new System.EventHandler(this.numSirinaFonta_ValueChanged);
            this.btnPomeriGore.Click += new System.EventHandler(this.btnPomeriGore_Click);
            this.btnPomeriDole.Click += new System.EventHandler(this.btnPomeriDole_Click);
            this.btnPomeriLevo.Click += new System.EventHandler(this.btnPomeriLevo_Click);
            this.btnPomeriDesno.Click += new System.EventHandler(this.btnPomeriDesno_Click);
            this.btnPrihvatiPomeranjeFonta.Click += new System.EventHandler(this.btnPrihvatiPomeranjeFonta_Click);
            this.panelPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPreview_Paint);
            this.panelPreview.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelPreview_MouseDown);
            this.panelPreview.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelPreview_MouseMove);
            this.flpKarakteri.Scroll += new System.Windows.Forms.ScrollEventHandler(this.flpKarakteri_Scroll);
            this.SaveFontToolStripMenuItem.Click += new System.EventHandler(this.btnZapamti_Click);
            this.SaveFontAsNewToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            this.RenameCurrentFontToolStripMenuItem.Click += new System.EventHandler(this.renameCurrentFontToolStripMenuItem_Click);
            this.DeleteCurrentFontToolStripMenuItem.Click += new System.EventHandler(this.deleteCurrentFontToolStripMenuItem_Click);
            this.ImportDntFontToolStripMenuItem.Click += new System.EventHandler(this.importDntFontToolStripMenuItem_Click);
            this.ImportWindowsFontToolStripMenuItem.Click += new System.EventHandler(this.btnCrtajWindowsFont_Click);
            this.ExportDntFontToolStripMenuItem.Click += new System.EventHandler(this.exportDntFontToolStripMenuItem_Click);
            this.flpKarakteriPodesavanja.SizeChanged += new System.EventHandler(this.flpKarakteriPodesavanja_SizeChanged);
            this.cbProporcionalan2.Click += new System.EventHandler(this.cbProporcionalan2_Click);
            this.numPoslednjiKarakter2.ValueChanged += new System.EventHandler(this.numPoslednjiKarakter2_ValueChanged);
            this.rbCrtaj2.CheckedChanged += new System.EventHandler(this.rbCrtaj2_CheckedChanged);
            this.rbPomeri2.CheckedChanged += new System.EventHandler(this.rbPomeri2_CheckedChanged);
            this.cmbFontEncodings2.SelectedIndexChanged += new System.EventHandler(this.cmbFontEncodings2_SelectedIndexChanged);
            this.cmbFont2.SelectedIndexChanged += new System.EventHandler(this.cmbFont2_SelectedIndexChanged);
            this.numVisinaFonta2.ValueChanged += new System.EventHandler(this.numVisinaFonta2_ValueChanged);
            this.numSirinaFonta2.ValueChanged += new System.EventHandler(this.numSirinaFonta2_ValueChanged);
            this.btnPomeriGore2.Click += new System.EventHandler(this.btnPomeriGore2_Click);
            this.btnPomeriDole2.Click += new System.EventHandler(this.btnPomeriDole2_Click);
            this.btnPomeriLevo2.Click += new System.EventHandler(this.btnPomeriLevo2_Click);
            this.btnPomeriDesno2.Click += new System.EventHandler(this.btnPomeriDesno2_Click);
            this.btnPrihvatiPomeranjeFonta2.Click += new System.EventHandler(this.btnPrihvatiPomeranjeFonta2_Click);
            this.panelPreview2.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPreview2_Paint);
            this.panelPreview2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelPreview2_MouseDown);
            this.panelPreview2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelPreview2_MouseMove);
            this.flpKarakteri2.Scroll += new System.Windows.Forms.ScrollEventHandler(this.flpKarakteri2_Scroll);
            this.SaveFontToolStripMenuItem2.Click += new System.EventHandler(this.btnZapamti2_Click);
            this.SaveFontAsNewToolStripMenuItem2.Click += new System.EventHandler(this.saveAsToolStripMenuItem2_Click);
            this.RenameCurrentFontToolStripMenuItem2.Click += new System.EventHandler(this.renameCurrentFontToolStripMenuItem2_Click);
            this.DeleteCurrentFontToolStripMenuItem2.Click += new System.EventHandler(this.deleteCurrentFontToolStripMenuItem2_Click);
            this.ImportDntFontToolStripMenuItem2.Click += new System.EventHandler(this.importDntFontToolStripMenuItem2_Click);
            this.ImportWindowsFontToolStripMenuItem2.Click += new System.EventHandler(this.btnCrtajWindowsFont2_Click);
            this.ExportDntFontToolStripMenuItem2.Click += new System.EventHandler(this.exportDntFontToolStripMenuItem2_Click);
            this.CompareFontsToolStripMenuItem.CheckedChanged += new System.EventHandler(this.CompareFontsToolStripMenuItem_CheckedChanged);
            this.scrollFontsSimultaneouslyToolStripMenuItem.CheckedChanged += new System.EventHandler(this.scrollFontsSimultaneouslyToolStripMenuItem_CheckedChanged);
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FontEditorForma_FormClosing);
            this.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.FontEditorForma_GiveFeedback);
            this.panelFont.ResumeLayout(false);
            this.panelFont.PerformLayout();
            this.panelFont2.ResumeLayout(false);
            this.panelFont2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
