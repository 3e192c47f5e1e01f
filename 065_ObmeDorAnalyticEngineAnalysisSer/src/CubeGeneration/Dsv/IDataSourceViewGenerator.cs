/*
 * Builds the DataSourceView for a read-only model, using the warehouse connection info supplied by
 * the caller.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    public interface IDataSourceViewGenerator
    {
        DataSourceView Generate(IReadOnlyModel model, IWarehouseConnectionInfo warehouseConnectionInfo);
    }
}
