/*
 * Three shapes of portfolio data: the base record, a variant that carries its transactions, and a
 * summary row that pairs original prices and fees with calculated ones.
 */
using System.Collections.Generic;

namespace Portfolio.Models
{
    public class PortfolioModel
    {
        public int PortfolioID { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
    }

    public class PortfolioDTOModel : PortfolioModel
    {
        public List<TransactionModel> Transactions { get; set; }
    }
    public class PortfolioSummaryModel
    {
        public int OriginalCurrencyID { get; set; }
        public decimal OriginalPrice { get; set; }
        public decimal CalculatedPrice { get; set; }
        public int TransactionTypeID { get; set; }

        /// <summary>
        /// Fees keep their own currency ID, which may differ from OriginalCurrencyID, so price and
        /// fee are converted separately.
        /// </summary>
        public int OriginalFeeCurrencyID { get; set; }
        public decimal OriginalFees { get; set; }

        public decimal CalculatedFees { get; set; }
    }
}
