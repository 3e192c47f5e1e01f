using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

/// <summary>
/// An <see cref="ILoaderClauseExpression"/> that instead of containing a single value or column has a reference
/// to a parameter definition. The configured parameter reference will be substituted during each execution.
/// </summary>
public class ParameterLoaderClauseExpression : ILoaderClauseExpression
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ParameterLoaderClauseExpression"/> class based on a reference to a parameter.
    /// </summary>
    public ParameterLoaderClauseExpression(ParameterName name)
    {
        // Holds only the name; the value is looked up again from the name each time the filter is
        // converted.
        Name = name;
    }

    /// <summary>
    /// The name of the parameter referenced.
    /// </summary>
    public ParameterName Name { get; set; }

    /// <summary>
    /// Creates a copy of this expression instance.
    /// </summary>
    public ILoaderClauseExpression Clone()
    {
        // The copy shares the same ParameterName instance.
        return new ParameterLoaderClauseExpression(Name);
    }
}
