/*
 * Carries an MDX parse failure message and wraps the underlying exception that caused it.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Pelvazo.Mdx
{
    [Serializable]
    public class MdxParseException : Exception
    {
        public MdxParseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data during deserialization.
        /// </summary>
        protected MdxParseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
