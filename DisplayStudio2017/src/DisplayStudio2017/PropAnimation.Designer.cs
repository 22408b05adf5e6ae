namespace DisplayStudio2017
{
    partial class PropAnimation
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
            this.labelcmbFrameRate = new System.Windows.Forms.Label();
            this.cmbFrameRate = new System.Windows.Forms.ComboBox();
            this.labelnumFreeze = new System.Windows.Forms.Label();
            this.numFreeze = new System.Windows.Forms.NumericUpDown();
            this.labelnumLoop = new System.Windows.Forms.Label();
            this.numLoop = new System.Windows.Forms.NumericUpDown();
            this.cbLoopAfterWipe = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numFreeze)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLoop)).BeginInit();
            this.SuspendLayout();
            // 
            // labelcmbFrameRate
            // 
            this.labelcmbFrameRate.AutoSize = true;
            this.labelcmbFrameRate.Location = new System.Drawing.Point(12, 15);
            this.labelcmbFrameRate.Name = "labelcmbFrameRate";
            this.labelcmbFrameRate.Text = "Frame rate [fps]:";
            // 
            // cmbFrameRate
            // 
            this.cmbFrameRate.Location = new System.Drawing.Point(120, 12);
            this.cmbFrameRate.Size = new System.Drawing.Size(130, 20);
            this.cmbFrameRate.Name = "cmbFrameRate";
            this.cmbFrameRate.TabIndex = 0;
            this.cmbFrameRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFrameRate.Items.AddRange(new object[] { "60", "30", "20", "15", "12", "10", "8", "7", "6", "5" });
            // 
            // labelnumFreeze
            // 
            this.labelnumFreeze.AutoSize = true;
            this.labelnumFreeze.Location = new System.Drawing.Point(12, 43);
            this.labelnumFreeze.Name = "labelnumFreeze";
            this.labelnumFreeze.Text = "Freeze:";
            // 
            // numFreeze
            // 
            this.numFreeze.Location = new System.Drawing.Point(120, 40);
            this.numFreeze.Size = new System.Drawing.Size(130, 20);
            this.numFreeze.Name = "numFreeze";
            this.numFreeze.TabIndex = 1;
            this.numFreeze.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numFreeze.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numFreeze.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // labelnumLoop
            // 
            this.labelnumLoop.AutoSize = true;
            this.labelnumLoop.Location = new System.Drawing.Point(12, 71);
            this.labelnumLoop.Name = "labelnumLoop";
            this.labelnumLoop.Text = "Loop:";
            // 
            // numLoop
            // 
            this.numLoop.Location = new System.Drawing.Point(120, 68);
            this.numLoop.Size = new System.Drawing.Size(130, 20);
            this.numLoop.Name = "numLoop";
            this.numLoop.TabIndex = 2;
            this.numLoop.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numLoop.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numLoop.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // cbLoopAfterWipe
            // 
            this.cbLoopAfterWipe.AutoSize = true;
            this.cbLoopAfterWipe.Location = new System.Drawing.Point(12, 96);
            this.cbLoopAfterWipe.Text = "Loop after wipe";
            this.cbLoopAfterWipe.UseVisualStyleBackColor = true;
            this.cbLoopAfterWipe.Name = "cbLoopAfterWipe";
            this.cbLoopAfterWipe.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(94, 128);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(175, 128);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // PropAnimation
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(262, 164);
            this.Controls.Add(this.labelcmbFrameRate);
            this.Controls.Add(this.cmbFrameRate);
            this.Controls.Add(this.labelnumFreeze);
            this.Controls.Add(this.numFreeze);
            this.Controls.Add(this.labelnumLoop);
            this.Controls.Add(this.numLoop);
            this.Controls.Add(this.cbLoopAfterWipe);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PropAnimation";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Animation";
            this.Shown += new System.EventHandler(this.PropAnimation_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.numFreeze)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLoop)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelcmbFrameRate;
        public System.Windows.Forms.ComboBox cmbFrameRate;
        private System.Windows.Forms.Label labelnumFreeze;
        public System.Windows.Forms.NumericUpDown numFreeze;
        private System.Windows.Forms.Label labelnumLoop;
        public System.Windows.Forms.NumericUpDown numLoop;
        public System.Windows.Forms.CheckBox cbLoopAfterWipe;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
