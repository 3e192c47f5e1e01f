/*
 * Parses SQL text with NoUnparsedPipelinesSqlStatementsParser and walks the syntax tree it
 * returns. The first case is a join with aliases and a WHERE clause, the second a TOP WITH TIES
 * select. A third case uses WarehouseQuerySqlValidator on a statement that stops after WHERE and
 * expects exactly one error.
 */
using System.Linq;
using Irony;
using ObmeDor.SqlParser;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.ColumnNameNodes;
using ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes;
using ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes;
using ObmeDor.SqlParser.SyntaxTree.TableNodes;
using Xunit;

namespace ObmeDor.SqlParser.Tests
{
    public class SqlParserTests
    {
        [Fact]
        public void A_select_with_a_join_and_a_where_clause_is_parsed_into_its_syntax_tree()
        {
            var statement = new NoUnparsedPipelinesSqlStatementsParser().ParseStatement(
                "SELECT c.Name AS CustomerName, o.Amount FROM Sales.Customers AS c INNER JOIN Orders o ON c.Id = o.CustomerId WHERE o.Amount > 10");

            Assert.NotNull(statement);
            Assert.Empty(statement.With);
            var select = Assert.IsType<SelectNode>(statement.Query);

            Assert.Equal(2, select.Targets.Count);
            var first = Assert.IsType<ColumnSelectTargetNode>(select.Targets[0]);
            Assert.Equal("CustomerName", first.Alias);
            var firstColumn = Assert.IsType<QualifiedColumnNameNode>(first.ColumnName);
            Assert.Equal("Name", firstColumn.Name);
            Assert.Equal("c", Assert.IsType<IdentifierNode>(firstColumn.Table).Value);

            // The FROM clause is a list source with a single entry, the join. Its left side is the
            // schema-qualified table aliased with AS, and its right side is a bare identifier
            // aliased without AS.
            var join = Assert.IsType<JoinSelectSourceNode>(Assert.IsType<ListSelectSourceNode>(select.Source).SelectSources.Single());
            var left = Assert.IsType<TableSelectSourceNode>(join.Left);
            Assert.Equal("c", left.Alias);
            var leftTable = Assert.IsType<QualifiedTableNameNode>(left.Table);
            Assert.Equal(("Sales", "Customers"), (leftTable.Schema, leftTable.Table));
            var right = Assert.IsType<TableSelectSourceNode>(join.Right);
            Assert.Equal(("Orders", "o"), (Assert.IsType<IdentifierNode>(right.Table).Value, right.Alias));
            Assert.NotNull(join.Condition);

            // The WHERE expression is a real node, not EmptyNode.
            Assert.IsNotType<EmptyNode>(select.WhereExpression);
        }

        [Fact]
        public void A_select_with_top_with_ties_is_parsed()
        {
            var statement = new NoUnparsedPipelinesSqlStatementsParser().ParseStatement(
                "SELECT TOP 5 WITH TIES Name, Amount FROM Orders ORDER BY Amount");

            // Only the parse and the two targets, Name and Amount, are checked.
            Assert.NotNull(statement);
            Assert.Equal(2, Assert.IsType<SelectNode>(statement.Query).Targets.Count);
        }

        [Fact]
        public void A_malformed_statement_is_reported_with_the_position_of_the_fault()
        {
            var messages = new WarehouseQuerySqlValidator().ValidateStatement("SELECT a FROM t WHERE").ToList();

            var error = Assert.Single(messages);
            Assert.Equal(ErrorLevel.Error, error.Level);
            Assert.Equal(0, error.Location.Line);
            Assert.Equal(21, error.Location.Column);
        }
    }
}
