/*
 * Renders the signed-in detail page with bUnit and checks portfolio and transaction edits against
 * what IPortfolioService then returns. It also checks the summary and chart built from the price
 * service. Select 0 picks the display currency and select 1 the portfolio. Most tests insert data
 * through the service, then choose the portfolio again so the page loads it.
 */
using Bunit;
using ChartJs.Blazor;
using ChartJs.Blazor.LineChart;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Portfolio.Data;
using Portfolio.Models;
using Portfolio.Pages;
using Portfolio.Services;
using Xunit;

namespace Portfolio.Tests
{
	public class DetailTests
	{
		private static readonly string Yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");

		/// <summary>
		/// Renders Detail for a signed-in user with one portfolio, chosen in the page's select.
		/// </summary>
		private static (IRenderedComponent<Detail> page, IPortfolioService service, int portfolioID) RenderWithPortfolio(BunitContext context)
		{
			// The portfolio is inserted before Render so the portfolio select already lists it on
			// first load.
			var session = TestServices.SignIn(context);
			var service = context.Services.GetRequiredService<IPortfolioService>();
			var portfolioID = service.PortfolioInsert(new PortfolioModel { Name = "Krypto" }, session.UserID);
			var page = context.Render<Detail>();
			page.FindAll("select")[1].Change(portfolioID.ToString());
			return (page, service, portfolioID);
		}

		[Fact]
		public async Task WithoutASession_GoesToTheLoginPage()
		{
			await using var context = TestServices.Context();
			context.Render<Detail>();

			Assert.EndsWith("/Login", context.Services.GetRequiredService<NavigationManager>().Uri);
		}

		[Fact]
		public async Task Portfolios_AreCreatedRenamedAndDeleted_AndAnEmptyNameSavesNothing()
		{
			await using var context = TestServices.Context();
			var session = TestServices.SignIn(context);
			var service = context.Services.GetRequiredService<IPortfolioService>();
			var page = context.Render<Detail>();

			page.Find("h1 span.oi-plus").Click();
			// The dialog stays open after an empty save, so the later Change on .modal input still
			// finds it.
			page.Find(".modal-footer button").Click();
			Assert.Empty(service.GetPortfolios(session));
			Assert.Single(page.FindAll(".modal"));

			page.Find(".modal input").Change("Dlouhodobé");
			page.Find(".modal-footer button").Click();
			var created = Assert.Single(service.GetPortfolios(session));
			Assert.Equal("Dlouhodobé", created.Name);

			page.FindAll("select")[1].Change(created.PortfolioID.ToString());
			page.Find("h1 span.oi-pencil").Click();
			page.Find(".modal input").Change("Krátkodobé");
			page.Find(".modal-footer button").Click();
			Assert.Equal("Krátkodobé", Assert.Single(service.GetPortfolios(session)).Name);

			page.Find("h1 span.oi-trash").Click();
			page.Find(".modal-footer .btn-danger").Click();
			Assert.Empty(service.GetPortfolios(session));
			// With the only portfolio gone, the portfolio select disappears and just the currency
			// select remains.
			Assert.Single(page.FindAll("select"));
		}

		[Fact]
		public async Task Transactions_AreAddedWithTheirFee_EditedAndDeleted()
		{
			await using var context = TestServices.Context();
			var (page, service, portfolioID) = RenderWithPortfolio(context);

			page.Find("h3 span.oi-plus").Click();
			page.FindAll(".modal input[type=number]")[0].Change("0.5");
			page.FindAll(".modal input[type=number]")[1].Change("20000");
			page.Find(".modal input[type=date]").Change(Yesterday);
			// The second h4 in the dialog switches it to the fee part, where the first number
			// input is the fee; the first h4 switches back.
			page.FindAll(".modal h4")[1].Click();
			page.Find(".modal input[type=number]").Change("10");
			page.Find(".modal-footer button").Click();
			var added = Assert.Single(service.Transactions(portfolioID));
			Assert.Equal((0.5m, 20000m, 10m), (added.Amount, added.Price, service.Fee(added.FeeID).Price));

			// The edit dialog opens with the fee as its first number input, as the 12 read back
			// from the fee record shows. The amount is changed only after switching back with the
			// first h4.
			page.Find("td span.oi-pencil").Click();
			page.Find(".modal input[type=number]").Change("12");
			page.FindAll(".modal h4")[0].Click();
			page.FindAll(".modal input[type=number]")[0].Change("1");
			page.Find(".modal-footer button").Click();
			var edited = Assert.Single(service.Transactions(portfolioID));
			Assert.Equal((1m, 12m), (edited.Amount, service.Fee(edited.FeeID).Price));

			page.Find("td span.oi-trash").Click();
			page.Find(".modal-footer .btn-danger").Click();
			Assert.Empty(service.Transactions(portfolioID));
			// Deleting the transaction also deletes its fee record.
			Assert.Null(service.Fee(edited.FeeID));
			Assert.Empty(page.FindAll("td span.oi-trash"));
		}

		[Fact]
		public async Task TransactionDialog_ShowsItsThreeValidationMessages_AndSavesNothing()
		{
			await using var context = TestServices.Context();
			var (page, service, portfolioID) = RenderWithPortfolio(context);
			page.Find("h3 span.oi-plus").Click();

			// Each save attempt shows one message, triggered in turn by coin 0, a negative amount
			// and a date two days ahead. None of these attempts stores a transaction.
			page.FindAll(".modal select")[0].Change("0");
			page.Find(".modal-footer button").Click();
			Assert.Equal("Vyplňte všechny údaje", page.Find(".validation-message").TextContent);

			page.FindAll(".modal select")[0].Change("4");
			page.FindAll(".modal input[type=number]")[0].Change("-1");
			page.Find(".modal-footer button").Click();
			Assert.Equal("Hodnoty v polích nemohou být záporné", page.Find(".validation-message").TextContent);

			page.FindAll(".modal input[type=number]")[0].Change("1");
			page.Find(".modal input[type=date]").Change(DateTime.Today.AddDays(2).ToString("yyyy-MM-dd"));
			page.Find(".modal-footer button").Click();
			Assert.Equal("Špatně zadané datum", page.Find(".validation-message").TextContent);
			Assert.Empty(service.Transactions(portfolioID));
		}

		[Fact]
		public async Task ChartTotal_AddsEachCoinAtThePointsOfTheFirst_WhenTheFirstIsBoughtLater()
		{
			await using var context = TestServices.Context();
			var (page, service, portfolioID) = RenderWithPortfolio(context);
			// Coin 5 is bought 2 days ago and coin 4 six days ago, so the first coin's history
			// starts later than the second's. Each transaction gets its own fee record.
			foreach (var (coin, daysAgo) in new[] { (5, 2), (4, 6) })
				service.TransactionInsert(new Transaction { PortfolioID = portfolioID, CryptoCurrencyID = coin, RealCurrencyID = 1, Amount = 1, Price = 100, FeeID = service.FeeInsert(new Fee { CurrencyID = 1, Price = 1 }), TransactionTypeID = 1, Date = DateTime.Today.AddDays(-daysAgo) });
			// Choosing the portfolio again makes the page reload the transactions inserted after
			// it rendered.
			page.FindAll("select")[1].Change(portfolioID.ToString());

			TestServices.AssertChartTotalsEthAndBtc(context, page);
		}

		[Fact]
		public async Task Summary_IsConvertedIntoTheChosenCurrency_AndTheChartDrawnFromHistory()
		{
			await using var context = TestServices.Context();
			var (page, service, portfolioID) = RenderWithPortfolio(context);
			var feeID = service.FeeInsert(new Fee { CurrencyID = 1, Price = 10 });
			service.TransactionInsert(new Transaction { PortfolioID = portfolioID, CryptoCurrencyID = 4, RealCurrencyID = 1, Amount = 0.5m, Price = 20000, FeeID = feeID, TransactionTypeID = 1, Date = DateTime.Today.AddDays(-1) });
			page.FindAll("select")[1].Change(portfolioID.ToString());

			page.FindAll("select")[0].Change("CZK");

			var api = context.Services.GetRequiredService<IAPIService>();
			// Dividing by usd turns USD into CZK. btc, the last close of BTC in CZK, equals
			// today's rate. The first figure is the holding's worth, 0.5 × btc, less price and
			// fee, (20000 + 10) / usd. The fee shows as 10 / usd.
			var usd = api.GetSingleCurrency("CZK", ["USD"]).Rates["USD"];
			var btc = api.GetHistory("BTC", "CZK", APIType.Hours, 1, 1).Data.Last().Close;
			var figures = page.FindAll("div.col-lg-6.item-padding span").Select(span => span.TextContent).ToList();
			Assert.Equal(new[] { 0.5m * btc - 20010 / usd, 20000 / usd, 0m, 10 / usd }.Select(value => value.ToString("N2")), figures);
			var chart = (LineConfig)page.FindComponent<Chart>().Instance.Config;
			Assert.Equal(["BTC", "Celkem"], chart.Data.Datasets.Cast<LineDataset<decimal>>().Select(dataset => dataset.Label));
			// The last point of the total series is the holding's value today, 0.5 × btc.
			Assert.Equal(0.5m * btc, chart.Data.Datasets.Cast<LineDataset<decimal>>().Last().Last());
		}
	}
}
