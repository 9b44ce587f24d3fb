/*
 * Builds trimmed copies of the invoice tables in dsInvoice and stores them in the class fields
 * dtTransaction, dtDetail, dtReturn and dtBillingHeadDtl, which other members of this partial
 * class can then read. Each source table first has its primary key cleared, then is copied with
 * Copy(), and the named columns are removed only from the copy, so the rows and columns of
 * dsInvoice itself stay as they were apart from the key. Most removals first check Contains and
 * skip a column that is absent. The numbered per-slot groups and the ApplyCostCenter removal have
 * no such check and need those columns to exist. The QtyInput columns are dropped only when
 * objSystemDef.UseUnitDefination is true.
 */
using Google.Protobuf.WellKnownTypes;
using BrironexDataControls.DataSets;
using System;
using System.Linq;
using System.Data.OleDb;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;
using System.Net.Http;
using System.Text.Json;

namespace BL.Main
{
	internal partial class blTran: blBase
	{
		/// <summary>
		/// Takes no arguments and returns nothing: its whole result is the four fields it
		/// reassigns. Every call replaces each field it reaches with a fresh copy, so code still
		/// holding an earlier copy keeps that copy's columns. Because the method is virtual, a
		/// derived class can replace the whole removal list. A derived class that does so must
		/// still leave the fields in the shape that callers of this class expect.
		/// </summary>
		public virtual void RemoveColumns()
		{
			// The key is cleared on the source before copying, so the copy has no primary key.
			// DataColumnCollection.Remove throws ArgumentException for a column that belongs to a
			// constraint, and clearing the key first means a key column can be removed from the
			// copy. The source table is changed too: dsInvoice.Transaction has no primary key
			// after this method returns, so Rows.Find on it raises MissingPrimaryKeyException
			// until a key is set again.
			dsInvoice.Transaction.PrimaryKey = null;
			// Copy() duplicates both the schema and the rows. The cast needs the copy to be an
			// instance of the dtTransaction type; if it is not, InvalidCastException is thrown
			// before any column is touched. Every Remove from here on works on this copy, so
			// dsInvoice.Transaction keeps the removed columns and their values.
			dtTransaction = (BrironexDataControls.DataSets.dtTransaction)this.dsInvoice.Transaction.Copy();
			
			// Each header block follows the same pattern: test with Contains, then remove by name.
			// A schema that lacks the column skips the block instead of getting ArgumentException
			// from Remove. The blocks do not depend on each other, and removal goes by name rather
			// than position, so their order can change without effect. A new header column to drop
			// should follow this same guarded pattern.
			if (dtTransaction.Columns.Contains("FKPartyReferByID"))
            {
				dtTransaction.Columns.Remove("FKPartyReferByID");
			}
			if (dtTransaction.Columns.Contains("FKPartyReferByIDPD"))
            {
				dtTransaction.Columns.Remove("FKPartyReferByIDPD");
			}
			// Guarded on its own like the two blocks above it. If only some of these three columns
			// exist, just those are removed and the rest are skipped without error.
			if (dtTransaction.Columns.Contains("FKSeriesBankAcID"))
            {
				dtTransaction.Columns.Remove("FKSeriesBankAcID");
			}
			
			// PartyGSTNo and PartyGSTDate are checked in separate blocks. Either one can be
			// present without the other, and only the present one is removed.
			if (dtTransaction.Columns.Contains("PartyGSTNo"))
            {
				dtTransaction.Columns.Remove("PartyGSTNo");
			}
			
			if (dtTransaction.Columns.Contains("PartyGSTDate"))
            {
				dtTransaction.Columns.Remove("PartyGSTDate");
			}

			if (dtTransaction.Columns.Contains("AllowFreeQty"))
            {
				dtTransaction.Columns.Remove("AllowFreeQty");
			}

			// CreatedByUser, CheckedByMandatory and CreationDate are removed one at a time by
			// exact name. A column whose name only shares a prefix with one of these is not
			// matched and stays in the copy.
			if (dtTransaction.Columns.Contains("CreatedByUser"))
            {
				dtTransaction.Columns.Remove("CreatedByUser");
			}

			if (dtTransaction.Columns.Contains("CheckedByMandatory"))
            {
				dtTransaction.Columns.Remove("CheckedByMandatory");
			}
			
			if (dtTransaction.Columns.Contains("CreationDate"))
            {
				dtTransaction.Columns.Remove("CreationDate");
			}
			
			if (dtTransaction.Columns.Contains("SalesStatement"))
            {
				dtTransaction.Columns.Remove("SalesStatement");
			}
			
			if (dtTransaction.Columns.Contains("StmtPeriod"))
            {
				dtTransaction.Columns.Remove("StmtPeriod");
			}
			
			if (dtTransaction.Columns.Contains("PCExists"))
            {
				dtTransaction.Columns.Remove("PCExists");
			}
			
			if (dtTransaction.Columns.Contains("Bank"))
            {
				dtTransaction.Columns.Remove("Bank");
			}
			
			if (dtTransaction.Columns.Contains("AccountNo"))
            {
				dtTransaction.Columns.Remove("AccountNo");
			}

			// IFSCCode is removed here if it exists. When the name is tested again further down,
			// the column is already gone from the copy.
			if (dtTransaction.Columns.Contains("IFSCCode"))
            {
				dtTransaction.Columns.Remove("IFSCCode");
			}
			
			if (dtTransaction.Columns.Contains("Website"))
            {
				dtTransaction.Columns.Remove("Website");
			}
			
			if (dtTransaction.Columns.Contains("CrNoteExists"))
            {
				dtTransaction.Columns.Remove("CrNoteExists");
			}
			
			if (dtTransaction.Columns.Contains("Remark"))
            {
				dtTransaction.Columns.Remove("Remark");
			}

			if (dtTransaction.Columns.Contains("ApplyDiscount"))
            {
				dtTransaction.Columns.Remove("ApplyDiscount");
			}

			if (dtTransaction.Columns.Contains("ApplyPromotion"))
            {
				dtTransaction.Columns.Remove("ApplyPromotion");
			}

			// The NetBanking, NetBankingAmt and FKNetBankID columns are each guarded, so any
			// subset of them can be present and only that subset is removed. NetBankingType and
			// NetBankingRemarks are handled in their own blocks further down.
			if (dtTransaction.Columns.Contains("NetBanking"))
            {
				dtTransaction.Columns.Remove("NetBanking");
			}
			if (dtTransaction.Columns.Contains("NetBankingAmt"))
            {
				dtTransaction.Columns.Remove("NetBankingAmt");
			}
			if (dtTransaction.Columns.Contains("FKNetBankID"))
            {
				dtTransaction.Columns.Remove("FKNetBankID");
			}

			if (dtTransaction.Columns.Contains("NetBankingType"))
            {
				dtTransaction.Columns.Remove("NetBankingType");
			}

			if (dtTransaction.Columns.Contains("Response"))
            {
				dtTransaction.Columns.Remove("Response");
			}

			// TranID and ReqID are checked one by one, like every header column. If neither
			// exists, both blocks are skipped and the copy keeps the same column count it had
			// after the blocks above.
			if (dtTransaction.Columns.Contains("TranID"))
            {
				dtTransaction.Columns.Remove("TranID");
			}
			if (dtTransaction.Columns.Contains("ReqID"))
			{
				dtTransaction.Columns.Remove("ReqID");
			}

			if (dtTransaction.Columns.Contains("OTP"))
            {
				dtTransaction.Columns.Remove("OTP");
			}
			
			if (dtTransaction.Columns.Contains("DrAccNo"))
            {
				dtTransaction.Columns.Remove("DrAccNo");
			}

			if (dtTransaction.Columns.Contains("CrAccNo"))
			{
				dtTransaction.Columns.Remove("CrAccNo");
			}

			// By this point IFSCCode was already taken out by the earlier block if the copy had
			// it. Contains therefore returns false here, and this block does not remove anything.
			if (dtTransaction.Columns.Contains("IFSCCode"))
			{
				dtTransaction.Columns.Remove("IFSCCode");
			}

			if (dtTransaction.Columns.Contains("NetBankingRemarks"))
            {
				dtTransaction.Columns.Remove("NetBankingRemarks");
			}
			
			if (dtTransaction.Columns.Contains("BranchGSTIN"))
            {
				dtTransaction.Columns.Remove("BranchGSTIN");
			}
			
			if (dtTransaction.Columns.Contains("ApplyTCS"))
            {
				dtTransaction.Columns.Remove("ApplyTCS");
			}
			
			if (dtTransaction.Columns.Contains("ApplyTDS"))
            {
				dtTransaction.Columns.Remove("ApplyTDS");
			}

			// EditPromo and UploadEInvoice follow the same guarded pattern as the rest. A missing
			// one is passed over, and the following blocks still run.
			if (dtTransaction.Columns.Contains("EditPromo"))
			{
                dtTransaction.Columns.Remove("EditPromo");
			}

            if (dtTransaction.Columns.Contains("UploadEInvoice"))
            {
                dtTransaction.Columns.Remove("UploadEInvoice");
            }

			if (dtTransaction.Columns.Contains("ReturnType"))
			{
				dtTransaction.Columns.Remove("ReturnType");
			}

            // The rebate and interest columns come in ID-and-name pairs, but each column is tested
            // alone. A copy that has FKRebateAcID but not RebateAccount loses only the ID column.
            if (dtTransaction.Columns.Contains("FKRebateAcID"))
            {
				dtTransaction.Columns.Remove("FKRebateAcID");
            }

            if (dtTransaction.Columns.Contains("RebateAccount"))
            {
				dtTransaction.Columns.Remove("RebateAccount");
            }

            if (dtTransaction.Columns.Contains("FKInterestAcID"))
            {
				dtTransaction.Columns.Remove("FKInterestAcID");
            }

            if (dtTransaction.Columns.Contains("InterestAccount"))
            {
				dtTransaction.Columns.Remove("InterestAccount");
            }

            if (dtTransaction.Columns.Contains("SeriesTaxType"))
            {
				dtTransaction.Columns.Remove("SeriesTaxType");
            }

			if (dtTransaction.Columns.Contains("StateCode"))
            {
				dtTransaction.Columns.Remove("StateCode");
            }

			if (dtTransaction.Columns.Contains("StateCodeLoc"))
            {
				dtTransaction.Columns.Remove("StateCodeLoc");
            }

			// This is the last header removal. After it, dtTransaction holds every column of
			// Transaction whose name is not listed in the blocks above, in their original relative
			// order.
			if (dtTransaction.Columns.Contains("TrayID"))
            {
				dtTransaction.Columns.Remove("TrayID");
            }

			// Detail and Return are processed only when Detail is not null. When Detail is null,
			// neither dtDetail nor dtReturn is reassigned, so both keep whatever an earlier call
			// or other code left in them. Processing then moves straight to the BillingHeadDtl
			// step.
			if (dsInvoice.Detail != null)
			{
				// The key is cleared for the same reason as on Transaction: so that a key column
				// can be removed from the copy. The Detail table in dsInvoice stays without a key
				// after the method returns.
				dsInvoice.Detail.PrimaryKey = null;
				// Return is used here without a null check of its own, so this branch needs Return
				// to exist whenever Detail does. A null Return raises NullReferenceException at
				// this point, after Detail's key has already been cleared.
				dsInvoice.Return.PrimaryKey = null;
				// Both keys are cleared before either copy is taken, so neither copy carries a key
				// constraint that would block Remove on a key column.
				dtDetail = (BrironexDataControls.DataSets.dtDetail)this.dsInvoice.Detail.Copy();
				// Return is cast to the same dtDetail type as Detail. The two copies are therefore
				// expected to share one schema, which is why every removal list below for dtReturn
				// matches the one for dtDetail.
				dtReturn = (BrironexDataControls.DataSets.dtDetail)this.dsInvoice.Return.Copy();
				// Only Qty1 is tested. If it is present, the whole numbered grid and the eleven
				// Increase and MiddleSize columns are assumed to exist, because each Remove in
				// this block has no guard and throws ArgumentException for a missing name.
				// Example: if Qty1 to Qty30 and MRP1 to MRP16 exist but MRP17 does not, the first
				// 46 removals succeed and the 47th throws. The method then exits with dtDetail
				// partly trimmed, dtReturn still a full copy, and BillingHeadDtl not processed.
				if (dtDetail.Columns.Contains("Qty1"))
				{
					// The Qty group runs from 1 to 30 with no gap, and every group below uses the
					// same numbering. There are nine such groups (Qty, MRP, SaleRate, TradeRate,
					// DistributionRate, Rate, FreeQty, Batch, CurrQty), giving 270 columns. With
					// the eleven single columns at the end, this block makes 281 removals in all.
					dtDetail.Columns.Remove("Qty1");
					dtDetail.Columns.Remove("Qty2");
					dtDetail.Columns.Remove("Qty3");
					dtDetail.Columns.Remove("Qty4");
					dtDetail.Columns.Remove("Qty5");
					dtDetail.Columns.Remove("Qty6");
					dtDetail.Columns.Remove("Qty7");
					dtDetail.Columns.Remove("Qty8");
					dtDetail.Columns.Remove("Qty9");
					dtDetail.Columns.Remove("Qty10");
					dtDetail.Columns.Remove("Qty11");
					dtDetail.Columns.Remove("Qty12");
					dtDetail.Columns.Remove("Qty13");
					dtDetail.Columns.Remove("Qty14");
					dtDetail.Columns.Remove("Qty15");
					dtDetail.Columns.Remove("Qty16");
					dtDetail.Columns.Remove("Qty17");
					dtDetail.Columns.Remove("Qty18");
					dtDetail.Columns.Remove("Qty19");
					dtDetail.Columns.Remove("Qty20");
					dtDetail.Columns.Remove("Qty21");
					dtDetail.Columns.Remove("Qty22");
					dtDetail.Columns.Remove("Qty23");
					dtDetail.Columns.Remove("Qty24");
					dtDetail.Columns.Remove("Qty25");
					dtDetail.Columns.Remove("Qty26");
					dtDetail.Columns.Remove("Qty27");
					dtDetail.Columns.Remove("Qty28");
					dtDetail.Columns.Remove("Qty29");
					dtDetail.Columns.Remove("Qty30");

					// Removal goes by name, so taking out the Qty columns above shifts the
					// ordinals of the later columns without affecting these lookups. The groups
					// could be removed in any order.
					dtDetail.Columns.Remove("MRP1");
					dtDetail.Columns.Remove("MRP2");
					dtDetail.Columns.Remove("MRP3");
					dtDetail.Columns.Remove("MRP4");
					dtDetail.Columns.Remove("MRP5");
					dtDetail.Columns.Remove("MRP6");
					dtDetail.Columns.Remove("MRP7");
					dtDetail.Columns.Remove("MRP8");
					dtDetail.Columns.Remove("MRP9");
					dtDetail.Columns.Remove("MRP10");
					dtDetail.Columns.Remove("MRP11");
					dtDetail.Columns.Remove("MRP12");
					dtDetail.Columns.Remove("MRP13");
					dtDetail.Columns.Remove("MRP14");
					dtDetail.Columns.Remove("MRP15");
					dtDetail.Columns.Remove("MRP16");
					dtDetail.Columns.Remove("MRP17");
					dtDetail.Columns.Remove("MRP18");
					dtDetail.Columns.Remove("MRP19");
					dtDetail.Columns.Remove("MRP20");
					dtDetail.Columns.Remove("MRP21");
					dtDetail.Columns.Remove("MRP22");
					dtDetail.Columns.Remove("MRP23");
					dtDetail.Columns.Remove("MRP24");
					dtDetail.Columns.Remove("MRP25");
					dtDetail.Columns.Remove("MRP26");
					dtDetail.Columns.Remove("MRP27");
					dtDetail.Columns.Remove("MRP28");
					dtDetail.Columns.Remove("MRP29");
					dtDetail.Columns.Remove("MRP30");

					// The SaleRate group is unguarded like the rest. A schema that stops at
					// SaleRate29 would throw on SaleRate30, after all earlier removals had already
					// happened.
					dtDetail.Columns.Remove("SaleRate1");
					dtDetail.Columns.Remove("SaleRate2");
					dtDetail.Columns.Remove("SaleRate3");
					dtDetail.Columns.Remove("SaleRate4");
					dtDetail.Columns.Remove("SaleRate5");
					dtDetail.Columns.Remove("SaleRate6");
					dtDetail.Columns.Remove("SaleRate7");
					dtDetail.Columns.Remove("SaleRate8");
					dtDetail.Columns.Remove("SaleRate9");
					dtDetail.Columns.Remove("SaleRate10");
					dtDetail.Columns.Remove("SaleRate11");
					dtDetail.Columns.Remove("SaleRate12");
					dtDetail.Columns.Remove("SaleRate13");
					dtDetail.Columns.Remove("SaleRate14");
					dtDetail.Columns.Remove("SaleRate15");
					dtDetail.Columns.Remove("SaleRate16");
					dtDetail.Columns.Remove("SaleRate17");
					dtDetail.Columns.Remove("SaleRate18");
					dtDetail.Columns.Remove("SaleRate19");
					dtDetail.Columns.Remove("SaleRate20");
					dtDetail.Columns.Remove("SaleRate21");
					dtDetail.Columns.Remove("SaleRate22");
					dtDetail.Columns.Remove("SaleRate23");
					dtDetail.Columns.Remove("SaleRate24");
					dtDetail.Columns.Remove("SaleRate25");
					dtDetail.Columns.Remove("SaleRate26");
					dtDetail.Columns.Remove("SaleRate27");
					dtDetail.Columns.Remove("SaleRate28");
					dtDetail.Columns.Remove("SaleRate29");
					dtDetail.Columns.Remove("SaleRate30");

					// TradeRate1 to TradeRate30 are matched as whole names, so removing them does
					// not touch SaleRate or DistributionRate columns with the same numeric suffix.
					dtDetail.Columns.Remove("TradeRate1");
					dtDetail.Columns.Remove("TradeRate2");
					dtDetail.Columns.Remove("TradeRate3");
					dtDetail.Columns.Remove("TradeRate4");
					dtDetail.Columns.Remove("TradeRate5");
					dtDetail.Columns.Remove("TradeRate6");
					dtDetail.Columns.Remove("TradeRate7");
					dtDetail.Columns.Remove("TradeRate8");
					dtDetail.Columns.Remove("TradeRate9");
					dtDetail.Columns.Remove("TradeRate10");
					dtDetail.Columns.Remove("TradeRate11");
					dtDetail.Columns.Remove("TradeRate12");
					dtDetail.Columns.Remove("TradeRate13");
					dtDetail.Columns.Remove("TradeRate14");
					dtDetail.Columns.Remove("TradeRate15");
					dtDetail.Columns.Remove("TradeRate16");
					dtDetail.Columns.Remove("TradeRate17");
					dtDetail.Columns.Remove("TradeRate18");
					dtDetail.Columns.Remove("TradeRate19");
					dtDetail.Columns.Remove("TradeRate20");
					dtDetail.Columns.Remove("TradeRate21");
					dtDetail.Columns.Remove("TradeRate22");
					dtDetail.Columns.Remove("TradeRate23");
					dtDetail.Columns.Remove("TradeRate24");
					dtDetail.Columns.Remove("TradeRate25");
					dtDetail.Columns.Remove("TradeRate26");
					dtDetail.Columns.Remove("TradeRate27");
					dtDetail.Columns.Remove("TradeRate28");
					dtDetail.Columns.Remove("TradeRate29");
					dtDetail.Columns.Remove("TradeRate30");

					// The DistributionRate group follows the same 1-to-30 pattern as the groups
					// before it. All thirty names must exist once Qty1 is present.
					dtDetail.Columns.Remove("DistributionRate1");
					dtDetail.Columns.Remove("DistributionRate2");
					dtDetail.Columns.Remove("DistributionRate3");
					dtDetail.Columns.Remove("DistributionRate4");
					dtDetail.Columns.Remove("DistributionRate5");
					dtDetail.Columns.Remove("DistributionRate6");
					dtDetail.Columns.Remove("DistributionRate7");
					dtDetail.Columns.Remove("DistributionRate8");
					dtDetail.Columns.Remove("DistributionRate9");
					dtDetail.Columns.Remove("DistributionRate10");
					dtDetail.Columns.Remove("DistributionRate11");
					dtDetail.Columns.Remove("DistributionRate12");
					dtDetail.Columns.Remove("DistributionRate13");
					dtDetail.Columns.Remove("DistributionRate14");
					dtDetail.Columns.Remove("DistributionRate15");
					dtDetail.Columns.Remove("DistributionRate16");
					dtDetail.Columns.Remove("DistributionRate17");
					dtDetail.Columns.Remove("DistributionRate18");
					dtDetail.Columns.Remove("DistributionRate19");
					dtDetail.Columns.Remove("DistributionRate20");
					dtDetail.Columns.Remove("DistributionRate21");
					dtDetail.Columns.Remove("DistributionRate22");
					dtDetail.Columns.Remove("DistributionRate23");
					dtDetail.Columns.Remove("DistributionRate24");
					dtDetail.Columns.Remove("DistributionRate25");
					dtDetail.Columns.Remove("DistributionRate26");
					dtDetail.Columns.Remove("DistributionRate27");
					dtDetail.Columns.Remove("DistributionRate28");
					dtDetail.Columns.Remove("DistributionRate29");
					dtDetail.Columns.Remove("DistributionRate30");

					// Plain Rate1 to Rate30 are separate columns from the prefixed rate families.
					// Each Remove matches an exact name, so these calls affect only columns named
					// exactly Rate followed by the number.
					dtDetail.Columns.Remove("Rate1");
					dtDetail.Columns.Remove("Rate2");
					dtDetail.Columns.Remove("Rate3");
					dtDetail.Columns.Remove("Rate4");
					dtDetail.Columns.Remove("Rate5");
					dtDetail.Columns.Remove("Rate6");
					dtDetail.Columns.Remove("Rate7");
					dtDetail.Columns.Remove("Rate8");
					dtDetail.Columns.Remove("Rate9");
					dtDetail.Columns.Remove("Rate10");
					dtDetail.Columns.Remove("Rate11");
					dtDetail.Columns.Remove("Rate12");
					dtDetail.Columns.Remove("Rate13");
					dtDetail.Columns.Remove("Rate14");
					dtDetail.Columns.Remove("Rate15");
					dtDetail.Columns.Remove("Rate16");
					dtDetail.Columns.Remove("Rate17");
					dtDetail.Columns.Remove("Rate18");
					dtDetail.Columns.Remove("Rate19");
					dtDetail.Columns.Remove("Rate20");
					dtDetail.Columns.Remove("Rate21");
					dtDetail.Columns.Remove("Rate22");
					dtDetail.Columns.Remove("Rate23");
					dtDetail.Columns.Remove("Rate24");
					dtDetail.Columns.Remove("Rate25");
					dtDetail.Columns.Remove("Rate26");
					dtDetail.Columns.Remove("Rate27");
					dtDetail.Columns.Remove("Rate28");
					dtDetail.Columns.Remove("Rate29");
					dtDetail.Columns.Remove("Rate30");

					// The FreeQty numbered group is removed here. The FreeQtyInput columns are not
					// part of this group and are handled only under the UseUnitDefination flag
					// further down.
					dtDetail.Columns.Remove("FreeQty1");
					dtDetail.Columns.Remove("FreeQty2");
					dtDetail.Columns.Remove("FreeQty3");
					dtDetail.Columns.Remove("FreeQty4");
					dtDetail.Columns.Remove("FreeQty5");
					dtDetail.Columns.Remove("FreeQty6");
					dtDetail.Columns.Remove("FreeQty7");
					dtDetail.Columns.Remove("FreeQty8");
					dtDetail.Columns.Remove("FreeQty9");
					dtDetail.Columns.Remove("FreeQty10");
					dtDetail.Columns.Remove("FreeQty11");
					dtDetail.Columns.Remove("FreeQty12");
					dtDetail.Columns.Remove("FreeQty13");
					dtDetail.Columns.Remove("FreeQty14");
					dtDetail.Columns.Remove("FreeQty15");
					dtDetail.Columns.Remove("FreeQty16");
					dtDetail.Columns.Remove("FreeQty17");
					dtDetail.Columns.Remove("FreeQty18");
					dtDetail.Columns.Remove("FreeQty19");
					dtDetail.Columns.Remove("FreeQty20");
					dtDetail.Columns.Remove("FreeQty21");
					dtDetail.Columns.Remove("FreeQty22");
					dtDetail.Columns.Remove("FreeQty23");
					dtDetail.Columns.Remove("FreeQty24");
					dtDetail.Columns.Remove("FreeQty25");
					dtDetail.Columns.Remove("FreeQty26");
					dtDetail.Columns.Remove("FreeQty27");
					dtDetail.Columns.Remove("FreeQty28");
					dtDetail.Columns.Remove("FreeQty29");
					dtDetail.Columns.Remove("FreeQty30");

					// The Batch group completes the numbered slot data apart from CurrQty, which
					// follows straight after within the same unguarded sequence.
					dtDetail.Columns.Remove("Batch1");
					dtDetail.Columns.Remove("Batch2");
					dtDetail.Columns.Remove("Batch3");
					dtDetail.Columns.Remove("Batch4");
					dtDetail.Columns.Remove("Batch5");
					dtDetail.Columns.Remove("Batch6");
					dtDetail.Columns.Remove("Batch7");
					dtDetail.Columns.Remove("Batch8");
					dtDetail.Columns.Remove("Batch9");
					dtDetail.Columns.Remove("Batch10");
					dtDetail.Columns.Remove("Batch11");
					dtDetail.Columns.Remove("Batch12");
					dtDetail.Columns.Remove("Batch13");
					dtDetail.Columns.Remove("Batch14");
					dtDetail.Columns.Remove("Batch15");
					dtDetail.Columns.Remove("Batch16");
					dtDetail.Columns.Remove("Batch17");
					dtDetail.Columns.Remove("Batch18");
					dtDetail.Columns.Remove("Batch19");
					dtDetail.Columns.Remove("Batch20");
					dtDetail.Columns.Remove("Batch21");
					dtDetail.Columns.Remove("Batch22");
					dtDetail.Columns.Remove("Batch23");
					dtDetail.Columns.Remove("Batch24");
					dtDetail.Columns.Remove("Batch25");
					dtDetail.Columns.Remove("Batch26");
					dtDetail.Columns.Remove("Batch27");
					dtDetail.Columns.Remove("Batch28");
					dtDetail.Columns.Remove("Batch29");
					dtDetail.Columns.Remove("Batch30");
					// CurrQty1 to CurrQty30 are the last numbered group. After them, only the
					// eleven single columns remain in this block.
					dtDetail.Columns.Remove("CurrQty1");
					dtDetail.Columns.Remove("CurrQty2");
					dtDetail.Columns.Remove("CurrQty3");
					dtDetail.Columns.Remove("CurrQty4");
					dtDetail.Columns.Remove("CurrQty5");
					dtDetail.Columns.Remove("CurrQty6");
					dtDetail.Columns.Remove("CurrQty7");
					dtDetail.Columns.Remove("CurrQty8");
					dtDetail.Columns.Remove("CurrQty9");
					dtDetail.Columns.Remove("CurrQty10");
					dtDetail.Columns.Remove("CurrQty11");
					dtDetail.Columns.Remove("CurrQty12");
					dtDetail.Columns.Remove("CurrQty13");
					dtDetail.Columns.Remove("CurrQty14");
					dtDetail.Columns.Remove("CurrQty15");
					dtDetail.Columns.Remove("CurrQty16");
					dtDetail.Columns.Remove("CurrQty17");
					dtDetail.Columns.Remove("CurrQty18");
					dtDetail.Columns.Remove("CurrQty19");
					dtDetail.Columns.Remove("CurrQty20");
					dtDetail.Columns.Remove("CurrQty21");
					dtDetail.Columns.Remove("CurrQty22");
					dtDetail.Columns.Remove("CurrQty23");
					dtDetail.Columns.Remove("CurrQty24");
					dtDetail.Columns.Remove("CurrQty25");
					dtDetail.Columns.Remove("CurrQty26");
					dtDetail.Columns.Remove("CurrQty27");
					dtDetail.Columns.Remove("CurrQty28");
					dtDetail.Columns.Remove("CurrQty29");
					dtDetail.Columns.Remove("CurrQty30");
					// There are five Increase...By columns, one for each rate family removed
					// above: SaleRate, MRP, TradeRate, DistRate and Rate. Like everything in this
					// block, they are removed without a Contains check.
					dtDetail.Columns.Remove("IncreaseSaleRateBy");
					dtDetail.Columns.Remove("IncreaseMRPBy");
					dtDetail.Columns.Remove("IncreaseTradeRateBy");
					dtDetail.Columns.Remove("IncreaseDistRateBy");
					dtDetail.Columns.Remove("IncreaseRateBy");
					// RateName is a single column and is removed without a check, like the
					// numbered groups.
					dtDetail.Columns.Remove("RateName");
					// The five MiddleSize...By columns repeat the same five families as the
					// Increase columns and end the unguarded block.
					dtDetail.Columns.Remove("MiddleSizeSaleRateBy");
					dtDetail.Columns.Remove("MiddleSizeMRPBy");
					dtDetail.Columns.Remove("MiddleSizeTradeRateBy");
					dtDetail.Columns.Remove("MiddleSizeDistRateBy");
					dtDetail.Columns.Remove("MiddleSizeRateBy");
				}
				// From here on, the Detail removals are guarded again. They run whether or not the
				// Qty1 block ran, so a schema without the numbered grid still loses these columns.
				if (dtDetail.Columns.Contains("RefInvoiceDate"))
				{
					dtDetail.Columns.Remove("RefInvoiceDate");
				}
				if (dtDetail.Columns.Contains("NetRate"))
				{
					dtDetail.Columns.Remove("NetRate");
				}
				if (dtDetail.Columns.Contains("ExciseToAdd"))
				{
					dtDetail.Columns.Remove("ExciseToAdd");
				}
				if (dtDetail.Columns.Contains("ExciseToLess"))
				{
					dtDetail.Columns.Remove("ExciseToLess");
				}
				// The name is matched as written, HSNCODE in capitals. If the column name differs
				// only in case, Contains and Remove still find it through the collection's name
				// lookup.
				if (dtDetail.Columns.Contains("HSNCODE"))
				{
					dtDetail.Columns.Remove("HSNCODE");
				}
				if (dtDetail.Columns.Contains("EditedDisc"))
				{
					dtDetail.Columns.Remove("EditedDisc");
				}
				if (dtDetail.Columns.Contains("ProdStock"))
				{
					dtDetail.Columns.Remove("ProdStock");
				}
				// Generic1 and Generic2 are checked separately, unlike the numbered grid. Either
				// one may be missing on its own without stopping the method.
				if (dtDetail.Columns.Contains("Generic1"))
				{
					dtDetail.Columns.Remove("Generic1");
				}
				if (dtDetail.Columns.Contains("Generic2"))
				{
					dtDetail.Columns.Remove("Generic2");
				}
				if (dtDetail.Columns.Contains("Schedule"))
				{
					dtDetail.Columns.Remove("Schedule");
				}
				// InvNoToPrint and InvDateToPrint are separate guarded removals. Only the columns
				// that exist are taken out.
				if (dtDetail.Columns.Contains("InvNoToPrint"))
				{
					dtDetail.Columns.Remove("InvNoToPrint");
				}
				if (dtDetail.Columns.Contains("InvDateToPrint"))
				{
					dtDetail.Columns.Remove("InvDateToPrint");
				}
				if (dtDetail.Columns.Contains("NetRateMargin"))
				{
					dtDetail.Columns.Remove("NetRateMargin");
				}
				if (dtDetail.Columns.Contains("FKMktCompanyID"))
				{
					dtDetail.Columns.Remove("FKMktCompanyID");
				}
				if (dtDetail.Columns.Contains("MultiMRP"))
				{
					dtDetail.Columns.Remove("MultiMRP");
				}
				// This is the last Detail removal. Return now gets the same sequence in the same
				// order.
				if (dtDetail.Columns.Contains("Exempted"))
				{
					dtDetail.Columns.Remove("Exempted");
				}

				// Return uses the same Qty1 test and the same unguarded grid as Detail. If a
				// removal fails here, dtDetail is already fully trimmed, dtReturn is partly
				// trimmed, and BillingHeadDtl has not been processed.
				if (dtReturn.Columns.Contains("Qty1"))
                {
					dtReturn.Columns.Remove("Qty1");
					dtReturn.Columns.Remove("Qty2");
					dtReturn.Columns.Remove("Qty3");
					dtReturn.Columns.Remove("Qty4");
					dtReturn.Columns.Remove("Qty5");
					dtReturn.Columns.Remove("Qty6");
					dtReturn.Columns.Remove("Qty7");
					dtReturn.Columns.Remove("Qty8");
					dtReturn.Columns.Remove("Qty9");
					dtReturn.Columns.Remove("Qty10");
					dtReturn.Columns.Remove("Qty11");
					dtReturn.Columns.Remove("Qty12");
					dtReturn.Columns.Remove("Qty13");
					dtReturn.Columns.Remove("Qty14");
					dtReturn.Columns.Remove("Qty15");
					dtReturn.Columns.Remove("Qty16");
					dtReturn.Columns.Remove("Qty17");
					dtReturn.Columns.Remove("Qty18");
					dtReturn.Columns.Remove("Qty19");
					dtReturn.Columns.Remove("Qty20");
					dtReturn.Columns.Remove("Qty21");
					dtReturn.Columns.Remove("Qty22");
					dtReturn.Columns.Remove("Qty23");
					dtReturn.Columns.Remove("Qty24");
					dtReturn.Columns.Remove("Qty25");
					dtReturn.Columns.Remove("Qty26");
					dtReturn.Columns.Remove("Qty27");
					dtReturn.Columns.Remove("Qty28");
					dtReturn.Columns.Remove("Qty29");
					dtReturn.Columns.Remove("Qty30");

					// The numbered groups for Return run in the same order and with the same
					// 1-to-30 range as for Detail. Every one of these names must exist in Return
					// once Qty1 is present.
					dtReturn.Columns.Remove("MRP1");
					dtReturn.Columns.Remove("MRP2");
					dtReturn.Columns.Remove("MRP3");
					dtReturn.Columns.Remove("MRP4");
					dtReturn.Columns.Remove("MRP5");
					dtReturn.Columns.Remove("MRP6");
					dtReturn.Columns.Remove("MRP7");
					dtReturn.Columns.Remove("MRP8");
					dtReturn.Columns.Remove("MRP9");
					dtReturn.Columns.Remove("MRP10");
					dtReturn.Columns.Remove("MRP11");
					dtReturn.Columns.Remove("MRP12");
					dtReturn.Columns.Remove("MRP13");
					dtReturn.Columns.Remove("MRP14");
					dtReturn.Columns.Remove("MRP15");
					dtReturn.Columns.Remove("MRP16");
					dtReturn.Columns.Remove("MRP17");
					dtReturn.Columns.Remove("MRP18");
					dtReturn.Columns.Remove("MRP19");
					dtReturn.Columns.Remove("MRP20");
					dtReturn.Columns.Remove("MRP21");
					dtReturn.Columns.Remove("MRP22");
					dtReturn.Columns.Remove("MRP23");
					dtReturn.Columns.Remove("MRP24");
					dtReturn.Columns.Remove("MRP25");
					dtReturn.Columns.Remove("MRP26");
					dtReturn.Columns.Remove("MRP27");
					dtReturn.Columns.Remove("MRP28");
					dtReturn.Columns.Remove("MRP29");
					dtReturn.Columns.Remove("MRP30");

					dtReturn.Columns.Remove("SaleRate1");
					dtReturn.Columns.Remove("SaleRate2");
					dtReturn.Columns.Remove("SaleRate3");
					dtReturn.Columns.Remove("SaleRate4");
					dtReturn.Columns.Remove("SaleRate5");
					dtReturn.Columns.Remove("SaleRate6");
					dtReturn.Columns.Remove("SaleRate7");
					dtReturn.Columns.Remove("SaleRate8");
					dtReturn.Columns.Remove("SaleRate9");
					dtReturn.Columns.Remove("SaleRate10");
					dtReturn.Columns.Remove("SaleRate11");
					dtReturn.Columns.Remove("SaleRate12");
					dtReturn.Columns.Remove("SaleRate13");
					dtReturn.Columns.Remove("SaleRate14");
					dtReturn.Columns.Remove("SaleRate15");
					dtReturn.Columns.Remove("SaleRate16");
					dtReturn.Columns.Remove("SaleRate17");
					dtReturn.Columns.Remove("SaleRate18");
					dtReturn.Columns.Remove("SaleRate19");
					dtReturn.Columns.Remove("SaleRate20");
					dtReturn.Columns.Remove("SaleRate21");
					dtReturn.Columns.Remove("SaleRate22");
					dtReturn.Columns.Remove("SaleRate23");
					dtReturn.Columns.Remove("SaleRate24");
					dtReturn.Columns.Remove("SaleRate25");
					dtReturn.Columns.Remove("SaleRate26");
					dtReturn.Columns.Remove("SaleRate27");
					dtReturn.Columns.Remove("SaleRate28");
					dtReturn.Columns.Remove("SaleRate29");
					dtReturn.Columns.Remove("SaleRate30");

					dtReturn.Columns.Remove("TradeRate1");
					dtReturn.Columns.Remove("TradeRate2");
					dtReturn.Columns.Remove("TradeRate3");
					dtReturn.Columns.Remove("TradeRate4");
					dtReturn.Columns.Remove("TradeRate5");
					dtReturn.Columns.Remove("TradeRate6");
					dtReturn.Columns.Remove("TradeRate7");
					dtReturn.Columns.Remove("TradeRate8");
					dtReturn.Columns.Remove("TradeRate9");
					dtReturn.Columns.Remove("TradeRate10");
					dtReturn.Columns.Remove("TradeRate11");
					dtReturn.Columns.Remove("TradeRate12");
					dtReturn.Columns.Remove("TradeRate13");
					dtReturn.Columns.Remove("TradeRate14");
					dtReturn.Columns.Remove("TradeRate15");
					dtReturn.Columns.Remove("TradeRate16");
					dtReturn.Columns.Remove("TradeRate17");
					dtReturn.Columns.Remove("TradeRate18");
					dtReturn.Columns.Remove("TradeRate19");
					dtReturn.Columns.Remove("TradeRate20");
					dtReturn.Columns.Remove("TradeRate21");
					dtReturn.Columns.Remove("TradeRate22");
					dtReturn.Columns.Remove("TradeRate23");
					dtReturn.Columns.Remove("TradeRate24");
					dtReturn.Columns.Remove("TradeRate25");
					dtReturn.Columns.Remove("TradeRate26");
					dtReturn.Columns.Remove("TradeRate27");
					dtReturn.Columns.Remove("TradeRate28");
					dtReturn.Columns.Remove("TradeRate29");
					dtReturn.Columns.Remove("TradeRate30");

					dtReturn.Columns.Remove("DistributionRate1");
					dtReturn.Columns.Remove("DistributionRate2");
					dtReturn.Columns.Remove("DistributionRate3");
					dtReturn.Columns.Remove("DistributionRate4");
					dtReturn.Columns.Remove("DistributionRate5");
					dtReturn.Columns.Remove("DistributionRate6");
					dtReturn.Columns.Remove("DistributionRate7");
					dtReturn.Columns.Remove("DistributionRate8");
					dtReturn.Columns.Remove("DistributionRate9");
					dtReturn.Columns.Remove("DistributionRate10");
					dtReturn.Columns.Remove("DistributionRate11");
					dtReturn.Columns.Remove("DistributionRate12");
					dtReturn.Columns.Remove("DistributionRate13");
					dtReturn.Columns.Remove("DistributionRate14");
					dtReturn.Columns.Remove("DistributionRate15");
					dtReturn.Columns.Remove("DistributionRate16");
					dtReturn.Columns.Remove("DistributionRate17");
					dtReturn.Columns.Remove("DistributionRate18");
					dtReturn.Columns.Remove("DistributionRate19");
					dtReturn.Columns.Remove("DistributionRate20");
					dtReturn.Columns.Remove("DistributionRate21");
					dtReturn.Columns.Remove("DistributionRate22");
					dtReturn.Columns.Remove("DistributionRate23");
					dtReturn.Columns.Remove("DistributionRate24");
					dtReturn.Columns.Remove("DistributionRate25");
					dtReturn.Columns.Remove("DistributionRate26");
					dtReturn.Columns.Remove("DistributionRate27");
					dtReturn.Columns.Remove("DistributionRate28");
					dtReturn.Columns.Remove("DistributionRate29");
					dtReturn.Columns.Remove("DistributionRate30");

					// As with Detail, Rate1 to Rate30 are removed by exact name, separately from
					// the prefixed rate families.
					dtReturn.Columns.Remove("Rate1");
					dtReturn.Columns.Remove("Rate2");
					dtReturn.Columns.Remove("Rate3");
					dtReturn.Columns.Remove("Rate4");
					dtReturn.Columns.Remove("Rate5");
					dtReturn.Columns.Remove("Rate6");
					dtReturn.Columns.Remove("Rate7");
					dtReturn.Columns.Remove("Rate8");
					dtReturn.Columns.Remove("Rate9");
					dtReturn.Columns.Remove("Rate10");
					dtReturn.Columns.Remove("Rate11");
					dtReturn.Columns.Remove("Rate12");
					dtReturn.Columns.Remove("Rate13");
					dtReturn.Columns.Remove("Rate14");
					dtReturn.Columns.Remove("Rate15");
					dtReturn.Columns.Remove("Rate16");
					dtReturn.Columns.Remove("Rate17");
					dtReturn.Columns.Remove("Rate18");
					dtReturn.Columns.Remove("Rate19");
					dtReturn.Columns.Remove("Rate20");
					dtReturn.Columns.Remove("Rate21");
					dtReturn.Columns.Remove("Rate22");
					dtReturn.Columns.Remove("Rate23");
					dtReturn.Columns.Remove("Rate24");
					dtReturn.Columns.Remove("Rate25");
					dtReturn.Columns.Remove("Rate26");
					dtReturn.Columns.Remove("Rate27");
					dtReturn.Columns.Remove("Rate28");
					dtReturn.Columns.Remove("Rate29");
					dtReturn.Columns.Remove("Rate30");

					dtReturn.Columns.Remove("FreeQty1");
					dtReturn.Columns.Remove("FreeQty2");
					dtReturn.Columns.Remove("FreeQty3");
					dtReturn.Columns.Remove("FreeQty4");
					dtReturn.Columns.Remove("FreeQty5");
					dtReturn.Columns.Remove("FreeQty6");
					dtReturn.Columns.Remove("FreeQty7");
					dtReturn.Columns.Remove("FreeQty8");
					dtReturn.Columns.Remove("FreeQty9");
					dtReturn.Columns.Remove("FreeQty10");
					dtReturn.Columns.Remove("FreeQty11");
					dtReturn.Columns.Remove("FreeQty12");
					dtReturn.Columns.Remove("FreeQty13");
					dtReturn.Columns.Remove("FreeQty14");
					dtReturn.Columns.Remove("FreeQty15");
					dtReturn.Columns.Remove("FreeQty16");
					dtReturn.Columns.Remove("FreeQty17");
					dtReturn.Columns.Remove("FreeQty18");
					dtReturn.Columns.Remove("FreeQty19");
					dtReturn.Columns.Remove("FreeQty20");
					dtReturn.Columns.Remove("FreeQty21");
					dtReturn.Columns.Remove("FreeQty22");
					dtReturn.Columns.Remove("FreeQty23");
					dtReturn.Columns.Remove("FreeQty24");
					dtReturn.Columns.Remove("FreeQty25");
					dtReturn.Columns.Remove("FreeQty26");
					dtReturn.Columns.Remove("FreeQty27");
					dtReturn.Columns.Remove("FreeQty28");
					dtReturn.Columns.Remove("FreeQty29");
					dtReturn.Columns.Remove("FreeQty30");

					dtReturn.Columns.Remove("Batch1");
					dtReturn.Columns.Remove("Batch2");
					dtReturn.Columns.Remove("Batch3");
					dtReturn.Columns.Remove("Batch4");
					dtReturn.Columns.Remove("Batch5");
					dtReturn.Columns.Remove("Batch6");
					dtReturn.Columns.Remove("Batch7");
					dtReturn.Columns.Remove("Batch8");
					dtReturn.Columns.Remove("Batch9");
					dtReturn.Columns.Remove("Batch10");
					dtReturn.Columns.Remove("Batch11");
					dtReturn.Columns.Remove("Batch12");
					dtReturn.Columns.Remove("Batch13");
					dtReturn.Columns.Remove("Batch14");
					dtReturn.Columns.Remove("Batch15");
					dtReturn.Columns.Remove("Batch16");
					dtReturn.Columns.Remove("Batch17");
					dtReturn.Columns.Remove("Batch18");
					dtReturn.Columns.Remove("Batch19");
					dtReturn.Columns.Remove("Batch20");
					dtReturn.Columns.Remove("Batch21");
					dtReturn.Columns.Remove("Batch22");
					dtReturn.Columns.Remove("Batch23");
					dtReturn.Columns.Remove("Batch24");
					dtReturn.Columns.Remove("Batch25");
					dtReturn.Columns.Remove("Batch26");
					dtReturn.Columns.Remove("Batch27");
					dtReturn.Columns.Remove("Batch28");
					dtReturn.Columns.Remove("Batch29");
					dtReturn.Columns.Remove("Batch30");
					dtReturn.Columns.Remove("CurrQty1");
					dtReturn.Columns.Remove("CurrQty2");
					dtReturn.Columns.Remove("CurrQty3");
					dtReturn.Columns.Remove("CurrQty4");
					dtReturn.Columns.Remove("CurrQty5");
					dtReturn.Columns.Remove("CurrQty6");
					dtReturn.Columns.Remove("CurrQty7");
					dtReturn.Columns.Remove("CurrQty8");
					dtReturn.Columns.Remove("CurrQty9");
					dtReturn.Columns.Remove("CurrQty10");
					dtReturn.Columns.Remove("CurrQty11");
					dtReturn.Columns.Remove("CurrQty12");
					dtReturn.Columns.Remove("CurrQty13");
					dtReturn.Columns.Remove("CurrQty14");
					dtReturn.Columns.Remove("CurrQty15");
					dtReturn.Columns.Remove("CurrQty16");
					dtReturn.Columns.Remove("CurrQty17");
					dtReturn.Columns.Remove("CurrQty18");
					dtReturn.Columns.Remove("CurrQty19");
					dtReturn.Columns.Remove("CurrQty20");
					dtReturn.Columns.Remove("CurrQty21");
					dtReturn.Columns.Remove("CurrQty22");
					dtReturn.Columns.Remove("CurrQty23");
					dtReturn.Columns.Remove("CurrQty24");
					dtReturn.Columns.Remove("CurrQty25");
					dtReturn.Columns.Remove("CurrQty26");
					dtReturn.Columns.Remove("CurrQty27");
					dtReturn.Columns.Remove("CurrQty28");
					dtReturn.Columns.Remove("CurrQty29");
					dtReturn.Columns.Remove("CurrQty30");
					// These are the same eleven single columns as for Detail, removed without
					// checks at the end of the unguarded block.
					dtReturn.Columns.Remove("IncreaseSaleRateBy");
					dtReturn.Columns.Remove("IncreaseMRPBy");
					dtReturn.Columns.Remove("IncreaseTradeRateBy");
					dtReturn.Columns.Remove("IncreaseDistRateBy");
					dtReturn.Columns.Remove("IncreaseRateBy");
					dtReturn.Columns.Remove("RateName");
					dtReturn.Columns.Remove("MiddleSizeSaleRateBy");
					dtReturn.Columns.Remove("MiddleSizeMRPBy");
					dtReturn.Columns.Remove("MiddleSizeTradeRateBy");
					dtReturn.Columns.Remove("MiddleSizeDistRateBy");
					dtReturn.Columns.Remove("MiddleSizeRateBy");
				}
				// The guarded single-column removals for Return follow the same list as for
				// Detail. They run whether or not Return had the numbered grid.
				if (dtReturn.Columns.Contains("RefInvoiceDate"))
				{
					dtReturn.Columns.Remove("RefInvoiceDate");
				}
				if (dtReturn.Columns.Contains("NetRate"))
				{
					dtReturn.Columns.Remove("NetRate");
				}
				if (dtReturn.Columns.Contains("ExciseToAdd"))
				{
					dtReturn.Columns.Remove("ExciseToAdd");
				}
				if (dtReturn.Columns.Contains("ExciseToLess"))
				{
					dtReturn.Columns.Remove("ExciseToLess");
				}
				if (dtReturn.Columns.Contains("HSNCODE"))
				{
					dtReturn.Columns.Remove("HSNCODE");
				}
				if (dtReturn.Columns.Contains("EditedDisc"))
				{
					dtReturn.Columns.Remove("EditedDisc");
				}
				if (dtReturn.Columns.Contains("ProdStock"))
				{
					dtReturn.Columns.Remove("ProdStock");
				}
				// Generic1 and Generic2 on Return are checked one at a time, so a Return schema
				// with only one of them is handled without error.
				if (dtReturn.Columns.Contains("Generic1"))
				{
					dtReturn.Columns.Remove("Generic1");
				}
				if (dtReturn.Columns.Contains("Generic2"))
				{
					dtReturn.Columns.Remove("Generic2");
				}
				if (dtReturn.Columns.Contains("Schedule"))
				{
					dtReturn.Columns.Remove("Schedule");
				}
				if (dtReturn.Columns.Contains("InvNoToPrint"))
				{
					dtReturn.Columns.Remove("InvNoToPrint");
				}
				if (dtReturn.Columns.Contains("InvDateToPrint"))
				{
					dtReturn.Columns.Remove("InvDateToPrint");
				}
				if (dtReturn.Columns.Contains("NetRateMargin"))
				{
					dtReturn.Columns.Remove("NetRateMargin");
				}
				if (dtReturn.Columns.Contains("FKMktCompanyID"))
				{
					dtReturn.Columns.Remove("FKMktCompanyID");
				}
				if (dtReturn.Columns.Contains("MultiMRP"))
				{
					dtReturn.Columns.Remove("MultiMRP");
				}
				if (dtReturn.Columns.Contains("Exempted"))
				{
					dtReturn.Columns.Remove("Exempted");
				}

				// This step runs only after both copies have lost their other columns. When
				// UseUnitDefination is false, the QtyInput and FreeQtyInput columns stay in both
				// copies. objSystemDef is read on this path, so it must be non-null whenever
				// Detail exists.
				if (objSystemDef.UseUnitDefination)
				{
					// Only QtyInput1 is tested. The other two QtyInput columns and all three
					// FreeQtyInput columns are removed without checks, so they must exist
					// alongside it or Remove throws ArgumentException.
					if (dtDetail.Columns.Contains("QtyInput1"))
					{
						dtDetail.Columns.Remove("QtyInput1");
						dtDetail.Columns.Remove("QtyInput2");
						dtDetail.Columns.Remove("QtyInput3");

						dtDetail.Columns.Remove("FreeQtyInput1");
						dtDetail.Columns.Remove("FreeQtyInput2");
						dtDetail.Columns.Remove("FreeQtyInput3");
					}
					// Return is checked independently of Detail. One copy can lose the input
					// columns while the other keeps them, if only one schema has QtyInput1.
					if (dtReturn.Columns.Contains("QtyInput1"))
					{
						dtReturn.Columns.Remove("QtyInput1");
						dtReturn.Columns.Remove("QtyInput2");
						dtReturn.Columns.Remove("QtyInput3");

						dtReturn.Columns.Remove("FreeQtyInput1");
						dtReturn.Columns.Remove("FreeQtyInput2");
						dtReturn.Columns.Remove("FreeQtyInput3");
					}
				}
			}

			// BillingHeadDtl is handled whether or not Detail was present. When it is null,
			// dtBillingHeadDtl is not reassigned and keeps its previous value.
			if (dsInvoice.BillingHeadDtl != null)
            {
				// The key is cleared before copying, as for the other tables, so the copy has no
				// key constraint. The source table is left without a key.
				dsInvoice.BillingHeadDtl.PrimaryKey = null;
				// The cast needs Copy to return the dtBillingHeadDtl type; otherwise
				// InvalidCastException is thrown before the removal.
				dtBillingHeadDtl = (BrironexDataControls.DataSets.dtBillingHeadDtl)this.dsInvoice.BillingHeadDtl.Copy();
				// This removal has no Contains guard, so BillingHeadDtl must have an
				// ApplyCostCenter column. If it does not, Remove throws ArgumentException and
				// dtBillingHeadDtl is left holding the full copy that was just assigned.
				dtBillingHeadDtl.Columns.Remove("ApplyCostCenter");
			}

		}
}}
