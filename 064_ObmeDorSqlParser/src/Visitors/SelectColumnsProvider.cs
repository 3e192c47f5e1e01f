/*
 * Works out the columns that one select-list item produces, given the columns already available
 * from the query's sources. An expression item yields a single column named by its alias. A column
 * reference is resolved against the source columns or built fresh. `*` returns the source set
 * itself, and `table.*` narrows it with Reduce to that table's name. The table name provider turns
 * table nodes into the names used for that matching.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.ColumnNameNodes;
using ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes;
using ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes;

namespace ObmeDor.SqlParser.Visitors
{
    public class SelectColumnsProvider
    {
        /// <summary>
        /// Columns from the enclosing select's sources, shared by every target of that select.
        /// </summary>
        private readonly IQueryColumns fromColumns;
        private readonly ITableNameProvider tableNameProvider;

        public SelectColumnsProvider(IQueryColumns fromColumns, ITableNameProvider tableNameProvider)
        {
            this.fromColumns = fromColumns;
            this.tableNameProvider = tableNameProvider;
        }

        public IQueryColumns GetSelectColumns(ISelectTargetNode selectTargetNode)
        {
            return selectTargetNode.Match(expressionSelect => TargetColumns(expressionSelect),
                                          columnSelect => TargetColumns(columnSelect),
                                          allSelect => TargetColumns(allSelect),
                                          tableSelect => TargetColumns(tableSelect));
        }

        private static IQueryColumns TargetColumns(ExpressionSelectTargetNode expressionSelectTargetNode)
        {
            // A single-argument column has no table, and its database name is the alias as well.
            List<QueryColumn> list = new() { new QueryColumn(expressionSelectTargetNode.Alias) };
            return new QueryColumns(list);
        }

        private IQueryColumns TargetColumns(ColumnSelectTargetNode columnSelectTargetNode)
        {
            // The alias is applied after resolution, so only the visible name changes and the
            // source column's database names are kept.
            List<IQueryColumn> list = new() { GetColumnSelectTargetColumn(columnSelectTargetNode.ColumnName).ApplyAlias(columnSelectTargetNode.Alias) };
            return new QueryColumns(list);
        }

        private IQueryColumns TargetColumns(AllSelectTargetNode allSelectTargetNode)
        {
            // Returns the same instance, so an any-column source stays any-column in the result.
            return fromColumns;
        }

        private IQueryColumns TargetColumns(TableSelectTargetNode tableSelectTargetNode)
        {
            var tableName = tableNameProvider.GetTableName(tableSelectTargetNode.Table);
            // Example: sources holding t.a, u.b and the untabled c, with the item t.*, yield t.a
            // and c.
            return fromColumns.Reduce(tableName);
        }

        private IQueryColumn GetColumnSelectTargetColumn(IColumnNameNode columnNameNode)
        {
            return columnNameNode.Match(simpleColumnName => GetColumnSelectTargetColumn(simpleColumnName),
                                        qualifiedColumnName => GetColumnSelectTargetColumn(qualifiedColumnName));
        }

        private IQueryColumn GetColumnSelectTargetColumn(SimpleColumnNameNode simpleColumnNameNode)
        {
            // Matches on the visible name with case counted. SingleOrDefault throws
            // InvalidOperationException if two source columns share the name. If none matches, a
            // new untabled column is made.
            return fromColumns.Columns.SingleOrDefault(c => c.Name == simpleColumnNameNode.Name)
                ?? new QueryColumn(simpleColumnNameNode.Name);
        }

        private IQueryColumn GetColumnSelectTargetColumn(QualifiedColumnNameNode qualifiedColumnNameNode)
        {
            // A qualified reference is not looked up in the source columns. It is built new, with
            // its table name taken from the provider.
            return new QueryColumn(qualifiedColumnNameNode.Name, tableNameProvider.GetTableName(qualifiedColumnNameNode.Table));
        }
    }
}
