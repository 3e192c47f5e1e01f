/*
 * Cleans solution info for an Analysis resource by cleaning its mapping functions.
 */
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.CellSets;

[SingleInstance(As = [typeof(ISolutionInfoCleaner<Analysis>)])]
public class AnalysisSolutionInfoCleaner : ISolutionInfoCleaner<Analysis>
{
    /// <summary>
    /// The work runs synchronously, and its boolean result is returned as an already completed
    /// task.
    /// </summary>
    public Task<bool> Clean(Analysis resource, CancellationToken cancellationToken)
    {
        return Task.FromResult(MappingFunctionSolutionInfoCleaner.CleanMappingFunctions(resource));
    }
}
