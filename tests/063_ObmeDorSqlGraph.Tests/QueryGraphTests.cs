/*
 * Tests the SQL query graph on small graphs built by hand. The cases are collecting common table
 * expressions across nested queries, giving ordered selects a row limit, the result type of IS
 * NULL, how an unpivot groups the columns added to it, and conversion between modeller and SQL
 * data types.
 */
using System.Linq;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;
using Xunit;

namespace ObmeDor.SqlGraph.Tests
{
    public class QueryGraphTests
    {
        /// <summary>
        /// A minimal query node: a select of column Id from a dbo table with the given name.
        /// </summary>
        private static QSelect SelectFrom(string table) => new QSelect(new QTable(new NamedTableId("dbo", table)), new QColumn("Id"));

        [Fact]
        public void Common_table_expressions_of_nested_queries_come_first_and_each_name_once()
        {
            // The source query refers to its own CTE "Base"; the outer query takes the source as
            // CTE "Source" and joins a sub-query that declares "Base" again.
            var source = SelectFrom("Orders");
            source.AddWithStatement("Base", SelectFrom("Customers"));
            var joined = SelectFrom("Lines");
            joined.ExplicitAlias = "L";
            joined.AddWithStatement("Base", SelectFrom("Other"));

            var outer = new QSelect(new QCteIdentifier("Source"));
            outer.AddWithStatement("Source", source);
            outer.AddJoinStatement(new QJoin(joined, QJoinType.Left));

            // The walk reaches the outer query's own CTE, that CTE's query and the joined
            // sub-query. "Base" is declared twice but appears once, and it comes before "Source".
            var names = outer.CollectWithStatements().Select(w => w.Name).ToList();

            Assert.Equal(new[] { "Base", "Source" }, names);
        }

        [Fact]
        public void Ordered_selects_anywhere_in_the_graph_get_a_row_limit_and_others_keep_theirs()
        {
            var ordered = SelectFrom("Orders");
            // This select is ordered but has no Top; the other select has both.
            ordered.AddOrderBy(new QOrderBy(new QColumn("Id"), ColumnSortOrder.Descending));
            ordered.ExplicitAlias = "O";
            var limited = SelectFrom("Lines");
            limited.AddOrderBy(new QOrderBy(new QColumn("Id"), ColumnSortOrder.Ascending));
            limited.Top = 5;
            var union = new QUnion(UnionType.All);
            // The ordered select is wrapped as the source of another select, so it is reached only
            // through a nested source and not as a direct union member.
            union.AddUnion(new QSelect(ordered));
            union.AddUnion(limited);

            // Expected: the ordered select gets int.MaxValue as its Top, the select that already
            // had Top keeps 5, and the wrapper, which has no ORDER BY, stays null.
            union.EnsureOrderedSelectsHaveTop();

            Assert.Equal(int.MaxValue, ordered.Top);
            Assert.Equal(5, limited.Top);
            Assert.Null(((QSelect)union.Unions[0]).Top);
        }

        [Fact]
        public void Is_null_takes_the_common_type_of_its_two_expressions()
        {
            // The composite key casts a string length and the text "N" to one type.
            var isNull = new QIsNull(new QStringLength(new QColumn("Name")), new QLiteral(new SqlStringDataType(1), "N"));

            // The expected type is a string of length 20, not the length 1 of the literal.
            Assert.Equal(new SqlStringDataType(20), isNull.DataType);
        }

        [Fact]
        public void An_unpivot_has_one_row_per_key_in_order_with_no_input_for_a_missing_measure()
        {
            // Month is the key column; each Add below takes an input column, its key value and the
            // measure it feeds.
            var unpivot = new QUnpivot(new QColumn("Month"));
            var amount = new QColumn("Amount");
            var count = new QColumn("Count");
            var january = new QLiteral(SqlStringDataType.Default, "Jan");
            var february = new QLiteral(SqlStringDataType.Default, "Feb");
            unpivot.Add(new QColumn("JanAmount"), january, amount);
            unpivot.Add(new QColumn("FebAmount"), february, amount);
            unpivot.Add(new QColumn("JanCount"), january, count);

            // Key values are listed once each, in the order first added: January appears in two
            // Adds but only once here.
            Assert.Equal(new[] { january, february }, unpivot.PivotKeyValues);
            Assert.Equal(new[] { amount, count }, unpivot.MeasureColumns);
            // For January the Count measure is fed by JanCount. February has no count input, so
            // its dictionary has no entry for that measure.
            Assert.Equal("JanCount", unpivot.InColumnsByMeasureColumnForValue(january)[count].SourceName);
            Assert.False(unpivot.InColumnsByMeasureColumnForValue(february).ContainsKey(count));
            // The measure columns offered to a select belong to the unpivot itself, so outer
            // queries reference them through it.
            Assert.All(unpivot.MeasureColumnsForSelect, c => Assert.Same(unpivot, c.Table));
        }

        [Fact]
        public void Modeller_and_sql_data_types_convert_both_ways_with_their_length_and_time_zone()
        {
            // String length and time zone are carried over in both directions. A date-time with no
            // zone maps to the default of the other side.
            Assert.Equal(new SqlStringDataType(35), new StringDataType(35).ToSqlDataType());
            Assert.Equal(new SqlDateTimeDataType("W. Europe Standard Time"), new DateTimeDataType("W. Europe Standard Time").ToSqlDataType());
            Assert.Equal(new BinaryDataType(16), new SqlBinaryDataType(16).ToModellerType());
            Assert.Equal(new DateTimeDataType(), new SqlDateTimeDataType().ToModellerType());
        }
    }
}
