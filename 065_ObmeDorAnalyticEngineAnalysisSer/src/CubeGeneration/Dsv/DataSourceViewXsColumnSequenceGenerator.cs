/*
 * Turns a table's columns into the ordered element list of a data source view column sequence,
 * handing each column to the column element generator.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.Relational;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;

[SingleInstance(As = [typeof(IDataSourceViewXsColumnSequenceGenerator)])]
internal class DataSourceViewXsColumnSequenceGenerator : IDataSourceViewXsColumnSequenceGenerator {
    private readonly IDataSourceViewXsColumnElementGenerator _columnElementGenerator;

    public DataSourceViewXsColumnSequenceGenerator(IDataSourceViewXsColumnElementGenerator columnElementGenerator) {
        _columnElementGenerator = columnElementGenerator;
    }

    public DataSourceViewXsColumnSequence Generate(IReadOnlyList<WarehouseTableColumn> columns, IReadOnlyList<CalculatedColumn> calculatedColumns) {
        // Warehouse columns come first, then calculated columns, each in input order. Overload
        // resolution on the method group picks the matching Generate for each list.
        var elements = columns.Select(_columnElementGenerator.Generate)
            .Concat(calculatedColumns.Select(_columnElementGenerator.Generate))
            .ToArray();

        // When both lists are empty, Elements becomes null rather than an empty array, so the
        // sequence carries no element list at all.
        return new DataSourceViewXsColumnSequence {
            Elements = elements.Any() ? elements : null
        };
    }
}
