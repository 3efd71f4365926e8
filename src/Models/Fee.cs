/*
 * A fee amount, identified by FeeID, in the currency given by CurrencyID.
 */
namespace Portfolio.Models
{
    public class Fee
    {
        public int FeeID { get; set; }
        public int CurrencyID { get; set; }
        public decimal Price { get; set; }
    }
}
