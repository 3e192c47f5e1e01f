/*
 * Wraps a Guid in a distinct type for organization identifiers, with a shared Empty instance.
 */
using System;
using Pelvazo.Primitives;

namespace GarmeFen.Core.Security
{
    public class OrganizationId : TypedGuid
    {
        public static readonly OrganizationId Empty = new OrganizationId(Guid.Empty);

        public OrganizationId(Guid value)
            : base(value)
        {
        }
    }
}
