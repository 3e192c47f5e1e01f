/*
 * Produces the DataSourceViewXsSchema from a read-only model and the caller's warehouse connection
 * info.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    internal interface IDataSourceViewXsSchemaGenerator
    {
        DataSourceViewXsSchema Generate(IReadOnlyModel model, IWarehouseConnectionInfo warehouseConnectionInfo);
    }
}
