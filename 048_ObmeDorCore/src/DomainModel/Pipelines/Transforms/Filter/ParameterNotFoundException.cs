/*
 * Thrown when a named parameter cannot be found; the message quotes the parameter name.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

public class ParameterNotFoundException : Exception
{
    public ParameterNotFoundException(string parameterName)
        : base($"The parameter \"{parameterName}\" could not be found")
    {
    }
}
