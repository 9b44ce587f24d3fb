/*
 * Generates lines of C# source text that declare report columns matching the tables returned by
 * another class's blViewData method. blGetDataSet calls that method by class name with the given
 * arguments. It then maps each column's data type and name to one of several AddXxxColumn call
 * templates, writing one line per column with its name, caption, width and serial number. The
 * output is text only; nothing here registers columns on a report.
 */
namespace BL.Reports {
    using System.Data;
    using System.Text;
    using GeneralClass;
    
    
    internal class blGetColumns : blBase {
        
        public blGetColumns() {
        }
        
        public StringBuilder blGetDataSet(string ClassName, object[] MethodArgs) {
            StringBuilder lsOutput = new StringBuilder();
            // blViewData on the named class is invoked with MethodArgs, and the result is cast to
            // DataSet. A result of any other type makes the cast throw InvalidCastException.
            System.Data.DataSet dsTemp = ((System.Data.DataSet)(blGetMethodData(ClassName, "blViewData", null, MethodArgs)));
            string StrColumn = "";
            int intSrNo = 0;
            foreach (DataTable dtTemp in dsTemp.Tables) {
                // Serial numbers restart at 0 for each table, so two tables each produce columns
                // numbered from 0.
                intSrNo = 0;
                foreach (DataColumn dcTemp in dtTemp.Columns) {
                    // The type checks run in order and the first match wins: DateTime, then
                    // string, then long ending in ID, then quantity-like decimal, then other
                    // decimal, then anything else.
                    if (dcTemp.DataType == typeof(System.DateTime)) {
                        StrColumn = ((("this.AddDateColumn(\"" 
                                    + (dcTemp.ColumnName + ("\",\"" + (dcTemp.Caption + ("\", 18, true, true, " 
                                    + (BrironexConvert.ToString(intSrNo) + ",DBNull.Value);"))))) 
                                    + "")));
                    }
                    else {
                        if (dcTemp.DataType == typeof(string)) {
                            StrColumn = ((("this.AddStringColumn(\"" 
                                        + (dcTemp.ColumnName + ("\",\"" + (dcTemp.Caption + ("\",30,true,true," 
                                        + (BrironexConvert.ToString(intSrNo) + ",DBNull.Value);")))))) 
                                        + ""));
                        }
                        else {
                            // Only long columns whose names end in ID become ID columns, written
                            // with both flags false. A long column named, say, Count falls through
                            // to the generic AddColumn with typeof(System.Int64).
                            if (((dcTemp.DataType == typeof(long)) && dcTemp.ColumnName.EndsWith("ID"))) {
                                StrColumn = ((("this.AddIDColumn(\"" 
                                            + (dcTemp.ColumnName + ("\",\"" + (dcTemp.Caption + ("\",10,false,false," 
                                            + (BrironexConvert.ToString(intSrNo) + ");")))))) 
                                            + ""));
                            }
                            else {
                                // A decimal counts as a quantity if its name contains Qty or
                                // Quantity, or contains Stock without Rate or Value. For example,
                                // StockQty and ClosingStock become quantity columns, while
                                // StockValue and StockRate become amount columns.
                                if (((dcTemp.DataType == typeof(decimal)) 
                                            && (dcTemp.ColumnName.Contains("Qty") 
                                            || (dcTemp.ColumnName.Contains("Quantity") 
                                            || ((dcTemp.ColumnName.Contains("Stock") 
                                            && (dcTemp.ColumnName.Contains("Rate") == false)) 
                                            && (dcTemp.ColumnName.Contains("Value") == false)))))) {
                                    StrColumn = ((("this.AddQtyColumn(\"" 
                                                + (dcTemp.ColumnName + ("\", \"" 
                                                + (dcTemp.Caption + ("\", 10, true, true, " 
                                                + (BrironexConvert.ToString(intSrNo) + ",true,true,\'y\');"))))) 
                                                + "")));
                                }
                                else {
                                    // Any remaining decimal becomes an amount column with width
                                    // 18, where quantities get width 10.
                                    if ((dcTemp.DataType == typeof(decimal))) {
                                        StrColumn = ((("this.AddAmountColumn(\"" 
                                                    + (dcTemp.ColumnName + ("\", \"" 
                                                    + (dcTemp.Caption + ("\", 18, true, true, " 
                                                    + (BrironexConvert.ToString(intSrNo) + ",true,true,\'y\');"))))) 
                                                    + "")));
                                    }
                                    else {
                                        // The data type is written as its full name, for example
                                        // typeof(System.Int32), inside the generated call.
                                        StrColumn = (((("this.AddColumn(\"" 
                                                    + (dcTemp.ColumnName + ("\", \"" 
                                                    + (dcTemp.Caption + ("\", 20, true, true,DBNull.Value,typeof(" 
                                                    + (((System.Data.DataColumn)(dcTemp)).DataType + (")," 
                                                    + (BrironexConvert.ToString(intSrNo) + ",false,false,DBNull.Value);")))))))) 
                                                    + "")));
                                    }
                                }
                            }
                        }
                    }
                    // Each generated line ends with a newline, so the result holds one call per
                    // column in table and column order.
                    lsOutput = lsOutput.AppendLine(StrColumn);
                    intSrNo = (intSrNo + 1);
                }
            }
            return lsOutput;
        }
    }
}
