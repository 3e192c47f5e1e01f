/*
 * Builds a DataSourceViewXsTableChoice over the pipelines list, the same input that its
 * complex-type counterpart takes.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    internal interface IDataSourceViewXsTableChoiceGenerator
    {
        DataSourceViewXsTableChoice Generate(
                IReadOnlyList<PipelineTableInformation> pipelines
        );
    }
}
