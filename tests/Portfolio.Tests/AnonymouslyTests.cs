/*
 * Drives the anonymous tracker page through bUnit, filling its transaction dialog as a user would.
 * It then reads back the table, the summary figures, the chart config and the JS download call.
 * Transactions live only in the rendered component, so each test starts from an empty page.
 */
using Bunit;
using ChartJs.Blazor;
using ChartJs.Blazor.LineChart;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using Portfolio.Pages;
using Portfolio.Services;
using Xunit;

namespace Portfolio.Tests
{
	public class AnonymouslyTests
	{
		/// <summary>
		/// Opens the add dialog and picks the coin in the first select and the type in the third.
		/// It types amount and price into the two number inputs, sets the date daysAgo days back,
		/// then saves. Every value is passed as the string the bound control receives.
		/// </summary>
		private static void AddTransaction(IRenderedComponent<Anonymously> page, string amount, string price, string type, string coin = "5", int daysAgo = 3)
		{
			page.Find("h3 span.oi-plus").Click();
			page.FindAll(".modal select")[0].Change(coin);
			page.FindAll(".modal input[type=number]")[0].Change(amount);
			page.FindAll(".modal input[type=number]")[1].Change(price);
			page.FindAll(".modal select")[2].Change(type);
			page.Find(".modal input[type=date]").Change(DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd"));
			page.Find(".modal-footer button").Click();
		}

		private static List<string> Rows(IRenderedComponent<Anonymously> page) =>
			page.FindAll("table.table tbody tr").Select(row => row.TextContent).ToList();

		[Fact]
		public async Task Transactions_AreKeptInMemory_WithSummaryAndChartInTheChosenCurrency()
		{
			await using var context = TestServices.Context();
			var page = context.Render<Anonymously>();

			AddTransaction(page, "2", "3000", "1");
			AddTransaction(page, "0.5", "1800", "2");
			AddTransaction(page, "1", "100", "1");
			// The third row's trash icon opens a dialog, and its danger button confirms the
			// deletion.
			page.FindAll("td span.oi-trash")[2].Click();
			page.Find(".modal-footer .btn-danger").Click();
			page.Find("select").Change("CZK");

			// usd is the worth of one CZK in USD, so dividing a USD price by it gives CZK; 3000 /
			// usd is the first purchase in CZK. The first summary span is skipped, and the
			// remaining spans are 3000, 1800 and 0 converted this way.
			var usd = context.Services.GetRequiredService<IAPIService>().GetSingleCurrency("CZK", ["USD"]).Rates["USD"];
			var figures = page.FindAll("div.col-lg-6.item-padding span").Select(span => span.TextContent).Skip(1).ToList();
			Assert.Equal(new[] { 3000 / usd, 1800 / usd, 0m }.Select(value => value.ToString("N2")), figures);
			// Type 2 lowers the holding: once the third row is gone, 2 bought minus 0.5 leaves the
			// 1.5 shown.
			Assert.Equal("1.5", page.Find("td.float-right").TextContent);
			Assert.Equal(2, Rows(page).Count);
			var chart = (LineConfig)page.FindComponent<Chart>().Instance.Config;
			Assert.Equal(["ETH", "Celkem"], chart.Data.Datasets.Cast<LineDataset<decimal>>().Select(dataset => dataset.Label));
		}

		[Fact]
		public async Task ChartTotal_AddsEachCoinAtThePointsOfTheFirst_WhenTheFirstIsBoughtLater()
		{
			await using var context = TestServices.Context();
			var page = context.Render<Anonymously>();

			AddTransaction(page, "1", "100", "1", "5", 2);
			AddTransaction(page, "1", "100", "1", "4", 6);

			TestServices.AssertChartTotalsEthAndBtc(context, page);
		}

		[Fact]
		public async Task Download_ThenUploadOfTheFile_RestoresThePortfolio()
		{
			await using var context = TestServices.Context();
			var page = context.Render<Anonymously>();
			AddTransaction(page, "2", "3000", "1");
			AddTransaction(page, "0.5", "1800", "2");

			// The primary button passes the portfolio to the JS DownloadFile function. Its second
			// argument is the file text that the second render then uploads.
			page.Find("button.btn-primary").Click();
			var download = context.JSInterop.VerifyInvoke("DownloadFile");
			Assert.Equal("portfolioTracker.txt", download.Arguments[0]);

			var restored = context.Render<Anonymously>();
			restored.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText((string)download.Arguments[1], "portfolioTracker.txt"));
			Assert.Equal(Rows(page), Rows(restored));
			Assert.Equal(page.Find("div.item-padding span").TextContent, restored.Find("div.item-padding span").TextContent);
		}

		[Fact]
		public async Task Upload_OfUnreadableContent_ChangesNothing()
		{
			await using var context = TestServices.Context();
			var page = context.Render<Anonymously>();
			AddTransaction(page, "2", "3000", "1");
			var rows = Rows(page);

			// Content that cannot be read as a portfolio must leave the existing rows as they
			// were.
			page.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("not a portfolio", "portfolioTracker.txt"));

			Assert.Equal(rows, Rows(page));
		}

		[Fact]
		public async Task LoginButtonAndMenu_LeadToTheTrackerPages()
		{
			await using var context = TestServices.Context();
			var page = context.Render<Anonymously>();

			Assert.Equal(["Detail", "Anonymously", "Login"], page.FindAll(".sidebar nav a").Select(a => a.GetAttribute("href")));
			page.Find("button.btn-success").Click();
			Assert.EndsWith("/Login", context.Services.GetRequiredService<NavigationManager>().Uri);
		}
	}
}
