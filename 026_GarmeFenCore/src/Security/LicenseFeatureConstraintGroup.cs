/*
 * Combines license-feature constraints under a logical operator into a composite node that a
 * visitor can walk. The constructor drops members with no features. LicenseFeatures is the
 * distinct union of the members' features. Equality, as in the leaf, compares hash codes only, and
 * the hash ignores member order.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
    public class LicenseFeatureConstraintGroup : ILicenseFeatureConstraintGroup
    {
        /// <summary>
        /// With no arguments, the group uses And and has no members.
        /// </summary>
        public LicenseFeatureConstraintGroup()
            : this(LogicalOperator.And, Enumerable.Empty<ILicenseFeatureConstraint>())
        { }

        public LicenseFeatureConstraintGroup(LogicalOperator @operator, params ILicenseFeatureConstraint[] constraints)
            : this(@operator, (IEnumerable<ILicenseFeatureConstraint>)constraints)
        { }

        public LicenseFeatureConstraintGroup(
            LogicalOperator @operator,
            IEnumerable<ILicenseFeatureConstraint> constraints
        )
        {
            Operator = @operator;
            // Where is lazy, so the filter runs again over the source each time Constraints is
            // enumerated, and later changes to the caller's collection show through.
            Constraints = constraints.Where(c => c.LicenseFeatures.Any());
        }

        public LogicalOperator Operator { get; }

        public IEnumerable<string> LicenseFeatures =>
            Constraints.SelectMany(c => c.LicenseFeatures).Distinct();

        public IEnumerable<ILicenseFeatureConstraint> Constraints { get; }

        public T Accept<T>(ILicenseFeatureConstraintVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override bool Equals(object obj)
        {
            if(obj is null) return false;
            if(ReferenceEquals(this, obj)) return true;
            if(obj.GetType() != GetType()) return false;
            return Equals((LicenseFeatureConstraintGroup) obj);
        }

        protected bool Equals(LicenseFeatureConstraintGroup other)
        {
            return GetHashCode() == other.GetHashCode();
        }

        public override int GetHashCode()
        {
            // Nonzero member hashes are multiplied by 31; a zero hash, from a member with no
            // features, stays 0.
            int ConstraintHash(ILicenseFeatureConstraint c)
            {
                var hashCode = c.GetHashCode();
                return hashCode == 0 ? hashCode : 31*hashCode;
            }

            var constraintHashSum = 0;
            foreach(var constraint in Constraints)
            {
                var hash = ConstraintHash(constraint);
                // Summing makes the result independent of member order, so the same members in any
                // order give the same hash.
                constraintHashSum = hash == 0
                    ? constraintHashSum
                    : constraintHashSum + ConstraintHash(constraint);
            }

            if(constraintHashSum == 0) return 0;
            // A single member returns its own hash rather than 31 times it. For example, a lone
            // member hashing 5 gives 5, and the operator is ignored.
            if (Constraints.Count() == 1) return Constraints.Single().GetHashCode();
            // With two or more members the operator's hash is added, so different operators over
            // the same members usually hash, and so compare, differently.
            return Operator.GetHashCode() + constraintHashSum;
        }
    }
}
