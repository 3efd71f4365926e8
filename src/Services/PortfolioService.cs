/*
 * Forwards portfolio, transaction, fee, currency and transaction-type operations to the static
 * DBService methods, one call each, and keeps no state of its own. GetPortfolios is the only
 * method that checks the session first. It creates a UserService and returns null when CheckUser
 * rejects the session; otherwise it returns that user's portfolios.
 */
using System.Collections.Generic;
using Portfolio.Data;
using Portfolio.Models;
using System.Net.Http;

namespace Portfolio.Services
{
	public class PortfolioService : IPortfolioService
	{
		public List<PortfolioModel> GetPortfolios(SessionState session)
		{
			var userService = new UserService();

			// A null result means the session failed the check, while an empty list means a valid
			// user with no portfolios.
			if (userService.CheckUser(session))
				return DBService.Portfolios(session.UserID);
			else
				return null;
		}

		#region Currency

		public List<Currency> GetCurrencies()
		{
			return DBService.Currencies();
		}

		#endregion Currency

		#region TransactionType

		public List<TransactionType> GetTransactionTypes()
		{
			return DBService.TransactionTypes();
		}

		#endregion TransactionType

		#region Fee

		public int FeeInsert(Fee fee)
		{
			return DBService.FeeInsert(fee);
		}

		public Fee Fee(int feeID)
		{
			return DBService.Fee(feeID);
		}

		public void FeeUpdate(Fee fee)
		{
			DBService.FeeUpdate(fee);
		}

		#endregion Fee

		#region Transaction

		public int TransactionInsert(Transaction transaction)
		{
			return DBService.TransactionInsert(transaction);
		}

		public void TransactionDelete(int transactionID)
		{
			DBService.TransactionDelete(transactionID);
		}

		public void TransactionUpdate(Transaction transaction)
		{
			DBService.TransactionUpdate(transaction);
		}

		#endregion Transaction

		#region Portfolio

		public int PortfolioInsert(PortfolioModel portfolio, int userID)
		{
			// The owning user is passed in by the caller and forwarded unchanged.
			return DBService.PortfolioInsert(portfolio, userID);
		}

		public void PortfolioDelete(int portfolioID)
		{
			DBService.PortfolioDelete(portfolioID);
		}

		public void PortfolioUpdate(PortfolioModel portfolio)
		{
			DBService.PortfolioUpdate(portfolio);
		}

		public List<TransactionModel> Transactions(int portfolioID)
		{
			return DBService.Transactions(portfolioID);
		}

		#endregion Portfolio
	}
}
