namespace DisplayStudio2017
{
    partial class DollarCommands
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
            this.labeltbKomanda = new System.Windows.Forms.Label();
            this.tbKomanda = new System.Windows.Forms.TextBox();
            this.labelnumStart = new System.Windows.Forms.Label();
            this.numStart = new System.Windows.Forms.NumericUpDown();
            this.labelnumNumber = new System.Windows.Forms.Label();
            this.numNumber = new System.Windows.Forms.NumericUpDown();
            this.labelnumStep = new System.Windows.Forms.Label();
            this.numStep = new System.Windows.Forms.NumericUpDown();
            this.labelnumFormat = new System.Windows.Forms.Label();
            this.numFormat = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFormat)).BeginInit();
            this.SuspendLayout();
            // 
            // labeltbKomanda
            // 
            this.labeltbKomanda.AutoSize = true;
            this.labeltbKomanda.Location = new System.Drawing.Point(12, 15);
            this.labeltbKomanda.Name = "labeltbKomanda";
            this.labeltbKomanda.Text = "Command:";
            // 
            // tbKomanda
            // 
            this.tbKomanda.Location = new System.Drawing.Point(120, 12);
            this.tbKomanda.Size = new System.Drawing.Size(130, 20);
            this.tbKomanda.Name = "tbKomanda";
            this.tbKomanda.TabIndex = 0;
            this.tbKomanda.Text = "$";
            // 
            // labelnumStart
            // 
            this.labelnumStart.AutoSize = true;
            this.labelnumStart.Location = new System.Drawing.Point(12, 43);
            this.labelnumStart.Name = "labelnumStart";
            this.labelnumStart.Text = "Start:";
            // 
            // numStart
            // 
            this.numStart.Location = new System.Drawing.Point(120, 40);
            this.numStart.Size = new System.Drawing.Size(130, 20);
            this.numStart.Name = "numStart";
            this.numStart.TabIndex = 1;
            this.numStart.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numStart.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numStart.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // labelnumNumber
            // 
            this.labelnumNumber.AutoSize = true;
            this.labelnumNumber.Location = new System.Drawing.Point(12, 71);
            this.labelnumNumber.Name = "labelnumNumber";
            this.labelnumNumber.Text = "Number:";
            // 
            // numNumber
            // 
            this.numNumber.Location = new System.Drawing.Point(120, 68);
            this.numNumber.Size = new System.Drawing.Size(130, 20);
            this.numNumber.Name = "numNumber";
            this.numNumber.TabIndex = 2;
            this.numNumber.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numNumber.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labelnumStep
            // 
            this.labelnumStep.AutoSize = true;
            this.labelnumStep.Location = new System.Drawing.Point(12, 99);
            this.labelnumStep.Name = "labelnumStep";
            this.labelnumStep.Text = "Step:";
            // 
            // numStep
            // 
            this.numStep.Location = new System.Drawing.Point(120, 96);
            this.numStep.Size = new System.Drawing.Size(130, 20);
            this.numStep.Name = "numStep";
            this.numStep.TabIndex = 3;
            this.numStep.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numStep.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numStep.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labelnumFormat
            // 
            this.labelnumFormat.AutoSize = true;
            this.labelnumFormat.Location = new System.Drawing.Point(12, 127);
            this.labelnumFormat.Name = "labelnumFormat";
            this.labelnumFormat.Text = "Format:";
            // 
            // numFormat
            // 
            this.numFormat.Location = new System.Drawing.Point(120, 124);
            this.numFormat.Size = new System.Drawing.Size(130, 20);
            this.numFormat.Name = "numFormat";
            this.numFormat.TabIndex = 4;
            this.numFormat.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numFormat.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numFormat.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(94, 156);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(175, 156);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DollarCommands
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(262, 192);
            this.Controls.Add(this.labeltbKomanda);
            this.Controls.Add(this.tbKomanda);
            this.Controls.Add(this.labelnumStart);
            this.Controls.Add(this.numStart);
            this.Controls.Add(this.labelnumNumber);
            this.Controls.Add(this.numNumber);
            this.Controls.Add(this.labelnumStep);
            this.Controls.Add(this.numStep);
            this.Controls.Add(this.labelnumFormat);
            this.Controls.Add(this.numFormat);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DollarCommands";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "$ Commands";
            ((System.ComponentModel.ISupportInitialize)(this.numStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFormat)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labeltbKomanda;
        private System.Windows.Forms.TextBox tbKomanda;
        private System.Windows.Forms.Label labelnumStart;
        private System.Windows.Forms.NumericUpDown numStart;
        private System.Windows.Forms.Label labelnumNumber;
        private System.Windows.Forms.NumericUpDown numNumber;
        private System.Windows.Forms.Label labelnumStep;
        private System.Windows.Forms.NumericUpDown numStep;
        private System.Windows.Forms.Label labelnumFormat;
        private System.Windows.Forms.NumericUpDown numFormat;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
