/*
 * Builds a SQL CASE expression that yields a financial dimension's value column for rows whose
 * paired type-code column equals the requested dimension code, or NULL otherwise. Each table
 * link's expression is parsed into tokens. Each token is resolved to selected columns, and the
 * resolved left and right sides become (type column, value column) pairs. Pairs are matched by
 * position, or by dimension number when an indexed column is involved. The parser and name
 * generator are held by a single registered instance and reused on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.DataSource.SageX3.Api;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    [SingleInstance(As = new[] { typeof(ISageX3FinancialDimensionCalculationExpressionBuilder) })]
    public class SageX3FinancialDimensionCalculationExpressionBuilder : ISageX3FinancialDimensionCalculationExpressionBuilder
    {
        private ISageX3ConfigurableSourceColumnNameGenerator _sourceColumnNameGenerator;
        private readonly LinkExpressionParser _linkExpressionParser;

        public SageX3FinancialDimensionCalculationExpressionBuilder(ISageX3ConfigurableSourceColumnNameGenerator sourceColumnNameGenerator)
        {
            _sourceColumnNameGenerator = sourceColumnNameGenerator;
            _linkExpressionParser = new LinkExpressionParser();
        }

        // A new three-character string type is created on each access. It types the dimension code
        // literal used in comparisons.
        private static SqlDataType DimensionTypeCodeDataType => new SqlStringDataType(3);

        public IExpression Build(
            SageX3DimensionCode dimensionCode,
            IReadOnlyList<IColumn> selectedColumns,
            IEnumerable<TableLink> tableLinks,
            IConfiguredDataSource dataSource)
        {
            // By default, columns are referenced in the CASE expression by their database name.
            return Build(dimensionCode, selectedColumns, tableLinks, dataSource, c => c.Name.Database);
        }

        public IExpression Build(
            SageX3DimensionCode dimensionCode,
            IReadOnlyList<IColumn> selectedColumns,
            IEnumerable<TableLink> tableLinks,
            IConfiguredDataSource dataSource,
            Func<IColumn, DatabaseName> getName)
        {
            // The parser receives domain names for the selected columns. Columns with no domain
            // name are dropped, and duplicates are removed.
            var domainColumnNames = selectedColumns.Select(c => _sourceColumnNameGenerator!.GetDomainColumnName(new DatabaseColumnName(c.Id.Value), dataSource)).NotNull().Distinct().ToList();
            // Mappings from all links are concatenated in link order, and that order becomes the
            // order of the WHEN branches.
            return BuildExpression(tableLinks.SelectMany(l => DimensionColumns(selectedColumns, dataSource, domainColumnNames, l)).ToList(), dimensionCode, getName);
        }

        private static IExpression BuildExpression(IReadOnlyList<DimensionColumnMapping> dimensionColumnMappings, SageX3DimensionCode dimensionCode, Func<IColumn, DatabaseName> getName)
        {
            // With no usable mapping, the result is a plain NULL literal rather than a CASE with
            // no branches.
            if (dimensionColumnMappings.None())
            {
                return QLiteral.Null;
            }

            // Each mapping adds "WHEN type = code THEN value", so the first matching branch wins.
            // Rows that match no branch fall to the trailing NULL.
            return new QCase(
                    dimensionColumnMappings.Select(c => new QCaseWhenThenStatement(new QTwoExpressionConstraint(new QColumn((string)getName(c.DimensionTypeColumn)), ConstraintOperator.Equivalent, new QLiteral(DimensionTypeCodeDataType, dimensionCode.Value)), new QColumn((string)getName(c.DimensionValueColumn)))),
                    QLiteral.Null
                );
        }

        private IEnumerable<DimensionColumnMapping> DimensionColumns(IReadOnlyList<IColumn> selectedColumns, IConfiguredDataSource dataSource, List<DomainColumnName> domainColumnNames, TableLink tableLink)
        {
            var tokens = _linkExpressionParser.Parse(tableLink.LinkExpression, domainColumnNames).ToList();
            var columns = tokens.Select(c => ColumnNames(c, selectedColumns, dataSource)).NotNull().ToList();
            // The link is used only when exactly two resolved column lists remain after nulls are
            // removed. Otherwise it adds nothing. Literals resolve to empty lists, not null.
            if (columns.Count != 2)
            {
                return Array.Empty<DimensionColumnMapping>();
            }

            // The left side holds dimension type-code columns, and the right side holds value
            // columns.
            var leftColumns = columns[0].ToList();
            var rightColumns = columns[1].ToList();
            if (!tokens.Any(c => c.Match(
                    column => false,
                    literal => false,
                    indexedColumn => true,
                    indexedLiteral => false,
                    fixedIndexedColumn => false
                )))
            {
                // Without an indexed column, pairing is positional and stops at the shorter list.
                // For example, two type columns against one value column give one mapping.
                return leftColumns.Zip(rightColumns, (type, value) => new DimensionColumnMapping(type, value));
            }

            return MapColumnsWithSameDimensionality(leftColumns, rightColumns, dataSource);
        }

        private IReadOnlyList<IColumn> ColumnNames(ILinkExpressionComponent component, IReadOnlyList<IColumn> selectedColumns, IConfiguredDataSource dataSource)
        {
            return component.Match<IReadOnlyList<IColumn>>(
                column =>
                {
                    var columnName = _sourceColumnNameGenerator!.GetSourceColumnName(column.ColumnName, dataSource);
                    return selectedColumns.FirstOrDefault(c => c.Id.Value == (string)columnName).ToEnumerableOrEmpty();
                },
                literal => Array.Empty<IColumn>(),
                indexedColumn => selectedColumns.Where(column => column.Id.Value.StartsWith((string)indexedColumn.ColumnName + "_", StringComparison.Ordinal)).ToList(),
                indexedLiteral => Array.Empty<IColumn>(),
                fixedIndexedColumn =>
                {
                    var columnName = _sourceColumnNameGenerator!.GetSourceColumnName(fixedIndexedColumn.ColumnName, dataSource, fixedIndexedColumn.DimensionNumber);
                    return selectedColumns.FirstOrDefault(column => column.Id.Value == (string)columnName).ToEnumerableOrEmpty();
                }
            );
        }

        private IEnumerable<DimensionColumnMapping> MapColumnsWithSameDimensionality(IEnumerable<IColumn> dimensionTypeCodeColumns, IReadOnlyList<IColumn> dimensionValueColumns, IConfiguredDataSource dataSource)
        {
            foreach (var typeColumn in dimensionTypeCodeColumns)
            {
                // Each type column is paired with the first value column that has the same
                // dimension number. Type columns without a partner are skipped.
                var dimensionNumber = _sourceColumnNameGenerator!.GetDimensionNumber(new DatabaseColumnName(typeColumn.Id.Value), dataSource);
                var valueColumn = dimensionValueColumns.FirstOrDefault(c => _sourceColumnNameGenerator!.GetDimensionNumber(new DatabaseColumnName(c.Id.Value), dataSource) == dimensionNumber);
                if (valueColumn != null)
                {
                    yield return new DimensionColumnMapping(typeColumn, valueColumn);
                }
            }
        }

        // Pairs the column holding the dimension type code with the column holding that
        // dimension's value.
        private record DimensionColumnMapping(IColumn DimensionTypeColumn, IColumn DimensionValueColumn);
    }
}
