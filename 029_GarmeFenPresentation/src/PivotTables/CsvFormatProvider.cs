/*
 * Returns the composite format "{0}" for boolean, currency, custom and numeric content and null
 * for the other five kinds; registered as one shared ICsvFormatProvider.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Presentation.PivotTables;

[SingleInstance(As = [typeof(ICsvFormatProvider)])]
public class CsvFormatProvider : ICsvFormatProvider
{
    public string GetFormat(ICellContent content)
    {
        return content.Match<string>(
            _ => "{0}",
            _ => "{0}",
            _ => "{0}",
            _ => (string)null,
            _ => null,
            _ => null,
            _ => "{0}",
            _ => null,
            _ => null);
    }
}
