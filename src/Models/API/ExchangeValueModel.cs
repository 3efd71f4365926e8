/*
 * Pairs an ID with decimal rates keyed by string. Rates is a public field, not a property.
 */
using System.Collections.Generic;

namespace Portfolio.Models.API
{
    public class ExchangeValueModel
    {
        public string ID { get; set; }
        public Dictionary <string, decimal> Rates;
    }
}
