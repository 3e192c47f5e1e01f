/*
 * Wraps a Guid as a typed domain object id, with New for a fresh random id and a shared Empty
 * instance.
 */
using System;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel
{
    public class DomainObjectId : TypedGuid
    {
        public static DomainObjectId New()
        {
            return new DomainObjectId(Guid.NewGuid());
        }

        public static readonly DomainObjectId Empty = new DomainObjectId(Guid.Empty);
        public DomainObjectId(Guid value) : base(value)
        {
        }
    }
}
