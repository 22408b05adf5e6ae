/*
 * Writes one processed table onto a newly inserted Excel worksheet and gives that sheet a unique
 * name derived from the current list item. The method relies on form state set up elsewhere: the
 * Excel application, its sheet collection, the current list and its index, and it stores the new
 * sheet in a shared field. The sheet name is cleaned to meet Excel's rules and given a numeric
 * prefix when the name is already used. The title goes in row 1 and the column headers in row 2,
 * with data from row 3 down and row labels in column A.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;
using System.Globalization;
using System.Data.OleDb;
using Excel;
using System.Runtime.InteropServices;
using DataTable = System.Data.DataTable;

namespace DisplayStudio2017
{
    public partial class ParametriForma_v2 : Form
    {
        public void All_To_ExcelPravaVerzija(int k, LORSATRO.FormatedTable processedTable)
        {
            // Uses the installed UI culture for formatting and parsing on this thread, including
            // the Int64.TryParse checks below.
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InstalledUICulture;

            try
            {
               

                // The first argument of Sheets.Add is Before, so the new sheet is inserted ahead
                // of sheet k and kept in the shared newSheet field.
                this.newSheet = (Excel.Worksheet)sheets.Add(sheets[k]);


                //proveri ime liste
                string nameOfWorkSheet = listap[indexList].Name.Remove(0, 6);

                //ime ne moze biti predugacko (max 31 znak)
                int LengthName = nameOfWorkSheet.Length;
                // Excel limits a sheet name to 31 characters.
                if (LengthName > 31) nameOfWorkSheet = nameOfWorkSheet.Substring(0, 31);

                if (nameOfWorkSheet.Contains(":") || nameOfWorkSheet.Contains("/") || nameOfWorkSheet.Contains("\\") || nameOfWorkSheet.Contains("?") || nameOfWorkSheet.Contains("*") || nameOfWorkSheet.Contains("[") || nameOfWorkSheet.Contains("]"))
                {
                    // Replaces each character that Excel rejects in sheet names with an
                    // underscore.
                    nameOfWorkSheet = nameOfWorkSheet.Replace("/", "_").Replace(":", "_").Replace("\\", "_").Replace("?", "_").Replace("*", "_").Replace("[", "_").Replace("]", "_");
                }

                //za razlicite liste daje nove nazive


                int worksheetNumber = -1;
                // Finds the highest numeric prefix already in use. With base "Sales" and existing
                // sheets "Sales" and "1_Sales", the exact match gives 0 and "1_Sales" gives 1, so
                // the new sheet becomes "2_Sales".
                foreach (Excel.Worksheet w in xlApp.Sheets)
                {
                    if (!w.Name.StartsWith("T"))
                        if (w.Name.Contains(nameOfWorkSheet.Length == 31 ? nameOfWorkSheet.Substring(0, 30) : nameOfWorkSheet))//provera samo za novokrierane worksheetove
                        {
                            // Only the first character is parsed, so a prefix is read as a single
                            // digit.
                            string workSheetNumberString = w.Name.Substring(0, 1);
                            int currentWorkSheetNumber;
                            if (Int32.TryParse(workSheetNumberString, out currentWorkSheetNumber) && currentWorkSheetNumber > worksheetNumber)
                                worksheetNumber = currentWorkSheetNumber;
                        }

                    // A sheet carrying exactly the base name means the base is taken, so numbering
                    // starts from at least 0 and the new sheet gets prefix 1 or higher.
                    if (w.Name == nameOfWorkSheet)//imena novokreiranog i najveci brojem isti, samo sto novokreirani ima '0_'
                        worksheetNumber = Math.Max(worksheetNumber, 0);
                }



                // Stays -1 when nothing matched, and the plain name is then used without a prefix.
                if (worksheetNumber != -1)
                {
                    worksheetNumber++;
                    if (nameOfWorkSheet.Length == 31)
                    {

                        // A full-length name is cut to 30 characters before the prefix is added.
                        nameOfWorkSheet = worksheetNumber + "_" + nameOfWorkSheet.Substring(0, 30);
                    }
                    else
                        nameOfWorkSheet = worksheetNumber + "_" + nameOfWorkSheet;


                }
                //proveri ime liste

                newSheet.Name = nameOfWorkSheet;

                // Running maximum of header and value lengths, used to size each column. It is not
                // reset between columns.
                int maxChar = 0;

                for (int j = 1; j < processedTable.ColumnCount+1; j++)
                {
                    string currentColumnName = processedTable.ColumnNames[j-1].ToString();
                    int columnLength = currentColumnName.Length;
                    // Headers go in row 2 starting at column B, because column A holds the row
                    // labels.
                    newSheet.Cells[2, j + 1] = currentColumnName;
                    if (columnLength > maxChar) maxChar = columnLength;

                    string val = "";
                        // Values are indexed by row, then column.
                        string[][] valuesArray = processedTable.getValues();
                        for (int i = 0; i < processedTable.RowCount; i++)
                        {
                            if (valuesArray[i][j-1] != null)
                             {
                                 val = valuesArray[i][j-1].ToString();
                                if (val.Length != 0)
                                {
                                    long num;
                                    bool isNumber = Int64.TryParse(val, out num);

                                    if (isNumber == false)
                                    {
                                       

                                        // A format applies to the whole column and is set before
                                        // the value is written. Text format stops Excel from
                                        // converting non-integer strings.
                                        newSheet.Cells[i + 2, j + 1].EntireColumn.NumberFormat = "@";

                                    }

                                    if (val.Length > 1)
                                    {
                                        if (val.StartsWith("0"))// postoje case-vi kada pocinju vodecom nulom
                                        {
                                            // Keeps leading zeros such as "007", which Excel would
                                            // otherwise drop.
                                            newSheet.Cells[i + 2, j + 1].EntireColumn.NumberFormat = "@";
                                        }
                                    }

                                    if (val.Length > 255)
                                    {
                                        // Switches the column back to General for values over 255
                                        // characters, overriding an earlier text format.
                                        newSheet.Cells[i + 2, j + 1].EntireColumn.NumberFormat = "General";

                                    }

                                    //mozda ova petlja zauzme dosta vremena
                                    while (val.Contains("\0"))
                                    {
                                        // Strips NUL characters before the value is written to the
                                        // cell.
                                        val = val.Replace("\0", "");
                                    }

                                }
                                    if (val.Length > maxChar)
                                        maxChar = val.Length;
                        }
                            else
                            {
                                val = "";
                            }

                        // Data starts at row 3, below the title row and the header row.
                        newSheet.Cells[i + 3, j + 1] = val;


                    }

                    // The cap plus the padding of 5 keeps the width at 255, which is Excel's
                    // maximum column width.
                    if (maxChar >= 250)
                        maxChar = 250;
                    
                    newSheet.Range[newSheet.Cells[2, j + 1], newSheet.Cells[2, j + 1]].EntireColumn.ColumnWidth = maxChar + 5;
                    newSheet.Range[newSheet.Cells[2, j + 1], newSheet.Cells[2, j + 1]].Interior.Color = ColorTranslator.ToOle(Color.BurlyWood);


                }

                // The title uses the full item name, without the six characters removed for the
                // sheet name.
                newSheet.Cells[1, 1] = listap[indexList].Name;
                newSheet.Range[newSheet.Cells[1, 1], newSheet.Cells[1, processedTable.ColumnCount + 1]].Merge();
                newSheet.Range[newSheet.Cells[1, 1], newSheet.Cells[1, processedTable.ColumnCount + 1]].Font.Size = 12;
                int j1 = 2;
                maxChar = 0;
            
            // Null row names are skipped, so the labels after them move up one row.
            if (processedTable.RowNames != null)
            {
                foreach (string messageType in processedTable.RowNames)
                    if (messageType != null)
                    {
                        string currentMessageType = messageType.ToString();
                        int messageTypeLength = currentMessageType.Length;
                        if (messageTypeLength > maxChar) maxChar = messageTypeLength;
                        newSheet.Cells[j1 + 1, 1] = currentMessageType;
                        j1++;
                    }
                
            }
            else// ako nema konstrolnih brojeva, npr. reports
            {
                // When there are no row names, the rows are labelled 0 to RowCount-1.
                int j = 0;
                while (j != processedTable.RowCount)
                {
                    string currentMessageType = j.ToString();
                    newSheet.Cells[j1 + 1, 1] = currentMessageType;
                    j1++;

                    j++;
                }
            }
                // Limits the width to 255 once the padding of 10 is added.
                if (maxChar >= 255)
                    maxChar = 245;
                
                newSheet.Range["A1", "A1"].EntireColumn.ColumnWidth = maxChar + 10;
                // Colours column A from the header row through the last data row.
                newSheet.Range[newSheet.Cells[2, 1], newSheet.Cells[processedTable.RowCount + 2, 1]].Interior.Color = ColorTranslator.ToOle(Color.BurlyWood);

                // Turns off Excel confirmation prompts for later operations on the shared
                // application.
                xlApp.DisplayAlerts = false;
            }
            finally
            {
            }
        }

    }
}
