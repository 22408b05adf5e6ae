namespace DisplayStudio2017
{
    partial class ProtocolSettings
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
            this.labelU_RetNum = new System.Windows.Forms.Label();
            this.numU_RetNum = new System.Windows.Forms.NumericUpDown();
            this.labelU_RetTimer = new System.Windows.Forms.Label();
            this.numU_RetTimer = new System.Windows.Forms.NumericUpDown();
            this.labelT_RetNum = new System.Windows.Forms.Label();
            this.numT_RetNum = new System.Windows.Forms.NumericUpDown();
            this.labelT_RetTimer = new System.Windows.Forms.Label();
            this.numT_RetTimer = new System.Windows.Forms.NumericUpDown();
            this.labelS_RetNum = new System.Windows.Forms.Label();
            this.numS_RetNum = new System.Windows.Forms.NumericUpDown();
            this.labelS_RetTimer = new System.Windows.Forms.Label();
            this.numS_RetTimer = new System.Windows.Forms.NumericUpDown();
            this.labelS_ShortTimer = new System.Windows.Forms.Label();
            this.numS_ShortTimer = new System.Windows.Forms.NumericUpDown();
            this.labelWrite_File_Delay = new System.Windows.Forms.Label();
            this.numWrite_File_Delay = new System.Windows.Forms.NumericUpDown();
            this.labelWrite_table_Delay = new System.Windows.Forms.Label();
            this.numWrite_table_Delay = new System.Windows.Forms.NumericUpDown();
            this.labelTCP_Delay = new System.Windows.Forms.Label();
            this.numTCP_Delay = new System.Windows.Forms.NumericUpDown();
            this.cbWrite_Delay_On = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numU_RetNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numU_RetTimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numT_RetNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numT_RetTimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numS_RetNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numS_RetTimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numS_ShortTimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWrite_File_Delay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWrite_table_Delay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTCP_Delay)).BeginInit();
            this.SuspendLayout();
            // 
            // labelU_RetNum
            // 
            this.labelU_RetNum.AutoSize = true;
            this.labelU_RetNum.Location = new System.Drawing.Point(12, 14);
            this.labelU_RetNum.Name = "labelU_RetNum";
            this.labelU_RetNum.Text = "UDP retries";
            // 
            // numU_RetNum
            // 
            this.numU_RetNum.Location = new System.Drawing.Point(170, 12);
            this.numU_RetNum.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numU_RetNum.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numU_RetNum.Name = "numU_RetNum";
            this.numU_RetNum.Size = new System.Drawing.Size(80, 20);
            this.numU_RetNum.TabIndex = 0;
            // 
            // labelU_RetTimer
            // 
            this.labelU_RetTimer.AutoSize = true;
            this.labelU_RetTimer.Location = new System.Drawing.Point(12, 40);
            this.labelU_RetTimer.Name = "labelU_RetTimer";
            this.labelU_RetTimer.Text = "UDP timeout [ms]";
            // 
            // numU_RetTimer
            // 
            this.numU_RetTimer.Location = new System.Drawing.Point(170, 38);
            this.numU_RetTimer.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numU_RetTimer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numU_RetTimer.Name = "numU_RetTimer";
            this.numU_RetTimer.Size = new System.Drawing.Size(80, 20);
            this.numU_RetTimer.TabIndex = 1;
            // 
            // labelT_RetNum
            // 
            this.labelT_RetNum.AutoSize = true;
            this.labelT_RetNum.Location = new System.Drawing.Point(12, 66);
            this.labelT_RetNum.Name = "labelT_RetNum";
            this.labelT_RetNum.Text = "TCP retries";
            // 
            // numT_RetNum
            // 
            this.numT_RetNum.Location = new System.Drawing.Point(170, 64);
            this.numT_RetNum.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numT_RetNum.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numT_RetNum.Name = "numT_RetNum";
            this.numT_RetNum.Size = new System.Drawing.Size(80, 20);
            this.numT_RetNum.TabIndex = 2;
            // 
            // labelT_RetTimer
            // 
            this.labelT_RetTimer.AutoSize = true;
            this.labelT_RetTimer.Location = new System.Drawing.Point(12, 92);
            this.labelT_RetTimer.Name = "labelT_RetTimer";
            this.labelT_RetTimer.Text = "TCP timeout [ms]";
            // 
            // numT_RetTimer
            // 
            this.numT_RetTimer.Location = new System.Drawing.Point(170, 90);
            this.numT_RetTimer.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numT_RetTimer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numT_RetTimer.Name = "numT_RetTimer";
            this.numT_RetTimer.Size = new System.Drawing.Size(80, 20);
            this.numT_RetTimer.TabIndex = 3;
            // 
            // labelS_RetNum
            // 
            this.labelS_RetNum.AutoSize = true;
            this.labelS_RetNum.Location = new System.Drawing.Point(12, 118);
            this.labelS_RetNum.Name = "labelS_RetNum";
            this.labelS_RetNum.Text = "Serial retries";
            // 
            // numS_RetNum
            // 
            this.numS_RetNum.Location = new System.Drawing.Point(170, 116);
            this.numS_RetNum.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numS_RetNum.Name = "numS_RetNum";
            this.numS_RetNum.Size = new System.Drawing.Size(80, 20);
            this.numS_RetNum.TabIndex = 4;
            // 
            // labelS_RetTimer
            // 
            this.labelS_RetTimer.AutoSize = true;
            this.labelS_RetTimer.Location = new System.Drawing.Point(12, 144);
            this.labelS_RetTimer.Name = "labelS_RetTimer";
            this.labelS_RetTimer.Text = "Serial timeout [ms]";
            // 
            // numS_RetTimer
            // 
            this.numS_RetTimer.Location = new System.Drawing.Point(170, 142);
            this.numS_RetTimer.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numS_RetTimer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numS_RetTimer.Name = "numS_RetTimer";
            this.numS_RetTimer.Size = new System.Drawing.Size(80, 20);
            this.numS_RetTimer.TabIndex = 5;
            // 
            // labelS_ShortTimer
            // 
            this.labelS_ShortTimer.AutoSize = true;
            this.labelS_ShortTimer.Location = new System.Drawing.Point(12, 170);
            this.labelS_ShortTimer.Name = "labelS_ShortTimer";
            this.labelS_ShortTimer.Text = "Serial short timeout [ms]";
            // 
            // numS_ShortTimer
            // 
            this.numS_ShortTimer.Location = new System.Drawing.Point(170, 168);
            this.numS_ShortTimer.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numS_ShortTimer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numS_ShortTimer.Name = "numS_ShortTimer";
            this.numS_ShortTimer.Size = new System.Drawing.Size(80, 20);
            this.numS_ShortTimer.TabIndex = 6;
            // 
            // labelWrite_File_Delay
            // 
            this.labelWrite_File_Delay.AutoSize = true;
            this.labelWrite_File_Delay.Location = new System.Drawing.Point(12, 196);
            this.labelWrite_File_Delay.Name = "labelWrite_File_Delay";
            this.labelWrite_File_Delay.Text = "Write file delay [ms]";
            // 
            // numWrite_File_Delay
            // 
            this.numWrite_File_Delay.Location = new System.Drawing.Point(170, 194);
            this.numWrite_File_Delay.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numWrite_File_Delay.Name = "numWrite_File_Delay";
            this.numWrite_File_Delay.Size = new System.Drawing.Size(80, 20);
            this.numWrite_File_Delay.TabIndex = 7;
            // 
            // labelWrite_table_Delay
            // 
            this.labelWrite_table_Delay.AutoSize = true;
            this.labelWrite_table_Delay.Location = new System.Drawing.Point(12, 222);
            this.labelWrite_table_Delay.Name = "labelWrite_table_Delay";
            this.labelWrite_table_Delay.Text = "Write table delay [ms]";
            // 
            // numWrite_table_Delay
            // 
            this.numWrite_table_Delay.Location = new System.Drawing.Point(170, 220);
            this.numWrite_table_Delay.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numWrite_table_Delay.Name = "numWrite_table_Delay";
            this.numWrite_table_Delay.Size = new System.Drawing.Size(80, 20);
            this.numWrite_table_Delay.TabIndex = 8;
            // 
            // labelTCP_Delay
            // 
            this.labelTCP_Delay.AutoSize = true;
            this.labelTCP_Delay.Location = new System.Drawing.Point(12, 248);
            this.labelTCP_Delay.Name = "labelTCP_Delay";
            this.labelTCP_Delay.Text = "TCP delay [ms]";
            // 
            // numTCP_Delay
            // 
            this.numTCP_Delay.Location = new System.Drawing.Point(170, 246);
            this.numTCP_Delay.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numTCP_Delay.Name = "numTCP_Delay";
            this.numTCP_Delay.Size = new System.Drawing.Size(80, 20);
            this.numTCP_Delay.TabIndex = 9;
            // 
            // cbWrite_Delay_On
            // 
            this.cbWrite_Delay_On.AutoSize = true;
            this.cbWrite_Delay_On.Location = new System.Drawing.Point(12, 272);
            this.cbWrite_Delay_On.Name = "cbWrite_Delay_On";
            this.cbWrite_Delay_On.TabIndex = 10;
            this.cbWrite_Delay_On.Text = "Write delay on";
            this.cbWrite_Delay_On.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(94, 302);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(175, 302);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ProtocolSettings
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(262, 337);
            this.Controls.Add(this.labelU_RetNum);
            this.Controls.Add(this.numU_RetNum);
            this.Controls.Add(this.labelU_RetTimer);
            this.Controls.Add(this.numU_RetTimer);
            this.Controls.Add(this.labelT_RetNum);
            this.Controls.Add(this.numT_RetNum);
            this.Controls.Add(this.labelT_RetTimer);
            this.Controls.Add(this.numT_RetTimer);
            this.Controls.Add(this.labelS_RetNum);
            this.Controls.Add(this.numS_RetNum);
            this.Controls.Add(this.labelS_RetTimer);
            this.Controls.Add(this.numS_RetTimer);
            this.Controls.Add(this.labelS_ShortTimer);
            this.Controls.Add(this.numS_ShortTimer);
            this.Controls.Add(this.labelWrite_File_Delay);
            this.Controls.Add(this.numWrite_File_Delay);
            this.Controls.Add(this.labelWrite_table_Delay);
            this.Controls.Add(this.numWrite_table_Delay);
            this.Controls.Add(this.labelTCP_Delay);
            this.Controls.Add(this.numTCP_Delay);
            this.Controls.Add(this.cbWrite_Delay_On);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProtocolSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Protocol Settings";
            ((System.ComponentModel.ISupportInitialize)(this.numU_RetNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numU_RetTimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numT_RetNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numT_RetTimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numS_RetNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numS_RetTimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numS_ShortTimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWrite_File_Delay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWrite_table_Delay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTCP_Delay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelU_RetNum;
        private System.Windows.Forms.NumericUpDown numU_RetNum;
        private System.Windows.Forms.Label labelU_RetTimer;
        private System.Windows.Forms.NumericUpDown numU_RetTimer;
        private System.Windows.Forms.Label labelT_RetNum;
        private System.Windows.Forms.NumericUpDown numT_RetNum;
        private System.Windows.Forms.Label labelT_RetTimer;
        private System.Windows.Forms.NumericUpDown numT_RetTimer;
        private System.Windows.Forms.Label labelS_RetNum;
        private System.Windows.Forms.NumericUpDown numS_RetNum;
        private System.Windows.Forms.Label labelS_RetTimer;
        private System.Windows.Forms.NumericUpDown numS_RetTimer;
        private System.Windows.Forms.Label labelS_ShortTimer;
        private System.Windows.Forms.NumericUpDown numS_ShortTimer;
        private System.Windows.Forms.Label labelWrite_File_Delay;
        private System.Windows.Forms.NumericUpDown numWrite_File_Delay;
        private System.Windows.Forms.Label labelWrite_table_Delay;
        private System.Windows.Forms.NumericUpDown numWrite_table_Delay;
        private System.Windows.Forms.Label labelTCP_Delay;
        private System.Windows.Forms.NumericUpDown numTCP_Delay;
        private System.Windows.Forms.CheckBox cbWrite_Delay_On;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
