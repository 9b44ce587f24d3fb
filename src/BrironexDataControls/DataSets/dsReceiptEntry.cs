using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsReceiptEntry : dsPurchase
    {
        public dsReceiptEntry()
        {
        }

        public class ReceiptEntryDataTable : BrironexDataTable<drTransaction>
        {
            public ReceiptEntryDataTable() : this("ReceiptEntry") { }

            public ReceiptEntryDataTable(string tableName) : base(tableName)
            {
                AddColumn("Points", typeof(decimal));
                AddColumn("GRNo", typeof(string));
                AddColumn("GRDate", typeof(DateTime));
                AddColumn("ThroughBank", typeof(string));
                AddColumn("PermitNo", typeof(string));
                AddColumn("Remarks", typeof(string));
                AddColumn("Party", typeof(string));
            }

            public BrironexDataColumn GRDateColumn => Column("GRDate");

            public BrironexDataColumn GRNoColumn => Column("GRNo");

            public BrironexDataColumn PartyColumn => Column("Party");

            public BrironexDataColumn PermitNoColumn => Column("PermitNo");

            public BrironexDataColumn PointsColumn => Column("Points");

            public BrironexDataColumn RemarksColumn => Column("Remarks");

            public BrironexDataColumn ThroughBankColumn => Column("ThroughBank");
        }
    }
}
