/*
 * Carries one customer's details as auto-properties with no logic: strings start null, the three
 * flags start false and the minimum amount starts at zero until a caller sets them.
 */
namespace BL.Utilities
{
    /// <summary>
    /// A customer (chemist) as the order hub takes it in its upload of customers.
    /// </summary>
    public class Companion
    {
        public string CompanionCode { get; set; }
        public string CompanionId { get; set; }
        public string CompanionName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Area { get; set; }
        public string Pincode { get; set; }
        public string Phone { get; set; }
        public string Cell { get; set; }
        public string Email { get; set; }
        public string Keyperson { get; set; }
        public string GSTIN { get; set; }
        public string PAN { get; set; }
        /// <summary>
        /// The six numbered DrugLic slots are separate properties rather than a list, so each is
        /// filled by position and any unused slot stays null.
        /// </summary>
        public string DrugLic1 { get; set; }
        public string DrugLic2 { get; set; }
        public string DrugLic3 { get; set; }
        public string DrugLic4 { get; set; }
        public string DrugLic5 { get; set; }
        public string DrugLic6 { get; set; }
        public string FavCode { get; set; }
        public string SalesmanCode { get; set; }
        public bool IsLocked { get; set; }
        public bool IsLockedBilling { get; set; }
        public bool AllowDelivery { get; set; }
        /// <summary>
        /// Held as a decimal so that fractional amounts keep their exact value; it reads as 0 when
        /// never set.
        /// </summary>
        public decimal MinimumOrderingAmount { get; set; }
    }
}
