using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Parameters;

/// <summary>
/// Lookup by a plain name, in the form the calculation query builder calls it (a template's parameter setting).
/// </summary>
public static class ParameterResolverExtensions
{
    public static Maybe<IParameter> Find(this IParameterResolver parameterResolver, string name)
    {
        return parameterResolver.Resolve(new ParameterName(name));
    }
}
