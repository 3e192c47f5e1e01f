/*
 * Decides whether incremental-load timestamp column settings can be used. The rule set builds its
 * override-settings rules from the settings, both schemas and the key columns. The settings pass
 * only if no rule's Validate returns false.
 */
using Autofac.AttributeExtensions;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	/// <summary>
	/// Shared single instance registered as ITimestampColumnSettingsValidator. Its only field is
	/// the injected rule set, so calls keep no state here.
	/// </summary>
	[SingleInstance(As = new[] { typeof(ITimestampColumnSettingsValidator) } )]
	public class TimestampColumnSettingsValidator : ITimestampColumnSettingsValidator
	{
		private readonly TimestampColumnSettingsRuleSet _timestampColumnSettingsRuleSet;

		public TimestampColumnSettingsValidator( TimestampColumnSettingsRuleSet timestampColumnSettingsRuleSet )
		{
			_timestampColumnSettingsRuleSet = timestampColumnSettingsRuleSet;
		}

		public bool AreSettingValid( IncrementalLoadTimestampColumnSettings columnSettings, IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema, IReadOnlyList<ColumnId> keys )
		{
			return GetRules( columnSettings, sourceSchema, stagingSchema, keys )
				.None( IsInvalid );
		}

		private IEnumerable<IValidationRule> GetRules( IncrementalLoadTimestampColumnSettings columnSettings, IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema, IReadOnlyList<ColumnId> keys )
		{
			// Each call gets its own ValidationContext, so one validation's context never carries
			// into the next.
			return _timestampColumnSettingsRuleSet.GetRulesForOverrideSettings( new ValidationContext(), columnSettings, sourceSchema, stagingSchema, keys );
		}

		private static bool IsInvalid( IValidationRule validationRule )
		{
			return validationRule.Validate() == false;
		}
	}
}
