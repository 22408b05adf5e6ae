namespace DisplayStudio2017 {
    partial class RemoteControl {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteControl));
            this.btnReset = new System.Windows.Forms.Button();
            this.btnSetTime = new System.Windows.Forms.Button();
            this.numBrightness = new System.Windows.Forms.NumericUpDown();
            this.lbLists = new System.Windows.Forms.ListBox();
            this.btnSetList = new System.Windows.Forms.Button();
            this.btnInsertList = new System.Windows.Forms.Button();
            this.rbPlay = new System.Windows.Forms.RadioButton();
            this.rbFrame = new System.Windows.Forms.RadioButton();
            this.rbSkip = new System.Windows.Forms.RadioButton();
            this.rbPause = new System.Windows.Forms.RadioButton();
            this.rbStop = new System.Windows.Forms.RadioButton();
            this.labelAddress = new System.Windows.Forms.Label();
            this.lblDisplay = new System.Windows.Forms.Label();
            this.lblBrightness1 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.numBrightness)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnReset
            // 
            this.btnReset.Image = ((System.Drawing.Image)(resources.GetObject("btnReset.Image")));
            this.btnReset.Location = new System.Drawing.Point(172, 65);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(36, 27);
            this.btnReset.TabIndex = 7;
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnSetTime
            // 
            this.btnSetTime.Image = ((System.Drawing.Image)(resources.GetObject("btnSetTime.Image")));
            this.btnSetTime.Location = new System.Drawing.Point(130, 65);
            this.btnSetTime.Name = "btnSetTime";
            this.btnSetTime.Size = new System.Drawing.Size(36, 27);
            this.btnSetTime.TabIndex = 6;
            this.btnSetTime.UseVisualStyleBackColor = true;
            this.btnSetTime.Click += new System.EventHandler(this.btnSetTime_Click);
            // 
            // numBrightness
            // 
            this.numBrightness.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            this.numBrightness.Location = new System.Drawing.Point(74, 3);
            this.numBrightness.Name = "numBrightness";
            this.numBrightness.Size = new System.Drawing.Size(42, 20);
            this.numBrightness.TabIndex = 5;
            this.numBrightness.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.numBrightness.ValueChanged += new System.EventHandler(this.numBrightness_ValueChanged);
            this.numBrightness.Leave += new System.EventHandler(this.numBrightness_Leave);
            // 
            // lbLists
            // 
            this.lbLists.FormattingEnabled = true;
            this.lbLists.HorizontalScrollbar = true;
            this.lbLists.Location = new System.Drawing.Point(12, 97);
            this.lbLists.Name = "lbLists";
            this.lbLists.Size = new System.Drawing.Size(198, 147);
            this.lbLists.TabIndex = 8;
            // 
            // btnSetList
            // 
            this.btnSetList.Image = ((System.Drawing.Image)(resources.GetObject("btnSetList.Image")));
            this.btnSetList.Location = new System.Drawing.Point(113, 253);
            this.btnSetList.Name = "btnSetList";
            this.btnSetList.Size = new System.Drawing.Size(35, 25);
            this.btnSetList.TabIndex = 10;
            this.btnSetList.UseVisualStyleBackColor = true;
            this.btnSetList.Click += new System.EventHandler(this.btnSetList_Click);
            // 
            // btnInsertList
            // 
            this.btnInsertList.Image = ((System.Drawing.Image)(resources.GetObject("btnInsertList.Image")));
            this.btnInsertList.Location = new System.Drawing.Point(63, 253);
            this.btnInsertList.Name = "btnInsertList";
            this.btnInsertList.Size = new System.Drawing.Size(35, 25);
            this.btnInsertList.TabIndex = 9;
            this.btnInsertList.UseVisualStyleBackColor = true;
            this.btnInsertList.Click += new System.EventHandler(this.btnInsertList_Click);
            // 
            // rbPlay
            // 
            this.rbPlay.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbPlay.AutoCheck = false;
            this.rbPlay.AutoSize = true;
            this.rbPlay.Image = ((System.Drawing.Image)(resources.GetObject("rbPlay.Image")));
            this.rbPlay.Location = new System.Drawing.Point(4, 34);
            this.rbPlay.Name = "rbPlay";
            this.rbPlay.Size = new System.Drawing.Size(36, 27);
            this.rbPlay.TabIndex = 0;
            this.rbPlay.TabStop = true;
            this.rbPlay.UseVisualStyleBackColor = true;
            this.rbPlay.Click += new System.EventHandler(this.rbPlay_Click);
            // 
            // rbFrame
            // 
            this.rbFrame.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbFrame.AutoCheck = false;
            this.rbFrame.AutoSize = true;
            this.rbFrame.Image = ((System.Drawing.Image)(resources.GetObject("rbFrame.Image")));
            this.rbFrame.Location = new System.Drawing.Point(46, 34);
            this.rbFrame.Name = "rbFrame";
            this.rbFrame.Size = new System.Drawing.Size(36, 27);
            this.rbFrame.TabIndex = 1;
            this.rbFrame.TabStop = true;
            this.rbFrame.UseVisualStyleBackColor = true;
            this.rbFrame.Click += new System.EventHandler(this.rbFrame_Click);
            // 
            // rbSkip
            // 
            this.rbSkip.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbSkip.AutoCheck = false;
            this.rbSkip.AutoSize = true;
            this.rbSkip.Image = ((System.Drawing.Image)(resources.GetObject("rbSkip.Image")));
            this.rbSkip.Location = new System.Drawing.Point(88, 34);
            this.rbSkip.Name = "rbSkip";
            this.rbSkip.Size = new System.Drawing.Size(36, 27);
            this.rbSkip.TabIndex = 2;
            this.rbSkip.TabStop = true;
            this.rbSkip.UseVisualStyleBackColor = true;
            this.rbSkip.Click += new System.EventHandler(this.rbSkip_Click);
            // 
            // rbPause
            // 
            this.rbPause.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbPause.AutoSize = true;
            this.rbPause.Image = ((System.Drawing.Image)(resources.GetObject("rbPause.Image")));
            this.rbPause.Location = new System.Drawing.Point(130, 34);
            this.rbPause.Name = "rbPause";
            this.rbPause.Size = new System.Drawing.Size(36, 27);
            this.rbPause.TabIndex = 3;
            this.rbPause.TabStop = true;
            this.rbPause.UseVisualStyleBackColor = true;
            this.rbPause.Click += new System.EventHandler(this.rbPause_Click);
            // 
            // rbStop
            // 
            this.rbStop.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbStop.AutoSize = true;
            this.rbStop.Image = ((System.Drawing.Image)(resources.GetObject("rbStop.Image")));
            this.rbStop.Location = new System.Drawing.Point(172, 34);
            this.rbStop.Name = "rbStop";
            this.rbStop.Size = new System.Drawing.Size(36, 27);
            this.rbStop.TabIndex = 4;
            this.rbStop.TabStop = true;
            this.rbStop.UseVisualStyleBackColor = true;
            this.rbStop.Click += new System.EventHandler(this.rbStop_Click);
            // 
            // labelAddress
            // 
            this.labelAddress.Location = new System.Drawing.Point(141, 5);
            this.labelAddress.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Size = new System.Drawing.Size(35, 22);
            this.labelAddress.TabIndex = 12;
            // 
            // lblDisplay
            // 
            this.lblDisplay.Location = new System.Drawing.Point(3, 5);
            this.lblDisplay.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblDisplay.Name = "lblDisplay";
            this.lblDisplay.Size = new System.Drawing.Size(132, 22);
            this.lblDisplay.TabIndex = 11;
            this.lblDisplay.Text = "Display at address:";
            // 
            // lblBrightness1
            // 
            this.lblBrightness1.Location = new System.Drawing.Point(3, 5);
            this.lblBrightness1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblBrightness1.Name = "lblBrightness1";
            this.lblBrightness1.Size = new System.Drawing.Size(65, 18);
            this.lblBrightness1.TabIndex = 13;
            this.lblBrightness1.Text = "Brightness:";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lblBrightness1);
            this.flowLayoutPanel1.Controls.Add(this.numBrightness);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(4, 64);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(120, 27);
            this.flowLayoutPanel1.TabIndex = 14;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.lblDisplay);
            this.flowLayoutPanel2.Controls.Add(this.labelAddress);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(4, 1);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(204, 27);
            this.flowLayoutPanel2.TabIndex = 15;
            // 
            // RemoteControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(222, 285);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.flowLayoutPanel2);
            this.Controls.Add(this.rbStop);
            this.Controls.Add(this.rbPause);
            this.Controls.Add(this.rbSkip);
            this.Controls.Add(this.rbFrame);
            this.Controls.Add(this.rbPlay);
            this.Controls.Add(this.btnSetList);
            this.Controls.Add(this.btnInsertList);
            this.Controls.Add(this.lbLists);
            this.Controls.Add(this.btnSetTime);
            this.Controls.Add(this.btnReset);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "DaljinskiUpravljac";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Remote Control";
            this.Load += new System.EventHandler(this.DaljinskiUpravljac_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DaljinskiUpravljac_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.numBrightness)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnSetTime;
        private System.Windows.Forms.NumericUpDown numBrightness;
        private System.Windows.Forms.Button btnSetList;
        private System.Windows.Forms.Button btnInsertList;
        private System.Windows.Forms.RadioButton rbPlay;
        private System.Windows.Forms.RadioButton rbFrame;
        private System.Windows.Forms.RadioButton rbSkip;
        private System.Windows.Forms.RadioButton rbPause;
        private System.Windows.Forms.RadioButton rbStop;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.Label lblDisplay;
        public System.Windows.Forms.ListBox lbLists;
        private System.Windows.Forms.Label lblBrightness1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
    }
}
