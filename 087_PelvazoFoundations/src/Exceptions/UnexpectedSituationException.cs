using System;
using System.Runtime.Serialization;

namespace Pelvazo.Exceptions
{
    /// <summary>A state the code doesn't expect to reach; reaching it is a fault in the program.</summary>
    [Serializable]
    public class UnexpectedSituationException : Exception
    {
        public UnexpectedSituationException(string message)
            : base(message)
        {
        }

        public UnexpectedSituationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected UnexpectedSituationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
