/*
 * Builds a DataSourceViewSchema from the same model and warehouse connection inputs that the
 * DataSourceView and XsSchema generators take.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    internal interface IDataSourceViewSchemaGenerator
    {
        DataSourceViewSchema Generate(IReadOnlyModel model, IWarehouseConnectionInfo warehouseConnectionInfo);
    }
}
