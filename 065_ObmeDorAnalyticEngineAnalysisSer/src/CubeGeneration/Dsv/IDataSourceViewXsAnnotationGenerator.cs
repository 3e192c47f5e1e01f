/*
 * Declares the contract for turning a list of pipeline table information into a data source view
 * schema annotation.
 */
using System.Collections.Generic;

using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;


namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    public interface IDataSourceViewXsAnnotationGenerator
    {
        DataSourceViewXsAnnotation Generate(IReadOnlyList<PipelineTableInformation> pipelineTableInformation);
    }
}
