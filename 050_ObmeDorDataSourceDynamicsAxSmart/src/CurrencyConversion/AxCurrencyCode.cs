/*
 * Wraps a currency code string in its own type, handing the value to the
 * CaseInsensitiveTypedString base.
 */
using Pelvazo.Primitives;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CurrencyConversion
{
    public class AxCurrencyCode : CaseInsensitiveTypedString
    {
        public AxCurrencyCode(string value) : base(value)
        {
        }
    }
}
