namespace DisplayStudio2011
{
    partial class TekstSaIzboromFonta
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbText = new System.Windows.Forms.TextBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbStyle = new System.Windows.Forms.TextBox();
            this.btnDrawTextChangeFont = new System.Windows.Forms.Button();
            this.labelDrawTextFontName = new System.Windows.Forms.Label();
            this.labelDrawTextFontStyle = new System.Windows.Forms.Label();
            this.labelDrawTextFontSize = new System.Windows.Forms.Label();
            this.labelDrawText = new System.Windows.Forms.Label();
            this.tbSize = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // tbText
            // 
            this.tbText.Location = new System.Drawing.Point(12, 25);
            this.tbText.Name = "tbText";
            this.tbText.Size = new System.Drawing.Size(146, 20);
            this.tbText.TabIndex = 0;
            this.tbText.TextChanged += new System.EventHandler(this.tbText_TextChanged);
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(164, 25);
            this.tbName.Name = "tbName";
            this.tbName.ReadOnly = true;
            this.tbName.Size = new System.Drawing.Size(89, 20);
            this.tbName.TabIndex = 1;
            // 
            // tbStyle
            // 
            this.tbStyle.Location = new System.Drawing.Point(259, 25);
            this.tbStyle.Name = "tbStyle";
            this.tbStyle.ReadOnly = true;
            this.tbStyle.Size = new System.Drawing.Size(89, 20);
            this.tbStyle.TabIndex = 2;
            // 
            // btnDrawTextChangeFont
            // 
            this.btnDrawTextChangeFont.Location = new System.Drawing.Point(407, 23);
            this.btnDrawTextChangeFont.Name = "btnDrawTextChangeFont";
            this.btnDrawTextChangeFont.Size = new System.Drawing.Size(93, 23);
            this.btnDrawTextChangeFont.TabIndex = 4;
            this.btnDrawTextChangeFont.Text = "Change Font";
            this.btnDrawTextChangeFont.UseVisualStyleBackColor = true;
            this.btnDrawTextChangeFont.Click += new System.EventHandler(this.btnFont_Click);
            // 
            // labelDrawTextFontName
            // 
            this.labelDrawTextFontName.AutoSize = true;
            this.labelDrawTextFontName.Location = new System.Drawing.Point(164, 6);
            this.labelDrawTextFontName.Name = "labelDrawTextFontName";
            this.labelDrawTextFontName.Size = new System.Drawing.Size(38, 13);
            this.labelDrawTextFontName.TabIndex = 5;
            this.labelDrawTextFontName.Text = "Name:";
            // 
            // labelDrawTextFontStyle
            // 
            this.labelDrawTextFontStyle.AutoSize = true;
            this.labelDrawTextFontStyle.Location = new System.Drawing.Point(256, 6);
            this.labelDrawTextFontStyle.Name = "labelDrawTextFontStyle";
            this.labelDrawTextFontStyle.Size = new System.Drawing.Size(33, 13);
            this.labelDrawTextFontStyle.TabIndex = 6;
            this.labelDrawTextFontStyle.Text = "Style:";
            // 
            // labelDrawTextFontSize
            // 
            this.labelDrawTextFontSize.AutoSize = true;
            this.labelDrawTextFontSize.Location = new System.Drawing.Point(352, 6);
            this.labelDrawTextFontSize.Name = "labelDrawTextFontSize";
            this.labelDrawTextFontSize.Size = new System.Drawing.Size(30, 13);
            this.labelDrawTextFontSize.TabIndex = 7;
            this.labelDrawTextFontSize.Text = "Size:";
            // 
            // labelDrawText
            // 
            this.labelDrawText.AutoSize = true;
            this.labelDrawText.Location = new System.Drawing.Point(12, 6);
            this.labelDrawText.Name = "labelDrawText";
            this.labelDrawText.Size = new System.Drawing.Size(31, 13);
            this.labelDrawText.TabIndex = 9;
            this.labelDrawText.Text = "Text:";
            // 
            // tbSize
            // 
            this.tbSize.Location = new System.Drawing.Point(355, 25);
            this.tbSize.Name = "tbSize";
            this.tbSize.ReadOnly = true;
            this.tbSize.Size = new System.Drawing.Size(46, 20);
            this.tbSize.TabIndex = 10;
            // 
            // TekstSaIzboromFonta
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(505, 72);
            this.Controls.Add(this.tbSize);
            this.Controls.Add(this.labelDrawText);
            this.Controls.Add(this.labelDrawTextFontSize);
            this.Controls.Add(this.labelDrawTextFontStyle);
            this.Controls.Add(this.labelDrawTextFontName);
            this.Controls.Add(this.btnDrawTextChangeFont);
            this.Controls.Add(this.tbStyle);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.tbText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "TekstSaIzboromFonta";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Draw Text";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TekstSaIzboromFonta_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        public System.Windows.Forms.TextBox tbText;
        private System.Windows.Forms.Button btnDrawTextChangeFont;
        private System.Windows.Forms.Label labelDrawTextFontName;
        private System.Windows.Forms.Label labelDrawTextFontStyle;
        private System.Windows.Forms.Label labelDrawTextFontSize;
        private System.Windows.Forms.Label labelDrawText;
        public System.Windows.Forms.TextBox tbName;
        public System.Windows.Forms.TextBox tbStyle;
        public System.Windows.Forms.TextBox tbSize;
    }
}
