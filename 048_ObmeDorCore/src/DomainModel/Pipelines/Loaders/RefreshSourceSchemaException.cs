using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Thrown by the loader source schema refreshers when the source schema can't be read; the message is
/// shown to the user (RefreshPipelineInputSchemaJob records it, 068's AddPipelineJob reports it).
/// </summary>
public class RefreshSourceSchemaException : Exception
{
    public RefreshSourceSchemaException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
