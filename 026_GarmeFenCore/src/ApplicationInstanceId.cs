using System;
using Pelvazo.Primitives;

namespace GarmeFen.Core
{
    /// <summary>
    /// An identifier for the views associated with a particular view model instance.
    /// </summary>
    public sealed class ApplicationInstanceId : TypedGuid
    {
        /// <summary>
        /// Wraps a Guid in its own type, so it cannot be mixed up with other Guid identifiers.
        /// </summary>
        public ApplicationInstanceId(Guid value) : base(value)
        {
        }

        /// <summary>
        /// Creates a new unique identifier.
        /// </summary>
        public static ApplicationInstanceId New()
        {
            return new ApplicationInstanceId(Guid.NewGuid());
        }
    }
}
