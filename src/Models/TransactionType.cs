/*
 * A lookup row that names a transaction type, referenced by Transaction.TransactionTypeID.
 */
namespace Portfolio.Models
{
    public class TransactionType
    {
        public int TransactionTypeID { get; set; }
        public string Name { get; set; }
    }
}
