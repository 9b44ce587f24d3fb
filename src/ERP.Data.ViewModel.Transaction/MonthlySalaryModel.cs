/*
 * Holds one monthly salary entry for a form: the header fields, the month's pay figures, the
 * salary heads and the employee's advances, plus the shared settings and rights objects. Every
 * nested object and list is created at construction, so a new model can be filled or read without
 * null checks until something assigns null.
 */
using System;
using System.Collections.Generic;

namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>
    /// Form model of a monthly salary: the header (filled from the header table's JSON) with the
    /// month's pay, its salary heads, the employee's advances and the form settings.
    /// </summary>
    public class MonthlySalaryModel
    {
        public long PKID { get; set; }
        public long PKInvID { get; set; }
        public long FKSeriesID { get; set; }
        public long FKUserID { get; set; }
        public long FKSalesPerID { get; set; }
        public DateTime EntryDate { get; set; }
        public DateTime CreationDate { get; set; }
        public string CreatedByUser { get; set; }
        public long FKMonthID { get; set; }
        public long SalYear { get; set; }
        public decimal SalCTC { get; set; }
        public decimal BasicSal { get; set; }
        public decimal BasicPayable { get; set; }
        public decimal WorkingDays { get; set; }
        public decimal GrossSalary { get; set; }
        public decimal DeductAmount { get; set; }
        public decimal NetSalary { get; set; }
        public string TrnStatus { get; set; }
        public bool DraftMode { get; set; }
        public int ModeForm { get; set; }
        /// <summary>
        /// isDateEditable and EditDate are separate flags, and nothing in this class links them.
        /// </summary>
        public bool isDateEditable { get; set; }
        public bool EditDate { get; set; }
        public string FormHeading { get; set; }
        public string PrintReportName { get; set; }
        public int UploadImageHeight { get; set; }
        public int UploadImageWidth { get; set; }
        public string RestSeries { get; set; }
        public string DefSeries { get; set; }
        public ExtendedProperties ExtProperties { get; set; } = new ExtendedProperties();
        public EditRights EditRights { get; set; } = new EditRights();
        /// <summary>
        /// TransDetail holds one MonthlySalaryDetailModel per salary head. EmpAdvanceDtl holds the
        /// advances, each with the amount deducted this month.
        /// </summary>
        public List<MonthlySalaryDetailModel> TransDetail { get; set; } = new List<MonthlySalaryDetailModel>();
        public List<EmpAdvanceDtl> EmpAdvanceDtl { get; set; } = new List<EmpAdvanceDtl>();
    }
}
