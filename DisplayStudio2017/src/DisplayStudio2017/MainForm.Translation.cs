/*
 * Loads the interface language for the main form from INI files in the Languages folder under
 * Utils.DATA_FOLDER and applies it to captions, tool-tips, the connection status label and many
 * string fields. Settings.ini is read first because its Language key fills sLanguage, which picks
 * the lng_<language>.ini file read next. The [Settings] pass also hands the form's Controls
 * collection to a Prevod instance. The [Strings] pass then matches each key against one large
 * switch and writes the value to the control or field that key names. The form's connected,
 * deviceSerialNumber and Settings.Default values decide the status line, and the sequencer
 * captions are set last from the final sSequences value.
 */
using LORSATRO;
using DisplayStudio2017.Properties;
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Diagnostics;
using System.Collections.Generic;

using System.Security.Cryptography;

using System.Runtime.Serialization.Formatters.Binary;

using System.Text.RegularExpressions;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {

        #region Translations

        /// <summary>
        /// Runs two passes, [Settings] of Settings.ini and then [Strings] of the chosen language
        /// file, and writes everything it reads into controls and fields of this form. It returns
        /// nothing and can run again at any time; each run overwrites the same properties. Because
        /// it sets WinForms control properties directly, it must run on the thread that created the
        /// form's controls.
        /// </summary>
        public void Prevedi()
        {
            // Every GetIniFileString call in this method gets this same "???" text as its last
            // argument. If Utils returns that argument for a missing key, the affected caption
            // shows ??? instead of going blank.
            string noString = "???";
            // The paths are joined with literal backslashes, not Path.Combine. For example, a
            // DATA_FOLDER of C:\Data gives C:\Data\Languages and then
            // C:\Data\Languages\Settings.ini.
            string folderName = Utils.DATA_FOLDER + @"\Languages";

            string fileName = folderName + @"\Settings.ini";

            List<string> listCategories = Utils.GetCategories(fileName);
            // Only the key names of the [Settings] section are listed here. Each value is read
            // separately inside the loop, so the loop visits keys in whatever order Utils.GetKeys
            // returns them.
            List<string> listKeys = Utils.GetKeys(fileName, "Settings");

            // Every listed key is tested against the two names below and all other keys are
            // ignored. A repeated key is handled each time it appears, and the last one wins for
            // sLanguage.
            foreach (string key in listKeys)
            {


                // sLanguage is a form field, not a local. If Settings.ini has no Language key, it
                // keeps whatever value it held before this call, and that earlier value is what
                // picks the language file below.
                if (key == "Language")
                {
                    // The value is used verbatim as a file-name fragment. Any spaces or case
                    // differences in the INI value carry straight into the lng_ file name built
                    // below.
                    sLanguage = Utils.GetIniFileString(fileName, "Settings", key, noString);

                }

                // Only this key triggers the Prevod step. If Settings.ini lacks an Identifiers
                // key, neither Identifikatori nor Prevod.Prevedi is called, and only the [Strings]
                // pass below changes the form.
                if (key == "Identifiers")
                {
                    // The comparison is an exact ordinal match with "1". Any other value, such as
                    // "0", "true", " 1" or a returned "???", takes the else branch.
                    if (Utils.GetIniFileString(fileName, "Settings", key, noString) == "1")
                    {

                        // A new Prevod instance is created each time and receives the form's
                        // top-level Controls collection. This method keeps no reference to the
                        // instance after the call.
                        Prevod lid = new Prevod();
                        lid.Identifikatori(this.Controls);
                    }
                    else
                    {
                        // sLanguage here is whatever the field holds at this point in the loop. It
                        // reflects the Language key only if GetKeys listed that key before
                        // Identifiers; otherwise the value from before this call is passed.
                        Prevod sl = new Prevod();
                        sl.Prevedi(sLanguage, this.Controls);
                    }
                }
            }

            // The language file is picked by name from sLanguage. For example, sLanguage "EN"
            // gives <DATA_FOLDER>\Languages\lng_EN.ini. A null sLanguage concatenates as empty,
            // giving lng_.ini.
            fileName = folderName + @"\lng_" + sLanguage + ".ini";

            listCategories = Utils.GetCategories(fileName);
            // Only the [Strings] section of the language file is read. Its key names double as the
            // switch labels below, so renaming a control or field means renaming the key in every
            // lng_ file as well.
            listKeys = Utils.GetKeys(fileName, "Strings");
            // temp holds the raw connected1 text so that it can be joined with the serial number
            // and the port or IP.
            string temp = null;
            // Each key runs through two independent checks: the connection-label test and then the
            // switch. A key can match in both. connected1 and connected2 have no switch case, so
            // for them only the first check matters.
            foreach (string key in listKeys)
            {
               
                // The connected field chooses which of the two status keys is used on this run.
                // The other key is skipped, so lblConnection shows only the text that matches the
                // current connection state.
                if (connected)
                {
                    //connected1=Connected with display!
                 
                   if (key == "connected1")
                    {
                        // Only the connected1 key reaches this line, and only while connected is
                        // true. With a duplicate connected1 key, the last occurrence sets the
                        // label.
                        temp = Utils.GetIniFileString(fileName, "Strings", key, noString);

                        // The status line shows the serial port only when both the WiFi and
                        // Ethernet settings are false. If either one is true, the IP address from
                        // Settings.Default is shown instead.
                        if (!Settings.Default.bWiFi && !Settings.Default.bEthernet) 
                        {
                             
                            // For example, with temp "Connected with display!", deviceSerialNumber
                            // 1234 and PortName "COM3", the label reads "Connected with display!:
                            // (SN: 1234, COM Port: COM3)".
                            lblConnection.Text = temp + ": (SN: " + deviceSerialNumber.ToString() + ", COM Port: " + Settings.Default.PortName + ")";
                            lblConnection.ForeColor = Color.Green;
                        }
                        else
                        {

                            lblConnection.Text = temp + ": (SN: " + deviceSerialNumber.ToString() + ", IP: " + Settings.Default.IPAddress + ")";
                            // Both branches set green, so the colour does not depend on the
                            // transport, only on connected being true.
                            lblConnection.ForeColor = Color.Green;
                        }

                          
                    }

                }
                else
                {
                    //connected2=No connection with Display!
                   
                    if (key == "connected2")
                    {
                        // In the disconnected case only the text changes. ForeColor is left as it
                        // was, so a label that was green from an earlier connected run keeps that
                        // colour.
                        lblConnection.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);


                    }
                }

                // A C# string switch compares keys ordinally and case-sensitively, so
                // "FileToolStripMenuItem" would match nothing. There is no default branch: keys
                // with no case, including connected1 and connected2, are ignored. Each case reads
                // its value again by the same key, so each matched key costs one extra
                // GetIniFileString call (two for the toolbar buttons).
                switch (key)
                {


                    // The top-level menu captions come first. For every case in this block the key
                    // is exactly the designer field name, and the value replaces the menu item's
                    // Text.
                    case "fileToolStripMenuItem":
                        fileToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "projectToolStripMenuItem":
                        projectToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "displayToolStripMenuItem":
                        displayToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "languageToolStripMenuItem":
                        languageToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "aboutToolStripMenuItem":
                        aboutToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "protocolToolStripMenuItem":
                        protocolToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "debugToolStripMenuItem":
                        debugToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "deviceToolStripMenuItem":
                        deviceToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // The File menu entries follow. Setting Text replaces the whole caption, so
                    // any & mnemonic or shortcut hint must be written into the INI value itself.
                    case "newToolStripMenuItem":
                        newToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                
                    case "openToolStripMenuItem":
                        openToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "saveToolStripMenuItem":
                        saveToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "saveProjectAsToolStripMenuItem":
                        saveProjectAsToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // Here the key is the control name, as it stands, rather than the usual
                    // ToolStripMenuItem suffix form.
                    case "menuClearRegistryOnExit":
                        menuClearRegistryOnExit.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "menuRecentFile":
                        menuRecentFile.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "exitToolStripMenuItem":
                        exitToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Toolstrips

                    case "addNewListToolStripMenuItem":
                        // This block covers list and editor menu commands. Each one again only
                        // changes Text; enabled state and click handlers are untouched.
                        addNewListToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "removeListToolStripMenuItem":
                        removeListToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "previewToolStripMenuItem":
                        previewToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "schedulerToolStripMenuItem":
                        schedulerToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "fontEditorToolStripMenuItem":
                        fontEditorToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "mediaEditorToolStripMenuItem":
                        mediaEditorToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "addTestListToolStripMenuItem":
                        addTestListToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Libraries 

                    case "addElementToolStripMenuItem":
                        // These entries follow the same pattern, keyed by designer name. The
                        // library context menu is also reached by item-name lookups under the
                        // s-prefixed keys further down.
                        addElementToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "exportElementToolStripMenuItem":
                        exportElementToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "removeElementToolStripMenuItem":
                        removeElementToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "renameElementToolStripMenuItem":
                        renameElementToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Connect to Display

                    case "sequencerChannelsToolStripMenuItem":
                        // The display and device menu captions follow. Their behaviour and
                        // visibility do not depend on this method.
                        sequencerChannelsToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    // sortToolStripMenuItem and its two children are separate designer fields from
                    // sortToolStripMenuItem1 and the tsmSort items below, and each set has its own
                    // keys.
                    case "sortToolStripMenuItem":
                        sortToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "ascendingToolStripMenuItem":
                        ascendingToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "descendingToolStripMenuItem":
                        descendingToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "connectToDisplayToolStripMenuItem":
                        connectToDisplayToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "displayParametersToolStripMenuItem":
                        displayParametersToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "loadDisplayToolStripMenuItem":
                        loadDisplayToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "loadFromDisplaysToolStripMenuItem":
                        loadFromDisplaysToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "remoteControlToolStripMenuItem":
                        remoteControlToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "writeExcelTableToDisplayToolStripMenuItem":
                        writeExcelTableToDisplayToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "testFlashMemoryToolStripMenuItem":
                        testFlashMemoryToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "timerSettingsToolStripMenuItem":
                        timerSettingsToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "openConsoleToolStripMenuItem":
                        openConsoleToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "closeConsoleToolStripMenuItem":
                        closeConsoleToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "oneTimeRepeatToolStripMenuItem":
                        oneTimeRepeatToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "addToolStripMenuItem":
                        addToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "enabledToolStripMenuItem":
                        enabledToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "memoryDumpToolStripMenuItem":
                        memoryDumpToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    // These field names are used exactly as declared, including the trailing 1. A
                    // lng_ file key must reproduce their mixed case to match.
                    case "dATAToolStripMenuItem1":
                        dATAToolStripMenuItem1.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    case "xDATAToolStripMenuItem1":
                        xDATAToolStripMenuItem1.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "cODEToolStripMenuItem1":
                        cODEToolStripMenuItem1.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "dISKToolStripMenuItem1":
                        dISKToolStripMenuItem1.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "dScriptToolStripMenuItem1":
                        dScriptToolStripMenuItem1.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // The developer-mode menu item and the toolbar button further down have
                    // separate keys, so they can carry different wording.
                    case "developerModeToolStripMenuItem":
                        developerModeToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "openDataFolderToolStripMenuItem":
                        openDataFolderToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "setupIPAddressToolStripMenuItem":
                        setupIPAddressToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "serialNumberToolStripMenuItem":
                        serialNumberToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "brightnessToolStripMenuItem":
                        brightnessToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    // For each toolbar button, Text and ToolTipText come from two separate reads
                    // of the same key. Both always show the same string, so a different tool-tip
                    // would need its own key and case.
                    case "connectToolStripButton":
                        connectToolStripButton.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        connectToolStripButton.ToolTipText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // The same two-property pattern repeats for every ToolStripButton case down to
                    // developerModeToolStripButton.
                    case "settingsToolStripButton":
                        settingsToolStripButton.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        settingsToolStripButton.ToolTipText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "downloadToolStripButton":
                        downloadToolStripButton.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        downloadToolStripButton.ToolTipText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "uploadToolStripButton":
                        uploadToolStripButton.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        uploadToolStripButton.ToolTipText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "newToolStripButton":
                        newToolStripButton.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        newToolStripButton.ToolTipText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "saveToolStripButton":
                        saveToolStripButton.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        saveToolStripButton.ToolTipText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "openToolStripButton":
                        openToolStripButton.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        openToolStripButton.ToolTipText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "previewToolStripButton":
                        previewToolStripButton.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        previewToolStripButton.ToolTipText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "remoteControlToolStripButton":
                        remoteControlToolStripButton.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        remoteControlToolStripButton.ToolTipText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "schedulerToolStripButton":
                        schedulerToolStripButton.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        schedulerToolStripButton.ToolTipText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "debugConsoleToolStripButton":
                        debugConsoleToolStripButton.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        debugConsoleToolStripButton.ToolTipText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "dScriptToolStripButton":
                        dScriptToolStripButton.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        dScriptToolStripButton.ToolTipText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "developerModeToolStripButton":
                        developerModeToolStripButton.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        developerModeToolStripButton.ToolTipText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //okvir1 - FLFiles

                    //tp1 flFilesTabPage

                    case "flFilesTabPage":
                        // Tab page captions are set the same way. TabPage.Text is the text drawn
                        // on the tab header.
                        flFilesTabPage.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //FLPanelEditort 

                    case "flPanelEditorTabPage":
                        // The panel editor tab caption comes from its own key.
                        flPanelEditorTabPage.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //FLComponents

                    case "flComponentsTabPage":
                        flComponentsTabPage.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // Labels, buttons and group boxes on the editor pages follow, each keyed by
                    // its designer name. The numbered variants (lblDynamicPanel1, lblIndex1,
                    // btnOpen1) are separate controls with separate keys.
                    case "lblDynamicPanel":
                        lblDynamicPanel.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblStaticText":
                        lblStaticText.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblEmbeddedWipe":
                        lblEmbeddedWipe.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblIndex":
                        lblIndex.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // btnAdd1/btnAdd2 and btnWipe1 to btnWipe4 are each matched by their own key.
                    // Leaving one out of a language file leaves that button's caption as it was.
                    case "btnAdd1":
                        btnAdd1.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "btnAdd2":
                        btnAdd2.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "btnWipe1":
                        btnWipe1.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "btnWipe2":
                        btnWipe2.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "btnWipe3":
                        btnWipe3.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "btnWipe4":
                        btnWipe4.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // lblMemory, memoryName, memoryUsed and memoryMax receive only heading text
                    // here. No figures are computed or written by this method.
                    case "lblMemory":
                        lblMemory.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "memoryName":
                        memoryName.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "memoryUsed":
                        memoryUsed.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "memoryMax":
                        memoryMax.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblDynamicPanel1":
                        lblDynamicPanel1.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblIndex1":
                        lblIndex1.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "btnOpen":
                        btnOpen.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblStaticPanel":
                        lblStaticPanel.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "btnOpen1":
                        btnOpen1.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "btnAddPanelToList":
                        btnAddPanelToList.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "btnAddTextPanel":
                        btnAddTextPanel.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblElementName":
                        lblElementName.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblDuration":
                        lblDuration.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblLoop":
                        lblLoop.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblLoopAfterWipe":
                        lblLoopAfterWipe.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblTxt":
                        lblTxt.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblFont":
                        lblFont.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblZoom":
                        lblZoom.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblLeft":
                        lblLeft.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblTop":
                        lblTop.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblBlinking":
                        lblBlinking.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    // A GroupBox's Text is its frame caption.
                    case "gbPanelObjectProperties":
                        gbPanelObjectProperties.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "gbPanelProperties":
                        gbPanelProperties.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "btnNewPanel":
                        btnNewPanel.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // For a TextBox, Text is the editable content, not a caption. This case
                    // overwrites whatever tbName holds at the time of the call with the translated
                    // value.
                    case "tbName":
                        tbName.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // tbObjTxt's content is likewise replaced wholesale by the INI value when this
                    // key is present.
                    case "tbObjTxt":
                        tbObjTxt.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //flLibrary
                    // lblAddFonts

                    case "lblAddFonts":
                        // The library-page label captions follow.
                        lblAddFonts.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "lblMedia":
                        lblMedia.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // tabTimeLine and tabPageMainList are tab pages renamed by the same
                    // key-equals-field-name rule.
                    case "tabTimeLine":
                        tabTimeLine.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tabPageMainList":
                        tabPageMainList.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tsmiAddElement":
                        tsmiAddElement.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // The menu items below are named by key for direct field access. Several of
                    // them are also reached by item-name lookups in the s-prefixed cases later, so
                    // one item can be written twice in one run, and the key listed later in the
                    // file wins.
                    case "sortToolStripMenuItem1":
                        sortToolStripMenuItem1.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "ascToolStripMenuItem":
                        ascToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "descendingToolStripMenuItem1":
                        descendingToolStripMenuItem1.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // tsmDelete, tsmCut, tsmCopy, tsmPaste and tsmProperties are set here by
                    // field. The sDelete, sCut, sCopy, sPaste and sProperties cases further down
                    // set them again through cmsDO.Items.
                    case "tsmDelete":
                        tsmDelete.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tsmCut":
                        tsmCut.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tsmCopy":
                        tsmCopy.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tsmPaste":
                        tsmPaste.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tsmProperties":
                        tsmProperties.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tsmAddList":
                        tsmAddList.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tsmRemoveList":
                        tsmRemoveList.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tsmRenameList":
                        tsmRenameList.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tsmAddElement":
                        tsmAddElement.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tsmExportElement":
                        tsmExportElement.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tsmRemoveElement":
                        tsmRemoveElement.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tsmRenameElement":
                        tsmRenameElement.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tsmEditFont":
                        tsmEditFont.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    case "tsmEditMedia":
                        tsmEditMedia.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // These items are keyed exactly as their fields are declared, including the
                    // capitalised prefix.
                    case "tRSToolStripMenuItem":
                        tRSToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "floatingToolStripMenuItem":
                        floatingToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "floatingDimensionsToolStripMenuItem":
                        floatingDimensionsToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "floatingPositionToolStripMenuItem":
                        floatingPositionToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    case "tsmSort":
                        tsmSort.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // The keys tsmAscending and sAscending both write tsmAscending.Text. Likewise
                    // tsmDescending and sDescending both write tsmDescending.Text.
                    case "tsmAscending":
                        tsmAscending.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "tsmDescending":
                        tsmDescending.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // The font context-menu delete item also receives the sDelete text through the
                    // chained assignment further down.
                    case "tsmDeleteFont":
                        tsmDeleteFont.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // tsmPasteFLP is also written by the sPaste case through cmsFLP.Items.
                    case "tsmPasteFLP":
                        tsmPasteFLP.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //String resources

                    // Ctrl+Alt+T Switch to Display Studio mode

                    case "sSwitchtoDisplayStudiomode":
                        // From here on, most cases fill string fields of the form instead of
                        // control properties. This method displays none of them; it only stores
                        // the translated text in those fields.
                        sSwitchtoDisplayStudiomode = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // Ctrl+Alt+T Switch to Active Panels mode

                    case "sSwitchtoActivePanelsmode":
                        sSwitchtoActivePanelsmode = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Error

                    case "sError":
                        // A field that never matched a key keeps its value from before this call.
                        // On the first run that is its declared initial value.
                        sError = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sAddFont":
                        sAddFont = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // Not enough memory available in display

                    case "sNotEnoughMemory":
                        // The three memory-shortage strings and sNotEnoughMemoryLists are
                        // independent fields, each with its own key.
                        sNotEnoughMemory = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Not enough memory for media

                    case "sNotEnoughMemoryMedia":
                        sNotEnoughMemoryMedia = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Not enough memory for fonts

                    case "sNotEnoughMemoryFonts":
                        sNotEnoughMemoryFonts = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sNotEnoughMemoryLists":
                        sNotEnoughMemoryLists = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sRemoveElementsfromList":
                        sRemoveElementsfromList = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    case "sRemoveSchedulerActions":
                        sRemoveSchedulerActions = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Do you want to save current project?

                    case "sSaveProjectQuestion":
                        // sSaveProjectQuestion and sSaveProject are separate keys, so question
                        // text and title can be translated separately.
                        sSaveProjectQuestion = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Save Project

                    case "sSaveProject":
                        sSaveProject = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                  
                    //Image dimensions not compatibile!

                    case "sImageDimensionsNotCompatibile":
                        sImageDimensionsNotCompatibile = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Animation dimensions not compatibile!

                    case "sAnimationDimensionsNotCompatibile":
                        sAnimationDimensionsNotCompatibile = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Verify Error!

                    case "sVerifyError":
                        // The verify strings are stored only and are not shown here.
                        sVerifyError = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Verify Successful!

                    case "sVerifySuccessful":
                        sVerifySuccessful = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Reading display parameters

                    case "sReadingParameters":
                        // The progress strings for reading, preparing and loading are all plain
                        // field writes with no formatting applied here.
                        sReadingParameters = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // Error in Communication with Display!

                    case "sErrorInCommunication":
                        sErrorInCommunication = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Preparing Media

                    case "sPreparingMedia":
                        sPreparingMedia = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Preparing Application Code

                    case "sPreparingCode":
                        sPreparingCode = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Loading Media

                    case "sLoadingMedia":
                        sLoadingMedia = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Loading Application Code

                    case "sLoadingCode":
                        sLoadingCode = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Reset Display!

                    case "sResetDisplay":
                        sResetDisplay = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Verify External Flash Memory

                    case "sVerifyExternal":
                        sVerifyExternal = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Verify Internal Flash Memory

                    case "sVerifyInternal":
                        sVerifyInternal = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sVerifyMemoryLocationError":
                        sVerifyMemoryLocationError = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Reading Application Code....

                    case "sReadingCode":
                        sReadingCode = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Reading Fonts....

                    case "sReadingFonts":
                        sReadingFonts = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Reading Media....

                    case "sReadingMedia":
                        sReadingMedia = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Adding Elements....

                    case "sAddingElements":
                        sAddingElements = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Reading Active Panels....


                    case "sReadingActivePanels":
                        sReadingActivePanels = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sGroupAnimations":
                        // The sGroup* and sSummary* keys each fill the field of the same name.
                        sGroupAnimations = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sGroupWipes":
                        sGroupWipes = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sGroupImages":
                        sGroupImages = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sGroupAllmedia":
                        sGroupAllmedia = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sSummaryMedia":
                        sSummaryMedia = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // Group Fonts

                    case "sGroupFonts":
                        sGroupFonts = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Summary Fonts

                    case "sSummaryFonts":
                        sSummaryFonts = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // Group Lists

                    case "sGroupLists":
                        sGroupLists = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // Item Texts

                    case "sItemTexts":
                        sItemTexts = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Summary Lists

                    case "sSummaryLists":
                        sSummaryLists = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Listspanels

                    case "sListPanels":
                        sListPanels = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // The key and field names differ here: key labelText fills slabelText, and key
                    // labelFormat below fills slabelFormat.
                    case "labelText":
                        slabelText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "labelFormat":
                        slabelFormat = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //FileDoesn'tExist!
                    case "sFileDontExist":
                        // The file error strings follow the same plain pattern.
                        sFileDontExist = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //FileError!
                    case "sFileError":
                        sFileError = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // sHeight and sWidth are single words kept as separate fields.
                    case "sHeight":
                        sHeight = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sWidth":
                        sWidth = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Image FileResolution Is Not Proportional


                    case "sImageFileResolutionNotProportional":
                        sImageFileResolutionNotProportional = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Do You Want To Convert This File?

                    case "sDoYouWantToConvertThisFile":
                        sDoYouWantToConvertThisFile = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Convert This File

                    case "sConvertThisFile":
                        sConvertThisFile = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //AVI File Resolution Is Not Proportional

                    case "sAviFileResolutionNotProportional":
                        sAviFileResolutionNotProportional = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //DDS File Version

                    case "sDDSFileVersion":
                        // The version-related strings sDDSFileVersion, sIsNewerThan and
                        // sVersionDDS are stored as separate pieces rather than one formatted
                        // sentence.
                        sDDSFileVersion = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Is Newer Than

                    case "sIsNewerThan":
                        sIsNewerThan = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Version DDS..

                    case "sVersionDDS":
                        sVersionDDS = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Compatibility Conflict

                    case "sCompatibilityConflict":
                        sCompatibilityConflict = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Warning

                    case "sWarning":
                        sWarning = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //DDS File is for..

                    case "sDDSFileIsFor":
                        sDDSFileIsFor = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Display Properties Set!

                    case "sDisplayPropertiesSet":
                        sDisplayPropertiesSet = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Do You Want To Adjust Resolution
                    case "sDoYouWantToAdjustResolution":
                        sDoYouWantToAdjustResolution = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Adjust Resolution
                    case "sAdjustResolution":
                        sAdjustResolution = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Can't Open COM Port!
                    case "sCantOpenCOMPort":
                        // sCantOpenCOMPort and sCantOpenPort further down are distinct keys that
                        // fill distinct fields.
                        sCantOpenCOMPort = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //COM Port Already Used!
                    case "sComportAlreadyUsed":
                        // Key sComportAlreadyUsed (lower-case p) fills sComportAlreadyUsed. The
                        // key sComPortAlreadyUsed below fills the same field.
                        sComportAlreadyUsed = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Set Active Panels First!

                    case "sActivePanelsFirst":
                        sActivePanelsFirst = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // No Active Panels!
                    case "sNoActivePanels":
                        sNoActivePanels = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Display resolution is

                    case "sDisplayResolutionIs":
                        // sDisplayResolutionIs and sDifferentResolution are separate keys whose
                        // values are stored separately here.
                        sDisplayResolutionIs = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //different. Continue?

                    case "sDifferentResolution":
                        sDifferentResolution = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Continue

                    case "sContinue":
                        sContinue = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Wrong FSTTable

                    case "sWrongFSTTable":
                        sWrongFSTTable = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //No Answer From Display!

                    case "sNoAnswerFromDisplay":
                        sNoAnswerFromDisplay = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Download Finished successfully!

                    case "sDownloadFinishedSuccessfully":
                        // The download-result strings follow.
                        sDownloadFinishedSuccessfully = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Finished

                    case "sFinished":
                        sFinished = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Download Error

                    case "sDownloadError":
                        sDownloadError = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Success

                    case "sSuccess":
                        sSuccess = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Failure

                    case "sFailure":
                        sFailure = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Panels were successfully read!
                    case "sPanelsWereSuccessfullyRead":
                        sPanelsWereSuccessfullyRead = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Panels were NOT successfully read!
                    case "sPanelsWereNOTSuccessfullyRead":
                        sPanelsWereNOTSuccessfullyRead = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Checksum error
                    case "sFontChecksumError":
                        sFontChecksumError = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //DetectedWideFonts,whichtheDisplayDoesn'tSupport.Therefore,initializationwilleraseallthedisplay'sfonts
                    case "sWideFontsNotSupported":
                        // The wide-font strings are several separate keys, each filling its own
                        // field.
                        sWideFontsNotSupported = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Wide Fonts not Supported!\nErased Text:
                    case "sWideFontsErasedText":
                        sWideFontsErasedText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Wide Fonts not Supported!
                    case "sWideFontsErasedCaption":
                        sWideFontsErasedCaption = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Wide fonts used in project not supported by Display!

                    case "sWideFontsInProjectNotSupportedbyDisplay":
                        sWideFontsInProjectNotSupportedbyDisplay = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Wide fonts used in project not supported by Display! Remove Wide Fonts? \nYES - remove wide fonts and all elements referencing them\nNO - cancel the download

                    case "sWideFontsInProjectNotSupportedbyDisplayRemoveWideFonts":
                        sWideFontsInProjectNotSupportedbyDisplayRemoveWideFonts = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Wide fonts used in project not supported by Display

                    case "sWideFontsNotSupportedbyDisplay":
                        sWideFontsNotSupportedbyDisplay = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Not allowed
                    case "sNotAllowed":
                        sNotAllowed = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //No elements for deleting
                    case "sDeleteElementsText":
                        // sDeleteElementsText and sDeleteElementsCaption are text and caption
                        // pairs kept as separate fields.
                        sDeleteElementsText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Delete elements
                    case "sDeleteElementsCaption":
                        sDeleteElementsCaption = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Opening Project..


                    case "sOpeningProject":
                        // The project-loading progress strings follow the same pattern.
                        sOpeningProject = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Loading Fonts..

                    case "sLoadingFonts":
                        sLoadingFonts = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Loading Images..

                    case "sLoadingImages":
                        sLoadingImages = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Loading Wipes..

                    case "sLoadingWipes":
                        sLoadingWipes = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Loading Animations..


                    case "sLoadingAnimations":
                        sLoadingAnimations = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Comparing Fonts....

                    case "sCompairingFonts":
                        // The Compairing spelling in these keys and fields must match exactly in
                        // every language file.
                        sCompairingFonts = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Adding Fonts....

                    case "sAddingFonts":
                        sAddingFonts = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Decompressing Images....
                    case "sDecompressingImages":
                        sDecompressingImages = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Comparing Images....

                    case "sCompairingImages":
                        sCompairingImages = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Adding Images….

                    case "sAddingImages":
                        sAddingImages = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Decompressing Wipes….

                    case "sDecompressingWipes":
                        sDecompressingWipes = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Comparing Wipes...:

                    case "sCompairingWipes":
                        sCompairingWipes = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Adding Wipes...:

                    case "sAddingWipes":
                        sAddingWipes = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Decompressing Animations…:

                    case "sDecompressingAnimations":
                        sDecompressingAnimations = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Comparing Animations...:

                    case "sCompairingAnimations":
                        sCompairingAnimations = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Adding Animations…:


                    case "sAddingAnimations":
                        sAddingAnimations = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Updating Lib
                    case "sUpdatingLibrary":
                        // The library-update and project-saving progress strings follow.
                        sUpdatingLibrary = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Adding Font List
                    case "sAddingFontList":
                        sAddingFontList = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Adding Project List
                    case "sAddingProjectList":
                        sAddingProjectList = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Adding Scheduler...
                    case "sAddingScheduler":
                        sAddingScheduler = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Saving Project…
                    case "sSavingProject":
                        sSavingProject = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Writing Project List…
                    case "sWritingProjectList":
                        sWritingProjectList = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Writing Project Fonts…
                    case "sWritingProjectFonts":
                        sWritingProjectFonts = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Writing Project Scheduler...
                    case "sWritingProjectScheduler":
                        sWritingProjectScheduler = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Writing Fonts…
                    case "sWritingFonts":
                        sWritingFonts = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Compressing Media Area…
                    case "sCompressingMedia":
                        sCompressingMedia = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Writing Images…
                    case "sWritingImages":
                        sWritingImages = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Writing Wipes…
                    case "sWritingWipes":
                        sWritingWipes = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Writing Animations…
                    case "sWritingAnimations":
                        sWritingAnimations = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Writing Lists..
                    case "sWritingLists":
                        sWritingLists = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Writing Project Active Panels…
                    case "sWritingProjectActivePanels":
                        sWritingProjectActivePanels = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //No Parameters!
                    case "sNoParameters":
                        sNoParameters = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Comport already Used!
                    case "sComPortAlreadyUsed":
                        // Key sComPortAlreadyUsed (capital P) writes the same field as key
                        // sComportAlreadyUsed. If a file holds both, the one GetKeys lists later
                        // sets the final text.
                        sComportAlreadyUsed = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Can't Open Port!
                    case "sCantOpenPort":
                        sCantOpenPort = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Can't Open Socket!
                    case "sCantOpenSocket":
                        sCantOpenSocket = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //No Active Ethernet/WiFi Interface !
                    case "sNoActiveEthernetInterface":
                        // The Ethernet/WiFi interface message fills its field here.
                        sNoActiveEthernetInterface = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    // sListName, sTextName, sTimeName, sDateName and sTemperatureName are plain
                    // field writes.
                    case "sListName":
                        sListName = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sTextName":
                        sTextName = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Time
                    case "sTimeName":
                        sTimeName = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Date
                    case "sDateName":
                        sDateName = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Temperature
                    case "sTemperatureName":
                        sTemperatureName = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Add Element

                    case "sAddElement":
                        // The library context-menu items are found by Name through the
                        // ToolStripItemCollection string indexer. If cmsLibrary has no item with
                        // that Name, the indexer returns null and setting Text throws a
                        // NullReferenceException that ends this method.
                        cmsLibrary.Items["tsmAddElement"].Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Export Element

                    case "sExportElement":
                        cmsLibrary.Items["tsmExportElement"].Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Remove Element

                    case "sRemoveElement":
                        cmsLibrary.Items["tsmRemoveElement"].Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Rename Element
                    case "sRenameElement":
                        cmsLibrary.Items["tsmRenameElement"].Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;
                    //edit Font
                    case "sEditFont":
                        // The edit-font and edit-media items are reached by name lookup, and the
                        // same null rule applies.
                        cmsLibrary.Items["tsmEditFont"].Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //edit Media
                    case "sEditMedia":
                        cmsLibrary.Items["tsmEditMedia"].Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Sort Ascending
                    case "sAscending":
                        // This writes the same item as the tsmAscending key above.
                        tsmAscending.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Sort Descending
                    case "sDescending":
                        tsmDescending.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Delete
                    case "sDelete":
                        // The chained assignment reads the key once and sets both items: the font
                        // menu's tsmDeleteFont is set first, then the value of that assignment
                        // (the same string) goes to cmsDO's tsmDelete. Both name lookups must
                        // succeed.
                        cmsDO.Items["tsmDelete"].Text = cmsFont.Items["tsmDeleteFont"].Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Cut
                    case "sCut":
                        // cmsDO's Cut and Copy items are set through name lookups.
                        cmsDO.Items["tsmCut"].Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Copy
                    case "sCopy":
                        cmsDO.Items["tsmCopy"].Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Paste
                    case "sPaste":
                        // One read feeds both paste items, on cmsFLP and on cmsDO, through the
                        // same chained assignment as sDelete.
                        cmsDO.Items["tsmPaste"].Text = cmsFLP.Items["tsmPasteFLP"].Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Properties


                    case "sProperties":
                        cmsDO.Items["tsmProperties"].Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Add list
                    case "sAddList":
                        // The list tab context-menu items are found by Name in cmsTabovi, and each
                        // lookup must find an item.
                        cmsTabovi.Items["tsmAddList"].Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Remove list
                    case "sRemoveList":
                        cmsTabovi.Items["tsmRemoveList"].Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Rename list
                    case "sRenameList":
                        cmsTabovi.Items["tsmRenameList"].Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Image will have a new length:
                    case "sOverwriteImageinLibraryText":
                        // The overwrite prompts come as Text/Caption key pairs for image,
                        // animation, wipe and font, each stored in its own field.
                        sOverwriteImageinLibraryText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Image will have a new length:
                    case "sOverwriteImageinLibraryCaption":
                        sOverwriteImageinLibraryCaption = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Animation will have a new length:
                    case "sOverwriteAnimationinLibraryText":
                        sOverwriteAnimationinLibraryText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Animation will have a new length:
                    case "sOverwriteAnimationinLibraryCaption":
                        sOverwriteAnimationinLibraryCaption = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Wipe will have a new length:
                    case "sOverwriteWipeinLibraryText":
                        sOverwriteWipeinLibraryText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Wipe will have a new length:
                    case "sOverwriteWipeinLibraryCaption":
                        sOverwriteWipeinLibraryCaption = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Font will have a new length:

                    case "sOverwriteFontinLibraryText":
                        sOverwriteFontinLibraryText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Font will have a new length:
                    case "sOverwriteFontinLibraryCaption":
                        sOverwriteFontinLibraryCaption = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Some fonts are missing (maybe you are trying to load a project from DisplayStudio 150-v3.5.2 or earlier)
                    case "sImportFontsText":
                        // sImportFontsText and sImportFontsCaption form another text/caption pair.
                        sImportFontsText = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Import Fonts
                    case "sImportFontsCaption":
                        sImportFontsCaption = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Error in AVI

                    case "sErrorinAVIFile":
                        sErrorinAVIFile = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Baudrate

                    case "sBaudrate":
                        // The connection-error strings for baud rate and TCP are plain field
                        // writes.
                        sBaudrate = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //TCPerror
                    case "sTCPError":
                        sTCPError = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Can'tconnecttoTCPport

                    case "sCantConnecttoTCPPort":
                        sCantConnecttoTCPPort = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Can'tsenddatatoTCPport

                    case "sCantSendDatatoTCPPort":
                        sCantSendDatatoTCPPort = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Can'tclosedatatoTCPport
                    case "sCantCloseTCPPort":
                        sCantCloseTCPPort = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // wrong resolution settings!

                    case "sWrongResolution":
                        // The resolution and colour-type mismatch strings each have a plain and an
                        // adjust variant under separate keys.
                        sWrongResolution = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // Wrong Resolution Adjust Display Size

                    case "sWrongResolutionAdjustDisplayResolution":
                        sWrongResolutionAdjustDisplayResolution = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Wrong colortype settings!

                    case "sWrongColorType":
                        sWrongColorType = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Wrong Colortype

                    case "sWrongColorTypeAdjustDisplayColorType":
                        sWrongColorTypeAdjustDisplayColorType = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //You cant export embedded wipe

                    case "sCantExportEmbeddedWipe":
                        // The four embedded-wipe refusal messages each have their own key and
                        // field.
                        sCantExportEmbeddedWipe = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sCantRenameEmbeddedWipe":
                        sCantRenameEmbeddedWipe = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sCantRemoveEmbeddedWipe":
                        sCantRemoveEmbeddedWipe = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sCantEditEmbeddedWipe":
                        sCantEditEmbeddedWipe = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Headers columns expanded

                    case "dgvAktivniPaneliPanel":
                        // Despite the prefix, the dgvAktivniPaneli* members written here are
                        // string fields receiving header text. No grid column is touched by this
                        // method.
                        dgvAktivniPaneliPanel = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //List

                    case "dgvAktivniPaneliList":
                        dgvAktivniPaneliList = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Show

                    case "dgvAktivniPaneliShow":
                        dgvAktivniPaneliShow = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Wipe
                    case "dgvAktivniPaneliWipe":
                        dgvAktivniPaneliWipe = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Wipe Speed (1-5)
                    case "dgvAktivniPaneliWipeSpeed":
                        dgvAktivniPaneliWipeSpeed = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Effect
                    case "dgvAktivniPaneliEffect":
                        dgvAktivniPaneliEffect = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Rolling Speed
                    case "dgvAktivniPaneliRollingSpeed":
                        dgvAktivniPaneliRollingSpeed = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Font
                    case "dgvAktivniPaneliFont":
                        dgvAktivniPaneliFont = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // The zoom header has no comment of its own but follows the same pattern.
                    case "dgvAktivniPaneliZoom":
                        dgvAktivniPaneliZoom = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Freeze(s)

                    case "dgvAktivniPaneliFreeze":
                        dgvAktivniPaneliFreeze = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Loop(s)


                    case "dgvAktivniPaneliLoop":
                        dgvAktivniPaneliLoop = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Text Row
                    case "dgvAktivniPaneliTextRow":
                        dgvAktivniPaneliTextRow = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;
                    //architecture

                    case "grupaProject":
                        // The key lacks the field's s prefix: grupaProject fills sgrupaProject.
                        // The same shift applies to every grupa* key below.
                        sgrupaProject = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "grupaExternalMemory":
                        sgrupaExternalMemory = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "grupaExternalMedia":
                        sgrupaExternalMedia = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "grupaExternalMediaFST":
                        sgrupaExternalMediaFST = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "grupaExternalMediaFAT":
                        sgrupaExternalMediaFAT = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "grupaExternalMediaAnimations":
                        sgrupaExternalMediaAnimations = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "grupaExternalMediaWipes":
                        sgrupaExternalMediaWipes = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "grupaExternalMediaImages":
                        sgrupaExternalMediaImages = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    case "grupaExternalFonts":
                        sgrupaExternalFonts = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "grupaInternalMemory":
                        sgrupaInternalMemory = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    case "grupaInternalLists":
                        sgrupaInternalLists = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    case "grupaInternalFonts":
                        sgrupaInternalFonts = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Opening Connection..

                    case "sOpeningConnection":
                        // The connection and active-panel progress strings follow.
                        sOpeningConnection = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;
    
                    //Connection Opened..
                    case "sConnectionOpened":
                        sConnectionOpened = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;
         
                    //Display Turned Off
                    case "sDisplayTurnedOff":
                        sDisplayTurnedOff = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;
      
                    //Loading Active Panels…
                    case "sLoadingActivePanels":
                        sLoadingActivePanels = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Active Panels Successfully Loaded!
                    case "sActivePanelsSuccessfullyLoaded":
                        sActivePanelsSuccessfullyLoaded = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Active Panels NOT Loaded!
                    case "sActivePanelsNOTLoaded":
                        sActivePanelsNOTLoaded = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Embedded Wipe 
                    case "sEmbeddedWipe":
                        // sEmbeddedWipe is a single field, separate from the sEmbeddedWipeName
                        // array filled by the numbered keys below.
                        sEmbeddedWipe = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Embedded Wipe 1
                    case "sEmbeddedWipe1":
                        // The guard only skips an empty array. It needs sEmbeddedWipeName to be
                        // non-null, and index 0 is then in range.
                        if (sEmbeddedWipeName.Length != 0)
                        {
                            sEmbeddedWipeName[0] = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        }
                        break;

                    //Embedded Wipe 2
                    case "sEmbeddedWipe2":
                        // This case passes the same non-empty guard but writes index 1, so it
                        // needs at least 2 elements. An array of length 1 would throw
                        // IndexOutOfRangeException here.
                        if (sEmbeddedWipeName.Length != 0)
                        {
                            sEmbeddedWipeName[1] = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        }
                        break;


                    //Embedded Wipe 3
                    case "sEmbeddedWipe3":
                        // Index 2 needs at least 3 elements, although the guard checks only for
                        // non-empty.
                        if (sEmbeddedWipeName.Length != 0)
                        {
                            sEmbeddedWipeName[2] = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        }
                        break;

                    //Embedded Wipe 4
                    case "sEmbeddedWipe4":
                        // Index 3 needs at least 4 elements. With length 4, the keys
                        // sEmbeddedWipe1 to sEmbeddedWipe4 map to indexes 0 to 3.
                        if (sEmbeddedWipeName.Length != 0)
                        {
                            sEmbeddedWipeName[3] = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        }
                        break;


                    // The scheduler day and period names are stored one field each.
                    case "sSchedulerEveryDay":
                        sSchedulerEveryDay = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sSchedulerWeekends":
                        sSchedulerWeekends = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    case "sSchedulerWorkdays":
                        sSchedulerWorkdays = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Monday

                    case "sSchedulerMondays":
                        sSchedulerMondays = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Tuesday

                    case "sSchedulerTuesdays":
                        sSchedulerTuesdays = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Wednesday

                    case "sSchedulerWednesdays":
                        sSchedulerWednesdays = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Thursday

                    case "sSchedulerThursdays":
                        sSchedulerThursdays = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Friday

                    case "sSchedulerFridays":
                        sSchedulerFridays = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Saturday

                    case "sSchedulerSaturdays":
                        sSchedulerSaturdays = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Sunday

                    case "sSchedulerSundays":
                        sSchedulerSundays = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Set Scheduler

                    case "sSchedulerSet":
                        sSchedulerSet = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Insert Scheduler

                    case "sSchedulerInsert":
                        sSchedulerInsert = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    // The scheduler event-type support message is stored for later use.
                    case "sDisplayDoesntSupportAllSchedulerEventTypes":
                        sDisplayDoesntSupportAllSchedulerEventTypes = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Sequences
                    case "sSequences":
                        // The final sSequences value is also copied to the sequencer tree node and
                        // tab after the loop.
                        sSequences = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Some sequencer scenes are missing (maybe you are trying to load a project from DisplayStudio 1.50 v3.5.2 or earlier)
                    case "sRemoveSequencerScenes":
                        sRemoveSequencerScenes = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Remove
                    case "sRemoveSequences":
                        sRemoveSequences = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Remove Lists
                    case "sRemoveLists":
                        sRemoveLists = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Writing Project Sequences...
                    case "sWritingProjectSequencerList":
                        sWritingProjectSequencerList = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Device
                    case "sDeviceSequencerConfiguration":
                        // The sequencer configuration strings follow the same plain pattern.
                        sDeviceSequencerConfiguration = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sCurrent":
                        sCurrent = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "sReadFromDevice":
                        sReadFromDevice = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;


                    //Sequences
                    case "sSequencerConfiguration":
                        sSequencerConfiguration = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Sequencer configuration doesn't exist

                    case "sSequencerConfigurationDontExist":
                        sSequencerConfigurationDontExist = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Using Sequencer Configuration:

                    case "sUsingSequencerConfiguration":
                        sUsingSequencerConfiguration = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Device doesn't support Sequencer mode!
                    case "sDeviceDoesntSupportSequencerMode":
                        sDeviceDoesntSupportSequencerMode = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    //Write BIBs;

                    case "writeBIBsFromExcelToolStripMenuItem":
                        // The last three cases give captions to the BIB menu items.
                        writeBIBsFromExcelToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "clearBIBsToolStripMenuItem":
                        clearBIBsToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;

                    case "showBIBsToolStripMenuItem":
                        showBIBsToolStripMenuItem.Text = Utils.GetIniFileString(fileName, "Strings", key, noString);
                        break;
                }
            }

            // This runs once, after all keys are read, so it uses the final sSequences value even
            // if that key came early in the file. The null checks let the method complete when
            // these objects do not exist yet. If no sSequences key was found, they receive
            // whatever sSequences held before this call.
            if (tnSekvence != null && tabSequencer != null)
            {
                // The tree node and the sequencer tab share one caption, so changing sSequences
                // changes both on the next run.
                tnSekvence.Text = sSequences;
                tabSequencer.Text = sSequences;
            }
        }

        #endregion
    }
}
