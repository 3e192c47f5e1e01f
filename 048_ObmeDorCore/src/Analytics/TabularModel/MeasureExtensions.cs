/*
 * Names a column's base counterpart by appending " (base)" to its display name, so Sales gives
 * "Sales (base)".
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Analytics.TabularModel
{
    public static class MeasureExtensions
    {
        const string BaseColumnSuffix = " (base)";

        public static string ToBaseColumnName(this IColumn column)
            => $"{column.Name.Display.Value}{BaseColumnSuffix}";
    }
}
