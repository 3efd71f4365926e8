/*
 * Runs each database operation of the app as a PostgreSQL routine call through Dapper over Npgsql,
 * with one static method per operation. Each method builds a new connection from a fixed
 * connection string and lets Dapper open it for a single call. The connection is disposed at the
 * end of the method's using block, so no connection or transaction is shared between calls.
 * Routines are named with a dbo. prefix and called as stored procedures, which relies on the
 * Npgsql switch set in Startup. Lookups return the first row or a default, and lists return all
 * rows.
 */
using Dapper;
using SqlConnection = Npgsql.NpgsqlConnection;
using Portfolio.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Portfolio.Services
{
	/// <summary>
	/// DbService Class
	/// </summary>
	public class DBService
	{
		/// <summary>
		/// Returns an unopened connection; Dapper opens a closed connection before running a
		/// command and closes it afterwards.
		/// </summary>
		private static SqlConnection OpenSqlConnection() => new SqlConnection(GetConnectionString());

		/// <summary>
		/// Gets the database connection string.
		/// </summary>
		/// <returns>Connection String.</returns>
		private static string GetConnectionString()
		{
			return "Host=localhost; Database=portfoliodb; Username=portfolio; Password=portfolio;";
		}

		#region User

		public static void UserInsert(string email, string password)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				// Email and Password become named parameters, taken from the anonymous object's
				// property names.
				sql.Execute("dbo.ProcUserInsert", new { Email = email, Password = password }, commandType: CommandType.StoredProcedure);
			}
		}

		public static UserModel User(string email)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				// Returns null when no row matches the email.
				return sql.Query<UserModel>("dbo.ProcUser", new { Email = email }, commandType: CommandType.StoredProcedure).FirstOrDefault();
			}
		}

		public static void UserSetSession(int userID, string session)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				sql.Execute("dbo.ProcSessionUpdate", new { UserID = userID, SessionKey = session }, commandType: CommandType.StoredProcedure);
			}
		}

		public static int? UserSessionCheck(int userID, string session)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				// Yields null when the procedure returns no row, and otherwise the first row's
				// value.
				return sql.Query<int?>("dbo.ProcUserSession", new { UserID = userID, SessionKey = session }, commandType: CommandType.StoredProcedure).FirstOrDefault();
			}
		}

		#endregion User

		#region Portfolio

		public static List<PortfolioModel> Portfolios(int userID)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				// Returns an empty list, never null, when the user has no portfolios.
				return sql.Query<PortfolioModel>("dbo.ProcPortfolios", new { UserID = userID }, commandType: CommandType.StoredProcedure).ToList();
			}
		}

		#endregion Portfolio

		#region Currency

		public static List<Currency> Currencies()
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				return sql.Query<Currency>("dbo.ProcCurrencies", commandType: CommandType.StoredProcedure).ToList();
			}
		}

		#endregion Currency

		#region TransactionType

		public static List<TransactionType> TransactionTypes()
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				return sql.Query<TransactionType>("dbo.ProcTransactionTypes", commandType: CommandType.StoredProcedure).ToList();
			}
		}

		#endregion TransactionType

		#region Fee

		public static int FeeInsert(Fee fee)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				// Only CurrencyID and Price are sent; the result is the first column of the first
				// row, or 0 when no row comes back.
				return sql.Query<int>("dbo.ProcFeeInsert", new { CurrencyID = fee.CurrencyID, Price = fee.Price }, commandType: CommandType.StoredProcedure).FirstOrDefault();
			}
		}

		public static void FeeUpdate(Fee fee)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				// The whole Fee object is passed, so each of its readable public properties
				// becomes a named parameter.
				sql.Execute("dbo.ProcFeeUpdate", fee, commandType: CommandType.StoredProcedure);
			}
		}

		public static Fee Fee(int feeID)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				// Returns null when no fee has that ID.
				return sql.Query<Fee>("dbo.ProcFee", new { FeeID = feeID }, commandType: CommandType.StoredProcedure).FirstOrDefault();
			}
		}

		#endregion Fee

		#region Transaction

		public static int TransactionInsert(Transaction transaction)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				// TransactionID is left out here, unlike TransactionUpdate, which also sends it.
				return sql.Query<int>("dbo.ProcTransactionInsert", new
				{
					PortfolioID = transaction.PortfolioID,
					CryptoCurrencyID = transaction.CryptoCurrencyID,
					Note = transaction.Note,
					RealCurrencyID = transaction.RealCurrencyID,
					Amount = transaction.Amount,
					Price = transaction.Price,
					TransactionTypeID = transaction.TransactionTypeID,
					FeeID = transaction.FeeID,
					Date = transaction.Date
				}, commandType: CommandType.StoredProcedure).FirstOrDefault();
			}
		}

		public static void TransactionUpdate(Transaction transaction)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				// Sends the same nine fields as TransactionInsert, plus TransactionID.
				sql.Execute("dbo.ProcTransactionUpdate", new
				{
					PortfolioID = transaction.PortfolioID,
					CryptoCurrencyID = transaction.CryptoCurrencyID,
					Note = transaction.Note,
					RealCurrencyID = transaction.RealCurrencyID,
					Amount = transaction.Amount,
					Price = transaction.Price,
					TransactionTypeID = transaction.TransactionTypeID,
					FeeID = transaction.FeeID,
					Date = transaction.Date,
					TransactionID = transaction.TransactionID
				}, commandType: CommandType.StoredProcedure);
			}
		}

		public static void TransactionDelete(int transactionID)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				sql.Execute("dbo.ProcTransactionDelete", new { TransactionID = transactionID }, commandType: CommandType.StoredProcedure);
			}
		}

		public static List<TransactionModel> Transactions(int portfolioID)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				// Rows map onto TransactionModel by column name, matching property names
				// case-insensitively.
				return sql.Query<TransactionModel>("dbo.ProcTransactions", new { PortfolioID = portfolioID }, commandType: CommandType.StoredProcedure).ToList();
			}
		}

		#endregion Transaction

		#region Portfolio

		public static int PortfolioInsert(PortfolioModel portfolio, int userID)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				// The user ID comes as a separate argument rather than from the model; returns the
				// first value of the first row, or 0 if there is none.
				return sql.Query<int>("dbo.ProcPortfolioInsert", new { Name = portfolio.Name, Note = portfolio.Note, UserID = userID }, commandType: CommandType.StoredProcedure).FirstOrDefault();
			}
		}

		public static void PortfolioUpdate(PortfolioModel portfolio)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				// As in FeeUpdate, each readable public property of the model is sent as a
				// parameter.
				sql.Execute("dbo.ProcPortfolioUpdate", portfolio, commandType: CommandType.StoredProcedure);
			}
		}

		public static void PortfolioDelete(int portfolioID)
		{
			using (SqlConnection sql = OpenSqlConnection())
			{
				sql.Execute("dbo.ProcPortfolioDelete", new { PortfolioID = portfolioID }, commandType: CommandType.StoredProcedure);
			}
		}

		#endregion Portfolio
	}
}
