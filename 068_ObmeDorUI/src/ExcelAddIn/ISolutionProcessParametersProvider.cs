/*
 * Produces the solution processing parameters for a given model resource's properties.
 */
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.ExcelAddIn
{
    public interface ISolutionProcessParametersProvider
    {
        SolutionProcessingParameters GetPipelinesForSolution(ResourceProperties modelResource);
    }
}
