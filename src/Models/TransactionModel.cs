/*
 * A transaction with its Fee object attached alongside the inherited FeeID.
 */
namespace Portfolio.Models
{
    public class TransactionModel : Transaction
    {
        public Fee Fee { get; set; }
    }
}
