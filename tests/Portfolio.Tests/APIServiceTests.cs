/*
 * Checks the price client against the rates in rates.json. Each expected rate is rebuilt as the
 * ratio of two currency values, the same way the price service computes it. The client comes from
 * the shared test provider. One test instead builds its own client with a fake logger and points
 * it at a closed local port, to follow the failure path.
 */
using System.Text.Json;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Testing;
using Portfolio.Data;
using Portfolio.Services;
using Xunit;

namespace Portfolio.Tests
{
	public class APIServiceTests
	{
		private readonly IAPIService api = TestServices.Provider().GetRequiredService<IAPIService>();

		/// <summary>
		/// The price stand-in's data: each currency's value in one reference currency.
		/// </summary>
		private static readonly Dictionary<string, decimal> Values =
			JsonSerializer.Deserialize<Dictionary<string, decimal>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "rates.json")));

		[Fact]
		public void GetSingleCurrency_GivesTheRateIntoEachCurrency_AndNoRatesForAnUnknownCoin()
		{
			var model = api.GetSingleCurrency("USD", ["CZK", "EUR"]);

			Assert.Equal("USD", model.ID);
			Assert.Equal(Values["USD"] / Values["CZK"], model.Rates["CZK"]);
			Assert.Equal(Values["USD"] / Values["EUR"], model.Rates["EUR"]);
			// For an unknown coin the service answers with its error object, which leaves Rates
			// null rather than throwing.
			Assert.Null(api.GetSingleCurrency("NOPE", ["USD"]).Rates);
		}

		[Fact]
		public void GetMultipleCurrencies_GivesOneModelPerCoin()
		{
			var models = api.GetMultipleCurrencies(["BTC", "ETH"], ["USD", "CZK"]);

			Assert.Equal(["BTC", "ETH"], models.Select(model => model.ID));
			Assert.Equal(Values["ETH"] / Values["CZK"], models[1].Rates["CZK"], 6);
			Assert.Equal(Values["BTC"] / Values["USD"], models[0].Rates["USD"], 6);
		}

		[Fact]
		public void GetMultipleCurrencies_GivesNull_AndTheCauseIsLogged_WhenThePriceServiceCannotBeReached()
		{
			var logger = new FakeLogger<APIService>();
			// Nothing listens on port 1 of the loopback address, so the request fails. The call
			// must then return null and log exactly one error that carries the request path and
			// the exception.
			var unreachable = new APIService(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["PriceApiBaseAddress"] = "http://127.0.0.1:1" }).Build(), logger);

			Assert.Null(unreachable.GetMultipleCurrencies(["BTC"], ["USD"]));
			var error = Assert.Single(logger.Collector.GetSnapshot());
			Assert.Equal(LogLevel.Error, error.Level);
			Assert.Contains("/data/pricemulti?fsyms=BTC,", error.Message);
			Assert.NotNull(error.Exception);
		}

		[Theory]
		[InlineData(APIType.Minute, 60)]
		[InlineData(APIType.Hours, 3600)]
		[InlineData(APIType.Daily, 86400)]
		public void GetHistory_SpansLimitTimesAggregateUnits(APIType type, int unitSeconds)
		{
			// With limit 10 and aggregate 3, the service returns limit + 1 = 11 points spaced 3
			// units apart. For hours, the range is therefore 10 × 3 × 3600 = 108000 seconds, or 30
			// hours. Every close repeats today's rate, so all points equal one ratio.
			var history = api.GetHistory("ETH", "EUR", type, 10, 3);

			Assert.Equal("ETH", history.Coin);
			Assert.Equal(11, history.Data.Count);
			Assert.Equal(TimeSpan.FromSeconds(10 * 3 * unitSeconds), history.TimeToFormat - history.TimeFromFormat);
			Assert.All(history.Data, point => Assert.Equal(Values["ETH"] / Values["EUR"], point.Close));
		}
	}
}
