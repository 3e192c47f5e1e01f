/*
 * Pairs an AX company with its currency code. The converter builds it from the proxy result, and
 * both values are set only at construction.
 */
using ObmeDor.DataSource.DynamicsAx.Smart;
using ObmeDor.DataSource.DynamicsAx.Smart.CurrencyConversion;

namespace ObmeDor.DataSource.DynamicsAx5.Smart.CurrencyConversion
{
    public class MasterCurrencyCompany
    {
        public MasterCurrencyCompany(AxCompanyId company, AxCurrencyCode currency)
        {
            Company = company;
            Currency = currency;
        }

        public AxCompanyId Company { get; }
        public AxCurrencyCode Currency { get; }
    }
}
