/*
 * Pairs attribute and measure analytics for one column. Clone relies on the parameterless
 * constructor for fresh analytics objects and then copies this instance's state into them through
 * CopyFrom.
 */
using ObmeDor.Core.Analytics;

namespace ObmeDor.Core.Relational
{
    public partial class ColumnAnalytics : IColumnAnalytics
    {

        public IAttributeAnalytics AttributeAnalytics { get; set; }

        public IMeasureAnalytics MeasureAnalytics { get; set; }

        public ColumnAnalytics() : this(new AttributeAnalytics(), new MeasureAnalytics()) { }

        public IColumnAnalytics Clone()
        {
            var clone = new ColumnAnalytics();
            clone.AttributeAnalytics.CopyFrom(AttributeAnalytics);
            clone.MeasureAnalytics.CopyFrom(MeasureAnalytics);
            return clone;
        }
    }
}
