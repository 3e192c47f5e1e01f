/*
 * Sets the permissions and license needed to work with publication resources. Base rules are
 * designer-only with Create as the action, managing also adds a Create constraint, and the
 * licensed feature depends on a core switch.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.PublicationRules
{
    public class PublicationPermissionRequirements : DesignerOnlyResourceTypePermissionRequirements
    {
        public PublicationPermissionRequirements()
            : base(ResourceDesignPermissionAction.Create)
        {
        }

        public override IPermissionActionConstraint ManageResources
        {
            get
            {
                return new PermissionActionConstraintGroup(
                base.ManageResources,
                new PermissionActionConstraint(ResourceDesignPermissionAction.Create));
            }
        }

        public override ILicenseFeatureConstraint RequiredLicensedFeatures
        {
            get
            {
                // When the switch is off, a constraint built with no feature name is returned
                // instead of one naming the publication feature.
                return CoreSwitch.LicensedPublishingFeature.Enabled? new LicenseFeatureConstraint("Feature.Publication")
                    : new LicenseFeatureConstraint();
            }
        }
    }
}
