using Pelvazo.Primitives;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// A table whose rows carry a dimension set, linked to the financial dimensions through it.
    /// </summary>
    public record TableLink(TableName ForeignKeyTable);

    /// <summary>
    /// Typed wrapper so table names are not mixed with other strings.
    /// </summary>
    public class TableName : TypedString
    {
        public TableName(string value) : base(value) { }
    }
}
