/*
 * Helpers for a partial business-logic class that copy invoice and transaction line data into a
 * common export row set, and that move export files over FTP or from Azure Blob Storage. SetDetail
 * fills one export detail row from a source line row, with a tax table and optional product-by-lot
 * lookups. SetPoints gathers point ledger rows into a shared DataSet across calls. The transfer
 * methods use the FTP user name, password and folder held in global settings. blChangeFY writes
 * the current financial-year dates back as system defaults for the user.
 */
using System;
using System.Data;
using System.Data.SQLite;
using GeneralClass;
using BrironexDataControls.DataSets;
using System.Net;
using Microsoft.CSharp;
using System.IO;
using MySql.Data.MySqlClient;
using System.Security.Principal;
using System.Data.OleDb;
using ErrorClass;

using System.Net.Http;
using Newtonsoft.Json;


using Azure.Storage.Blobs.Models;
using Azure.Storage.Blobs;
using System.Net.Http.Headers;

namespace BL.Main
{
    partial class blGeneral : blBase
    {

        #region functions

        /// <summary>
        /// Copies one transaction line from drMain into the export row drCommon. Columns read
        /// without a Contains check must exist in drMain, or the DataRow indexer throws. Columns
        /// guarded by Contains are copied only when present, so the same method serves source
        /// tables of different shapes. The five Export flags only add extra values looked up by
        /// product and lot. dsTax must have a primary key on its first table, because Rows.Find
        /// needs one.
        /// </summary>
        private void SetDetail(DataRow drCommon, DataRow drMain, string TranAlias, long BranchNo, bool ExportDistRate, bool ExportTradeRate, bool ExportSaleRate, bool ExportSaleTax, bool ExportStockDate, DataSet dsTax)
        {
            // Holds the product-by-lot row when a lookup runs; it stays null when no flag asks for
            // it or the lookup finds nothing, and each later use checks for that.
            DataRow drOItem = null;

            if (drMain.Table.Columns.Contains("FKSeriesID"))
                drCommon["FKSeriesID"] = drMain["FKSeriesID"];

            drCommon["ID"] = drMain["ID"];
            drCommon["SrNo"] = drMain["SrNo"];

            if (drMain.Table.Columns.Contains("FKSalesOrdID"))
            {
                drCommon["OrderID"] = drMain["FKSalesOrdID"];
            }
            if (drMain.Table.Columns.Contains("FKSalesOrdSrID"))
            {
                drCommon["OrderSrID"] = drMain["FKSalesOrdSrID"];
            }

            if (drMain.Table.Columns.Contains("OrderSrNo"))
            {
                drCommon["OrderSrNo"] = drMain["OrderSrNo"];
            }

            if (drMain.Table.Columns.Contains("FKInvoiceID"))
            {
                drCommon["FKInvID"] = drMain["FKInvoiceID"];
            }

            if (drMain.Table.Columns.Contains("FKInvoiceSrID"))
            {
                drCommon["FKInvSrID"] = drMain["FKInvoiceSrID"];
            }

            if (drMain.Table.Columns.Contains("InvoiceSrNo"))
            {
                drCommon["InvSrNo"] = drMain["InvoiceSrNo"];
            }

            if (drMain.Table.Columns.Contains("ReturnSrNo"))
                drCommon["ReturnSrNo"] = drMain["ReturnSrNo"];

            if (drMain.Table.Columns.Contains("Scheme"))
                drCommon["Scheme"] = drMain["Scheme"];

            drCommon["FKProdID"] = drMain["FKProdID"];
            drCommon["NameToDisplay"] = drMain["NameToDisplay"];
            drCommon["NameToPrint"] = drMain["NameToPrint"];
            drCommon["Alias"] = drMain["ProdAlias"];
            drCommon["FKProdCatgID"] = drMain["FKProdCatgID"];
            drCommon["FKMktGroupID"] = drMain["FKMktGroupID"];
            drCommon["Category"] = drMain["Category"];
            drCommon["GroupName"] = drMain["GroupName"];
            drCommon["MfgGroupName"] = drMain["MfgGroupName"];

            drCommon["GroupAlias"] = drMain["GroupAlias"];
            drCommon["MfgGroupAlias"] = drMain["MfgGroupAlias"];

            drCommon["SCRate"] = drMain["SCRate"];
            drCommon["SCAmt"] = drMain["SCAmt"];
            drCommon["AdSCRate"] = drMain["AdSCRate"];
            drCommon["AdSCAmt"] = drMain["AdSCAmt"];
            drCommon["Batch"] = drMain["Batch"];
            drCommon["Color"] = drMain["Color"];
            // The same colour value goes into both spellings of the column, so readers of either
            // name get it.
            drCommon["Colour"] = drMain["Color"];
            if (drMain.Table.Columns.Contains("Barcode"))
                drCommon["Barcode"] = drMain["Barcode"];

            if (drMain.Table.Columns.Contains("ExpiryDate"))
                drCommon["ExpiryDate"] = drMain["ExpiryDate"];

            if (drMain.Table.Columns.Contains("FKLotID"))
            {
                drCommon["FKLotID"] = drMain["FKLotID"];
                drCommon["FKLocationID"] = drMain["FKLocationID"];
            }

            // Maps the return type ID to a label by comparing it with the IDs held in
            // objReturnTypes. An ID that matches none of the six leaves ReturnType as it was.
            if (drMain.Table.Columns.Contains("ReturnTypeID"))
            {
                drCommon["ReturnTypeID"] = drMain["ReturnTypeID"];
                if (GeneralClass.BrironexConvert.ToInt64(drMain["ReturnTypeID"]) == base.objReturnTypes.ExpiryID)
                {
                    drCommon["ReturnType"] = "Expired";
                }
                else if (GeneralClass.BrironexConvert.ToInt64(drMain["ReturnTypeID"]) == base.objReturnTypes.ShelfExpiryID)
                {
                    drCommon["ReturnType"] = "Shelf Expired";
                }
                else if (GeneralClass.BrironexConvert.ToInt64(drMain["ReturnTypeID"]) == base.objReturnTypes.DamagedID)
                {
                    drCommon["ReturnType"] = "Damaged";
                }
                else if (GeneralClass.BrironexConvert.ToInt64(drMain["ReturnTypeID"]) == base.objReturnTypes.SaleableID)
                {
                    drCommon["ReturnType"] = "Saleable";
                }
                else if (GeneralClass.BrironexConvert.ToInt64(drMain["ReturnTypeID"]) == base.objReturnTypes.PriceDiffID)
                {
                    drCommon["ReturnType"] = "Price Difference";
                }
                else if (GeneralClass.BrironexConvert.ToInt64(drMain["ReturnTypeID"]) == base.objReturnTypes.RecdShortID)
                {
                    drCommon["ReturnType"] = "Received Short";
                }
            }

            drCommon["Rate"] = drMain["Rate"];

            // A single lookup serves all five flags. ExportSaleTax is included because the
            // stock-transfer branch below reads STaxCode from this product row. The
            // non-short-circuit | gives the same result as || here.
            if (ExportTradeRate | ExportDistRate | ExportSaleRate | ExportSaleTax | ExportStockDate)
            {
                Inventory.blProduct objProduct = new Inventory.blProduct(this.ConnectionString, this.objSystemDef, this.objReturnTypes);
                objProduct.ConnectionString = this.ConnectionString;
                // The lot ID is read back from drCommon. It holds the source value only if drMain
                // had an FKLotID column, as copied above; otherwise it is whatever drCommon
                // already held.
                DataSet dsPL = objProduct.blGetProductByLot(GeneralClass.BrironexConvert.ToInt64(drCommon["FKProdID"]), GeneralClass.BrironexConvert.ToInt64(drCommon["FKLotID"]));
                // Only the first row of the first table is used; an empty result leaves drOItem
                // null, and the rate fields below are then left untouched.
                if (dsPL.Tables.Count > 0)
                {
                    if (dsPL.Tables[0].Rows.Count > 0)
                    {
                        drOItem = dsPL.Tables[0].Rows[0];
                    }
                }
            }

            if (ExportTradeRate)
            {
                if (drOItem != null)
                {
                    drCommon["TradeRate"] = drOItem["TradeRate"];
                }
            }

            if (ExportDistRate)
            {
                if (drOItem != null)
                {
                    drCommon["DistributionRate"] = drOItem["DistributionRate"];
                }
            }

            if (ExportSaleRate)
            {
                if (drOItem != null)
                {
                    drCommon["SaleRate"] = drOItem["SaleRate"];
                }
            }

            if (ExportStockDate)
            {
                if (drOItem != null)
                {
                    // The StockDate column is added on demand to drCommon's table, so after the
                    // first such call every row of that table has it.
                    if (!drCommon.Table.Columns.Contains("StockDate"))
                    {
                        drCommon.Table.Columns.Add("StockDate", typeof(DateTime));
                    }
                    drCommon["StockDate"] = drOItem["StockDate"];
                }
            }


            drCommon["RateUnitDesc"] = drMain["RateUnitDesc"];
            drCommon["RateUnit"] = drMain["RateUnit"];
            drCommon["CurrQty"] = drMain["CurrQty"];

            if (drMain.Table.Columns.Contains("OrderedQty"))
                drCommon["OrderedQty"] = drMain["OrderedQty"];

            drCommon["Qty"] = drMain["Qty"];
            drCommon["QtyUnitDesc"] = drMain["QtyUnitDesc"];
            drCommon["QtyUnit"] = drMain["QtyUnit"];
            drCommon["FreeQty"] = drMain["FreeQty"];
            drCommon["FreeQtyUnitDesc"] = drMain["FreeQtyUnitDesc"];
            drCommon["FreeQtyUnit"] = drMain["FreeQtyUnit"];
            drCommon["ProdConv1"] = drMain["ProdConv1"];
            drCommon["GrossAmt"] = drMain["GrossAmt"];
            drCommon["TradeDisc"] = drMain["TradeDisc"];
            drCommon["TradeDiscAmt"] = drMain["TradeDiscAmt"];
            drCommon["SchemeDisc"] = drMain["SchemeDisc"];
            drCommon["LotDisc"] = drMain["LotDisc"];
            drCommon["FKTaxID"] = drMain["FKTaxID"];

            // Looks up the line's tax by FKTaxID. When no tax row matches, Code, TaxRate and
            // STaxCode are all left unset.
            DataRow drTax = dsTax.Tables[0].Rows.Find(BrironexConvert.ToInt64(drMain["FKTaxID"]));
            if (drTax != null)
            {
                drCommon["Code"] = drTax["TaxCode"];
                drCommon["TaxRate"] = drTax["TaxRate"];

                if (ExportSaleTax)
                {
                    // STaxCode is added to the export table on first use, the same way as
                    // StockDate.
                    if (!drCommon.Table.Columns.Contains("STaxCode"))
                    {
                        drCommon.Table.Columns.Add("STaxCode", typeof(string));
                    }

                    // For a stock-transfer tax the sale tax code comes from the product lot row.
                    // If that row is missing, control falls to the AppliedOn checks in the else
                    // branch instead.
                    if (drTax["TaxType"].ToString() == "Stock Transfer" && drOItem != null)
                    {
                        drCommon["STaxCode"] = drOItem["STaxCode"];
                    }
                    else
                    {
                        // For a tax applied on "P", this finds a current ("C") tax with AppliedOn
                        // 'S', the same tax type and VAT flag, and a combined rate equal to this
                        // tax's rate plus surcharge. Example: TaxRate 5 and SCRate 0.5 give
                        // RateVal 5.5, so the filter matches rows where
                        // IsNull(TaxRate,0)+IsNull(ScRate,0)=5.5. The first match wins; if none
                        // match, STaxCode stays unset.
                        if (drTax["AppliedOn"].ToString() == "P")
                        {
                            decimal RateVal = BrironexConvert.ToDecimal(drTax["TaxRate"]) + BrironexConvert.ToDecimal(drTax["SCRate"]);
                            DataRow[] dr1 = SystemClass.General.gbldsTax.Tables[0].Select("Status='C' And AppliedOn='S' And TaxType='" + drTax["TaxType"].ToString() + "' And IsNull(TaxRate,0)+IsNull(ScRate,0)=" + RateVal.ToString() + " And ForVAT=" + drTax["ForVAT"].ToString() + " And WithinInterState='S'");
                            if (dr1.Length > 0)
                            {
                                drCommon["STaxCode"] = dr1[0]["TaxCode"];
                            }
                        }
                        else
                        {
                            // When WithinInterState is 'I', the first choice is an 'S' tax row
                            // that links to this tax through its with-C-form or without-C-form
                            // foreign key.
                            if (BrironexConvert.ToChar(drTax["WithinInterState"]) == 'I')
                            {
                                DataRow[] dr1 = SystemClass.General.gbldsTax.Tables[0].Select("Status='C' And AppliedOn='S' And ForVAT = " + drTax["ForVAT"].ToString() + " And WithinInterState = 'S' And TaxType = '" + drTax["TaxType"].ToString() + "' And (FKTaxIDWithCForm=" + drTax["PKTaxID"].ToString() + " Or FKTaxIDWithoutCForm=" + drTax["PKTaxID"].ToString() + ")");
                                if (dr1.Length > 0)
                                {
                                    drCommon["STaxCode"] = dr1[0]["TaxCode"];
                                }
                                else
                                {
                                    // If no linked row is found, the fallback matches on this
                                    // tax's TaxRate alone, without adding its surcharge as the "P"
                                    // branch does.
                                    dr1 = SystemClass.General.gbldsTax.Tables[0].Select("Status='C' And AppliedOn='S' And TaxType='" + drTax["TaxType"].ToString() + "' And IsNull(TaxRate,0)+IsNull(ScRate,0)=" + drTax["TaxRate"].ToString() + " And ForVAT=" + drTax["ForVAT"].ToString() + " And WithinInterState='S'");
                                    if (dr1.Length > 0)
                                    {
                                        drCommon["STaxCode"] = dr1[0]["TaxCode"];
                                    }
                                }
                            }
                            else
                            {
                                // Any other WithinInterState value keeps the line's own tax code
                                // as the sale tax code.
                                drCommon["STaxCode"] = drTax["TaxCode"];
                            }
                        }
                    }
                }
            }

            drCommon["TaxAmt"] = drMain["TaxAmt"];
            drCommon["TaxableAmt"] = drMain["TaxableAmt"];
            drCommon["TotalAftDisc"] = drMain["TotalAftDisc"];
            // ModeForm is always written as 0, whatever the source row holds.
            drCommon["ModeForm"] = 0;
            drCommon["FKLinkedProdID"] = drMain["FKLinkedProdID"];
            drCommon["MinStock"] = drMain["MinStock"];
            drCommon["MaxStock"] = drMain["MaxStock"];
            drCommon["IsFreeProduct"] = drMain["IsFreeProduct"];
            drCommon["SellLoose"] = drMain["SellLoose"];
            drCommon["IsExpiryApplied"] = drMain["IsExpiryApplied"];
            drCommon["IsMfgDateApplied"] = drMain["IsMfgDateApplied"];
            drCommon["IsUniqueIDApplied"] = drMain["IsUniqueIDApplied"];
            drCommon["IsColorApplied"] = drMain["IsColorApplied"];
            drCommon["IsBarCodeApplied"] = drMain["IsBarCodeApplied"];
            drCommon["IsBatchApplied"] = drMain["IsBatchApplied"];
            drCommon["FinalAmt"] = drMain["FinalAmt"];
            drCommon["SchemeDiscAmt"] = drMain["SchemeDiscAmt"];
            drCommon["SchemeDiscType"] = drMain["SchemeDiscType"];
            drCommon["TotQty"] = drMain["TotQty"];

            if (drMain.Table.Columns.Contains("MRPAmount"))
                drCommon["MRPAmount"] = drMain["MRPAmount"];

            if (drMain.Table.Columns.Contains("MRP"))
                drCommon["MRP"] = drMain["MRP"];

            // MRPUnit is chosen in order: MRPUnit, then MRPSaleRateUnit, then the line's own
            // RateUnit. This relies on RateUnit having been set earlier in this method.
            if (drMain.Table.Columns.Contains("MRPUnit"))
                drCommon["MRPUnit"] = drMain["MRPUnit"];
            else if (drMain.Table.Columns.Contains("MRPSaleRateUnit"))
                drCommon["MRPUnit"] = drMain["MRPSaleRateUnit"];
            else
                drCommon["MRPUnit"] = drCommon["RateUnit"];

            // Sales invoices ("SINV") with a positive branch number take their remarks from the
            // lot remarks column. Every other case uses the line's Remarks, and both columns must
            // exist for their case.
            if (TranAlias == "SINV" && BranchNo > 0)
            {
                drCommon["Remarks"] = drMain["LotRemarks"];
            }
            else
            {
                drCommon["Remarks"] = drMain["Remarks"];
            }
            // When both PrevQty and pQty exist, pQty is written second, so its value replaces the
            // PrevQty value.
            if (drMain.Table.Columns.Contains("PrevQty"))
            {
                drCommon["pQty"] = drMain["PrevQty"];
            }
            if (drMain.Table.Columns.Contains("pQty"))
            {
                drCommon["pQty"] = drMain["pQty"];
                drCommon["pQtyUnit"] = drMain["pQtyUnit"];
                drCommon["pFreeQty"] = drMain["pFreeQty"];
                drCommon["pFreeQtyUnit"] = drMain["pFreeQtyUnit"];
            }
            if (drMain.Table.Columns.Contains("ValID"))
                drCommon["ValID"] = drMain["ValID"];


            drCommon["AddLT"] = drMain["AddLT"];

            if (drMain.Table.Columns.Contains("UniqueID"))
            {
                drCommon["UniqueID"] = drMain["UniqueID"];
            }

            if (drMain.Table.Columns.Contains("PKProdUniqueID"))
            {
                drCommon["PKProdUniqueID"] = drMain["PKProdUniqueID"];
            }
            drCommon["Unit1"] = drMain["Unit1"];
            drCommon["Unit2"] = drMain["Unit2"];
            drCommon["ICRate"] = drMain["ICRate"];
            drCommon["ExciseRate"] = drMain["ExciseRate"];
            drCommon["ExciseType"] = drMain["ExciseType"];
            if (drMain.Table.Columns.Contains("Charged"))
            {
                drCommon["Charged"] = drMain["Charged"];
            }
            if (drMain.Table.Columns.Contains("Free"))
            {
                drCommon["Free"] = drMain["Free"];
            }
            if (drMain.Table.Columns.Contains("FKMfgGroupId"))
            {
                drCommon["FKMfgGroupId"] = GeneralClass.BrironexConvert.ToInt64(drMain["FKMfgGroupId"]);
            }
            if (drMain.Table.Columns.Contains("ProdStrength"))
            {
                drCommon["Strength"] = drMain["ProdStrength"];
            }
            if (drMain.Table.Columns.Contains("MfgDate"))
            {
                drCommon["MfgDate"] = drMain["MfgDate"];
            }
            if (drMain.Table.Columns.Contains("BatchToPrint"))
            {
                drCommon["BatchToPrint"] = drMain["BatchToPrint"];
            }
            if (drMain.Table.Columns.Contains("ColorToPrint"))
            {
                drCommon["ColorToPrint"] = drMain["ColorToPrint"];
            }
            if (drMain.Table.Columns.Contains("MRPToPrint"))
            {
                drCommon["MRPToPrint"] = drMain["MRPToPrint"];
            }
            if (drMain.Table.Columns.Contains("FKChallanID"))
            {
                drCommon["FKChallanID"] = GeneralClass.BrironexConvert.ToInt64(drMain["FKChallanID"]);
            }
            if (drMain.Table.Columns.Contains("FKChallanSrID"))
            {
                drCommon["FKChallanSrID"] = GeneralClass.BrironexConvert.ToInt64(drMain["FKChallanSrID"]);
            }
            if (drMain.Table.Columns.Contains("ChallanSrNo"))
            {
                drCommon["ChallanSrNo"] = GeneralClass.BrironexConvert.ToInt64(drMain["ChallanSrNo"]);
            }
            if (drMain.Table.Columns.Contains("ChallanNo"))
            {
                drCommon["ChallanNo"] = GeneralClass.BrironexConvert.ToString(drMain["ChallanNo"]);
            }
            if (drMain.Table.Columns.Contains("InvoiceNo"))
            {
                drCommon["InvoiceNo"] = drMain["InvoiceNo"];
            }
            if (drMain.Table.Columns.Contains("ReturnNo"))
            {
                drCommon["ReturnNo"] = drMain["ReturnNo"];
            } 
            if (drMain.Table.Columns.Contains("CauseOfVirtual"))
            {
                drCommon["CauseOfVirtual"] = drMain["CauseOfVirtual"];
            }
            if (drMain.Table.Columns.Contains("CategoryGroup"))
            {
                drCommon["CategoryGroup"] = drMain["CategoryGroup"];
            }
            if (drMain.Table.Columns.Contains("ChargedRate"))
                drCommon["ChargedRate"] = drMain["ChargedRate"];
            if (drMain.Table.Columns.Contains("OrderBookQty"))
                drCommon["OrderBookQty"] = drMain["OrderBookQty"];
            if (drMain.Table.Columns.Contains("Deduction"))
                drCommon["Deduction"] = drMain["Deduction"];
            if (drMain.Table.Columns.Contains("RefOrderNo"))
                drCommon["RefOrderNo"] = drMain["RefOrderNo"];

            if (drMain.Table.Columns.Contains("RefChallanNo"))
                drCommon["RefChallanNo"] = drMain["RefChallanNo"];

            if (drMain.Table.Columns.Contains("RefInvoiceNo"))
                drCommon["RefInvoiceNo"] = drMain["RefInvoiceNo"];

            if (drMain.Table.Columns.Contains("RefReturnNo"))
                drCommon["RefReturnNo"] = drMain["RefReturnNo"];

            if (drMain.Table.Columns.Contains("HSNCode"))
            {
                drCommon["HSNCode"] = drMain["HSNCode"];
            }
            if (drMain.Table.Columns.Contains("LotAlias"))
            {
                drCommon["LotAlias"] = drMain["LotAlias"];
            }
            if (drMain.Table.Columns.Contains("MasterLotID"))
            {
                drCommon["MasterLotID"] = drMain["MasterLotID"];
            }
        }

        /// <summary>
        /// Loads point entries for the invoice, series, party and entry date in drMain, then
        /// collects them in dsCommon's PointsLedger table. drMain must have PKInvID, FKSeriesID,
        /// FKPartyID and EntryDate columns.
        /// </summary>
        private void SetPoints(DataSet dsCommon, DataRow drMain)
        {
            DataSet dsPoints = blGetPoints(GeneralClass.BrironexConvert.ToInt64(drMain["PKInvID"]), GeneralClass.BrironexConvert.ToInt64(drMain["FKSeriesID"]), GeneralClass.BrironexConvert.ToInt64(drMain["FKPartyID"]), GeneralClass.BrironexConvert.ToDateTime(drMain["EntryDate"]));
            if (dsPoints.Tables.Count > 0)
            {
                // On the first call PointsLedger is created empty, and Merge brings in both the
                // columns and the rows of the result. Later calls append rows by ItemArray, which
                // depends on the result keeping the same column order.
                if (!dsCommon.Tables.Contains("PointsLedger"))
                {
                    dsCommon.Tables.Add("PointsLedger");
                    dsCommon.Tables["PointsLedger"].Merge(dsPoints.Tables[0]);
                }
                else
                {
                    foreach (DataRow drRDComm in dsPoints.Tables[0].Rows)
                    {
                        dsCommon.Tables["PointsLedger"].Rows.Add(drRDComm.ItemArray);
                    }
                }
            }
        }

        /// <summary>
        /// Uploads the local file at srcPath by FTP, using the global credentials, into the global
        /// web folder. The target name is the part of FileName after its last backslash. Example:
        /// "C:\exp\a.txt" is uploaded as folder + "/a.txt". A backslash at index 0 is not stripped,
        /// because i must be greater than 0.
        /// </summary>
        public void UploadOnWeb(String FileName, string srcPath)
        {
            int i = FileName.LastIndexOf("\\");
            if (i > 0)
                FileName = FileName.Substring(i + 1);
            WebClient client = new WebClient();
            NetworkCredential credentials = new NetworkCredential(SystemClass.General.gblstrWebFTPUserName, SystemClass.General.gblstrWebFTPUserPwd);
            client.Credentials = credentials;
            client.UploadFile(SystemClass.General.gblstrWebFolderName + "/" + FileName, WebRequestMethods.Ftp.UploadFile, srcPath);
        }

        /// <summary>
        /// desPath is used as the full destination address, with no folder or slash added.
        /// </summary>
        public void UploadOnWeb(String desPath, string srcPath, bool IsDesPathGiven)
        {
            WebClient client = new WebClient();
            NetworkCredential credentials = new NetworkCredential(SystemClass.General.gblstrWebFTPUserName, SystemClass.General.gblstrWebFTPUserPwd);
            client.Credentials = credentials;
            client.UploadFile(desPath, WebRequestMethods.Ftp.UploadFile, srcPath);
        }

        /// <summary>
        /// Downloads FileName, cut after its last backslash, from the global web folder. No slash
        /// is put between the folder and the name, so the folder setting must end with one. The
        /// local path is desPath + FileName, so desPath must end with a directory separator.
        /// Exceptions from the download are rethrown to the caller.
        /// </summary>
        public void DownloadFromWeb(String FileName, string desPath)
        {
            int i = FileName.LastIndexOf("\\");
            if (i > 0)
                FileName = FileName.Substring(i + 1);

            try
            {
                WebClient client = new WebClient();
                NetworkCredential credentials = new NetworkCredential(SystemClass.General.gblstrWebFTPUserName, SystemClass.General.gblstrWebFTPUserPwd);
                client.Credentials = credentials;
                client.DownloadFile(SystemClass.General.gblstrWebFolderName + FileName, desPath + FileName);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }
        /// <summary>
        /// The name is not trimmed here, and desPath is the complete local file path rather than a
        /// folder.
        /// </summary>
        public void DownloadFromWeb(String FileName, string desPath, bool IsRate)
        {
            WebClient client = new WebClient();
            NetworkCredential credentials = new NetworkCredential(SystemClass.General.gblstrWebFTPUserName, SystemClass.General.gblstrWebFTPUserPwd);
            client.Credentials = credentials;
            try
            {
                client.DownloadFile(SystemClass.General.gblstrWebFolderName + FileName, desPath);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// Sends an FTP delete for serverUri with the global credentials. GetResponse throws a
        /// WebException when the server rejects the request, and the response is closed once it
        /// succeeds.
        /// </summary>
        public void DeleteFileweb(System.Uri serverUri)
        {
            System.Net.FtpWebRequest request = (FtpWebRequest)WebRequest.Create(serverUri);
            request.Credentials = new NetworkCredential(SystemClass.General.gblstrWebFTPUserName, SystemClass.General.gblstrWebFTPUserPwd);
            //Specify the method
            request.Method = WebRequestMethods.Ftp.DeleteFile;

            //Close the request
            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            response.Close();
        }


        /// <summary>
        /// Downloads the blob named FileName from a fixed container to desPath. File.Create
        /// overwrites any existing file at that path.
        /// </summary>
        public void DownloadFromBlob(String FileName, string desPath)
        {
            string connectionString = "DefaultEndpointsProtocol=https;AccountName=<account-name>;AccountKey=<account-key>;EndpointSuffix=core.windows.net";
            string containerName = "retailgraph";

            BlobContainerClient containerClient = new BlobContainerClient(connectionString, containerName);
            BlobClient blobClient = new BlobClient(connectionString, containerName, FileName);
            try
            {
                // Download the blob's contents and save it to a file
                BlobDownloadInfo download = blobClient.Download();
                // Copies the blob content stream into the file in chunks of 81920 bytes, until
                // Read returns 0.
                using (FileStream downloadFileStream = File.Create(desPath))
                {
                    const int bufferSize = 81920;
                    byte[] buffer = new byte[bufferSize];
                    int bytesRead;
                    int totalBytesRead = 0;

                    while ((bytesRead = download.Content.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        downloadFileStream.Write(buffer, 0, bytesRead);

                        totalBytesRead += bytesRead;
                    }
                }

                // The content stream is closed only after the file has been written and its using
                // block has closed it. If copying throws, the rethrow happens before this line.
                download.Content.Close();
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }


        /// <summary>
        /// Saves the current financial-year start and end dates from the global system settings as
        /// defaults. The global FRDate and TODate rows are updated if they exist, and the user's
        /// CurrFRDate and CurrTODate rows are updated or created. All of these are gathered in a
        /// new dsSysDefaults set that is passed to blSetOnlySysDefault.
        /// </summary>
        public void blChangeFY(bool ChngFinAllUser)
        {
            // Dates are built as MM/dd/yyyy with zero padding, so month 4 becomes "04" and the
            // year always has four digits.
            string sFRDate = SystemClass.General.objSystemDef.CurrFRDate.Month.ToString().PadLeft(2, '0') + @"/" + SystemClass.General.objSystemDef.CurrFRDate.Day.ToString().PadLeft(2, '0') + @"/" + SystemClass.General.objSystemDef.CurrFRDate.Year.ToString().PadLeft(4, '0');
            string sTODate = SystemClass.General.objSystemDef.CurrTODate.Month.ToString().PadLeft(2, '0') + @"/" + SystemClass.General.objSystemDef.CurrTODate.Day.ToString().PadLeft(2, '0') + @"/" + SystemClass.General.objSystemDef.CurrTODate.Year.ToString().PadLeft(4, '0');

            DataSet dsSys = blGetSystemDefault(SystemClass.General.objSystemDef.UserID);
            DataSet dsSysDef = new dsSysDefaults();
            // FRDate and TODate are selected without a user filter; only the first matching row is
            // changed and copied.
            DataRow[] dr = dsSys.Tables[0].Select("SysDefKey = 'FRDate'");
            if (dr.Length > 0)
            {
                dr[0]["SysDefValue"] = sFRDate;
                // ItemArray copies the edited values into a new row of dsSysDef, so the edited
                // dsSys row serves only as the source.
                dsSysDef.Tables[0].Rows.Add(dr[0].ItemArray);
            }

            dr = dsSys.Tables[0].Select("SysDefKey = 'TODate'");
            if (dr.Length > 0)
            {
                dr[0]["SysDefValue"] = sTODate;
                dsSysDef.Tables[0].Rows.Add(dr[0].ItemArray);
            }

            dr = dsSys.Tables[0].Select("SysDefKey = 'CurrFRDate' And FKUserID = " + SystemClass.General.objSystemDef.UserID.ToString());
            if (dr.Length > 0)
            {
                dr[0]["SysDefValue"] = sFRDate;
                dsSysDef.Tables[0].Rows.Add(dr[0].ItemArray);
            }
            else
            {
                // When the user has no CurrFRDate row yet, a new one is built with PKSysDefID 0
                // and the current user ID.
                DataRow drNew = dsSysDef.Tables[0].NewRow();
                drNew["PKSysDefID"] = 0;
                drNew["SysDefKey"] = "CurrFRDate";
                drNew["SysDefValue"] = sFRDate;
                drNew["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dsSysDef.Tables[0].Rows.Add(drNew);
            }

            dr = dsSys.Tables[0].Select("SysDefKey = 'CurrTODate' And FKUserID = " + SystemClass.General.objSystemDef.UserID.ToString());
            if (dr.Length > 0)
            {
                dr[0]["SysDefValue"] = sTODate;
                dsSysDef.Tables[0].Rows.Add(dr[0].ItemArray);
            }
            else
            {
                DataRow drNew = dsSysDef.Tables[0].NewRow();
                drNew["PKSysDefID"] = 0;
                drNew["SysDefKey"] = "CurrTODate";
                drNew["SysDefValue"] = sTODate;
                drNew["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dsSysDef.Tables[0].Rows.Add(drNew);
            }

            // AcceptChanges marks every copied or new row as Unchanged before the set is handed
            // on.
            dsSysDef.AcceptChanges();
            blSetOnlySysDefault(dsSysDef, ChngFinAllUser);
        }


        #endregion
    }
}
