/*
 * Decides whether a tree of license-feature constraints is satisfied by asking the injected
 * provider about each named feature. A group combines its children's results with And or Or.
 * Children are evaluated by calling their Accept with this visitor, which dispatches back into one
 * of the two Visit overloads, so nesting of any depth is handled by recursion.
 */
using System;
using System.Linq;
using GarmeFen.Licensing;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
    public class EvaluateLicenseFeatureConstraintVisitor : ILicenseFeatureConstraintVisitor<bool>
    {
        private readonly ILicensedFeaturesProvider licensedFeaturesProvider;

        public EvaluateLicenseFeatureConstraintVisitor(ILicensedFeaturesProvider licensedFeaturesProvider)
        {
            this.licensedFeaturesProvider = licensedFeaturesProvider;
        }

        // A single constraint holds when every feature it names is licensed.
        public bool Visit(ILicenseFeatureConstraint constraint) => constraint.LicenseFeatures.All(licensedFeaturesProvider.IsLicensed);

        public bool Visit(ILicenseFeatureConstraintGroup constraintGroup)
        {
            switch (constraintGroup.Operator)
            {
                case LogicalOperator.And:
                    // An And group with no constraints is satisfied, because All returns true on
                    // an empty sequence.
                    return constraintGroup.Constraints.All(c => c.Accept(this));
                case LogicalOperator.Or:
                    // An empty Or group is treated as satisfied on purpose; Any alone would return
                    // false for it.
                    return constraintGroup.Constraints.None() || constraintGroup.Constraints.Any(c => c.Accept(this));
                default:
                    // Any operator other than And or Or fails loudly rather than granting or
                    // denying access.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
