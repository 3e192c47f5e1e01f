/*
 * Looks up a parameter by name; the result is wrapped in Maybe, which can be empty when no
 * parameter matches.
 */
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Parameters;

public interface IParameterResolver
{
    Maybe<IParameter> Resolve(ParameterName name);
}
