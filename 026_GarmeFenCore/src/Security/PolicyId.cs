/*
 * Wraps a Guid in a distinct type for policy identifiers, with a shared Empty instance.
 */
using System;
using Pelvazo.Primitives;

namespace GarmeFen.Core.Security
{
    public class PolicyId : TypedGuid
    {
        public static readonly PolicyId Empty = new PolicyId(Guid.Empty);

        public PolicyId(Guid value)
            : base(value)
        {
        }
    }
}
