/*
 * Parses one statement with a CTE, a scalar sub-query, a join, a derived table and a UNION. It
 * then checks the table names SelectSourceTableReferencesProvider returns, in order.
 */
using System.Linq;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.TableNodes;
using ObmeDor.SqlParser.Visitors;
using Xunit;

namespace ObmeDor.SqlParser.Tests
{
    public class TableReferencesTests
    {
        /// <summary>
        /// Reduces either table node to its bare table name and drops any schema. Any other node
        /// type makes the cast throw.
        /// </summary>
        private static string Name(ITableNode table) =>
            table is IdentifierNode identifier ? identifier.Value : ((QualifiedTableNameNode)table).Table;

        [Fact]
        public void Every_table_a_statement_reads_is_listed_in_query_order_with_queries_first()
        {
            var statement = new NoUnparsedPipelinesSqlStatementsParser().ParseStatement(
                "WITH Recent (Id) AS (SELECT Id FROM Orders) " +
                "SELECT c.Name, (SELECT MAX(p.Amount) FROM Payments p) AS Top1 " +
                "FROM Sales.Customers c INNER JOIN Recent r ON c.Id = r.Id, (SELECT Id FROM Returns) AS x " +
                "UNION SELECT Name, 0 FROM Suppliers");

            var tables = new SelectSourceTableReferencesProvider().GetReferences(statement);

            // The CTE query's Orders comes first, then Payments from the select list, then the
            // FROM items in order. The CTE name Recent is listed as a table too, and Suppliers
            // from the UNION comes last.
            Assert.Equal(new[] { "Orders", "Payments", "Customers", "Recent", "Returns", "Suppliers" }, tables.Select(Name));
        }
    }
}
