/*
 * Holds one close price at a timestamp in Unix seconds, plus a wrapper that carries a whole
 * history series under Data.
 */
using System;

namespace Portfolio.Models.API
{
    public class TimeExchangeDataModel   
    {

        public long Time { get; set; }
        /// <summary>
        /// Reads Time as seconds since 1970-01-01 UTC. For example, 86400 gives 1970-01-02 00:00.
        /// </summary>
        public DateTime TimeFormat {
            get {
                return DateTime.UnixEpoch.AddSeconds(Time);
            }
        }
        public decimal Close { get; set; }
    }
    public class TimeExchangeDataFirstModel
    {
        public TimeExchangeValueModel Data { get; set; }
    }
}
