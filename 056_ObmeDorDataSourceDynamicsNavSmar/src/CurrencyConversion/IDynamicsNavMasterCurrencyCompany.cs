// Written from its caller (DynamicsNavDataSourceParameterInitializer: the exchange-rate company parameter).
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsNav.Smart.CurrencyConversion
{
    /// <summary>
    /// The name of the NAV company whose currency tables hold the exchange rates.
    /// </summary>
    public interface IDynamicsNavMasterCurrencyCompany
    {
        Task<string> Get(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
