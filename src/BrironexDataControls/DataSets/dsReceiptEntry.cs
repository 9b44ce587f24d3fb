/*
 * Extends dsPurchase with an empty constructor, so all of this dataset's tables come from the
 * base. It also nests a table class named ReceiptEntry that adds no columns of its own.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsReceiptEntry : dsPurchase
    {
        public dsReceiptEntry()
        {
        }

        public class ReceiptEntryDataTable : dtTransaction
        {
            public ReceiptEntryDataTable() : base("ReceiptEntry") { }

            /// <summary>
            /// These accessors add no columns; each one finds its column by name among the columns
            /// built by dtTransaction.
            /// </summary>
            public BrironexDataColumn GRDateColumn => Column("GRDate");

            public BrironexDataColumn GRNoColumn => Column("GRNo");

            public BrironexDataColumn PartyColumn => Column("Party");

            public BrironexDataColumn PermitNoColumn => Column("PermitNo");

            public BrironexDataColumn PointsColumn => Column("Points");

            public BrironexDataColumn RemarksColumn => Column("Remarks");

        }
    }
}
