/*
 * Exception type for cell set errors; its four constructors pass their arguments straight to the
 * base Exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace GarmeFen.Resources.CellSets
{
    [Serializable]
    public class CellSetException : Exception
    {
        public CellSetException()
        {
        }

        public CellSetException(String message)
            : base(message)
        {
        }

        public CellSetException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Called when a serialized instance is read back; it rebuilds the exception from the
        /// stored serialization data.
        /// </summary>
        protected CellSetException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
