using GarmeFen.Core.Localization;

namespace ObmeDor.Core.Analytics
{
    public partial class MeasureGroupAnalytics
    {
        /// <summary>
        /// The full constructor (lost from the class file), as the new-group constructor and the
        /// serialization converter call it.
        /// </summary>
        public MeasureGroupAnalytics(bool enabled, bool countMeasureEnabled, LocalizableString countMeasureName)
        {
            Enabled = enabled;
            CountMeasureEnabled = countMeasureEnabled;
            CountMeasureName = countMeasureName;
        }
    }
}
