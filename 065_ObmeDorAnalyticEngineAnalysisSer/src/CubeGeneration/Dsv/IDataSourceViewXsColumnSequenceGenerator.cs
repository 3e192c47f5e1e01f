/*
 * Combines a list of warehouse columns and a list of calculated columns into a single
 * DataSourceViewXsColumnSequence.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.Relational;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    internal interface IDataSourceViewXsColumnSequenceGenerator
    {
        DataSourceViewXsColumnSequence Generate(IReadOnlyList<WarehouseTableColumn> columns, IReadOnlyList<CalculatedColumn> calculatedColumns);
    }
}
