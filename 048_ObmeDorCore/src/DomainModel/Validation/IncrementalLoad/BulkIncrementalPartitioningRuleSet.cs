using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
	/// <summary>
	/// Encapsulates the <see cref="BulkIncrementalPartitioningRuleSet"/> class.
	/// </summary>
	[SingleInstance]
	public class BulkIncrementalPartitioningRuleSet
	{
		/// <summary>
		/// Gets the rules.
		/// </summary>
		/// <param name="validationContext">The validation context.</param>
		/// <param name="configuration">The bulk incremental partition configuration.</param>
		/// <param name="sourceSchema">The contextual source table schema.</param>
		/// <param name="stagingSchema">The contextual staging table schema.</param>
		public IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, BulkIncrementalPartitionConfiguration configuration, IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema)
		{
			// Existence comes before selection; selection gives null when the column is absent, so
			// a missing column raises a single error.
			yield return new BulkIncrementalPartitionColumnExistsInSourceValidationRule(validationContext, sourceSchema, configuration);
			yield return new BulkIncrementalPartitionColumnIsSelectedValidationRule(validationContext, sourceSchema, stagingSchema, configuration);
		}
	}
}
