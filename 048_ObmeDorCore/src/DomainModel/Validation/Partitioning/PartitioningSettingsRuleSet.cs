/*
 * Supplies the partitioning checks for one table as a lazily yielded sequence of two rules. The
 * source-existence rule comes before the staging-selection rule. Each enumeration builds new rule
 * objects, and the class holds no state of its own.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Partitioning
{
    [SingleInstance]
    public class PartitioningSettingsRuleSet
    {
      public IEnumerable<IValidationRule> GetRules(
         IValidationContext validationContext,
         PartitionConfiguration configuration,
         IPipelineTableSchema sourceSchema,
         IPipelineTableSchema stagingSchema,
         IReadOnlyList<ColumnId> keys)
      {
         yield return new PartitioningColumnExistsInSourceValidationRule(validationContext, sourceSchema, configuration);
         yield return new PartitioningColumnIsSelectedValidationRule(validationContext, sourceSchema, stagingSchema, configuration);   
      }
    }
}
