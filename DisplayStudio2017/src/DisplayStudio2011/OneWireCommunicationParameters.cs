/*
 * Lets the user edit the memory layout, display size, font, colour, packet size and timeout
 * values, fill them in from an Excel workbook or a CSV file, and hand them to a
 * CommunicationSingle object. The constructor builds the controls and then localises them from
 * Settings.ini and a lng_ language file, read through the kernel32 profile-string calls that
 * GetCategories, GetKeys and GetIniFileString wrap. Read From File asks for a file and passes it,
 * by extension, to the Excel or CSV importer. Each importer matches rows by their Name column and
 * writes the value into the matching control. The controls, plus BojaPiksela and iLoadStatusRBR,
 * are the state that the imports and btnOK_Click share; btnOK_Click copies them out and closes the
 * form, so communicationSingle has to be set before then.
 */
namespace DisplayStudio2017
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Reflection;
    using ReadWriteCsv;
    using System.IO;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Dialog that edits the memory layout, display, font, packet size and timeout values and
    /// copies them to communicationSingle when OK is pressed. Cancel closes it without copying
    /// anything.
    /// </summary>
    public class OneWireCommunicationParameters : System.Windows.Forms.Form
    {
        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label label9;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label lDisplayWidth;
        private Label lDisplayHeight;
        private Label lLargeFontSupport;
        private Button btnReadfromFile;
        private Button btnOK;
        private Button btnCancel;
        private Label lPixelColor;
        private Label lDisplayCrossShape;
        /// <summary>
        /// Range 0 to 10,000 with a starting value of 1; the imports fill it from the "Horizontal
        /// segments height" row.
        /// </summary>
        public NumericUpDown numHorizontalSegmentsHeight;
        /// <summary>
        /// Range 0 to 10,000 with a starting value of 1; the imports fill it from the "Vertical
        /// segments width" row.
        /// </summary>
        public NumericUpDown numVerticalSegmentsWidth;
        private Label lHorizontalSegmentsHeight;
        private Label lVerticalSegmentsWidth;
        /// <summary>
        /// Checked only when the imported "Display cross shape" value is exactly "1"; btnOK_Click
        /// copies the state to the cbOblikKrsta of communicationSingle.
        /// </summary>
        public CheckBox cbOblikKrsta;
        /// <summary>
        /// No Click handler is attached to this button; its BackColor shows the colour last set by
        /// a "Pixels color" import row.
        /// </summary>
        public Button btnPixelColor;
        /// <summary>
        /// Holds only 2 or 3; the imports derive it from the active panel count rather than reading
        /// it directly.
        /// </summary>
        public NumericUpDown numFormatActivePanel;
        private Label lFormatActivePanel;
        private Label label18;

        /// <summary>
        /// These controls, not the int fields further down, hold the values between an import and
        /// btnOK_Click, which reads their Value and casts it to int.
        /// </summary>
        public NumericUpDown numListPointersAddr;
        public NumericUpDown numListPointersCount;
        public NumericUpDown numListPanelsAddr;
        public NumericUpDown numListPanelsCount;
        public NumericUpDown numIntFlashAddr;
        public NumericUpDown numIntFlashSize;
        public NumericUpDown numExternalFlashSize;
        public NumericUpDown numFontFlashAddr;
        public NumericUpDown numFontTableAddr;
        public NumericUpDown numFontTableCount;
        public NumericUpDown numFontRAMAddr;
        public NumericUpDown numFontRAMSize;
        public NumericUpDown numListTimersAddr;
        public NumericUpDown numListTimersCount;
        public NumericUpDown numDisplayWidth;
        public NumericUpDown numDisplayHeight;
        /// <summary>
        /// Starts checked, so large font support stays on unless an import row sets it to something
        /// other than "1".
        /// </summary>
        public CheckBox cbWideFonts;
        public System.Windows.Forms.NumericUpDown numMaxPacketSize;
        /// <summary>
        /// Sits outside the group box, directly on the form; neither import sets it, so only the
        /// user changes it from its starting value of 20.
        /// </summary>
        public System.Windows.Forms.NumericUpDown numOneWireTimeout;
        private System.Windows.Forms.Label lOneWireTimeout;
        private System.Windows.Forms.Label label16;
        /// <summary>
        /// Holds every parameter control and the Read From File button; the timeout, its labels and
        /// OK and Cancel sit on the form itself.
        /// </summary>
        private System.Windows.Forms.GroupBox gbOneWireCommunicationParameters;
        /// <summary>
        /// English defaults, replaced by Prevedi when the language file defines the matching key.
        /// </summary>
        private string sParametersTableMissing = "Parameters table missing from Excel file";
        /// <summary>
        /// Text and caption of the message box shown after an import finishes.
        /// </summary>
        private string sParametersFromFileSuccessfullyRead = "Parameters successfully read";
        private string sParametersFromFileSuccessfullyReadCaption = "Parameters successfully read";
        private string sError = "Error";
        private string sFileUsedByAnotherProcess = "File used by another process";
        /// <summary>
        /// Empty until a file is chosen; after that it holds the folder of that file, so the next
        /// open starts there.
        /// </summary>
        private string Zadnjifolder = "";
        /// <summary>
        /// Color.FromArgb with three arguments gives an opaque colour, so this starts as opaque
        /// white with alpha 255.
        /// </summary>
        private Color BojaPiksela = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// The dialog never creates or assigns this object; btnOK_Click is the only method that
        /// reads it.
        /// </summary>
        public CommunicationSingle communicationSingle;
        /// <summary>
        /// Filled from the Language key of Settings.ini and used both for the Prevod call and for
        /// the lng_ file name.
        /// </summary>
        private string sLanguage;
        private bool bLargeFontSupport = true;
        private int iListPointersAddr;
        private int iListPointersCount;
        private int iListPanelsAddr;
        private int iListPanelsCount;
        private int iIntFlashAddr;
        private int iIntFlashSize;
        private int iFlashSize;
        private int iFontFlashAddr;
        private int iFontTableAddr;
        private int iFontTableCount;
        private int iFontRAMAddr;
        private int iFontRAMSize;
        private int iListTimersAddr;
        private int iListTimersCount;
        private int iMaxPacketSize = 64;
        private int iDisplayWidth;
        private int iDisplayHeight;
        /// <summary>
        /// Stays 0 unless an import meets the LoadStatus row; btnOK_Click passes on whatever is
        /// here, so 0 goes out when no such row was read.
        /// </summary>
        private int iLoadStatusRBR;

        /// <summary>
        /// lpReturnString is a string that the call fills in place, so callers pass a pre-filled
        /// string at least nSize characters long.
        /// </summary>
        [DllImport("KERNEL32.DLL", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

        /// <summary>
        /// Writes one key of one section of an ini file.
        /// </summary>
        [DllImport("KERNEL32.DLL", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        /// <summary>
        /// Releases the component container when disposing, then lets the Form base class dispose
        /// the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Control ranges set here limit what the imports can set. Most numeric fields take 0 to
        /// 1,000,000. Display width has a minimum of 4 and steps by 4. Display height and packet
        /// size start at 1, with packet size defaulting to 64. Active Panel Format takes only 2 or
        /// 3. The timeout runs from 1 with a default of 20.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.numListPointersAddr = new System.Windows.Forms.NumericUpDown();
            this.numListPointersCount = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numListPanelsAddr = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numListPanelsCount = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.numIntFlashAddr = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.numIntFlashSize = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.numExternalFlashSize = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.numFontFlashAddr = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.numFontTableAddr = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.numFontTableCount = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.numFontRAMAddr = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.numFontRAMSize = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.numListTimersAddr = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.numListTimersCount = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.numDisplayWidth = new System.Windows.Forms.NumericUpDown();
            this.lDisplayWidth = new System.Windows.Forms.Label();
            this.numDisplayHeight = new System.Windows.Forms.NumericUpDown();
            this.lDisplayHeight = new System.Windows.Forms.Label();
            this.lLargeFontSupport = new System.Windows.Forms.Label();
            this.cbWideFonts = new System.Windows.Forms.CheckBox();
            this.btnReadfromFile = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lPixelColor = new System.Windows.Forms.Label();
            this.lDisplayCrossShape = new System.Windows.Forms.Label();
            this.numHorizontalSegmentsHeight = new System.Windows.Forms.NumericUpDown();
            this.numVerticalSegmentsWidth = new System.Windows.Forms.NumericUpDown();
            this.lHorizontalSegmentsHeight = new System.Windows.Forms.Label();
            this.lVerticalSegmentsWidth = new System.Windows.Forms.Label();
            this.cbOblikKrsta = new System.Windows.Forms.CheckBox();
            this.btnPixelColor = new System.Windows.Forms.Button();
            this.numFormatActivePanel = new System.Windows.Forms.NumericUpDown();
            this.lFormatActivePanel = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.numMaxPacketSize = new System.Windows.Forms.NumericUpDown();
            this.numOneWireTimeout = new System.Windows.Forms.NumericUpDown();
            this.lOneWireTimeout = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.gbOneWireCommunicationParameters = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.numListPointersAddr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numListPointersCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numListPanelsAddr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numListPanelsCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIntFlashAddr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIntFlashSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numExternalFlashSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFontFlashAddr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFontTableAddr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFontTableCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFontRAMAddr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFontRAMSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numListTimersAddr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numListTimersCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHorizontalSegmentsHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVerticalSegmentsWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFormatActivePanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxPacketSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOneWireTimeout)).BeginInit();
            this.gbOneWireCommunicationParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "ListPointersAddr:";
            // 
            // numListPointersAddr
            // 
            this.numListPointersAddr.Location = new System.Drawing.Point(110, 14);
            this.numListPointersAddr.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numListPointersAddr.Name = "numListPointersAddr";
            this.numListPointersAddr.Size = new System.Drawing.Size(59, 20);
            this.numListPointersAddr.TabIndex = 1;
            // 
            // numListPointersCount
            // 
            this.numListPointersCount.Location = new System.Drawing.Point(110, 40);
            this.numListPointersCount.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numListPointersCount.Name = "numListPointersCount";
            this.numListPointersCount.Size = new System.Drawing.Size(59, 20);
            this.numListPointersCount.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "ListPointersCount:";
            // 
            // numListPanelsAddr
            // 
            this.numListPanelsAddr.Location = new System.Drawing.Point(110, 66);
            this.numListPanelsAddr.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numListPanelsAddr.Name = "numListPanelsAddr";
            this.numListPanelsAddr.Size = new System.Drawing.Size(59, 20);
            this.numListPanelsAddr.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "ListPanelsAddr:";
            // 
            // numListPanelsCount
            // 
            this.numListPanelsCount.Location = new System.Drawing.Point(110, 92);
            this.numListPanelsCount.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numListPanelsCount.Name = "numListPanelsCount";
            this.numListPanelsCount.Size = new System.Drawing.Size(59, 20);
            this.numListPanelsCount.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 94);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(86, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "ListPanelsCount:";
            // 
            // numIntFlashAddr
            // 
            this.numIntFlashAddr.Location = new System.Drawing.Point(110, 118);
            this.numIntFlashAddr.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numIntFlashAddr.Name = "numIntFlashAddr";
            this.numIntFlashAddr.Size = new System.Drawing.Size(59, 20);
            this.numIntFlashAddr.TabIndex = 9;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 120);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(69, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "IntFlashAddr:";
            // 
            // numIntFlashSize
            // 
            this.numIntFlashSize.Location = new System.Drawing.Point(110, 144);
            this.numIntFlashSize.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numIntFlashSize.Name = "numIntFlashSize";
            this.numIntFlashSize.Size = new System.Drawing.Size(59, 20);
            this.numIntFlashSize.TabIndex = 11;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 146);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(67, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "IntFlashSize:";
            // 
            // numExternalFlashSize
            // 
            this.numExternalFlashSize.Location = new System.Drawing.Point(110, 170);
            this.numExternalFlashSize.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numExternalFlashSize.Name = "numExternalFlashSize";
            this.numExternalFlashSize.Size = new System.Drawing.Size(59, 20);
            this.numExternalFlashSize.TabIndex = 13;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(7, 172);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(93, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "ExternalFlashSize:";
            // 
            // numFontFlashAddr
            // 
            this.numFontFlashAddr.Location = new System.Drawing.Point(303, 14);
            this.numFontFlashAddr.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numFontFlashAddr.Name = "numFontFlashAddr";
            this.numFontFlashAddr.Size = new System.Drawing.Size(59, 20);
            this.numFontFlashAddr.TabIndex = 15;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(200, 16);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(78, 13);
            this.label8.TabIndex = 14;
            this.label8.Text = "FontFlashAddr:";
            // 
            // numFontTableAddr
            // 
            this.numFontTableAddr.Location = new System.Drawing.Point(303, 40);
            this.numFontTableAddr.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numFontTableAddr.Name = "numFontTableAddr";
            this.numFontTableAddr.Size = new System.Drawing.Size(59, 20);
            this.numFontTableAddr.TabIndex = 17;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(200, 42);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(80, 13);
            this.label9.TabIndex = 16;
            this.label9.Text = "FontTableAddr:";
            // 
            // numFontTableCount
            // 
            this.numFontTableCount.Location = new System.Drawing.Point(303, 66);
            this.numFontTableCount.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numFontTableCount.Name = "numFontTableCount";
            this.numFontTableCount.Size = new System.Drawing.Size(59, 20);
            this.numFontTableCount.TabIndex = 19;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(200, 68);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(86, 13);
            this.label10.TabIndex = 18;
            this.label10.Text = "FontTableCount:";
            // 
            // numFontRAMAddr
            // 
            this.numFontRAMAddr.Location = new System.Drawing.Point(303, 92);
            this.numFontRAMAddr.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numFontRAMAddr.Name = "numFontRAMAddr";
            this.numFontRAMAddr.Size = new System.Drawing.Size(59, 20);
            this.numFontRAMAddr.TabIndex = 21;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(200, 94);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(77, 13);
            this.label11.TabIndex = 20;
            this.label11.Text = "FontRAMAddr:";
            // 
            // numFontRAMSize
            // 
            this.numFontRAMSize.Location = new System.Drawing.Point(303, 118);
            this.numFontRAMSize.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numFontRAMSize.Name = "numFontRAMSize";
            this.numFontRAMSize.Size = new System.Drawing.Size(59, 20);
            this.numFontRAMSize.TabIndex = 23;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(200, 120);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(75, 13);
            this.label12.TabIndex = 22;
            this.label12.Text = "FontRAMSize:";
            // 
            // numListTimersAddr
            // 
            this.numListTimersAddr.Location = new System.Drawing.Point(303, 144);
            this.numListTimersAddr.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numListTimersAddr.Name = "numListTimersAddr";
            this.numListTimersAddr.Size = new System.Drawing.Size(59, 20);
            this.numListTimersAddr.TabIndex = 25;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(200, 146);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(79, 13);
            this.label13.TabIndex = 24;
            this.label13.Text = "ListTimersAddr:";
            // 
            // numListTimersCount
            // 
            this.numListTimersCount.Location = new System.Drawing.Point(303, 170);
            this.numListTimersCount.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numListTimersCount.Name = "numListTimersCount";
            this.numListTimersCount.Size = new System.Drawing.Size(59, 20);
            this.numListTimersCount.TabIndex = 27;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(200, 172);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(85, 13);
            this.label14.TabIndex = 26;
            this.label14.Text = "ListTimersCount:";
            // 
            // numDisplayWidth
            // 
            this.numDisplayWidth.Increment = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numDisplayWidth.Location = new System.Drawing.Point(507, 14);
            this.numDisplayWidth.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numDisplayWidth.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numDisplayWidth.Name = "numDisplayWidth";
            this.numDisplayWidth.Size = new System.Drawing.Size(59, 20);
            this.numDisplayWidth.TabIndex = 29;
            this.numDisplayWidth.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // lDisplayWidth
            // 
            this.lDisplayWidth.AutoSize = true;
            this.lDisplayWidth.Location = new System.Drawing.Point(403, 16);
            this.lDisplayWidth.Name = "lDisplayWidth";
            this.lDisplayWidth.Size = new System.Drawing.Size(72, 13);
            this.lDisplayWidth.TabIndex = 28;
            this.lDisplayWidth.Text = "Display width:";
            // 
            // numDisplayHeight
            // 
            this.numDisplayHeight.Location = new System.Drawing.Point(507, 40);
            this.numDisplayHeight.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numDisplayHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDisplayHeight.Name = "numDisplayHeight";
            this.numDisplayHeight.Size = new System.Drawing.Size(59, 20);
            this.numDisplayHeight.TabIndex = 31;
            this.numDisplayHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lDisplayHeight
            // 
            this.lDisplayHeight.AutoSize = true;
            this.lDisplayHeight.Location = new System.Drawing.Point(403, 42);
            this.lDisplayHeight.Name = "lDisplayHeight";
            this.lDisplayHeight.Size = new System.Drawing.Size(76, 13);
            this.lDisplayHeight.TabIndex = 30;
            this.lDisplayHeight.Text = "Display height:";
            // 
            // lLargeFontSupport
            // 
            this.lLargeFontSupport.AutoSize = true;
            this.lLargeFontSupport.Location = new System.Drawing.Point(403, 70);
            this.lLargeFontSupport.Name = "lLargeFontSupport";
            this.lLargeFontSupport.Size = new System.Drawing.Size(96, 13);
            this.lLargeFontSupport.TabIndex = 32;
            this.lLargeFontSupport.Text = "Large font support:";
            // 
            // cbWideFonts
            // 
            this.cbWideFonts.AutoSize = true;
            this.cbWideFonts.Checked = true;
            this.cbWideFonts.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbWideFonts.Location = new System.Drawing.Point(506, 69);
            this.cbWideFonts.Name = "cbWideFonts";
            this.cbWideFonts.Size = new System.Drawing.Size(15, 14);
            this.cbWideFonts.TabIndex = 33;
            this.cbWideFonts.UseVisualStyleBackColor = true;
            // 
            // btnReadfromFile
            // 
            this.btnReadfromFile.Location = new System.Drawing.Point(6, 230);
            this.btnReadfromFile.Name = "btnReadfromFile";
            this.btnReadfromFile.Size = new System.Drawing.Size(161, 23);
            this.btnReadfromFile.TabIndex = 36;
            this.btnReadfromFile.Text = "Read From File";
            this.btnReadfromFile.UseVisualStyleBackColor = true;
            this.btnReadfromFile.Click += new System.EventHandler(this.btnReadFromFile_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(426, 304);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 37;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(529, 304);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 38;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lPixelColor
            // 
            this.lPixelColor.AutoSize = true;
            this.lPixelColor.Location = new System.Drawing.Point(403, 177);
            this.lPixelColor.Name = "lPixelColor";
            this.lPixelColor.Size = new System.Drawing.Size(64, 13);
            this.lPixelColor.TabIndex = 54;
            this.lPixelColor.Text = "Pixels Color:";
            // 
            // lDisplayCrossShape
            // 
            this.lDisplayCrossShape.AutoSize = true;
            this.lDisplayCrossShape.Location = new System.Drawing.Point(403, 202);
            this.lDisplayCrossShape.Name = "lDisplayCrossShape";
            this.lDisplayCrossShape.Size = new System.Drawing.Size(107, 13);
            this.lDisplayCrossShape.TabIndex = 50;
            this.lDisplayCrossShape.Text = "Display Cross Shape:";
            // 
            // numHorizontalSegmentsHeight
            // 
            this.numHorizontalSegmentsHeight.Location = new System.Drawing.Point(549, 146);
            this.numHorizontalSegmentsHeight.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numHorizontalSegmentsHeight.Name = "numHorizontalSegmentsHeight";
            this.numHorizontalSegmentsHeight.Size = new System.Drawing.Size(39, 20);
            this.numHorizontalSegmentsHeight.TabIndex = 53;
            this.numHorizontalSegmentsHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numVerticalSegmentsWidth
            // 
            this.numVerticalSegmentsWidth.Location = new System.Drawing.Point(549, 120);
            this.numVerticalSegmentsWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numVerticalSegmentsWidth.Name = "numVerticalSegmentsWidth";
            this.numVerticalSegmentsWidth.Size = new System.Drawing.Size(39, 20);
            this.numVerticalSegmentsWidth.TabIndex = 52;
            this.numVerticalSegmentsWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lHorizontalSegmentsHeight
            // 
            this.lHorizontalSegmentsHeight.AutoSize = true;
            this.lHorizontalSegmentsHeight.Location = new System.Drawing.Point(402, 148);
            this.lHorizontalSegmentsHeight.Name = "lHorizontalSegmentsHeight";
            this.lHorizontalSegmentsHeight.Size = new System.Drawing.Size(141, 13);
            this.lHorizontalSegmentsHeight.TabIndex = 51;
            this.lHorizontalSegmentsHeight.Text = "Horizontal Segments Height:";
            // 
            // lVerticalSegmentsWidth
            // 
            this.lVerticalSegmentsWidth.AutoSize = true;
            this.lVerticalSegmentsWidth.Location = new System.Drawing.Point(402, 122);
            this.lVerticalSegmentsWidth.Name = "lVerticalSegmentsWidth";
            this.lVerticalSegmentsWidth.Size = new System.Drawing.Size(126, 13);
            this.lVerticalSegmentsWidth.TabIndex = 49;
            this.lVerticalSegmentsWidth.Text = "Vertical Segments Width:";
            // 
            // cbOblikKrsta
            // 
            this.cbOblikKrsta.AutoSize = true;
            this.cbOblikKrsta.Location = new System.Drawing.Point(547, 202);
            this.cbOblikKrsta.Name = "cbOblikKrsta";
            this.cbOblikKrsta.Size = new System.Drawing.Size(15, 14);
            this.cbOblikKrsta.TabIndex = 48;
            this.cbOblikKrsta.UseVisualStyleBackColor = true;
            // 
            // btnPixelColor
            // 
            this.btnPixelColor.Location = new System.Drawing.Point(547, 172);
            this.btnPixelColor.Name = "btnPixelColor";
            this.btnPixelColor.Size = new System.Drawing.Size(37, 23);
            this.btnPixelColor.TabIndex = 47;
            this.btnPixelColor.UseVisualStyleBackColor = true;
            // 
            // numFormatActivePanel
            // 
            this.numFormatActivePanel.Location = new System.Drawing.Point(549, 93);
            this.numFormatActivePanel.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numFormatActivePanel.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numFormatActivePanel.Name = "numFormatActivePanel";
            this.numFormatActivePanel.Size = new System.Drawing.Size(39, 20);
            this.numFormatActivePanel.TabIndex = 46;
            this.numFormatActivePanel.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // lFormatActivePanel
            // 
            this.lFormatActivePanel.AutoSize = true;
            this.lFormatActivePanel.Location = new System.Drawing.Point(402, 95);
            this.lFormatActivePanel.Name = "lFormatActivePanel";
            this.lFormatActivePanel.Size = new System.Drawing.Size(105, 13);
            this.lFormatActivePanel.TabIndex = 45;
            this.lFormatActivePanel.Text = "Active Panel Format:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(200, 198);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(87, 13);
            this.label18.TabIndex = 55;
            this.label18.Text = "Max packet size:";
            // 
            // numMaxPacketSize
            // 
            this.numMaxPacketSize.Location = new System.Drawing.Point(303, 196);
            this.numMaxPacketSize.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numMaxPacketSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numMaxPacketSize.Name = "numMaxPacketSize";
            this.numMaxPacketSize.Size = new System.Drawing.Size(59, 20);
            this.numMaxPacketSize.TabIndex = 56;
            this.numMaxPacketSize.Value = new decimal(new int[] {
            64,
            0,
            0,
            0});
            // 
            // numOneWireTimeout
            // 
            this.numOneWireTimeout.Location = new System.Drawing.Point(139, 289);
            this.numOneWireTimeout.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numOneWireTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numOneWireTimeout.Name = "numOneWireTimeout";
            this.numOneWireTimeout.Size = new System.Drawing.Size(52, 20);
            this.numOneWireTimeout.TabIndex = 58;
            this.numOneWireTimeout.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // lOneWireTimeout
            // 
            this.lOneWireTimeout.AutoSize = true;
            this.lOneWireTimeout.Location = new System.Drawing.Point(9, 291);
            this.lOneWireTimeout.Name = "lOneWireTimeout";
            this.lOneWireTimeout.Size = new System.Drawing.Size(96, 13);
            this.lOneWireTimeout.TabIndex = 57;
            this.lOneWireTimeout.Text = "One Wire Timeout:";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(197, 291);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(32, 13);
            this.label16.TabIndex = 59;
            this.label16.Text = "msec";
            // 
            // gbOneWireCommunicationParameters
            // 
            this.gbOneWireCommunicationParameters.Controls.Add(this.label1);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numListPointersAddr);
            this.gbOneWireCommunicationParameters.Controls.Add(this.label2);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numListPointersCount);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numMaxPacketSize);
            this.gbOneWireCommunicationParameters.Controls.Add(this.label3);
            this.gbOneWireCommunicationParameters.Controls.Add(this.label18);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numListPanelsAddr);
            this.gbOneWireCommunicationParameters.Controls.Add(this.lPixelColor);
            this.gbOneWireCommunicationParameters.Controls.Add(this.label4);
            this.gbOneWireCommunicationParameters.Controls.Add(this.lDisplayCrossShape);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numListPanelsCount);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numHorizontalSegmentsHeight);
            this.gbOneWireCommunicationParameters.Controls.Add(this.label5);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numVerticalSegmentsWidth);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numIntFlashAddr);
            this.gbOneWireCommunicationParameters.Controls.Add(this.lHorizontalSegmentsHeight);
            this.gbOneWireCommunicationParameters.Controls.Add(this.label6);
            this.gbOneWireCommunicationParameters.Controls.Add(this.lVerticalSegmentsWidth);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numIntFlashSize);
            this.gbOneWireCommunicationParameters.Controls.Add(this.cbOblikKrsta);
            this.gbOneWireCommunicationParameters.Controls.Add(this.label7);
            this.gbOneWireCommunicationParameters.Controls.Add(this.btnPixelColor);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numExternalFlashSize);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numFormatActivePanel);
            this.gbOneWireCommunicationParameters.Controls.Add(this.label8);
            this.gbOneWireCommunicationParameters.Controls.Add(this.lFormatActivePanel);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numFontFlashAddr);
            this.gbOneWireCommunicationParameters.Controls.Add(this.label9);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numFontTableAddr);
            this.gbOneWireCommunicationParameters.Controls.Add(this.btnReadfromFile);
            this.gbOneWireCommunicationParameters.Controls.Add(this.label10);
            this.gbOneWireCommunicationParameters.Controls.Add(this.cbWideFonts);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numFontTableCount);
            this.gbOneWireCommunicationParameters.Controls.Add(this.lLargeFontSupport);
            this.gbOneWireCommunicationParameters.Controls.Add(this.label11);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numDisplayHeight);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numFontRAMAddr);
            this.gbOneWireCommunicationParameters.Controls.Add(this.lDisplayHeight);
            this.gbOneWireCommunicationParameters.Controls.Add(this.label12);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numDisplayWidth);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numFontRAMSize);
            this.gbOneWireCommunicationParameters.Controls.Add(this.lDisplayWidth);
            this.gbOneWireCommunicationParameters.Controls.Add(this.label13);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numListTimersCount);
            this.gbOneWireCommunicationParameters.Controls.Add(this.numListTimersAddr);
            this.gbOneWireCommunicationParameters.Controls.Add(this.label14);
            this.gbOneWireCommunicationParameters.Location = new System.Drawing.Point(2, 2);
            this.gbOneWireCommunicationParameters.Name = "gbOneWireCommunicationParameters";
            this.gbOneWireCommunicationParameters.Size = new System.Drawing.Size(602, 262);
            this.gbOneWireCommunicationParameters.TabIndex = 60;
            this.gbOneWireCommunicationParameters.TabStop = false;
            // 
            // OneWireCommunicationParameters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(609, 334);
            this.Controls.Add(this.gbOneWireCommunicationParameters);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.numOneWireTimeout);
            this.Controls.Add(this.lOneWireTimeout);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "OneWireCommunicationParameters";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "One Wire Communication Parameters";
            this.Load += new System.EventHandler(this.OneWireCommunicationParameters_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numListPointersAddr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numListPointersCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numListPanelsAddr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numListPanelsCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIntFlashAddr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIntFlashSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numExternalFlashSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFontFlashAddr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFontTableAddr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFontTableCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFontRAMAddr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFontRAMSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numListTimersAddr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numListTimersCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHorizontalSegmentsHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVerticalSegmentsWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFormatActivePanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxPacketSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOneWireTimeout)).EndInit();
            this.gbOneWireCommunicationParameters.ResumeLayout(false);
            this.gbOneWireCommunicationParameters.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public OneWireCommunicationParameters()
        {
            InitializeComponent();
            // Translation must run after InitializeComponent, because it works on the controls
            // that call creates.
            Prevedi();
        }

        /// <summary>
        /// Localises the form in two passes. First Settings.ini chooses a language and hands the
        /// form's controls to Prevod. Then the lng_ file for that language overrides the window
        /// title and the message strings kept in fields.
        /// </summary>
        private void Prevedi()
        {
            // This is the value returned for any key that Settings.ini or the language file does
            // not define.
            string sDefault = "???";
            // Both ini files are looked up in the folder of the running executable, not in the
            // current directory.
            string sFolder = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            string sFile = sFolder + @"\Settings.ini";
            List<String> lCategories = GetCategories(sFile);
            // GetKeys returns the keys of the Settings section in file order; the values are
            // fetched one at a time below.
            List<String> lKeys = GetKeys(sFile, "Settings");
            // Keys are handled in file order, so "Language" must come before "Identifiers" in
            // Settings.ini. Otherwise sLanguage is still null when it is passed to Prevedi.
            foreach (string sKey in lKeys)
            {
                // The language is taken as stored; nothing checks that a matching lng_ file
                // exists.
                if (sKey == "Language")
                    sLanguage = GetIniFileString(sFile, "Settings", sKey, sDefault);
                // A value of exactly "1" sends the controls to Prevod.Identifikatori. Any other
                // value, including an empty one, sends them to Prevod.Prevedi with sLanguage.
                if (sKey == "Identifiers")
                    if (GetIniFileString(sFile, "Settings", sKey, sDefault) == "1")
                    {
                        Prevod t = new Prevod();
                        // this.Controls holds the group box and the controls placed directly on
                        // the form; the parameter controls are children of the group box.
                        t.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod t = new Prevod();
                        t.Prevedi(sLanguage, this.Controls);
                    }
            }
            // If Settings.ini has no "Language" key, sLanguage stays null and this path becomes
            // "lng_.ini".
            sFile = sFolder + @"\lng_" + sLanguage + ".ini";
            lCategories = GetCategories(sFile);
            // Only the Strings section of the language file is read, and its keys are matched
            // below by exact, case-sensitive name.
            lKeys = GetKeys(sFile, "Strings");
            foreach (string sKey in lKeys)
            {
                // Each string is replaced only when its key exists in the language file. Missing
                // keys keep the English text the field was initialised with.
                if (sKey == "sOneWireCommunicationParameters") this.Text = GetIniFileString(sFile, "Strings", sKey, sDefault);
                if (sKey == "sError") sError = GetIniFileString(sFile, "Strings", sKey, sDefault);
                if (sKey == "sParametersTableMissing") sParametersTableMissing = GetIniFileString(sFile, "Strings", sKey, sDefault);
                if (sKey == "sParametersFromFileSuccessfullyRead") sParametersFromFileSuccessfullyRead = GetIniFileString(sFile, "Strings", sKey, sDefault);
                if (sKey == "sParametersFromFileSuccessfullyReadCaption") sParametersFromFileSuccessfullyReadCaption = GetIniFileString(sFile, "Strings", sKey, sDefault);
                if (sKey == "sFileUsedByAnotherProcess") sFileUsedByAnotherProcess = GetIniFileString(sFile, "Strings", sKey, sDefault);
            }
        }

        /// <summary>
        /// Returns the section names of iniFile in file order.
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            char[] cSeparators = { '\0' };
            // The whole list of names must fit in 65536 characters; the API truncates a longer
            // list to fit.
            string defaultValue = new string(' ', 65536);
            // The API writes the section names into this space-filled string in place, each name
            // ending in '\0' and the list ending in an extra '\0'. Splitting "A\0B\0\0   " on '\0'
            // gives "A", "B", "" and the trailing spaces, and RemoveRange drops those last two.
            // The split must give at least two pieces, or RemoveRange throws.
            GetPrivateProfileString(null, null, null, defaultValue, 65536, iniFile);
            string s = defaultValue;
            List<string> list = new List<string>(s.Split(cSeparators));
            list.RemoveRange(list.Count - 2, 2);
            return list;
        }

        /// <summary>
        /// Returns the key names of one section of iniFile.
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            char[] cSeparators = { '\0' };
            string defaultValue = new string(' ', 32768);
            // Same layout as GetCategories, but the names are the keys of one section, in the
            // order they appear in the file, and the buffer is 32768 characters.
            GetPrivateProfileString(category, null, null, defaultValue, 32768, iniFile);
            string s = defaultValue;
            List<string> list = new List<string>(s.Split(cSeparators));
            list.RemoveRange(list.Count - 2, 2);
            return list;
        }
        /// <summary>
        /// Reads one value and returns defaultValue when the section or key is missing; Prevedi
        /// passes "???".
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            char[] cSeparators = { '\0' };
            string returnValue = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, returnValue, 1024, iniFile);
            string s = returnValue;
            // The value ends at the first '\0', so the spaces left after it are cut off. Values
            // longer than 1023 characters come back shortened. A missing key yields defaultValue.
            return s.Split(cSeparators)[0];
        }

        /// <summary>
        /// Handler for Read From File, wired in InitializeComponent.
        /// </summary>
        private void btnReadFromFile_Click(object sender, System.EventArgs e)
        {
            OpenFiletoRestoreParameters();
        }

        /// <summary>
        /// Lets the user pick an .xls, .xlsx or .csv file and hands it to the matching importer;
        /// cancelling the dialog leaves every control unchanged.
        /// </summary>
        private void OpenFiletoRestoreParameters()
        {
            DialogResult Result;

            OpenFileDialog OpenFileDlg = new OpenFileDialog();
            OpenFileDlg.CheckFileExists = true;
            OpenFileDlg.CheckPathExists = true;
            OpenFileDlg.DefaultExt = "xls";
            // The name box starts as "Parameters", and FilterIndex 1 selects the first filter, the
            // .xls one.
            OpenFileDlg.FileName = "Parameters";
            OpenFileDlg.Filter = "Microsoft Excel file ('97-2003)(*.xls)|*.xls|Microsoft Excel file (2007-2010)(*.xlsx)|*.xlsx|Comma separated values file (*.csv)|*.csv";
            OpenFileDlg.FilterIndex = 1;
            // Zadnjifolder is an instance field, so a new instance of this dialog starts again in
            // the Documents folder.
            if (Zadnjifolder.Length > 0)
            {
                OpenFileDlg.InitialDirectory = Zadnjifolder;
            }
            else
            {
                // Personal is the user's Documents folder.
                OpenFileDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            OpenFileDlg.ValidateNames = true;
            OpenFileDlg.Title = "Open File...";
            // Shown modally with this form as owner, so the code goes on only after the user
            // closes the file dialog.
            Result = OpenFileDlg.ShowDialog(this);
            if (Result == DialogResult.OK)
            {
                Cursor Cursor_Temp = this.Cursor;
                // The wait cursor stays for the whole import, including while any message box from
                // the importer is open.
                this.Cursor = Cursors.WaitCursor;
                // The folder is remembered only for later opens from this dialog instance.
                Zadnjifolder = Path.GetDirectoryName(OpenFileDlg.FileName);
                // The extension match is case-sensitive. Any extension other than exactly ".xls",
                // ".xlsx" or ".csv" goes through Excel.
                switch (Path.GetExtension(OpenFileDlg.FileName))
                {
                    // Both Excel formats go through the same importer.
                    case ".xls":
                        this.RestoreParametersFromExcel(OpenFileDlg.FileName);
                        break;
                    case ".xlsx":
                        this.RestoreParametersFromExcel(OpenFileDlg.FileName);
                        break;
                    case ".csv":
                        // CSV goes to its own importer, which does not start Excel.
                        this.RestoreParametersFromCSV(OpenFileDlg.FileName);
                        break;
                    default:
                        this.RestoreParametersFromExcel(OpenFileDlg.FileName);
                        break;
                }
                // The cursor is restored here. Both import methods catch their own exceptions, so
                // this line is reached after either one.
                this.Cursor = Cursor_Temp;
            }
        }

        /// <summary>
        /// Imports parameters from the sheet named Parameters through Excel automation, starting
        /// Excel on each call and quitting it at the end. Workbooks.Open runs before the try block,
        /// so the catch and finally below cover only the steps after it.
        /// </summary>
        private void RestoreParametersFromExcel(string sFajl)
        {
            Excel.Application excelApp = new Excel.Application();
            Excel.Workbook excelWorkbook = null;
            string filename = sFajl;
            excelWorkbook = excelApp.Workbooks.Open(filename, Type.Missing, false, 5, "", "", false, Excel.XlPlatform.xlWindows, "", true, false, 0, true, false, false);
            // Worksheets holds only worksheets, indexed from 1.
            Excel.Sheets excelSheets = excelWorkbook.Worksheets;
            Excel.Worksheet currentSheet = null;
            try
            {
                string requestedSheet = "Parameters";
                // The sheet name is compared without regard to case. If no sheet matches, the loop
                // leaves currentSheet on the last sheet, so the name is checked again after the
                // loop.
                for (int i = 1; i <= excelSheets.Count; i++)
                {
                    currentSheet = (Excel.Worksheet)excelSheets.get_Item(i);
                    // ToUpper on both sides makes "parameters" and "PARAMETERS" match too.
                    if (currentSheet.Name.ToUpper() == requestedSheet.ToUpper())
                        break;
                }
                // The name is compared again because the loop also ends on the last sheet when
                // nothing matched.
                if (currentSheet.Name.ToUpper() != requestedSheet.ToUpper())
                {
                    // Shown when no sheet is named Parameters in any letter case; no control has
                    // been changed at this point.
                    MessageBox.Show(sParametersTableMissing, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // bRadi keeps the row loop running. iSirtaRacunanja is the offset from row 1,
                    // so sheet row 1 is the header and row 2 is the first parameter.
                    bool bRadi = true;
                    int iSirtaRacunanja = 0;
                    while (bRadi)
                    {
                        // Each pass reads one sheet row, columns 1 to 20. Row 1 is the header, and
                        // columns 6 to 8 carry the colour bytes.
                        Excel.Range range = currentSheet.get_Range(currentSheet.Cells[1 + iSirtaRacunanja, 1], currentSheet.Cells[1 + iSirtaRacunanja, 20]);
                        System.Array valueArray = (System.Array)range.Cells.Value2;
                        // Value2 returns cell numbers as double. A cell holding 4096 becomes the
                        // string "4096", which int.Parse accepts, while 12.5 becomes "12.5", which
                        // int.Parse rejects.
                        string[] sArray = ConvertToStringArray(valueArray);
                        if (iSirtaRacunanja == 0)
                        {
                            // The header must match these six titles exactly. If it does not, the
                            // loop ends without reading any parameter row.
                            if (sArray[0] == "Number" && sArray[1] == "Name" && sArray[2] == "Group" && sArray[3] == "Editable" && sArray[4] == "Type" && sArray[5] == "Value")
                                iSirtaRacunanja++;
                            else
                                bRadi = false;
                        }
                        else
                        {
                            // Reading stops at the first row where any of the first five cells is
                            // empty. The Value cell is not checked here, so an empty value reaches
                            // int.Parse, which throws.
                            if (sArray[0] != "" && sArray[1] != "" && sArray[2] != "" && sArray[3] != "" && sArray[4] != "")
                            {
                                // The counter moves on before the name checks, so a row whose Name
                                // matches none of them is passed over and the next row is read.
                                iSirtaRacunanja++;
                                // This stores the row's Number column, not its Value. btnOK_Click
                                // passes it on as iLoadStatusRBR.
                                if (sArray[1] == "LoadStatus, 255=Loaded") iLoadStatusRBR = int.Parse(sArray[0]);
                                // Setting a NumericUpDown Value outside its Minimum or Maximum
                                // throws ArgumentOutOfRangeException, and so does int.Parse on
                                // text that is not a number. Either one ends the import in the
                                // catch below, which shows the error. Fields already set keep
                                // their new values.
                                if (sArray[1] == "ListPointersAddr") numListPointersAddr.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "ListPointersCount") numListPointersCount.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "ListPanelsAddr") numListPanelsAddr.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "ListPanelsCount") numListPanelsCount.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "IntFlashAddr") numIntFlashAddr.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "IntFlashSize") numIntFlashSize.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "ExternalFlashSize") numExternalFlashSize.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "FontFlashAddr") numFontFlashAddr.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "FontTableAddr") numFontTableAddr.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "FontTableCount") numFontTableCount.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "FontRAMAddr") numFontRAMAddr.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "FontRAMSize") numFontRAMSize.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "ListTimersAddr") numListTimersAddr.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "ListTimersCount") numListTimersCount.Value = int.Parse(sArray[5]);
                                // A width below 4 throws. A width that is not a multiple of 4,
                                // such as 130, is still accepted, because Increment only affects
                                // the arrow buttons.
                                if (sArray[1] == "Display width") numDisplayWidth.Value = int.Parse(sArray[5]);
                                // Display height must be at least 1, or setting Value throws.
                                if (sArray[1] == "Display height") numDisplayHeight.Value = int.Parse(sArray[5]);
                                // Packet size must be at least 1; 0 throws and ends the import.
                                if (sArray[1] == "Max packet size") numMaxPacketSize.Value = int.Parse(sArray[5]);
                                // Only the exact text "1" checks the box; "0", "yes" or an empty
                                // cell clear it.
                                if (sArray[1] == "Large font support") cbWideFonts.Checked = (sArray[5] == "1") ? true : false;
                                if (sArray[1] == "Table:Active panels in CODE mem")
                                {
                                    // int.Parse rejects a count such as 100.5 and throws before
                                    // the format is chosen.
                                    int i_Active_panels = int.Parse(sArray[5]);
                                    // The count picks the Active Panel Format, which must be 2 or
                                    // 3. For example, 150 gives 3 and 100 gives 2.
                                    if (i_Active_panels > 100)
                                        numFormatActivePanel.Value = 3;
                                    else
                                        numFormatActivePanel.Value = 2;
                                }
                                // Both segment sizes accept 0 to 10,000.
                                if (sArray[1] == "Vertical segments width") numVerticalSegmentsWidth.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "Horizontal segments height") numHorizontalSegmentsHeight.Value = int.Parse(sArray[5]);
                                if (sArray[1] == "Pixels color")
                                {
                                    byte[] rgbval = new byte[3];
                                    // The three colour components are decimal text in columns 6, 7
                                    // and 8. byte.Parse throws for values above 255.
                                    rgbval[0] = byte.Parse(sArray[5]);
                                    rgbval[1] = byte.Parse(sArray[6]);
                                    rgbval[2] = byte.Parse(sArray[7]);
                                    // Cells holding 255, 128 and 0 give an opaque orange, which
                                    // the colour button then shows.
                                    BojaPiksela = Color.FromArgb((int)rgbval[0], (int)rgbval[1], (int)rgbval[2]);
                                    this.btnPixelColor.BackColor = BojaPiksela;
                                }
                                // As with large font support, only "1" checks the box.
                                if (sArray[1] == "Display cross shape") cbOblikKrsta.Checked = (sArray[5] == "1") ? true : false;
                            }
                            else
                                bRadi = false;
                        }
                    }
                    // This message is shown after the loop however it ended, including when the
                    // header did not match and no row was read.
                    MessageBox.Show(sParametersFromFileSuccessfullyRead, sParametersFromFileSuccessfullyReadCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Any exception from a parse, a range check or an Excel call is shown with its own
                // message, and values already placed in controls keep them.
                MessageBox.Show(ex.Message, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Excel is told to quit before the COM references are released, and the release
                // goes from the sheets to the workbook to the application.
                excelApp.Quit();
                releaseObject(excelSheets);
                releaseObject(excelWorkbook);
                releaseObject(excelApp);
            }
        }

        /// <summary>
        /// Turns hex text into bytes two digits at a time, so "FF8000" gives {255, 128, 0} and
        /// "0a1B" gives {10, 27}; upper and lower case are both accepted.
        /// </summary>
        private byte[] HexStringToByteArray(string s)
        {
            s = s.Replace(" ", "");
            // The buffer is sized before the checks. For an odd length the result is discarded,
            // because the method returns null.
            byte[] buffer = new byte[s.Length / 2];
            // An empty string, an odd digit count or any character that is not a hex digit gives
            // null instead of a partial array.
            if (s == "" | (s.Length % 2 != 0))
            {
                buffer = null;
            }
            else
            {
                // The check runs after spaces are removed, so only hex digits may remain; a tab or
                // a "0x" prefix gives null.
                Regex testRegex = new System.Text.RegularExpressions.Regex("^[A-Fa-f0-9]*$");
                if (testRegex.IsMatch(s))
                {
                    for (int i = 0; i < s.Length; i += 2)
                    {
                        // Convert.ToByte with base 16 reads the two-digit pair, so "80" gives 128.
                        buffer[i / 2] = System.Convert.ToByte(s.Substring(i, 2), 16);
                    }
                }
                else
                {
                    buffer = null;
                }
            }
            return buffer;
        }

        /// <summary>
        /// Releases one COM reference and forces a collection; a failure is shown in a message box
        /// rather than thrown.
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                // ReleaseComObject lowers the reference count of the runtime wrapper for obj.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                // This clears only the parameter, not the caller's variable.
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                // ex.ToString includes the exception type and stack trace, not only the message.
                MessageBox.Show("Exception Occured while releasing object " + ex.ToString());
            }
            finally
            {
                // A forced collection lets the runtime wrappers for the released COM objects
                // finish, so Excel can exit.
                GC.Collect();
            }
        }

        /// <summary>
        /// Turns a one-row Value2 array into strings, one per cell.
        /// </summary>
        private string[] ConvertToStringArray(System.Array values)
        {
            string[] theArray = new string[values.Length];
            // Value2 of a range returns a 1-based two-dimensional array, so index i runs from 1
            // and is stored at i - 1. A 1×20 row gives Length 20 and fills theArray[0..19]. This
            // reads only the first row, and empty cells become "".
            for (int i = 1; i <= values.Length; i++)
            {
                if (values.GetValue(1, i) == null)
                    theArray[i - 1] = "";
                else
                    theArray[i - 1] = values.GetValue(1, i).ToString();
            }
            return theArray;
        }

        /// <summary>
        /// Imports parameters from a CSV file read with CsvFileReader. It accepts two header
        /// layouts, which differ in where the value sits and in which rows are read.
        /// </summary>
        private void RestoreParametersFromCSV(string sFajl)
        {
            CsvRow row = null;
            try
            {
                // The using block disposes the reader even when a parse or range error jumps to
                // the catch.
                using (CsvFileReader reader = new CsvFileReader(sFajl))
                {
                    row = new CsvRow();
                    // The header row must have exactly six fields. Two header layouts are
                    // accepted, and any other header is skipped with no message.
                    if (reader.ReadRow(row) && row.Count == 6)
                    {
                        // The header check is exact and case-sensitive, with the same titles the
                        // Excel import expects.
                        if (row[0] == "Number" && row[1] == "Name" && row[2] == "Group" && row[3] == "Editable" && row[4] == "Type" && row[5] == "Value")
                        {
                            // The same CsvRow is refilled by every ReadRow. A row with fewer
                            // fields than the index used throws into the catch below.
                            while (reader.ReadRow(row))
                            {
                                // Unlike the Excel import, this loop does not stop at an empty
                                // Name; it runs until ReadRow returns false, and a known name with
                                // an empty value throws in int.Parse.
                                if (row[1] == "LoadStatus, 255=Loaded") iLoadStatusRBR = int.Parse(row[0]);
                                if (row[1] == "ListPointersAddr") numListPointersAddr.Value = int.Parse(row[5]);
                                if (row[1] == "ListPointersCount") numListPointersCount.Value = int.Parse(row[5]);
                                if (row[1] == "ListPanelsAddr") numListPanelsAddr.Value = int.Parse(row[5]);
                                if (row[1] == "ListPanelsCount") numListPanelsCount.Value = int.Parse(row[5]);
                                if (row[1] == "IntFlashAddr") numIntFlashAddr.Value = int.Parse(row[5]);
                                if (row[1] == "IntFlashSize") numIntFlashSize.Value = int.Parse(row[5]);
                                if (row[1] == "ExternalFlashSize") numExternalFlashSize.Value = int.Parse(row[5]);
                                if (row[1] == "FontFlashAddr") numFontFlashAddr.Value = int.Parse(row[5]);
                                if (row[1] == "FontTableAddr") numFontTableAddr.Value = int.Parse(row[5]);
                                if (row[1] == "FontTableCount") numFontTableCount.Value = int.Parse(row[5]);
                                if (row[1] == "FontRAMAddr") numFontRAMAddr.Value = int.Parse(row[5]);
                                if (row[1] == "FontRAMSize") numFontRAMSize.Value = int.Parse(row[5]);
                                if (row[1] == "ListTimersAddr") numListTimersAddr.Value = int.Parse(row[5]);
                                if (row[1] == "ListTimersCount") numListTimersCount.Value = int.Parse(row[5]);
                                // The range rules of the Excel import hold here too: width at
                                // least 4, height at least 1.
                                if (row[1] == "Display width") numDisplayWidth.Value = int.Parse(row[5]);
                                if (row[1] == "Display height") numDisplayHeight.Value = int.Parse(row[5]);
                                if (row[1] == "Large font support") cbWideFonts.Checked = (row[5] == "1") ? true : false;
                                if (row[1] == "Max packet size") numMaxPacketSize.Value = int.Parse(row[5]);
                                if (row[1] == "Large font support") cbWideFonts.Checked = (row[5] == "1") ? true : false;
                                if (row[1] == "Table:Active panels in CODE mem") 
                                {
                                    int i_Active_panels = int.Parse(row[5]);
                                    // As in the Excel import, a count above 100 gives format 3 and
                                    // any other count gives 2.
                                    if (i_Active_panels > 100)
                                        numFormatActivePanel.Value = 3;
                                    else
                                        numFormatActivePanel.Value = 2;
                                }
                                if (row[1] == "Vertical segments width") numVerticalSegmentsWidth.Value = int.Parse(row[5]);
                                if (row[1] == "Horizontal segments height") numHorizontalSegmentsHeight.Value = int.Parse(row[5]);
                                // Here the colour is one hex field, not three decimal fields as in
                                // the Excel sheet.
                                if (row[1] == "Pixels color") 
                                {
                                    string bojaPiksela = row[5];
                                    // Spaces are removed, so "FF 80 00" becomes FF8000 and then
                                    // {255, 128, 0}. At least six hex digits are needed. Otherwise
                                    // rgbval is null or too short, and indexing it throws into the
                                    // catch below.
                                    byte[] rgbval = HexStringToByteArray(bojaPiksela);
                                    // Only the first three bytes are used, so "FF800012" gives the
                                    // same colour as "FF8000".
                                    BojaPiksela = Color.FromArgb((int)rgbval[0], (int)rgbval[1], (int)rgbval[2]);
                                    this.btnPixelColor.BackColor = BojaPiksela;
                                }
                                if (row[1] == "Display cross shape") cbOblikKrsta.Checked = (row[5] == "1") ? true : false;
                            }
                            // Reached only after every row has been read without an exception.
                            MessageBox.Show(sParametersFromFileSuccessfullyRead, sParametersFromFileSuccessfullyReadCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else if (row[0] == "Category" && row[1] == "Name" && row[2] == "Type" && row[3] == "Value" && row[4] == "HexValue" && row[5] == "Edit")
                        {
                            // In this layout the value is in field 3, and only the memory layout,
                            // the display size and large font support are read.
                            while (reader.ReadRow(row))
                            {
                                // Rows for packet size, colour, segments or cross shape are passed
                                // over in this layout, so those controls keep the values they
                                // held.
                                if (row[1] == "LoadStatus, 255=Loaded") iLoadStatusRBR = int.Parse(row[3]);
                                if (row[1] == "ListPointersAddr") numListPointersAddr.Value = int.Parse(row[3]);
                                if (row[1] == "ListPointersCount") numListPointersCount.Value = int.Parse(row[3]);
                                if (row[1] == "ListPanelsAddr") numListPanelsAddr.Value = int.Parse(row[3]);
                                if (row[1] == "ListPanelsCount") numListPanelsCount.Value = int.Parse(row[3]);
                                if (row[1] == "IntFlashAddr") numIntFlashAddr.Value = int.Parse(row[3]);
                                if (row[1] == "IntFlashSize") numIntFlashSize.Value = int.Parse(row[3]);
                                if (row[1] == "ExternalFlashSize") numExternalFlashSize.Value = int.Parse(row[3]);
                                if (row[1] == "FontFlashAddr") numFontFlashAddr.Value = int.Parse(row[3]);
                                if (row[1] == "FontTableAddr") numFontTableAddr.Value = int.Parse(row[3]);
                                if (row[1] == "FontTableCount") numFontTableCount.Value = int.Parse(row[3]);
                                if (row[1] == "FontRAMAddr") numFontRAMAddr.Value = int.Parse(row[3]);
                                if (row[1] == "FontRAMSize") numFontRAMSize.Value = int.Parse(row[3]);
                                if (row[1] == "ListTimersAddr") numListTimersAddr.Value = int.Parse(row[3]);
                                if (row[1] == "ListTimersCount") numListTimersCount.Value = int.Parse(row[3]);
                                if (row[1] == "Display width") numDisplayWidth.Value = int.Parse(row[3]);
                                if (row[1] == "Display height") numDisplayHeight.Value = int.Parse(row[3]);
                                if (row[1] == "Large font support") cbWideFonts.Checked = (row[3] == "1") ? true : false;
                            }
                            MessageBox.Show(sParametersFromFileSuccessfullyRead, sParametersFromFileSuccessfullyReadCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch
            {
                // Every failure in the CSV import shows this message, including a header with too
                // few fields, a parse error and an out-of-range value.
                MessageBox.Show(sFileUsedByAnotherProcess, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies the dialog's values to communicationSingle and closes the form. Nothing is
        /// checked here beyond the ranges the controls already enforce. No DialogResult is set, so
        /// OK and Cancel differ only in whether communicationSingle was written.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // communicationSingle must be assigned by the caller before OK is pressed, or this
            // line throws NullReferenceException.
            communicationSingle.iLoadStatusRBR = iLoadStatusRBR;
            // Casting decimal to int drops any fraction; the controls show no decimal places, and
            // their maximum of 1,000,000 fits in an int.
            communicationSingle.iListPointersAddr = (int)numListPointersAddr.Value;
            communicationSingle.iListPointersCount = (int)numListPointersCount.Value;
            communicationSingle.iListPanelsAddr = (int)numListPanelsAddr.Value;
            communicationSingle.iListPanelsCount = (int)numListPanelsCount.Value;
            communicationSingle.iIntFlashAddr = (int)numIntFlashAddr.Value;
            communicationSingle.iIntFlashSize = (int)numIntFlashSize.Value;
            // The external flash size goes into the iFlashSize field.
            communicationSingle.iFlashSize = (int)numExternalFlashSize.Value;
            communicationSingle.iFontFlashAddr = (int)numFontFlashAddr.Value;
            communicationSingle.iFontTableAddr = (int)numFontTableAddr.Value;
            communicationSingle.iFontTableCount = (int)numFontTableCount.Value;
            communicationSingle.iFontRAMAddr = (int)numFontRAMAddr.Value;
            communicationSingle.iFontRAMSize = (int)numFontRAMSize.Value;
            communicationSingle.iListTimersAddr = (int)numListTimersAddr.Value;
            communicationSingle.iListTimersCount = (int)numListTimersCount.Value;
            communicationSingle.iMaxPacketSize = (int)numMaxPacketSize.Value;
            communicationSingle.bWideFonts = cbWideFonts.Checked;
            // Some values go into fields and some straight into the controls of the communication
            // screen, so that screen shows them at once.
            communicationSingle.numFormatActivePanel.Value = numFormatActivePanel.Value;
            communicationSingle.numDisplayWidth.Value = (int)numDisplayWidth.Value;
            communicationSingle.numDisplayHeight.Value = (int)numDisplayHeight.Value;
            // BojaPiksela is white unless an import has set a colour, and that value is passed on
            // here.
            communicationSingle.BojaPiksela = BojaPiksela;
            communicationSingle.btnPixelColor.BackColor = BojaPiksela;
            communicationSingle.cbOblikKrsta.Checked = cbOblikKrsta.Checked;
            // The timeout is in milliseconds, as the label next to it says.
            communicationSingle.iOneWireTimeout = (int)numOneWireTimeout.Value;
            this.Close();
        }

        /// <summary>
        /// Closes without touching communicationSingle, so values imported into this form are not
        /// passed on.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Wired to the Load event but empty; localisation has already run in the constructor.
        /// </summary>
        private void OneWireCommunicationParameters_Load(object sender, EventArgs e)
        {

        }
    }
}
