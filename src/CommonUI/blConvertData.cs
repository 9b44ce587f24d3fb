/*
 * Copies a folder of tables read through the vfpoledb OLE DB provider into a new SQL Server
 * database, then runs a stored procedure that converts that data. Both public methods call
 * CreateData first and then execute their procedure on the instance's ConnectionString. CreateData
 * connects to master, creates the database, reconnects to it, and for each file creates a table of
 * text columns. It reads each file in pages of 10000 records, appends the pages to a delimited
 * file in the executable directory and bulk inserts that file. Errors do not propagate from
 * CreateData; they are gathered into the message string it returns.
 */
using System;
using SystemClass;
using System.Data.OleDb;
using Microsoft.Data.SqlClient;
using System.Text;
using System.Data;

namespace BL.CommonUI
{
    class blConvertData : blBase
    {
        public blConvertData()
        {
        }

        public blConvertData(string ConnectionString, SystemClass.SystemDef objSystemDef, ReturnTypes objReturnTypes
            )
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }

        /// <summary>
        /// The procedure runs whether or not CreateData recorded errors, and the returned text
        /// holds only CreateData's messages, so an empty result means no load step failed.
        /// </summary>
        public string blConvertCrossData(string dbName, string strFolderName, string[] strFilesName)
        {
            string strMessage = CreateData(dbName, strFolderName, strFilesName);

            SystemClass.GlobalConnection.ExecuteSQLQuery( "exec uspConvertCrossData " + QuoteName(dbName), ConnectionString);

            return strMessage;
        }

        /// <summary>
        /// Same sequence as blConvertCrossData; only the conversion procedure differs.
        /// </summary>
        public string blConvertUnisolveData(string dbName, string strFolderName, string[] strFilesName)
        {
            string strMessage = CreateData(dbName, strFolderName, strFilesName);

            SystemClass.GlobalConnection.ExecuteSQLQuery( "exec uspConvertUnisolveData " + QuoteName(dbName), ConnectionString);

            return strMessage;
        }

        /// <summary>
        /// Brackets a name for T-SQL and doubles each closing bracket, so a]b becomes [a]]b] and
        /// null becomes [].
        /// </summary>
        static string QuoteName(string strName)
        {
            return "[" + (strName ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// dbName must not already exist, or CREATE DATABASE fails and the outer catch records it.
        /// Each entry in strFilesName is expected to be a path ending in a dot and a three-letter
        /// extension.
        /// </summary>
        string CreateData(string dbName, string strFolderName, string[] strFilesName)
        {
            string sqlsc;
            // The target database does not exist yet, so the first connection opens master.
            sqlsc = "Data Source=" + SystemClass.General.gblstrServerName + ";Initial Catalog=Master";
            // A SQL login is used only when both the user ID and the password are non-empty;
            // otherwise Windows integrated security is used.
            if (GeneralClass.BrironexConvert.ToString(SystemClass.General.gblstrUID) != "" && (GeneralClass.BrironexConvert.ToString(SystemClass.General.gblstrPassword) != ""))
            {
                sqlsc = sqlsc + ";User ID=" + SystemClass.General.gblstrUID + "; Password =" + SystemClass.General.gblstrPassword;
            }
            else
            {
                sqlsc = sqlsc + ";Integrated Security=True;";
            }
            SqlConnection objSqlConnection = new SqlConnection(sqlsc);
            string strMessage = "";
            try
            {
                OleDbConnection objOleDBConn = new OleDbConnection("Provider=vfpoledb.1;Data Source=" + strFolderName + ";Collating Sequence=general;CodePage=437");

                try
                {
                    objOleDBConn.Open();
                    objSqlConnection.Open();

                    // With an empty file list no database is created, and the method only opens
                    // and closes the two connections.
                    if (strFilesName.Length > 0)
                    {
                        SqlCommand objSqlCmd;

                        objSqlCmd = new SqlCommand("CREATE DATABASE " + QuoteName(dbName), objSqlConnection);
                        objSqlCmd.ExecuteNonQuery();
                        // The command is reused: its Connection is pointed at the new database, so
                        // Create Table and bulk insert run there.
                        objSqlConnection.Close();

                        sqlsc = "Data Source=" + SystemClass.General.gblstrServerName + ";Initial Catalog=" + dbName;
                        if (GeneralClass.BrironexConvert.ToString(SystemClass.General.gblstrUID) != "" && (GeneralClass.BrironexConvert.ToString(SystemClass.General.gblstrPassword) != ""))
                        {
                            sqlsc = sqlsc + ";User ID=" + SystemClass.General.gblstrUID + "; Password =" + SystemClass.General.gblstrPassword;
                        }
                        else
                        {
                            sqlsc = sqlsc + ";Integrated Security=True;";
                        }
                        objSqlConnection = new SqlConnection(sqlsc);

                        objSqlConnection.Open();

                        objSqlCmd.Connection = objSqlConnection;

                        StringBuilder sbCols = new StringBuilder();
                        string tblnm = "";
                        DataTable dt;
                        StringBuilder sbRows = new StringBuilder();
                        int startpos = 1;

                        OleDbDataAdapter da = new OleDbDataAdapter();

                        da.SelectCommand = new OleDbCommand();
                        da.SelectCommand.Connection = objOleDBConn;
                        // A timeout of 0 lets large reads run with no time limit.
                        da.SelectCommand.CommandTimeout = 0;

                        foreach (string strFile in strFilesName)
                        {
                            dt = new DataTable();
                            sbCols.Clear();
                            sbRows.Clear();

                            try
                            {
                                startpos = 1;
                                // startpos 1 selects records 1 through 10000; each later pass
                                // moves the window up by 10000.
                                da.SelectCommand.CommandText = "Select * from [" + strFile + "] " + "Where RecNo() >= "+startpos.ToString()+" And RecNo() <  "+ (startpos +10000).ToString();

                                // The table name is the file name without its last four
                                // characters, e.g. C:\data\Items.dbf gives Items. A name shorter
                                // than four characters throws, and only this file is skipped.
                                tblnm = strFile.Substring(strFile.LastIndexOf("\\") + 1);
                                tblnm = tblnm.Substring(0, tblnm.Length - 4);
                                dt.TableName = tblnm;
                                da.Fill(dt);
                                foreach (DataColumn dc in dt.Columns)
                                {
                                    // Every column becomes nVarchar(500) whatever its source type,
                                    // because values are written as text. The leading comma is
                                    // stripped on the next line.
                                    sbCols = sbCols.Append("," + QuoteName(dc.ColumnName) + " nVarchar(500)");
                                }
                                sbCols = sbCols.Remove(0, 1);

                                objSqlCmd.CommandText = "Create Table " + QuoteName(tblnm) + " ( " + sbCols.ToString() + ")";
                                objSqlCmd.ExecuteNonQuery();

                                // Pages are appended, so a file left over from an earlier run is
                                // removed first.
                                if (System.IO.File.Exists(SystemClass.General.gblstrExecutableDir + "\\" + dt.TableName + ".csv"))
                                {
                                    System.IO.File.Delete(SystemClass.General.gblstrExecutableDir + "\\" + dt.TableName + ".csv");
                                }

                                // The loop stops at the first empty page, so a source of exactly
                                // 10000 records takes one extra read.
                                while (dt.Rows.Count > 0)
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        try
                                        {
                                            foreach (DataColumn dc in dt.Columns)
                                            {
                                                // Character code 21 ends each field; any code 21
                                                // inside a value is replaced with 'Ý' so it cannot
                                                // split the field. The trailing separator is removed
                                                // and a newline ends the row.
                                                sbRows = sbRows.Append(dr[dc.ColumnName].ToString().Replace((char)(21), 'Ý') + (char)(21));
                                            }
                                            sbRows = sbRows.Remove(sbRows.Length-1, 1);
                                            sbRows = sbRows.Append("\n");

                                        }
                                        catch (Exception ex)
                                        {
                                            // A failing row adds a message and the loop moves on
                                            // to the next row.
                                            strMessage = strMessage + SystemClass.GlobalError.GetMessage("ErrImpStr", ex.Message)+ "\r\n";
                                        }
                                    }

                                    // The text is written in code page 1252.
                                    System.IO.File.AppendAllText(SystemClass.General.gblstrExecutableDir + "\\" + dt.TableName + ".csv", sbRows.ToString(), System.Text.Encoding.GetEncoding(1252));

                                    // Both buffers are cleared so the next Fill and the next
                                    // append hold only the following page.
                                    dt.Clear();
                                    sbRows.Clear();
                                    startpos = startpos + 10000;
                                    da.SelectCommand.CommandText = "Select * from [" + strFile + "] " + "Where RecNo() >= " + startpos.ToString() + " And RecNo() <  " + (startpos + 10000).ToString();

                                    da.Fill(dt);
                                }

                                // The file exists only if some page had rows, because
                                // AppendAllText creates it. An empty source leaves an empty table
                                // and skips the insert.
                                if (System.IO.File.Exists(SystemClass.General.gblstrExecutableDir + "\\" + dt.TableName + ".csv"))
                                {
                                    // The server reads the file itself, so the path names this
                                    // machine. On machine PC1 with C:\App it becomes
                                    // \\PC1\C\App\Items.csv, which resolves only where such a
                                    // share exists.
                                    string strCsvPath = "\\\\" + System.Environment.MachineName + "\\" + SystemClass.General.gblstrExecutableDir.Replace(":", "") + "\\" + dt.TableName + ".csv";
                                    // The terminators match those used to write the file.
                                    objSqlCmd.CommandText = "Bulk insert  " + QuoteName(dt.TableName) + " From '" + strCsvPath.Replace("'", "''") + "' With (fieldterminator='" + (char)(21) + "',rowterminator='\n')";
                                    objSqlCmd.CommandTimeout = 0;
                                    objSqlCmd.ExecuteNonQuery();

                                    // If the insert throws, the file stays until the next run
                                    // deletes it before writing.
                                    System.IO.File.Delete(SystemClass.General.gblstrExecutableDir + "\\" + dt.TableName + ".csv");
                                }
                            }
                            catch (Exception ex)
                            {
                                // A file's error is recorded and the next file proceeds; tables
                                // already created remain.
                                strMessage = strMessage + SystemClass.GlobalError.GetMessage("ErrConvDBF", ex.Message) + "\r\n";
                            }
                            dt.Clear();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This catches failures opening either connection or creating the database;
                    // finally closes both connections in every case.
                    strMessage = strMessage + SystemClass.GlobalError.GetMessage("ErrImpStr", ex.Message);
                }
                finally
                {
                    objOleDBConn.Close();
                    objSqlConnection.Close();
                }
            }
            catch (Exception ex)
            {
                // Catches failures while building the OLE DB connection, before any connection is
                // opened.
                strMessage = strMessage + SystemClass.GlobalError.GetMessage("ErrImpStr", ex.Message);
            }

            return strMessage;
        }

    }
}
