using System;
using System.Runtime.Serialization;

namespace Pelvazo.Exceptions
{
    /// <summary>An error whose message is written for the user and may be shown as it is.</summary>
    [Serializable]
    public class HumanReadableException : Exception
    {
        public HumanReadableException(string message)
            : base(message)
        {
        }

        public HumanReadableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected HumanReadableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
