/*
 * Yields the IParameter values for a SQL expression string, resolved through the supplied
 * IParameterResolver.
 */
using ObmeDor.Core.DomainModel.Parameters;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public interface ISqlExpressionParametersResolver
    {
        IEnumerable<IParameter> GetParameters(IParameterResolver parameterResolver, string expression);
    }
}
