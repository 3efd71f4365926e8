/*
 * Describes one coin's price series: its data points and the range bounds TimeFrom and TimeTo in
 * Unix seconds, each with a computed DateTime view.
 */
using System;
using System.Collections.Generic;

namespace Portfolio.Models.API
{
    public class TimeExchangeValueModel
    {
        public string Coin { get; set; }
        public List<TimeExchangeDataModel> Data { get; set; }
        public long TimeFrom { get; set; }
        /// <summary>
        /// Recomputed from TimeFrom on every read, so it cannot fall out of step with it.
        /// AddSeconds throws if the result falls outside DateTime's range.
        /// </summary>
        public DateTime TimeFromFormat
        {
            get
            {
                return DateTime.UnixEpoch.AddSeconds(TimeFrom);
            }
        }
        public long TimeTo { get; set; }
        public DateTime TimeToFormat
        {
            get
            {
                return DateTime.UnixEpoch.AddSeconds(TimeTo);
            }
        }
    }
}
