/*
 * Returns the validation rules for one user pipeline index. The caller passes the validation
 * context, the pipeline and that pipeline's table schema along with the index.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Indexes
{
    /// <summary>
    ///     Defines rule sets for pipeline indexes.
    /// </summary>
    public interface IPipelineIndexRulesProvider
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IPipeline pipeline, IPipelineTableSchema pipelineSchema, IUserPipelineIndex index);
    }
}
