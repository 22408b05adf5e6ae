namespace DisplayStudio2017
{
    partial class UpisTabele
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

        private void InitializeComponent()
        {
            this.lblExcelFajl = new System.Windows.Forms.Label();
            this.labelTabelaUredjaj = new System.Windows.Forms.Label();
            this.cmbTabelaUredjaj = new System.Windows.Forms.ComboBox();
            this.labelListExcel = new System.Windows.Forms.Label();
            this.cmbListExcel = new System.Windows.Forms.ComboBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnUpisi = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblExcelFajl
            // 
            this.lblExcelFajl.AutoEllipsis = true;
            this.lblExcelFajl.Location = new System.Drawing.Point(12, 9);
            this.lblExcelFajl.Name = "lblExcelFajl";
            this.lblExcelFajl.Size = new System.Drawing.Size(300, 13);
            // 
            // labelTabelaUredjaj
            // 
            this.labelTabelaUredjaj.AutoSize = true;
            this.labelTabelaUredjaj.Location = new System.Drawing.Point(12, 37);
            this.labelTabelaUredjaj.Name = "labelTabelaUredjaj";
            this.labelTabelaUredjaj.Text = "Device table:";
            // 
            // cmbTabelaUredjaj
            // 
            this.cmbTabelaUredjaj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTabelaUredjaj.Location = new System.Drawing.Point(112, 34);
            this.cmbTabelaUredjaj.Name = "cmbTabelaUredjaj";
            this.cmbTabelaUredjaj.Size = new System.Drawing.Size(200, 21);
            this.cmbTabelaUredjaj.TabIndex = 0;
            this.cmbTabelaUredjaj.SelectedIndexChanged += new System.EventHandler(this.cmbTabelaUredjaj_SelectedIndexChanged);
            // 
            // labelListExcel
            // 
            this.labelListExcel.AutoSize = true;
            this.labelListExcel.Location = new System.Drawing.Point(12, 64);
            this.labelListExcel.Name = "labelListExcel";
            this.labelListExcel.Text = "Excel sheet:";
            // 
            // cmbListExcel
            // 
            this.cmbListExcel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbListExcel.Location = new System.Drawing.Point(112, 61);
            this.cmbListExcel.Name = "cmbListExcel";
            this.cmbListExcel.Size = new System.Drawing.Size(200, 21);
            this.cmbListExcel.TabIndex = 1;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 92);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(300, 13);
            // 
            // btnUpisi
            // 
            this.btnUpisi.Location = new System.Drawing.Point(156, 115);
            this.btnUpisi.Name = "btnUpisi";
            this.btnUpisi.Size = new System.Drawing.Size(75, 23);
            this.btnUpisi.TabIndex = 2;
            this.btnUpisi.Text = "Write";
            this.btnUpisi.UseVisualStyleBackColor = true;
            this.btnUpisi.Click += new System.EventHandler(this.btnUpisi_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(237, 115);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // UpisTabele
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 150);
            this.Controls.Add(this.lblExcelFajl);
            this.Controls.Add(this.labelTabelaUredjaj);
            this.Controls.Add(this.cmbTabelaUredjaj);
            this.Controls.Add(this.labelListExcel);
            this.Controls.Add(this.cmbListExcel);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnUpisi);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpisTabele";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Write Table";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblExcelFajl;
        private System.Windows.Forms.Label labelTabelaUredjaj;
        public System.Windows.Forms.ComboBox cmbTabelaUredjaj;
        private System.Windows.Forms.Label labelListExcel;
        private System.Windows.Forms.ComboBox cmbListExcel;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnUpisi;
        private System.Windows.Forms.Button btnClose;
    }
}
