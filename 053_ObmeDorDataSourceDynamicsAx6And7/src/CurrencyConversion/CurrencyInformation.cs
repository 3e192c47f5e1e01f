/*
 * Holds a rate type string and an AX currency code, both set once in the constructor and read-only
 * afterwards.
 */
using ObmeDor.DataSource.DynamicsAx.Smart.CurrencyConversion;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.CurrencyConversion
{
    public class CurrencyInformation
    {
        public CurrencyInformation(string rateType, AxCurrencyCode currency)
        {
            RateType = rateType;
            Currency = currency;
        }

        public string RateType { get; }
        public AxCurrencyCode Currency { get; }
    }
}
