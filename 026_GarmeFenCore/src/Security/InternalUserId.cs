/*
 * Identifies built-in internal accounts by a Guid, with equality and hashing based only on that
 * Guid. Each derived type pins Id to its own fixed Guid, so two instances of the same derived type
 * compare equal, while Provider reports the runtime type name.
 */
using System;
using System.Security;
using Autofac.AttributeExtensions;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Security
{
    [Serializable]
    public class InternalUserId : IAuthenticationId
    {
        public Guid Id { get; set; }

        public InternalUserId()
        {

        }

        public InternalUserId(Guid guid)
        {
            Id = guid;
        }

        /// <summary>
        /// Uses the runtime type, so a SupportId reports "SupportId" while a plain instance reports
        /// "InternalUserId".
        /// </summary>
        public string Provider
        {
            get { return GetType().Name; }
        }

        public virtual string ContextName
        {
            get { return "(Internal)"; }
        }

        private bool Equals(InternalUserId other)
        {
            return Id.Equals(other.Id);
        }

        /// <summary>
        /// The type test accepts any InternalUserId, so a GuestId equals an InternalUserId
        /// constructed with the same Guid even though their Provider values differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            var internalUserId = obj as InternalUserId;
            return internalUserId != null && Equals(internalUserId);
        }

        /// <summary>
        /// Id must stay unchanged while the instance is a key in a hashed collection, or lookups
        /// will no longer find it.
        /// </summary>
        public override int GetHashCode()
        {
            // ReSharper disable once NonReadonlyMemberInGetHashCode
            return Id.GetHashCode();
        }
    }

    [Serializable]
    public class GuestId : InternalUserId
    {
        public GuestId()
            : base(new Guid("52D53512-CED3-497C-9017-6E3CAC23103E"))
        {
        }
    }

    [Serializable]
    public class DemoUserId : InternalUserId
    {
        public DemoUserId()
            : base(new Guid("21B979F3-3523-4F41-862B-ECC9AE834ECD"))
        {
        }
    }

    [Serializable]
    public class SupportId : InternalUserId
    {
        public SupportId()
            : base(new Guid("25E796AA-FF3F-40C4-9031-7A08D5116DC2"))
        {
        }
    }

    [Serializable]
    [PreviousTypeName("GarmeFen.Core.Security.SystemId, GarmeFen.Core")]
    public class SystemUserId : InternalUserId
    {
        public SystemUserId()
            : base(new Guid("F790800C-5AC8-4D2B-B61E-3F44EDD3DCA3"))
        {
        }
    }
}
