/*
 * Turns scanned product rows into lines of a transaction's detail grid, builds and uploads a
 * shareable document payload, and assembles a transaction model with its edit rights and defaults.
 * The scan path fills one detail row per scanned item from the product and batch data loaded into
 * the shared dsProduct set. It merges a repeat scan into the existing row, otherwise it appends a
 * fresh row for the next item. The share path reads a file, packs it as base64 with header data
 * from the transaction and company records, posts it as JSON through UploadData and returns the
 * link from the reply. blGetData loads or starts a TransactionModel, then runs its setup helpers
 * in a fixed order because later ones read properties that earlier ones fill.
 */
using ERP.Data.ViewModel;
using ERP.Data.ViewModel.Transaction;
using GeneralClass;
using Newtonsoft.Json;
using BrironexDataControls.DataSets;
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using static SystemClass.General;
using static SystemClass.GlobalError;
using static SystemClass.MessageClass;
namespace BL.Main
{
    partial class blTran : blBase
    {




        /// <summary>
        /// Applies each row of the first table in dsPord to the grid, starting at drDtl, and skips
        /// rows whose itemcode is not positive. Each item either merges into an existing row with
        /// the same product and barcode, or fills drDtl and appends a new empty row that becomes
        /// the target for the next item. Because drDtl is passed by value, the caller's reference
        /// still points at its original row, and progress is reported only through RemainSameCol
        /// and MoveToNext.
        /// </summary>
        public void blSetAllScanData(DataSet dsPord, drDetail drDtl, bool IsReturn, ref bool RemainSameCol, ref bool MoveToNext, long prevReturnType)
        {
            // Any exception, such as a too-short expiry string, ends the whole loop and is
            // reported; rows already filled and appended stay in the grid.
            try
            {
                // The detail table is captured once so duplicates are searched across the whole
                // grid even after drDtl moves to a newly appended row.
                dtDetail dtD = (dtDetail)drDtl.Table;

                foreach (DataRow dr in dsPord.Tables[0].Rows)
                {
                    // Reset per scanned item so a barcode or lot matched for one item never
                    // carries into the next.
                    long lBarcode = 0;
                    long lLot = 0;
                    if (BrironexConvert.ToInt64(dr["itemcode"]) > 0)
                    {
                        // MinValue marks that no expiry was parsed; it is tested before the expiry
                        // filter and before ExpiryDate is written.
                        DateTime dtExp = DateTime.MinValue;
                        object oBatch = dr["Batch"];
                        object oExpiry = dr["Expiry"];
                        object oMRP = dr["MRP"];
                        object oBarcode = dr["Barcode"];
                        // The return type is set before the product is loaded, so
                        // SetAfterChangeRtnType runs with the row already carrying it.
                        if (prevReturnType > 0)
                        {
                            drDtl["ReturnTypeID"] = prevReturnType;
                            SetAfterChangeRtnType(drDtl, IsReturn);
                        }
                        drDtl["FKProdID"] = BrironexConvert.ToInt64(dr["itemcode"]);
                        // With an empty barcode the product is looked up by the FKProdID just set;
                        // the steps that follow read the product and batch tables this leaves in
                        // dsProduct.
                        blGetProductDetails("", drDtl, IsReturn);
                        if (dsProduct.Product.Count > 0)
                        {
                            // Only the first product row decides whether expiry applies; if none
                            // came back, the row keeps its previous flag.
                            drDtl["IsExpiryApplied"] = dsProduct.Product[0].IsExpiryApplied;
                        }
                        if (BrironexConvert.ToBoolean(drDtl["IsExpiryApplied"]))
                        {
                            // The expiry text is read as month in characters 0-1 and year in
                            // characters 3-6, so "07/2025" gives year 2025, month 07. Shorter
                            // strings make Substring throw, which ends the scan through the catch
                            // block.
                            string spS = BrironexConvert.ToString(oExpiry);
                            if (spS != "")
                            {
                                // The day comes from the ExpiryDay setting: "15th" turns the
                                // example above into 2025/07/15.
                                if (SystemClass.General.objSystemDef.ExpiryDay == "15th")
                                {
                                    dtExp = BrironexConvert.ToDateTime(spS.Substring(3, 4) + "/" + spS.Substring(0, 2) + "/15");
                                }
                                else if (SystemClass.General.objSystemDef.ExpiryDay == "Last")
                                {
                                    // "Last" takes the first of the month, adds a month and steps
                                    // back a day, so "02/2024" becomes 2024/03/01 minus one day,
                                    // 2024/02/29, covering month lengths and leap years.
                                    DateTime dt2 = BrironexConvert.ToDateTime(spS.Substring(3, 4) + "/" + spS.Substring(0, 2) + "/01");
                                    dt2 = dt2.AddMonths(1);
                                    dtExp = dt2.AddDays(-1);
                                }
                                else
                                {
                                    // Any other setting uses the first day of the month.
                                    dtExp = BrironexConvert.ToDateTime(spS.Substring(3, 4) + "/" + spS.Substring(0, 2) + "/01");
                                }
                            }
                        }
                        if (dsProduct.Batch.Rows.Count > 0)
                        {
                            DataRow[] drB;
                            // A positive scanned barcode alone selects the batch; Batch and MRP
                            // are consulted only when no barcode came in.
                            if (BrironexConvert.ToInt64(oBarcode) > 0)
                            {
                                drB = dsProduct.Batch.Select("Barcode=" + oBarcode);
                            }
                            else
                            {
                                if (BrironexConvert.ToBoolean(drDtl["IsExpiryApplied"]) && dtExp != DateTime.MinValue)
                                {
                                    // Matching adds the expiry date only when expiry applies and a
                                    // date was parsed; the date goes into the filter as DateTime
                                    // text.
                                    drB = dsProduct.Batch.Select("Batch='" + dr["Batch"] + "' And MRP=" + dr["MRP"] + " And ExpiryDate='" + dtExp.Date + "'");
                                }
                                else
                                {
                                    drB = dsProduct.Batch.Select("Batch='" + dr["Batch"] + "' And MRP=" + dr["MRP"]);
                                }
                                // If the stricter match finds nothing, the batch name alone is
                                // tried, so a differing MRP or expiry still finds a lot.
                                if (drB.Length == 0)
                                {
                                    drB = dsProduct.Batch.Select("Batch='" + dr["Batch"] + "'");
                                }
                            }
                            if (drB.Length > 0)
                            {
                                // The first matching batch row wins; its barcode and lot go to the
                                // detail row and to the locals used by the checks below.
                                drDtl["Barcode"] = lBarcode = BrironexConvert.ToInt64(drB[0]["Barcode"]);
                                drDtl["FKLotID"] = lLot = BrironexConvert.ToInt64(drB[0]["PKLotID"]);
                            }
                            // A barcode without a lot triggers a second product load by barcode,
                            // with FKProdID cleared for the call and restored afterwards from the
                            // scanned itemcode.
                            if (lLot == 0 && lBarcode > 0)
                            {
                                drDtl["FKProdID"] = 0;
                                blGetProductDetails(lBarcode.ToString(), drDtl, IsReturn);
                                drDtl["FKProdID"] = BrironexConvert.ToInt64(dr["itemcode"]);
                            }
                        }
                        // Another row with a different SrNo, the same product and barcode, and
                        // ModeForm 0 means this item is already in the grid.
                        drDetail[] _drSelected = dtD.GetSelectedRows("FKProdID=" + drDtl["FKProdID"] + " And Barcode=" + drDtl["Barcode"]
                                                                    + " And ModeForm=0 And SrNo<>" + drDtl["SrNo"]);
                        if (_drSelected.Length > 0)
                        {
                            decimal dQty = 0;
                            string sMsg = "";
                            // blSetQtyOnScan updates quantity against the existing row and may set
                            // MoveToNext and a message; the returned row and message are not used
                            // here.
                            DataRow dr1 = blSetQtyOnScan(TranType, ref dQty, _drSelected[0], drDtl, ref MoveToNext, ref sMsg);
                            // When moving on is requested and ProdListOptOn is not 'A', a new
                            // empty row becomes the target; otherwise the current row is emptied
                            // of product, barcode and lot so it can take the next scan.
                            if (MoveToNext && objSystemDef.ProdListOptOn != 'A')
                            {
                                drDetail dr2 = drDtl.dtDetail.GetNewRow();
                                drDtl.Table.Rows.Add(dr2);
                                drDtl = dr2;
                            }
                            else
                            {
                                drDtl["FKProdID"] = 0;
                                drDtl["Barcode"] = 0;
                                drDtl["FKLotID"] = 0;
                            }
                            RemainSameCol = true;
                        }
                        else
                        {
                            // DefQty on the first header row decides whether Qty is forced to 1;
                            // when DefQty is true, Qty is left as it is.
                            if (!BrironexConvert.ToBoolean(((drTransaction)drDtl.dtDetail.DataSet.Tables[0].Rows[0]).DefQty))
                            {
                                drDtl["Qty"] = 1;
                            }
                            // Fills the remaining product fields for the chosen lot, which is 0
                            // when no batch matched.
                            blSetProductDetails(drDtl, IsReturn, BrironexConvert.ToInt64(drDtl["FKLotID"]), true, false, "", false, true, false);
                            if (TranAlias == "SRTN" || TranAlias == "SCRN")
                            {
                                // For these return aliases the barcode is set back to the one
                                // matched from the batch table, which is 0 when no batch matched.
                                drDtl["Barcode"] = lBarcode;
                            }
                            // For stock flag 'I' the scanned batch and MRP, and the expiry if
                            // parsed, go to both stored and print fields, overriding what the
                            // product load supplied.
                            if (BrironexConvert.ToChar(drDtl["StockFlag"]) == 'I')
                            {
                                drDtl["Batch"] = drDtl["BatchToPrint"] = oBatch;
                                drDtl["MRP"] = drDtl["MRPToPrint"] = oMRP;

                                if (dtExp != DateTime.MinValue)
                                {
                                    drDtl["ExpiryDate"] = dtExp;
                                }
                            }

                            // Return and note types try to link the line to an earlier invoice;
                            // sales types for the walk-in customer hit the empty branch and skip
                            // this.
                            if (TranAlias == "SCRN" || TranAlias == "SDRN" || TranAlias == "SRTN" || TranAlias == "PCRN" || TranAlias == "PDRN" || TranAlias == "PRTN")
                            {
                                if ((TranAlias == "SCRN" || TranAlias == "SDRN" || TranAlias == "SRTN") && dsInvoice.Transaction[0].FKPartyID == objSystemDef.WalkInCustomer)
                                {

                                }
                                else
                                {
                                    // The invoice search uses the lot when known, otherwise the
                                    // batch name, and the first invoice returned is applied to the
                                    // row.
                                    if (BrironexConvert.ToInt64(drDtl["FKLotID"]) > 0)
                                    {
                                        blGetInvoice(dsInvoiceList, null, (long)drDtl["FKProdID"], "", BrironexConvert.ToInt64(drDtl["FKLotID"]));
                                    }
                                    else
                                    {
                                        blGetInvoice(dsInvoiceList, null, (long)drDtl["FKProdID"], "", 0, BrironexConvert.ToString(drDtl["Batch"]));
                                    }
                                    if (dsInvoiceList.Tables[0].Rows.Count > 0)
                                    {
                                        blSetAutoInvoiceDetails(BrironexConvert.ToString(dsInvoiceList.Tables[0].Rows[0]["InvoiceNo"]), drDtl);
                                    }
                                }
                            }

                            // After a new line is filled, an empty row is appended for the next
                            // scanned item and MoveToNext tells the caller to advance.
                            drDetail dr2 = drDtl.dtDetail.GetNewRow();
                            drDtl.Table.Rows.Add(dr2);
                            drDtl = dr2;
                            MoveToNext = true;
                        }
                        // Totals are recalculated after each item, so they stay current even if a
                        // later item throws.
                        blSetTotalForGrid();
                    }
                }
            }
            catch (Exception ex)
            {
                SystemClass.MessageClass.ErrorHandling(100, ex, true, ex.Message, "ucDetail_SetAllScanData");
            }
        }
        /// <summary>
        /// Builds the share payload from the first row of ds's first table and the file at Path,
        /// posts it, and returns what UploadData returns: the share URL, exception text or an empty
        /// string. The file is read whole into memory and sent as base64 typed as PDF.
        /// </summary>
        public string blGetDocumentLink(DataSet ds,string Path,string Transaction)
        {
            byte[] bytes = File.ReadAllBytes(Path);
            string base64String = System.Convert.ToBase64String(bytes);

            Link objLink = new Link();
            // The link id is the encryption of registration number, branch number, series id and
            // invoice id joined without separators, with every "/" removed from the encrypted
            // text.
            objLink.ShareLinkID = AESEncryption.Encrypt(objblGeneral.objSystemDef.RegSrNo.ToString()+ objblGeneral.objSystemDef.BranchNo.ToString()
                                                        +ds.Tables[0].Rows[0]["FKSeriesID"].ToString()+ds.Tables[0].Rows[0]["PKInvID"].ToString())
                                                        .Replace("/", "");

            objLink.transactionDetails = new TransactionDetails();
            objLink.transactionDetails.transactionType = Transaction;
            objLink.transactionDetails.supplyType = "";
            // The entry number sent is the series text followed directly by the entry number.
            objLink.transactionDetails.EntryNo = ds.Tables[0].Rows[0]["Series"].ToString()+ ds.Tables[0].Rows[0]["EntryNo"].ToString();
            objLink.transactionDetails.EntryDate = BrironexConvert.ToDateTime(ds.Tables[0].Rows[0]["EntryDate"]).ToString("dd/MM/yyyy");
            objLink.transactionDetails.CurrencyCode = "INR";
            // Amounts pass through a two-decimal string and back, so 1234.5 is sent as 1234.50 and
            // longer fractions are rounded to two places.
            objLink.transactionDetails.totalTaxAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(ds.Tables[0].Rows[0]["TaxAmt"]).ToString("0.00"));
            objLink.transactionDetails.totalAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(ds.Tables[0].Rows[0]["NetAmt"]).ToString("0.00"));


            objLink.transactionDetails.documentDetails = new DocumentDetails();
            objLink.transactionDetails.documentDetails.documentType = "application/pdf;base64";
            objLink.transactionDetails.documentDetails.document = base64String;

            DataSet dsReportHeader = objblGeneral.blGetReportsHeader();
            objLink.sender = new Sender();
            objLink.sender.companyName = BrironexConvert.ToString(dsReportHeader.Tables[0].Rows[0]["CompanyName"]);
            if (BrironexConvert.ToString(SystemClass.General.objSystemDef.LicenseNoForPAN).Length > 0)
            {
                // The PAN column name is the LicenseNoForPAN setting with "License " replaced by
                // "Lic", so "License No1" reads column "LicNo1"; with an empty setting, PAN stays
                // unset.
                objLink.sender.pan = BrironexConvert.ToString(dsReportHeader.Tables[0].Rows[0][BrironexConvert.ToString(SystemClass.General.objSystemDef.LicenseNoForPAN).Replace("License ", "Lic")]);
            }
            objLink.sender.gstin = BrironexConvert.ToString(dsReportHeader.Tables[0].Rows[0]["GSTNO"]);
            objLink.sender.logoImage = "";
            objLink.sender.phone = BrironexConvert.ToString(dsReportHeader.Tables[0].Rows[0]["Contact1"]);
            objLink.sender.email = BrironexConvert.ToString(dsReportHeader.Tables[0].Rows[0]["CompanyEmail"]);
            objLink.sender.whatsapp = BrironexConvert.ToString(dsReportHeader.Tables[0].Rows[0]["Contact2"]);
            objLink.sender.Website = BrironexConvert.ToString(dsReportHeader.Tables[0].Rows[0]["CompanyWebsite"]);


            objLink.sender.address = new Address();
            objLink.sender.address.fullAddress = BrironexConvert.ToString(dsReportHeader.Tables[0].Rows[0]["CompanyAdd"]).Trim();
            objLink.sender.address.pincode = BrironexConvert.ToString(dsReportHeader.Tables[0].Rows[0]["CompanyPincode"]);
            objLink.sender.address.city = BrironexConvert.ToString(dsReportHeader.Tables[0].Rows[0]["CompanyStation"]);
            objLink.sender.address.state = BrironexConvert.ToString(dsReportHeader.Tables[0].Rows[0]["CompanyState"]);
            objLink.sender.address.country = BrironexConvert.ToString(dsReportHeader.Tables[0].Rows[0]["CompanyCountry"]);





            objLink.receiver = new Receiver();
            objLink.receiver.CompanyName = BrironexConvert.ToString(ds.Tables[0].Rows[0]["Party"]);
            objLink.receiver.ContactPerson = BrironexConvert.ToString(ds.Tables[0].Rows[0]["Contact"]);
            objLink.receiver.gstin = BrironexConvert.ToString(ds.Tables[0].Rows[0]["PartyGSTNo"]);
            objLink.receiver.phone = BrironexConvert.ToString(ds.Tables[0].Rows[0]["Phone2"]);
            objLink.receiver.email = BrironexConvert.ToString(ds.Tables[0].Rows[0]["Email"]);

            objLink.receiver.address = new Address();
            // Party details are loaded into the shared dsParty set only for a positive party id,
            // for the transaction's location and entry date.
            if (BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["FKPartyID"]) > 0)
            {
                blGetPartyDtl(dsParty, BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["FKPartyID"]), BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["FKLocationID"]), BrironexConvert.ToDateTime(ds.Tables[0].Rows[0]["EntryDate"]));
            }
            // With party rows present, address and country come from the party record and PAN from
            // the LicDetail row whose Description equals the setting; otherwise the address comes
            // from the transaction row and country stays unset.
            if (dsParty != null && dsParty.Tables[0].Rows.Count > 0)
            {
                objLink.receiver.address.fullAddress = BrironexConvert.ToString(dsParty.Tables[0].Rows[0]["Address"]);
                if (BrironexConvert.ToString(SystemClass.General.objSystemDef.LicenseNoForPAN).Length > 0)
                {
                    DataRow[] dr = dsParty.Tables["LicDetail"].Select("Description='" + BrironexConvert.ToString(SystemClass.General.objSystemDef.LicenseNoForPAN) + "'");
                    if (dr.Length > 0)
                    {
                        objLink.receiver.pan = BrironexConvert.ToString(dr[0]["No"]);
                    }
                }
                objLink.receiver.address.country = BrironexConvert.ToString(dsParty.Tables[0].Rows[0]["Country"]);
            }
            else
            {
                objLink.receiver.address.fullAddress = BrironexConvert.ToString(ds.Tables[0].Rows[0]["Address"]); ;
            }

            // Pincode, city and state always come from the transaction row, whichever source
            // supplied the street address.
            objLink.receiver.address.pincode = BrironexConvert.ToString(ds.Tables[0].Rows[0]["pincode"]);
            objLink.receiver.address.city = BrironexConvert.ToString(ds.Tables[0].Rows[0]["Station"]).Trim();
            objLink.receiver.address.state = BrironexConvert.ToString(ds.Tables[0].Rows[0]["State"]);



            string jsonString = JsonConvert.SerializeObject(objLink);


            return UploadData("https://docshare-api.example/api/transaction/create", jsonString, "JSON", Path, "POST");
        }
        
        /// <summary>
        /// Posts DataString to URL as JSON with the given method. It returns ShareURL when the
        /// reply's status is "success", the exception text when the call throws, and an empty
        /// string when a reply arrives with any other status. The reply body or exception text is
        /// written to a text file in SWILTemp, replacing its previous content.
        /// </summary>
        public string UploadData(string URL, string DataString, string Datatype , string Path, string MethodType = "POST")
        {
            string jsonPath;

            // The path already ends in ".json", and both the check below and JsonWrite add ".json"
            // again, so the file used is "GetLinkActualProduct.json.json".
            jsonPath = SystemClass.General.gblstrExecutableDir + @"\SWILTemp\GetLinkActualProduct.json";
            // JsonWrite appends, so the old file is deleted first to keep only the latest payload.
            if (File.Exists(jsonPath + ".json"))
            {
                File.Delete(jsonPath + ".json");
            }
            JsonWrite(jsonPath, DataString);

            StreamReader reader;
            LnkResponse resp = new LnkResponse();
            string typ = MethodType;
            string strUploadResponse = "";
            string str1 = "";


            try
            {
                // This setting applies to every later request made in the process, not only this
                // one.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest oHttpRequest = (HttpWebRequest)WebRequest.Create(URL);
                oHttpRequest.ContentType = "application/json";
                oHttpRequest.Method = typ;
                // The timeout is in milliseconds, so 1000000 allows about 16.7 minutes.
                oHttpRequest.Timeout = 1000000;

                // The length is taken from these bytes, not from the string.
                byte[] bytes = Encoding.UTF8.GetBytes(DataString);

                // Set Request's ContentLength property
                oHttpRequest.ContentLength = bytes.Length;

                // write the body of the request
                Stream oStream = oHttpRequest.GetRequestStream();
                oStream.Write(bytes, 0, bytes.Length);

                // GetResponse throws for error HTTP status codes, so those replies land in the
                // catch block with their text kept in str1.
                WebResponse oHttpResponse = oHttpRequest.GetResponse();
                reader = new StreamReader(oHttpResponse.GetResponseStream());

                string strJSON = reader.ReadToEnd();
                reader.Close();
                oStream.Close();
                resp = JsonConvert.DeserializeObject<LnkResponse>(strJSON);
                strUploadResponse = strUploadResponse + "\n" + strJSON;

            }
            catch (Exception ex)
            {
                str1 = ex.ToString();
                strUploadResponse = strUploadResponse + "\n" + ex.ToString();
            }
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + @"\SWILTemp\LinkResonse.txt", strUploadResponse);
            // resp is replaced only when a reply is parsed; after an exception, the LnkResponse
            // created above is the one tested.
            if (resp.status == "success")
                return resp.ShareURL;
            else
                return str1;
        }
        /// <summary>
        /// Appends str plus a line break to FileName with ".json" added, creating the file if
        /// needed.
        /// </summary>
        public void JsonWrite(string FileName, string str)
        {
            //Pass the filepath and filename to the StreamWriter Constructor 
            FileName = FileName + ".json";
            TextWriter tsw = new StreamWriter(FileName, true);
            //Write a line of text 
            tsw.WriteLine(str);
            //Close the file 
            tsw.Close();
        }

        /// <summary>
        /// Returns a TransactionModel as object, loaded in edit mode for a positive PKID and
        /// started in add mode otherwise. The setup calls after the branch run in order:
        /// SetTransFromSysDef and SetTempTrans read ExtProperties filled by SetExtProperties.
        /// </summary>
        public virtual object blGetData(long FKSeriesID, long PKID)
        {
            TransactionModel Trans = new TransactionModel();
            if (PKID > 0)
            {
                Trans.ModeForm = (int)SystemClass.General.FormMode.Edit;
                // The three-argument overload fills dsInvoice, which the following steps read; its
                // XML is then logged under "blGetData_Testing".
                blGetData(FKSeriesID, PKID, SystemClass.General.FormMode.Edit);
                SystemClass.GlobalError.ErrorHandling(100, null, false, dsInvoice.GetXml(), "blGetData_Testing");
                if (dsInvoice.Transaction.Count > 0)
                {
                    // Series info is loaded only when the transaction was found.
                    blGetSetSeriesInfo(FKSeriesID);
                }
                // After SetTableDetails copies the loaded data into Trans, the first detail line's
                // excise type becomes the header's; SetTempTrans later copies it into the template
                // line.
                SetTableDetails(ref Trans);
                if (Trans.TransDetail.Count > 0)
                {
                    Trans.ExciseType = Trans.TransDetail[0].ExciseType;
                }
                // The party balance is fetched only when a party-detail procedure name is set, and
                // read from the third table when it has rows.
                if (!string.IsNullOrEmpty(GetPartyDetailSP))
                {
                    blGetPartyDtl(dsParty, Trans.FKPartyID, Trans.FKLocationID);
                    if (dsParty != null && dsParty.Tables.Count > 2 && dsParty.Tables[2].Rows.Count > 0)
                    {
                        // The balance shows its absolute value rounded by AmountRoundOfFactor plus
                        // a side: for sales a non-negative balance is " Dr", for other types "
                        // Cr", so -250 shows "250 Cr" on a sale and "250 Dr" otherwise.
                        if (Trans.ExtProperties.TranType == "S")
                            Trans.CurrentBal = BrironexConvert.ToString(BrironexConvert.Round(Math.Abs(BrironexConvert.ToDecimal(dsParty.Tables[2].Rows[0]["CurrentBal"])), Trans.AmountRoundOfFactor)) + (BrironexConvert.ToDecimal(dsParty.Tables[2].Rows[0]["CurrentBal"]) >= 0 ? " Dr" : " Cr");
                        else
                            Trans.CurrentBal = BrironexConvert.ToString(BrironexConvert.Round(Math.Abs(BrironexConvert.ToDecimal(dsParty.Tables[2].Rows[0]["CurrentBal"])), Trans.AmountRoundOfFactor)) + (BrironexConvert.ToDecimal(dsParty.Tables[2].Rows[0]["CurrentBal"]) >= 0 ? " Cr" : " Dr");
                    }
                }
            }
            else
            {
                // A new transaction is stamped with the current time, today's date as entry date
                // and the logged-in user.
                Trans.CreationDate = System.DateTime.Now;
                Trans.CreatedByUser = objSystemDef.UserName;
                Trans.FKUserID = objSystemDef.UserID;
                Trans.ModeForm = (int)SystemClass.General.FormMode.Add;
                Trans.EntryDate = System.DateTime.Now.Date;
            }
            SetExtProperties(Trans.ExtProperties);
            SetTransFromSysDef(Trans);
            SetTempTrans(Trans);
            SetDefaultButtons(Trans.EditRights, Trans.ModeForm);
            string sFormHeading = Trans.FormHeading;
            // The heading goes through a local because a property cannot be passed by ref;
            // SetUserRights may change it and the result is written back.
            SetUserRights(Trans.ExtProperties, Trans.EditRights, Trans.ModeForm, Trans.TrnStatus, Trans.DraftMode, Trans.PKID, ref sFormHeading);
            Trans.FormHeading = sFormHeading;
            Trans.PrintReportName = SetPrintFormatFileName(Trans.FKSeriesID);
            SetScheduleTran(Trans);
            // The finished model is logged as JSON before it is returned.
            SystemClass.GlobalError.ErrorHandling(100, null, false, Newtonsoft.Json.JsonConvert.SerializeObject(Trans), "blGetData_Testing");
            return Trans;
        }
        /// <summary>
        /// Copies system settings into the model; which edit permissions apply depends on whether
        /// the alias falls in the purchase list, the sales list or neither.
        /// </summary>
        protected void SetTransFromSysDef(TransactionModel Trans)
        {
            Trans.isDateEditable = objSystemDef.EditDate;
            Trans.UploadImageHeight = objSystemDef.UploadImageHeight;
            Trans.UploadImageWidth = objSystemDef.UploadImageWidth;
            Trans.RestSeries = objSystemDef.RestrictedSeries;
            Trans.DefSeries = objSystemDef.DefaultSeries;
            Trans.AmountRoundOfFactor = objSystemDef.AmountRoundOfFactor;
            Trans.FKWalkInID = objSystemDef.WalkInCustomer;
            string strPurAlias = "PINV, PRTN, PORD, PDRN, PCRN, PPSL";
            string strSaleAlias = "SINV, SPSL, SCRN, SDRN, SRTN, SORD";
            // Contains matches substrings of the comma-separated list, so "PRTN" matches, and so
            // would any fragment of the list, including an empty alias.
            if (strPurAlias.Contains(Trans.ExtProperties.TranAlias))
            {
                Trans.EditDate = objSystemDef.EditPurDateForPur;
                Trans.EditDiscAllow = objSystemDef.EditDiscForPur;
                Trans.EditRateAllow = objSystemDef.EditPurRateForPur;
                Trans.EditPayMode = objSystemDef.EditPurchasePayMode;
                Trans.AllowProdSelection = objSystemDef.AllowProdSelInPurRtn;
                // Purchase types always allow editing MRP, cash discount, batch and colour,
                // whatever the settings say.
                Trans.EditMRP = true;
                Trans.EditCashDisc = true;
                Trans.EditableBatch = true;
                Trans.EditableColor = true;
            }
            else if (strSaleAlias.Contains(Trans.ExtProperties.TranAlias))
            {
                Trans.EditDate = objSystemDef.EditDate;
                Trans.EditDiscAllow = objSystemDef.EditDisc;
                Trans.EditRateAllow = objSystemDef.EditRate;
                Trans.EditPayMode = objSystemDef.EditSalesPayMode;
                Trans.AllowProdSelection = objSystemDef.AllowProdSelection;
                Trans.EditMRP = objSystemDef.EditMRP;
                Trans.EditCashDisc = objSystemDef.EditCashDisc;
                Trans.EditableBatch = objSystemDef.EditableBatch;
                Trans.EditableColor = objSystemDef.EditableColour;
                // Only sales types set EditNoAlias, ReduceDiscFreeQty and EditPromoProdQty; the
                // other branches leave their existing values.
                Trans.EditNoAlias = objSystemDef.EditNoAlias;
                Trans.ReduceDiscFreeQty = objSystemDef.ReduceDiscFreeQty;
                Trans.EditPromoProdQty = objSystemDef.EditPromoProdQty;

            }
            else
            {
                // Types in neither list get every edit permission.
                Trans.EditDate = true;
                Trans.EditDiscAllow = true;
                Trans.EditRateAllow = true;
                Trans.EditPayMode = true;
                Trans.AllowProdSelection = true;
                Trans.EditMRP = true;
                Trans.EditCashDisc = true;
                Trans.EditableBatch = true;
                Trans.EditableColor = true;
            }

        }
        /// <summary>
        /// Prepares the template detail line with location, stock flag, excise type and fixed
        /// scheme and tax codes.
        /// </summary>
        protected void SetTempTrans(TransactionModel Trans)
        {
            Trans.TempTransDetail.FKLocationID = Trans.FKLocationID;
            Trans.TempTransDetail.StockFlag = Trans.ExtProperties.StockFlag;
            Trans.TempTransDetail.SchemeDiscType = "R";
            // The description joins the home currency name with fixed text, so a currency named
            // Rupee gives "Rupee/Unit Before Trade Disc.".
            Trans.TempTransDetail.SchemeDiscTypeDesc = objSystemDef.HomeCurrencyName + "/Unit Before Trade Disc.";
            Trans.TempTransDetail.TaxCalcMethod = "T";
            Trans.TempTransDetail.ExciseType = Trans.ExciseType;
            Trans.TempTransDetail.Remarks = "";
            Trans.TempTransDetail.RowIndex = -2;
            // SDRN and PCRN default to the price-difference return type; every other alias
            // defaults to saleable.
            if (Trans.ExtProperties.TranAlias == "SDRN" || Trans.ExtProperties.TranAlias == "PCRN")
            {
                Trans.TempTransDetail.ReturnTypeID = objReturnTypes.PriceDiffID;
                Trans.TempTransDetail.ReturnType = objReturnTypes.PriceDiff;
            }
            else
            {
                Trans.TempTransDetail.ReturnTypeID = objReturnTypes.SaleableID;
                Trans.TempTransDetail.ReturnType = objReturnTypes.Saleable;
            }
        }
    }
}
