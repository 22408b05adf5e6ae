namespace DisplayStudio2017
{
    partial class MemDumpForm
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
            this.labelnumFirst = new System.Windows.Forms.Label();
            this.numFirst = new System.Windows.Forms.NumericUpDown();
            this.labelnumCount = new System.Windows.Forms.Label();
            this.numCount = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numFirst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCount)).BeginInit();
            this.SuspendLayout();
            // 
            // labelnumFirst
            // 
            this.labelnumFirst.AutoSize = true;
            this.labelnumFirst.Location = new System.Drawing.Point(12, 15);
            this.labelnumFirst.Name = "labelnumFirst";
            this.labelnumFirst.Text = "First record:";
            // 
            // numFirst
            // 
            this.numFirst.Location = new System.Drawing.Point(120, 12);
            this.numFirst.Size = new System.Drawing.Size(130, 20);
            this.numFirst.Name = "numFirst";
            this.numFirst.TabIndex = 0;
            this.numFirst.Maximum = new decimal(new int[] { 16777215, 0, 0, 0 });
            this.numFirst.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numFirst.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // labelnumCount
            // 
            this.labelnumCount.AutoSize = true;
            this.labelnumCount.Location = new System.Drawing.Point(12, 43);
            this.labelnumCount.Name = "labelnumCount";
            this.labelnumCount.Text = "Number of records:";
            // 
            // numCount
            // 
            this.numCount.Location = new System.Drawing.Point(120, 40);
            this.numCount.Size = new System.Drawing.Size(130, 20);
            this.numCount.Name = "numCount";
            this.numCount.TabIndex = 1;
            this.numCount.Maximum = new decimal(new int[] { 16777215, 0, 0, 0 });
            this.numCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(94, 72);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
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
            // MemDumpForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(262, 108);
            this.Controls.Add(this.labelnumFirst);
            this.Controls.Add(this.numFirst);
            this.Controls.Add(this.labelnumCount);
            this.Controls.Add(this.numCount);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MemDumpForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Memory Dump";
            ((System.ComponentModel.ISupportInitialize)(this.numFirst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelnumFirst;
        private System.Windows.Forms.NumericUpDown numFirst;
        private System.Windows.Forms.Label labelnumCount;
        private System.Windows.Forms.NumericUpDown numCount;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
