/*
 * Lists the strings of a dimension that need translation: the name and description of each
 * hierarchy, in hierarchy order.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Analytics;

namespace ObmeDor.UI.Resources
{
    /// <inheritdoc />
    [SingleInstance(As = new[] { typeof(IDimensionLocalizationProvider) })]
    internal class DimensionLocalizationProvider : IDimensionLocalizationProvider
    {
        /// <inheritdoc />
        public IEnumerable<LocalizableString> LocalizableStrings(IDimensionAnalytics dimension)
        {
            // A disabled dimension yields nothing, while an enabled one with three hierarchies
            // yields six strings.
            if (dimension.Enabled)
            {
                foreach (var hierarchy in dimension.Hierarchies)
                {
                    yield return hierarchy.Name;
                    yield return hierarchy.Description;
                }
            }
        }
    }
}
