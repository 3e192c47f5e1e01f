/*
 * Gets icons for solutions, one derived from a SolutionResource and one from a primary data source
 * package id string that may yield no icon.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace ObmeDor.UI.Resources
{
    public interface ISolutionResourceDerivedIconProvider
    {
        Task<Icon> GetDerivedIcon(SolutionResource resource, CancellationToken cancellationToken);
        Task<Maybe<Icon>> GetIconFromPrimaryDataSource(string dataSourcePackageId, CancellationToken cancellationToken);
    }
}
