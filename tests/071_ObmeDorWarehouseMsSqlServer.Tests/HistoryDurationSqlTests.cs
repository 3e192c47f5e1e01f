using System.Globalization;
using System.Threading;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;
using Xunit;

namespace ObmeDor.Warehouse.MsSqlServer.Tests
{
    public class HistoryDurationSqlTests
    {
        private static readonly IQuerySqlGenerator Generator = new MsSqlServerWarehouseQuerySqlGenerator(
            new MsSqlServerIdentifierSqlGenerator(), new PhysicalNames(), new MsSqlServerQueryDataTypeNameGenerator());

        /// <summary>
        /// The history view's duration column, as the history transform builds it, under a culture whose
        /// decimal separator is a comma.
        /// </summary>
        [Fact]
        public void A_history_duration_divides_by_the_day_with_a_decimal_point_whatever_the_culture()
        {
            var history = new QTable(new NamedTableId("Warehouse", "Sales_H"), "h");
            var duration = new QDateDiff(new QColumn("RevisionStart") { Table = history }, new QColumn("RevisionEnd") { Table = history }, DateDifferenceUnits.Day);
            var select = new QSelect(history, new QExpressionColumn(duration, "Duration"));
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("da-DK");
            try
            {
                Assert.Equal(
                    "SELECT\r\n" +
                    "  DATEDIFF(SECOND, [h].[RevisionStart], [h].[RevisionEnd]) / 86400.0 AS [Duration]\r\n" +
                    "FROM [Warehouse].[Sales_H] AS [h]",
                    select.GenerateQuerySql(Generator));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        private sealed class PhysicalNames : INamedTableIdResolver
        {
            public NamedTableId Resolve(ITableId tableId) => (NamedTableId)tableId;
        }
    }
}
