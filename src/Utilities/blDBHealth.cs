/*
 * Passes database maintenance and monitoring requests to stored procedures on the instance's
 * connection string. Each method maps its argument to one named parameter, or to none. The query
 * methods return the procedure's DataSet. The setter methods discard that result and return true
 * once the call returns, so a failure reaches the caller only as an exception.
 */
using System;

using System.Data;
using SystemClass;
using GeneralClass;

namespace BL.Utilities
{
    class blDBHealth : blBase
    {
        #region Constructors

        /// <summary>
        /// Constructor with out parameter
        /// </summary>
        public blDBHealth()
        {
        }

        /// <summary>
        /// Constructor with parameters
        /// </summary>
        /// <param name="ConnectionString">Parameter to for connection</param>
        public blDBHealth(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        #endregion

        #region Function


        public DataSet blGetDataToDisplay()
        {
            DataSet dsData = GlobalConnection.GetDataSet("uspDBCheckHealth" , ConnectionString);               

            return dsData;
        }

        public bool blSetDB(string GivenType)
        {
            // The procedure name is built by appending GivenType to "uspDB", so a GivenType of
            // "Check" runs uspDBCheck, the same procedure blDBCheck calls.
            GlobalConnection.GetDataSet("uspDB" + GivenType , ConnectionString);
            
            return true;
        }
        public Boolean blSetAutoGrowth(String FileGrowth)
        {
            string[] ParamName = { "FileGrowth" };
            object[] ParamValue = new object[] { FileGrowth };
            GlobalConnection.GetDataSet("uspDBSetAutoGrowth", ParamName, ParamValue,  ConnectionString);

            return true;

        }
        public Boolean blSetMemory(String GMemory)
        {
            string[] ParamName = { "GMemory" };
            object[] ParamValue = new object[] {GMemory};
            GlobalConnection.GetDataSet("uspDBSetMemory", ParamName, ParamValue,  ConnectionString);

            return true;

        }

        public bool blKillSession(int SessionId)
        {

            string[] ParamName = { "SessionId" };
            object[] ParamValue = new object[] { SessionId };
           GlobalConnection.GetDataSet("uspDBKillSession", ParamName, ParamValue,  ConnectionString);

            return true;
        }

        /// <summary>
        /// Unlike the other setters, this one hands the returned DataSet back so the caller can
        /// read the procedure's result.
        /// </summary>
        public DataSet blSetPath(String NewPath)
        {
            DataSet DsNewPath;
            string[] ParamName = { "NewPath" };
            object[] ParamValue = new object[] { NewPath };
            DsNewPath = GlobalConnection.GetDataSet("uspDBSetPath", ParamName, ParamValue,  ConnectionString);

            return DsNewPath;

        }
            public bool blSetAutoClose(String AutoClose )
        {
            string[] ParamName = { "AutoClose" };
            object[] ParamValue = new object[] { AutoClose };
            GlobalConnection.GetDataSet("uspDBSetAutoClose", ParamName, ParamValue,  ConnectionString);
            return true;

        }

        public DataSet  blDBCheck()
        {
           return GlobalConnection.GetDataSet("uspDBCheck",  ConnectionString);
        }

        public DataSet blDBCheckLocks()
        {
            return GlobalConnection.GetDataSet("uspDBCheckLocks",  ConnectionString);
        }

        public DataSet blDBCheckQueries(System.Int32 Hours)
        {
            string[] ParamName = { "Hours" };
            object[] ParamValue = new object[] { Hours };
            // Hours is passed as the procedure's only parameter; what it selects is decided inside
            // uspDBCheckQueries.
            return GlobalConnection.GetDataSet("uspDBCheckQueries", ParamName, ParamValue, ConnectionString);
        }

        public DataSet blShrinkDB()
        {
            // Passing null name and value arrays runs the procedure through the parameterised
            // overload with no arguments.
            return GlobalConnection.GetDataSet("uspDBShrinkDB", null, null, ConnectionString);
        }

        #endregion
    }
}
