/*
 * Finds the parameters that an SQL expression refers to. A token resolver pulls parameter tokens
 * out of the expression text, and each distinct token name is looked up through the parameter
 * resolver the caller supplies.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational.Query;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    [SingleInstance(As = new[] { typeof(ISqlExpressionParametersResolver) })]
    public class SqlExpressionParametersResolver : ISqlExpressionParametersResolver
    {
        private readonly IParameterTokenResolver _parameterTokenResolver;

        public SqlExpressionParametersResolver(IParameterTokenResolver parameterTokenResolver)
        {
            _parameterTokenResolver = parameterTokenResolver;
        }

        public IEnumerable<IParameter> GetParameters(IParameterResolver parameterResolver, string expression)
        {
            // Duplicates are dropped by name before lookup, so a parameter used twice is resolved
            // once. SelectMany flattens the lookups, so a name that resolves to nothing adds
            // nothing. The sequence is lazy and tokenizes again on each enumeration.
            return _parameterTokenResolver.GetTokens(expression)
                .Select(token => token.Name)
                .Distinct()
                .SelectMany(t => parameterResolver.Resolve(t));
        }
    }
}
