using System;

namespace ObmeDor.Core.DomainModel.Parameters;

/// <summary>
/// Picks the handler for the kind of a parameter: a system parameter or a user parameter.
/// </summary>
public static class ParameterExtensions
{
    public static T Match<T>(this IParameter parameter, Func<SystemParameter, T> system, Func<UserParameter, T> user)
    {
        return parameter switch
        {
            SystemParameter s => system(s),
            UserParameter u => user(u),
            _ => throw new ArgumentOutOfRangeException(nameof(parameter))
        };
    }
}
