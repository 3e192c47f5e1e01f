/*
 * Defines an exception type that adds no state of its own to Exception and offers the usual four
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace ObmeDor.SqlGraph.DataTypes
{
    [Serializable]
    public class DateTimeIsNotWholeDayException : Exception
    {
        public DateTimeIsNotWholeDayException()
        {
        }

        public DateTimeIsNotWholeDayException(string message) : base(message)
        {
        }

        public DateTimeIsNotWholeDayException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// This deserialization constructor lets the [Serializable] type be rebuilt by
        /// formatter-based serialization, passing info and context straight to the base.
        /// </summary>
        protected DateTimeIsNotWholeDayException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
