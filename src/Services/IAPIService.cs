/*
 * Contract for fetching exchange data: current rates from one coin or several coins to a list of
 * target coins, and a price history for one pair at a chosen granularity.
 */
using System.Collections.Generic;
using Portfolio.Data;
using Portfolio.Models.API;

namespace Portfolio.Services
{
    public interface IAPIService
    {
        public ExchangeValueModel GetSingleCurrency(string coin, List<string> toCoin);
        public List<ExchangeValueModel> GetMultipleCurrencies(List<string> fromCoin, List<string> toCoin);
        public TimeExchangeValueModel GetHistory(string fromCoin, string toCoin, APIType type, int itemCount, int aggregate);
    }
}
