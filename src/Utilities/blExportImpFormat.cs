/*
 * Reads, adds, updates and deletes stored format records through stored procedures, and rewrites
 * connection-string blocks inside a format text. The add, update, delete and default-lookup
 * methods build matching name and value arrays and run a procedure on the inherited
 * ConnectionString. The add and update methods report success when the procedure's result,
 * converted to Int64, is above zero. SetFormat does not touch the format tables: it builds an OLE
 * DB connection string from the global server settings and swaps it into each tagged block of the
 * text passed by reference.
 */
using System;
using System.Linq;
using GeneralClass;
using SystemClass;
using BrironexDataControls.DataSets;
using System.Data;

namespace BL.Utilities
{
    class blExportImpFormat : blBase
    {
        /// <summary>
        /// Set by blGetUniqueFormat to the id it was last asked for; no other method in this class
        /// reads it.
        /// </summary>
        public long nUID;

        public blExportImpFormat()
        {

        }

        public blExportImpFormat(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// Fills a table named Format_Mas with the procedure's rows for the id, which is sent as
        /// MainID. Callers reach the result by that table name.
        /// </summary>
        public DataSet blGetUniqueFormat(long FormatID)
        {
            DataSet ds = new DataSet();

            ds.Tables.Add("Format_Mas");
            nUID = FormatID;
            GlobalConnection.GetDataTable(ds.Tables["Format_Mas"], "uspFormatUniqueGet", "MainID", FormatID, ConnectionString);

            return ds;
        }

        /// <summary>
        /// Output starts empty and is passed in as the starting value, then replaced by whatever
        /// text the procedure returns for this name and alias.
        /// </summary>
        public string blGetDefaultFormat(string FormatName, string TranAlias)
        {
            string Output = "";

            string[] PName = { "FormatName", "TranAlias" };
            object[] PValue = { FormatName, TranAlias };

            Output = GlobalConnection.ExecuteSPReturnString("uspGetDefaultFormat", PName, PValue, Output, ConnectionString);

            return Output;
        }

        /// <summary>
        /// Parameter names and values are paired by position, so both arrays must keep the same
        /// order.
        /// </summary>
        public bool blFormatUpdate(string Format, long FormatID)
        {
            string[] PName = { "Format", "FormatID" };
            object[] PValue = { Format, FormatID };

            return (BrironexConvert.ToInt64(GlobalConnection.ExecuteSPReturn("uspFormatUpdate", PName, PValue, decimal.Zero, ConnectionString)) > 0);
        }

        /// <summary>
        /// Calls the same procedure as the two-argument overload but also sends TranName and
        /// IsDefault. Each overload sends only the parameters it lists.
        /// </summary>
        public bool blFormatUpdate(string Format, string TranName, long FormatID,bool IsDefault)
        {
            string[] PName = { "TranName", "Format", "FormatID", "IsDefault" };
            object[] PValue = { TranName, Format, FormatID, IsDefault };

            return (BrironexConvert.ToInt64(GlobalConnection.ExecuteSPReturn("uspFormatUpdate", PName, PValue, decimal.Zero, ConnectionString)) > 0);
        }

        /// <summary>
        /// UserID comes from objSystemDef rather than from the caller, so the record carries the
        /// signed-in user.
        /// </summary>
        public bool blFormatAdd(string Format, string TranName, string Alias, string FormatName,bool IsDefault)
        {
            string[] PName = { "Format", "FormatName", "UserID", "TranName", "Alias", "IsDefault" };
            object[] PValue = { Format, FormatName, objSystemDef.UserID, TranName, Alias, IsDefault };

            return (BrironexConvert.ToInt64(GlobalConnection.ExecuteSPReturn("uspFormatAdd", PName, PValue, decimal.Zero, ConnectionString)) > 0);
        }

        /// <summary>
        /// Same add procedure without TranName and IsDefault; success is again a converted result
        /// above zero.
        /// </summary>
        public bool blFormatAdd(string Format, string Alias, string FormatName)
        {
            string[] PName = { "Format", "FormatName", "UserID", "Alias" };
            object[] PValue = { Format, FormatName, objSystemDef.UserID, Alias };

            return (BrironexConvert.ToInt64(GlobalConnection.ExecuteSPReturn("uspFormatAdd", PName, PValue, decimal.Zero, ConnectionString)) > 0);
        }

        public void blFormatDelete(long PKFormatID)
        {
            string[] PName = { "PKFormatID" };
            object[] PValue = { PKFormatID };

            // The procedure's result is discarded, so the caller cannot tell a delete that matched
            // no row from one that did.
            GlobalConnection.ExecuteSPReturn("uspFormatDelete", PName, PValue, ConnectionString);
        }

        /// <summary>
        /// Format is changed in place through ref, so the caller's variable holds the rewritten
        /// text afterwards.
        /// </summary>
        public void SetFormat(ref string Format)
        {
            string ConnStr = "";
            // A null or empty global user id selects integrated Windows security; any other value
            // selects a SQL login with the global user id and password.
            if (General.gblstrUID == null || General.gblstrUID == "")
            {
                // The new string is wrapped in a temporary ConStr tag, not the ConnectionString
                // tag. Otherwise the loop below would keep finding its own output and never end.
                ConnStr = "<ConStr>Provider=SQLOLEDB.1;Integrated Security=SSPI;Persist Security Info=False;Initial Catalog=" + General.gblstrDBName + ";Data Source=" + General.gblstrServerName + "</ConStr>";
            }
            else
            {
                ConnStr = "<ConStr>Provider=SQLOLEDB.1;Password=" + General.gblstrPassword + ";Persist Security Info=True;User ID=" + General.gblstrUID + ";Initial Catalog=" + General.gblstrDBName + ";Data Source=" + General.gblstrServerName + "</ConStr>";
            }
            // Each pass cuts from the first opening tag to the end of the first closing tag and
            // replaces every copy of that exact block. With the opening tag at index 10 and the
            // closing tag at 40, the length is 40 + 19 - 10 = 49, which covers both tags. Each
            // opening tag needs a closing tag after it for the cut to be right.
            while (Format.Contains("<ConnectionString>"))
            {
                string ConnString = Format.Substring(Format.IndexOf("<ConnectionString>"), Format.IndexOf("</ConnectionString>") + ("</ConnectionString>".Length - Format.IndexOf("<ConnectionString>")));
                Format = Format.Replace(ConnString, ConnStr);
            }
            // Once no original block is left, the temporary tags are renamed back, so the caller
            // sees the usual ConnectionString tags.
            Format = Format.Replace("<ConStr>", "<ConnectionString>").Replace("</ConStr>", "</ConnectionString>");
        }
    }
}
