/*
 * Checks the parameter names in an expression, either as a yes or no answer or as the list of
 * names that did not resolve.
 */
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Validation;

interface IExpressionParametersExistChecker
{
    bool AllParameterNamesResolved(string expression);

    IEnumerable<ParameterName> GetUnresolvedParameterNames(
        string expression);
}
