/*
 * Summarizes a ModelSecurity into a read-only list of IRoleSummary entries, one call per security
 * model.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public interface IRolesSummaryGenerator
    {
        IReadOnlyList<IRoleSummary> Generate(ModelSecurity security);
    }
}
