/*
 * Edits, compiles and runs a small semicolon-separated command script that drives a display device
 * through a LORSATROController, with a tabbed text editor for the script and an output list for
 * results. Compile turns the editor text into a list of codeEntry records. Run takes a snapshot of
 * the text, compiles it again on a worker thread, and walks the entries: it issues controller
 * requests, sleeps, jumps, or updates a single integer counter. Replies from the device come back
 * as controller events, and their handlers add timestamped lines to the output list and to a log
 * file for the run. The run thread and the event handlers share the counter, the last received
 * file list, the script folder and the log file name; Run sets the last two before it starts the
 * thread.
 */
using LORSATRO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Actions;
using ICSharpCode.TextEditor.Document;
using System.Linq;

namespace DisplayStudio2017
{
    /// <summary>
    /// A form that holds one script editor tab, a menu, and Output/Input list tabs; it owns its own
    /// controller instance, created from the connection settings when the form is built.
    /// </summary>
    public class DScript : Form
    {
        private TextEditorControl code;
        /// <summary>
        /// Holds the command words accepted as the first token of a statement. The check against
        /// this list is exact and case-sensitive, so "write" is rejected. Every word here needs a
        /// matching case label in compile, or that statement passes the first check and then
        /// produces no entry.
        /// </summary>
        private List<String> keyWords;
        private void fillKeyWords()
        {
            keyWords.Add("WRITE");
            keyWords.Add("READ");
            keyWords.Add("READ_IND");
            keyWords.Add("READ_NAME");
            keyWords.Add("READ_VAR");
            keyWords.Add("DELETE");
            keyWords.Add("DELETE_VAR");
            keyWords.Add("DELETEALL");
            keyWords.Add("GOTO");
            keyWords.Add("LIST");
            keyWords.Add("SLEEP");
            keyWords.Add("VAR");
            keyWords.Add("GOTOIFE");
            keyWords.Add("PRINT");
            keyWords.Add("IMG1");
            keyWords.Add("IMG2T");
            keyWords.Add("IMG2B");
            keyWords.Add("SET_IMG1");
            keyWords.Add("SET_IMG2T");
            keyWords.Add("SET_IMG2B");
            keyWords.Add("FORMAT");
            keyWords.Add("RESET");
            keyWords.Add("SET_PARAM");
        }

        /// <summary>
        /// Copy of the file list from the most recent FileListReceived event. It is replaced as a
        /// whole on each reply. READ_IND, READ_NAME, READ_VAR and DELETE_VAR index into it, so a
        /// script needs a LIST whose reply has already arrived before these commands see any files.
        /// </summary>
        List<LORSATROController.ELNENORFileDesc> fileListI = new List<LORSATROController.ELNENORFileDesc>();

        /// <summary>
        /// The script's single counter, changed by VAR and tested by GOTOIFE, PRINT, READ_VAR and
        /// DELETE_VAR. It is a form field that run never resets, so its value carries over from one
        /// run to the next.
        /// </summary>
        private int var = 0;
        /// <summary>
        /// Holds the most recently started run thread; Stop aborts only this one.
        /// </summary>
        Thread thread;
        /// <summary>
        /// Script text copied from the editor on the UI thread before the run thread starts, so run
        /// never reads the editor control directly.
        /// </summary>
        String text;

        /// <summary>
        /// Result of compile: hasError and error describe the first failure, and code lists one
        /// entry per accepted statement, in source order. On an error, compile returns at once and
        /// code holds only the entries compiled before the failing statement.
        /// </summary>
        public struct assembly
        {
            public bool hasError;
            public string error;
            public List<codeEntry> code;
        };

        /// <summary>
        /// One compiled statement. command holds one of the opcode constants below, and the other
        /// fields are reused by meaning for each command: index is a jump target, a delete index,
        /// an image index or a VAR operator (0 for +, 1 for -, 2 for =); value is a SLEEP duration
        /// in milliseconds, a VAR operand or a GOTOIFE comparison value; data holds the file bytes
        /// read for WRITE.
        /// </summary>
        public struct codeEntry
        {
            public int command;
            public int index;
            public int fileType;
            public int value;
            public string fileName;
            public List<byte> data;
            public string filePath;
            public UInt16 addr;
            public UInt32 fileSize;
            public int width;
            public int height;
            public int paramIndex;
            public string paramValue;
        };

        public MainForm mainForm;
        public LORSATROController mt;

        /// <summary>
        /// Opcode numbers stored in codeEntry.command. The run loop switches on them, and WRITE
        /// also compares a file type against DELETE_VAR, which here is just the number 22.
        /// </summary>
        public const int WRITE = 0, READ = 1, DELETE = 2, DELETEALL = 3, GOTO = 4, LIST = 5, SLEEP = 6, IMG1 = 7,
            IMG2T = 8, IMG2B = 9, SET_IMG1 = 10, SET_IMG2T = 11, SET_IMG2B = 12, VAR = 13, GOTOIFE = 14, PRINT = 15,
            FORMAT = 16, RESET = 17, SET_PARAM = 18, READ_IND = 19, READ_NAME = 20, READ_VAR = 21, DELETE_VAR = 22;

        /// <summary>
        /// Properties taken from the first editor created. Any later editor is given this same
        /// object, so a view setting changed on one editor applies to all of them.
        /// </summary>
        ITextEditorProperties _editorSettings = null;

        string sLanguage = null;
        /// <summary>
        /// Folder used to resolve WRITE file names, to save received images and to hold the log.
        /// Until the first Run it is the root-relative "\DScript\"; Run replaces it with the
        /// DScript folder under Utils.DATA_FOLDER.
        /// </summary>
        string DSCRIPT_PATH = "\\DScript\\";
        /// <summary>
        /// Log file name inside DSCRIPT_PATH. Each Run gives it a new timestamped name, so each run
        /// writes its own log.
        /// </summary>
        string outputFileName = "output.txt";

        private IContainer components = null;
        private TabControl fileTabs;
        private SaveFileDialog saveFileDialog;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem tsFile;
        private ToolStripMenuItem tsScript;
        private ToolStripMenuItem tsOptions;
        private TabControl tab;
        private TabPage tabPageOutput;
        private ListBox lbOutput;
        private ToolStripMenuItem tsFileNew;
        private ToolStripMenuItem tsFileOpen;
        private ToolStripMenuItem tsFileSave;
        private ToolStripMenuItem tsScriptCompile;
        private ToolStripMenuItem tsScriptRun;
        private ToolStripMenuItem tsScriptStop;
        private TabPage tabPageInput;
        private ListBox lbInput;

        /// <summary>
        /// Builds the form, translates its captions, loads the command words, opens one editor tab
        /// and creates a controller for the configured connection. Controls must exist before
        /// Prevedi sets their texts.
        /// </summary>
        public DScript(MainForm main)
        {
            InitializeComponent();            
            Prevedi();

            keyWords = new List<string>();
            fillKeyWords();
            // The only editor tab; Compile, Run, Open and Save all read or write this control's
            // text.
            code = AddNewTextEditor("DScript.ds");
            // The flags are checked in order: Ethernet (UDP on port 51812), then WiFi, then
            // Bluetooth, and serial with the saved baud rate and port name when none of them is
            // set. The first flag that is true wins, even if more than one is set.
            if (Properties.Settings.Default.bEthernet)
                mt = new LORSATROController(Properties.Settings.Default.IPAddress, 51812, main.UDP51812RecBuffSize);
            else if (Properties.Settings.Default.bWiFi)
                mt = new LORSATROController(main.SerialRecBuffSize);
            else if (Properties.Settings.Default.bBluetooth)
                mt = new LORSATROController(Properties.Settings.Default.Bluetooth_Address);
            else
                mt = new LORSATROController(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, main.SerialRecBuffSize);
            mainForm = main;

            // Each controller event is routed to a handler below. Every handler writes a
            // timestamped line to the output list and to the log.
            mt.Error += new LORSATROController.ErrorOccurred(mt_Error);
            mt.FileSent += new LORSATROController.SendFileResponse(mt_MediaSent);
            mt.FileDeleted += new LORSATROController.DeleteResponseReceived(mt_FileDeleted);
            mt.FileRead += new LORSATROController.FileReceived(mt_FileRead);
            mt.ImageRead += new LORSATROController.ImageReceived(mt_ImageRead);
            mt.FileListReceived += new LORSATROController.FileListProcessed(mt_FileListReceived);
            mt.ActiveImageIndexRead += new LORSATROController.ActiveImageIndexReceived(mt_ActiveImageIndexRead);
            mt.ActiveImageSet += new LORSATROController.ActiveImageIndexChanged(mt_ActiveImageSet);
            mt.FormatCompleted += new LORSATROController.FormatResponseReceived(mt_FormatCompleted);
            mt.ModeChanged += new LORSATROController.ChangeModeResponseReceived(mt_ModeChanged);
            mt.ParameterSet += new LORSATROController.PttParamSetReceived(mt_ParameterSet);
        }

        /// <summary>
        /// Loads UI text from INI files under Utils.DATA_FOLDER\Languages. The Settings section of
        /// Settings.ini gives the language name and the Identifiers flag. The Strings section of
        /// lng_&lt;language&gt;.ini then supplies the form title and the menu and tab captions. A
        /// missing value comes back as "???".
        /// </summary>
        private void Prevedi()
        {
            string emptyText = "???";
            var directoryPath = Utils.DATA_FOLDER + "\\Languages";
            var iniPath = directoryPath + "\\Settings.ini";

            List<String> categories = Utils.GetCategories(iniPath);
            List<String> keys = Utils.GetKeys(iniPath, "Settings");

            foreach (var key in keys)
            {
                // sLanguage is set only when the loop reaches the Language key. If Identifiers
                // comes before Language in the file, prevod.Prevedi is called while sLanguage is
                // still null.
                if (key == "Language")
                {
                    sLanguage = Utils.GetIniFileString(iniPath, "Settings", key, emptyText);
                }
                if (key == "Identifiers")
                {
                    // When Identifiers is "1", the controls are labelled through
                    // prevod.Identifikatori. For any other value they are translated into the
                    // chosen language.
                    if (Utils.GetIniFileString(iniPath, "Settings", key, emptyText) == "1")
                    {
                        Prevod prevod = new Prevod();
                        prevod.Identifikatori(Controls);
                    }
                    else
                    {
                        Prevod prevod = new Prevod();
                        prevod.Prevedi(sLanguage, Controls);
                    }
                }
            }

            // The language name is built straight into the file name; for example, a language "en"
            // reads lng_en.ini.
            iniPath = directoryPath + "\\lng_" + sLanguage + ".ini";
            categories = Utils.GetCategories(iniPath);
            keys = Utils.GetKeys(iniPath, "Strings");

            foreach (var key in keys)
            {
                // The Strings key tsScript1 sets the window title, while tsScript sets the Script
                // menu caption.
                if (key == "tsScript1")
                {
                    Text = Utils.GetIniFileString(iniPath, "Strings", key, emptyText);
                }
                if (key == "tsFile")
                {
                    tsFile.Text = Utils.GetIniFileString(iniPath, "Strings", key, emptyText);
                }
                if (key == "tsFileNew")
                {
                    tsFileNew.Text = Utils.GetIniFileString(iniPath, "Strings", key, emptyText);
                }
                if (key == "tsFileOpen")
                {
                    tsFileOpen.Text = Utils.GetIniFileString(iniPath, "Strings", key, emptyText);
                }
                if (key == "tsFileSave")
                {
                    tsFileSave.Text = Utils.GetIniFileString(iniPath, "Strings", key, emptyText);
                }
                if (key == "tsScript")
                {
                    tsScript.Text = Utils.GetIniFileString(iniPath, "Strings", key, emptyText);
                }
                if (key == "tsScriptCompile")
                {
                    tsScriptCompile.Text = Utils.GetIniFileString(iniPath, "Strings", key, emptyText);
                }
                if (key == "tsScriptRun")
                {
                    tsScriptRun.Text = Utils.GetIniFileString(iniPath, "Strings", key, emptyText);
                }
                if (key == "tsScriptStop")
                {
                    tsScriptStop.Text = Utils.GetIniFileString(iniPath, "Strings", key, emptyText);
                }
                if (key == "tsOptions")
                {
                    tsOptions.Text = Utils.GetIniFileString(iniPath, "Strings", key, emptyText);
                }
                if (key == "tabPageOutput")
                {
                    tabPageOutput.Text = Utils.GetIniFileString(iniPath, "Strings", key, emptyText);
                }
                if (key == "tabPageInput")
                {
                    tabPageInput.Text = Utils.GetIniFileString(iniPath, "Strings", key, emptyText);
                }
            }
        }

        /// <summary>
        /// The controller may raise its events on a thread other than the UI thread. Each handler
        /// therefore adds its line through lbOutput.Invoke, which runs the add on the list box's
        /// own thread and waits for it, and then appends the same text to the log file.
        /// </summary>
        private void mt_ParameterSet(bool success)
        {
            if (success)
            {
                // No separator is placed between the timestamp and the message here, so the line
                // reads as the time followed directly by "Parameter Set".
                lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(DateTime.Now.ToString() + "Parameter Set"); }));
                logOuput(DateTime.Now.ToString() + "Parameter Set");
            }
            else
            {
                lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(DateTime.Now.ToString() + "Set Parameter Failed"); }));
                logOuput(DateTime.Now.ToString() + "Set Parameter Failed");
            }
        }

        /// <summary>
        /// The mode text comes from the controller and is logged exactly as received.
        /// </summary>
        private void mt_ModeChanged(string mode)
        {
            lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(DateTime.Now.ToString() + " - " + mode); }));
            logOuput(DateTime.Now.ToString() + " - " + mode);
        }

        private void mt_FormatCompleted(bool success)
        {
            if (success)
            {
                lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(DateTime.Now.ToString() + "Format Succeded"); }));
                logOuput(DateTime.Now.ToString() + "Format Succeded");
            }
            else
            {
                lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(DateTime.Now.ToString() + "Format Failed"); }));
                logOuput(DateTime.Now.ToString() + "Format Failed");
            }
        }

        private void mt_ActiveImageSet(bool success)
        {
            if (success)
            {
                lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(DateTime.Now.ToString() + " - Success"); }));
                logOuput(DateTime.Now.ToString() + " - Success");
            }
            else
            {
                lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(DateTime.Now.ToString() + " - ERR"); }));
                logOuput(DateTime.Now.ToString() + " - ERR");
            }
        }

        /// <summary>
        /// Logs the active image index that the device returned for an IMG1, IMG2T or IMG2B
        /// request.
        /// </summary>
        private void mt_ActiveImageIndexRead(int index)
        {
            lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(DateTime.Now.ToString() + " - (" + index.ToString() + ") OK"); }));
            logOuput(DateTime.Now.ToString() + " - (" + index.ToString() + ") OK");
        }

        /// <summary>
        /// The error code is not logged; only the message text is shown and written.
        /// </summary>
        private void mt_Error(string errorMessage, LORSATROController.ErrorCode errorCode)
        {
            lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(DateTime.Now.ToString() + " - " + errorMessage); }));
            logOuput(DateTime.Now.ToString() + " - " + errorMessage);
        }

        /// <summary>
        /// The same "File sent" line is written whether success is true or false.
        /// </summary>
        private void mt_MediaSent(bool success)
        {
            lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(DateTime.Now.ToString() + " - File sent"); }));
            logOuput(DateTime.Now.ToString() + " - File sent");
        }

        /// <summary>
        /// The same "File deleted" line is written whether success is true or false.
        /// </summary>
        private void mt_FileDeleted(bool success)
        {
            lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(DateTime.Now.ToString() + " - File deleted"); }));
            logOuput(DateTime.Now.ToString() + " - File deleted");
        }

        private void mt_FileRead(LORSATROController.ELNENORFileDesc file)
        {
            lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(DateTime.Now.ToString() + " - File " + file.name + " read"); }));
            logOuput(DateTime.Now.ToString() + " - File " + file.name + " read");
        }

        /// <summary>
        /// Besides logging, the bitmap is saved to DSCRIPT_PATH with a timestamp down to hundredths
        /// of a second, for example image0503_142501_37.bmp, so two images received in different
        /// hundredths get different names.
        /// </summary>
        private void mt_ImageRead(Bitmap image)
        {
            lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(DateTime.Now.ToString() + " - Image decompressed"); }));
            logOuput(DateTime.Now.ToString() + " - Image decompressed");
            // The save is not wrapped in a try block, so a folder that is missing or cannot be
            // written makes this handler throw.
            image.Save(DSCRIPT_PATH + "image" + DateTime.Now.ToString("ddMM_HHmmss_ff") + ".bmp");
        }

        /// <summary>
        /// Replaces fileListI with the new list, so script commands that read it see only the
        /// latest reply. All entries are then written as one output item, with each file on its own
        /// "\r\n"-separated line that gives its name, address, type and size.
        /// </summary>
        private void mt_FileListReceived(List<LORSATROController.ELNENORFileDesc> fileList)
        {
            StringBuilder str = new StringBuilder();
            fileListI.Clear();
            fileListI.AddRange(fileList);
            foreach (LORSATROController.ELNENORFileDesc item in fileList)
            {
                str.Append("\r\n");
                str.Append(item.name + ", ");
                str.Append("Addr: " + item.addr.ToString() + ", ");
                str.Append("Type: " + item.type.ToString() + ", ");
                str.Append("Size: " + item.length.ToString());
            }
            lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(DateTime.Now.ToString() + " - Listed files: " + str.ToString()); }));
            logOuput(DateTime.Now.ToString() + " - Listed files: " + str.ToString());
        }

        /// <summary>
        /// Exact, case-sensitive membership test on a string list; an empty list returns false.
        /// </summary>
        bool isContains(string s, List<string> list)
        {
            foreach (var item in list)
                if (item == s) return true;
            return false;
        }

        /// <summary>
        /// Parses script text into an assembly. The first pass checks that every non-empty
        /// statement starts with a known command word. The second pass checks the argument count
        /// and types of each statement and builds its entry. Compilation stops at the first error.
        /// Empty text returns no error and no code.
        /// </summary>
        private assembly compile(string textCode)
        {            
            assembly output;
            output = new assembly();
            output.code = new List<codeEntry>();
            output.hasError = false;
            string[] line;
            codeEntry cEntry;

            if (textCode == "")
            {
                output.hasError = false;

                return output;
            }

            // Statements are separated only by ';', not by line breaks. "SLEEP 10\r\nPRINT"
            // without a ';' becomes "SLEEP 10PRINT", whose argument "10PRINT" fails to parse.
            line = textCode.Split(';');
            List<string> linesList = new List<string>(line);

            RegexOptions options = RegexOptions.None;
            // Runs of two or more spaces collapse to one, so "SLEEP   10" gives the tokens SLEEP
            // and 10. Tabs are left as they are. A single space before the command still gives an
            // empty first token.
            Regex regex = new Regex("[ ]{2,}", options);
            for (int i = 0; i < linesList.Count; i++)
            {
                linesList[i] = regex.Replace(linesList[i], " ");                
            }
            foreach (var lineItem in linesList)
            {
                // Only the "\r\n" pair is removed, so in " \r\nSLEEP 10" the space that comes
                // before the line break stays. That gives the first token "", which is reported as
                // an unknown name. A lone "\n" is not removed and stays inside the token.
                string buff = lineItem.Replace("\r\n", string.Empty);
                // Empty segments, such as the one after the final ';', are skipped by this check.
                if (buff == "")
                    continue;
                var bufferListStr = new List<string>(buff.Split(' '));
                if (bufferListStr.Count < 1)
                {
                    output.hasError = false;

                    return output;
                }

                // The check is exact, so a trailing space also counts: "PRINT " splits into
                // "PRINT" and "", which then fails the argument count in the second pass.
                if (!isContains(bufferListStr[0], keyWords))
                {
                    output.hasError = true;
                    output.error = "Compile error: The name '" + bufferListStr[0] + "' does not exist in the current context.";

                    return output;
                }

            }
            // The second pass does not skip empty segments, but their first token "" matches no
            // case label, so they add no entry. Entry positions therefore count only real
            // statements, and GOTO targets refer to these positions.
            foreach (var lineItem in linesList)
            {
                cEntry = new codeEntry();
                cEntry.data = new List<byte>();

                string buff = lineItem.Replace("\r\n", string.Empty);
                var bufferListStr = new List<string>(buff.Split(' '));
                switch (bufferListStr[0])
                {
                    case "WRITE":
                        cEntry.command = WRITE;
                        if (bufferListStr.Count != 4)
                        {
                            output.hasError = true;
                            output.error = "Compile error: WRITE function takes exactly 3 arguments.";
                            return output;
                        }
                        // WRITE <type> <deviceName> <localFile>: the type must be an integer, and
                        // the local file is looked up in DSCRIPT_PATH.
                        if (!int.TryParse(bufferListStr[1], out cEntry.fileType))
                        {
                            output.hasError = true;
                            output.error = "Compile error: WRITE function has error.";
                            return output;
                        }
                        cEntry.fileName = bufferListStr[2];
                        cEntry.filePath = DSCRIPT_PATH + bufferListStr[3];
                        try
                        {
                            // The file is read at compile time. Because Run compiles the script
                            // again, the bytes sent are the ones present when the run starts. A
                            // missing or unreadable file gives a compile error that names it.
                            List<byte> data = new List<byte>(File.ReadAllBytes(DSCRIPT_PATH + bufferListStr[3]));
                            cEntry.data = data;
                        }
                        catch (Exception)
                        {
                            output.hasError = true;
                            output.error = "Compile error: FILE " + bufferListStr[3] + " error.";
                            return output;
                        }
                        output.code.Add(cEntry);
                        break;
                    case "READ":
                        cEntry.command = READ;
                        // READ <addr> <size> <type> <width> <height>: addr must fit in UInt16
                        // (0–65535) and size must fit in UInt32, so a value such as 70000 for addr
                        // is rejected.
                        if (bufferListStr.Count != 6)
                        {
                            output.hasError = true;
                            output.error = "Compile error: READ function takes exactly 5 arguments.";
                            return output;
                        }
                        if (!UInt16.TryParse(bufferListStr[1], out cEntry.addr))
                        {
                            output.hasError = true;
                            output.error = "Compile error: READ function has error.";
                            return output;
                        }
                        if (!UInt32.TryParse(bufferListStr[2], out cEntry.fileSize))
                        {
                            output.hasError = true;
                            output.error = "Compile error: READ function has error.";
                            return output;
                        }
                        if (!int.TryParse(bufferListStr[3], out cEntry.fileType))
                        {
                            output.hasError = true;
                            output.error = "Compile error: READ function has error.";
                            return output;
                        }
                        if (!int.TryParse(bufferListStr[4], out cEntry.width))
                        {
                            output.hasError = true;
                            output.error = "Compile error: READ function has error.";
                            return output;
                        }
                        if (!int.TryParse(bufferListStr[5], out cEntry.height))
                        {
                            output.hasError = true;
                            output.error = "Compile error: READ function has error.";
                            return output;
                        }
                        output.code.Add(cEntry);
                        break;
                    case "DELETE":
                        cEntry.command = DELETE;
                        // DELETE <type> <index>: both arguments must be integers.
                        if (bufferListStr.Count != 3)
                        {
                            output.hasError = true;
                            output.error = "Compile error: DELETE function function takes exactly 2 arguments.";
                            return output;
                        }
                        if (!int.TryParse(bufferListStr[1], out cEntry.fileType))
                        {
                            output.hasError = true;
                            output.error = "Compile error: DELETE function has error.";
                            return output;
                        }

                        if (!int.TryParse(bufferListStr[2], out cEntry.index))
                        {
                            output.hasError = true;
                            output.error = "Compile error: DELETE function has error.";
                            return output;
                        }
                        output.code.Add(cEntry);
                        break;
                    case "DELETEALL":
                        cEntry.command = DELETEALL;
                        if (bufferListStr.Count != 2)
                        {
                            output.hasError = true;
                            output.error = "Compile error: DELETEALL function takes exactly 1 argument.";
                            return output;
                        }
                        if (!int.TryParse(bufferListStr[1], out cEntry.fileType))
                        {
                            output.hasError = true;
                            output.error = "Compile error: DELETEALL function has error.";
                            return output;
                        }
                        output.code.Add(cEntry);
                        break;
                    // GOTO <n> jumps to the n-th compiled statement, counting from 1, because run
                    // sets i to n-1.
                    case "GOTO":
                        cEntry.command = GOTO;
                        if (bufferListStr.Count != 2)
                        {
                            output.hasError = true;
                            output.error = "Compile error: GOTO function takes exactly 1 argument.";
                            return output;
                        }
                        if (!int.TryParse(bufferListStr[1], out cEntry.index))
                        {
                            output.hasError = true;
                            output.error = "Compile error: GOTO function has error.";
                            return output;
                        }                        

                        output.code.Add(cEntry);

                        break;
                    // LIST <type> asks the device for its file list. The reply is handled later by
                    // mt_FileListReceived.
                    case "LIST":
                        cEntry.command = LIST;
                        if (bufferListStr.Count != 2)
                        {
                            output.hasError = true;
                            output.error = "Compile error: LIST function takes exactly 1 argument.";
                            return output;
                        }
                        if (!int.TryParse(bufferListStr[1], out cEntry.fileType))
                        {
                            output.hasError = true;
                            output.error = "Compile error: LIST function has error.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                    case "SLEEP":
                        cEntry.command = SLEEP;
                        if (bufferListStr.Count != 2)
                        {
                            output.hasError = true;
                            output.error = "Compile error: SLEEP function takes exactly 1 argument.";
                            return output;
                        }
                        // The SLEEP argument is in milliseconds and is passed to Thread.Sleep.
                        if (!int.TryParse(bufferListStr[1], out cEntry.value))
                        {
                            output.hasError = true;
                            output.error = "Compile error: SLEEP function has error.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                    case "IMG1":
                        cEntry.command = IMG1;
                        if (bufferListStr.Count != 1)
                        {
                            output.hasError = true;
                            output.error = "Compile error: IMG1 function doesn't have arguments.";
                            return output;
                        }                        

                        output.code.Add(cEntry);

                        break;
                    case "IMG2T":
                        cEntry.command = IMG2T;
                        if (bufferListStr.Count != 1)
                        {
                            output.hasError = true;
                            output.error = "Compile error: IMG2T function doesn't have arguments.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                    case "IMG2B":
                        cEntry.command = IMG2B;
                        if (bufferListStr.Count != 1)
                        {
                            output.hasError = true;
                            output.error = "Compile error: IMG2B function doesn't have arguments.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                    case "SET_IMG1":
                        cEntry.command = SET_IMG1;
                        if (bufferListStr.Count != 2)
                        {
                            output.hasError = true;
                            output.error = "Compile error: SET_IMG1 function takes exactly 1 argument.";
                            return output;
                        }
                        if (!int.TryParse(bufferListStr[1], out cEntry.index))
                        {
                            output.hasError = true;
                            output.error = "Compile error: SET_IMG1 function has error.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                    case "SET_IMG2T":
                        cEntry.command = SET_IMG2T;
                        if (bufferListStr.Count != 2)
                        {
                            output.hasError = true;
                            output.error = "Compile error: SET_IMG2T function takes exactly 1 argument.";
                            return output;
                        }
                        if (!int.TryParse(bufferListStr[1], out cEntry.index))
                        {
                            output.hasError = true;
                            output.error = "Compile error: SET_IMG2T function has error.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                    case "SET_IMG2B":
                        cEntry.command = SET_IMG2B;
                        if (bufferListStr.Count != 2)
                        {
                            output.hasError = true;
                            output.error = "Compile error: SET_IMG2B function takes exactly 1 argument.";
                            return output;
                        }
                        if (!int.TryParse(bufferListStr[1], out cEntry.index))
                        {
                            output.hasError = true;
                            output.error = "Compile error: SET_IMG2B function has error.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                    case "VAR":
                        cEntry.command = VAR;
                        if (bufferListStr.Count != 3)
                        {
                            output.hasError = true;
                            output.error = "Compile error: VAR function takes exactly 2 argument.";
                            return output;
                        }
                        // The operator must be exactly one of the tokens +, - or =, written with a
                        // space on each side, as in "VAR + 1". It is stored in index as 0, 1 or 2.
                        if (bufferListStr[1] != "+" && bufferListStr[1] != "-" && bufferListStr[1] != "=")
                        {
                            output.hasError = true;
                            output.error = "Compile error: VAR function has error. Allowed operations: + - =";
                            return output;
                        }
                        if (bufferListStr[1] == "+")
                            cEntry.index = 0;
                        else if (bufferListStr[1] == "-")
                            cEntry.index = 1;
                        else if (bufferListStr[1] == "=")
                            cEntry.index = 2;
                        if (!int.TryParse(bufferListStr[2], out cEntry.value))
                        {
                            output.hasError = true;
                            output.error = "Compile error: VAR function has error.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                    case "GOTOIFE":
                        cEntry.command = GOTOIFE;
                        if (bufferListStr.Count != 3)
                        {
                            output.hasError = true;
                            output.error = "Compile error: GOTOIFE function takes exactly 2 arguments.";
                            return output;
                        }
                        // GOTOIFE <value> <target>: the comparison value comes first and the
                        // 1-based jump target second.
                        if (!int.TryParse(bufferListStr[1], out cEntry.value))
                        {
                            output.hasError = true;
                            output.error = "Compile error: GOTOIFE function has error.";
                            return output;
                        }
                        if (!int.TryParse(bufferListStr[2], out cEntry.index))
                        {
                            output.hasError = true;
                            output.error = "Compile error: GOTOIFE function has error.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                    case "PRINT":
                        cEntry.command = PRINT;
                        if (bufferListStr.Count != 1)
                        {
                            output.hasError = true;
                            output.error = "Compile error: PRINT function doesn't have arguments.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                    case "FORMAT":
                        cEntry.command = FORMAT;
                        if (bufferListStr.Count != 1)
                        {
                            output.hasError = true;
                            output.error = "Compile error: FORMAT function doesn't have arguments.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                    case "RESET":
                        cEntry.command = RESET;
                        if (bufferListStr.Count != 1)
                        {
                            output.hasError = true;
                            output.error = "Compile error: RESET function doesn't have arguments.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                    case "SET_PARAM":
                        cEntry.command = SET_PARAM;
                        if (bufferListStr.Count != 3)
                        {
                            output.hasError = true;
                            output.error = "Compile error: SET_PARAM function takes exactly 2 arguments.";
                            return output;
                        }
                        // If the index is not an integer, the statement adds no entry and no error
                        // is reported. The value is kept as raw text, and it cannot contain a
                        // space because it is the third token.
                        if (int.TryParse(bufferListStr[1], out cEntry.paramIndex))
                        {
                            cEntry.paramValue = bufferListStr[2];
                            output.code.Add(cEntry);
                        }

                        break;
                    case "READ_IND":
                        cEntry.command = READ_IND;
                        if (bufferListStr.Count != 2)
                        {
                            output.hasError = true;
                            output.error = "Compile error: READ function takes exactly 1 argument.";
                            return output;
                        }
                        if (!int.TryParse(bufferListStr[1], out cEntry.index))
                        {
                            output.hasError = true;
                            output.error = "Compile error: READ function has error.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                    case "READ_NAME":
                        cEntry.command = READ_NAME;
                        if (bufferListStr.Count != 2)
                        {
                            output.hasError = true;
                            output.error = "Compile error: READ function takes exactly 1 argument.";
                            return output;
                        }
                        // The name cannot contain spaces. "READ_NAME " with a trailing space
                        // splits into two tokens, the second of them empty, and this check rejects
                        // it.
                        if (String.IsNullOrEmpty(bufferListStr[1]))
                        {
                            output.hasError = true;
                            output.error = "Compile error: READ function has error.";
                            return output;
                        }
                        cEntry.fileName = bufferListStr[1];
                        output.code.Add(cEntry);

                        break;
                    case "READ_VAR":
                        cEntry.command = READ_VAR;
                        if (bufferListStr.Count != 1)
                        {
                            output.hasError = true;
                            output.error = "Compile error: READ_VAR function doesn't have arguments.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                    case "DELETE_VAR":
                        cEntry.command = DELETE_VAR;
                        if (bufferListStr.Count != 1)
                        {
                            output.hasError = true;
                            output.error = "Compile error: DELETE_VAR function doesn't have arguments.";
                            return output;
                        }

                        output.code.Add(cEntry);

                        break;
                }
            }
            return output;
        }

        /// <summary>
        /// Compiles the editor text on the UI thread and reports either success or the first error.
        /// Nothing is sent to the device.
        /// </summary>
        private void compileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lbOutput.Items.Clear();
            assembly assm = compile(code.Text);
            if (!assm.hasError)
                lbOutput.Items.Add("Compile: Success");
            else
                lbOutput.Items.Add(assm.error);
        }
        /// <summary>
        /// Body of the run thread. It recompiles the text snapshot; on success it executes the
        /// entries from the first one, with i as the program counter. A jump sets i directly and
        /// skips the increment. The loop ends when i leaves the range 0..Count-1.
        /// </summary>
        private void run()
        {
            // This method runs on a worker thread, so every change to the output list goes through
            // Invoke.
            lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Clear(); }));
            assembly assm = compile(text);
            if (assm.hasError)
            {
                lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add(assm.error); }));
            }
            else
            {
                for (int i = 0; i >= 0 && i < assm.code.Count;)
                {
                    switch (assm.code[i].command)
                    {
                        case WRITE:
                            // A type of 22 sends the local file as an RGB image and a type of 5
                            // sends it as a black-and-white image. In both cases the bitmap is
                            // loaded from filePath at this point. Any other type sends the raw
                            // bytes read during compile, with the type cast to a byte.
                            if (assm.code[i].fileType == DELETE_VAR)
                            {
                                Bitmap image = (Bitmap)Bitmap.FromFile(assm.code[i].filePath);
                                mt.sendRGBImage(assm.code[i].fileName, image);
                            }
                            else if (assm.code[i].fileType == 5)
                            {
                                Bitmap image = (Bitmap)Bitmap.FromFile(assm.code[i].filePath);
                                mt.sendBWImage(assm.code[i].fileName, image);
                            }
                            else
                                mt.sendFile(assm.code[i].fileName, (byte)assm.code[i].fileType, assm.code[i].data.ToArray(), 0, 0, 0);                           
                            break;
                        case READ:
                            break;
                        case DELETE:
                            mt.requestDeleteFile((byte)assm.code[i].fileType, assm.code[i].index);
                            break;
                        case DELETEALL:
                            mt.requestDeleteAllFiles((byte)assm.code[i].fileType);
                            break;
                        case GOTO:
                            // GOTO 1 sets i to 0 and restarts at the first entry. GOTO 0 sets i to
                            // -1, which fails the loop condition and ends the run. A target
                            // greater than Count also ends the run.
                            i = assm.code[i].index - 1;
                            continue;
                        case LIST:
                            // fileType % 256 can still be negative. For example, -1 gives -1, and
                            // the unchecked cast to byte turns that into 255; 257 gives 1.
                            mt.requestFileList((byte)(assm.code[i].fileType % 256));
                            break;
                        case SLEEP:
                            // Blocks only the run thread; the form stays responsive while the
                            // script sleeps.
                            Thread.Sleep(assm.code[i].value);
                            break;
                        case IMG1:
                            // The image commands pass the main form's current DeviceParameters
                            // with each request. The index reply arrives later through
                            // mt_ActiveImageIndexRead.
                            mt.requestActiveImageIndexType1(mainForm.DeviceParameters);
                            break;
                        case IMG2T:
                            mt.requestActiveImageIndexType2Top(mainForm.DeviceParameters);
                            break;
                        case IMG2B:
                            mt.requestActiveImageIndexType2Bottom(mainForm.DeviceParameters);
                            break;
                        case SET_IMG1:
                            mt.setActiveImageType1(mainForm.DeviceParameters, assm.code[i].index);
                            break;
                        case SET_IMG2T:
                            mt.setActiveImageType2Top(mainForm.DeviceParameters, assm.code[i].index);
                            break;
                        case SET_IMG2B:
                            mt.setActiveImageType2Bottom(mainForm.DeviceParameters, assm.code[i].index);
                            break;
                        case VAR:
                            // Index 0 adds the value, 1 subtracts it and 2 assigns it. For
                            // example, after VAR = 3 and then VAR - 1, var is 2.
                            if (assm.code[i].index == 0)
                                var += assm.code[i].value;
                            else if (assm.code[i].index == 1)
                                var -= assm.code[i].value;
                            else if (assm.code[i].index == 2)
                                var = assm.code[i].value;
                            break;
                        case GOTOIFE:
                            // The jump happens only when the counter equals the value. For
                            // example, with var at 2, "GOTOIFE 2 1" restarts at the first entry;
                            // otherwise execution goes on to the next entry.
                            if (assm.code[i].value == var)
                            {
                                i = assm.code[i].index - 1;
                                continue;
                            }
                            break;
                        case PRINT:
                            // Invoke waits for the delegate, so the printed value is the counter
                            // as it is at this step.
                            lbOutput.Invoke(new MethodInvoker(delegate { lbOutput.Items.Add("PRINT: " + var.ToString()); }));
                            break;
                        case FORMAT:
                            mt.formatMemory();
                            break;
                        case RESET:
                            mt.resetDevice();
                            break;
                        case SET_PARAM:
                            // The index and the raw text value are passed to the controller
                            // unchanged.
                            mt.setParameter(assm.code[i].paramIndex, assm.code[i].paramValue);
                            break;
                        case READ_IND:
                            if (fileListI.Count != 0)
                            {
                                UInt16 addr = fileListI[assm.code[i].index].addr;
                                UInt32 fileSize = fileListI[assm.code[i].index].length;
                                int width = fileListI[assm.code[i].index].width;
                                int height = fileListI[assm.code[i].index].height;
                                byte fileType = fileListI[assm.code[i].index].type;
                            }
                            break;
                        case READ_NAME:
                            if (fileListI.Count != 0)
                            {
                                String fileName = assm.code[i].fileName;
                                UInt16 addr = fileListI.Find(x => x.name.Equals(fileName)).addr;
                                UInt32 fileSize = fileListI.Find(x => x.name.Equals(fileName)).length;
                                int width = fileListI.Find(x => x.name.Equals(fileName)).width;
                                int height = fileListI.Find(x => x.name.Equals(fileName)).height;
                                var fileType = fileListI.Find(x => x.name.Equals(fileName)).type;
                            }
                            break;
                        case READ_VAR:
                            if (var >= 0 && var < fileListI.Count)
                            {
                                UInt16 addr = fileListI[var].addr;
                                UInt32 fileSize = fileListI[var].length;
                                int width = fileListI[var].width;
                                int height = fileListI[var].height;
                                byte fileType = fileListI[var].type;
                            }
                            break;
                        // The counter is the 0-based position in the last received file list; the
                        // device's delete index is 1-based, so var + 1 is sent.
                        case DELETE_VAR:
                            if (var >= 0 && var < fileListI.Count)
                            {
                                UInt16 addr = fileListI[var].addr;
                                UInt32 fileSize = fileListI[var].length;
                                int width = fileListI[var].width;
                                int height = fileListI[var].height;
                                byte fileType = fileListI[var].type;
                                mt.requestDeleteFile(fileType, var + 1);
                            }

                            break;
                    }

                    // Every command except a taken jump moves on to the next entry.
                    ++i;
                }
              
            }
        }

        /// <summary>
        /// Prepares a run: it points DSCRIPT_PATH at the DScript folder under DATA_FOLDER and
        /// starts a new timestamped log that begins with the script text and a separator line. It
        /// then starts run on a new thread. Clicking again while a run is going starts a second
        /// thread alongside the first.
        /// </summary>
        private void runToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DSCRIPT_PATH = Utils.DATA_FOLDER + "\\DScript\\";
            // The folder holds the script's files and the run logs; logOuput writes into it.
            Directory.CreateDirectory(DSCRIPT_PATH);
            // The name is timestamped to hundredths of a second, for example
            // output_0503_142501_37.txt.
            outputFileName = "output_" + DateTime.Now.ToString("ddMM_HHmmss_ff") + ".txt";
            // The snapshot is taken here on the UI thread. Edits made after this point do not
            // affect the run that is starting.
            text = code.Text;
            logOuput(code.Text + "\r\n\r\n--------------------\r\n");
            thread = new Thread(run);
            thread.Start();            
        }

        /// <summary>
        /// Appends one line to the current log file and creates the file if it is missing. Any I/O
        /// error is swallowed, so a failed log write never interrupts a handler or the run thread.
        /// </summary>
        private void logOuput(string log)
        {
            String LogFile = DSCRIPT_PATH + outputFileName;
            try
            {
                if (!File.Exists(LogFile))
                {
                    using (StreamWriter sw = File.CreateText(LogFile))
                    {
                        sw.WriteLine(log);
                    }
                }
                else
                {
                    using (StreamWriter sw = File.AppendText(LogFile))
                    {
                        sw.WriteLine(log);
                    }
                }
            }
            catch
            {
            }
        }

        #region TextEditor

        /// <summary>
        /// Creates a tab page that holds a new editable editor and adds it to fileTabs. Any change
        /// to the document marks the tab as modified. Entering the tab moves focus to the editor.
        /// </summary>
        TextEditorControl AddNewTextEditor(string title)
        {
            var page = new TabPage(title);
            var editor = new TextEditorControl();
            editor.Dock = DockStyle.Fill;
            editor.IsReadOnly = false;

            editor.Document.DocumentChanged += (sender, e) => SetModifiedFlag(editor, true);
            page.Enter += (sender, e) =>
            {
                var p = (TabPage)sender;
                // BeginInvoke puts the focus call in the message queue, so it runs after the tab
                // switch has finished and is not overridden by it.
                p.BeginInvoke(new Action<TabPage>(p1 => p1.Controls[0].Focus()), p);
            };
            page.Controls.Add(editor);
            fileTabs.Controls.Add(page);

            // The first editor supplies the shared properties object; later editors are given that
            // same object.
            if (_editorSettings == null)
            {
                _editorSettings = editor.TextEditorProperties;
                OnSettingsChanged();
            }
            else
                editor.TextEditorProperties = _editorSettings;

            return editor;
        }

        void OpenFiles(string[] fns)
        {
        }

        /// <summary>
        /// editor.Parent is its tab page, and that page's Parent is the TabControl, so removing the
        /// page removes the editor's tab.
        /// </summary>
        void RemoveTextEditor(TextEditorControl editor)
        {
            ((TabControl)editor.Parent.Parent).Controls.Remove(editor.Parent);
        }

        #region Edit Menu
        private void menuFileSave_Click(object sender, EventArgs e)
        {
            var editor = ActiveEditor;
            if (editor != null) DoSave(editor);
        }

        /// <summary>
        /// Saves to the editor's current file name and clears the "*" mark on success. With no file
        /// name it returns the result of DoSaveAs. A failed write shows the exception message and
        /// returns false.
        /// </summary>
        bool DoSave(TextEditorControl editor)
        {
            if (String.IsNullOrEmpty(editor.FileName)) return DoSaveAs(editor);

            try
            {
                editor.SaveFile(editor.FileName);
                SetModifiedFlag(editor, false);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.GetType().Name);
                return false;
            }
        }

        private void menuFileSaveAs_Click(object sender, EventArgs e)
        {
            var editor = ActiveEditor;
            if (editor != null) DoSaveAs(editor);
        }

        bool DoSaveAs(TextEditorControl editor)
        {
            return false;

        }

        private void menuFileExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs an editor action as one batched update while holding a lock on the document. In
        /// normal selection mode with auto-clear on, any selection is cleared afterwards. The
        /// finally block ends the update and moves the caret even if the action throws.
        /// </summary>
        void DoEditAction(TextEditorControl editor, IEditAction action)
        {
            if (editor != null && action != null)
            {
                var area = editor.ActiveTextAreaControl.TextArea;
                editor.BeginUpdate();
                try
                {
                    lock (editor.Document)
                    {
                        action.Execute(area);
                        if (area.SelectionManager.HasSomethingSelected && area.AutoClearSelection)
                        {
                            if (area.Document.TextEditorProperties.DocumentSelectionMode == DocumentSelectionMode.Normal)
                            {
                                area.SelectionManager.ClearSelection();
                            }
                        }
                    }
                }
                finally
                {
                    editor.EndUpdate();
                    area.Caret.UpdateCaretPosition();
                }
            }

        }

        private void menuEditCut_Click(object sender, EventArgs e)
        {
            if (HaveSelection()) DoEditAction(ActiveEditor, new Cut());
        }

        private void menuEditCopy_Click(object sender, EventArgs e)
        {
            if (HaveSelection()) DoEditAction(ActiveEditor, new Copy());
        }

        private void menuEditPaste_Click(object sender, EventArgs e)
        {
            DoEditAction(ActiveEditor, new Paste());
        }

        private void menuEditDelete_Click(object sender, EventArgs e)
        {
            if (HaveSelection()) DoEditAction(ActiveEditor, new Delete());
        }

        bool HaveSelection()
        {
            var editor = ActiveEditor;
            return editor != null && editor.ActiveTextAreaControl.TextArea.SelectionManager.HasSomethingSelected;
        }

        private void menuEditFind_Click(object sender, EventArgs e)
        {
        }

        private void menuEditReplace_Click(object sender, EventArgs e)
        {
        }

        private void menuFindAgain_Click(object sender, EventArgs e)
        {
        }

        private void menuFindAgainReverse_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// After toggling, the icon bar is shown only while at least one bookmark exists.
        /// </summary>
        private void menuToggleBookmark_Click(object sender, EventArgs e)
        {
            var editor = ActiveEditor;
            if (editor != null)
            {
                DoEditAction(ActiveEditor, new ToggleBookmark());
                editor.IsIconBarVisible = editor.Document.BookmarkManager.Marks.Count > 0;
            }
        }

        private void menuGoToNextBookmark_Click(object sender, EventArgs e)
        {
            // The predicate accepts every bookmark, so the next one is reached regardless of its
            // type.
            DoEditAction(ActiveEditor, new GotoNextBookmark(bookmark => true));
        }

        private void menuGoToPrevBookmark_Click(object sender, EventArgs e)
        {
            DoEditAction(ActiveEditor, new GotoPrevBookmark(bookmark => true));
        }
        #endregion

        #region View Menu

        private void menuSplitTextArea_Click(object sender, EventArgs e)
        {
            var editor = ActiveEditor;
            if (editor == null) return;
            editor.Split();
        }

        void OnSettingsChanged()
        {
        }

        private void menuShowSpaces_Click(object sender, EventArgs e)
        {
            var editor = ActiveEditor;
            if (editor == null) return;
            // Spaces and tabs are toggled together, both from the current state of ShowSpaces.
            editor.ShowSpaces = editor.ShowTabs = !editor.ShowSpaces;
            OnSettingsChanged();
        }

        private void menuShowNewlines_Click(object sender, EventArgs e)
        {
            var editor = ActiveEditor;
            if (editor == null) return;
            editor.ShowEOLMarkers = !editor.ShowEOLMarkers;
            OnSettingsChanged();
        }

        private void menuHighlightCurrentRow_Click(object sender, EventArgs e)
        {
            var editor = ActiveEditor;
            if (editor == null) return;
            editor.LineViewerStyle = editor.LineViewerStyle == LineViewerStyle.None ? LineViewerStyle.FullRow : LineViewerStyle.None;
            OnSettingsChanged();
        }

        private void menuBracketMatchingStyle_Click(object sender, EventArgs e)
        {
            var editor = ActiveEditor;
            if (editor == null) return;
            editor.BracketMatchingStyle = editor.BracketMatchingStyle == BracketMatchingStyle.Before ? BracketMatchingStyle.After : BracketMatchingStyle.Before;
            OnSettingsChanged();
        }

        private void menuEnableVirtualSpace_Click(object sender, EventArgs e)
        {
            var editor = ActiveEditor;
            if (editor == null) return;
            editor.AllowCaretBeyondEOL = !editor.AllowCaretBeyondEOL;
            OnSettingsChanged();
        }

        private void menuShowLineNumbers_Click(object sender, EventArgs e)
        {
            var editor = ActiveEditor;
            if (editor == null) return;
            editor.ShowLineNumbers = !editor.ShowLineNumbers;
            OnSettingsChanged();
        }

        private void menuSetTabSize_Click(object sender, EventArgs e)
        {
        }

        private void menuSetFont_Click(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Asks about each modified editor in turn. Cancel keeps the form open. Yes saves, and
        /// keeps the form open if DoSave returns false. No leaves the changes unsaved.
        /// </summary>
        private void TextEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (var editor in AllEditors)
            {
                if (IsModified(editor))
                {
                    // An editor with a null FileName is shown as "new file" in the question.
                    DialogResult res = MessageBox.Show(string.Format("Save changes to {0}?", editor.FileName ?? "new file"), "Save?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (res == DialogResult.Cancel) e.Cancel = true;
                    else if (res == DialogResult.Yes) if (!DoSave(editor)) e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Lists every editor inside every tab page of fileTabs.
        /// </summary>
        IEnumerable<TextEditorControl> AllEditors
        {
            get { return fileTabs.Controls.Cast<TabPage>().SelectMany(t => t.Controls.OfType<TextEditorControl>(), (t, c) => c); }
        }

        /// <summary>
        /// Returns null when there are no tabs; otherwise it returns the first editor on the
        /// selected tab, or null if that tab has none.
        /// </summary>
        TextEditorControl ActiveEditor
        {
            get
            {
                if (fileTabs.TabPages.Count == 0)
                    return null;
                else
                    return fileTabs.SelectedTab.Controls.OfType<TextEditorControl>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Modified state lives only in the tab title: a title ending in "*" counts as modified.
        /// </summary>
        bool IsModified(TextEditorControl editor)
        {
            return ((Control)editor).Parent.Text.EndsWith("*");
        }

        /// <summary>
        /// Changes the title only when the state differs. For example, marking "DScript.ds" gives
        /// "DScript.ds*", and clearing it removes just that last character, giving "DScript.ds"
        /// again.
        /// </summary>
        void SetModifiedFlag(TextEditorControl editor, bool flag)
        {
            if (IsModified(editor) != flag)
            {
                var c = ((Control)editor).Parent;
                if (IsModified(editor)) c.Text = c.Text.Substring(0, c.Text.Length - 1);
                else c.Text += "*";
            }
        }

        private void TextEditorForm_DragEnter(object sender, DragEventArgs e)
        {
            // Allow dropping of files into this form
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
        }

        private void TextEditorForm_DragDrop(object sender, DragEventArgs e)
        {
            // Opening files being dragged into form
            string[] fns = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (fns != null) OpenFiles(fns);
        }
        #endregion

        
        #region TSMenu

        /// <summary>
        /// Aborts the latest run thread, if one has been started. Requests already sent to the
        /// device are not recalled.
        /// </summary>
        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (thread != null)
                thread.Abort();
        }

        /// <summary>
        /// Replaces the editor text with a chosen .txt file. A read failure shows an error box and
        /// leaves the editor text as it was.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "txt files (*.txt)|*.txt";
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    code.Text = File.ReadAllText(openFileDialog.FileName);
                }
                catch
                {
                    MessageBox.Show("Error opening file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Writes the editor text to a chosen .txt file, overwriting it if it exists. This does not
        /// change the tab's "*" mark.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "txt files (*.txt)|*.txt";
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    File.WriteAllText(saveFileDialog.FileName, code.Text);
                }
                catch
                {
                    MessageBox.Show("Error saving file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls: file tabs at the top, a File/Script/Options menu, and Output and
        /// Input list tabs docked at the bottom. Compile is bound to Ctrl+B and Run to Ctrl+F5.
        /// Open, Save, Compile, Run and Stop are wired to their handlers here, and Prevedi later
        /// replaces the captions set here.
        /// </summary>
        private void InitializeComponent()
        {
            fileTabs = new TabControl();
            saveFileDialog = new SaveFileDialog();
            menuStrip1 = new MenuStrip();
            tsFile = new ToolStripMenuItem();
            tsFileNew = new ToolStripMenuItem();
            tsFileOpen = new ToolStripMenuItem();
            tsFileSave = new ToolStripMenuItem();
            tsScript = new ToolStripMenuItem();
            tsScriptCompile = new ToolStripMenuItem();
            tsScriptRun = new ToolStripMenuItem();
            tsScriptStop = new ToolStripMenuItem();
            tsOptions = new ToolStripMenuItem();
            tab = new TabControl();
            tabPageOutput = new TabPage();
            lbOutput = new ListBox();
            tabPageInput = new TabPage();
            lbInput = new ListBox();
            menuStrip1.SuspendLayout();
            tab.SuspendLayout();
            tabPageOutput.SuspendLayout();
            tabPageInput.SuspendLayout();
            SuspendLayout();
            // 
            // fileTabs
            // 
            fileTabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            fileTabs.Location = new Point(4, 27);
            fileTabs.Name = "fileTabs";
            fileTabs.SelectedIndex = 0;
            fileTabs.Size = new Size(508, 225);
            fileTabs.TabIndex = 0;
            // 
            // menuStrip1
            // 
            menuStrip1.Items.AddRange(new ToolStripItem[] { tsFile, tsScript, tsOptions });
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new Size(512, 24);
            menuStrip1.TabIndex = 1;
            menuStrip1.Text = "menuStrip1";
            // 
            // tsFile
            // 
            tsFile.DropDownItems.AddRange(new ToolStripItem[] { tsFileNew, tsFileOpen, tsFileSave });
            tsFile.Name = "tsFile";
            tsFile.Size = new Size(37, 20);
            tsFile.Text = "File";
            // 
            // tsFileNew
            // 
            tsFileNew.Name = "tsFileNew";
            tsFileNew.Size = new Size(152, 22);
            tsFileNew.Text = "New";
            // 
            // tsFileOpen
            // 
            tsFileOpen.Name = "tsFileOpen";
            tsFileOpen.Size = new Size(152, 22);
            tsFileOpen.Text = "Open";
            tsFileOpen.Click += new EventHandler(openToolStripMenuItem_Click);
            // 
            // tsFileSave
            // 
            tsFileSave.Name = "tsFileSave";
            tsFileSave.Size = new Size(152, 22);
            tsFileSave.Text = "Save";
            tsFileSave.Click += new EventHandler(saveToolStripMenuItem_Click);
            // 
            // tsScript
            // 
            tsScript.DropDownItems.AddRange(new ToolStripItem[] { tsScriptCompile, tsScriptRun, tsScriptStop });
            tsScript.Name = "tsScript";
            tsScript.Size = new Size(49, 20);
            tsScript.Text = "Script";
            // 
            // tsScriptCompile
            // 
            tsScriptCompile.Name = "tsScriptCompile";
            tsScriptCompile.ShortcutKeys = Keys.Control | Keys.B;
            tsScriptCompile.Size = new Size(160, 22);
            tsScriptCompile.Text = "Compile";
            tsScriptCompile.Click += new EventHandler(compileToolStripMenuItem_Click);
            // 
            // tsScriptRun
            // 
            tsScriptRun.Name = "tsScriptRun";
            tsScriptRun.ShortcutKeys = Keys.Control | Keys.F5;
            tsScriptRun.Size = new Size(160, 22);
            tsScriptRun.Text = "Run";
            tsScriptRun.Click += new EventHandler(runToolStripMenuItem_Click);
            // 
            // tsScriptStop
            // 
            tsScriptStop.Name = "tsScriptStop";
            tsScriptStop.Size = new Size(160, 22);
            tsScriptStop.Text = "Stop";
            tsScriptStop.Click += new EventHandler(stopToolStripMenuItem_Click);
            // 
            // tsOptions
            // 
            tsOptions.Name = "tsOptions";
            tsOptions.Size = new Size(61, 20);
            tsOptions.Text = "Options";
            // 
            // tab
            // 
            tab.Controls.Add(tabPageOutput);
            tab.Controls.Add(tabPageInput);
            tab.Dock = DockStyle.Bottom;
            tab.Location = new Point(0, 258);
            tab.Name = "tab";
            tab.SelectedIndex = 0;
            tab.Size = new Size(512, 163);
            tab.TabIndex = 2;
            // 
            // tabPageOutput
            // 
            tabPageOutput.Controls.Add(lbOutput);
            tabPageOutput.Location = new Point(4, 22);
            tabPageOutput.Name = "tabPageOutput";
            tabPageOutput.Padding = new Padding(3);
            tabPageOutput.Size = new Size(504, 137);
            tabPageOutput.TabIndex = 0;
            tabPageOutput.Text = "Output";
            tabPageOutput.UseVisualStyleBackColor = true;
            // 
            // lbOutput
            // 
            lbOutput.Dock = DockStyle.Fill;
            lbOutput.FormattingEnabled = true;
            lbOutput.HorizontalScrollbar = true;
            lbOutput.Location = new Point(3, 3);
            lbOutput.Name = "lbOutput";
            lbOutput.ScrollAlwaysVisible = true;
            lbOutput.Size = new Size(498, 131);
            lbOutput.TabIndex = 0;
            // 
            // tabPageInput
            // 
            tabPageInput.Controls.Add(lbInput);
            tabPageInput.Location = new Point(4, 22);
            tabPageInput.Name = "tabPageInput";
            tabPageInput.Padding = new Padding(3);
            tabPageInput.Size = new Size(504, 137);
            tabPageInput.TabIndex = 1;
            tabPageInput.Text = "Input";
            tabPageInput.UseVisualStyleBackColor = true;
            // 
            // lbInput
            // 
            lbInput.Dock = DockStyle.Fill;
            lbInput.FormattingEnabled = true;
            lbInput.Location = new Point(3, 3);
            lbInput.Name = "lbInput";
            lbInput.Size = new Size(498, 131);
            lbInput.TabIndex = 0;
            // 
            // DScript
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(512, 421);
            Controls.Add(tab);
            Controls.Add(fileTabs);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            Name = "DScript";
            ShowIcon = false;
            Text = "DScript";
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            tab.ResumeLayout(false);
            tabPageOutput.ResumeLayout(false);
            tabPageInput.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
