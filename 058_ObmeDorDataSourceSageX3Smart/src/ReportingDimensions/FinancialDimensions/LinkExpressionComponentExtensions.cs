/*
 * Calls exactly one of five handlers, chosen by the runtime type of a link-expression component,
 * and returns that handler's result. Callers can then treat every supported component kind without
 * writing their own type tests.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.DataSource.SageX3.Api;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    public static class LinkExpressionComponentExtensions
    {
        [Pure]
        public static T Match<T>(this ILinkExpressionComponent component, [InstantHandle] Func<ColumnLinkExpressionComponent, T> column, [InstantHandle] Func<LiteralValueLinkExpressionComponent, T> literal, [InstantHandle] Func<IndexedColumnLinkExpressionComponent, T> indexedColumn, [InstantHandle] Func<IndexedLiteralValueLinkExpressionComponent, T> indexedLiteral, [InstantHandle] Func<FixedIndexColumnLinkExpressionComponent, T> fixedIndexedColumn)
        {
            // The discard arm catches both null and any other component type. It throws instead of
            // returning a default, so every caller must handle all five kinds.
            return component switch
            {
                ColumnLinkExpressionComponent c => column(c),
                LiteralValueLinkExpressionComponent literalComponent => literal(literalComponent),
                IndexedColumnLinkExpressionComponent indexedColumnComponent => indexedColumn(indexedColumnComponent),
                IndexedLiteralValueLinkExpressionComponent indexedLiteralComponent => indexedLiteral(indexedLiteralComponent),
                FixedIndexColumnLinkExpressionComponent fixedIndexedColumnComponent => fixedIndexedColumn(fixedIndexedColumnComponent),
                _ => throw new ArgumentOutOfRangeException(nameof(component), component, null)
            };
        }
    }
}
