/*
 * Wraps an XPath string in a selector object without changing or checking it.
 */
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;

[SingleInstance(As = [typeof(IDataSourceViewXsSelectorGenerator)])]
internal class DataSourceViewXsSelectorGenerator : IDataSourceViewXsSelectorGenerator {
    public DataSourceViewXsSelector Generate(string xPath) => new() { XPath = xPath };
}
