using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx5.Smart.CurrencyConversion
{
    /// <summary>
    /// The company whose currency an AX 5 source keeps its exchange rates in (null when the source names none).
    /// </summary>
    public interface IDynamicsAx5MasterCurrencyCompanyProvider
    {
        Task<MasterCurrencyCompany> GetMasterCurrencyCompany(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
