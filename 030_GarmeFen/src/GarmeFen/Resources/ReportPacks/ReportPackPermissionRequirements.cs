/*
 * Adds report-pack rules to the base permission and licence requirements: opening also needs
 * access to the user's own organisation, and a licence feature is checked only when licensed
 * publishing is switched on.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.ReportPacks
{
	public class ReportPackPermissionRequirements : PermissionRequirements
	{
		public override IPermissionActionConstraint Open
		{
			get
			{
				return new PermissionActionConstraintGroup(base.Open,
					new PermissionActionConstraint(OrganizationPermissionAction.AccessMyOrg));
			}
		}

		public override ILicenseFeatureConstraint RequiredLicensedFeatures
		{
			get
			{
				return new LicenseFeatureConstraintGroup(LogicalOperator.And,
					base.RequiredLicensedFeatures,
					CoreSwitch.LicensedPublishingFeature.Enabled ? new LicenseFeatureConstraint("Feature.ReportPack") : new LicenseFeatureConstraint());
			}
		}
	}
}
