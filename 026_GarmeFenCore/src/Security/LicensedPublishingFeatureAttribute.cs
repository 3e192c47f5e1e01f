/*
 * Reports the feature name "Feature.Publishing" when the core publishing switch is enabled,
 * otherwise "Feature.Reporting".
 */
using GarmeFen.Core;
using Pelvazo.Logging;
using GarmeFen.Licensing;

namespace GarmeFen.Core.Security;

public class LicensedPublishingFeatureAttribute : LicensedFeatureAttribute
{
    public override string Feature => CoreSwitch.LicensedPublishingFeature.Enabled ? "Feature.Publishing" : "Feature.Reporting";
}
