/*
 * Designer-only permission requirements for resource use that also demand the reporting license
 * feature.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.DataSources;

public class LicensedReportingConfigurationPermissionRequirements : DesignerOnlyResourceTypePermissionRequirements
{
    public LicensedReportingConfigurationPermissionRequirements() : base(ResourceDesignPermissionAction.UsingResources)
    {
    }
    /// <summary>
    /// Both the base constraint and "Feature.Reporting" must hold under And, and a new group is
    /// built on every read.
    /// </summary>
    public override ILicenseFeatureConstraint RequiredLicensedFeatures =>
        new LicenseFeatureConstraintGroup(
            LogicalOperator.And,
            new ILicenseFeatureConstraint[]
            {
                base.RequiredLicensedFeatures,
                new LicenseFeatureConstraint("Feature.Reporting"),
            });
}
