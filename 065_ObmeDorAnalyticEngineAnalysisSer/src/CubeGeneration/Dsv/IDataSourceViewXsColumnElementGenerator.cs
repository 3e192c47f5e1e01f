/*
 * Two overloads turn either a WarehouseTableColumn or a CalculatedColumn into the same
 * DataSourceViewXsColumnElement output type, one column per call.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.Relational;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    internal interface IDataSourceViewXsColumnElementGenerator
    {
        DataSourceViewXsColumnElement Generate(WarehouseTableColumn column);
        DataSourceViewXsColumnElement Generate(CalculatedColumn column);
    }
}
