/*
 * Writes the form's parameter list to a new worksheet named "Parameters" at the front of an open
 * Excel workbook, then saves that workbook to the given path. A merged, coloured title row and a
 * header row come first. Each parameter then fills one nine-column row starting at row 3, while
 * the longest text seen in each column is tracked. After the loop those lengths set the column
 * widths, and the workbook is saved with alerts turned off. It relies on the form's Excel fields
 * (sheets, xlApp, xlWorkBook, misValue) and the header strings being set before it is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Resources;
using LORSATRO;


namespace DisplayStudio2017 {
	public partial class ParametriForma_v2 : System.Windows.Forms.Form {
	    
	    #region ParameterstoExcelPravaVerzija
		
		private void ParameterstoExcelPravaVerzija(string pathParameters){
			// The thread culture is switched to the OS install culture here and stays that way for
			// this thread after the method returns.
			Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InstalledUICulture;
			try{
				// Adding before the first sheet makes the new sheet the first tab of the workbook.
				newSheet = (Excel.Worksheet)sheets.Add(sheets.get_Item(1),
				                                       Type.Missing, Type.Missing, Type.Missing);
				newSheet.Name = "Parameters";
				int ti=0;
				// Each slot starts at 5, so a column is never sized from less than 5 characters.
				// Slots map to columns as 0 No, 1 Parameter, 2 Group, 4 Value, 5 Type, 6 Length
				// and 3 Help.
				List<int> widthCol = new List<int>(7);
	            for (int i = 0; i < 8; i++)
	                widthCol.Insert(i, 5);
	            // Data starts on row 3, below the title row 1 and the header row trow-1 = 2.
	            int trow=3;
				int tcol=1;

				#region Naslovi
				Excel.Range range = newSheet.Range[newSheet.Cells[1, 1], newSheet.Cells[1, 9]];
				range.Merge();

				range.Font.Size = 14;
				range.Font.Bold = true;
				range.Interior.Color = ColorTranslator.ToOle(Color.BurlyWood);

				List<Parametar_v2> lista = parametriV2.ParamList;
                newSheet.get_Range(newSheet.Cells[1, 2], newSheet.Cells[1, Math.Max(lista.Count, 1)]).Cells.NumberFormat = "@";
				newSheet.Cells[1, 1] = "Parameters_" + serialNumber;
				
				//Zaglavlja
				newSheet.Cells[trow-1, 1] = sColumnNo;
				newSheet.Cells[trow-1, 2] = sColumnParameter;
				newSheet.Cells[trow-1, 3] = "Group";
				newSheet.Cells[trow-1, 4] = sColumnValue;
				newSheet.Cells[trow-1, 5] = sColumnConstant;
				newSheet.Cells[trow-1, 6] = sColumnEdit;
				newSheet.Cells[trow-1, 7] = sColumnType;
				newSheet.Cells[trow-1, 8] = "Length";
				newSheet.Cells[trow-1, 9] = "Help";
				newSheet.get_Range(newSheet.Cells[2,1], newSheet.Cells[2, 9]).Interior.Color = ColorTranslator.ToOle(Color.BurlyWood);
				#endregion Naslovi
	            
				foreach (Parametar_v2 p in lista) {
					newSheet.Cells[trow,tcol]=p.Index.ToString();
					tcol++;

					ti = p.Index.ToString().Length;
					if(ti>widthCol[0]) widthCol[0]=ti;

					newSheet.Cells[trow, tcol] = p.Name;
					tcol++;

					if(p.Name!=null) {
						ti = p.Name.Length;
						if(ti>widthCol[1]) widthCol[1]=ti;
					}

					if(p.Group!=null && p.Group.StartsWith("Br")){
						Console.Write(p.Group);
					}

					newSheet.Cells[trow, tcol] = p.Group;
					tcol++;

					if(p.Group!=null) {
						ti = p.Group.Length;
						if(ti>widthCol[2]) widthCol[2]=ti;
					}

					// The value cell is set to text format "@" before the write, so Excel keeps
					// the string as typed instead of converting it, for example keeping leading
					// zeros.
					newSheet.get_Range(newSheet.Cells[trow,tcol], newSheet.Cells[trow,tcol]).Cells.NumberFormat = "@";
					newSheet.Cells[trow, tcol] = p.ParamValue;
					tcol++;

					if(p.ParamValue!=null) {
						ti = p.ParamValue.Length;
						if(ti>widthCol[4]) widthCol[4]=ti;
					}

					// Boolean flags are shown as "+" for true and "-" for false.
					if (p.Constant)
	                    newSheet.Cells[trow, tcol] = "+";
	                else
	                    newSheet.Cells[trow, tcol] = "-";
	                tcol++;

	                if (p.Editable)
	                    newSheet.Cells[trow, tcol] = "+";
	                else
	                    newSheet.Cells[trow, tcol] = "-";
	                tcol++;

	                newSheet.Cells[trow, tcol] = p.Type;
	                tcol++;

	                if(p.Type!=null) {
						ti = p.Type.Length;
						if(ti>widthCol[5]) widthCol[5]=ti;
					}
					
	                newSheet.Cells[trow, tcol] = p.Length.ToString();
					
					ti = p.Length.ToString().Length;
					if(ti>widthCol[6]) widthCol[6]=ti;
						
					tcol++;

					newSheet.Cells[trow, tcol] = p.Help;
					tcol++;

					if(p.Help!=null) {
						ti = p.Help.Length;
						if(ti>widthCol[3]) widthCol[3]=ti;
					}
							
					// Move to the next row and reset to column 1 for the next parameter.
					trow++;
					tcol=1;
	            }

				// Width is the longest text plus 3, capped at 255. For example, a longest name of
				// 20 characters gives a width of 23, and a length of 252 or more gives 255.
				newSheet.get_Range(newSheet.Cells[1,1], newSheet.Cells[1,Math.Max(lista.Count, 1)]).Columns.ColumnWidth = (widthCol[0]<252) ? widthCol[0]+3 : 255;
				newSheet.get_Range(newSheet.Cells[1,2], newSheet.Cells[1,Math.Max(lista.Count, 1)]).Columns.ColumnWidth = (widthCol[1]<252) ? widthCol[1]+3 : 255;
				newSheet.get_Range(newSheet.Cells[1,3], newSheet.Cells[1,Math.Max(lista.Count, 1)]).Columns.ColumnWidth = (widthCol[2]<252) ? widthCol[2]+3 : 255;
				newSheet.get_Range(newSheet.Cells[1,4], newSheet.Cells[1,Math.Max(lista.Count, 1)]).Columns.ColumnWidth = (widthCol[4]<252) ? widthCol[4]+3 : 255;
				// The flag columns hold only "+" or "-", so they are sized from their header text.
				newSheet.get_Range(newSheet.Cells[1,5], newSheet.Cells[1,Math.Max(lista.Count, 1)]).Columns.ColumnWidth = sColumnConstant.Length+2;
				newSheet.get_Range(newSheet.Cells[1,6], newSheet.Cells[1,Math.Max(lista.Count, 1)]).Columns.ColumnWidth = sColumnEdit.Length+2;
				newSheet.get_Range(newSheet.Cells[1,7], newSheet.Cells[1,Math.Max(lista.Count, 1)]).Columns.ColumnWidth = (widthCol[5]<252) ? widthCol[5]+3 : 255;
				newSheet.get_Range(newSheet.Cells[1,8], newSheet.Cells[1,Math.Max(lista.Count, 1)]).Columns.ColumnWidth = (widthCol[6]<252) ? widthCol[6]+3 :255;
				newSheet.get_Range(newSheet.Cells[1,9], newSheet.Cells[1,Math.Max(lista.Count, 1)]).Columns.ColumnWidth = (widthCol[3]<252) ? widthCol[3]+3 :255;
				// Colours column 1 from the header row down to the last data row. For an empty
				// list trow is still 3, so only the header cell is coloured.
				newSheet.get_Range(newSheet.Cells[2, 1], newSheet.Cells[trow-1, 1]).Interior.Color = ColorTranslator.ToOle(Color.BurlyWood);

		    	// With alerts off, SaveAs overwrites an existing file at the path without asking.
		    	xlApp.DisplayAlerts = false;
		    	xlWorkBook.SaveAs(pathParameters, Excel.XlFileFormat.xlWorkbookNormal,
			                  misValue, misValue,misValue,misValue, Excel.XlSaveAsAccessMode.xlExclusive,
			                  misValue, misValue, misValue, misValue, misValue);
			}
		   finally{
		    	
			}
		}
		
		#endregion ParameterstoExcelPravaVerzija
	}
}
