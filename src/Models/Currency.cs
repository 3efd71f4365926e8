namespace Portfolio.Models
{
    /// <summary>
    /// A fiat or crypto currency; IsCrypto decides which selects list it.
    /// </summary>
    public class Currency
    {
        public int CurrencyID { get; set; }
        public string Name { get; set; }
        public string Tag { get; set; }
        public bool Active { get; set; }
        public bool IsCrypto { get; set; }
    }
}
