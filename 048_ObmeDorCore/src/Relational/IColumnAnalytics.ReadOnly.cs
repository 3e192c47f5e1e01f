/*
 * Read-side view of a column's analytics that extends IAnalyze, with both analytics objects
 * declared non-null.
 */
using JetBrains.Annotations;
using ObmeDor.Core.Analytics;

namespace ObmeDor.Core.Relational
{
    public interface IColumnAnalytics : IAnalyze
    {
        [NotNull]
        IAttributeAnalytics AttributeAnalytics { get; }

        [NotNull]
        IMeasureAnalytics MeasureAnalytics { get; }
    }
}
