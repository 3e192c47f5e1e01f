/*
 * Turns the AX 5 master currency company received from the proxy into a MasterCurrencyCompany by
 * wrapping the raw company id and currency code in their typed forms.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.DataSource.DynamicsAx.Smart;
using ObmeDor.DataSource.DynamicsAx.Smart.CurrencyConversion;
using Pelvazo.Utilities;

namespace ObmeDor.DataSource.DynamicsAx5.Smart.CurrencyConversion
{
    [SingleInstance(As = new[] { typeof(IDynamicsAx5MasterCurrencyCompanyConverter) })]
    public class DynamicsAx5MasterCurrencyCompanyConverter : IDynamicsAx5MasterCurrencyCompanyConverter
    {
        public MasterCurrencyCompany FromSerializationModel(DynamicsAx5MasterCurrencyCompany masterCurrencyCompany)
        {
            // The currency code goes through Safe before it is wrapped, while the company id is
            // wrapped unconditionally.
            return new MasterCurrencyCompany(new AxCompanyId(masterCurrencyCompany.CompanyId), masterCurrencyCompany.CurrencyCode.Safe(code => new AxCurrencyCode(code)));
        }
    }
}
