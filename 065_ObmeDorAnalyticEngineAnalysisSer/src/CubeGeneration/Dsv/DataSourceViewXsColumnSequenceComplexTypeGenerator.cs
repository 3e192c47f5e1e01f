/*
 * Wraps the column sequence for a table's warehouse and calculated columns in the complex type
 * that a table element holds. Both lists go unchanged to the sequence generator, which does all
 * the per-column work.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.Relational;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;

[SingleInstance(As = [typeof(IDataSourceViewXsColumnSequenceComplexTypeGenerator)])]
internal class DataSourceViewXsColumnSequenceComplexTypeGenerator : IDataSourceViewXsColumnSequenceComplexTypeGenerator {
    private readonly IDataSourceViewXsColumnSequenceGenerator _columnSequenceGenerator;

    public DataSourceViewXsColumnSequenceComplexTypeGenerator(IDataSourceViewXsColumnSequenceGenerator columnSequenceGenerator) {
        _columnSequenceGenerator = columnSequenceGenerator;
    }

    /// <summary>
    /// The Sequence is never null here. Emptiness is handled inside the sequence generator, which
    /// sets Elements to null instead.
    /// </summary>
    public DataSourceViewXsColumnSequenceComplexType Generate(IReadOnlyList<WarehouseTableColumn> columns, IReadOnlyList<CalculatedColumn> calculatedColumns) => new() {
        Sequence = _columnSequenceGenerator.Generate(columns, calculatedColumns)
    };
}
