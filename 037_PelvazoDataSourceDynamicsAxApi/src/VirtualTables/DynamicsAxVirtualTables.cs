// The virtual tables an AX data source reports (written from the connectors' callers, 050/053/054): the
// dimension tables the data source exposes under their own names, and the tables it builds itself
// (chart of accounts, organisation hierarchies, source calendars, one table per view-backed dimension).
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsAx.Api.Schema;

namespace Pelvazo.DataSource.DynamicsAx.Api.VirtualTables
{
    /// <summary>
    /// Each dimension class takes its name and id from Ax6And7CommonSchema. TableName is a const,
    /// so callers compile its value in and must be rebuilt if the schema name changes. TableId is
    /// converted by ToVirtual once, when the class is first used.
    /// </summary>
    public static class DynamicsAxDimensionAttributeTable
    {
        public const string TableName = Ax6And7CommonSchema.DimensionAttribute.Name;
        public static readonly VirtualTableId TableId = Ax6And7CommonSchema.DimensionAttribute.Id.ToVirtual();
    }

    public static class DynamicsAxDimensionAttributeValueTable
    {
        public const string TableName = Ax6And7CommonSchema.DimensionAttributeValue.Name;
        public static readonly VirtualTableId TableId = Ax6And7CommonSchema.DimensionAttributeValue.Id.ToVirtual();
    }

    public static class DynamicsAxDimensionAttributeValueSetTable
    {
        public const string TableName = Ax6And7CommonSchema.DimensionAttributeValueSet.Name;
        public static readonly VirtualTableId TableId = Ax6And7CommonSchema.DimensionAttributeValueSet.Id.ToVirtual();
    }

    public static class DynamicsAxDimensionAttributeValueCombinationTable
    {
        public const string TableName = Ax6And7CommonSchema.DimensionAttributeValueCombination.Name;
        public static readonly VirtualTableId TableId = Ax6And7CommonSchema.DimensionAttributeValueCombination.Id.ToVirtual();
    }

    public static class DynamicsAxDimensionAttributeDirCategoryTable
    {
        public const string TableName = Ax6And7CommonSchema.DimensionAttributeDirCategory.Name;
        public static readonly VirtualTableId TableId = Ax6And7CommonSchema.DimensionAttributeDirCategory.Id.ToVirtual();
    }

    public static class DynamicsAxDimensionAttributeLevelValueTable
    {
        public const string TableName = Ax6And7CommonSchema.DimensionAttributeLevelValue.Name;
        public static readonly VirtualTableId TableId = Ax6And7CommonSchema.DimensionAttributeLevelValue.Id.ToVirtual();
    }

    /// <summary>
    /// Also the view name (DIMENSIONATTRIBUTE.VIEWNAME) of the dimensions backed by financial tags.
    /// </summary>
    public static class DynamicsAxDimensionFinancialTagTable
    {
        /// <summary>
        /// Built the same way as the other dimension tables, from the schema's
        /// DimensionFinancialTag entry.
        /// </summary>
        public const string TableName = Ax6And7CommonSchema.DimensionFinancialTag.Name;
        public static readonly VirtualTableId TableId = Ax6And7CommonSchema.DimensionFinancialTag.Id.ToVirtual();
    }

    public static class DynamicsAxMainAccountTable
    {
        /// <summary>
        /// Exposed the same way as the dimension tables. Its MainAccountId column is also what
        /// ChartOfAccounts reports as AccountNumber.
        /// </summary>
        public const string TableName = Ax6And7CommonSchema.MainAccount.Name;
        public static readonly VirtualTableId TableId = Ax6And7CommonSchema.MainAccount.Id.ToVirtual();
    }

    /// <summary>
    /// One table per view-backed financial dimension, named after the dimension.
    /// </summary>
    public static class DynamicsAxDimensionFromViewDimensionTable
    {
        public const string SchemaName = "Dimensions";

        /// <summary>
        /// The id is built on every call from the fixed schema name and the given dimension name.
        /// Nothing here checks or normalises that name.
        /// </summary>
        public static VirtualTableId TableId(string dimensionName) => new VirtualTableId(SchemaName, dimensionName);
    }

    public static class DynamicsAxChartOfAccountsTable
    {
        public const string TableName = "ChartOfAccounts";
        /// <summary>
        /// Unlike the dimension tables, this id is created here under AxSchema.SchemaName rather
        /// than taken from the schema.
        /// </summary>
        public static readonly VirtualTableId TableId = new VirtualTableId(AxSchema.SchemaName, TableName);

        /// <summary>
        /// One shared instance with no state. Its column names are fixed strings, so every caller
        /// sees the same values.
        /// </summary>
        public static readonly IDynamicsAxChartOfAccountsColumnNames Ax6And7Columns = new Ax6And7ColumnNames();

        /// <summary>
        /// Private and sealed, so these names are reachable only through Ax6And7Columns. Label,
        /// Totaling, Parent and Pelvazo_Calculation are literals. AccountNumber and Company reuse
        /// schema column names, so they stay equal to those columns.
        /// </summary>
        private sealed class Ax6And7ColumnNames : IDynamicsAxChartOfAccountsColumnNames
        {
            public string Label => "LABEL";
            public string Totaling => "TOTALING";
            public string PelvazoCalculation => "Pelvazo_Calculation";
            public string Parent => "PARENT";
            public string AccountNumber => Ax6And7CommonSchema.MainAccount.Columns.MainAccountId;
            public string Company => Ax6And7CommonSchema.DirPartyTable.Columns.DataArea;
        }
    }

    public static class DynamicsAxOrgHierarchiesTable
    {
        public const string TableName = "OrgHierarchies";
        /// <summary>
        /// Created under the same schema name as ChartOfAccounts.
        /// </summary>
        public static readonly VirtualTableId TableId = new VirtualTableId(AxSchema.SchemaName, TableName);

        public static class Columns
        {
            /// <summary>
            /// All three reuse DirPartyTable column names, so they follow any change to that schema
            /// class.
            /// </summary>
            public const string Name = Ax6And7CommonSchema.DirPartyTable.Columns.Name;
            public const string OperatingUnitNumber = Ax6And7CommonSchema.DirPartyTable.Columns.OperatingUnitNumber;
            public const string DataArea = Ax6And7CommonSchema.DirPartyTable.Columns.DataArea;
        }
    }

    public static class DynamicsAxSourceCalendarsTable
    {
        public const string TableName = "SourceCalendars";
        /// <summary>
        /// Only a name and an id under AxSchema.SchemaName; this table declares no column names.
        /// </summary>
        public static readonly VirtualTableId TableId = new VirtualTableId(AxSchema.SchemaName, TableName);
    }
}
