/*
 * Produces data source view XMLA from the view, the model and a list of table elements. One method
 * merges the tables into the view, the other replaces the view's tables with them.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IDataSourceViewXmlaProvider
    {
        string GetDsvXmlaMergeTables(DataSourceView dsv, IReadOnlyModel model, IReadOnlyList<DataSourceViewXsTableElement> tables);
        string GetDsvXmlaReplaceTables(DataSourceView dsv, IReadOnlyModel model, IReadOnlyList<DataSourceViewXsTableElement> tables);
    }
}
