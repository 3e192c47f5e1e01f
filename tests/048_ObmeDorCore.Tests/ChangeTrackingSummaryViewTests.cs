/*
 * Generates the SQL of the change-tracking summary and compensating views for one table and checks
 * the shape of the SQL Server text. Each test builds a query from ChangeTrackingColumns (a key
 * list, a tracked list and a third column list) and a set of composite keys. The query is then
 * rendered through MsSqlServerWarehouseQuerySqlGenerator, whose PhysicalNames resolver casts each
 * table id back to the NamedTableId it was made from.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.Warehouse.MsSqlServer;
using Xunit;

namespace ObmeDor.Core.Tests;

public class ChangeTrackingSummaryViewTests
{
    // The summary view: keys first, a key that is also tracked once, then the composite key; open revisions only.
    [Fact]
    public void SummaryViewSelectsKeysTrackedColumnsAndCompositeKeyOfOpenRevisions()
    {
        var id = new Column(new ColumnId("Id"), new DisplayName("Id"), StringDataType.Max);
        var name = new Column(new ColumnId("Name"), new DisplayName("Name"), StringDataType.Max);
        // Id is passed both as a key and among the tracked columns, yet the expected text selects
        // [Id] once, then [Name], then the Key composite built over Id and Name.
        var sql = ChangeTrackingSummaryView.GenerateQuery(new NamedTableId("Warehouse", "Customer"),
                new ChangeTrackingColumns(new[] { id }, new[] { name, id }, new IColumn[0]),
                new[] { new CompositeKey("Key", new[] { "Id", "Name" }, false) })
            .GenerateQuerySql(new MsSqlServerWarehouseQuerySqlGenerator(new MsSqlServerIdentifierSqlGenerator(), new PhysicalNames(), new MsSqlServerQueryDataTypeNameGenerator()));

        Assert.StartsWith("SELECT\r\n  [Id],\r\n  [Name],\r\n  ISNULL(CAST(LEN([Customer].[Id])", sql);
        // Lines end in \r\n, the table is aliased by its own name, and only rows whose revision
        // end is NULL are selected.
        Assert.EndsWith(" AS [Key]\r\nFROM [Warehouse].[Customer] AS [Customer]\r\nWHERE [Pelvazo_RevisionEnd] IS NULL", sql);
    }

    // The compensating view negates closed revisions from their end; open revisions are not negated.
    [Fact]
    public void CompensatingViewNegatesOnlyClosedRevisions()
    {
        var id = new Column(new ColumnId("Id"), new DisplayName("Id"), StringDataType.Max);
        var amount = new Column(new ColumnId("Amount"), new DisplayName("Amount"), new IntegerDataType());
        // No tracked columns and no composite keys here; only Amount in the third list.
        var sql = ChangeTrackingCompensatingView.GenerateQuery(new NamedTableId("Warehouse", "Sales"),
                new ChangeTrackingColumns(new[] { id }, new IColumn[0], new[] { amount }),
                new CompositeKey[0])
            .GenerateQuerySql(new MsSqlServerWarehouseQuerySqlGenerator(new MsSqlServerIdentifierSqlGenerator(), new PhysicalNames(), new MsSqlServerQueryDataTypeNameGenerator()));

        Assert.EndsWith("WHERE [Pelvazo_RevisionEnd] IS NOT NULL", sql);
    }

    private sealed class PhysicalNames : INamedTableIdResolver
    {
        /// <summary>
        /// The cast holds because these tests only pass NamedTableId values; any other ITableId
        /// would throw InvalidCastException.
        /// </summary>
        public NamedTableId Resolve(ITableId tableId) => (NamedTableId)tableId;
    }
}
