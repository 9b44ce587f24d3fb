/*
 * Plain data classes, with no logic, for a share-link request. Link is the root object: it holds
 * an ID, the transaction details, the sender and the receiver. Sender and Receiver both reuse
 * Address. TransactionDetails carries one attached DocumentDetails.
 */
namespace BL.Main
{
    public class Address
    {
        public string fullAddress { get; set; }
        public string pincode { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        /// <summary>
        /// country is typed as object rather than string, so any value the serializer produces for
        /// it is kept as it arrives.
        /// </summary>
        public object country { get; set; }
    }

    public class DocumentDetails
    {
        public string documentType { get; set; }
        public string document { get; set; }
    }



    public class Receiver
    {
        public string CompanyName { get; set; }
        public string ContactPerson { get; set; }
        public string pan { get; set; }
        public string gstin { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public Address address { get; set; }
    }

    /// <summary>
    /// Root of the request. Each nested part is a reference property and stays null until it is
    /// assigned.
    /// </summary>
    public class Link
    {
        public string ShareLinkID { get; set; }
        public TransactionDetails transactionDetails { get; set; }
        public Sender sender { get; set; }
        public Receiver receiver { get; set; }
    }

    public class Sender
    {
        public string companyName { get; set; }
        public string pan { get; set; }
        public object gstin { get; set; }
        public string logoImage { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string whatsapp { get; set; }
        public object Website { get; set; }
        public Address address { get; set; }
    }
    public class TransactionDetails
    {
        public string transactionType { get; set; }
        public string supplyType { get; set; }
        public string EntryNo { get; set; }
        public string EntryDate { get; set; }
        public string CurrencyCode { get; set; }
        /// <summary>
        /// Both amounts are decimal, so money values keep exact decimal digits.
        /// </summary>
        public decimal totalTaxAmount { get; set; }
        public decimal totalAmount { get; set; }
        public DocumentDetails documentDetails { get; set; }
    }
}
