/*
 * Yields the validation rules for one UserParameter; alongside the context, each call receives a
 * parameter provider and a sequence of parameters paired with their sources.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Validation.Parameters
{
    public interface IParameterRuleSet
    {
        IEnumerable<IValidationRule> GetRules(
            ValidationContext validationContext, 
            UserParameter parameter, 
            IParameterProvider parameterProvider, 
            IEnumerable<ParameterWithSource> paramsWithSource);
    }
}
