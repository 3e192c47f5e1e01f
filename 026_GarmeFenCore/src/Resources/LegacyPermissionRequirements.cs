/*
 * Permission requirements that need everything the base needs, joined by a logical And with the
 * licensed feature "Feature.Legacy".
 */
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
	public class LegacyPermissionRequirements: PermissionRequirements
	{
		public override ILicenseFeatureConstraint RequiredLicensedFeatures
		{
			get
			{
				return new LicenseFeatureConstraintGroup(LogicalOperator.And, new ILicenseFeatureConstraint[]
				{
					base.RequiredLicensedFeatures,
					new LicenseFeatureConstraint(new[] {"Feature.Legacy"})
				});
			}
		}
	}
}
