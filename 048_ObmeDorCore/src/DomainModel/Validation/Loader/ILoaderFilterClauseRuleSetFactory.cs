/*
 * Creates the validation rules that apply to one loader filter clause in the given context.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    public interface ILoaderFilterClauseRuleSetFactory
    {
        IEnumerable<IValidationRule> Create(ValidationContext validationContext, LoaderClause clause);
    }
}
