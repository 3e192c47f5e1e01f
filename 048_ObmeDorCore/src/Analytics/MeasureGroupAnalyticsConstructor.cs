using GarmeFen.Core.Localization;

namespace ObmeDor.Core.Analytics
{
    // The lost constructor part of MeasureGroupAnalytics (the pipeline-name constructor and the serialization converters
    // pass enabled, count measure enabled and the count measure's name).
    public partial class MeasureGroupAnalytics
    {
        public MeasureGroupAnalytics(bool enabled, bool countMeasureEnabled, LocalizableString countMeasureName)
        {
            Enabled = enabled;
            CountMeasureEnabled = countMeasureEnabled;
            CountMeasureName = countMeasureName;
        }
    }
}
