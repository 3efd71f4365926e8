/*
 * Fetches crypto price data over HTTP from the configured price API and turns the JSON into
 * exchange and history models. Each public method builds a query URL under PriceApiBaseAddress and
 * passes it to Get<T>. Get<T> makes a blocking request with a new HttpClient and deserializes the
 * body with Newtonsoft.Json. On any exception it logs the error and returns default(T), so callers
 * see null rather than an exception.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Portfolio.Data;
using Portfolio.Models.API;

namespace Portfolio.Services
{
	public class APIService : IAPIService
	{
		private readonly string _baseAddress;
		private readonly ILogger<APIService> _logger;

		public APIService(IConfiguration configuration, ILogger<APIService> logger)
		{
			_baseAddress = configuration["PriceApiBaseAddress"];
			_logger = logger;
		}

		public ExchangeValueModel GetSingleCurrency(string coin, List<string> toCoin)
		{
			// Each symbol is followed by a comma, so ["USD","EUR"] gives "USD,EUR," and an empty
			// list gives an empty tsyms value.
			var to = string.Empty;
			foreach (var item in toCoin)
			{
				to += item + ",";
			}

			var model = new ExchangeValueModel();
			// When Get fails, Rates is null while ID is still set to the source coin.
			model.Rates = this.Get<Dictionary<string, decimal>>($"{_baseAddress}/data/price?fsym={coin}&tsyms={to}");
			model.ID = coin;

			return model;
		}

		public List<ExchangeValueModel> GetMultipleCurrencies(List<string> fromCoin, List<string> toCoin)
		{
			var from = string.Empty;
			foreach (var item in fromCoin)
			{
				from += item + ",";
			}

			var to = string.Empty;
			foreach (var item in toCoin)
			{
				to += item + ",";
			}

			var response = this.Get<Dictionary<string, object>>($"{_baseAddress}/data/pricemulti?fsyms={from}&tsyms={to}");
			if (response == null)
				return null;

			var models = new List<ExchangeValueModel>();

			foreach (var item in response)
			{
				ExchangeValueModel model = new ExchangeValueModel();
				model.ID = item.Key;
				// Each value is a nested JSON object held as a Newtonsoft JObject, so it is turned
				// back into text and parsed again as symbol-to-price pairs.
				model.Rates = JsonConvert.DeserializeObject<Dictionary<string, decimal>>(item.Value.ToString());
				models.Add(model);
			}

			return models;
		}

		public TimeExchangeValueModel GetHistory(string fromCoin, string toCoin, APIType type, int itemCount, int aggregate)
		{
			var historyEndpoint = string.Empty;
			// Any type other than the three listed leaves the path segment empty.
			switch (type)
			{
				case APIType.Minute:
					historyEndpoint = "histominute";
					break;
				case APIType.Hours:
					historyEndpoint = "histohour";
					break;
				case APIType.Daily:
					historyEndpoint = "histoday";
					break;
				default:
					break;
			}

			var response = Get<TimeExchangeDataFirstModel>($"{_baseAddress}/data/v2/{historyEndpoint}?fsym={fromCoin}&tsym={toCoin}&limit={itemCount}&aggregate={aggregate}");

			if (response != null)
			{
				response.Data.Coin = fromCoin;
				return response.Data;
			}
			else
				return null;
		}

		private T Get<T>(string endpoint)
		{
			try
			{
				using HttpClient request = new HttpClient();
				var result = request.GetAsync(endpoint + "&api_key=" + "YOUR_API_KEY").Result.Content.ReadAsStringAsync().Result;
				return JsonConvert.DeserializeObject<T>(result);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "The price service request {Endpoint} failed.", endpoint);
				return default(T);
			}
		}
	}
}
