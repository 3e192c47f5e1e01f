using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    /// <summary>
    /// Builds the unique constraint for a pipeline table.
    /// </summary>
    public interface IDataSourceViewXsUniqueGenerator
    {
        /// <summary>
        /// Takes the table information of one pipeline.
        /// </summary>
        DataSourceViewXsUnique Generate(PipelineTableInformation pipeline);
    }
}
