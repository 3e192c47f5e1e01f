using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.FinancialDimensions;

/// <summary>
/// Decides whether the data source's cached schema must be dropped before dimensions are added
/// (e.g. when a selected dimension brings tables the cached schema doesn't hold yet).
/// </summary>
public interface IShouldRefreshDataSourceSchemaJudge
{
    Task<bool> ShouldRefreshSchema(CancellationToken cancellationToken);
}
