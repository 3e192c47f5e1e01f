/*
 * Exposes all parameters as a read-only list and system parameters separately, on top of the user
 * parameters inherited from IUserParameterProvider.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Parameters;

public interface IParameterProvider : IUserParameterProvider
{
    IReadOnlyList<IParameter> Parameters { get; }
    IEnumerable<SystemParameter> SystemParameters { get; }
}
