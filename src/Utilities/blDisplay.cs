/*
 * Fetches the display data for one record by calling uspGetDataToDisplay with its ID as RecordID.
 */
using System;

using System.Data;
using SystemClass;
using GeneralClass;

namespace BL.Utilities
{
    class blDisplay : blBase
    {
        #region Constructors

        /// <summary>
        /// Constructor with out parameter
        /// </summary>
        public blDisplay()
        {
        }

        /// <summary>
        /// Constructor with parameters
        /// </summary>
        /// <param name="ConnectionString">Parameter to for connection</param>
        public blDisplay(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        #endregion
        #region Function

        public DataSet blGetDataToDisplay(Int64 nUID, ref object Count)
        {
            string[] ParamName = { "RecordID" };
            object[] ParamValue = new object[] { nUID };

            // Count is passed by reference into the GetDataSet overload, so any value that
            // overload assigns reaches the caller along with the DataSet.
            return GlobalConnection.GetDataSet("uspGetDataToDisplay", ParamName, ParamValue, ref Count , ConnectionString);
        }
        #endregion
    }
}
