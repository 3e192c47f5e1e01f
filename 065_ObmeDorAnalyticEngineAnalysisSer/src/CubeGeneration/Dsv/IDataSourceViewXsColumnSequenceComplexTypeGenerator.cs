/*
 * Wraps warehouse columns and calculated columns, passed as two separate read-only lists, into one
 * DataSourceViewXsColumnSequenceComplexType. It takes the same inputs as the column sequence
 * generator.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.Relational;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    public interface IDataSourceViewXsColumnSequenceComplexTypeGenerator
    {
        DataSourceViewXsColumnSequenceComplexType Generate(
            IReadOnlyList<WarehouseTableColumn> columns,
            IReadOnlyList<CalculatedColumn> calculatedColumns
        );
    }
}
