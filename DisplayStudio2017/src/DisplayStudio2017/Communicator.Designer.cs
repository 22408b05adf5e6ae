namespace DisplayStudio2017
{
    partial class Communicator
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Communicator));
            this.grpBoxNetworkSettings = new System.Windows.Forms.GroupBox();
            this.txtBoxRemoteIp = new System.Windows.Forms.TextBox();
            this.txtBoxRemotePort = new System.Windows.Forms.TextBox();
            this.txtBoxLocalPort = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.grpBoxProtocol = new System.Windows.Forms.GroupBox();
            this.btnProtocol = new System.Windows.Forms.Button();
            this.radioBtnUdp = new System.Windows.Forms.RadioButton();
            this.radioBtnTcpServer = new System.Windows.Forms.RadioButton();
            this.radioBtnTcpClient = new System.Windows.Forms.RadioButton();
            this.grpBoxMessage = new System.Windows.Forms.GroupBox();
            this.btnSend = new System.Windows.Forms.Button();
            this.cmbBoxMessage = new System.Windows.Forms.ComboBox();
            this.grpBoxSettings = new System.Windows.Forms.GroupBox();
            this.chBoxShowTable = new System.Windows.Forms.CheckBox();
            this.chBoxShowReceived = new System.Windows.Forms.CheckBox();
            this.chBoxStop = new System.Windows.Forms.CheckBox();
            this.chBoxShowSent = new System.Windows.Forms.CheckBox();
            this.dgDataTable = new System.Windows.Forms.DataGridView();
            this.ColumnLogs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ASCII = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioBtnAscii = new System.Windows.Forms.RadioButton();
            this.radioBtnHex = new System.Windows.Forms.RadioButton();
            this.panelControls = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chBoxAsciiDisplay = new System.Windows.Forms.CheckBox();
            this.chBoxSplitLine = new System.Windows.Forms.CheckBox();
            this.rightClickToolStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearTsmItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showSentTsmItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showReceivedTsmItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopTsmItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitLineTSMItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asciiDisplayTSMItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grpBoxNetworkSettings.SuspendLayout();
            this.grpBoxProtocol.SuspendLayout();
            this.grpBoxMessage.SuspendLayout();
            this.grpBoxSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgDataTable)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.panelControls.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.rightClickToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBoxNetworkSettings
            // 
            this.grpBoxNetworkSettings.Controls.Add(this.txtBoxRemoteIp);
            this.grpBoxNetworkSettings.Controls.Add(this.txtBoxRemotePort);
            this.grpBoxNetworkSettings.Controls.Add(this.txtBoxLocalPort);
            this.grpBoxNetworkSettings.Controls.Add(this.label3);
            this.grpBoxNetworkSettings.Controls.Add(this.label2);
            this.grpBoxNetworkSettings.Controls.Add(this.label1);
            this.grpBoxNetworkSettings.Location = new System.Drawing.Point(3, 3);
            this.grpBoxNetworkSettings.Name = "grpBoxNetworkSettings";
            this.grpBoxNetworkSettings.Size = new System.Drawing.Size(200, 117);
            this.grpBoxNetworkSettings.TabIndex = 0;
            this.grpBoxNetworkSettings.TabStop = false;
            this.grpBoxNetworkSettings.Text = "Network Settings";
            // 
            // txtBoxRemoteIp
            // 
            this.txtBoxRemoteIp.Location = new System.Drawing.Point(86, 74);
            this.txtBoxRemoteIp.Name = "txtBoxRemoteIp";
            this.txtBoxRemoteIp.Size = new System.Drawing.Size(100, 20);
            this.txtBoxRemoteIp.TabIndex = 5;
            // 
            // txtBoxRemotePort
            // 
            this.txtBoxRemotePort.Location = new System.Drawing.Point(86, 48);
            this.txtBoxRemotePort.Name = "txtBoxRemotePort";
            this.txtBoxRemotePort.Size = new System.Drawing.Size(76, 20);
            this.txtBoxRemotePort.TabIndex = 4;
            // 
            // txtBoxLocalPort
            // 
            this.txtBoxLocalPort.Location = new System.Drawing.Point(86, 23);
            this.txtBoxLocalPort.Name = "txtBoxLocalPort";
            this.txtBoxLocalPort.Size = new System.Drawing.Size(76, 20);
            this.txtBoxLocalPort.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 77);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Remote IP:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Remote port:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Local port:";
            // 
            // grpBoxProtocol
            // 
            this.grpBoxProtocol.Controls.Add(this.btnProtocol);
            this.grpBoxProtocol.Controls.Add(this.radioBtnUdp);
            this.grpBoxProtocol.Controls.Add(this.radioBtnTcpServer);
            this.grpBoxProtocol.Controls.Add(this.radioBtnTcpClient);
            this.grpBoxProtocol.Location = new System.Drawing.Point(212, 3);
            this.grpBoxProtocol.Name = "grpBoxProtocol";
            this.grpBoxProtocol.Size = new System.Drawing.Size(200, 117);
            this.grpBoxProtocol.TabIndex = 1;
            this.grpBoxProtocol.TabStop = false;
            this.grpBoxProtocol.Text = "Protocol";
            this.grpBoxProtocol.Enter += new System.EventHandler(this.grpBoxProtocol_Enter);
            // 
            // btnProtocol
            // 
            this.btnProtocol.Location = new System.Drawing.Point(112, 33);
            this.btnProtocol.Name = "btnProtocol";
            this.btnProtocol.Size = new System.Drawing.Size(71, 51);
            this.btnProtocol.TabIndex = 3;
            this.btnProtocol.Text = "Receive";
            this.btnProtocol.UseVisualStyleBackColor = true;
            this.btnProtocol.Click += new System.EventHandler(this.btnProtocol_Click);
            // 
            // radioBtnUdp
            // 
            this.radioBtnUdp.AutoSize = true;
            this.radioBtnUdp.Checked = true;
            this.radioBtnUdp.Location = new System.Drawing.Point(15, 76);
            this.radioBtnUdp.Name = "radioBtnUdp";
            this.radioBtnUdp.Size = new System.Drawing.Size(48, 17);
            this.radioBtnUdp.TabIndex = 2;
            this.radioBtnUdp.TabStop = true;
            this.radioBtnUdp.Text = "UDP";
            this.radioBtnUdp.UseVisualStyleBackColor = true;
            this.radioBtnUdp.CheckedChanged += new System.EventHandler(this.radioBtnUdp_CheckedChanged);
            // 
            // radioBtnTcpServer
            // 
            this.radioBtnTcpServer.AutoSize = true;
            this.radioBtnTcpServer.Enabled = false;
            this.radioBtnTcpServer.Location = new System.Drawing.Point(15, 53);
            this.radioBtnTcpServer.Name = "radioBtnTcpServer";
            this.radioBtnTcpServer.Size = new System.Drawing.Size(86, 17);
            this.radioBtnTcpServer.TabIndex = 1;
            this.radioBtnTcpServer.Text = "TCP (Server)";
            this.radioBtnTcpServer.UseVisualStyleBackColor = true;
            this.radioBtnTcpServer.CheckedChanged += new System.EventHandler(this.radioBtnTcpServer_CheckedChanged);
            // 
            // radioBtnTcpClient
            // 
            this.radioBtnTcpClient.AutoSize = true;
            this.radioBtnTcpClient.Enabled = false;
            this.radioBtnTcpClient.Location = new System.Drawing.Point(15, 30);
            this.radioBtnTcpClient.Name = "radioBtnTcpClient";
            this.radioBtnTcpClient.Size = new System.Drawing.Size(81, 17);
            this.radioBtnTcpClient.TabIndex = 0;
            this.radioBtnTcpClient.Text = "TCP (Client)";
            this.radioBtnTcpClient.UseVisualStyleBackColor = true;
            this.radioBtnTcpClient.CheckedChanged += new System.EventHandler(this.radioBtnTcpClient_CheckedChanged);
            // 
            // grpBoxMessage
            // 
            this.grpBoxMessage.Controls.Add(this.btnSend);
            this.grpBoxMessage.Controls.Add(this.cmbBoxMessage);
            this.grpBoxMessage.Location = new System.Drawing.Point(2, 126);
            this.grpBoxMessage.Name = "grpBoxMessage";
            this.grpBoxMessage.Size = new System.Drawing.Size(629, 50);
            this.grpBoxMessage.TabIndex = 1;
            this.grpBoxMessage.TabStop = false;
            this.grpBoxMessage.Text = "Message";
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(498, 19);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(125, 24);
            this.btnSend.TabIndex = 1;
            this.btnSend.Text = "Send";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // cmbBoxMessage
            // 
            this.cmbBoxMessage.FormattingEnabled = true;
            this.cmbBoxMessage.Location = new System.Drawing.Point(7, 20);
            this.cmbBoxMessage.Name = "cmbBoxMessage";
            this.cmbBoxMessage.Size = new System.Drawing.Size(485, 21);
            this.cmbBoxMessage.TabIndex = 0;
            // 
            // grpBoxSettings
            // 
            this.grpBoxSettings.Controls.Add(this.chBoxShowTable);
            this.grpBoxSettings.Controls.Add(this.chBoxShowReceived);
            this.grpBoxSettings.Controls.Add(this.chBoxStop);
            this.grpBoxSettings.Controls.Add(this.chBoxShowSent);
            this.grpBoxSettings.Location = new System.Drawing.Point(3, 182);
            this.grpBoxSettings.Name = "grpBoxSettings";
            this.grpBoxSettings.Size = new System.Drawing.Size(628, 50);
            this.grpBoxSettings.TabIndex = 2;
            this.grpBoxSettings.TabStop = false;
            this.grpBoxSettings.Text = "Settings";
            // 
            // chBoxShowTable
            // 
            this.chBoxShowTable.AutoSize = true;
            this.chBoxShowTable.Location = new System.Drawing.Point(9, 27);
            this.chBoxShowTable.Name = "chBoxShowTable";
            this.chBoxShowTable.Size = new System.Drawing.Size(79, 17);
            this.chBoxShowTable.TabIndex = 4;
            this.chBoxShowTable.Text = "Show table";
            this.chBoxShowTable.UseVisualStyleBackColor = true;
            this.chBoxShowTable.CheckedChanged += new System.EventHandler(this.chBoxShowTable_CheckedChanged);
            // 
            // chBoxShowReceived
            // 
            this.chBoxShowReceived.AutoSize = true;
            this.chBoxShowReceived.Location = new System.Drawing.Point(202, 27);
            this.chBoxShowReceived.Name = "chBoxShowReceived";
            this.chBoxShowReceived.Size = new System.Drawing.Size(97, 17);
            this.chBoxShowReceived.TabIndex = 3;
            this.chBoxShowReceived.Text = "Show received";
            this.chBoxShowReceived.UseVisualStyleBackColor = true;
            this.chBoxShowReceived.CheckedChanged += new System.EventHandler(this.chBoxShowReceived_CheckedChanged);
            // 
            // chBoxStop
            // 
            this.chBoxStop.AutoSize = true;
            this.chBoxStop.Location = new System.Drawing.Point(318, 27);
            this.chBoxStop.Name = "chBoxStop";
            this.chBoxStop.Size = new System.Drawing.Size(48, 17);
            this.chBoxStop.TabIndex = 2;
            this.chBoxStop.Text = "Stop";
            this.chBoxStop.UseVisualStyleBackColor = true;
            this.chBoxStop.CheckedChanged += new System.EventHandler(this.chBoxStop_CheckedChanged);
            // 
            // chBoxShowSent
            // 
            this.chBoxShowSent.AutoSize = true;
            this.chBoxShowSent.Location = new System.Drawing.Point(107, 27);
            this.chBoxShowSent.Name = "chBoxShowSent";
            this.chBoxShowSent.Size = new System.Drawing.Size(76, 17);
            this.chBoxShowSent.TabIndex = 0;
            this.chBoxShowSent.Text = "Show sent";
            this.chBoxShowSent.UseVisualStyleBackColor = true;
            this.chBoxShowSent.CheckedChanged += new System.EventHandler(this.chBoxShowSent_CheckedChanged);
            // 
            // dgDataTable
            // 
            this.dgDataTable.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;
            this.dgDataTable.AllowUserToDeleteRows = false;
            this.dgDataTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgDataTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgDataTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgDataTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnLogs,
            this.ASCII,
            this.ColumnTime});
            this.dgDataTable.Location = new System.Drawing.Point(14, 255);
            this.dgDataTable.MinimumSize = new System.Drawing.Size(629, 202);
            this.dgDataTable.Name = "dgDataTable";
            this.dgDataTable.ReadOnly = true;
            this.dgDataTable.RowHeadersWidth = 71;
            this.dgDataTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgDataTable.RowTemplate.ReadOnly = true;
            this.dgDataTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgDataTable.Size = new System.Drawing.Size(629, 202);
            this.dgDataTable.TabIndex = 3;
            this.dgDataTable.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgDataTable_MouseDown);
            // 
            // ColumnLogs
            // 
            this.ColumnLogs.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLogs.HeaderText = "Logs";
            this.ColumnLogs.MinimumWidth = 200;
            this.ColumnLogs.Name = "ColumnLogs";
            this.ColumnLogs.ReadOnly = true;
            this.ColumnLogs.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnLogs.Width = 201;
            // 
            // ASCII
            // 
            this.ASCII.HeaderText = "ASCII ";
            this.ASCII.Name = "ASCII";
            this.ASCII.ReadOnly = true;
            // 
            // ColumnTime
            // 
            this.ColumnTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnTime.HeaderText = "Time";
            this.ColumnTime.MinimumWidth = 155;
            this.ColumnTime.Name = "ColumnTime";
            this.ColumnTime.ReadOnly = true;
            this.ColumnTime.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColumnTime.Width = 155;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioBtnAscii);
            this.groupBox1.Controls.Add(this.radioBtnHex);
            this.groupBox1.Location = new System.Drawing.Point(421, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(100, 117);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Command format";
            // 
            // radioBtnAscii
            // 
            this.radioBtnAscii.AutoSize = true;
            this.radioBtnAscii.Location = new System.Drawing.Point(9, 58);
            this.radioBtnAscii.Name = "radioBtnAscii";
            this.radioBtnAscii.Size = new System.Drawing.Size(52, 17);
            this.radioBtnAscii.TabIndex = 3;
            this.radioBtnAscii.Text = "ASCII";
            this.radioBtnAscii.UseVisualStyleBackColor = true;
            this.radioBtnAscii.CheckedChanged += new System.EventHandler(this.radioBtnAscii_CheckedChanged);
            // 
            // radioBtnHex
            // 
            this.radioBtnHex.AutoSize = true;
            this.radioBtnHex.Checked = true;
            this.radioBtnHex.Location = new System.Drawing.Point(9, 33);
            this.radioBtnHex.Name = "radioBtnHex";
            this.radioBtnHex.Size = new System.Drawing.Size(47, 17);
            this.radioBtnHex.TabIndex = 2;
            this.radioBtnHex.TabStop = true;
            this.radioBtnHex.Text = "HEX";
            this.radioBtnHex.UseVisualStyleBackColor = true;
            this.radioBtnHex.CheckedChanged += new System.EventHandler(this.radioBtnHex_CheckedChanged);
            // 
            // panelControls
            // 
            this.panelControls.Controls.Add(this.groupBox2);
            this.panelControls.Controls.Add(this.grpBoxNetworkSettings);
            this.panelControls.Controls.Add(this.groupBox1);
            this.panelControls.Controls.Add(this.grpBoxMessage);
            this.panelControls.Controls.Add(this.grpBoxProtocol);
            this.panelControls.Controls.Add(this.grpBoxSettings);
            this.panelControls.Location = new System.Drawing.Point(12, 12);
            this.panelControls.Name = "panelControls";
            this.panelControls.Size = new System.Drawing.Size(636, 237);
            this.panelControls.TabIndex = 5;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chBoxAsciiDisplay);
            this.groupBox2.Controls.Add(this.chBoxSplitLine);
            this.groupBox2.Location = new System.Drawing.Point(530, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(100, 117);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Display settings";
            // 
            // chBoxAsciiDisplay
            // 
            this.chBoxAsciiDisplay.AutoSize = true;
            this.chBoxAsciiDisplay.Checked = true;
            this.chBoxAsciiDisplay.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chBoxAsciiDisplay.Location = new System.Drawing.Point(6, 59);
            this.chBoxAsciiDisplay.Name = "chBoxAsciiDisplay";
            this.chBoxAsciiDisplay.Size = new System.Drawing.Size(88, 17);
            this.chBoxAsciiDisplay.TabIndex = 7;
            this.chBoxAsciiDisplay.Text = "ASCII display";
            this.chBoxAsciiDisplay.UseVisualStyleBackColor = true;
            this.chBoxAsciiDisplay.CheckedChanged += new System.EventHandler(this.chBoxAsciiDisplay_CheckedChanged);
            // 
            // chBoxSplitLine
            // 
            this.chBoxSplitLine.AutoSize = true;
            this.chBoxSplitLine.Location = new System.Drawing.Point(6, 34);
            this.chBoxSplitLine.Name = "chBoxSplitLine";
            this.chBoxSplitLine.Size = new System.Drawing.Size(65, 17);
            this.chBoxSplitLine.TabIndex = 6;
            this.chBoxSplitLine.Text = "Split line";
            this.chBoxSplitLine.UseVisualStyleBackColor = true;
            this.chBoxSplitLine.CheckedChanged += new System.EventHandler(this.chBoxSplitLine_CheckedChanged);
            // 
            // rightClickToolStrip
            // 
            this.rightClickToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearTsmItem,
            this.showSentTsmItem,
            this.showReceivedTsmItem,
            this.stopTsmItem,
            this.splitLineTSMItem,
            this.asciiDisplayTSMItem});
            this.rightClickToolStrip.Name = "cntxtMenuStrip";
            this.rightClickToolStrip.Size = new System.Drawing.Size(151, 136);
            // 
            // clearTsmItem
            // 
            this.clearTsmItem.Name = "clearTsmItem";
            this.clearTsmItem.Size = new System.Drawing.Size(150, 22);
            this.clearTsmItem.Text = "Clear";
            this.clearTsmItem.Click += new System.EventHandler(this.clearTsmItem_Click);
            // 
            // showSentTsmItem
            // 
            this.showSentTsmItem.CheckOnClick = true;
            this.showSentTsmItem.Name = "showSentTsmItem";
            this.showSentTsmItem.Size = new System.Drawing.Size(150, 22);
            this.showSentTsmItem.Text = "Show sent";
            this.showSentTsmItem.Click += new System.EventHandler(this.showSentTsmItem_Click);
            // 
            // showReceivedTsmItem
            // 
            this.showReceivedTsmItem.Name = "showReceivedTsmItem";
            this.showReceivedTsmItem.Size = new System.Drawing.Size(150, 22);
            this.showReceivedTsmItem.Text = "Show received";
            this.showReceivedTsmItem.Click += new System.EventHandler(this.showReceivedTsmItem_Click);
            // 
            // stopTsmItem
            // 
            this.stopTsmItem.Name = "stopTsmItem";
            this.stopTsmItem.Size = new System.Drawing.Size(150, 22);
            this.stopTsmItem.Text = "Stop";
            this.stopTsmItem.Click += new System.EventHandler(this.stopTsmItem_Click);
            // 
            // splitLineTSMItem
            // 
            this.splitLineTSMItem.Name = "splitLineTSMItem";
            this.splitLineTSMItem.Size = new System.Drawing.Size(150, 22);
            this.splitLineTSMItem.Text = "Split line";
            this.splitLineTSMItem.Click += new System.EventHandler(this.splitLineTSMItem_Click);
            // 
            // asciiDisplayTSMItem
            // 
            this.asciiDisplayTSMItem.Checked = true;
            this.asciiDisplayTSMItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.asciiDisplayTSMItem.Name = "asciiDisplayTSMItem";
            this.asciiDisplayTSMItem.Size = new System.Drawing.Size(150, 22);
            this.asciiDisplayTSMItem.Text = "ASCII display";
            this.asciiDisplayTSMItem.Click += new System.EventHandler(this.asciiDisplayTSMItem_Click);
            // 
            // Communicator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(658, 470);
            this.Controls.Add(this.panelControls);
            this.Controls.Add(this.dgDataTable);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(674, 509);
            this.Name = "Communicator";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Communicator";
            this.Load += new System.EventHandler(this.Communicator_Load);
            this.grpBoxNetworkSettings.ResumeLayout(false);
            this.grpBoxNetworkSettings.PerformLayout();
            this.grpBoxProtocol.ResumeLayout(false);
            this.grpBoxProtocol.PerformLayout();
            this.grpBoxMessage.ResumeLayout(false);
            this.grpBoxSettings.ResumeLayout(false);
            this.grpBoxSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgDataTable)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelControls.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.rightClickToolStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpBoxNetworkSettings;
        private System.Windows.Forms.TextBox txtBoxRemoteIp;
        private System.Windows.Forms.TextBox txtBoxRemotePort;
        private System.Windows.Forms.TextBox txtBoxLocalPort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grpBoxProtocol;
        private System.Windows.Forms.Button btnProtocol;
        private System.Windows.Forms.RadioButton radioBtnUdp;
        private System.Windows.Forms.RadioButton radioBtnTcpServer;
        private System.Windows.Forms.RadioButton radioBtnTcpClient;
        private System.Windows.Forms.GroupBox grpBoxMessage;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.ComboBox cmbBoxMessage;
        private System.Windows.Forms.GroupBox grpBoxSettings;
        private System.Windows.Forms.CheckBox chBoxShowReceived;
        private System.Windows.Forms.CheckBox chBoxStop;
        private System.Windows.Forms.CheckBox chBoxShowSent;
        private System.Windows.Forms.DataGridView dgDataTable;
        private System.Windows.Forms.CheckBox chBoxShowTable;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioBtnAscii;
        private System.Windows.Forms.RadioButton radioBtnHex;
        private System.Windows.Forms.Panel panelControls;
        private System.Windows.Forms.ContextMenuStrip rightClickToolStrip;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chBoxSplitLine;
        private System.Windows.Forms.ToolStripMenuItem clearTsmItem;
        private System.Windows.Forms.ToolStripMenuItem showSentTsmItem;
        private System.Windows.Forms.ToolStripMenuItem showReceivedTsmItem;
        private System.Windows.Forms.ToolStripMenuItem stopTsmItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLogs;
        private System.Windows.Forms.DataGridViewTextBoxColumn ASCII;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnTime;
        private System.Windows.Forms.ToolStripMenuItem splitLineTSMItem;
        private System.Windows.Forms.CheckBox chBoxAsciiDisplay;
        private System.Windows.Forms.ToolStripMenuItem asciiDisplayTSMItem;
    }
}
