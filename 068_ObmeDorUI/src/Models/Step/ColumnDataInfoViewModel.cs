/*
 * Turns column profiling results into display strings: the total row count, the share of rows
 * holding a value, the share of distinct values, and formatted value counts. The constructor
 * without profiling data fills every text with the unknown placeholder and starts with an empty
 * value list.
 */
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Attributes;
using GarmeFen.Core.Cultures;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public class ColumnDataInfoViewModel
{
    private readonly IDisplayValueFormatter _displayValueFormatter;
    internal static readonly string UnknownPlaceholder = ColumnText.Caption_UnknownNumber;

    public ColumnDataInfoViewModel(IDisplayValueFormatter displayValueFormatter)
    {
        _displayValueFormatter = displayValueFormatter;
        ValueCounts = new List<ValueCountViewModel>();
        Count = UnknownPlaceholder;
        WithValuesPercent = UnknownPlaceholder;
        Granularity = UnknownPlaceholder;
    }

    public ColumnDataInfoViewModel(
        ColumnDataInfo dataInfo,
        DataType dataType,
        IDisplayValueFormatter displayValueFormatter)
    {
        _displayValueFormatter = displayValueFormatter;
        ValueCounts = GetFormattedValueCounts(dataInfo.ValueCounts, dataType);
        // The count is formatted with the current formatting culture, like every number in this
        // class.
        Count = dataInfo.RowsCount.ToString(CurrentCultures.Formatting);
        WithValuesPercent = GetValuesPercent(dataInfo.RowsCount, dataInfo.NullOrEmptyCount);
        Granularity = GetGranularity(dataInfo.RowsCount, dataInfo.DistinctCount);
    }

    public IEnumerable<ValueCountViewModel> ValueCounts { get; }

    public string Count { get; }

    public string WithValuesPercent { get; }

    public string Granularity { get; }

    private IEnumerable<ValueCountViewModel> GetFormattedValueCounts(
        IEnumerable<KeyValuePair<object, long>> valueCounts, 
        DataType valueType)
    {
        // Each key is formatted using the column's data type, and ToList materialises the list
        // once.
        return valueCounts
            .Select(kv => new ValueCountViewModel(_displayValueFormatter.FormatValue(valueType, kv.Key), kv.Value))
            .ToList();
    }

    private static string GetValuesPercent(long rowsCount, long nullOrEmptyCount)
    {
        // With zero rows the division would fail, so the placeholder is returned instead.
        if (rowsCount != 0)
        {
            var valuesCount = rowsCount - nullOrEmptyCount;
            // Integer division truncates the percentage. For example, 1,000 rows with 995 null or
            // empty gives 5 * 100 / 1000 = 0, so the raw value count is shown instead of 0%.
            var percent = valuesCount * 100 / rowsCount;
            if (percent <= 0)
            {
                return $"{valuesCount.ToString(CurrentCultures.Formatting)} {ColumnText.Label_RowCount}";
            }

            return $"{percent.ToString(CurrentCultures.Formatting)}%";
        }

        return UnknownPlaceholder;
    }

    private static string GetGranularity(long rowsCount, long distinctCount)
    {
        if (rowsCount != 0)
        {
            // The same truncation applies here. 3 distinct values in 1,000 rows gives 0, so the
            // count of values is shown; 250 distinct values in 1,000 rows shows 25%.
            var percent = distinctCount * 100 / rowsCount;
            if (percent <= 0)
            {
                return $"{distinctCount.ToString(CurrentCultures.Formatting)} {ColumnText.Text_Values}";
            }

            return $"{percent.ToString(CurrentCultures.Formatting)}%";
        }

        return UnknownPlaceholder;
    }
}
