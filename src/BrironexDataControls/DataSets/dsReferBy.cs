using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Referrer with its commission lines and sales targets.</summary>
    public class dsReferBy : BrironexDataSet
    {
        protected dtReferByMas dtTransaction;
        protected dtReferByDtl dtDetail;
        protected dtTargetDtl dtTarget_Dtl;

        public dsReferBy()
        {
            this.DataSetName = "NewDataSet";
            this.dtTransaction = new dtReferByMas();
            this.Tables.Add(this.dtTransaction);
            this.Tables["BrironexDataTable"].TableName = "Transaction";
            this.dtDetail = new dtReferByDtl();
            this.Tables.Add(this.dtDetail);
            this.Tables["BrironexDataTable"].TableName = "Detail";
            this.dtTarget_Dtl = new dtTargetDtl();
            this.Tables.Add(this.dtTarget_Dtl);
            this.Tables["BrironexDataTable"].TableName = "Target_Dtl";
        }

        public dtReferByMas Transaction
        {
            get { return this.dtTransaction; }
        }

        public dtReferByDtl Detail
        {
            get { return this.dtDetail; }
        }

        public dtTargetDtl Target_Dtl
        {
            get { return this.dtTarget_Dtl; }
        }
    }

    public class dtReferByMas : BrironexDataTable<drReferByMas>
    {
        public dtReferByMas()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("ReferBy", typeof(System.String));
            AddColumn("Alias", typeof(System.String));
            AddColumn("Address", typeof(System.String));
            AddColumn("Station", typeof(System.String));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drReferByMas : BrironexDataRow
    {
        public drReferByMas(DataRowBuilder builder) : base(builder) { }

        public long PKID
        {
            get { return Get<long>("PKID"); }
            set { Set("PKID", value); }
        }

        public string ReferBy
        {
            get { return Get<string>("ReferBy"); }
            set { Set("ReferBy", value); }
        }

        public string Address
        {
            get { return Get<string>("Address"); }
            set { Set("Address", value); }
        }

        public string Station
        {
            get { return Get<string>("Station"); }
            set { Set("Station", value); }
        }
    }

    public class dtReferByDtl : BrironexDataTable<drReferByDtl>
    {
        public dtReferByDtl()
        {
            AddColumn("FKReferId", typeof(System.Int64));
            AddColumn("FKProdID", typeof(System.Int64));
            AddColumn("FKMktGroupID", typeof(System.Int64));
            AddColumn("FKProdCatgID", typeof(System.Int64));
            AddColumn("FKPartyID", typeof(System.Int64));
            AddColumn("NameToDisplay", typeof(System.String));
            AddColumn("GroupName", typeof(System.String));
            AddColumn("Category", typeof(System.String));
            AddColumn("Party", typeof(System.String));
            AddColumn("Commission", typeof(System.Decimal));
            AddColumn("ModeForm", typeof(System.Int32));
            AddColumn("PrevModeForm", typeof(System.Int32));
        }
    }

    public class drReferByDtl : BrironexDataRow
    {
        public drReferByDtl(DataRowBuilder builder) : base(builder) { }

        public long FKReferId
        {
            get { return Get<long>("FKReferId"); }
            set { Set("FKReferId", value); }
        }

        public long FKProdID
        {
            get { return Get<long>("FKProdID"); }
            set { Set("FKProdID", value); }
        }

        public long FKMktGroupID
        {
            get { return Get<long>("FKMktGroupID"); }
            set { Set("FKMktGroupID", value); }
        }

        public long FKProdCatgID
        {
            get { return Get<long>("FKProdCatgID"); }
            set { Set("FKProdCatgID", value); }
        }

        public long FKPartyID
        {
            get { return Get<long>("FKPartyID"); }
            set { Set("FKPartyID", value); }
        }

        public string NameToDisplay
        {
            get { return Get<string>("NameToDisplay"); }
            set { Set("NameToDisplay", value); }
        }

        public string GroupName
        {
            get { return Get<string>("GroupName"); }
            set { Set("GroupName", value); }
        }

        public string Category
        {
            get { return Get<string>("Category"); }
            set { Set("Category", value); }
        }

        public string Party
        {
            get { return Get<string>("Party"); }
            set { Set("Party", value); }
        }

        public decimal Commission
        {
            get { return Get<decimal>("Commission"); }
            set { Set("Commission", value); }
        }

        public int ModeForm
        {
            get { return Get<int>("ModeForm"); }
            set { Set("ModeForm", value); }
        }

        public int PrevModeForm
        {
            get { return Get<int>("PrevModeForm"); }
            set { Set("PrevModeForm", value); }
        }
    }

    public class dtTargetDtl : BrironexDataTable<drTargetDtl>
    {
        public dtTargetDtl()
        {
            AddColumn("SrNo", typeof(System.Int32));
            AddColumn("Basis", typeof(System.Char));
            AddColumn("ID", typeof(System.String));
            AddColumn("Description", typeof(System.String));
            AddColumn("NameToDisplay", typeof(System.String));
            AddColumn("FKProdID", typeof(System.Int64));
            AddColumn("FKMktGroupID", typeof(System.Int64));
            AddColumn("FKProdCatgID", typeof(System.Int64));
            AddColumn("Brand", typeof(System.String));
            AddColumn("Product", typeof(System.String));
            AddColumn("TargetFromDate", typeof(System.DateTime));
            AddColumn("TargetToDate", typeof(System.DateTime));
            AddColumn("TargetQty", typeof(System.Decimal));
            AddColumn("TargetQtyUnit", typeof(System.Char));
            AddColumn("TargetValue", typeof(System.Decimal));
            AddColumn("QualQty", typeof(System.Decimal));
            AddColumn("QualQtyUnit", typeof(System.Char));
            AddColumn("QualValue", typeof(System.Decimal));
            AddColumn("IncentiveQty", typeof(System.Decimal));
            AddColumn("IncentiveQtyUnit", typeof(System.Char));
            AddColumn("IncentiveValue", typeof(System.Decimal));
            AddColumn("IncentiveValueType", typeof(System.Char));
            AddColumn("ATQty", typeof(System.Decimal));
            AddColumn("ATQtyUnit", typeof(System.Char));
            AddColumn("ATValue", typeof(System.Decimal));
            AddColumn("ATValueType", typeof(System.Char));
            AddColumn("IsCalcIncentive", typeof(System.Boolean));
            AddColumn("ActualQty", typeof(System.Decimal));
            AddColumn("ActualQtyUnit", typeof(System.Char));
            AddColumn("ActualQtyUnitDesc", typeof(System.String));
            AddColumn("ActualValue", typeof(System.Decimal));
            AddColumn("QualIncentiveAmount", typeof(System.Decimal));
            AddColumn("ATIncentiveAmount", typeof(System.Decimal));
            AddColumn("ModeForm", typeof(System.Int32));
            AddColumn("PrevModeForm", typeof(System.Int32));
        }
    }

    public class drTargetDtl : BrironexDataRow
    {
        public drTargetDtl(DataRowBuilder builder) : base(builder) { }

        public char Basis
        {
            get { return Get<char>("Basis"); }
            set { Set("Basis", value); }
        }

        public string ID
        {
            get { return Get<string>("ID"); }
            set { Set("ID", value); }
        }

        public string Description
        {
            get { return Get<string>("Description"); }
            set { Set("Description", value); }
        }

        public string NameToDisplay
        {
            get { return Get<string>("NameToDisplay"); }
            set { Set("NameToDisplay", value); }
        }

        public long FKProdID
        {
            get { return Get<long>("FKProdID"); }
            set { Set("FKProdID", value); }
        }

        public long FKMktGroupID
        {
            get { return Get<long>("FKMktGroupID"); }
            set { Set("FKMktGroupID", value); }
        }

        public long FKProdCatgID
        {
            get { return Get<long>("FKProdCatgID"); }
            set { Set("FKProdCatgID", value); }
        }

        public string Brand
        {
            get { return Get<string>("Brand"); }
            set { Set("Brand", value); }
        }

        public string Product
        {
            get { return Get<string>("Product"); }
            set { Set("Product", value); }
        }

        public DateTime TargetFromDate
        {
            get { return Get<DateTime>("TargetFromDate"); }
            set { Set("TargetFromDate", value); }
        }

        public DateTime TargetToDate
        {
            get { return Get<DateTime>("TargetToDate"); }
            set { Set("TargetToDate", value); }
        }

        public decimal TargetQty
        {
            get { return Get<decimal>("TargetQty"); }
            set { Set("TargetQty", value); }
        }

        public char TargetQtyUnit
        {
            get { return Get<char>("TargetQtyUnit"); }
            set { Set("TargetQtyUnit", value); }
        }

        public decimal TargetValue
        {
            get { return Get<decimal>("TargetValue"); }
            set { Set("TargetValue", value); }
        }

        public decimal QualQty
        {
            get { return Get<decimal>("QualQty"); }
            set { Set("QualQty", value); }
        }

        public char QualQtyUnit
        {
            get { return Get<char>("QualQtyUnit"); }
            set { Set("QualQtyUnit", value); }
        }

        public decimal QualValue
        {
            get { return Get<decimal>("QualValue"); }
            set { Set("QualValue", value); }
        }

        public decimal IncentiveQty
        {
            get { return Get<decimal>("IncentiveQty"); }
            set { Set("IncentiveQty", value); }
        }

        public char IncentiveQtyUnit
        {
            get { return Get<char>("IncentiveQtyUnit"); }
            set { Set("IncentiveQtyUnit", value); }
        }

        public decimal IncentiveValue
        {
            get { return Get<decimal>("IncentiveValue"); }
            set { Set("IncentiveValue", value); }
        }

        public char IncentiveValueType
        {
            get { return Get<char>("IncentiveValueType"); }
            set { Set("IncentiveValueType", value); }
        }

        public decimal ATQty
        {
            get { return Get<decimal>("ATQty"); }
            set { Set("ATQty", value); }
        }

        public char ATQtyUnit
        {
            get { return Get<char>("ATQtyUnit"); }
            set { Set("ATQtyUnit", value); }
        }

        public decimal ATValue
        {
            get { return Get<decimal>("ATValue"); }
            set { Set("ATValue", value); }
        }

        public char ATValueType
        {
            get { return Get<char>("ATValueType"); }
            set { Set("ATValueType", value); }
        }

        public bool IsCalcIncentive
        {
            get { return Get<bool>("IsCalcIncentive"); }
            set { Set("IsCalcIncentive", value); }
        }

        public decimal ActualQty
        {
            get { return Get<decimal>("ActualQty"); }
            set { Set("ActualQty", value); }
        }

        public char ActualQtyUnit
        {
            get { return Get<char>("ActualQtyUnit"); }
            set { Set("ActualQtyUnit", value); }
        }

        public string ActualQtyUnitDesc
        {
            get { return Get<string>("ActualQtyUnitDesc"); }
            set { Set("ActualQtyUnitDesc", value); }
        }

        public decimal ActualValue
        {
            get { return Get<decimal>("ActualValue"); }
            set { Set("ActualValue", value); }
        }

        public decimal QualIncentiveAmount
        {
            get { return Get<decimal>("QualIncentiveAmount"); }
            set { Set("QualIncentiveAmount", value); }
        }

        public decimal ATIncentiveAmount
        {
            get { return Get<decimal>("ATIncentiveAmount"); }
            set { Set("ATIncentiveAmount", value); }
        }

        public int ModeForm
        {
            get { return Get<int>("ModeForm"); }
            set { Set("ModeForm", value); }
        }
    }
}
