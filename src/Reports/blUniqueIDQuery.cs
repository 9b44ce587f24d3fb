/*
 * Looks up product unique-ID records. blViewData runs this class's own procedure,
 * uspGetUniqeIDQry, through blGetReportData. Three other methods call GlobalConnection directly
 * with their own procedure names and the same ConnectionString: all unique IDs for a product, a
 * difference query with no parameters, and an ID list keyed by a product ID passed as a string.
 * SetParamList binds a product combo and a unique-ID combo, and SetColumnList lays out the grid,
 * with the product columns shaped by ReportFlag.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
	class blUniqueIDQuery : blReports
	{
		public blUniqueIDQuery()
		{
			GetDataSP = "uspGetUniqeIDQry";
		}
		public blUniqueIDQuery(string ConnectionString, SystemClass.SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
		{
			GetDataSP = "uspGetUniqeIDQry";
		}

		/// <summary>
		/// Both filters are sent as given, with no blank-to-null step, so an empty UniqueID goes
		/// out as an empty string and a ProdID of 0 goes out as 0.
		/// </summary>
		public DataSet blViewData(string UniqueID,Int64 ProdID )
		{
			DataSet DS = new DataSet();
			string[] ParmName = { "UniqueID", "ProdID" };
			object[] param = { UniqueID, ProdID };
			DS = blGetReportData(ParmName, param);
			return DS;
		}
		

		/// <summary>
		/// Uses the GetDataSet overload that takes one parameter name and value directly instead of
		/// arrays.
		/// </summary>
		public DataSet blGetUniqueIDs( Int64 ProdID)
		{
			DataSet DS = new DataSet();
			DS =SystemClass.GlobalConnection.GetDataSet("uspGetAllUniqueIDs", "ProdID", ProdID,ConnectionString);
			return DS;
		}

        public DataSet blGetUniqueIDDifference()
        {
            DataSet DS = new DataSet();
            DS = SystemClass.GlobalConnection.GetDataSet("uspGetUniqueIdDiff", ConnectionString);            
            return DS;
        }



        /// <summary>
        /// ProdID arrives as a string here, unlike blGetUniqueIDs, which takes Int64, and is
        /// forwarded unchanged, whether empty or null.
        /// </summary>
        public DataSet blGetUniqeIDList(string ProdID)
        {
            DataSet DS = new DataSet();
            string[] ParmName = { "ProdID" };
            object[] param = { ProdID };
            DS = SystemClass.GlobalConnection.GetDataSet("uspGetUniqeIDList", ParmName, param, ConnectionString);
            return DS;
        }
        
		#region "Report Display"



		public override void SetColumnList(string ReportFlag)
		{
			base.SetColumnList(ReportFlag);

			int Ord = 0;


			AddIDColumn("PKProdUniqueID", "PKProdUniqueID", 10,false,false, Ord++,false);

            // Both branches add the same two columns in the same order, so later positions stay
            // fixed. Only the two flags differ: false for a ReportFlag of exactly "ProdWise", and
            // true for anything else, null included.
            if (ReportFlag == "ProdWise")
            {
                AddStringColumn("NameToDisplay", "Product", 30,false,false, Ord++,'x');
                AddStringColumn("ProdAlias", "Alias", 10,false,false, Ord++);
            }
            else
            {
                AddStringColumn("NameToDisplay", "Product", 30, true, true, Ord++,'x');
                AddStringColumn("ProdAlias", "Alias", 10, true, true, Ord++);
            }
            AddIDColumn("FKProdID", "FKProdID", 10, false, false, Ord++,false);
			
			AddColumn("FKLotID", "Lot No.", 15, true, true, System.DBNull.Value, typeof(System.Int64),Ord++, false, false, System.DBNull.Value, false);				
			
			AddIDColumn("FKLocationID", "FKLocationID", 15, false, false, Ord++,false);			
			AddStringColumn("StockLocation", "Stock Location", 20,true,true, Ord++);		
		
			AddStringColumn("UniqueID", "UniqueID", 15,false,false, Ord++);
			AddColumn("NoOfPrompt", "NoOfPrompt", 15, false, false, System.DBNull.Value, typeof(System.Int64), Ord++, false, false, System.DBNull.Value, false);
			AddStringColumn("PromptVal1", "UniqueID 1", 15,false,false, Ord++);
			AddStringColumn("PromptVal2", "UniqueID 2", 15,false,false, Ord++);
			AddStringColumn("PromptVal3", "UniqueID 3", 15,false,false, Ord++);


            // The next four blocks repeat one pattern for In, Ref In, Out and Ref Out: a series
            // ID, a transaction name, an entry number, a transaction ID and a serial number. In
            // each block, only the name and the entry number are added with true flags.
            AddIDColumn("InTrnFKSeriesID", "InTrnFKSeriesID", 15, false, false, Ord++, false);
            AddStringColumn("InTrnName", "In", 15, true, true, Ord++);
            AddStringColumn("In Entry No", "In Entry No", 15, true, true, Ord++);
            AddIDColumn("InTrnID", "InTrnID", 15, false, false, Ord++, false);
			AddColumn("InTrnSrNo", "InTrnSrNo", 15, false, false, System.DBNull.Value, typeof(System.Int64), Ord++, false, false, System.DBNull.Value, false);				

            AddIDColumn("RefInTrnFKSeriesID", "RefInTrnFKSeriesID", 15, false, false, Ord++, false);
            AddStringColumn("RefInTrnName", "Ref In", 15, true, true, Ord++);
            AddStringColumn("Ref In Entry No", "Ref In Entry No", 18, true, true, Ord++);
            AddIDColumn("RefInTrnID", "RefInTrnID", 15, false, false, Ord++, false);
			AddColumn("RefInTrnSrNo", "RefInTrnSrNo", 15, false, false, System.DBNull.Value, typeof(System.Int64), Ord++, false, false, System.DBNull.Value, false);				

            AddIDColumn("OutTrnFKSeriesID", "OutTrnFKSeriesID", 15, false, false, Ord++, false);
            AddStringColumn("OutTrnName", "Out", 15, true, true, Ord++);
            AddStringColumn("Out Entry No", "Out Entry No", 15, true, true, Ord++);
            AddIDColumn("OutTrnID", "OutTrnID", 15, false, false, Ord++, false);
			AddColumn("OutTrnSrNo", "OutTrnSrNo", 15, false, false, System.DBNull.Value, typeof(System.Int64), Ord++, false, false, System.DBNull.Value, false);				

            AddIDColumn("RefOutTrnFKSeriesID", "RefOutTrnFKSeriesID", 15, false, false, Ord++, false);
            AddStringColumn("RefOutTrnName", "Ref Out", 15, true, true, Ord++);
            AddStringColumn("Ref Out Entry No", "Ref Out Entry No", 15, true, true, Ord++);
            AddIDColumn("RefOutTrnID", "RefOutTrnID", 15, false, false, Ord++, false);
			AddColumn("RefOutTrnSrNo", "RefOutTrnSrNo", 15, false, false, System.DBNull.Value, typeof(System.Int64), Ord++, false, false, System.DBNull.Value, false);

		}


		public override void SetParamList(string ReportFlag)
		{
			base.SetParamList(ReportFlag);

            // Product is registered first with 1, 1 and UniqueID second with 2, 0; ParamCount
            // equals the two controls added here.
            AddParam("Product", "cboProductUniqueID", typeof(System.Int64), "rtabHome", "rgb1", 1, 1, "Product", 70, 250, true);
            AddParam("UniqueID", "cboUniqueID", typeof(System.String), "rtabHome", "rgb1", 2, 0, "Unique ID", 70, 250, true);


			ParamCount = 2;
		}

		#endregion

	}
}
