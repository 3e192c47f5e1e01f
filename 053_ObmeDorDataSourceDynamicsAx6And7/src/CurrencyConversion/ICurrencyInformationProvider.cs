/*
 * Declares an asynchronous lookup of the CurrencyInformation for one configured data source, which
 * can be cancelled through the token.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.CurrencyConversion
{
    public interface ICurrencyInformationProvider
    {
        Task<CurrencyInformation> GetCurrencyInformation(IConfiguredDataSource dataSource,
            CancellationToken cancellationToken);
    }
}
