/*
 * Checks a bulk incremental partition configuration against the source and staging schemas by
 * asking the injected rule set for its rules and applying IsInvalid to each through the None
 * extension from Pelvazo.Collections.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

[SingleInstance(As = new[] { typeof(IBulkIncrementalPartitionConfigurationValidator) })]
public class BulkIncrementalPartitionConfigurationValidator : IBulkIncrementalPartitionConfigurationValidator
{
    private BulkIncrementalPartitioningRuleSet ruleSet;

    public BulkIncrementalPartitionConfigurationValidator(BulkIncrementalPartitioningRuleSet ruleSet)
    {
        this.ruleSet = ruleSet;
    }

    public bool AreSettingValid(BulkIncrementalPartitionConfiguration configuration,
        IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema)
    {
        return GetRules(configuration, sourceSchema, stagingSchema).None(IsInvalid);
    }

    private IEnumerable<IValidationRule> GetRules(BulkIncrementalPartitionConfiguration configuration,
        IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema)
    {
        return this.ruleSet.GetRules(new ValidationContext(), configuration, sourceSchema, stagingSchema);
    }

    private static bool IsInvalid(IValidationRule validationRule) => validationRule.Validate().GetValueOrDefault(true) == false;
}
