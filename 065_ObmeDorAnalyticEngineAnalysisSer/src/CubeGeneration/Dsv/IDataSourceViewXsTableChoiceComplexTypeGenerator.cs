/*
 * Builds a DataSourceViewXsTableChoiceComplexType from one read-only list of
 * PipelineTableInformation per call.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    public interface IDataSourceViewXsTableChoiceComplexTypeGenerator
    {
        DataSourceViewXsTableChoiceComplexType Generate(IReadOnlyList<PipelineTableInformation> pipelines);
    }
}
