/*
 * Asynchronously configures data sources across an existing and a new folder, using file version
 * strings keyed by string, the solution names and a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface ISolutionUpgradeDataSourceConfigurer
    {
        Task ConfigureDataSources(Folder existingFolder, Folder newFolder, IReadOnlyDictionary<string, string> dataSourceFileVersions, ISolutionNamesProvider namesProvider, CancellationToken cancellationToken);
    }
}
