/*
 * Declares four of the form's controls and builds its layout. tlvParameters is added to Controls
 * before the docked panels and the menu, so it fills only the space they leave.
 */
namespace DisplayStudio2017
{
    public partial class ParametriForma_v2
    {
        private System.Windows.Forms.ToolStripMenuItem encodingToolStripMenuItem;
        private System.Windows.Forms.FlowLayoutPanel flpSearch;
        private System.Windows.Forms.TableLayoutPanel tlpParameter;
        private System.Windows.Forms.Button btnWriteTable;

        /// <summary>
        /// Builds the form: the menu, the search row, the parameter tree (tlvParameters, whose
        /// columns are added when parameters arrive) and, below it, the selected parameter with
        /// the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveParametersToTextFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.encodingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flpSearch = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSearch = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.tlvParameters = new BrightIdeasSoftware.TreeListView();
            this.tlpParameter = new System.Windows.Forms.TableLayoutPanel();
            this.labelNumber = new System.Windows.Forms.Label();
            this.tbNumber = new System.Windows.Forms.TextBox();
            this.labelParameter = new System.Windows.Forms.Label();
            this.tbParameter = new System.Windows.Forms.TextBox();
            this.labelValue = new System.Windows.Forms.Label();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.labelType = new System.Windows.Forms.Label();
            this.tbType = new System.Windows.Forms.TextBox();
            this.labelEditabile = new System.Windows.Forms.Label();
            this.tbEditabile = new System.Windows.Forms.TextBox();
            this.cbHex = new System.Windows.Forms.CheckBox();
            this.btnSetValue = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnViewTable = new System.Windows.Forms.Button();
            this.btnWriteTable = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            this.flpSearch.SuspendLayout();
            this.tlpParameter.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToExcelToolStripMenuItem,
            this.saveAllToolStripMenuItem,
            this.saveParametersToTextFileToolStripMenuItem,
            this.encodingToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "File";
            this.exportToExcelToolStripMenuItem.Name = "exportToExcelToolStripMenuItem";
            this.exportToExcelToolStripMenuItem.Text = "Export parameters to Excel...";
            this.saveAllToolStripMenuItem.Name = "saveAllToolStripMenuItem";
            this.saveAllToolStripMenuItem.Text = "Save parameters and tables to Excel...";
            this.saveParametersToTextFileToolStripMenuItem.Name = "saveParametersToTextFileToolStripMenuItem";
            this.saveParametersToTextFileToolStripMenuItem.Text = "Save parameters to text file...";
            this.encodingToolStripMenuItem.Name = "encodingToolStripMenuItem";
            this.encodingToolStripMenuItem.Text = "Encoding...";
            // 
            // flpSearch
            // 
            this.flpSearch.AutoSize = true;
            this.flpSearch.Controls.Add(this.lblSearch);
            this.flpSearch.Controls.Add(this.textBox1);
            this.flpSearch.Controls.Add(this.button3);
            this.flpSearch.Controls.Add(this.button2);
            this.flpSearch.Controls.Add(this.button1);
            this.flpSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpSearch.Name = "flpSearch";
            this.lblSearch.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSearch.AutoSize = true;
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Text = "Search:";
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(200, 20);
            this.button3.Name = "button3";
            this.button3.Text = "Clear";
            this.button2.Name = "button2";
            this.button2.Text = "Expand all";
            this.button1.Name = "button1";
            this.button1.Text = "Collapse all";
            // 
            // tlvParameters
            // 
            this.tlvParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlvParameters.FullRowSelect = true;
            this.tlvParameters.HideSelection = false;
            this.tlvParameters.MultiSelect = false;
            this.tlvParameters.Name = "tlvParameters";
            this.tlvParameters.View = System.Windows.Forms.View.Details;
            // 
            // tlpParameter: the selected parameter and the buttons
            // 
            this.tlpParameter.AutoSize = true;
            this.tlpParameter.ColumnCount = 6;
            this.tlpParameter.Controls.Add(this.labelNumber, 0, 0);
            this.tlpParameter.Controls.Add(this.tbNumber, 0, 1);
            this.tlpParameter.Controls.Add(this.labelParameter, 1, 0);
            this.tlpParameter.Controls.Add(this.tbParameter, 1, 1);
            this.tlpParameter.Controls.Add(this.labelValue, 2, 0);
            this.tlpParameter.Controls.Add(this.tbValue, 2, 1);
            this.tlpParameter.Controls.Add(this.labelType, 3, 0);
            this.tlpParameter.Controls.Add(this.tbType, 3, 1);
            this.tlpParameter.Controls.Add(this.labelEditabile, 4, 0);
            this.tlpParameter.Controls.Add(this.tbEditabile, 4, 1);
            this.tlpParameter.Controls.Add(this.cbHex, 5, 1);
            this.tlpParameter.Controls.Add(this.btnSetValue, 0, 2);
            this.tlpParameter.Controls.Add(this.btnRefresh, 1, 2);
            this.tlpParameter.Controls.Add(this.btnViewTable, 2, 2);
            this.tlpParameter.Controls.Add(this.btnWriteTable, 3, 2);
            this.tlpParameter.Controls.Add(this.btnClose, 5, 2);
            this.tlpParameter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tlpParameter.Name = "tlpParameter";
            this.tlpParameter.RowCount = 3;
            this.labelNumber.AutoSize = true;
            this.labelNumber.Name = "labelNumber";
            this.labelNumber.Text = "No";
            this.tbNumber.Name = "tbNumber";
            this.tbNumber.Size = new System.Drawing.Size(60, 20);
            this.labelParameter.AutoSize = true;
            this.labelParameter.Name = "labelParameter";
            this.labelParameter.Text = "Parameter";
            this.tbParameter.Name = "tbParameter";
            this.tbParameter.Size = new System.Drawing.Size(200, 20);
            this.labelValue.AutoSize = true;
            this.labelValue.Name = "labelValue";
            this.labelValue.Text = "Value";
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new System.Drawing.Size(150, 20);
            this.labelType.AutoSize = true;
            this.labelType.Name = "labelType";
            this.labelType.Text = "Type";
            this.tbType.Name = "tbType";
            this.tbType.Size = new System.Drawing.Size(80, 20);
            this.labelEditabile.AutoSize = true;
            this.labelEditabile.Name = "labelEditabile";
            this.labelEditabile.Text = "Editable";
            this.tbEditabile.Name = "tbEditabile";
            this.tbEditabile.Size = new System.Drawing.Size(50, 20);
            this.cbHex.AutoSize = true;
            this.cbHex.Name = "cbHex";
            this.cbHex.Text = "Hex";
            this.btnSetValue.Name = "btnSetValue";
            this.btnSetValue.Text = "Set value";
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Text = "Refresh";
            this.btnViewTable.Enabled = false;
            this.btnViewTable.Name = "btnViewTable";
            this.btnViewTable.Text = "View table";
            this.btnWriteTable.Name = "btnWriteTable";
            this.btnWriteTable.Text = "Write table";
            this.btnClose.Name = "btnClose";
            this.btnClose.Text = "Close";
            // 
            // ParametriForma_v2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 600);
            this.Controls.Add(this.tlvParameters);
            this.Controls.Add(this.tlpParameter);
            this.Controls.Add(this.flpSearch);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "ParametriForma_v2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Parameters";
            this.exportToExcelToolStripMenuItem.Click += new System.EventHandler(this.exportToExcelToolStripMenuItem_Click);
            this.saveAllToolStripMenuItem.Click += new System.EventHandler(this.saveAllToolStripMenuItem_Click);
            this.saveParametersToTextFileToolStripMenuItem.Click += new System.EventHandler(this.saveParametersToTextFileToolStripMenuItem_Click);
            this.encodingToolStripMenuItem.Click += new System.EventHandler(this.encodingToolStripMenuItem_Click);
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.button3.Click += new System.EventHandler(this.button3_Click);
            this.button2.Click += new System.EventHandler(this.button2_Click);
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.tlvParameters.SelectedIndexChanged += new System.EventHandler(this.tlvParameters_SelectedIndexChanged);
            this.tlvParameters.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tlvParameters_KeyPress);
            this.tbNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbNumber_KeyPress);
            this.tbParameter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbParameter_KeyPress);
            this.tbValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbValue_KeyPress);
            this.tbType.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbType_KeyPress);
            this.tbEditabile.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbEditabile_KeyPress);
            this.cbHex.CheckedChanged += new System.EventHandler(this.cbHex_CheckedChanged);
            this.btnSetValue.Click += new System.EventHandler(this.btnSetValue_Click);
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            this.btnViewTable.Click += new System.EventHandler(this.btnViewTable_Click);
            this.btnWriteTable.Click += new System.EventHandler(this.btnWriteTable_Click);
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.Load += new System.EventHandler(this.ParametriForma_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Parametri_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.flpSearch.ResumeLayout(false);
            this.flpSearch.PerformLayout();
            this.tlpParameter.ResumeLayout(false);
            this.tlpParameter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
