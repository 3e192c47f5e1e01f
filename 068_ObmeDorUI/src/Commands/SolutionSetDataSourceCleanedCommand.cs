using System;
using System.Linq;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

// This isn't used in the typescript layer because it's sent from the server upon making this update
public class SolutionSetDataSourceCleanedCommand(SolutionResource solutionResource) : ICommand
{
    // We want settability of these
    public Guid DataSourceId { get; set; }
    public bool CleanOnUpdate { get; set; }

    /// <summary>
    /// First throws if no data source in the solution has DataSourceId.
    /// </summary>
    public void Execute() =>
        solutionResource.DataSources.First(ds => ds.Id == DataSourceId).CleanOnUpdate = CleanOnUpdate;

    public void Revert() {}
}
