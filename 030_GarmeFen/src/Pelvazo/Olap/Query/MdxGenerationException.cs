/*
 * A serializable exception type with only the base Exception constructors: empty, message, message
 * with inner exception, and the protected constructor used when an instance is deserialized.
 */
namespace Pelvazo.Olap.Query
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class MdxGenerationException : Exception
    {
        #region Constructors
        public MdxGenerationException()
        {
        }

        public MdxGenerationException(string message)
            : base(message)
        {
        }

        public MdxGenerationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected MdxGenerationException(
        SerializationInfo info,
        StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
