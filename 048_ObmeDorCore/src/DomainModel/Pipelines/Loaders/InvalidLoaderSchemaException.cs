/*
 * Signals an invalid loader column schema and carries only a message.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class InvalidLoaderSchemaException : Exception
{
    public InvalidLoaderSchemaException(string message) : base(message)
    {}
}
