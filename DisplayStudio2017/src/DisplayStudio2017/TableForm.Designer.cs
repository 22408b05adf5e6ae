namespace DisplayStudio2017
{
    partial class TableForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.dgvTable = new System.Windows.Forms.DataGridView();
            this.btnChangeCell = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnExportToExcel = new System.Windows.Forms.Button();
            this.btnChangeAll = new System.Windows.Forms.Button();
            this.btnEncoding = new System.Windows.Forms.Button();
            this.btnImportFromExcel = new System.Windows.Forms.Button();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblEncoding = new System.Windows.Forms.Label();
            this.lbEncoding = new System.Windows.Forms.Label();
            this.TestRangeGb = new System.Windows.Forms.GroupBox();
            this.GetFieldBtn = new System.Windows.Forms.Button();
            this.selectedRangeTb = new System.Windows.Forms.TextBox();
            this.addRangeBtn = new System.Windows.Forms.Button();
            this.toColumnTb = new System.Windows.Forms.NumericUpDown();
            this.toRowTb = new System.Windows.Forms.NumericUpDown();
            this.fromColumnTb = new System.Windows.Forms.NumericUpDown();
            this.fromRowTb = new System.Windows.Forms.NumericUpDown();
            this.ClearFromToBtn = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.changeFromToBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTable)).BeginInit();
            this.TestRangeGb.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toColumnTb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toRowTb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromColumnTb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromRowTb)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvTable
            // 
            this.dgvTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTable.Location = new System.Drawing.Point(12, 29);
            this.dgvTable.Name = "dgvTable";
            this.dgvTable.Size = new System.Drawing.Size(698, 198);
            this.dgvTable.TabIndex = 0;
            // 
            // btnChangeCell
            // 
            this.btnChangeCell.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnChangeCell.Location = new System.Drawing.Point(12, 250);
            this.btnChangeCell.Name = "btnChangeCell";
            this.btnChangeCell.Size = new System.Drawing.Size(75, 23);
            this.btnChangeCell.TabIndex = 1;
            this.btnChangeCell.Text = "Change";
            this.btnChangeCell.UseVisualStyleBackColor = true;
            this.btnChangeCell.Click += new System.EventHandler(this.btnChangeCell_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRefresh.Location = new System.Drawing.Point(174, 250);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnExportToExcel
            // 
            this.btnExportToExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExportToExcel.Location = new System.Drawing.Point(615, 250);
            this.btnExportToExcel.Name = "btnExportToExcel";
            this.btnExportToExcel.Size = new System.Drawing.Size(95, 23);
            this.btnExportToExcel.TabIndex = 3;
            this.btnExportToExcel.Text = "Export to Excel";
            this.btnExportToExcel.UseVisualStyleBackColor = true;
            this.btnExportToExcel.Click += new System.EventHandler(this.btExport_To_Excel_Click);
            // 
            // btnChangeAll
            // 
            this.btnChangeAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnChangeAll.Location = new System.Drawing.Point(93, 250);
            this.btnChangeAll.Name = "btnChangeAll";
            this.btnChangeAll.Size = new System.Drawing.Size(75, 23);
            this.btnChangeAll.TabIndex = 4;
            this.btnChangeAll.Text = "Change All";
            this.btnChangeAll.UseVisualStyleBackColor = true;
            this.btnChangeAll.Click += new System.EventHandler(this.btnChangeAll_Click_1);
            // 
            // btnEncoding
            // 
            this.btnEncoding.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEncoding.Location = new System.Drawing.Point(382, 250);
            this.btnEncoding.Name = "btnEncoding";
            this.btnEncoding.Size = new System.Drawing.Size(115, 23);
            this.btnEncoding.TabIndex = 5;
            this.btnEncoding.Text = "Change Encoding";
            this.btnEncoding.UseVisualStyleBackColor = true;
            this.btnEncoding.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnImportFromExcel
            // 
            this.btnImportFromExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImportFromExcel.Location = new System.Drawing.Point(503, 250);
            this.btnImportFromExcel.Name = "btnImportFromExcel";
            this.btnImportFromExcel.Size = new System.Drawing.Size(106, 23);
            this.btnImportFromExcel.TabIndex = 7;
            this.btnImportFromExcel.Text = "Import from Excel";
            this.btnImportFromExcel.UseVisualStyleBackColor = true;
            this.btnImportFromExcel.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(401, 231);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(243, 13);
            this.lblDescription.TabIndex = 8;
            this.lblDescription.Text = "* In Text fields \' ~ \' is a special \'new line\' character";
            // 
            // lblEncoding
            // 
            this.lblEncoding.AutoSize = true;
            this.lblEncoding.Location = new System.Drawing.Point(13, 10);
            this.lblEncoding.Name = "lblEncoding";
            this.lblEncoding.Size = new System.Drawing.Size(55, 13);
            this.lblEncoding.TabIndex = 9;
            this.lblEncoding.Text = "Encoding:";
            // 
            // lbEncoding
            // 
            this.lbEncoding.AutoSize = true;
            this.lbEncoding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbEncoding.ForeColor = System.Drawing.Color.Crimson;
            this.lbEncoding.Location = new System.Drawing.Point(90, 10);
            this.lbEncoding.Name = "lbEncoding";
            this.lbEncoding.Size = new System.Drawing.Size(34, 13);
            this.lbEncoding.TabIndex = 10;
            this.lbEncoding.Text = "ASCII";
            // 
            // TestRangeGb
            // 
            this.TestRangeGb.Controls.Add(this.GetFieldBtn);
            this.TestRangeGb.Controls.Add(this.selectedRangeTb);
            this.TestRangeGb.Controls.Add(this.addRangeBtn);
            this.TestRangeGb.Controls.Add(this.toColumnTb);
            this.TestRangeGb.Controls.Add(this.toRowTb);
            this.TestRangeGb.Controls.Add(this.fromColumnTb);
            this.TestRangeGb.Controls.Add(this.fromRowTb);
            this.TestRangeGb.Controls.Add(this.ClearFromToBtn);
            this.TestRangeGb.Controls.Add(this.label4);
            this.TestRangeGb.Controls.Add(this.label3);
            this.TestRangeGb.Controls.Add(this.label2);
            this.TestRangeGb.Controls.Add(this.label1);
            this.TestRangeGb.Controls.Add(this.changeFromToBtn);
            this.TestRangeGb.Location = new System.Drawing.Point(400, 351);
            this.TestRangeGb.Name = "TestRangeGb";
            this.TestRangeGb.Size = new System.Drawing.Size(306, 157);
            this.TestRangeGb.TabIndex = 11;
            this.TestRangeGb.TabStop = false;
            this.TestRangeGb.Text = "Test opcije:";
            // 
            // GetFieldBtn
            // 
            this.GetFieldBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.GetFieldBtn.Location = new System.Drawing.Point(226, 81);
            this.GetFieldBtn.Name = "GetFieldBtn";
            this.GetFieldBtn.Size = new System.Drawing.Size(65, 45);
            this.GetFieldBtn.TabIndex = 18;
            this.GetFieldBtn.Text = "Get Field";
            this.GetFieldBtn.UseVisualStyleBackColor = true;
            this.GetFieldBtn.Click += new System.EventHandler(this.GetFieldBtn_Click);
            // 
            // selectedRangeTb
            // 
            this.selectedRangeTb.Location = new System.Drawing.Point(0, 131);
            this.selectedRangeTb.Name = "selectedRangeTb";
            this.selectedRangeTb.Size = new System.Drawing.Size(300, 20);
            this.selectedRangeTb.TabIndex = 17;
            // 
            // addRangeBtn
            // 
            this.addRangeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addRangeBtn.Location = new System.Drawing.Point(156, 80);
            this.addRangeBtn.Name = "addRangeBtn";
            this.addRangeBtn.Size = new System.Drawing.Size(64, 46);
            this.addRangeBtn.TabIndex = 16;
            this.addRangeBtn.Text = "Add Selection";
            this.addRangeBtn.UseVisualStyleBackColor = true;
            this.addRangeBtn.Click += new System.EventHandler(this.addRangeBtn_Click);
            // 
            // toColumnTb
            // 
            this.toColumnTb.Location = new System.Drawing.Point(239, 48);
            this.toColumnTb.Name = "toColumnTb";
            this.toColumnTb.Size = new System.Drawing.Size(34, 20);
            this.toColumnTb.TabIndex = 15;
            // 
            // toRowTb
            // 
            this.toRowTb.Location = new System.Drawing.Point(128, 48);
            this.toRowTb.Name = "toRowTb";
            this.toRowTb.Size = new System.Drawing.Size(34, 20);
            this.toRowTb.TabIndex = 14;
            // 
            // fromColumnTb
            // 
            this.fromColumnTb.Location = new System.Drawing.Point(239, 24);
            this.fromColumnTb.Name = "fromColumnTb";
            this.fromColumnTb.Size = new System.Drawing.Size(34, 20);
            this.fromColumnTb.TabIndex = 13;
            // 
            // fromRowTb
            // 
            this.fromRowTb.Location = new System.Drawing.Point(128, 24);
            this.fromRowTb.Name = "fromRowTb";
            this.fromRowTb.Size = new System.Drawing.Size(34, 20);
            this.fromRowTb.TabIndex = 12;
            // 
            // ClearFromToBtn
            // 
            this.ClearFromToBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ClearFromToBtn.Location = new System.Drawing.Point(85, 80);
            this.ClearFromToBtn.Name = "ClearFromToBtn";
            this.ClearFromToBtn.Size = new System.Drawing.Size(65, 45);
            this.ClearFromToBtn.TabIndex = 11;
            this.ClearFromToBtn.Text = "Clear";
            this.ClearFromToBtn.UseVisualStyleBackColor = true;
            this.ClearFromToBtn.Click += new System.EventHandler(this.ClearFromToBtn_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(168, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "and column:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(89, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(39, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "to row:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(168, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "and column:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(122, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Set table fields from row:";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // changeFromToBtn
            // 
            this.changeFromToBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.changeFromToBtn.Location = new System.Drawing.Point(4, 79);
            this.changeFromToBtn.Name = "changeFromToBtn";
            this.changeFromToBtn.Size = new System.Drawing.Size(75, 46);
            this.changeFromToBtn.TabIndex = 2;
            this.changeFromToBtn.Text = "Make changes";
            this.changeFromToBtn.UseVisualStyleBackColor = true;
            this.changeFromToBtn.Click += new System.EventHandler(this.changeFromToBtn_Click);
            // 
            // TableForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(718, 279);
            this.Controls.Add(this.TestRangeGb);
            this.Controls.Add(this.lbEncoding);
            this.Controls.Add(this.lblEncoding);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.btnImportFromExcel);
            this.Controls.Add(this.btnEncoding);
            this.Controls.Add(this.btnChangeAll);
            this.Controls.Add(this.btnExportToExcel);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnChangeCell);
            this.Controls.Add(this.dgvTable);
            this.Name = "TableForm";
            this.ShowIcon = false;
            this.Text = "Table";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TableForm_FormClosing);
            this.Load += new System.EventHandler(this.TableForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTable)).EndInit();
            this.TestRangeGb.ResumeLayout(false);
            this.TestRangeGb.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toColumnTb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toRowTb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromColumnTb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromRowTb)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.DataGridView dgvTable;
        private System.Windows.Forms.Button btnChangeCell;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnExportToExcel;
        private System.Windows.Forms.Button btnChangeAll;
        private System.Windows.Forms.Button btnEncoding;
        private System.Windows.Forms.Button btnImportFromExcel;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblEncoding;
        private System.Windows.Forms.Label lbEncoding;
        private System.Windows.Forms.GroupBox TestRangeGb;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button changeFromToBtn;
        private System.Windows.Forms.Button ClearFromToBtn;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown toColumnTb;
        private System.Windows.Forms.NumericUpDown toRowTb;
        private System.Windows.Forms.NumericUpDown fromColumnTb;
        private System.Windows.Forms.NumericUpDown fromRowTb;
        private System.Windows.Forms.TextBox selectedRangeTb;
        private System.Windows.Forms.Button addRangeBtn;
        private System.Windows.Forms.Button GetFieldBtn;
    }
}
