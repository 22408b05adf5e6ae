namespace DisplayStudio2017
{
    partial class Editor
    {
        private void InitializeComponent()
        {
            this.etEditor = new System.Windows.Forms.TextBox();
            this.panelDugmad = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelDugmad.SuspendLayout();
            this.SuspendLayout();
            // 
            // etEditor
            // 
            this.etEditor.AcceptsReturn = true;
            this.etEditor.AcceptsTab = true;
            this.etEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.etEditor.Font = new System.Drawing.Font("Courier New", 9.75F);
            this.etEditor.Multiline = true;
            this.etEditor.Name = "etEditor";
            this.etEditor.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.etEditor.WordWrap = false;
            // 
            // panelDugmad
            // 
            this.panelDugmad.Controls.Add(this.btnSave);
            this.panelDugmad.Controls.Add(this.btnCancel);
            this.panelDugmad.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelDugmad.Name = "panelDugmad";
            this.panelDugmad.Size = new System.Drawing.Size(584, 35);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(416, 6);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(497, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // Editor
            // 
            this.ClientSize = new System.Drawing.Size(584, 461);
            this.Controls.Add(this.etEditor);
            this.Controls.Add(this.panelDugmad);
            this.Name = "Editor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Editor";
            this.panelDugmad.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.TextBox etEditor;
        private System.Windows.Forms.Panel panelDugmad;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
    }
}
