/*
 * Exports the parameter list to an Excel worksheet, converts parameter values in a tree between
 * decimal and hexadecimal text, builds framed command byte arrays, loads translated UI strings
 * from INI files, and runs UI updates on the owning thread. The Excel export opens or creates a
 * workbook, writes one 2-D array into a sheet named Parameters, and releases the sheets
 * collection, workbook and application in a finally block. The hex checkbox walks modelParameters
 * and rewrites each child's Value in place through recursion, so convertToHex and revertFromHex
 * must be applied alternately; the tree view is refreshed afterwards. Selecting a row copies its
 * fields into the detail boxes and sets input limits by type, and small Invoke wrappers let worker
 * threads touch list boxes and the waiting dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;


using Excel;
using BrightIdeasSoftware;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace DisplayStudio2017
{
    public partial class ParametriForma_v2 : System.Windows.Forms.Form
    {

        /// <summary>
        /// Writes every entry of parametriV2.ParamList into a sheet named Parameters in sFileName,
        /// opening the file if it exists or starting a new workbook otherwise, and saves it under
        /// the same name. Any exception is rethrown to the caller after the finally block has
        /// restored the thread culture and released the Excel objects.
        /// </summary>
        private void WriteParameterstoExcelFile(string sFileName)
        {
            // Starts an Excel instance through COM interop; it is shut down with Quit and released
            // in the finally block, so every exit path, exceptions included, ends it.
            Excel.Application xlAppToExport = new Excel.Application();
            Workbook workbookToExport = null;
            Worksheet worksheetToExport;

            // The caller's culture is saved here and switched to en-US only for the duration of
            // the Excel calls; the finally block puts it back, so code after this method sees the
            // original culture.
            CultureInfo originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            // Declared outside the try so the finally block can release it; it stays null if
            // opening or creating the workbook fails.
            Sheets ws = null;
            try
            {
            if (System.IO.File.Exists(sFileName))
            {

                // Opens the existing file with ReadOnly false so the Parameters sheet can be
                // rewritten while the rest of the workbook is kept.
                workbookToExport = xlAppToExport.Workbooks.Open(sFileName, 0, false, 5, "", "", false, XlPlatform.xlWindows, "", true, false, 0, true, false, false);
            }
            else
            {
                // A new workbook created from xlWBATWorksheet starts with a single sheet, so the
                // search loop below has a sheet to look at.
                workbookToExport = xlAppToExport.Workbooks.Add(XlWBATemplate.xlWBATWorksheet);
            }


            ws = workbookToExport.Worksheets;
            worksheetToExport = null;

                string sWorksheetName = "Parameters";

                // Worksheet collections are 1-based. If no name matches, the loop ends with
                // worksheetToExport holding the last sheet, which is why the name is tested again
                // after it.
                for (int nWorksheetIndex = 1; nWorksheetIndex <= ws.Count; nWorksheetIndex++)
                {
                    worksheetToExport = (Worksheet)ws[nWorksheetIndex];

                    // The comparison ignores case, so an existing sheet called parameters or
                    // PARAMETERS is reused rather than duplicated.
                    if (worksheetToExport.Name.ToUpper() == sWorksheetName.ToUpper())
                    {
                        break;
                    }
                }

                if (worksheetToExport.Name.ToUpper() != sWorksheetName.ToUpper())
                {
                    // Adds a sheet with default placement and renames it, only when no existing
                    // sheet had the name.
                    worksheetToExport = (Worksheet)ws.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    worksheetToExport.Name = sWorksheetName;
                }
                // Clears old values (formatting stays) so rows left over from a longer earlier
                // export do not survive below the new data.
                worksheetToExport.Cells.ClearContents();



                #region FillXLSFile
                List<LORSATRO.Parametar_v2> PramsListOLV = parametriV2.ParamList;

                // Row 0 holds the headers and rows 1 to Count hold one parameter each, with one
                // spare row; the 20 columns give Char[] values room for byte cells from column 5
                // to column 19, which is 15 bytes.
                object[,] data = new object[2 + PramsListOLV.Count, 20];
                data[0, 0] = "Number";
                data[0, 1] = "Name";
                data[0, 2] = "Group";
                data[0, 3] = "Editable";
                data[0, 4] = "Type";
                data[0, 5] = "Value";

                int nIndex = 1;
                int nStrIndex = 1;
                foreach (LORSATRO.Parametar_v2 oP in PramsListOLV)
                {
                    data[nIndex, 0] = oP.Index;
                    data[nIndex, 1] = oP.Name;
                    data[nIndex, 2] = oP.Group;
                    data[nIndex, 3] = oP.Editable.ToString();
                    data[nIndex, 4] = oP.Type;
                    // Char[] values are stored as a run of two-digit hex pairs and are spread
                    // across cells, one byte per cell; every other type is written as its value
                    // text in the Value column.
                    if (!oP.Type.Contains("Char["))
                    {
                        data[nIndex, 5] = oP.ParamValue;
                    }
                    else
                    {
                        for (int j = 0; j < oP.ParamValue.Length / 2; j++)
                        {
                            // Each pair becomes a number in its own column: for ParamValue "0A1B"
                            // the loop runs twice, putting 10 in column 5 and 27 in column 6. An
                            // odd trailing character is dropped by the integer division.
                            data[nIndex, 5 + j] = (Int32.Parse(oP.ParamValue.Substring(j * 2, 2), NumberStyles.HexNumber));
                        }

                        
                    }

                    nIndex += 1;
                }
               
                // Cells are 1-based, so the range from (1,1) to (2+Count,20) has exactly the shape
                // of the data array, and one Value2 assignment writes the whole table in a single
                // COM call.
                Excel.Range rng = worksheetToExport.Range[worksheetToExport.Cells[1, 1], worksheetToExport.Cells[2 + PramsListOLV.Count, 20]];
                rng.Value2 = data;

                worksheetToExport.Columns.AutoFit();
                #endregion

                // Saves in the xlWorkbookNormal format under the same path; when the file was
                // opened from disk this overwrites it in place.
                workbookToExport.SaveAs(sFileName,
                    XlFileFormat.xlWorkbookNormal,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    XlSaveAsAccessMode.xlNoChange,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing);


            }
            catch (Exception exc)
            {
                for(int i = 0; i < 5; i++)
                {

                }
                throw;
            }
            finally
            {
                // Restored first so that an exception from Quit or from the releases cannot leave
                // the thread on en-US.
                System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;

                // Quit runs before the references are released; the sheets collection, then the
                // workbook, then the application are released so the Excel process can end once no
                // references remain.
                xlAppToExport.Quit();

                if (ws != null) releaseObject(ws);
                if (workbookToExport != null) releaseObject(workbookToExport);
                releaseObject(xlAppToExport);
            }

        }

        /// <summary>
        /// Decrements the runtime-callable wrapper's reference count for a COM object. A failure is
        /// reported in a message box rather than thrown, so one failed release does not stop the
        /// remaining ones in the caller's finally block.
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                MessageBox.Show("Exception Occured while releasing object " + ex.ToString());
            }
            finally
            {
                // Runs a full collection whether or not the release succeeded, so unreferenced
                // wrappers for other Excel objects get finalized.
                GC.Collect();
            }
        }

        private void WriteParameterstoCSVFile(string sFilename)
        {

        }

        /// <summary>
        /// Rewrites param.Value from unsigned decimal text to 0x-prefixed uppercase hex padded to
        /// the width of its type: two digits for Uchar/Schar, four for Uint/Sint, eight for
        /// Ulong/Slong, none for other types. For a Uint with Value "255" the result is "FF", then
        /// "00FF", then "0x00FF". The value must parse as UInt64, so callers remove any minus sign
        /// first.
        /// </summary>
        private void pomConvertToHex(ModelParameter param)
        {
            param.Value = UInt64.Parse(param.Value).ToString("X");

            int i = 0;

            switch (param.Type)
            {
                case "Uchar": case "Schar":
                    i = 2;
                    break;
                case "Uint": case "Sint":
                    i = 4;
                    break;
                case "Ulong": case "Slong":
                    i = 8;
                    break;
            }

            while (param.Value.Length < i) param.Value = "0" + param.Value;

            // Padding only adds zeros; a value already longer than the width keeps all its digits.
            param.Value = "0x" + param.Value;
        }

        /// <summary>
        /// Converts one parameter's Value from decimal to hex text according to its Type, then
        /// recurses into every child, so calling it on a node converts that whole subtree. Types
        /// not listed here, such as String or Time, keep their value, but their children are still
        /// visited.
        /// </summary>
        private void convertToHex(ModelParameter param)
        {

            if (param.Type == "Schar" ||
                    param.Type == "Sint" ||
                    param.Type == "Slong")
            {
                // Signed values are shown as sign and magnitude, not two's complement: Sint "-10"
                // is stripped to "10", padded to "0x000A" and becomes "-0x000A".
                bool isNeg = param.Value[0] == '-';
                if (isNeg) param.Value = param.Value.Substring(1);

                pomConvertToHex(param);

                if (isNeg) param.Value = "-" + param.Value;
            }


            else if (param.Type == "Uchar" ||
                     param.Type == "Uint" ||
                     param.Type == "Ulong")
            {
                pomConvertToHex(param);
            }

            else if (param.Type == "IPAddress")
            {
                string[] parts = param.Value.Split('.');
                string res = null;

                for (int i = 0; i < 4; i++)
                {
                    res += Int16.Parse(parts[i]).ToString("X");
                    if (i < 3) res += ".";
                }

                param.Value = res;
            }

            else if (param.Type == "Sint[]" ||
                     param.Type == "Uint[]" ||
                     param.Type == "Ulong[]" ||
                     param.Type == "Slong[]")
            {
                // Array values are semicolon-separated decimal items; each item gets the same
                // sign-and-magnitude handling as a scalar, with four-digit padding for
                // Sint[]/Uint[] and eight-digit padding for Ulong[]/Slong[].
                string[] parts = param.Value.Split(';');

                for (int i = 0; i < parts.Length; i++)
                {
                    bool isNeg = parts[i][0] == '-';
                    if (isNeg) parts[i] = parts[i].Substring(1);

                    parts[i] = UInt64.Parse(parts[i]).ToString("X");

                    if (param.Type == "Sint[]" || param.Type == "Uint[]")
                    {
                        while (parts[i].Length < 4) parts[i] = "0" + parts[i];
                    }

                    else
                    {
                        while (parts[i].Length < 8) parts[i] = "0" + parts[i];
                    }

                    if (isNeg) parts[i] = "-0x" + parts[i];
                    else parts[i] = "0x" + parts[i];
                    // The separator is put back on every item except the last, so Sint[] "1;-2"
                    // becomes "0x0001;-0x0002".
                    if (i < parts.Length - 1) parts[i] += ";";
                }

                // Reset to null before rebuilding; concatenating a string onto null yields that
                // string, so the first part starts the new value.
                param.Value = null;

                foreach (string part in parts)
                {
                    param.Value += part;
                }
            }

            // Recursion happens after this node is converted, for every type, including nodes
            // whose own value was left alone.
            foreach (ModelParameter child in param.Children)
            {
                convertToHex(child);
            }
        }

        /// <summary>
        /// Inverse of convertToHex for the same types, with the same recursion into children. It
        /// expects the layout convertToHex produces: an optional minus sign, then a two-character
        /// prefix that is cut off unread before base-16 parsing. For Sint "-0x000A" the minus is
        /// removed, "0x" is cut to leave "000A", which parses to 10, and the result is "-10".
        /// </summary>
        private void revertFromHex(ModelParameter param)
        {

            if (param.Type == "Schar" ||
                param.Type == "Sint" ||
                param.Type == "Slong")
            {
                bool isNeg = param.Value[0] == '-';
                if (isNeg) param.Value = param.Value.Substring(1);

                param.Value = param.Value.Substring(2);
                param.Value = Convert.ToInt64(param.Value, 16).ToString();

                if (isNeg) param.Value = "-" + param.Value;
            }

            else if (param.Type == "Uchar" ||
                     param.Type == "Uint" ||
                     param.Type == "Ulong")
            {
                // Unsigned values carry no sign, so only the two-character prefix is cut before
                // parsing; "0x00FF" becomes "255".
                param.Value = param.Value.Substring(2);
                param.Value = Convert.ToInt64(param.Value, 16).ToString();
            }

            else if (param.Type == "IPAddress")
            {
                string[] parts = param.Value.Split('.');
                string res = null;

                for (int i = 0; i < 4; i++)
                {
                    res += Convert.ToInt16(parts[i], 16).ToString();
                    if (i < 3) res += ".";
                }

                param.Value = res;
            }

            else if (param.Type == "Sint[]" ||
                     param.Type == "Uint[]" ||
                     param.Type == "Ulong[]" ||
                     param.Type == "Slong[]")
            {
                string[] parts = param.Value.Split(';');

                for (int i = 0; i < parts.Length; i++)
                {
                    bool isNeg = parts[i][0] == '-';
                    // Negative items start with "-0x", so three characters are skipped; positive
                    // items start with "0x", so two are. "-0x0002" yields "0002", then 2, then
                    // "-2".
                    if (isNeg) parts[i] = parts[i].Substring(3);
                    else parts[i] = parts[i].Substring(2);

                    parts[i] = Convert.ToInt64(parts[i], 16).ToString();

                    if (isNeg) parts[i] = "-" + parts[i];

                    if (i < parts.Length - 1) parts[i] += ";";
                }

                param.Value = null;

                foreach (string part in parts)
                {
                    param.Value += part;
                }
            }

            foreach (ModelParameter child in param.Children)
            {
                revertFromHex(child);
            }
        }


        /// <summary>
        /// Converts every second-level parameter, and through recursion all deeper ones, to hex
        /// when the box is checked and back to decimal when it is cleared; the top-level entries in
        /// modelParameters are not converted themselves. Because values change in place, each
        /// toggle must find them in the opposite form, so the two directions have to alternate,
        /// starting from decimal.
        /// </summary>
        private void cbHex_CheckedChanged(object sender, System.EventArgs e)
        {

            foreach (ModelParameter param in modelParameters)
            {
                foreach (ModelParameter child in param.Children)
                {
                    if (cbHex.Checked)
                        convertToHex(child);
                    else
                        revertFromHex(child);
                }
            }

            // The tree list shows Value from the model objects, so it is redrawn after the
            // in-place change; Invoke runs the refresh on the control's own thread and waits for
            // it.
            tlvParameters.Invoke(new MethodInvoker(delegate
            {
                tlvParameters.Refresh();
            }));
        }

        private void btnReadfromFile_Click(object sender, EventArgs e)
        {
            // The relative name is resolved against the process's current working directory, not
            // the executable's folder.
            StreamReader sr = new StreamReader("par.csv");
        }

        private void rbSerial_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        private void rbEthernet_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Builds a seven-byte request frame: 0xD5, 1, the command's low byte, three zero bytes and
        /// a checksum. The checksum is the sum of the first six bytes, wrapping at 256, kept to
        /// seven bits; for command 0x10 the sum is 0xD5+0x01+0x10 = 0xE6, and 0xE6 &amp; 0x7F gives
        /// 0x66.
        /// </summary>
        private byte[] ENQbyte(int komanda)
        {
            byte[] pom = new byte[7];
            pom[0] = 0xD5;
            pom[1] = 1;
            pom[2] = (byte)komanda;
            pom[3] = 0;
            pom[4] = 0;
            pom[5] = 0;
            byte sum = 0;
            for (int i = 0; i < 6; i++)
            {
                // In the default unchecked context the byte compound addition wraps, so the
                // running sum stays modulo 256 before the mask.
                sum += pom[i];
            }
            sum &= 0x7f;
            pom[6] = sum;
            return pom;
        }

        /// <summary>
        /// Builds a frame that carries a payload: 0xD1, 1, the command byte, the payload length as
        /// two big-endian bytes, the parameter number as two big-endian bytes, the payload from
        /// index 7, and then a 16-bit big-endian sum of all preceding bytes. The frame is always
        /// nine bytes longer than the payload.
        /// </summary>
        private byte[] SOHbyte(int komanda, int brojparametra, byte[] ulaz)
        {
            byte[] pom = new byte[ulaz.Length + 9];
            pom[0] = 0xD1;
            pom[1] = 1;
            pom[2] = (byte)komanda;
            // The byte casts keep only the low 16 bits, so lengths and parameter numbers can be
            // represented only from 0 to 65535.
            pom[3] = (byte)(ulaz.Length / 256);
            pom[4] = (byte)(ulaz.Length % 256);
            pom[5] = (byte)(brojparametra / 256);
            pom[6] = (byte)(brojparametra % 256);
            for (int i = 0; i < ulaz.Length; i++)
            {
                pom[i + 7] = ulaz[i];
            }
            // Worked example: command 3, parameter 300 (0x012C) and payload {0x05} give D1 01 03
            // 00 01 01 2C 05; their sum is 264 = 0x0108, so the frame ends 01 08.
            int sum = 0;
            for (int i = 0; i < pom.Length - 2; i++)
            {
                sum += pom[i];
            }
            // Summing into an int and then reducing modulo 0x10000 keeps the checksum to two bytes
            // however long the payload is.
            sum %= 0x10000;
            pom[pom.Length - 2] = (byte)(sum / 256);
            pom[pom.Length - 1] = (byte)(sum % 256);
            return pom;
        }

        /// <summary>
        /// On serial connections the port is closed and the handler waits in a busy loop until
        /// IsOpen reports false; Ethernet connections are left alone here. The chosen Excel file
        /// and its folder are then written to user settings so they are offered again next time.
        /// </summary>
        private void Parametri_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (!DisplayStudio2017.Properties.Settings.Default.bEthernet)
            {
                if (SerijskaKom.comport.IsOpen)
                {
                    SerijskaKom.comport.Close();
                    while (SerijskaKom.comport.IsOpen)
                    {
                    };
                }
            }

            DisplayStudio2017.Properties.Settings.Default.ExcelFileName = ExcelFajl;
            // Each Save writes all current settings values, so the second call also persists the
            // folder assigned between the two calls.
            DisplayStudio2017.Properties.Settings.Default.Save();
            DisplayStudio2017.Properties.Settings.Default.ZadnjifolderExcel = ZadnjiFolderZaSveTabele;
            DisplayStudio2017.Properties.Settings.Default.Save();
        }

        private void btnChangePassword_Click(object sender, System.EventArgs e)
        {
            
        }

        /// <summary>
        /// Loads the UI language in two passes. The first reads the Settings section of
        /// Languages\Settings.ini: Language sets sLanguage, and Identifiers decides whether the
        /// form's controls show identifiers ("1") or translated text. The second reads the Strings
        /// section of lng_&lt;language&gt;.ini and copies each known key into a message field or a
        /// control caption. Keys present but without a readable value come back as "???", while
        /// keys absent from the section leave their field untouched.
        /// </summary>
        private void Prevedi()
        {
            string sDefault = "???";
            string IniFile = Utils.DATA_FOLDER + "\\Languages";
            string IniFileFullPath = IniFile + "\\Settings.ini";

            List<string> Categories = Utils.GetCategories(IniFileFullPath);
            List<string> Keys = Utils.GetKeys(IniFileFullPath, "Settings");
            // Keys are handled in the order Utils.GetKeys returns them, so Language must come
            // before Identifiers for the translation to use the newly read language; otherwise the
            // earlier value of sLanguage is used.
            foreach (string key in Keys)
            {
                if (key == "Language")
                {
                    sLanguage = Utils.GetIniFileString(IniFileFullPath, "Settings", key, sDefault);
                }
                if (key == "Identifiers")
                {
                    if (Utils.GetIniFileString(IniFileFullPath, "Settings", key, sDefault) == "1")
                    {
                        Prevod prevod = new Prevod();
                        prevod.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod prevod = new Prevod();
                        prevod.Prevedi(sLanguage, this.Controls);
                    }
                }
            }

            // The language file name is built from sLanguage as read above: for Language=X the
            // file is lng_X.ini in the same folder.
            IniFileFullPath = IniFile + "\\lng_" + sLanguage + ".ini";
            Categories = Utils.GetCategories(IniFileFullPath);
            Keys = Utils.GetKeys(IniFileFullPath, "Strings");
            foreach (string key in Keys)
            {
                if (key == "sParametersForm")
                {
                    this.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }


                if (key == "sParametersFrom")
                {
                    sParametersFrom = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sColumnNo")
                {
                    sColumnNo = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sColumnParameter")
                {
                    sColumnParameter = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sColumnValue")
                {
                    sColumnValue = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sColumnEdit")
                {
                    sColumnEdit = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sColumnType")
                {
                    sColumnType = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }



                if (key == "sParameterCouldNotBeChanged")
                {
                    sParameterCouldNotBeChanged = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sNoParameters")
                {
                    sNoParameters = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sError")
                {
                    sError = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sSuccess")
                {
                    sSuccess = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sFailure")
                {
                    sFailure = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sCantOpenCOMPort")
                {
                    sCantOpenCOMPort = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sDataSuccessfullyWrittenToExcelFile")
                {
                    sDataSuccessfullyWrittenToExcelFile = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sDataNOTWrittenToExcelFile")
                {
                    sDataNOTWrittenToExcelFile = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sOpenFile")
                {
                    sOpenFile = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sDoYouWantToOpenExcelFile")
                {
                    sDoYouWantToOpenExcelFile = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sAnswerNotValid")
                {
                    sAnswerNotValid = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sComPortAlreadyUsed")
                {
                    sComPortAlreadyUsed = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sCantOpenPort")
                {
                    sCantOpenPort = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sCantOpenSocket")
                {
                    sCantOpenSocket = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                // This spelling writes the same field as sComPortAlreadyUsed above; if both keys
                // exist, whichever comes later in the key order wins.
                if (key == "sComportAlreadyUsed")
                {
                    sComPortAlreadyUsed = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sNoActiveEthernetInterface")
                {
                    sNoActiveEthernetInterface = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sTCPError")
                {
                    sTCPError = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sCantConnecttoTCPPort")
                {
                    sCantConnecttoTCPPort = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sCantSendDatatoTCPPort")
                {
                    sCantSendDatatoTCPPort = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sCantCloseTCPPort")
                {
                    sCantCloseTCPPort = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sSpecifyExcelFile")
                {
                    sSpecifyExcelFile = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sExcelFileDontExist")
                {
                    sExcelFileDontExist = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sParametersTableMissing")
                {
                    sParametersTableMissing = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sRestoreParametersFromFile")
                {
                    sRestoreParametersFromFile = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sRestoreParametersFromFileCaption")
                {
                    sRestoreParametersFromFileCaption = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sParametersFromRestored")
                {
                    sParametersFromFileRestored = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sParametersFromRestoredCaption")
                {
                    sParametersFromFileRestoredCaption = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sLoadingDeviceAt")
                {
                    sLoadingDeviceAt = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "sRestoringParameters")
                {
                    sRestoringParameters = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }

                if (key == "sParametersForm")
                {
                    this.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }

                if (key == "fileToolStripMenuItem")
                {
                    fileToolStripMenuItem.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "exportToExcelToolStripMenuItem")
                {
                    exportToExcelToolStripMenuItem.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "saveAllToolStripMenuItem")
                {
                    saveAllToolStripMenuItem.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "saveParametersToTextFileToolStripMenuItem")
                {
                    saveParametersToTextFileToolStripMenuItem.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }

                // ExpandAll and CollapseAll caption the controls named button2 and button1, and
                // btnClear below captions button3; the key names do not match the control names.
                if (key == "ExpandAll")
                {
                    button2.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "CollapseAll")
                {
                    button1.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }

                if (key == "lblSearch")
                {
                    lblSearch.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "btnClear")
                {
                    button3.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "labelNumber")
                {
                    labelNumber.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "labelParameter")
                {
                    labelParameter.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "labelValue")
                {
                    labelValue.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "labelEditabile")
                {
                    labelEditabile.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "labelType")
                {
                    labelType.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "btnViewTable")
                {
                    btnViewTable.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "cbHex")
                {
                    cbHex.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "btnRefresh")
                {
                    btnRefresh.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "btnSetValue")
                {
                    btnSetValue.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "btnClose")
                {
                    btnClose.Text = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }

                // Parameters
                if (key == "Index1")
                {
                    // These seven strings are only stored in fields here; no control is updated
                    // with them in this method.
                    Index1 = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "Name1")
                {
                    Name1 = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "Value1")
                {
                    Value1 = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "Type1")
                {
                    Type1 = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "Editable1")
                {
                    Editable1 = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "Changeable1")
                {
                    Changeable1 = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
                if (key == "Constant1")
                {
                    Constant1 = Utils.GetIniFileString(IniFileFullPath, "Strings", key, sDefault);
                }
            }

        }
        /// <summary>
        /// Marking every key press handled discards typed characters, so the number box cannot be
        /// edited from the keyboard; it is filled from the selected row in
        /// PrenesiVrednostiIzTabele.
        /// </summary>
        private void tbNumber_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Same as for the number box: typed characters are discarded, and the text comes from the
        /// selected row.
        /// </summary>
        private void tbEditabile_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Copies the selected tree row into the detail boxes on the tree list's thread. Nothing
        /// changes when no row is selected, when the row is a top-level group with no Parent, or
        /// when it has no Name; otherwise number, name, value, editability and type are shown, and
        /// the Set and View Table buttons are enabled to match.
        /// </summary>
        private void PrenesiVrednostiIzTabele()
        {
            tlvParameters.Invoke(new MethodInvoker(delegate
            {
                OLVListItem olvi = tlvParameters.SelectedItem;
                if (olvi == null) return;
                ModelParameter parametarCeliOpis = (ModelParameter)olvi.RowObject;
                if (parametarCeliOpis.Parent == null) return;
                if (parametarCeliOpis.Name == null) return;

                tbNumber.Text = parametarCeliOpis.Index;
                tbParameter.Text = parametarCeliOpis.Name;

                // A name containing "Table-" marks the row as a table: jesteTabela records this
                // for other handlers, and btnViewTable is enabled only in that case.
                if (parametarCeliOpis.Name.Contains("Table-"))
                {
                    btnViewTable.Enabled = true;
                    jesteTabela = true;
                }
                else
                {
                    btnViewTable.Enabled = false;
                    jesteTabela = false;
                }
                tbValue.Text = parametarCeliOpis.Value;
                // An Editable value of "-" means read-only: Set is disabled and the value box gets
                // the grey control background; any other text enables editing with the normal
                // window background.
                if (parametarCeliOpis.Editable == "-")
                {
                    btnSetValue.Enabled = false;
                    tbValue.BackColor = System.Drawing.SystemColors.Control;
                }
                else
                {
                    btnSetValue.Enabled = true;
                    tbValue.BackColor = System.Drawing.SystemColors.Window;
                }

                tbEditabile.Text = parametarCeliOpis.Editable;
                tbType.Text = parametarCeliOpis.Type;

                // A Value of "-" sets bHandled and leaves MaxLength at whatever the previous
                // selection set.
                if (parametarCeliOpis.Value == "-")
                {
                    bHandled = true;
                }
                else
                {
                    bHandled = false;
                    tbValue.MaxLength = 50;
                    if (parametarCeliOpis.Type == "Uchar") { tbValue.MaxLength = 3; }
                    if (parametarCeliOpis.Type == "Schar") { tbValue.MaxLength = 4; }
                    if (parametarCeliOpis.Type == "IPAddress") { tbValue.MaxLength = 15; }
                    if (parametarCeliOpis.Type == "Uint") { tbValue.MaxLength = 5; }
                    if (parametarCeliOpis.Type == "Sint") { tbValue.MaxLength = 6; }
                    if (parametarCeliOpis.Type == "Ulong") { tbValue.MaxLength = 10; }
                    if (parametarCeliOpis.Type == "Slong") { tbValue.MaxLength = 11; }
                    if (parametarCeliOpis.Type == "String") { tbValue.MaxLength = 15; }
                    if (parametarCeliOpis.Type == "Time") { tbValue.MaxLength = 18; }
                }
            }));
        }

        /// <summary>
        /// Lets the user choose the Excel file, starting in the last-used folder or in My Documents
        /// when none is remembered. After OK, the folder and path are stored in Zadnjifolder and
        /// ExcelFajl and UpamtiuExcelFajl is called under a wait cursor; on an exception the error
        /// is shown and the waiting dialog in dzc is closed, and the previous cursor is restored in
        /// every case.
        /// </summary>
        private void btnBrowseTemplateFile_Click(object sender, System.EventArgs e)
        {
            DialogResult Result;
            OpenFileDialog ofdBrowse = new OpenFileDialog();
            ofdBrowse.CheckFileExists = true;
            ofdBrowse.CheckPathExists = true;
            ofdBrowse.DefaultExt = "xls";
            ofdBrowse.FileName = "";
            // FilterIndex 1 selects the first pair, so .xls files are listed by default; the
            // second pair lists .xlsx files.
            ofdBrowse.Filter = "Microsoft Excel file ('97-2003)(*.xls)|*.xls|Microsoft Excel file (2007-2010)(*.xlsx)|*.xlsx";
            ofdBrowse.FilterIndex = 1;
            if (Zadnjifolder.Length > 0)
            {
                ofdBrowse.InitialDirectory = Zadnjifolder;
            }
            else
            {
                ofdBrowse.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            ofdBrowse.ValidateNames = true;
            ofdBrowse.Title = "Open file...";
            Result = ofdBrowse.ShowDialog(this);
            if (Result == DialogResult.OK)
            {
                Cursor OldCursor = Cursor;
                Cursor = Cursors.WaitCursor;
                try
                {
                    Zadnjifolder = Path.GetDirectoryName(ofdBrowse.FileName);
                    ExcelFajl = ofdBrowse.FileName;
                    UpamtiuExcelFajl();
                }
                catch (Exception exc)
                {
                    MessageBox.Show("An error has occurred: " + exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    IskljuciDijalog(dzc);
                }
                finally
                {
                    Cursor = OldCursor;
                }
            }
        }


        /// <summary>
        /// Checks that an Excel file is set and exists before loading values. The three branches
        /// reduce to one rule: with an IP address configured, values are loaded; with none, a
        /// serial connection loads and an Ethernet connection shows sSpecifyIPAddress.
        /// </summary>
        private void btnSaveToFile_Click(object sender, System.EventArgs e)
        {
            if (ExcelFajl.Length == 0)
            {
                MessageBox.Show(sSpecifyExcelFile, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (!File.Exists(ExcelFajl))
            {
                MessageBox.Show(sExcelFileDontExist, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // Preuzimanje parametre sa uredjaja
                if (DisplayStudio2017.Properties.Settings.Default.IPAddress.Length > 0)
                {
                    PokreniDijalogZaCekanje();
                    LoadValues();
                }
                else if (DisplayStudio2017.Properties.Settings.Default.bEthernet)
                {
                    // This branch is reached only when the IP address is empty, so the inner test
                    // is false here and the error message is the result.
                    if (DisplayStudio2017.Properties.Settings.Default.IPAddress.Length > 0)
                    {
                        PokreniDijalogZaCekanje();
                        LoadValues();
                    }
                    else
                    {
                        MessageBox.Show(sSpecifyIPAddress, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    PokreniDijalogZaCekanje();
                    LoadValues();
                }
            }
        }

        private void PokreniDijalogZaCekanje()
        {

        }

        /// <summary>
        /// Closes the waiting dialog from any thread: off its owner thread the method calls itself
        /// through Invoke, where InvokeRequired is false, so Close runs. Invoke blocks the caller
        /// until the close has happened.
        /// </summary>
        private void IskljuciDijalog(DijalogZaCekanje field)
        {
            if (field.InvokeRequired) field.Invoke((MethodInvoker)delegate ()
            {
                IskljuciDijalog(field);
            });
            else
            {
                field.Close();
            };
        }

        /// <summary>
        /// Same Invoke pattern as IskljuciDijalog: a worker thread can clear the report list box,
        /// and the call returns only after the UI thread has done it.
        /// </summary>
        private void OcistiListBoxReport(System.Windows.Forms.ListBox field)
        {
            if (field.InvokeRequired) field.Invoke((MethodInvoker)delegate ()
            {
                OcistiListBoxReport(field);
            });
            else field.Items.Clear();
        }

        /// <summary>
        /// Appends item on the list box's thread; because Invoke is synchronous, items added one
        /// after another from a worker keep their order.
        /// </summary>
        private void DodajuListBoxReport(System.Windows.Forms.ListBox field, string item)
        {
            if (field.InvokeRequired) field.Invoke((MethodInvoker)delegate ()
            {
                DodajuListBoxReport(field, item);
            });
            else field.Items.Add(item);
        }

        /// <summary>
        /// An index of -1 clears the selection; an index outside the item range throws on the UI
        /// thread, and Invoke passes that exception back to the caller.
        /// </summary>
        private void SelektujItemuListBoxReport(System.Windows.Forms.ListBox field, int index)
        {
            if (field.InvokeRequired) field.Invoke((MethodInvoker)delegate ()
            {
                SelektujItemuListBoxReport(field, index);
            });
            else field.SelectedIndex = index;
        }

        /// <summary>
        /// Repaints the list box on its own thread; since Invoke waits, added or selected items are
        /// visible before the caller continues.
        /// </summary>
        private void OsveziListBoxReport(System.Windows.Forms.ListBox field)
        {
            if (field.InvokeRequired) field.Invoke((MethodInvoker)delegate ()
            {
                OsveziListBoxReport(field);
            });
            else field.Refresh();
        }

        /// <summary>
        /// Shows the waiting dialog modelessly on its owner thread; Show returns at once, so the
        /// caller keeps running.
        /// </summary>
        private void PrikaziFormu(DijalogZaCekanje field)
        {
            if (field.InvokeRequired) field.Invoke((MethodInvoker)delegate ()
            {
                PrikaziFormu(field);
            });
            else field.Show();
        }

    }
}
