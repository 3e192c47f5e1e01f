/*
 * Declares the internal contract that maps one pipeline table's information to a data source view
 * relationship.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;


namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    internal interface IDataSourceViewXsRelationshipGenerator
    {
        DataSourceViewXsRelationship Generate(PipelineTableInformation pipelineTableInformation);
    }
}
