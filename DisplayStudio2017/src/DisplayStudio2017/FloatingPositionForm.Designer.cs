namespace DisplayStudio2017
{
    partial class FloatingPositionForm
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
            this.labelnumX = new System.Windows.Forms.Label();
            this.numX = new System.Windows.Forms.NumericUpDown();
            this.labelnumY = new System.Windows.Forms.Label();
            this.numY = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numY)).BeginInit();
            this.SuspendLayout();
            // 
            // labelnumX
            // 
            this.labelnumX.AutoSize = true;
            this.labelnumX.Location = new System.Drawing.Point(12, 15);
            this.labelnumX.Name = "labelnumX";
            this.labelnumX.Text = "X:";
            // 
            // numX
            // 
            this.numX.Location = new System.Drawing.Point(120, 12);
            this.numX.Size = new System.Drawing.Size(130, 20);
            this.numX.Name = "numX";
            this.numX.TabIndex = 0;
            this.numX.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numX.Minimum = new decimal(new int[] { 65535, 0, 0, -2147483648 });
            this.numX.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // labelnumY
            // 
            this.labelnumY.AutoSize = true;
            this.labelnumY.Location = new System.Drawing.Point(12, 43);
            this.labelnumY.Name = "labelnumY";
            this.labelnumY.Text = "Y:";
            // 
            // numY
            // 
            this.numY.Location = new System.Drawing.Point(120, 40);
            this.numY.Size = new System.Drawing.Size(130, 20);
            this.numY.Name = "numY";
            this.numY.TabIndex = 1;
            this.numY.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numY.Minimum = new decimal(new int[] { 65535, 0, 0, -2147483648 });
            this.numY.Value = new decimal(new int[] { 0, 0, 0, 0 });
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
            // FloatingPositionForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(262, 108);
            this.Controls.Add(this.labelnumX);
            this.Controls.Add(this.numX);
            this.Controls.Add(this.labelnumY);
            this.Controls.Add(this.numY);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FloatingPositionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Floating Position";
            ((System.ComponentModel.ISupportInitialize)(this.numX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numY)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelnumX;
        private System.Windows.Forms.NumericUpDown numX;
        private System.Windows.Forms.Label labelnumY;
        private System.Windows.Forms.NumericUpDown numY;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
