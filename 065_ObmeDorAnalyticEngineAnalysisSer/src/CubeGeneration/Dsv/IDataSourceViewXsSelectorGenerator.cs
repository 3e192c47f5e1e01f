/*
 * Creates a DataSourceViewXsSelector from an XPath string supplied by the caller.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    public interface IDataSourceViewXsSelectorGenerator
    {
        DataSourceViewXsSelector Generate(string xPath);
    }
}
