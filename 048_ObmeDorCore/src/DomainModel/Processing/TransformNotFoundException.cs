/*
 * Exception for a transform that cannot be found. Each constructor forwards its message, inner
 * exception or serialization data to Exception unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace ObmeDor.Core.DomainModel.Processing;

public class TransformNotFoundException : Exception
{
    public TransformNotFoundException()
    {
    }

    public TransformNotFoundException(string message) : base(message)
    {
    }

    public TransformNotFoundException(string message, Exception innerException) : base(message, innerException)
    {
    }

    protected TransformNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
