/*
 * A serializable exception derived from LocalizedException that adds no data or behaviour of its
 * own. Each constructor forwards its arguments unchanged to the matching base constructor, so the
 * type exists to be thrown and caught as a distinct case.
 */
using System;
using System.Runtime.Serialization;
using Pelvazo.Exceptions;

namespace GarmeFen.Core.Resources
{
    [Serializable]
    public class ResourceFromDifferentOrganizationException : LocalizedException
    {
        public ResourceFromDifferentOrganizationException()
        {
        }

        /// <summary>
        /// Takes a technical message and an advanced message and passes them to the base in that
        /// order.
        /// </summary>
        public ResourceFromDifferentOrganizationException(string technicalMessage, string advancedMessage)
            : base(technicalMessage, advancedMessage)
        {
        }

        public ResourceFromDifferentOrganizationException(string technicalMessage, string advancedMessage, Exception inner)
            : base(technicalMessage, advancedMessage, inner)
        {
        }

        /// <summary>
        /// This constructor restores the exception's state from SerializationInfo through the base,
        /// as runtime deserialization of an ISerializable exception requires.
        /// </summary>
        protected ResourceFromDifferentOrganizationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
