namespace DisplayStudio2017
{
    partial class TestListFilesForm
    {
        private void InitializeComponent()
        {
            this.lblType = new System.Windows.Forms.Label();
            this.numType = new System.Windows.Forms.NumericUpDown();
            this.btnList = new System.Windows.Forms.Button();
            this.lvFiles = new System.Windows.Forms.ListView();
            ((System.ComponentModel.ISupportInitialize)(this.numType)).BeginInit();
            this.SuspendLayout();
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(12, 15);
            this.lblType.Name = "lblType";
            this.lblType.Text = "Type:";
            // 
            // numType
            // 
            this.numType.Location = new System.Drawing.Point(60, 13);
            this.numType.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numType.Name = "numType";
            this.numType.Size = new System.Drawing.Size(55, 20);
            this.numType.Value = new decimal(new int[] { 22, 0, 0, 0 });
            // 
            // btnList
            // 
            this.btnList.Location = new System.Drawing.Point(125, 11);
            this.btnList.Name = "btnList";
            this.btnList.Size = new System.Drawing.Size(75, 23);
            this.btnList.Text = "List";
            this.btnList.UseVisualStyleBackColor = true;
            this.btnList.Click += new System.EventHandler(this.btnList_Click);
            // 
            // lvFiles
            // 
            this.lvFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvFiles.Columns.Add("#", 40);
            this.lvFiles.Columns.Add("Name", 140);
            this.lvFiles.Columns.Add("Type", 45);
            this.lvFiles.Columns.Add("Address", 60);
            this.lvFiles.Columns.Add("Length", 70);
            this.lvFiles.Columns.Add("Size", 70);
            this.lvFiles.Columns.Add("Frames", 55);
            this.lvFiles.FullRowSelect = true;
            this.lvFiles.Location = new System.Drawing.Point(12, 42);
            this.lvFiles.Name = "lvFiles";
            this.lvFiles.Size = new System.Drawing.Size(500, 250);
            this.lvFiles.View = System.Windows.Forms.View.Details;
            // 
            // TestListFilesForm
            // 
            this.ClientSize = new System.Drawing.Size(524, 304);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.numType);
            this.Controls.Add(this.btnList);
            this.Controls.Add(this.lvFiles);
            this.Name = "TestListFilesForm";
            this.Text = "List Files";
            ((System.ComponentModel.ISupportInitialize)(this.numType)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.NumericUpDown numType;
        private System.Windows.Forms.Button btnList;
        private System.Windows.Forms.ListView lvFiles;
    }
}
