/*
 * Exercises the user and portfolio services against the database directly, without rendering
 * pages. Each test registers users with fresh emails so runs don't collide. A session counts only
 * while its ID matches the one last stored for that user.
 */
using Microsoft.Extensions.DependencyInjection;
using Portfolio.Data;
using Portfolio.Models;
using Portfolio.Services;
using Xunit;

namespace Portfolio.Tests
{
	public class DatabaseTests
	{
		private readonly IServiceProvider services = TestServices.Provider();

		/// <summary>
		/// Registers a user, stores the given session ID for them and returns the SessionState a
		/// signed-in page would hold.
		/// </summary>
		private SessionState NewUser(string session)
		{
			var users = services.GetRequiredService<IUserService>();
			var email = TestServices.NewEmail();
			users.UserInsert(email, TestServices.Password);
			var user = users.UserByEmail(email);
			users.UpdateSession(user.UserID, session);
			return new SessionState { Email = email, UserID = user.UserID, SessionID = session };
		}

		[Fact]
		public void CheckUser_AcceptsTheStoredSession_AndRefusesAnother()
		{
			var session = NewUser("first");
			var users = services.GetRequiredService<IUserService>();

			Assert.True(users.CheckUser(session));
			// Storing a new session ID invalidates the old one, so a second sign-in makes the
			// first session fail the check.
			users.UpdateSession(session.UserID, "second");
			Assert.False(users.CheckUser(session));
		}

		[Fact]
		public void Portfolios_AreListedForTheirOwnerOnly_AndNotForAWrongSession()
		{
			var portfolios = services.GetRequiredService<IPortfolioService>();
			var owner = NewUser("owner");
			var other = NewUser("other");
			var portfolioID = portfolios.PortfolioInsert(new PortfolioModel { Name = "Vlastní", Note = "poznámka" }, owner.UserID);

			var listed = Assert.Single(portfolios.GetPortfolios(owner));
			Assert.Equal((portfolioID, "Vlastní", "poznámka"), (listed.PortfolioID, listed.Name, listed.Note));
			Assert.Empty(portfolios.GetPortfolios(other));
			// A session whose ID doesn't match gives null, while a valid user with no portfolios
			// gets an empty list.
			Assert.Null(portfolios.GetPortfolios(new SessionState { UserID = owner.UserID, SessionID = "other" }));
		}

		[Fact]
		public void PortfolioDelete_TakesItsTransactionsAndFeesWithIt()
		{
			var portfolios = services.GetRequiredService<IPortfolioService>();
			var owner = NewUser("owner");
			var portfolioID = portfolios.PortfolioInsert(new PortfolioModel { Name = "Smazat" }, owner.UserID);
			var feeID = portfolios.FeeInsert(new Fee { CurrencyID = 2, Price = 25 });
			portfolios.TransactionInsert(new Transaction { PortfolioID = portfolioID, CryptoCurrencyID = 8, RealCurrencyID = 2, Amount = 100, Price = 350, FeeID = feeID, TransactionTypeID = 1, Date = DateTime.Today });

			portfolios.PortfolioDelete(portfolioID);

			Assert.Empty(portfolios.GetPortfolios(owner));
			Assert.Empty(portfolios.Transactions(portfolioID));
			Assert.Null(portfolios.Fee(feeID));
		}
	}
}
