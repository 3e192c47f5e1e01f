/*
 * A typed string wrapper that holds a table name for table links.
 */
using Pelvazo.Primitives;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions
{
    public class TableName : TypedString
    {
        public TableName(string value) : base(value) { }
    }
}
