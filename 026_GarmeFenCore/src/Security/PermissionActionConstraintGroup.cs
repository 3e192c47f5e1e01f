/*
 * Groups permission-action constraints under a logical operator, And unless one is given, so a
 * visitor can walk the tree. Constructors that take bare enum values wrap each value in its own
 * one-action constraint. Members with no actions are filtered out. PermissionActions flattens all
 * members' actions and keeps duplicates. Equality checks the hash, member count and operator, then
 * matches members as a multiset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
    public class PermissionActionConstraintGroup : IPermissionActionConstraintGroup
    {
        /// <summary>
        /// The other constructors all chain to the two-argument one, which overwrites this default;
        /// only the parameterless constructor keeps it.
        /// </summary>
        public IEnumerable<IPermissionActionConstraint> Constraints { get; } =
            Enumerable.Empty<IPermissionActionConstraint>();

        public PermissionActionConstraintGroup() { }

        /// <summary>
        /// Each action becomes a separate member, so actions A and B give two one-action
        /// constraints joined by And, not one constraint holding both.
        /// </summary>
        public PermissionActionConstraintGroup(params Enum[] permissionActions)
            : this(
                LogicalOperator.And,
                permissionActions.Select(a => new PermissionActionConstraint(a))
            ) { }

        public PermissionActionConstraintGroup(IEnumerable<Enum> permissionActions)
            : this(
                LogicalOperator.And,
                permissionActions.Select(a => new PermissionActionConstraint(a))
            ) { }

        public PermissionActionConstraintGroup(params IPermissionActionConstraint[] constraints)
            : this(LogicalOperator.And, constraints)
        {
        }

        public PermissionActionConstraintGroup(IEnumerable<IPermissionActionConstraint> constraints)
            : this(LogicalOperator.And, constraints)
        {
        }

        public PermissionActionConstraintGroup(LogicalOperator @operator, params IPermissionActionConstraint[] constraints)
            : this(@operator, (IEnumerable<IPermissionActionConstraint>)constraints)
        {
        }

        public PermissionActionConstraintGroup(
            LogicalOperator @operator,
            IEnumerable<IPermissionActionConstraint> constraints
        )
        {
            Operator = @operator;
            // Where is lazy: the filter reruns on each enumeration of Constraints, and every Count
            // call in Equals and GetHashCode enumerates again.
            Constraints = constraints.Where(c => c.PermissionActions.Any());
        }

        public LogicalOperator Operator { get; }

        public IEnumerable<Enum> PermissionActions =>
            Constraints.SelectMany(c => c.PermissionActions);

        public T Accept<T>(IPermissionActionConstraintVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override bool Equals(object obj)
        {
            if(obj is null) return false;
            if(ReferenceEquals(this, obj)) return true;
            if(obj.GetType() != GetType()) return false;
            return Equals((PermissionActionConstraintGroup) obj);
        }

        /// <summary>
        /// The operator is skipped for zero or one members, as in the hash. The last check compares
        /// how often each member occurs on each side, so [A, A, B] and [A, B, B] differ even though
        /// the counts match.
        /// </summary>
        protected bool Equals(PermissionActionConstraintGroup other)
        {
            // Equality compares hash codes, then the operator and the constraints regardless of order.
            return GetHashCode() == other.GetHashCode()
                && Constraints.Count() == other.Constraints.Count()
                && (Constraints.Count() <= 1 || Operator.Equals(other.Operator))
                && Constraints.All(c =>
                    Constraints.Count(x => x.Equals(c)) == other.Constraints.Count(x => x.Equals(c)));
        }

        /// <summary>
        /// This is the same scheme as the license-feature group: a sum of 31 times each nonzero
        /// member hash, which does not depend on order.
        /// </summary>
        public override int GetHashCode()
        {
            int ConstraintHash(IPermissionActionConstraint c)
            {
                var hashCode = c.GetHashCode();
                return hashCode == 0 ? hashCode : 31*hashCode;
            }

            var constraintHashSum = 0;
            foreach(var constraint in Constraints)
            {
                var hash = ConstraintHash(constraint);
                constraintHashSum = hash == 0
                    ? constraintHashSum
                    : constraintHashSum + ConstraintHash(constraint);
            }

            // For example, members hashing 3 and 4 give 93 + 124 = 217 plus the operator's hash; a
            // lone member hashing 3 returns 3.
            if(constraintHashSum == 0) return 0;
            if (Constraints.Count() == 1) return Constraints.Single().GetHashCode();
            return Operator.GetHashCode() + constraintHashSum;
        }
    }
}
