namespace DisplayStudio2017
{
    partial class SetupIPConfig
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupIPConfig));
            this.btnChange = new System.Windows.Forms.Button();
            this.groupBoxHostIPConfig = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtBoxHostGateway = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtBoxHostname = new System.Windows.Forms.TextBox();
            this.txtBoxHostSubnetMask = new System.Windows.Forms.TextBox();
            this.txtBoxHostIPAddress = new System.Windows.Forms.TextBox();
            this.groupBoxDeviceIPConfig = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtBoxDeviceGateway = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtBoxDeviceMACAddress = new System.Windows.Forms.TextBox();
            this.txtBoxDeviceSubnetMask = new System.Windows.Forms.TextBox();
            this.txtBoxDeviceIPAddress = new System.Windows.Forms.TextBox();
            this.groupBoxHostIPConfig.SuspendLayout();
            this.groupBoxDeviceIPConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnChange
            // 
            this.btnChange.Location = new System.Drawing.Point(12, 367);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(251, 34);
            this.btnChange.TabIndex = 7;
            this.btnChange.Text = "Change";
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.BtnChange_Click);
            // 
            // groupBoxHostIPConfig
            // 
            this.groupBoxHostIPConfig.Controls.Add(this.label7);
            this.groupBoxHostIPConfig.Controls.Add(this.txtBoxHostGateway);
            this.groupBoxHostIPConfig.Controls.Add(this.label4);
            this.groupBoxHostIPConfig.Controls.Add(this.label5);
            this.groupBoxHostIPConfig.Controls.Add(this.txtBoxHostname);
            this.groupBoxHostIPConfig.Controls.Add(this.txtBoxHostSubnetMask);
            this.groupBoxHostIPConfig.Controls.Add(this.txtBoxHostIPAddress);
            this.groupBoxHostIPConfig.Location = new System.Drawing.Point(12, 12);
            this.groupBoxHostIPConfig.Name = "groupBoxHostIPConfig";
            this.groupBoxHostIPConfig.Size = new System.Drawing.Size(251, 170);
            this.groupBoxHostIPConfig.TabIndex = 8;
            this.groupBoxHostIPConfig.TabStop = false;
            this.groupBoxHostIPConfig.Text = "Host IP Configuration";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(21, 121);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(89, 13);
            this.label7.TabIndex = 29;
            this.label7.Text = "Default Gateway:";
            // 
            // txtBoxHostGateway
            // 
            this.txtBoxHostGateway.Location = new System.Drawing.Point(123, 114);
            this.txtBoxHostGateway.Name = "txtBoxHostGateway";
            this.txtBoxHostGateway.ReadOnly = true;
            this.txtBoxHostGateway.Size = new System.Drawing.Size(104, 20);
            this.txtBoxHostGateway.TabIndex = 28;
            this.txtBoxHostGateway.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(21, 93);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 13);
            this.label4.TabIndex = 27;
            this.label4.Text = "Subnet Mask:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(21, 67);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(61, 13);
            this.label5.TabIndex = 26;
            this.label5.Text = "IP Address:";
            // 
            // txtBoxHostname
            // 
            this.txtBoxHostname.BackColor = System.Drawing.SystemColors.Menu;
            this.txtBoxHostname.Location = new System.Drawing.Point(24, 34);
            this.txtBoxHostname.Name = "txtBoxHostname";
            this.txtBoxHostname.ReadOnly = true;
            this.txtBoxHostname.Size = new System.Drawing.Size(203, 20);
            this.txtBoxHostname.TabIndex = 22;
            this.txtBoxHostname.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtBoxHostSubnetMask
            // 
            this.txtBoxHostSubnetMask.Location = new System.Drawing.Point(123, 86);
            this.txtBoxHostSubnetMask.Name = "txtBoxHostSubnetMask";
            this.txtBoxHostSubnetMask.ReadOnly = true;
            this.txtBoxHostSubnetMask.Size = new System.Drawing.Size(104, 20);
            this.txtBoxHostSubnetMask.TabIndex = 24;
            this.txtBoxHostSubnetMask.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtBoxHostIPAddress
            // 
            this.txtBoxHostIPAddress.Location = new System.Drawing.Point(123, 60);
            this.txtBoxHostIPAddress.Name = "txtBoxHostIPAddress";
            this.txtBoxHostIPAddress.ReadOnly = true;
            this.txtBoxHostIPAddress.Size = new System.Drawing.Size(104, 20);
            this.txtBoxHostIPAddress.TabIndex = 23;
            this.txtBoxHostIPAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // groupBoxDeviceIPConfig
            // 
            this.groupBoxDeviceIPConfig.Controls.Add(this.label1);
            this.groupBoxDeviceIPConfig.Controls.Add(this.txtBoxDeviceGateway);
            this.groupBoxDeviceIPConfig.Controls.Add(this.label2);
            this.groupBoxDeviceIPConfig.Controls.Add(this.label3);
            this.groupBoxDeviceIPConfig.Controls.Add(this.label8);
            this.groupBoxDeviceIPConfig.Controls.Add(this.txtBoxDeviceMACAddress);
            this.groupBoxDeviceIPConfig.Controls.Add(this.txtBoxDeviceSubnetMask);
            this.groupBoxDeviceIPConfig.Controls.Add(this.txtBoxDeviceIPAddress);
            this.groupBoxDeviceIPConfig.Location = new System.Drawing.Point(12, 191);
            this.groupBoxDeviceIPConfig.Name = "groupBoxDeviceIPConfig";
            this.groupBoxDeviceIPConfig.Size = new System.Drawing.Size(251, 170);
            this.groupBoxDeviceIPConfig.TabIndex = 30;
            this.groupBoxDeviceIPConfig.TabStop = false;
            this.groupBoxDeviceIPConfig.Text = "Device IP Configuration";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 121);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 29;
            this.label1.Text = "Default Gateway:";
            // 
            // txtBoxDeviceGateway
            // 
            this.txtBoxDeviceGateway.Location = new System.Drawing.Point(123, 114);
            this.txtBoxDeviceGateway.Name = "txtBoxDeviceGateway";
            this.txtBoxDeviceGateway.ReadOnly = true;
            this.txtBoxDeviceGateway.Size = new System.Drawing.Size(104, 20);
            this.txtBoxDeviceGateway.TabIndex = 28;
            this.txtBoxDeviceGateway.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 93);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 27;
            this.label2.Text = "Subnet Mask:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(21, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(61, 13);
            this.label3.TabIndex = 26;
            this.label3.Text = "IP Address:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(21, 41);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(74, 13);
            this.label8.TabIndex = 25;
            this.label8.Text = "MAC Address:";
            // 
            // txtBoxDeviceMACAddress
            // 
            this.txtBoxDeviceMACAddress.Location = new System.Drawing.Point(123, 34);
            this.txtBoxDeviceMACAddress.Name = "txtBoxDeviceMACAddress";
            this.txtBoxDeviceMACAddress.ReadOnly = true;
            this.txtBoxDeviceMACAddress.Size = new System.Drawing.Size(104, 20);
            this.txtBoxDeviceMACAddress.TabIndex = 22;
            this.txtBoxDeviceMACAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtBoxDeviceSubnetMask
            // 
            this.txtBoxDeviceSubnetMask.Location = new System.Drawing.Point(123, 86);
            this.txtBoxDeviceSubnetMask.Name = "txtBoxDeviceSubnetMask";
            this.txtBoxDeviceSubnetMask.ReadOnly = true;
            this.txtBoxDeviceSubnetMask.Size = new System.Drawing.Size(104, 20);
            this.txtBoxDeviceSubnetMask.TabIndex = 24;
            this.txtBoxDeviceSubnetMask.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtBoxDeviceIPAddress
            // 
            this.txtBoxDeviceIPAddress.Location = new System.Drawing.Point(123, 60);
            this.txtBoxDeviceIPAddress.Name = "txtBoxDeviceIPAddress";
            this.txtBoxDeviceIPAddress.ReadOnly = true;
            this.txtBoxDeviceIPAddress.Size = new System.Drawing.Size(104, 20);
            this.txtBoxDeviceIPAddress.TabIndex = 23;
            this.txtBoxDeviceIPAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // SetupIPConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(277, 411);
            this.Controls.Add(this.groupBoxDeviceIPConfig);
            this.Controls.Add(this.groupBoxHostIPConfig);
            this.Controls.Add(this.btnChange);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SetupIPConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IP Configuration";
            this.groupBoxHostIPConfig.ResumeLayout(false);
            this.groupBoxHostIPConfig.PerformLayout();
            this.groupBoxDeviceIPConfig.ResumeLayout(false);
            this.groupBoxDeviceIPConfig.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnChange;
        private System.Windows.Forms.GroupBox groupBoxHostIPConfig;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtBoxHostGateway;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtBoxHostname;
        private System.Windows.Forms.TextBox txtBoxHostSubnetMask;
        private System.Windows.Forms.TextBox txtBoxHostIPAddress;
        private System.Windows.Forms.GroupBox groupBoxDeviceIPConfig;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtBoxDeviceGateway;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtBoxDeviceMACAddress;
        private System.Windows.Forms.TextBox txtBoxDeviceSubnetMask;
        private System.Windows.Forms.TextBox txtBoxDeviceIPAddress;
    }
}
