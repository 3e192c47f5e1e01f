/*
 * Thrown when an input mapping's column is absent from the input schema; the message names it.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public class RestUnresolvedInputColumnException : Exception
    {
        public RestUnresolvedInputColumnException(string inputColumn) 
            : base($"Failed to resolve input ({inputColumn}) ") { }
    }
}
