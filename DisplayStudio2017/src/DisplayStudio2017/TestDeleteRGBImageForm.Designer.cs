namespace DisplayStudio2017
{
    partial class TestDeleteRGBImageForm
    {
        private void InitializeComponent()
        {
            this.lblType = new System.Windows.Forms.Label();
            this.numType = new System.Windows.Forms.NumericUpDown();
            this.lblIndex = new System.Windows.Forms.Label();
            this.numIndex = new System.Windows.Forms.NumericUpDown();
            this.btnDelete = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIndex)).BeginInit();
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
            // lblIndex
            // 
            this.lblIndex.AutoSize = true;
            this.lblIndex.Location = new System.Drawing.Point(125, 15);
            this.lblIndex.Name = "lblIndex";
            this.lblIndex.Text = "Index:";
            // 
            // numIndex
            // 
            this.numIndex.Location = new System.Drawing.Point(170, 13);
            this.numIndex.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numIndex.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numIndex.Name = "numIndex";
            this.numIndex.Size = new System.Drawing.Size(65, 20);
            this.numIndex.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(245, 11);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // TestDeleteRGBImageForm
            // 
            this.ClientSize = new System.Drawing.Size(332, 46);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.numType);
            this.Controls.Add(this.lblIndex);
            this.Controls.Add(this.numIndex);
            this.Controls.Add(this.btnDelete);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "TestDeleteRGBImageForm";
            this.Text = "Delete Image";
            ((System.ComponentModel.ISupportInitialize)(this.numType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIndex)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.NumericUpDown numType;
        private System.Windows.Forms.Label lblIndex;
        private System.Windows.Forms.NumericUpDown numIndex;
        private System.Windows.Forms.Button btnDelete;
    }
}
