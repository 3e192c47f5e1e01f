/*
 * Plain serializable exception that carries only a message and an optional inner exception and
 * adds no fields of its own. The protected SerializationInfo constructor lets the type be rebuilt
 * during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace ObmeDor.DataSource.DataTypes;

[Serializable]
public class SourceDateTimeIsNotWholeDayException : Exception
{
    public SourceDateTimeIsNotWholeDayException()
    { }

    public SourceDateTimeIsNotWholeDayException(string message) : base(message)
    { }

    public SourceDateTimeIsNotWholeDayException(string message, Exception innerException) : base(message, innerException)
    { }

    protected SourceDateTimeIsNotWholeDayException(SerializationInfo info, StreamingContext context) : base(info, context)
    { }
}
