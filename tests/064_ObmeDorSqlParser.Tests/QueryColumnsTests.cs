/*
 * Parses a query that pivots a subquery and asks SelectSourceColumnsProvider for the columns of
 * the outer FROM source. The nested Tables class serves as both name and column provider, naming
 * each table by its identifier and giving it no columns.
 */
using System;
using System.Linq;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.TableNodes;
using ObmeDor.SqlParser.Visitors;
using Xunit;

namespace ObmeDor.SqlParser.Tests
{
    public class QueryColumnsTests
    {
        private class Tables : ITableNameProvider, ITableColumnsProvider
        {
            public string GetTableName(ITableNode table) => ((IdentifierNode)table).Value;

            public IQueryColumns GetTableColumns(ITableNode table) => new QueryColumns(Array.Empty<IQueryColumn>(), GetTableName(table));
        }

        [Fact]
        public void A_pivot_uses_up_its_source_columns_by_the_names_the_source_gives_them()
        {
            var statement = new NoUnparsedPipelinesSqlStatementsParser().ParseStatement(
                "SELECT * FROM (SELECT Qty AS Amount, Amount AS Original, Kind FROM Sales) s " +
                "PIVOT (SUM(Amount) FOR Kind IN (A, B)) p");
            var tables = new Tables();

            var columns = new SelectSourceColumnsProvider(tables, tables).GetSelectColumns(((SelectNode)statement.Query).Source);

            // The pivot consumes Amount (the alias of Qty) and Kind, keeps Original, and adds one
            // column for each IN value.
            Assert.Equal(new[] { "Original", "A", "B" }, columns.Columns.Select(c => c.Name));
        }
    }
}
