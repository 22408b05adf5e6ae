namespace DisplayStudio2017
{
    partial class Preview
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Preview));
            this.panelPodloga = new System.Windows.Forms.Panel();
            this.labelCurrentLoop = new System.Windows.Forms.Label();
            this.labelCurrentFrame = new System.Windows.Forms.Label();
            this.rbStop = new System.Windows.Forms.RadioButton();
            this.rbPause = new System.Windows.Forms.RadioButton();
            this.rbSkip = new System.Windows.Forms.RadioButton();
            this.rbFrame = new System.Windows.Forms.RadioButton();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.cmsIzdvojFrejmUSliku = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.frameExportingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rbPlay = new System.Windows.Forms.RadioButton();
            this.timerPlay = new System.Windows.Forms.Timer(this.components);
            this.timerFrame = new System.Windows.Forms.Timer(this.components);
            this.timerWipeFrame = new System.Windows.Forms.Timer(this.components);
            this.timerRollingText = new System.Windows.Forms.Timer(this.components);
            this.timerTextPanel = new System.Windows.Forms.Timer(this.components);
            this.timerImage = new System.Windows.Forms.Timer(this.components);
            this.panelPodloga.SuspendLayout();
            this.cmsIzdvojFrejmUSliku.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPodloga
            // 
            this.panelPodloga.BackColor = System.Drawing.Color.Gray;
            this.panelPodloga.Controls.Add(this.labelCurrentLoop);
            this.panelPodloga.Controls.Add(this.labelCurrentFrame);
            this.panelPodloga.Controls.Add(this.rbStop);
            this.panelPodloga.Controls.Add(this.rbPause);
            this.panelPodloga.Controls.Add(this.rbSkip);
            this.panelPodloga.Controls.Add(this.rbFrame);
            this.panelPodloga.Controls.Add(this.panelPreview);
            this.panelPodloga.Controls.Add(this.rbPlay);
            this.panelPodloga.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPodloga.Location = new System.Drawing.Point(0, 0);
            this.panelPodloga.Name = "panelPodloga";
            this.panelPodloga.Size = new System.Drawing.Size(582, 305);
            this.panelPodloga.TabIndex = 32;
            this.panelPodloga.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPodloga_Paint);
            // 
            // labelCurrentLoop
            // 
            this.labelCurrentLoop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelCurrentLoop.AutoSize = true;
            this.labelCurrentLoop.Location = new System.Drawing.Point(305, 282);
            this.labelCurrentLoop.Name = "labelCurrentLoop";
            this.labelCurrentLoop.Size = new System.Drawing.Size(34, 13);
            this.labelCurrentLoop.TabIndex = 7;
            this.labelCurrentLoop.Text = "Loop:";
            this.labelCurrentLoop.Visible = false;
            this.labelCurrentLoop.Click += new System.EventHandler(this.labelCurrentLoop_Click);
            // 
            // labelCurrentFrame
            // 
            this.labelCurrentFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelCurrentFrame.AutoSize = true;
            this.labelCurrentFrame.Location = new System.Drawing.Point(222, 282);
            this.labelCurrentFrame.Name = "labelCurrentFrame";
            this.labelCurrentFrame.Size = new System.Drawing.Size(39, 13);
            this.labelCurrentFrame.TabIndex = 6;
            this.labelCurrentFrame.Text = "Frame:";
            this.labelCurrentFrame.Visible = false;
            this.labelCurrentFrame.Click += new System.EventHandler(this.labelCurrentFrame_Click);
            // 
            // rbStop
            // 
            this.rbStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbStop.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbStop.AutoSize = true;
            this.rbStop.Image = ((System.Drawing.Image)(resources.GetObject("rbStop.Image")));
            this.rbStop.Location = new System.Drawing.Point(171, 275);
            this.rbStop.Name = "rbStop";
            this.rbStop.Size = new System.Drawing.Size(36, 27);
            this.rbStop.TabIndex = 4;
            this.rbStop.TabStop = true;
            this.rbStop.UseVisualStyleBackColor = true;
            this.rbStop.CheckedChanged += new System.EventHandler(this.rbStop_CheckedChanged);
            this.rbStop.Click += new System.EventHandler(this.rbStop_Click);
            // 
            // rbPause
            // 
            this.rbPause.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbPause.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbPause.AutoSize = true;
            this.rbPause.Image = ((System.Drawing.Image)(resources.GetObject("rbPause.Image")));
            this.rbPause.Location = new System.Drawing.Point(129, 275);
            this.rbPause.Name = "rbPause";
            this.rbPause.Size = new System.Drawing.Size(36, 27);
            this.rbPause.TabIndex = 3;
            this.rbPause.TabStop = true;
            this.rbPause.UseVisualStyleBackColor = true;
            this.rbPause.CheckedChanged += new System.EventHandler(this.rbPause_CheckedChanged);
            this.rbPause.Click += new System.EventHandler(this.rbPause_Click);
            // 
            // rbSkip
            // 
            this.rbSkip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbSkip.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbSkip.AutoCheck = false;
            this.rbSkip.AutoSize = true;
            this.rbSkip.Image = ((System.Drawing.Image)(resources.GetObject("rbSkip.Image")));
            this.rbSkip.Location = new System.Drawing.Point(87, 275);
            this.rbSkip.Name = "rbSkip";
            this.rbSkip.Size = new System.Drawing.Size(36, 27);
            this.rbSkip.TabIndex = 2;
            this.rbSkip.TabStop = true;
            this.rbSkip.UseVisualStyleBackColor = true;
            this.rbSkip.CheckedChanged += new System.EventHandler(this.rbSkip_CheckedChanged);
            this.rbSkip.Click += new System.EventHandler(this.rbSkip_Click);
            // 
            // rbFrame
            // 
            this.rbFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbFrame.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbFrame.AutoCheck = false;
            this.rbFrame.AutoSize = true;
            this.rbFrame.Image = ((System.Drawing.Image)(resources.GetObject("rbFrame.Image")));
            this.rbFrame.Location = new System.Drawing.Point(45, 275);
            this.rbFrame.Name = "rbFrame";
            this.rbFrame.Size = new System.Drawing.Size(36, 27);
            this.rbFrame.TabIndex = 1;
            this.rbFrame.TabStop = true;
            this.rbFrame.UseVisualStyleBackColor = true;
            this.rbFrame.CheckedChanged += new System.EventHandler(this.rbFrame_CheckedChanged);
            this.rbFrame.Click += new System.EventHandler(this.rbFrame_Click);
            // 
            // panelPreview
            // 
            this.panelPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPreview.BackColor = System.Drawing.Color.Gray;
            this.panelPreview.ContextMenuStrip = this.cmsIzdvojFrejmUSliku;
            this.panelPreview.Location = new System.Drawing.Point(3, 3);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(576, 266);
            this.panelPreview.TabIndex = 5;
            this.panelPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPreview_Paint);
            this.panelPreview.Resize += new System.EventHandler(this.panelPreview_Resize);
            // 
            // cmsIzdvojFrejmUSliku
            // 
            this.cmsIzdvojFrejmUSliku.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.frameExportingToolStripMenuItem});
            this.cmsIzdvojFrejmUSliku.Name = "cmsIzdvojFrejmUSliku";
            this.cmsIzdvojFrejmUSliku.Size = new System.Drawing.Size(161, 26);
            this.cmsIzdvojFrejmUSliku.Opening += new System.ComponentModel.CancelEventHandler(this.cmsIzdvojFrejmUSliku_Opening);
            // 
            // frameExportingToolStripMenuItem
            // 
            this.frameExportingToolStripMenuItem.Name = "frameExportingToolStripMenuItem";
            this.frameExportingToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.frameExportingToolStripMenuItem.Text = "Frame Exporting";
            this.frameExportingToolStripMenuItem.Click += new System.EventHandler(this.frameExportingToolStripMenuItem_Click);
            // 
            // rbPlay
            // 
            this.rbPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbPlay.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbPlay.AutoCheck = false;
            this.rbPlay.AutoSize = true;
            this.rbPlay.Image = ((System.Drawing.Image)(resources.GetObject("rbPlay.Image")));
            this.rbPlay.Location = new System.Drawing.Point(3, 275);
            this.rbPlay.Name = "rbPlay";
            this.rbPlay.Size = new System.Drawing.Size(36, 27);
            this.rbPlay.TabIndex = 0;
            this.rbPlay.TabStop = true;
            this.rbPlay.UseVisualStyleBackColor = true;
            this.rbPlay.CheckedChanged += new System.EventHandler(this.rbPlay_CheckedChanged);
            this.rbPlay.Click += new System.EventHandler(this.rbPlay_Click);
            // 
            // timerPlay
            // 
            this.timerPlay.Interval = 1;
            this.timerPlay.Tick += new System.EventHandler(this.timerPlay_Tick);
            // 
            // timerFrame
            // 
            this.timerFrame.Interval = 1;
            this.timerFrame.Tick += new System.EventHandler(this.timerFrame_Tick);
            // 
            // timerWipeFrame
            // 
            this.timerWipeFrame.Interval = 1;
            this.timerWipeFrame.Tick += new System.EventHandler(this.timerWipeFrame_Tick);
            // 
            // timerRollingText
            // 
            this.timerRollingText.Interval = 1;
            this.timerRollingText.Tick += new System.EventHandler(this.timerRollingText_Tick);
            // 
            // timerTextPanel
            // 
            this.timerTextPanel.Interval = 1;
            this.timerTextPanel.Tick += new System.EventHandler(this.timerTextPanel_Tick);
            // 
            // timerImage
            // 
            this.timerImage.Tick += new System.EventHandler(this.timerImage_Tick);
            // 
            // Preview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(582, 305);
            this.Controls.Add(this.panelPodloga);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(80, 110);
            this.Name = "Preview";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "       ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Preview_FormClosing);
            this.Shown += new System.EventHandler(this.Preview_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Preview_KeyDown);
            this.panelPodloga.ResumeLayout(false);
            this.panelPodloga.PerformLayout();
            this.cmsIzdvojFrejmUSliku.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.Panel panelPodloga;
        private System.Windows.Forms.Timer timerPlay;
        private System.Windows.Forms.Timer timerFrame;
        private System.Windows.Forms.Timer timerWipeFrame;
        private System.Windows.Forms.Timer timerRollingText;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.Timer timerTextPanel;
        private System.Windows.Forms.Timer timerImage;
        private System.Windows.Forms.RadioButton rbStop;
        private System.Windows.Forms.RadioButton rbPause;
        private System.Windows.Forms.RadioButton rbSkip;
        private System.Windows.Forms.RadioButton rbFrame;
        private System.Windows.Forms.RadioButton rbPlay;
        private System.Windows.Forms.Label labelCurrentFrame;
        private System.Windows.Forms.Label labelCurrentLoop;
        private System.Windows.Forms.ContextMenuStrip cmsIzdvojFrejmUSliku;
        private System.Windows.Forms.ToolStripMenuItem frameExportingToolStripMenuItem;
    }
}
