/*
 * Yields validation rules for classification settings, given the validation context and the table
 * schema as it stands before the transform; the interface is internal to this assembly.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal interface IClassificationRuleSet
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext,
                                              ClassificationSettings classificationSettings,
                                              IPipelineTableSchema preTransformSchema);
    }
}
