/*
 * Decides whether a partition configuration can be used for a pipeline table. A rule set builds
 * validation rules from the configuration, the source and staging schemas and the key columns. The
 * settings count as valid only when no rule fails validation.
 */
using Autofac.AttributeExtensions;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Partitioning;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	/// <summary>
	/// Registered as one shared instance, so it keeps no per-call state beyond the injected rule
	/// set.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IPartitioningSettingsValidator) } )]
	public class PartitioningSettingsValidator : IPartitioningSettingsValidator
	{
		private readonly PartitioningSettingsRuleSet _partitioningSettingsRuleSet;

		public PartitioningSettingsValidator( PartitioningSettingsRuleSet partitioningSettingsRuleSet )
		{
			_partitioningSettingsRuleSet = partitioningSettingsRuleSet;
		}

		public bool AreSettingValid( PartitionConfiguration configuration, IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema, IReadOnlyList<ColumnId> keys )
		{
			return GetRules( configuration, sourceSchema, stagingSchema, keys )
				.None( IsInvalid );
		}

		private IEnumerable<IValidationRule> GetRules( PartitionConfiguration columnSettings,
			IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema, IReadOnlyList<ColumnId> keys )
		{
			// A new ValidationContext for each call keeps separate validations from sharing
			// context.
			return _partitioningSettingsRuleSet.GetRules( new ValidationContext(), columnSettings, sourceSchema, stagingSchema, keys );
		}

		private static bool IsInvalid( IValidationRule validationRule )
		{
			return validationRule.Validate() == false;
		}
	}
}
