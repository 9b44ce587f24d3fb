/*
 * Defines a dataset with three tables registered under the names Transaction, Detail and
 * Target_Dtl. A Transaction row holds one ReferBy name with its address, station, PKID, a char
 * ReferByFor and FKUserID. Detail rows pair an int Commission with ids and display text for a
 * market group, party, product category or product, plus a FKReferId. Target_Dtl rows hold target,
 * Qual, Incentive and AT figures next to actual results over a date range. Every row class covers
 * all the columns of its table, reading and writing them by name through Get and Set.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsReferBy : BrironexDataSet
    {
        public dsReferBy()
        {
            this.DataSetName = "dsReferBy";
            // The table names are Transaction, Detail and Target_Dtl, and the properties below
            // look up these exact strings.
            this.Tables.Add(new dtReferTrn());
            this.Tables.Add(new dtReferByDtl());
            this.Tables.Add(new dtTargetDtl());
        }

        /// <summary>
        /// Looked up anew on each read; the result is null if no table named Transaction is
        /// present, and a table of another class under that name makes the cast throw.
        /// </summary>
        public dtReferTrn Transaction => (dtReferTrn)this.Tables["Transaction"];

        public dtReferByDtl Detail => (dtReferByDtl)this.Tables["Detail"];

        public dtTargetDtl Target_Dtl => (dtTargetDtl)this.Tables["Target_Dtl"];
    }

    public class dtReferTrn : BrironexDataTable<drReferTrn>
    {
        /// <summary>
        /// Transaction is the default name; the string constructor lets the same schema be
        /// registered under another name.
        /// </summary>
        public dtReferTrn() : this("Transaction") { }

        public dtReferTrn(string tableName) : base(tableName)
        {
            AddColumn("ReferBy", typeof(string));
            AddColumn("Address", typeof(string));
            AddColumn("Station", typeof(string));
            AddColumn("PKID", typeof(long));
            // ReferByFor is stored as a single char.
            AddColumn("ReferByFor", typeof(char));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drReferTrn : BrironexDataRow
    {
        public drReferTrn(DataRowBuilder builder) : base(builder) { }

        public string Address { get => Get<string>("Address"); set => Set("Address", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string ReferBy { get => Get<string>("ReferBy"); set => Set("ReferBy", value); }

        public char ReferByFor { get => Get<char>("ReferByFor"); set => Set("ReferByFor", value); }

        public string Station { get => Get<string>("Station"); set => Set("Station", value); }
    }

    public class dtReferByDtl : BrironexDataTable<drReferByDtl>
    {
        public dtReferByDtl() : this("Detail") { }

        public dtReferByDtl(string tableName) : base(tableName)
        {
            // Detail has four id columns (FKMktGroupID, FKPartyID, FKProdCatgID, FKProdID), each
            // with a text column for display (GroupName, Party, Category, NameToDisplay). None of
            // them has a default, so any id left unset stays DBNull.
            AddColumn("FKMktGroupID", typeof(long));
            AddColumn("FKPartyID", typeof(long));
            AddColumn("FKProdCatgID", typeof(long));
            AddColumn("FKProdID", typeof(long));
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("NameToDisplay", typeof(string));
            AddColumn("GroupName", typeof(string));
            AddColumn("Category", typeof(string));
            AddColumn("Party", typeof(string));
            // PrevModeForm sits beside ModeForm but has no DefaultValue, so a new row has ModeForm
            // 0 and PrevModeForm DBNull until it is set.
            AddColumn("PrevModeForm", typeof(int));
            AddColumn("FKReferId", typeof(long));
            // Commission is an int column, so it holds whole numbers only.
            AddColumn("Commission", typeof(int));
        }
    }

    /// <summary>
    /// Each of the twelve Detail columns has a property of the column's own type. The properties
    /// are listed in alphabetical order, not column order.
    /// </summary>
    public class drReferByDtl : BrironexDataRow
    {
        public drReferByDtl(DataRowBuilder builder) : base(builder) { }

        public string Category { get => Get<string>("Category"); set => Set("Category", value); }

        public int Commission { get => Get<int>("Commission"); set => Set("Commission", value); }

        public long FKMktGroupID { get => Get<long>("FKMktGroupID"); set => Set("FKMktGroupID", value); }

        public long FKPartyID { get => Get<long>("FKPartyID"); set => Set("FKPartyID", value); }

        public long FKProdCatgID { get => Get<long>("FKProdCatgID"); set => Set("FKProdCatgID", value); }

        public long FKProdID { get => Get<long>("FKProdID"); set => Set("FKProdID", value); }

        /// <summary>
        /// FKReferId is a long like Transaction's PKID, but the dsReferBy constructor declares no
        /// DataRelation between the two.
        /// </summary>
        public long FKReferId { get => Get<long>("FKReferId"); set => Set("FKReferId", value); }

        public string GroupName { get => Get<string>("GroupName"); set => Set("GroupName", value); }

        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }

        public string NameToDisplay { get => Get<string>("NameToDisplay"); set => Set("NameToDisplay", value); }

        public string Party { get => Get<string>("Party"); set => Set("Party", value); }

        public int PrevModeForm { get => Get<int>("PrevModeForm"); set => Set("PrevModeForm", value); }
    }

    public class dtTargetDtl : BrironexDataTable<drTargetDtl>
    {
        public dtTargetDtl() : this("Target_Dtl") { }

        public dtTargetDtl(string tableName) : base(tableName)
        {
            // Basis is a one-char code, and ID is a string rather than a long, unlike the FK id
            // columns further down.
            AddColumn("Basis", typeof(char));
            AddColumn("ID", typeof(string));
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            // The date range uses DateTime columns, and drTargetDtl reads them as DateTime.
            AddColumn("TargetFromDate", typeof(DateTime));
            AddColumn("TargetToDate", typeof(DateTime));
            AddColumn("Description", typeof(string));
            AddColumn("NameToDisplay", typeof(string));
            // Quantities come in pairs of a decimal and a char unit code: TargetQty, QualQty,
            // IncentiveQty, ATQty and ActualQty each have a unit column, and ActualQty also has a
            // text form in ActualQtyUnitDesc.
            AddColumn("TargetQty", typeof(decimal));
            AddColumn("TargetQtyUnit", typeof(char));
            AddColumn("QualQty", typeof(decimal));
            AddColumn("QualQtyUnit", typeof(char));
            AddColumn("IncentiveQty", typeof(decimal));
            AddColumn("IncentiveQtyUnit", typeof(char));
            AddColumn("ATQty", typeof(decimal));
            AddColumn("ATQtyUnit", typeof(char));
            // Value columns run parallel to the quantities: TargetValue, QualValue,
            // IncentiveValue, ATValue and ActualValue. IncentiveValueType and ATValueType are char
            // codes that sit beside IncentiveValue and ATValue.
            AddColumn("TargetValue", typeof(decimal));
            // Target_Dtl repeats the product, market group and category ids from Detail but has no
            // party id; Brand and Product are plain text.
            AddColumn("FKProdID", typeof(long));
            AddColumn("FKMktGroupID", typeof(long));
            AddColumn("FKProdCatgID", typeof(long));
            AddColumn("Brand", typeof(string));
            AddColumn("Product", typeof(string));
            AddColumn("ActualValue", typeof(decimal));
            AddColumn("ActualQty", typeof(decimal));
            AddColumn("ActualQtyUnit", typeof(char));
            AddColumn("ActualQtyUnitDesc", typeof(string));
            // QualIncentiveAmount and ATIncentiveAmount are stored columns; nothing in this class
            // computes them from the quantities or values.
            AddColumn("QualIncentiveAmount", typeof(decimal));
            AddColumn("ATIncentiveAmount", typeof(decimal));
            AddColumn("QualValue", typeof(decimal));
            AddColumn("IncentiveValue", typeof(decimal));
            AddColumn("ATValue", typeof(decimal));
            AddColumn("IncentiveValueType", typeof(char));
            AddColumn("ATValueType", typeof(char));
            // IsCalcIncentive is a bool with no default, so on a new row the cell is DBNull rather
            // than false until it is set.
            AddColumn("IsCalcIncentive", typeof(bool));
        }
    }

    /// <summary>
    /// Typed access to Target_Dtl rows: one property for each of the 33 columns. Each property
    /// passes its column name and the column's own type to Get and Set, so a type change in
    /// AddColumn must be repeated here.
    /// </summary>
    public class drTargetDtl : BrironexDataRow
    {
        public drTargetDtl(DataRowBuilder builder) : base(builder) { }

        public decimal ATIncentiveAmount { get => Get<decimal>("ATIncentiveAmount"); set => Set("ATIncentiveAmount", value); }

        public decimal ATQty { get => Get<decimal>("ATQty"); set => Set("ATQty", value); }

        public char ATQtyUnit { get => Get<char>("ATQtyUnit"); set => Set("ATQtyUnit", value); }

        public decimal ATValue { get => Get<decimal>("ATValue"); set => Set("ATValue", value); }

        public char ATValueType { get => Get<char>("ATValueType"); set => Set("ATValueType", value); }

        public decimal ActualQty { get => Get<decimal>("ActualQty"); set => Set("ActualQty", value); }

        public char ActualQtyUnit { get => Get<char>("ActualQtyUnit"); set => Set("ActualQtyUnit", value); }

        public string ActualQtyUnitDesc { get => Get<string>("ActualQtyUnitDesc"); set => Set("ActualQtyUnitDesc", value); }

        public decimal ActualValue { get => Get<decimal>("ActualValue"); set => Set("ActualValue", value); }

        public char Basis { get => Get<char>("Basis"); set => Set("Basis", value); }

        public string Brand { get => Get<string>("Brand"); set => Set("Brand", value); }

        public string Description { get => Get<string>("Description"); set => Set("Description", value); }

        public long FKMktGroupID { get => Get<long>("FKMktGroupID"); set => Set("FKMktGroupID", value); }

        public long FKProdCatgID { get => Get<long>("FKProdCatgID"); set => Set("FKProdCatgID", value); }

        public long FKProdID { get => Get<long>("FKProdID"); set => Set("FKProdID", value); }

        public string ID { get => Get<string>("ID"); set => Set("ID", value); }

        public decimal IncentiveQty { get => Get<decimal>("IncentiveQty"); set => Set("IncentiveQty", value); }

        public char IncentiveQtyUnit { get => Get<char>("IncentiveQtyUnit"); set => Set("IncentiveQtyUnit", value); }

        public decimal IncentiveValue { get => Get<decimal>("IncentiveValue"); set => Set("IncentiveValue", value); }

        public char IncentiveValueType { get => Get<char>("IncentiveValueType"); set => Set("IncentiveValueType", value); }

        /// <summary>
        /// Read as bool to match the column, so an unset cell reaches Get&lt;bool&gt; as DBNull.
        /// </summary>
        public bool IsCalcIncentive { get => Get<bool>("IsCalcIncentive"); set => Set("IsCalcIncentive", value); }

        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }

        public string NameToDisplay { get => Get<string>("NameToDisplay"); set => Set("NameToDisplay", value); }

        public string Product { get => Get<string>("Product"); set => Set("Product", value); }

        public decimal QualIncentiveAmount { get => Get<decimal>("QualIncentiveAmount"); set => Set("QualIncentiveAmount", value); }

        public decimal QualQty { get => Get<decimal>("QualQty"); set => Set("QualQty", value); }

        public char QualQtyUnit { get => Get<char>("QualQtyUnit"); set => Set("QualQtyUnit", value); }

        public decimal QualValue { get => Get<decimal>("QualValue"); set => Set("QualValue", value); }

        /// <summary>
        /// Read as DateTime, unlike PromotionFromDt in dsPromotions, which is exposed as object.
        /// </summary>
        public DateTime TargetFromDate { get => Get<DateTime>("TargetFromDate"); set => Set("TargetFromDate", value); }

        public decimal TargetQty { get => Get<decimal>("TargetQty"); set => Set("TargetQty", value); }

        public char TargetQtyUnit { get => Get<char>("TargetQtyUnit"); set => Set("TargetQtyUnit", value); }

        public DateTime TargetToDate { get => Get<DateTime>("TargetToDate"); set => Set("TargetToDate", value); }

        public decimal TargetValue { get => Get<decimal>("TargetValue"); set => Set("TargetValue", value); }
    }
}
