/*
 * Lists the strings of a measure group that need translation, which is at most its count measure
 * name.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Analytics;

namespace ObmeDor.UI.Resources
{
    /// <inheritdoc />
    [SingleInstance(As = new[] { typeof(IMeasureGroupLocalizationProvider) })]
    internal class MeasureGroupLocalizationProvider : IMeasureGroupLocalizationProvider
    {
        /// <inheritdoc />
        public IEnumerable<LocalizableString> LocalizableStrings(IMeasureGroupAnalytics measureGroup)
        {
            // Both flags must be set; otherwise the sequence is empty.
            if (measureGroup.Enabled && measureGroup.CountMeasureEnabled)
                yield return measureGroup.CountMeasureName;
        }
    }
}
