using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.CellSets;

/// <summary>
/// Performs clean-up of mapping functions in query parts associated with a drill through cell set solution element.
/// </summary>
[SingleInstance(As = [typeof(ISolutionInfoCleaner<DrillThroughCellSet>)])]
public class DrillThroughCellSetSolutionInfoCleaner : ISolutionInfoCleaner<DrillThroughCellSet>
{
    /// <inheritdoc />
    public Task<bool> Clean(DrillThroughCellSet resource, CancellationToken cancellationToken)
    {
        // The work runs synchronously and returns an already completed task. The cancellation
        // token is never observed, so cancelling has no effect once the call is made.
        return Task.FromResult(MappingFunctionSolutionInfoCleaner.CleanMappingFunctions(resource));
    }
}
