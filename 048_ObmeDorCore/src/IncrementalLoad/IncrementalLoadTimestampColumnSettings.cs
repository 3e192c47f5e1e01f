/*
 * Holds the timestamp column, comparison operator and last-value expression for incremental
 * loading, and builds one from source metadata by mapping the operator enum by name.
 */
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.Text;

namespace ObmeDor.Core.IncrementalLoad;

public record IncrementalLoadTimestampColumnSettings(
    string ColumnName, TimestampComparisonOperator ComparisonOperator, string LastValueExpression)
{
    public IncrementalLoadTimestampColumnSettings(): this("", TimestampComparisonOperator.GreaterThan, "")
    {
    }
    public static IncrementalLoadTimestampColumnSettings From(SourceIncrementalLoadTimestampColumnSettings? settings)
    {
        // A null source gives empty names with GreaterThan, and the last-value expression always
        // starts empty.
        if(settings == null)
            return new IncrementalLoadTimestampColumnSettings();
        return new IncrementalLoadTimestampColumnSettings(settings.ColumnName, 
            EnumTypeHelper.ConvertByName<TimestampComparisonOperator>(settings.ComparisonOperator), 
            "");
    }
    
}
