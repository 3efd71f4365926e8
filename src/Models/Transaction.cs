/*
 * A trade record: an amount and price of a crypto currency in a real currency on a date, linked by
 * ID to its fee, type and portfolio.
 */
using System;

namespace Portfolio.Models
{
    public class Transaction
    {
        public int TransactionID { get; set; }
        public int CryptoCurrencyID { get; set; }
        public int RealCurrencyID { get; set; }
        public DateTime Date { get; set; }
        public decimal Amount { get; set; }
        public decimal Price { get; set; }
        public int FeeID { get; set; }
        public string Note { get; set; }
        public int TransactionTypeID { get; set; }
        public int PortfolioID { get; set; }
    }
}
