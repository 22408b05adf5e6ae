namespace DisplayStudio2011
{
    partial class FontEditorForma
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.FontDialog fontDialog1;
        private System.Windows.Forms.FlowLayoutPanel flpKarakteriPodesavanja;
        private System.Windows.Forms.Panel panelKarakteriPodesavanja;
        private System.Windows.Forms.Label lFont;
        private System.Windows.Forms.Label lEncoding;
        public System.Windows.Forms.ComboBox cmbFontEncodings;
        private System.Windows.Forms.Label lLastCharacter;
        public System.Windows.Forms.ComboBox cmbFont;
        private System.Windows.Forms.NumericUpDown numPoslednjiKarakter;
        private System.Windows.Forms.GroupBox gbShiftCharacters;
        private System.Windows.Forms.Button btnPrihvatiPomeranjeFonta;
        private System.Windows.Forms.Button btnPomeriDole;
        private System.Windows.Forms.Button btnPomeriDesno;
        private System.Windows.Forms.Button btnPomeriLevo;
        private System.Windows.Forms.Button btnPomeriGore;
        private System.Windows.Forms.CheckBox cbProporcionalan;
        private System.Windows.Forms.NumericUpDown numSirinaFonta;
        private System.Windows.Forms.Label lCharacterHeight;
        private System.Windows.Forms.NumericUpDown numVisinaFonta;
        private System.Windows.Forms.Label lCharacterWidth;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.FlowLayoutPanel flpKarakteri;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.RadioButton rbCrtaj;
        private System.Windows.Forms.RadioButton rbPomeri;
        private System.Windows.Forms.GroupBox gbWidestCharacter;
        private System.Windows.Forms.Label lWidestCharacterHeight;
        private System.Windows.Forms.Label lWidestCharacterWidth;
        private System.Windows.Forms.Label lWidestWidth;
        private System.Windows.Forms.Label lWidestPosition;
        private System.Windows.Forms.GroupBox gbFont;
        private System.Windows.Forms.GroupBox gbCharacter;
        private System.Windows.Forms.Label lWidestName;
        private System.Windows.Forms.Label lWidestCharacterName;
        private System.Windows.Forms.FlowLayoutPanel flpKarakteriPodesavanja2;
        private System.Windows.Forms.Panel panelKarakteriPodesavanja2;
        private System.Windows.Forms.GroupBox gbFont2;
        private System.Windows.Forms.Label lFont2;
        private System.Windows.Forms.CheckBox cbProporcionalan2;
        private System.Windows.Forms.GroupBox gbWidestCharacter2;
        private System.Windows.Forms.Label lWidestName2;
        private System.Windows.Forms.Label lWidestCharacterName2;
        private System.Windows.Forms.Label lWidestPosition2;
        private System.Windows.Forms.Label lWidestWidth2;
        private System.Windows.Forms.Label lWidestCharacterHeight2;
        private System.Windows.Forms.Label lWidestCharacterWidth2;
        private System.Windows.Forms.NumericUpDown numPoslednjiKarakter2;
        public System.Windows.Forms.ComboBox cmbFont2;
        private System.Windows.Forms.Label lEncoding2;
        private System.Windows.Forms.Label lLastCharacter2;
        public System.Windows.Forms.ComboBox cmbFontEncodings2;
        private System.Windows.Forms.GroupBox gbCharacter2;
        private System.Windows.Forms.GroupBox gbShiftCharacters2;
        private System.Windows.Forms.Button btnPrihvatiPomeranjeFonta2;
        private System.Windows.Forms.Button btnPomeriDole2;
        private System.Windows.Forms.Button btnPomeriDesno2;
        private System.Windows.Forms.Button btnPomeriLevo2;
        private System.Windows.Forms.Button btnPomeriGore2;
        private System.Windows.Forms.RadioButton rbCrtaj2;
        private System.Windows.Forms.RadioButton rbPomeri2;
        private System.Windows.Forms.Label lCharacterWidth2;
        private System.Windows.Forms.NumericUpDown numVisinaFonta2;
        private System.Windows.Forms.Label lCharacterHeight2;
        private System.Windows.Forms.NumericUpDown numSirinaFonta2;
        private System.Windows.Forms.Panel panelPreview2;
        private System.Windows.Forms.FlowLayoutPanel flpKarakteri2;
        private System.Windows.Forms.Panel panelFont;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem FontFiletoolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem CompareFontsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SaveFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SaveFontAsNewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RenameCurrentFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DeleteCurrentFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ImportDntFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ImportWindowsFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExportDntFontToolStripMenuItem;
        private System.Windows.Forms.Panel panelFont2;
        private System.Windows.Forms.MenuStrip menuStrip2;
        private System.Windows.Forms.ToolStripMenuItem FontFiletoolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem SaveFontToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem SaveFontAsNewToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem RenameCurrentFontToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem DeleteCurrentFontToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem ImportDntFontToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem ImportWindowsFontToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem ExportDntFontToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scrollFontsSimultaneouslyToolStripMenuItem;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel10;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel9;
    }
}
