using System.Linq;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// The part of a licence constraint tree the licence does not satisfy, in the tree's shape: a
    /// leaf keeps its unlicensed features, a satisfied group gives no features.
    /// </summary>
    public class MissingLicenseFeaturesVisitor : ILicenseFeatureConstraintVisitor<ILicenseFeatureConstraint>
    {
        private readonly ILicensedFeaturesProvider licensedFeaturesProvider;

        public MissingLicenseFeaturesVisitor(ILicensedFeaturesProvider licensedFeaturesProvider)
        {
            this.licensedFeaturesProvider = licensedFeaturesProvider;
        }

        public ILicenseFeatureConstraint Visit(ILicenseFeatureConstraint constraint) =>
            new LicenseFeatureConstraint(constraint.LicenseFeatures.Where(f => !licensedFeaturesProvider.IsLicensed(f)).ToList());

        public ILicenseFeatureConstraint Visit(ILicenseFeatureConstraintGroup constraintGroup)
        {
            if (constraintGroup.Accept(new EvaluateLicenseFeatureConstraintVisitor(licensedFeaturesProvider)))
                return new LicenseFeatureConstraint();

            // A satisfied member of an unsatisfied group is left out rather than shown as an empty leaf.
            return new LicenseFeatureConstraintGroup(constraintGroup.Operator, constraintGroup.Constraints.Select(c => c.Accept(this))
                .Where(c => c is ILicenseFeatureConstraintGroup || c.LicenseFeatures.Any()).ToList());
        }
    }
}
