/*
 * Serializable exception for a step that cannot be found. Every constructor passes its message,
 * inner exception or serialization data straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace ObmeDor.Core.DomainModel.Processing;

[Serializable]
public class StepNotFoundException : Exception
{
    public StepNotFoundException()
    {
    }

    public StepNotFoundException(string message) : base(message)
    {
    }

    public StepNotFoundException(string message, Exception innerException) : base(message, innerException)
    {
    }

    protected StepNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
