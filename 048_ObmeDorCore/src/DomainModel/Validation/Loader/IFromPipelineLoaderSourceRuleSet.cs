/*
 * Returns validation rules for an IFromPipelineLoader, taking the IValidationContext interface
 * rather than the concrete ValidationContext.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    public interface IFromPipelineLoaderSourceRuleSet
    {
        IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, IFromPipelineLoader loader);
    }
}
