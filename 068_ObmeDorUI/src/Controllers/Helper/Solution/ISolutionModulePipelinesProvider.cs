/*
 * Lists the pipeline resources contained in one solution module as an enumerable.
 */
using System.Collections.Generic;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionModulePipelinesProvider
    {
        IEnumerable<PipelineResource> GetPipelinesInModule(SolutionModule module);
    }
}
