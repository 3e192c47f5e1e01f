using System.Collections.Generic;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelAnalyticsResource.V2018P1;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.Serialization
{
    /// <summary>
    /// Defines the upgraders for the <see cref="ModelAnalyticsResource"/>.
    /// </summary>
    public class ModelAnalyticsResourceUpgraderProvider
    {
        /// <summary>
        /// Gets the collection of upgraders for this resource type.
        /// </summary>
        public static IEnumerable<ResourceUpgrade> Upgraders
            => new List<ResourceUpgrade>()
            {
                new LocalizableStringDefaultCultureAndDifferentiatorUpgrader(LegacyModellerVersion.V2015P0R1, LegacyModellerVersion.V2015P0R2),
                new FromV2016P1R00ModelResourcePathInReferencesUpgrader(),
            };
    }
}
