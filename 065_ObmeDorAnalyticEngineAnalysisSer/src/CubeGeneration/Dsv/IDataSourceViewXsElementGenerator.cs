/*
 * Builds one DataSourceViewXsElement that covers a whole read-only list of
 * PipelineTableInformation entries.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    public interface IDataSourceViewXsElementGenerator
    {
        DataSourceViewXsElement Generate(IReadOnlyList<PipelineTableInformation> pipelineTableInformation);
    }
}
