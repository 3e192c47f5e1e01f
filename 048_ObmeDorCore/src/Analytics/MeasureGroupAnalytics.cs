/*
 * Holds a measure group's flags and the name of its count measure, whose default comes from the
 * pipeline's display name.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics
{
    public partial class MeasureGroupAnalytics : IMeasureGroupAnalytics
    {
        /// <summary>
        /// Passes false for both flags along with the default count measure name.
        /// </summary>
        public MeasureGroupAnalytics(IPipelineName pipelineName) : this(false, false, DefaultCountMeasureName(pipelineName))
        {
        }

        public bool Enabled { get; set; }
        public bool CountMeasureEnabled { get; set; }
        public LocalizableString CountMeasureName { get; private set; }

        public void ResetToDefaultCountMeasureName(IPipelineName pipelineName)
        {
            CountMeasureName = DefaultCountMeasureName(pipelineName);
        }

        private static LocalizableString DefaultCountMeasureName(IPipelineName pipelineName)
        {
            // Example: a pipeline whose display name in the default culture is "Sales" gets "Sales
            // Count". Values in other cultures are not used.
            return new LocalizableString($"{pipelineName.Display.DefaultCultureValue} Count");
        }
    }
}
