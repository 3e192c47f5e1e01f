/*
 * Renders column-profiling queries from ColumnProfilerQueryGenerator as SQL Server text, all
 * through one shared generator whose PhysicalNames resolver casts table ids back to NamedTableId.
 * One test pins the exact text of the top-values query for a string column. The other checks that
 * the max-value alias appears for an integer column and not for a string column.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.SqlGraph;
using ObmeDor.Warehouse.MsSqlServer;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class ColumnProfilerQueryTests
    {
        /// <summary>
        /// Shared by both tests; it holds no per-test input.
        /// </summary>
        private static readonly IQuerySqlGenerator Generator = new MsSqlServerWarehouseQuerySqlGenerator(
            new MsSqlServerIdentifierSqlGenerator(), new PhysicalNames(), new MsSqlServerQueryDataTypeNameGenerator());

        private sealed class PhysicalNames : INamedTableIdResolver
        {
            public NamedTableId Resolve(ITableId tableId) => (NamedTableId)tableId;
        }

        // Profiling: the most frequent values of a string column, empty strings counted as no value.
        [Fact]
        public void ValuesQueryGroupsCountsAndSkipsEmptyStrings()
        {
            var name = new Column(new ColumnId("Name"), new DisplayName("Name"), StringDataType.Max);
            // The last two arguments name the aliases, Cnt for the count and Val for the value, as
            // they appear in the expected SQL.
            var sql = new ColumnProfilerQueryGenerator()
                .CreateQueryForValues(new NamedTableId("Warehouse", "Customer"), name, "Cnt", "Val")
                .GenerateQuerySql(Generator);

            // Empty strings are excluded twice: the CASE turns N'' into NULL so COUNT_BIG skips
            // it, and the WHERE drops it along with NULLs; TOP 20 with ORDER BY [Cnt] DESC keeps
            // the 20 most frequent values.
            Assert.Equal(
                "SELECT TOP 20\r\n  [Name] AS [Val],\r\n  COUNT_BIG(CASE\r\n    WHEN [Name] = N'' THEN NULL\r\n    ELSE [Name]\r\n  END) AS [Cnt]\r\n" +
                "FROM [Warehouse].[Customer] AS [Customer]\r\nWHERE ([Name] IS NOT NULL\r\n  AND [Name] != N'')\r\nGROUP BY [Name]\r\nORDER BY [Cnt] DESC",
                sql);
        }

        // Only integer columns get the max value.
        [Fact]
        public void CountsQueryTakesMaxOnlyForIntegers()
        {
            var generator = new ColumnProfilerQueryGenerator();
            var table = new NamedTableId("Warehouse", "Customer");
            var text = new Column(new ColumnId("Name"), new DisplayName("Name"), StringDataType.Max);
            var number = new Column(new ColumnId("No"), new DisplayName("No"), new IntegerDataType());

            // The last argument is the max-value alias, so finding it in the SQL shows whether a
            // max was taken; the string column must not get one.
            Assert.DoesNotContain("MaxV", generator.CreateQueryForCounts(table, text, "C", "D", "N", "E", "MaxV").GenerateQuerySql(Generator));
            Assert.Contains("MaxV", generator.CreateQueryForCounts(table, number, "C", "D", "N", "E", "MaxV").GenerateQuerySql(Generator));
        }
    }
}
