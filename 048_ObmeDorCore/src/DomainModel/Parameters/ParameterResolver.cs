using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Parameters;

/// <summary>
/// Resolves parameter names against a fixed list of parameters (a pipeline's, as the pipeline
/// parameters provider gives them); the first parameter with the name wins.
/// </summary>
public class ParameterResolver : IParameterResolver
{
    private readonly IReadOnlyList<IParameter> _parameters;

    public ParameterResolver(IReadOnlyList<IParameter> parameters)
    {
        _parameters = parameters;
    }

    public Maybe<IParameter> Resolve(ParameterName name)
    {
        return _parameters.FirstOrNone(p => Equals(p.Name, name));
    }
}
