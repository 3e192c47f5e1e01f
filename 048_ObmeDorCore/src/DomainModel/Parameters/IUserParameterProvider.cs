/*
 * Exposes the user-defined parameters as a read-only list; IParameterProvider builds on this
 * interface.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Parameters;

public interface IUserParameterProvider
{
    IReadOnlyList<UserParameter> UserParameters { get; }
}
