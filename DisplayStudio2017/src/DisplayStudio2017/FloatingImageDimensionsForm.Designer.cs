namespace DisplayStudio2017
{
    partial class FloatingImageDimensionsForm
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
            this.labelnumWidth = new System.Windows.Forms.Label();
            this.numWidth = new System.Windows.Forms.NumericUpDown();
            this.labelnumHeight = new System.Windows.Forms.Label();
            this.numHeight = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
            this.SuspendLayout();
            // 
            // labelnumWidth
            // 
            this.labelnumWidth.AutoSize = true;
            this.labelnumWidth.Location = new System.Drawing.Point(12, 15);
            this.labelnumWidth.Name = "labelnumWidth";
            this.labelnumWidth.Text = "Width:";
            // 
            // numWidth
            // 
            this.numWidth.Location = new System.Drawing.Point(120, 12);
            this.numWidth.Size = new System.Drawing.Size(130, 20);
            this.numWidth.Name = "numWidth";
            this.numWidth.TabIndex = 0;
            this.numWidth.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numWidth.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numWidth.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // labelnumHeight
            // 
            this.labelnumHeight.AutoSize = true;
            this.labelnumHeight.Location = new System.Drawing.Point(12, 43);
            this.labelnumHeight.Name = "labelnumHeight";
            this.labelnumHeight.Text = "Height:";
            // 
            // numHeight
            // 
            this.numHeight.Location = new System.Drawing.Point(120, 40);
            this.numHeight.Size = new System.Drawing.Size(130, 20);
            this.numHeight.Name = "numHeight";
            this.numHeight.TabIndex = 1;
            this.numHeight.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numHeight.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numHeight.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(94, 72);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(175, 72);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FloatingImageDimensionsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(262, 108);
            this.Controls.Add(this.labelnumWidth);
            this.Controls.Add(this.numWidth);
            this.Controls.Add(this.labelnumHeight);
            this.Controls.Add(this.numHeight);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FloatingImageDimensionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Floating Image Dimensions";
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelnumWidth;
        private System.Windows.Forms.NumericUpDown numWidth;
        private System.Windows.Forms.Label labelnumHeight;
        private System.Windows.Forms.NumericUpDown numHeight;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
