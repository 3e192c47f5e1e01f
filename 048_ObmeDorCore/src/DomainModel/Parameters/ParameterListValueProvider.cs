using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Parameters;

/// <summary>
/// The values a parameter stands for in an "in" clause: its value split at unescaped commas the
/// way in-clause expression values are written.
/// </summary>
public class ParameterListValueProvider : IParameterListValueProvider
{
    private readonly IInClauseExpressionValueSplitter _splitter;

    public ParameterListValueProvider(IInClauseExpressionValueSplitter splitter)
    {
        _splitter = splitter;
    }

    public IEnumerable<string> GetValues(IParameter parameter) => _splitter.SplitExpressionValue(parameter.Value);
}
