/*
 * Leaf constraint that holds enum permission actions. It dispatches itself to a permission visitor
 * and compares by value.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace GarmeFen.Core.Security
{
    public class PermissionActionConstraint : IPermissionActionConstraint
    {
        /// <summary>
        /// The sequence is kept as given; the params overload passes its array straight through.
        /// </summary>
        public PermissionActionConstraint(IEnumerable<Enum> permissionActions)
        {
            PermissionActions = permissionActions;
        }

        public PermissionActionConstraint(params Enum[] permissionActions)
            : this((IEnumerable<Enum>) permissionActions)
        {
        }

        public IEnumerable<Enum> PermissionActions { get; }

        public T Accept<T>(IPermissionActionConstraintVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override bool Equals(object obj)
        {
            if(obj is null) return false;
            if(ReferenceEquals(this, obj)) return true;
            if(obj.GetType() != GetType()) return false;
            return Equals((PermissionActionConstraint) obj);
        }

        protected bool Equals(PermissionActionConstraint other)
        {
            // Equality compares the actions in order, including each action's enum type.
            return System.Linq.Enumerable.SequenceEqual(PermissionActions, other.PermissionActions);
        }

        public override int GetHashCode()
        {
            // An empty list returns 0, the value group hashes skip. Otherwise each action's hash
            // is folded in from 19 with multiplier 31, so order matters here, as it does in the
            // ordered SequenceEqual.
            if(PermissionActions.None()) return 0;
            unchecked
            {
                var hashCode = 19;
                foreach(var permissionAction in PermissionActions)
                    hashCode = (hashCode*31) + permissionAction.GetHashCode();   
                return hashCode;
            }
        }
    }
}
