/*
 * Holds the analytics settings of a measure: name, enabled flag, aggregation type, format string
 * and hidden flag. CopyFrom from another IMeasureAnalytics copies all five. CopyFrom from override
 * data copies only the enabled flag. Clone creates an empty instance and fills it through
 * CopyFrom.
 */
namespace ObmeDor.Core.Analytics
{
    public class MeasureAnalytics : IMeasureAnalytics
    {
        public MeasureAnalytics()
        {
        }

        public MeasureAnalytics(bool enabled,
                                MeasureAggregationType measureAggregationType,
                                string format,
                                bool isHidden,
                                string name)
        {
            Enabled           = enabled;
            AggregationType   = measureAggregationType;
            FormatString      = format;
            IsHidden          = isHidden;
            Name              = name;
        }

        public string Name { get; set; }

        public bool Enabled { get; set; }

        public MeasureAggregationType AggregationType { get; set; }

        public string FormatString { get; set; }

        public bool IsHidden { get; set; }

        public void CopyFrom(IMeasureAnalytics other)
        {
            Enabled         = other.Enabled;
            AggregationType = other.AggregationType;
            FormatString    = other.FormatString;
            IsHidden        = other.IsHidden;
            Name            = other.Name;
        }

        /// <summary>
        /// Only Enabled is taken from the overrides, and the name, aggregation, format and hidden
        /// flag keep their current values.
        /// </summary>
        public void CopyFrom(MeasureAnalyticsOverrides other)
        {
            Enabled = other.Enabled;
        }

        /// <summary>
        /// Returns a separate instance, so changes to the clone do not reach this object.
        /// </summary>
        public IMeasureAnalytics Clone()
        {
            var analytics = new MeasureAnalytics();
            analytics.CopyFrom(this);
            return analytics;
        }
    }
}
