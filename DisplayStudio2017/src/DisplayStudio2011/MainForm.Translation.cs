/*
 * Localises the main form in two passes driven by INI files in the executable's folder. The first
 * pass reads the Settings section of Settings.ini. It stores the Language value in the sLanguage
 * field. When it meets the Identifiers key, it hands the form's Controls collection to a new
 * Prevod object: to Identifikatori when that value is exactly "1", otherwise to Prevedi with the
 * current sLanguage. The second pass opens lng_ plus sLanguage plus .ini and walks its Strings
 * section, copying each recognised key's value onto a menu, toolbar, tree-node or context-menu
 * item, or into a string field of the form, and then rewrites the active-panels grid headers and
 * the sequencer node and tab captions from fields set here. The second file name comes from
 * sLanguage, and any key not found keeps its earlier value, so the order in which keys are
 * processed matters.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Design;
using System.Net.Sockets;
using System.IO;
using System.IO.Ports;
using System.Security;

using AviFile;

using System.Drawing.Drawing2D;
using System.Runtime.Serialization.Formatters.Binary;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Takes no input and returns nothing; every result lands in fields and control texts.
        /// Calling it again after the language settings change re-applies the whole set, but keys
        /// missing from the new file leave the texts from the previous run in place.
        /// </summary>
        public void Prevedi()
        {
            // nedostaje is passed as the default argument of every GetIniFileString call in both
            // passes, so changing it here changes what every lookup is given for that argument.
            string nedostaje = "???";
            // The folder comes from Application.ExecutablePath rather than the current working
            // directory, so both INI files are looked up next to the executable however the
            // program was started.
            string putanja_do_settings = Path.GetDirectoryName(Application.ExecutablePath);
            // The path is joined with a literal backslash; for an executable in folder <dir> this
            // yields <dir>\Settings.ini.
            string path = putanja_do_settings + "\\Settings.ini";
            // GetCategories runs on the same path just before GetKeys; the same pairing is
            // repeated for the language file further down.
            GetCategories(path);
            // Only keys of the Settings section are visited. If the list is empty, sLanguage keeps
            // whatever value it already held and no Prevod call happens at all.
            List<string> l_keys = GetKeys(path, "Settings");
            // Keys are handled in the order GetKeys returns them, and that order matters: the
            // Identifiers branch reads sLanguage at the moment it runs, so a Language key listed
            // after Identifiers would arrive too late for that call.
            foreach (string s_key in l_keys)
            {
                // The value is stored unchecked and later becomes part of a file name; for example
                // Language=en leads the second pass to open lng_en.ini in the same folder.
                if (s_key == "Language") sLanguage = GetIniFileString(path, "Settings", s_key, nedostaje);
                // This test is not joined to the one above by else, but the two key names differ,
                // so at most one of the two branches runs for any given key.
                if (s_key == "Identifiers")
                {
                    // Only the exact string "1" picks the identifier path. "0", an empty value, "1
                    // " with a trailing space, or the nedostaje default all fall through to the
                    // translation branch.
                    if (GetIniFileString(path, "Settings", s_key, nedostaje) == "1")
                    {
                        // A fresh Prevod is created for this single call, and the method keeps no
                        // reference to it afterwards.
                        Prevod pr_id = new Prevod();
                        // The form's Controls collection is passed as a whole. The second pass
                        // below still runs afterwards, so any text that both this call and the
                        // lng_ file set ends up with the lng_ value.
                        pr_id.Identifikatori(Controls);
                    }
                    else
                    {
                        // This branch also builds its own Prevod instance, used once and then
                        // dropped.
                        Prevod pr = new Prevod();
                        // Prevedi receives sLanguage as it stands at this moment, which is why the
                        // Language key must already have been handled earlier in this loop.
                        pr.Prevedi(sLanguage, Controls);
                    }
                }
            }

            // The path variable is reused for the language file. If Settings.ini had no Language
            // key, the name is built from sLanguage's earlier value; if the lookup returned the
            // nedostaje default, that text becomes part of the file name.
            path = putanja_do_settings + "\\lng_" + sLanguage + ".ini";
            GetCategories(path);
            // Only the Strings section is read. Every key in it is compared with every test below,
            // because none of the tests is joined by else and the loop has no continue.
            l_keys = GetKeys(path, "Strings");
            // Each key runs through nearly three hundred comparisons in turn. A key that matches
            // no test is ignored without error, so unknown or misspelt entries in a language file
            // simply have no effect.
            foreach (string s_key in l_keys)
            {
                // From here down the key equals the field name of the menu item. The value
                // replaces Text as is, so the language file also decides any & mnemonic marker
                // that ToolStripMenuItem captions use.
                if (s_key == "fileToolStripMenuItem") fileToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "projectToolStripMenuItem") projectToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "displayToolStripMenuItem") displayToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "languageToolStripMenuItem") languageToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "aboutToolStripMenuItem") aboutToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "newToolStripMenuItem") newToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "openToolStripMenuItem") openToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "saveToolStripMenuItem") saveToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "saveProjectAsToolStripMenuItem") saveProjectAsToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "exitToolStripMenuItem") exitToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                // Only the caption of menuRecentFile is set here; any items it holds are not
                // touched by this method.
                if (s_key == "menuRecentFile") menuRecentFile.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "addNewListToolStripMenuItem") addNewListToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "removeListToolStripMenuItem") removeListToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "previewToolStripMenuItem") previewToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "memoryMapToolStripMenuItem") memoryMapToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "fontEditorToolStripMenuItem") fontEditorToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "addTestListToolStripMenuItem") addTestListToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "schedulerToolStripMenuItem") schedulerToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "connectToDisplayToolStripMenuItem") connectToDisplayToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "displayParametersToolStripMenuItem") displayParametersToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "loadDisplayToolStripMenuItem") loadDisplayToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "loadFromDisplaysToolStripMenuItem") loadFromDisplaysToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "remoteControlToolStripMenuItem") remoteControlToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "writeExcelTableToDisplayToolStripMenuItem") writeExcelTableToDisplayToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "mediaEditorToolStripMenuItem") mediaEditorToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "addElementToolStripMenuItem") addElementToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "exportElementToolStripMenuItem") exportElementToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "removeElementToolStripMenuItem") removeElementToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "renameElementToolStripMenuItem") renameElementToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sequencerChannelsToolStripMenuItem") sequencerChannelsToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sortToolStripMenuItem") sortToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "ascendingToolStripMenuItem") ascendingToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "descendingToolStripMenuItem") descendingToolStripMenuItem.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                // Keys starting with ts set toolbar item texts, following the same rule that the
                // key name equals the field name.
                if (s_key == "tsDisplayMode") tsDisplayMode.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsNew") tsNew.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsOpen") tsOpen.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsSave") tsSave.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsAddNewList") tsAddNewList.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsRemoveList") tsRemoveList.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsPreview") tsPreview.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsMemoryMap") tsMemoryMap.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsScheduler") tsScheduler.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsConnectToDisplay") tsConnectToDisplay.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsDeviceParameters") tsDeviceParameters.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsLoadDisplay") tsLoadDisplay.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsLoadFromDisplay") tsLoadFromDisplay.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsRemoteControl") tsRemoteControl.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                // tsTextRowsLabel and the tsAktivniPaneli items follow the same key-equals-field
                // pattern as the toolbar items above.
                if (s_key == "tsTextRowsLabel") tsTextRowsLabel.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsAktivniPaneliTime") tsAktivniPaneliTime.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsAktivniPaneliDate") tsAktivniPaneliDate.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsAktivniPaneliTemperature") tsAktivniPaneliTemperature.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsDisplayStudioAktivniPaneliModRada") tsDisplayStudioAktivniPaneliModRada.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tsConnectToDisplay") tsConnectToDisplay.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                // The three tlmi keys set the Text of their items in the same way.
                if (s_key == "tlmiSingleDisplay") tlmiSingleDisplay.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tlmiSplitDisplay") tlmiSplitDisplay.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "tlmiMultiDisplay") tlmiMultiDisplay.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                // Tree nodes are found through the string indexer of TreeNodeCollection, which
                // returns null when no node has that key. NodeMedia and NodeFonts must therefore
                // exist in tvElements whenever their keys appear, or the assignment throws
                // NullReferenceException.
                if (s_key == "NodeMedia") tvElements.Nodes["NodeMedia"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "NodeFonts") tvElements.Nodes["NodeFonts"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                // The four child nodes are looked up under NodeMedia, so NodeMedia has to exist
                // and must hold each child under that exact key whenever these keys appear in the
                // file.
                if (s_key == "NodeAnimations") tvElements.Nodes["NodeMedia"].Nodes["NodeAnimations"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "NodeImages") tvElements.Nodes["NodeMedia"].Nodes["NodeImages"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "NodeTexts") tvElements.Nodes["NodeMedia"].Nodes["NodeTexts"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "NodeWipes") tvElements.Nodes["NodeMedia"].Nodes["NodeWipes"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                // From here most keys fill string fields of the form instead of control texts;
                // this method only stores them and displays none of them.
                if (s_key == "sSwitchtoDisplayStudiomode") sSwitchtoDisplayStudiomode = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSwitchtoActivePanelsmode") sSwitchtoActivePanelsmode = GetIniFileString(path, "Strings", s_key, nedostaje);
                // As with the controls, a key absent from the file leaves its field at the
                // previous value, so switching to a file that lacks some keys leaves those strings
                // in the earlier language.
                if (s_key == "sError") sError = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sAddFont") sAddFont = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sNotEnoughMemory") sNotEnoughMemory = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sNotEnoughMemoryMedia") sNotEnoughMemoryMedia = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sNotEnoughMemoryFonts") sNotEnoughMemoryFonts = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sNotEnoughMemoryLists") sNotEnoughMemoryLists = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sRemoveElementsfromList") sRemoveElementsfromList = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sRemoveSchedulerActions") sRemoveSchedulerActions = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSaveProjectQuestion") sSaveProjectQuestion = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSaveProject") sSaveProject = GetIniFileString(path, "Strings", s_key, nedostaje);
                // Keys must match the field spelling character for character, including forms such
                // as Compatibile, because == on strings compares ordinally and is case-sensitive.
                if (s_key == "sImageDimensionsNotCompatibile") sImageDimensionsNotCompatibile = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sAnimationDimensionsNotCompatibile") sAnimationDimensionsNotCompatibile = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sVerifyError") sVerifyError = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sVerifySuccessful") sVerifySuccessful = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sReadingParameters") sReadingParameters = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sErrorInCommunication") sErrorInCommunication = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sPreparingMedia") sPreparingMedia = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sPreparingCode") sPreparingCode = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sLoadingMedia") sLoadingMedia = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sLoadingCode") sLoadingCode = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sResetDisplay") sResetDisplay = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sVerifyExternal") sVerifyExternal = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sVerifyInternal") sVerifyInternal = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sVerifyMemoryLocationError") sVerifyMemoryLocationError = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sReadingCode") sReadingCode = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sReadingFonts") sReadingFonts = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sReadingMedia") sReadingMedia = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sAddingElements") sAddingElements = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sReadingActivePanels") sReadingActivePanels = GetIniFileString(path, "Strings", s_key, nedostaje);
                // sGroup, sSummary, sItemTexts and sListPanels are kept as separate fields;
                // nothing here combines or formats them.
                if (s_key == "sGroupAnimations") sGroupAnimations = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sGroupWipes") sGroupWipes = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sGroupImages") sGroupImages = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sGroupAllmedia") sGroupAllmedia = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSummaryMedia") sSummaryMedia = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sGroupFonts") sGroupFonts = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSummaryFonts") sSummaryFonts = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sGroupLists") sGroupLists = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sItemTexts") sItemTexts = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSummaryLists") sSummaryLists = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sListPanels") sListPanels = GetIniFileString(path, "Strings", s_key, nedostaje);
                // Here key and field names differ: labelText fills slabelText and labelFormat
                // fills slabelFormat. A language file needs the key names as written in these two
                // tests, not the field names.
                if (s_key == "labelText") slabelText = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "labelFormat") slabelFormat = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sFileDontExist") sFileDontExist = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sFileError") sFileError = GetIniFileString(path, "Strings", s_key, nedostaje);
                // sHeight and sWidth are stored as plain text; no number is parsed from them in
                // this method.
                if (s_key == "sHeight") sHeight = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWidth") sWidth = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sImageFileResolutionNotProportional") sImageFileResolutionNotProportional = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDoYouWantToConvertThisFile") sDoYouWantToConvertThisFile = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sConvertThisFile") sConvertThisFile = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sAviFileResolutionNotProportional") sAviFileResolutionNotProportional = GetIniFileString(path, "Strings", s_key, nedostaje);
                // sDDSFileVersion, sIsNewerThan and sVersionDDS are stored as separate pieces;
                // this method does not join them into one message.
                if (s_key == "sDDSFileVersion") sDDSFileVersion = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sIsNewerThan") sIsNewerThan = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sVersionDDS") sVersionDDS = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCompatibilityConflict") sCompatibilityConflict = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWarning") sWarning = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDDSFileIsFor") sDDSFileIsFor = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDisplayPropertiesSet") sDisplayPropertiesSet = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDoYouWantToAdjustResolution") sDoYouWantToAdjustResolution = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sAdjustResolution") sAdjustResolution = GetIniFileString(path, "Strings", s_key, nedostaje);
                // The field sComportAlreadyUsed is written here from key sComportAlreadyUsed and
                // again further down from a differently cased key.
                if (s_key == "sCantOpenCOMPort") sCantOpenCOMPort = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sComportAlreadyUsed") sComportAlreadyUsed = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sActivePanelsFirst") sActivePanelsFirst = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sNoActivePanels") sNoActivePanels = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDisplayResolutionIs") sDisplayResolutionIs = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDifferentResolution") sDifferentResolution = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sContinue") sContinue = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWrongFSTTable") sWrongFSTTable = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sNoAnswerFromDisplay") sNoAnswerFromDisplay = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDownloadFinishedSuccessfully") sDownloadFinishedSuccessfully = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sFinished") sFinished = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDownloadError") sDownloadError = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSuccess") sSuccess = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sFailure") sFailure = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sPanelsWereSuccessfullyRead") sPanelsWereSuccessfullyRead = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sPanelsWereNOTSuccessfullyRead") sPanelsWereNOTSuccessfullyRead = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sFontChecksumError") sFontChecksumError = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWideFontsNotSupported") sWideFontsNotSupported = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWideFontsErasedText") sWideFontsErasedText = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWideFontsErasedCaption") sWideFontsErasedCaption = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWideFontsInProjectNotSupportedbyDisplay") sWideFontsInProjectNotSupportedbyDisplay = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWideFontsInProjectNotSupportedbyDisplayRemoveWideFonts") sWideFontsInProjectNotSupportedbyDisplayRemoveWideFonts = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWideFontsNotSupportedbyDisplay") sWideFontsNotSupportedbyDisplay = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sNotAllowed") sNotAllowed = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDeleteElementsText") sDeleteElementsText = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDeleteElementsCaption") sDeleteElementsCaption = GetIniFileString(path, "Strings", s_key, nedostaje);
                // The sOpening, sLoading, sCompairing, sDecompressing and sAdding keys all follow
                // the key-equals-field rule, including the Compairing spelling, which must appear
                // the same way in the file.
                if (s_key == "sOpeningProject") sOpeningProject = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sLoadingFonts") sLoadingFonts = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sLoadingImages") sLoadingImages = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sLoadingWipes") sLoadingWipes = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sLoadingAnimations") sLoadingAnimations = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCompairingFonts") sCompairingFonts = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sAddingFonts") sAddingFonts = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDecompressingImages") sDecompressingImages = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCompairingImages") sCompairingImages = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sAddingImages") sAddingImages = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDecompressingWipes") sDecompressingWipes = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCompairingWipes") sCompairingWipes = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sAddingWipes") sAddingWipes = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDecompressingAnimations") sDecompressingAnimations = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCompairingAnimations") sCompairingAnimations = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sAddingAnimations") sAddingAnimations = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sUpdatingLibrary") sUpdatingLibrary = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sAddingFontList") sAddingFontList = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sAddingProjectList") sAddingProjectList = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sAddingScheduler") sAddingScheduler = GetIniFileString(path, "Strings", s_key, nedostaje);
                // The saving and writing progress texts likewise go straight into fields of the
                // same name.
                if (s_key == "sSavingProject") sSavingProject = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWritingProjectList") sWritingProjectList = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWritingProjectFonts") sWritingProjectFonts = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWritingProjectScheduler") sWritingProjectScheduler = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWritingFonts") sWritingFonts = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCompressingMedia") sCompressingMedia = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWritingImages") sWritingImages = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWritingWipes") sWritingWipes = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWritingAnimations") sWritingAnimations = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWritingLists") sWritingLists = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWritingProjectActivePanels") sWritingProjectActivePanels = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sNoParameters") sNoParameters = GetIniFileString(path, "Strings", s_key, nedostaje);
                // The key sComPortAlreadyUsed, with a capital P, writes the same field as
                // sComportAlreadyUsed above. The comparison is case-sensitive, so they are
                // distinct keys; if a file has both, the one GetKeys lists later wins.
                if (s_key == "sComPortAlreadyUsed") sComportAlreadyUsed = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCantOpenPort") sCantOpenPort = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCantOpenSocket") sCantOpenSocket = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sNoActiveEthernetInterface") sNoActiveEthernetInterface = GetIniFileString(path, "Strings", s_key, nedostaje);
                // sListName through sTemperatureName are stored as plain strings, the same way as
                // the messages above.
                if (s_key == "sListName") sListName = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sTextName") sTextName = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sTimeName") sTimeName = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDateName") sDateName = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sTemperatureName") sTemperatureName = GetIniFileString(path, "Strings", s_key, nedostaje);
                // Context-menu items are reached by name through cmsLibrary.Items, whose string
                // indexer returns null for an unknown name, so each tsm item must exist there or
                // the assignment throws. The keys start with s but name items, e.g. sAddElement
                // sets tsmAddElement.
                if (s_key == "sAddElement") cmsLibrary.Items["tsmAddElement"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sExportElement") cmsLibrary.Items["tsmExportElement"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sRemoveElement") cmsLibrary.Items["tsmRemoveElement"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sRenameElement") cmsLibrary.Items["tsmRenameElement"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sEditFont") cmsLibrary.Items["tsmEditFont"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sEditMedia") cmsLibrary.Items["tsmEditMedia"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSort") cmsLibrary.Items["tsmSort"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                // The two sort-direction captions are set through their own fields instead of a
                // lookup in cmsLibrary.Items.
                if (s_key == "sAscending") tsmAscending.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDescending") tsmDescending.Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                // One lookup feeds two items through a chained assignment: the value goes to
                // tsmDeleteFont in cmsFont first, and the result of that assignment is then given
                // to tsmDelete in cmsDO.
                if (s_key == "sDelete") cmsDO.Items["tsmDelete"].Text = cmsFont.Items["tsmDeleteFont"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCut") cmsDO.Items["tsmCut"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCopy") cmsDO.Items["tsmCopy"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                // sPaste works the same way, giving tsmPaste in cmsDO and tsmPasteFLP in cmsFLP
                // one shared caption from a single lookup.
                if (s_key == "sPaste") cmsDO.Items["tsmPaste"].Text = cmsFLP.Items["tsmPasteFLP"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sProperties") cmsDO.Items["tsmProperties"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                // sAddList, sRemoveList and sRenameList set items of cmsTabovi by name, so that
                // menu must contain those item names when the keys are present.
                if (s_key == "sAddList") cmsTabovi.Items["tsmAddList"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sRemoveList") cmsTabovi.Items["tsmRemoveList"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sRenameList") cmsTabovi.Items["tsmRenameList"].Text = GetIniFileString(path, "Strings", s_key, nedostaje);
                // Overwrite and import prompts come in Text and Caption pairs, each read from its
                // own key into its own field.
                if (s_key == "sOverwriteImageinLibraryText") sOverwriteImageinLibraryText = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sOverwriteImageinLibraryCaption") sOverwriteImageinLibraryCaption = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sOverwriteAnimationinLibraryText") sOverwriteAnimationinLibraryText = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sOverwriteAnimationinLibraryCaption") sOverwriteAnimationinLibraryCaption = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sOverwriteWipeinLibraryText") sOverwriteWipeinLibraryText = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sOverwriteWipeinLibraryCaption") sOverwriteWipeinLibraryCaption = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sOverwriteFontinLibraryText") sOverwriteFontinLibraryText = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sOverwriteFontinLibraryCaption") sOverwriteFontinLibraryCaption = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sImportFontsText") sImportFontsText = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sImportFontsCaption") sImportFontsCaption = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sErrorinAVIFile") sErrorinAVIFile = GetIniFileString(path, "Strings", s_key, nedostaje);
                // sBaudrate is stored as text only; no port setting is read or changed here.
                if (s_key == "sBaudrate") sBaudrate = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sTCPError") sTCPError = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCantConnecttoTCPPort") sCantConnecttoTCPPort = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCantSendDatatoTCPPort") sCantSendDatatoTCPPort = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCantCloseTCPPort") sCantCloseTCPPort = GetIniFileString(path, "Strings", s_key, nedostaje);
                // The resolution and colour-type messages also come as pairs, a short form and a
                // longer form, each in its own field.
                if (s_key == "sWrongResolution") sWrongResolution = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWrongResolutionAdjustDisplayResolution") sWrongResolutionAdjustDisplayResolution = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWrongColorType") sWrongColorType = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWrongColorTypeAdjustDisplayColorType") sWrongColorTypeAdjustDisplayColorType = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCantExportEmbeddedWipe") sCantExportEmbeddedWipe = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCantRenameEmbeddedWipe") sCantRenameEmbeddedWipe = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCantRemoveEmbeddedWipe") sCantRemoveEmbeddedWipe = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCantEditEmbeddedWipe") sCantEditEmbeddedWipe = GetIniFileString(path, "Strings", s_key, nedostaje);
                // The dgvAktivniPaneli keys fill string fields, not the grid itself; the headers
                // are copied from these fields by the block that follows.
                if (s_key == "dgvAktivniPaneliPanel") dgvAktivniPaneliPanel = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "dgvAktivniPaneliList") dgvAktivniPaneliList = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "dgvAktivniPaneliShow") dgvAktivniPaneliShow = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "dgvAktivniPaneliWipe") dgvAktivniPaneliWipe = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "dgvAktivniPaneliWipeSpeed") dgvAktivniPaneliWipeSpeed = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "dgvAktivniPaneliEffect") dgvAktivniPaneliEffect = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "dgvAktivniPaneliRollingSpeed") dgvAktivniPaneliRollingSpeed = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "dgvAktivniPaneliFont") dgvAktivniPaneliFont = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "dgvAktivniPaneliZoom") dgvAktivniPaneliZoom = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "dgvAktivniPaneliFreeze") dgvAktivniPaneliFreeze = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "dgvAktivniPaneliLoop") dgvAktivniPaneliLoop = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "dgvAktivniPaneliTextRow") dgvAktivniPaneliTextRow = GetIniFileString(path, "Strings", s_key, nedostaje);
                // This block sits inside the loop, so it runs once for every key in the Strings
                // section no matter which key matched. The headers are reassigned on each pass,
                // and only after the last key do they reflect every dgv key seen. With an empty
                // Strings section the block never runs and the headers keep their old text.
                aktivnipanelikontrola.dgvAktivniPaneli.Columns[0].HeaderText = dgvAktivniPaneliPanel;
                // The grid needs at least twelve columns, since indices 0 through 11 are used
                // directly and an index past the last column throws.
                aktivnipanelikontrola.dgvAktivniPaneli.Columns[1].HeaderText = dgvAktivniPaneliList;
                aktivnipanelikontrola.dgvAktivniPaneli.Columns[2].HeaderText = dgvAktivniPaneliShow;
                aktivnipanelikontrola.dgvAktivniPaneli.Columns[3].HeaderText = dgvAktivniPaneliWipe;
                aktivnipanelikontrola.dgvAktivniPaneli.Columns[4].HeaderText = dgvAktivniPaneliWipeSpeed;
                aktivnipanelikontrola.dgvAktivniPaneli.Columns[5].HeaderText = dgvAktivniPaneliEffect;
                aktivnipanelikontrola.dgvAktivniPaneli.Columns[6].HeaderText = dgvAktivniPaneliRollingSpeed;
                aktivnipanelikontrola.dgvAktivniPaneli.Columns[7].HeaderText = dgvAktivniPaneliFont;
                aktivnipanelikontrola.dgvAktivniPaneli.Columns[8].HeaderText = dgvAktivniPaneliZoom;
                aktivnipanelikontrola.dgvAktivniPaneli.Columns[9].HeaderText = dgvAktivniPaneliFreeze;
                aktivnipanelikontrola.dgvAktivniPaneli.Columns[10].HeaderText = dgvAktivniPaneliLoop;
                // The last header appends " 1" to the field value; for example a value of Text row
                // gives the header Text row 1.
                aktivnipanelikontrola.dgvAktivniPaneli.Columns[11].HeaderText = dgvAktivniPaneliTextRow + " 1";
                // The grupa keys fill fields with an sgrupa prefix, another place where key and
                // field names differ.
                if (s_key == "grupaProject") sgrupaProject = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "grupaExternalMemory") sgrupaExternalMemory = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "grupaExternalMedia") sgrupaExternalMedia = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "grupaExternalMediaFST") sgrupaExternalMediaFST = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "grupaExternalMediaFAT") sgrupaExternalMediaFAT = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "grupaExternalMediaAnimations") sgrupaExternalMediaAnimations = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "grupaExternalMediaWipes") sgrupaExternalMediaWipes = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "grupaExternalMediaImages") sgrupaExternalMediaImages = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "grupaExternalFonts") sgrupaExternalFonts = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "grupaInternalMemory") sgrupaInternalMemory = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "grupaInternalLists") sgrupaInternalLists = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "grupaInternalFonts") sgrupaInternalFonts = GetIniFileString(path, "Strings", s_key, nedostaje);
                // The connection and active-panel load status texts follow the key-equals-field
                // rule again.
                if (s_key == "sOpeningConnection") sOpeningConnection = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sConnectionOpened") sConnectionOpened = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDisplayTurnedOff") sDisplayTurnedOff = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sLoadingActivePanels") sLoadingActivePanels = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sActivePanelsSuccessfullyLoaded") sActivePanelsSuccessfullyLoaded = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sActivePanelsNOTLoaded") sActivePanelsNOTLoaded = GetIniFileString(path, "Strings", s_key, nedostaje);
                // sEmbeddedWipe is a single field; the numbered keys below fill slots of the
                // sEmbeddedWipeName array instead.
                if (s_key == "sEmbeddedWipe") sEmbeddedWipe = GetIniFileString(path, "Strings", s_key, nedostaje);
                // Key sEmbeddedWipe1 fills index 0, so the number in the key is one higher than
                // the index. The Length check skips all four of these assignments only when the
                // array is empty.
                if (s_key == "sEmbeddedWipe1" && sEmbeddedWipeName.Length > 0) sEmbeddedWipeName[0] = GetIniFileString(path, "Strings", s_key, nedostaje);
                // This slot and the next two need the array to hold at least two, three and four
                // elements respectively when their keys are present, since a Length above zero
                // does not by itself guarantee those sizes.
                if (s_key == "sEmbeddedWipe2" && sEmbeddedWipeName.Length > 0) sEmbeddedWipeName[1] = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sEmbeddedWipe3" && sEmbeddedWipeName.Length > 0) sEmbeddedWipeName[2] = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sEmbeddedWipe4" && sEmbeddedWipeName.Length > 0) sEmbeddedWipeName[3] = GetIniFileString(path, "Strings", s_key, nedostaje);
                // The scheduler day labels are stored one per field, in the same key-equals-field
                // form.
                if (s_key == "sSchedulerEveryDay") sSchedulerEveryDay = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSchedulerWeekends") sSchedulerWeekends = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSchedulerWorkdays") sSchedulerWorkdays = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSchedulerMondays") sSchedulerMondays = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSchedulerTuesdays") sSchedulerTuesdays = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSchedulerWednesdays") sSchedulerWednesdays = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSchedulerThursdays") sSchedulerThursdays = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSchedulerFridays") sSchedulerFridays = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSchedulerSaturdays") sSchedulerSaturdays = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSchedulerSundays") sSchedulerSundays = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSchedulerSet") sSchedulerSet = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSchedulerInsert") sSchedulerInsert = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDisplayDoesntSupportAllSchedulerEventTypes") sDisplayDoesntSupportAllSchedulerEventTypes = GetIniFileString(path, "Strings", s_key, nedostaje);
                // sSequences is the value the block after the loop copies to the sequencer node
                // and tab.
                if (s_key == "sSequences") sSequences = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sRemoveSequencerScenes") sRemoveSequencerScenes = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sRemoveSequences") sRemoveSequences = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sRemoveLists") sRemoveLists = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sWritingProjectSequencerList") sWritingProjectSequencerList = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sDeviceSequencerConfiguration") sDeviceSequencerConfiguration = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sCurrent") sCurrent = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sReadFromDevice") sReadFromDevice = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSequencerConfiguration") sSequencerConfiguration = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sSequencerConfigurationDontExist") sSequencerConfigurationDontExist = GetIniFileString(path, "Strings", s_key, nedostaje);
                if (s_key == "sUsingSequencerConfiguration") sUsingSequencerConfiguration = GetIniFileString(path, "Strings", s_key, nedostaje);
                // This is the last key tested. A new key is picked up only if it gets its own test
                // inside this loop body.
                if (s_key == "sDeviceDoesntSupportSequencerMode") sDeviceDoesntSupportSequencerMode = GetIniFileString(path, "Strings", s_key, nedostaje);
            }
            // Both tnSekvence and tabSequencer must be non-null; if either one is null, neither
            // caption is touched, so the two captions never disagree because of this step.
            if ((tnSekvence != null) && (tabSequencer != null))
            {
                // sSequences is applied once, after all keys are read, rather than per key. If the
                // file has no sSequences key, both captions get the field's previous value.
                tnSekvence.Text = sSequences;
                tabSequencer.Text = sSequences;
            }
        }
    }
}
