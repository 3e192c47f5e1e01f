/*
 * Builds the fixed list of validation rules for one hydrated lookup setting. The constructor
 * stores seven judges and a logger, and GetRules hands them to the rule objects that need them, so
 * one judge instance can serve several rules; the missing-relationship judge, for example, goes to
 * three. Rules are yielded lazily in a set order, and each gets a context tagged with the lookup's
 * output column. Five of the nine also get the table schema as it stands before the transform.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using Serilog;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
	internal class LookupSettingsRuleSet
	{
		/// <summary>
		/// The same judge instances go to the rules built on every GetRules call, and none is
		/// created per call, so any state a judge holds is seen by every rule that receives it.
		/// </summary>
		private IPipelineDataAlwaysFullLoadsJudge _pipelineDataAlwaysFullLoadsJudge;
		private IPipelinePerformsWarehouseIncrementalMergeJudge _pipelinePerformsWarehouseIncrementalMergeJudge;
		private ILookupHasMissingRelationshipOrPipelinesJudge _lookupHasMissingRelationshipOrPipelinesJudge;
		private ILookupMappingsIntroduceDuplicatesJudge _lookupMappingsIntroduceDuplicatesJudge;
		private ILookupPipelinesBasedOnKeys _lookupPipelinesBasedOnKeys;
		private IPipelineEnforcesUniquenessJudge _pipelineEnforcesUniquenessJudge;
		private IPipelineCanIntroduceDuplicatesJudge _pipelineCanIntroduceDuplicatesJudge;
		private ILogger _logger;
		public LookupSettingsRuleSet(IPipelineDataAlwaysFullLoadsJudge pipelineDataAlwaysFullLoadsJudge, IPipelinePerformsWarehouseIncrementalMergeJudge pipelinePerformsWarehouseIncrementalMergeJudge, ILookupHasMissingRelationshipOrPipelinesJudge lookupHasMissingRelationshipOrPipelinesJudge, ILookupMappingsIntroduceDuplicatesJudge lookupMappingsIntroduceDuplicatesJudge, ILookupPipelinesBasedOnKeys lookupPipelinesBasedOnKeys, IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge, IPipelineCanIntroduceDuplicatesJudge pipelineCanIntroduceDuplicatesJudge, ILogger logger)
		{
			_pipelineDataAlwaysFullLoadsJudge = pipelineDataAlwaysFullLoadsJudge;
			_pipelinePerformsWarehouseIncrementalMergeJudge = pipelinePerformsWarehouseIncrementalMergeJudge;
			_lookupHasMissingRelationshipOrPipelinesJudge = lookupHasMissingRelationshipOrPipelinesJudge;
			_lookupMappingsIntroduceDuplicatesJudge = lookupMappingsIntroduceDuplicatesJudge;
			_lookupPipelinesBasedOnKeys = lookupPipelinesBasedOnKeys;
			_pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
			_pipelineCanIntroduceDuplicatesJudge = pipelineCanIntroduceDuplicatesJudge;
			_logger = logger;
		}

		/// <summary>
		/// This is an iterator method: no rule object is built until the caller enumerates, and
		/// enumerating twice builds fresh rule instances each time.
		/// </summary>
		public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IHydratedLookupSettings lookupSettings, IPipelineTableSchema preTransformSchema)
		{
			// The with expression makes a copy that carries the output column id, so every rule
			// below reports against this lookup's column while the caller's context stays as it
			// was.
			validationContext = validationContext with { ColumnSettingsOutputColumnId = lookupSettings.OutputColumnId };
			yield return new LookupRelationshipReferencesExistsValidationRule(validationContext, lookupSettings);
			yield return new LookupTargetColumnExistsValidationRule(validationContext, lookupSettings, preTransformSchema);
			yield return new LookupColumnsCreatedAfterLookupValidationRule(validationContext, lookupSettings, preTransformSchema);
			yield return new LookupMappingForeignKeyColumnsExistValidationRule(validationContext, lookupSettings, preTransformSchema);
			// This rule and the next share the missing-relationship judge, which is also passed to
			// the unique-index rule further down.
			yield return new LookupPathPipelinesMustHaveTimestampValidationRule(validationContext, lookupSettings, _lookupHasMissingRelationshipOrPipelinesJudge, preTransformSchema);
			yield return new LookupPathPipelinesFullLoadValidationRule(validationContext, lookupSettings, _pipelineDataAlwaysFullLoadsJudge, _pipelinePerformsWarehouseIncrementalMergeJudge, _lookupHasMissingRelationshipOrPipelinesJudge);
			yield return new LookupDataTypeIsCompatibleValidationRule(validationContext, lookupSettings, preTransformSchema);
			// The last two rules share the key-based pipelines object and the uniqueness judge,
			// and only the final rule receives the logger.
			yield return new CreateUniqueIndexOnMappingTableValidationRule(validationContext, _lookupMappingsIntroduceDuplicatesJudge, lookupSettings, _lookupHasMissingRelationshipOrPipelinesJudge, _pipelineEnforcesUniquenessJudge, _lookupPipelinesBasedOnKeys);
			yield return new EnableEnforceKeyUniquenessValidationRule(validationContext, _lookupPipelinesBasedOnKeys, lookupSettings, _pipelineEnforcesUniquenessJudge, _pipelineCanIntroduceDuplicatesJudge, _logger);
		}
	}
}
