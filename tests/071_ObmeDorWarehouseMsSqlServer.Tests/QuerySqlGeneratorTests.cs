/*
 * Checks the T-SQL text that the SQL Server warehouse query generator writes for query graphs
 * built from selects, joins, constraints and expressions. Each test builds a graph with the small
 * helpers below, which place every table in the "Warehouse" schema. It renders the graph through
 * the one static generator shared by all tests and compares the whole string, including CRLF line
 * breaks, two-space indents and the absence of a trailing newline. The two culture tests render
 * through GenerateUnderCulture, which switches the thread's culture only for the call.
 */
using System;
using System.Globalization;
using System.Threading;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;
using Xunit;

namespace ObmeDor.Warehouse.MsSqlServer.Tests
{
    public class QuerySqlGeneratorTests
    {
        /// <summary>
        /// The generator as the SQL Server warehouse server builds it; tables are named by schema and
        /// physical name, which the resolver hands on as they are.
        /// </summary>
        private static readonly IQuerySqlGenerator Generator = new MsSqlServerWarehouseQuerySqlGenerator(
            new MsSqlServerIdentifierSqlGenerator(), new PhysicalNames(), new MsSqlServerQueryDataTypeNameGenerator());

        /// <summary>
        /// Every table lands in the "Warehouse" schema; a null alias makes the SQL refer to the
        /// table by its physical name, so "Q]1" is written as "AS [Q]]1]".
        /// </summary>
        private static QTable Table(string table, string alias = null) => new QTable(new NamedTableId("Warehouse", table), alias);

        /// <summary>
        /// Table is set after construction so the column is qualified by that table's alias, or by
        /// its name when it has none; the column alias only becomes an AS name in the select list.
        /// </summary>
        private static QColumn Column(QTable table, string name, string alias = null) => new QColumn(name, alias) { Table = table };

        /// <summary>
        /// Shorthand for a binary comparison; the operator picks the T-SQL sign, e.g. NotEquals is
        /// written as "!=" and GreaterThan as "&gt;".
        /// </summary>
        private static QTwoExpressionConstraint Compare(IExpression left, ConstraintOperator op, IExpression right) =>
            new QTwoExpressionConstraint(left, op, right);

        /// <summary>
        /// No calculation template is rendered on this path, so it runs under Mono too (Mono can't
        /// load the calculation templates' TemplateVariables type).
        /// </summary>
        [Fact]
        public void A_select_with_a_join_a_where_clause_and_aliases_is_written_as_T_SQL()
        {
            var orders = Table("Sales Orders", "o");
            var customers = Table("Customers", "c");
            var select = new QSelect(orders);
            select.AddColumn(Column(orders, "OrderNo"));
            // An alias containing a space stays one bracketed identifier, "[Customer Name]".
            select.AddColumn(Column(customers, "Name", "Customer Name"));
            // Left is written as LEFT OUTER JOIN, and the join's constraints become its ON clause.
            var join = new QJoin(customers, QJoinType.Left);
            join.AddConstraint(Compare(Column(orders, "CustomerId"), ConstraintOperator.Equals, Column(customers, "Id")));
            select.AddJoinStatement(join);
            // An integer literal is written bare, while the string literal on the next line gets
            // the N prefix of a Unicode string.
            select.AddConstraint(Compare(Column(orders, "Amount"), ConstraintOperator.GreaterThan, new QLiteral(new SqlIntegerDataType(), 100)));
            select.AddConstraint(Compare(Column(customers, "Country"), ConstraintOperator.NotEquals, new QLiteral(SqlStringDataType.Default, "DK")));

            var sql = select.GenerateQuerySql(Generator);

            // Select items go one per line with a two-space indent and a comma after all but the
            // last; a second WHERE condition starts a new line with "  AND".
            Assert.Equal(
                "SELECT\r\n" +
                "  [o].[OrderNo],\r\n" +
                "  [c].[Name] AS [Customer Name]\r\n" +
                "FROM [Warehouse].[Sales Orders] AS [o]\r\n" +
                "LEFT OUTER JOIN [Warehouse].[Customers] AS [c]\r\n" +
                "ON [o].[CustomerId] = [c].[Id]\r\n" +
                "WHERE [o].[Amount] > 100\r\n" +
                "  AND [c].[Country] != N'DK'",
                sql);
        }

        [Fact]
        public void Identifiers_are_bracketed_with_closing_brackets_doubled_and_strings_are_unicode_with_quotes_doubled()
        {
            // Without an alias the table is referred to by its physical name.
            var table = Table("Q]1");
            // A closing bracket inside a name is doubled, so "Q]1" becomes [Q]]1], "a]b" becomes
            // [a]]b] and "x]y" becomes [x]]y].
            var select = new QSelect(table);
            select.AddColumn(Column(table, "a]b", "x]y"));
            // The single quote inside the value is doubled within N'...' rather than ending the
            // literal.
            select.AddConstraint(Compare(Column(table, "Name"), ConstraintOperator.Equals, new QLiteral(SqlStringDataType.Default, "O'Brien")));

            Assert.Equal(
                "SELECT\r\n" +
                "  [Q]]1].[a]]b] AS [x]]y]\r\n" +
                "FROM [Warehouse].[Q]]1] AS [Q]]1]\r\n" +
                "WHERE [Q]]1].[Name] = N'O''Brien'",
                select.GenerateQuerySql(Generator));
        }

        [Fact]
        public void Empty_names_and_unaliased_sub_selects_are_refused()
        {
            var table = Table("Orders", "o");

            // Each lambda both builds and renders its graph, so the refusal is checked somewhere
            // within that whole call; an empty column name here gives
            // EmptyIdentifierNotPermittedException.
            Assert.Throws<EmptyIdentifierNotPermittedException>(() => new QSelect(table, Column(table, "")).GenerateQuerySql(Generator));
            // An empty schema in the table id is refused on its own, even though the table has an
            // alias.
            Assert.Throws<EmptySchemaNotPermittedException>(() => new QSelect(new QTable(new NamedTableId("", "Orders"), "o")).GenerateQuerySql(Generator));
            // A select used as the FROM source of another select has no ExplicitAlias, so there is
            // no name to write after ") AS"; that is refused.
            Assert.Throws<EmptyAliasNotPermittedException>(() => new QSelect(new QSelect(table)).GenerateQuerySql(Generator));
        }

        [Fact]
        public void A_joined_sub_select_is_bracketed_one_level_deeper_and_all_its_join_conditions_must_hold()
        {
            var orders = Table("Orders", "o");
            var lines = Table("Lines", "l");
            // ExplicitAlias names the derived table, which yields ") AS [t]" in the outer query.
            var totals = new QSelect(lines) { ExplicitAlias = "t" };
            totals.AddColumn(Column(lines, "OrderId"));
            // Sum wraps the column as SUM([l].[Amount]), and the expression column's alias names
            // it [Total].
            totals.AddColumn(new QExpressionColumn(new QAggregateExpression(Column(lines, "Amount"), AggregationFunction.Sum), "Total"));
            totals.AddGroupBy(Column(lines, "OrderId"));
            // With no join type given, the join is written as INNER JOIN.
            var join = new QJoin(totals);
            // A column whose Table is the sub-select is qualified by the sub-select's alias,
            // giving [t].[OrderId].
            join.AddConstraint(Compare(Column(orders, "Id"), ConstraintOperator.Equals, new QColumn("OrderId") { Table = totals }));
            // A second join constraint is added to the ON clause with "  AND", so both conditions
            // must hold.
            join.AddConstraint(Compare(new QColumn("Total") { Table = totals }, ConstraintOperator.GreaterThan, new QLiteral(new SqlIntegerDataType(), 0)));
            var select = new QSelect(orders, Column(orders, "OrderNo"));
            select.AddJoinStatement(join);

            // The sub-select sits inside "(" and ")" and is indented two spaces deeper than the
            // outer query, with its own GROUP BY inside the parentheses.
            Assert.Equal(
                "SELECT\r\n" +
                "  [o].[OrderNo]\r\n" +
                "FROM [Warehouse].[Orders] AS [o]\r\n" +
                "INNER JOIN (\r\n" +
                "  SELECT\r\n" +
                "    [l].[OrderId],\r\n" +
                "    SUM([l].[Amount]) AS [Total]\r\n" +
                "  FROM [Warehouse].[Lines] AS [l]\r\n" +
                "  GROUP BY [l].[OrderId]\r\n" +
                ") AS [t]\r\n" +
                "ON [o].[Id] = [t].[OrderId]\r\n" +
                "  AND [t].[Total] > 0",
                select.GenerateQuerySql(Generator));
        }

        [Fact]
        public void Null_tests_negations_value_lists_and_or_groups_are_written_in_the_where_clause()
        {
            var orders = Table("Orders", "o");
            var select = new QSelect(orders);
            select.AddConstraint(new QNullConstraint(Column(orders, "ShippedAt"), NullConstraintOperator.IsNull));
            // NOT wraps its inner constraint in parentheses, and IN writes the literal list
            // comma-separated.
            select.AddConstraint(new QNotConstraint(new QInConstraint(Column(orders, "Status"),
                new[] { new QLiteral(SqlStringDataType.Default, "X"), new QLiteral(SqlStringDataType.Default, "Y") })));
            // An Or group is parenthesised as a whole, and each later member starts a new line
            // with "  OR  ", which lines up with the "  AND" prefix of the outer conditions.
            select.AddConstraint(new QCompositeConstraint(new IConstraint[]
            {
                Compare(Column(orders, "Amount"), ConstraintOperator.GreaterThan, new QLiteral(new SqlIntegerDataType(), 100)),
                new QNullConstraint(Column(orders, "Discount"), NullConstraintOperator.IsNotNull),
            }, CompositeConstraintOperator.Or));

            Assert.Equal(
                "SELECT *\r\n" +
                "FROM [Warehouse].[Orders] AS [o]\r\n" +
                "WHERE [o].[ShippedAt] IS NULL\r\n" +
                "  AND NOT ([o].[Status] IN (N'X', N'Y'))\r\n" +
                "  AND ([o].[Amount] > 100\r\n" +
                "  OR  [o].[Discount] IS NOT NULL)",
                select.GenerateQuerySql(Generator));
        }

        [Fact]
        public void Like_patterns_escape_wildcards_and_brackets_of_values_and_columns_and_cast_non_text_columns()
        {
            var orders = Table("Orders", "o");
            var select = new QSelect(orders);
            // The value goes into the SQL unchanged and is escaped on the server by REPLACE. The
            // backslash is replaced first so that the backslashes added for %, _ and [ are not
            // doubled again; "5%_[x]" thus matches literally between two % wildcards under ESCAPE
            // N'\'.
            select.AddConstraint(new QContainsConstraint(Column(orders, "Code"), new QStringValueCondition("5%_[x]")));
            // The integer-typed column is cast to NVARCHAR(20) before the REPLACE chain, and
            // StartsWith appends the % wildcard only after the pattern.
            var prefix = new QColumn("Prefix") { Table = orders, DataType = new SqlIntegerDataType() };
            select.AddConstraint(new QStartsWithConstraint(Column(orders, "Code"), new QStringColumnCondition(prefix)));

            Assert.Equal(
                "SELECT *\r\n" +
                "FROM [Warehouse].[Orders] AS [o]\r\n" +
                @"WHERE [o].[Code] LIKE N'%' + REPLACE(REPLACE(REPLACE(REPLACE(N'5%_[x]', '\', '\\'), '%', '\%'), '_', '\_'), '[', '\[') + N'%' ESCAPE N'\'" + "\r\n" +
                @"  AND [o].[Code] LIKE REPLACE(REPLACE(REPLACE(REPLACE(CAST([o].[Prefix] AS NVARCHAR(20)), '\', '\\'), '%', '\%'), '_', '\_'), '[', '\[') + N'%' ESCAPE N'\'",
                select.GenerateQuerySql(Generator));
        }

        [Fact]
        public void Aliases_name_select_items_and_a_cast_column_keeps_its_name_but_conditions_and_ordering_use_the_source()
        {
            var orders = Table("Orders", "o");
            // ExplicitCast with a decimal type writes CAST(... AS DECIMAL(38, 9)), and in the
            // select list the cast keeps the column's own name through AS [Amount].
            var amount = new QColumn("Amount") { Table = orders, DataType = new SqlDecimalDataType(), ExplicitCast = true };
            var orderNo = Column(orders, "OrderNo", "Number");
            // Distinct and Top combine into "SELECT DISTINCT TOP 10".
            var select = new QSelect(orders, orderNo, amount) { Top = 10, SelectType = QSelectType.Distinct };
            // The condition repeats the cast expression rather than using the column name, since a
            // WHERE clause can't see select-list names.
            select.AddConstraint(Compare(amount, ConstraintOperator.GreaterThan, new QLiteral(new SqlIntegerDataType(), 0)));
            // An empty string value is still written as a literal, N''.
            select.AddConstraint(Compare(orderNo, ConstraintOperator.NotEquals, new QLiteral(SqlStringDataType.Default, "")));
            // ORDER BY uses the source column [o].[OrderNo], not its alias [Number].
            select.AddOrderBy(new QOrderBy(orderNo, ColumnSortOrder.Descending));

            Assert.Equal(
                "SELECT DISTINCT TOP 10\r\n" +
                "  [o].[OrderNo] AS [Number],\r\n" +
                "  CAST([o].[Amount] AS DECIMAL(38, 9)) AS [Amount]\r\n" +
                "FROM [Warehouse].[Orders] AS [o]\r\n" +
                "WHERE CAST([o].[Amount] AS DECIMAL(38, 9)) > 0\r\n" +
                "  AND [o].[OrderNo] != N''\r\n" +
                "ORDER BY [o].[OrderNo] DESC",
                select.GenerateQuerySql(Generator));
        }

        [Fact]
        public void A_decimal_literal_is_written_with_a_decimal_point_under_a_comma_culture()
        {
            var orders = Table("Orders", "o");
            var select = new QSelect(orders);
            // Under de-DE a culture-aware ToString of 1.5m would give "1,5", which T-SQL reads as
            // two values; the expected text keeps the decimal point.
            select.AddConstraint(Compare(Column(orders, "Amount"), ConstraintOperator.GreaterThan, new QLiteral(new SqlDecimalDataType(), 1.5m)));

            Assert.Equal(
                "SELECT *\r\n" +
                "FROM [Warehouse].[Orders] AS [o]\r\n" +
                "WHERE [o].[Amount] > 1.5",
                GenerateUnderCulture(select, "de-DE"));
        }

        /// <summary>
        /// The history view's duration column, as the history transform builds it, under a culture whose
        /// decimal separator is a comma.
        /// </summary>
        [Fact]
        public void A_history_duration_divides_by_the_day_with_a_decimal_point_whatever_the_culture()
        {
            var history = Table("Sales_H", "h");
            // A Day difference is measured in seconds and divided by 86400.0, which gives
            // fractional days: 36 hours is 129600 / 86400.0 = 1.5. The ".0" keeps T-SQL from doing
            // integer division, and the expected output under da-DK shows it is not turned into
            // ",0".
            var duration = new QDateDiff(Column(history, "RevisionStart"), Column(history, "RevisionEnd"), DateDifferenceUnits.Day);
            var select = new QSelect(history, new QExpressionColumn(duration, "Duration"));

            Assert.Equal(
                "SELECT\r\n" +
                "  DATEDIFF(SECOND, [h].[RevisionStart], [h].[RevisionEnd]) / 86400.0 AS [Duration]\r\n" +
                "FROM [Warehouse].[Sales_H] AS [h]",
                GenerateUnderCulture(select, "da-DK"));
        }

        /// <summary>
        /// Swaps the current thread's culture for the duration of the render; the finally block
        /// restores it even when generation throws, so later tests on the same thread see the old
        /// culture.
        /// </summary>
        private static string GenerateUnderCulture(QSelect select, string culture)
        {
            var previous = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                return select.GenerateQuerySql(Generator);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        /// <summary>
        /// Resolves an id to itself by casting, so only NamedTableId inputs work; any other
        /// ITableId would throw InvalidCastException.
        /// </summary>
        private sealed class PhysicalNames : INamedTableIdResolver
        {
            public NamedTableId Resolve(ITableId tableId) => (NamedTableId)tableId;
        }
    }
}
