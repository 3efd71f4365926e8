/*
 * Contract for portfolio storage: reading a user's portfolios, the currencies and the transaction
 * types, and creating, updating and deleting portfolios, transactions and fees.
 */
using System.Collections.Generic;
using Portfolio.Data;
using Portfolio.Models;

namespace Portfolio.Services
{
    /// <summary>
    /// Declared without an access modifier, so it is internal and visible only within its own
    /// assembly.
    /// </summary>
    interface IPortfolioService
    {
        // GET
        public List<PortfolioModel> GetPortfolios(SessionState session);
        public List<Currency> GetCurrencies();
        public List<TransactionType> GetTransactionTypes();
        // Post
        public int FeeInsert(Fee fee);
        public int TransactionInsert(Transaction transaction);
        public void TransactionUpdate(Transaction transaction);
        public void TransactionDelete(int transactionID);
        /// <summary>
        /// Takes the owner's user ID as a separate argument because PortfolioModel has no user
        /// field.
        /// </summary>
        public int PortfolioInsert(PortfolioModel portfolio, int userID);
        public void PortfolioUpdate(PortfolioModel portfolio);
        public void PortfolioDelete(int portfolioID);
        public List<TransactionModel> Transactions(int portfolioID);
        public Fee Fee(int feeID);
        public void FeeUpdate(Fee fee);
    }
}
