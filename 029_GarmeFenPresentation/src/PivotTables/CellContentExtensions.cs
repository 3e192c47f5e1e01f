/*
 * Dispatches an ICellContent to the handler for its concrete content type, so callers such as the
 * format providers can map each of the nine kinds to a value in one expression.
 */
using System;
using Pelvazo.Attributes;

namespace GarmeFen.Presentation.PivotTables;

public static class CellContentExtensions
{
    [Pure]
    public static T Match<T>(
        this ICellContent cell,
        [InstantHandle] Func<BooleanContent, T> boolean,
        [InstantHandle] Func<CurrencyContent, T> currency,
        [InstantHandle] Func<CustomContent, T> custom,
        [InstantHandle] Func<ErrorContent, T> error,
        [InstantHandle] Func<HyperlinkContent, T> hyperLink,
        [InstantHandle] Func<KpiStatusContent, T> kpiStatus,
        [InstantHandle] Func<NumericContent, T> numeric,
        [InstantHandle] Func<SparklineContent, T> sparkLine,
        [InstantHandle] Func<TextContent, T> text)
    {
        // Type patterns never match null, so a null cell, like any content type not listed,
        // reaches the default and throws; the first matching case wins, so a subclass of a listed
        // type goes to the earliest case it fits.
        switch (cell)
        {
            case BooleanContent content: return boolean(content);
            case CurrencyContent content: return currency(content);
            case CustomContent content: return custom(content);
            case ErrorContent content: return error(content);
            case HyperlinkContent content: return hyperLink(content);
            case KpiStatusContent content: return kpiStatus(content);
            case NumericContent content: return numeric(content);
            case SparklineContent content: return sparkLine(content);
            case TextContent content: return text(content);
            default: { throw new ArgumentOutOfRangeException(nameof(cell), cell, null); }
        }
    }
}
