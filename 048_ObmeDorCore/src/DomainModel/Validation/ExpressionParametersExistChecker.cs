/*
 * Finds the parameter names an expression refers to that the parameter resolver cannot resolve.
 * The token resolver splits the expression into tokens, these are reduced to distinct names, and a
 * name is kept when resolving it yields nothing. AllParameterNamesResolved is true exactly when
 * that sequence is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational.Query;

namespace ObmeDor.Core.DomainModel.Validation
{
    internal class ExpressionParametersExistChecker : IExpressionParametersExistChecker
    {
        private readonly IParameterTokenResolver parameterTokenResolver;

        private readonly IParameterResolver parameterResolver;

        public ExpressionParametersExistChecker(IParameterTokenResolver parameterTokenResolver, IParameterResolver parameterResolver)
        {
            this.parameterTokenResolver = parameterTokenResolver;
            this.parameterResolver = parameterResolver;
        }

        public bool AllParameterNamesResolved(string expression)
        {
            return GetUnresolvedParameterNames(expression).None();
        }

        public IEnumerable<ParameterName> GetUnresolvedParameterNames(string expression)
        {
            // The query is lazy, so tokenising and resolving run only when the result is
            // enumerated and run again on each enumeration; Distinct makes a name used twice
            // appear once.
            return parameterTokenResolver.GetTokens(expression)
                                         .Select(token => token.Name)
                                         .Distinct()
                                         .Where(name => parameterResolver.Resolve(name).None());
        }
    }
}
