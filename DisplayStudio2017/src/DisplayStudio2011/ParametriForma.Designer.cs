using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;


namespace DisplayStudio2011
{
    /// <summary>
    /// Summary description for Parametri.
    /// </summary>
    public partial class ParametriForma : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private Button btnRefresh;
        private TextBox tbValue;
        private Button btnClose;
        private Label labelValue;
        private TextBox tbParameter;
        private Label labelParameter;
        private Label labelType;
        private TextBox tbType;
        private Button btnSetValue;
        private CheckBox cbHex;
        private Label labelNumber;
        private TextBox tbNumber;
        private ContextMenuStrip cms;
        private Label labelEditabile;
        private TextBox tbEditabile;
        private TreeListView tlvParametri;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private System.Windows.Forms.ImageList imageList1;
        private Button btnSaveParametersTablesToExcelTemplateFile;
        private Button btnSaveParametersToFile;
        private Button btnRestoreParametersFromFile;
        private Button btnWriteTable;

        public ParametriForma()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            Prevedi();
            if (Properties.Settings.Default.bEthernet)
            {
                this.Text = sParametersFrom + " " + Properties.Settings.Default.IPAddress;
            }
            else
            {
                this.Text = sParametersFrom + " " + Properties.Settings.Default.PortName;
            }
            Zadnjifolder = Properties.Settings.Default.Zadnjifolder;
            ExcelFajl = Properties.Settings.Default.ExcelFileName;

            if (Zadnjifolder.Length == 0 & ExcelFajl.Length == 0)
            {
                ExcelFajl = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\Template.xls";
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeListViewItemCollection.TreeListViewItemCollectionComparer treeListViewItemCollectionComparer1 = new System.Windows.Forms.TreeListViewItemCollection.TreeListViewItemCollectionComparer();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParametriForma));
            this.btnRefresh = new Button();
            this.tbValue = new TextBox();
            this.btnClose = new Button();
            this.labelValue = new Label();
            this.tbParameter = new TextBox();
            this.cms = new ContextMenuStrip(this.components);
            this.labelParameter = new Label();
            this.labelType = new Label();
            this.tbType = new TextBox();
            this.btnSetValue = new Button();
            this.cbHex = new CheckBox();
            this.labelNumber = new Label();
            this.tbNumber = new TextBox();
            this.labelEditabile = new Label();
            this.tbEditabile = new TextBox();
            this.tlvParametri = new TreeListView();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this.columnHeader6 = new ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnSaveParametersTablesToExcelTemplateFile = new Button();
            this.btnSaveParametersToFile = new Button();
            this.btnRestoreParametersFromFile = new Button();
            this.btnWriteTable = new Button();
            this.SuspendLayout();
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnRefresh.Location = new System.Drawing.Point(310, 461);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 6;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // tbValue
            // 
            this.tbValue.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.tbValue.Location = new System.Drawing.Point(406, 435);
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new System.Drawing.Size(104, 20);
            this.tbValue.TabIndex = 7;
            this.tbValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbValue_KeyPress);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnClose.Location = new System.Drawing.Point(561, 499);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // labelValue
            // 
            this.labelValue.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.labelValue.AutoSize = true;
            this.labelValue.Location = new System.Drawing.Point(435, 419);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(37, 13);
            this.labelValue.TabIndex = 9;
            this.labelValue.Text = "Value:";
            // 
            // tbParameter
            // 
            this.tbParameter.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.tbParameter.BackColor = System.Drawing.SystemColors.Control;
            this.tbParameter.ContextMenuStrip = this.cms;
            this.tbParameter.Location = new System.Drawing.Point(156, 435);
            this.tbParameter.Name = "tbParameter";
            this.tbParameter.Size = new System.Drawing.Size(229, 20);
            this.tbParameter.TabIndex = 10;
            this.tbParameter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbParameter_KeyPress);
            // 
            // cms
            // 
            this.cms.Name = "cms";
            this.cms.Size = new System.Drawing.Size(61, 4);
            // 
            // labelParameter
            // 
            this.labelParameter.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.labelParameter.AutoSize = true;
            this.labelParameter.Location = new System.Drawing.Point(235, 419);
            this.labelParameter.Name = "labelParameter";
            this.labelParameter.Size = new System.Drawing.Size(58, 13);
            this.labelParameter.TabIndex = 11;
            this.labelParameter.Text = "Parameter:";
            // 
            // labelType
            // 
            this.labelType.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.labelType.AutoSize = true;
            this.labelType.Location = new System.Drawing.Point(575, 419);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(34, 13);
            this.labelType.TabIndex = 12;
            this.labelType.Text = "Type:";
            // 
            // tbType
            // 
            this.tbType.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.tbType.BackColor = System.Drawing.SystemColors.Control;
            this.tbType.ContextMenuStrip = this.cms;
            this.tbType.Location = new System.Drawing.Point(564, 435);
            this.tbType.Name = "tbType";
            this.tbType.Size = new System.Drawing.Size(56, 20);
            this.tbType.TabIndex = 13;
            this.tbType.TextAlign = HorizontalAlignment.Center;
            this.tbType.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbType_KeyPress);
            // 
            // btnSetValue
            // 
            this.btnSetValue.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnSetValue.Location = new System.Drawing.Point(421, 461);
            this.btnSetValue.Name = "btnSetValue";
            this.btnSetValue.Size = new System.Drawing.Size(75, 23);
            this.btnSetValue.TabIndex = 14;
            this.btnSetValue.Text = "Change";
            this.btnSetValue.UseVisualStyleBackColor = true;
            this.btnSetValue.Click += new System.EventHandler(this.btnSetValue_Click);
            // 
            // cbHex
            // 
            this.cbHex.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cbHex.AutoSize = true;
            this.cbHex.Location = new System.Drawing.Point(188, 467);
            this.cbHex.Name = "cbHex";
            this.cbHex.Size = new System.Drawing.Size(79, 17);
            this.cbHex.TabIndex = 18;
            this.cbHex.Text = "Hex values";
            this.cbHex.UseVisualStyleBackColor = true;
            this.cbHex.CheckedChanged += new System.EventHandler(this.cbHex_CheckedChanged);
            // 
            // labelNumber
            // 
            this.labelNumber.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.labelNumber.AutoSize = true;
            this.labelNumber.Location = new System.Drawing.Point(38, 419);
            this.labelNumber.Name = "labelNumber";
            this.labelNumber.Size = new System.Drawing.Size(24, 13);
            this.labelNumber.TabIndex = 20;
            this.labelNumber.Text = "No:";
            // 
            // tbNumber
            // 
            this.tbNumber.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.tbNumber.BackColor = System.Drawing.SystemColors.Control;
            this.tbNumber.ContextMenuStrip = this.cms;
            this.tbNumber.Location = new System.Drawing.Point(34, 435);
            this.tbNumber.Name = "tbNumber";
            this.tbNumber.Size = new System.Drawing.Size(30, 20);
            this.tbNumber.TabIndex = 19;
            this.tbNumber.TextAlign = HorizontalAlignment.Center;
            this.tbNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbNumber_KeyPress);
            // 
            // labelEditabile
            // 
            this.labelEditabile.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.labelEditabile.AutoSize = true;
            this.labelEditabile.Location = new System.Drawing.Point(523, 419);
            this.labelEditabile.Name = "labelEditabile";
            this.labelEditabile.Size = new System.Drawing.Size(28, 13);
            this.labelEditabile.TabIndex = 22;
            this.labelEditabile.Text = "Edit:";
            // 
            // tbEditabile
            // 
            this.tbEditabile.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.tbEditabile.BackColor = System.Drawing.SystemColors.Control;
            this.tbEditabile.ContextMenuStrip = this.cms;
            this.tbEditabile.Location = new System.Drawing.Point(517, 435);
            this.tbEditabile.Name = "tbEditabile";
            this.tbEditabile.Size = new System.Drawing.Size(43, 20);
            this.tbEditabile.TabIndex = 21;
            this.tbEditabile.TextAlign = HorizontalAlignment.Center;
            this.tbEditabile.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbEditabile_KeyPress);
            // 
            // tlvParametri
            // 
            this.tlvParametri.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.tlvParametri.AutoArrange = false;
            this.tlvParametri.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            treeListViewItemCollectionComparer1.Column = 0;
            treeListViewItemCollectionComparer1.SortOrder = System.Windows.Forms.SortOrder.None;
            this.tlvParametri.Comparer = treeListViewItemCollectionComparer1;
            this.tlvParametri.HideSelection = false;
            this.tlvParametri.Location = new System.Drawing.Point(2, 3);
            this.tlvParametri.MultiSelect = false;
            this.tlvParametri.Name = "tlvParametri";
            this.tlvParametri.PlusMinusLineColor = System.Drawing.Color.Transparent;
            this.tlvParametri.Size = new System.Drawing.Size(634, 413);
            this.tlvParametri.SmallImageList = this.imageList1;
            this.tlvParametri.Sorting = System.Windows.Forms.SortOrder.None;
            this.tlvParametri.TabIndex = 23;
            this.tlvParametri.UseCompatibleStateImageBehavior = false;
            this.tlvParametri.UseXPHighlightStyle = false;
            this.tlvParametri.SelectedIndexChanged += new System.EventHandler(this.tlvParametri_SelectedIndexChanged);
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Name";
            this.columnHeader4.Width = 200;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Attribute";
            this.columnHeader5.Width = 100;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "525FLOP1.ICO");
            this.imageList1.Images.SetKeyName(1, "CLSDFOLD.ICO");
            this.imageList1.Images.SetKeyName(2, "OPENFOLD.ICO");
            this.imageList1.Images.SetKeyName(3, "NOTE12.ICO");
            // 
            // btnSaveParametersTablesToExcelTemplateFile
            // 
            this.btnSaveParametersTablesToExcelTemplateFile.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnSaveParametersTablesToExcelTemplateFile.Location = new System.Drawing.Point(170, 499);
            this.btnSaveParametersTablesToExcelTemplateFile.Name = "btnSaveParametersTablesToExcelTemplateFile";
            this.btnSaveParametersTablesToExcelTemplateFile.Size = new System.Drawing.Size(189, 23);
            this.btnSaveParametersTablesToExcelTemplateFile.TabIndex = 27;
            this.btnSaveParametersTablesToExcelTemplateFile.Text = "Save using template";
            this.btnSaveParametersTablesToExcelTemplateFile.UseVisualStyleBackColor = true;
            this.btnSaveParametersTablesToExcelTemplateFile.Click += new System.EventHandler(this.btnBrowseTemplateFile_Click);
            // 
            // btnSaveParametersToFile
            // 
            this.btnSaveParametersToFile.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnSaveParametersToFile.Location = new System.Drawing.Point(8, 499);
            this.btnSaveParametersToFile.Name = "btnSaveParametersToFile";
            this.btnSaveParametersToFile.Size = new System.Drawing.Size(75, 23);
            this.btnSaveParametersToFile.TabIndex = 26;
            this.btnSaveParametersToFile.Text = "Save";
            this.btnSaveParametersToFile.UseVisualStyleBackColor = true;
            this.btnSaveParametersToFile.Click += new System.EventHandler(this.btnSavetoFile_Click);
            // 
            // btnRestoreParametersFromFile
            // 
            this.btnRestoreParametersFromFile.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnRestoreParametersFromFile.Location = new System.Drawing.Point(89, 499);
            this.btnRestoreParametersFromFile.Name = "btnRestoreParametersFromFile";
            this.btnRestoreParametersFromFile.Size = new System.Drawing.Size(75, 23);
            this.btnRestoreParametersFromFile.TabIndex = 28;
            this.btnRestoreParametersFromFile.Text = "Restore";
            this.btnRestoreParametersFromFile.UseVisualStyleBackColor = true;
            this.btnRestoreParametersFromFile.Click += new System.EventHandler(this.btnRestoreParametersFromFile_Click);
            // 
            // btnWriteTable
            // 
            this.btnWriteTable.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnWriteTable.Location = new System.Drawing.Point(365, 499);
            this.btnWriteTable.Name = "btnWriteTable";
            this.btnWriteTable.Size = new System.Drawing.Size(75, 23);
            this.btnWriteTable.TabIndex = 30;
            this.btnWriteTable.Text = "Write table";
            this.btnWriteTable.UseVisualStyleBackColor = true;
            this.btnWriteTable.Click += new System.EventHandler(this.btnWriteTable_Click);
            // 
            // ParametriForma
            // 
            this.AcceptButton = this.btnSetValue;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(638, 524);
            this.Controls.Add(this.btnWriteTable);
            this.Controls.Add(this.tlvParametri);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.labelNumber);
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.btnSetValue);
            this.Controls.Add(this.labelParameter);
            this.Controls.Add(this.btnSaveParametersToFile);
            this.Controls.Add(this.tbParameter);
            this.Controls.Add(this.btnSaveParametersTablesToExcelTemplateFile);
            this.Controls.Add(this.tbNumber);
            this.Controls.Add(this.btnRestoreParametersFromFile);
            this.Controls.Add(this.labelEditabile);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.tbEditabile);
            this.Controls.Add(this.tbType);
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.cbHex);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParametriForma";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Parameters";
            this.Load += new System.EventHandler(this.ParametriForma_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Parametri_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
