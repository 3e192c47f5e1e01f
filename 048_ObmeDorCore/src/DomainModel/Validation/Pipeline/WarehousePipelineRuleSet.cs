/*
 * Builds the full sequence of validation rules for one warehouse pipeline without running them.
 * GetRules is an iterator, so no rule is created and no dependency is queried until the caller
 * enumerates it. Each enumeration builds fresh rule objects. Seven fixed pipeline rules come
 * first, then the views-limit rule when a model server is connected. After those come rules from
 * relationships, warehouse keys, picklists, each step, the last step, the loader, script
 * dependencies and user indexes, in that order. The injected judges, providers and sub-rule-sets
 * only produce rules or are handed to them. The file also defines two of the pipeline-level rules:
 * one for the database name and one for display-name uniqueness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Validation.Analytics;
using ObmeDor.Core.DomainModel.Validation.Indexes;
using ObmeDor.Core.DomainModel.Validation.Loader;
using ObmeDor.Core.DomainModel.Validation.PicklistPipeline;
using ObmeDor.Core.DomainModel.Validation.ProcessScript;
using ObmeDor.Core.DomainModel.Validation.Relationship;
using ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships;
using ObmeDor.Core.DomainModel.Validation.Step;
using ObmeDor.Core.DomainModel.Validation.Transform;
using ObmeDor.Core.ModelServers;
using ObmeDor.Core.Relational;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Serilog;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public class WarehousePipelineRuleSet
    {
        private readonly IModelConnectionProvider _modelConnectionProvider;
        private readonly IWarehouseOperationNodeFactory _warehouseOperationNodeFactory;
        private readonly IPipelineWarehouseViewsBuilder _pipelineWarehouseViewsBuilder;
        private readonly IStepRulesProvider _stepRulesProvider;
        private readonly ILoaderSynchronizesDeletesJudge _loaderSynchronizesDeletesJudge;
        private readonly IPipelinePerformsWarehouseIncrementalDeleteJudge _pipelinePerformsWarehouseIncrementalDeleteJudge;
        private readonly IPipelineIndexRulesProvider _indexRulesProvider;
        private readonly RelationshipRuleSet _relationshipRuleSet;
        private readonly ProcessScriptDependencyRuleSet _processScriptDependencyRuleSet;
        private readonly IDependencyCycleDetector _dependencyCycleDetector;
        private readonly IPicklistPipelineRuleSet _picklistPipelineRuleSet;
        private readonly LastStepValidationRuleSet _lastStepValidationRuleSet;
        private readonly LoaderRuleSet _loaderRuleSet;
        private readonly IPipelineCanIntroduceDuplicatesJudge _pipelineCanIntroduceDuplicatesJudge;
        private readonly IPipelineEnforcesUniquenessJudge _pipelineEnforcesUniquenessJudge;
        private readonly IAccumulatedSchemaGenerator _accumulatedSchemaGenerator;
        private readonly Pipelines.Steps.IHistoryStepProvider _historyStepProvider;

        private readonly ILogger _logger;

        public WarehousePipelineRuleSet(
            IModelConnectionProvider modelConnectionProvider,
            IWarehouseOperationNodeFactory warehouseOperationNodeFactory,
            IPipelineWarehouseViewsBuilder pipelineWarehouseViewsBuilder,
            IStepRulesProvider stepRulesProvider,
            ILoaderSynchronizesDeletesJudge loaderSynchronizesDeletesJudge,
            IPipelinePerformsWarehouseIncrementalDeleteJudge pipelinePerformsWarehouseIncrementalDeleteJudge,
            IPipelineIndexRulesProvider indexRulesProvider,
            RelationshipRuleSet relationshipRuleSet,
            ProcessScriptDependencyRuleSet processScriptDependencyRuleSet,
            IDependencyCycleDetector dependencyCycleDetector,
            IPicklistPipelineRuleSet picklistPipelineRuleSet,
            LastStepValidationRuleSet lastStepValidationRuleSet,
            LoaderRuleSet loaderRuleSet,
            IPipelineCanIntroduceDuplicatesJudge pipelineCanIntroduceDuplicatesJudge,
            IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge,
            IAccumulatedSchemaGenerator accumulatedSchemaGenerator,
            Pipelines.Steps.IHistoryStepProvider historyStepProvider,
            ILogger logger)
        {
            _modelConnectionProvider = modelConnectionProvider;
            _warehouseOperationNodeFactory = warehouseOperationNodeFactory;
            _pipelineWarehouseViewsBuilder = pipelineWarehouseViewsBuilder;
            _stepRulesProvider = stepRulesProvider;
            _loaderSynchronizesDeletesJudge = loaderSynchronizesDeletesJudge;
            _pipelinePerformsWarehouseIncrementalDeleteJudge = pipelinePerformsWarehouseIncrementalDeleteJudge;
            _indexRulesProvider = indexRulesProvider;
            _relationshipRuleSet = relationshipRuleSet;
            _processScriptDependencyRuleSet = processScriptDependencyRuleSet;
            _dependencyCycleDetector = dependencyCycleDetector;
            _picklistPipelineRuleSet = picklistPipelineRuleSet;
            _lastStepValidationRuleSet = lastStepValidationRuleSet;
            _loaderRuleSet = loaderRuleSet;
            _pipelineCanIntroduceDuplicatesJudge = pipelineCanIntroduceDuplicatesJudge;
            _pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
            _accumulatedSchemaGenerator = accumulatedSchemaGenerator;
            _historyStepProvider = historyStepProvider;
            _logger = logger;
        }

        /// <summary>
        /// hasCube, cubeRelationshipSet and tabularRelationshipGraphProvider are only passed on to
        /// relationship rules. dataInfoProvider is only used by the last-step rules.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(
            ValidationContext validationContext,
            IPipeline pipeline,
            IPipelineTableSchema pipelineSchema,
            ITabularRelationshipGraphProvider tabularRelationshipGraphProvider,
            ICachedDataInfoProvider dataInfoProvider,
            IParameterResolver parameterResolver,
            CubeRelationshipSet cubeRelationshipSet,
            bool hasCube)
        {
            // These seven rules are yielded unconditionally, whatever the pipeline contains.
            yield return new PipelineDisplayNameNotEmptyValidationRule(validationContext);
            yield return new PipelineDatabaseNameValidationRule(validationContext, _modelConnectionProvider);
            yield return new PipelineNameIsUniqueValidationRule(validationContext);
            yield return new PipelineTableNameIsUniqueValidationRule(validationContext);
            yield return new PipelineSynchronizeDeletesValidationRule(
                validationContext,
                _loaderSynchronizesDeletesJudge,
                _pipelinePerformsWarehouseIncrementalDeleteJudge);
            yield return new PipelineDataScriptsHaveNoCyclicDependenciesValidationRule(
                validationContext,
                _warehouseOperationNodeFactory);
            yield return new PipelineKeysAreNotGuaranteedToBeUniqueValidationRule(
                validationContext,
                pipeline,
                _pipelineCanIntroduceDuplicatesJudge,
                _pipelineEnforcesUniquenessJudge,
                _logger);

            // The model server is read when enumeration reaches this point, not when GetRules is
            // called. Without a server the views rule is left out entirely, rather than yielded
            // and failing.
            if (_modelConnectionProvider.ModelServer != null)
            {
                yield return new PipelineViewsDoNotExceedWarehouseLimitValidationRule(
                    validationContext,
                    _modelConnectionProvider.ModelServer.Warehouse,
                    _pipelineWarehouseViewsBuilder,
                    _dependencyCycleDetector);
            }

            foreach (var rule in GetRelationshipRules(
                validationContext,
                pipeline,
                pipelineSchema,
                tabularRelationshipGraphProvider,
                parameterResolver,
                cubeRelationshipSet,
                hasCube))
            {
                yield return rule;
            }

            foreach (var rule in GetWarehouseKeyRules(
                validationContext,
                pipeline,
                pipelineSchema))
            {
                yield return rule;
            }

            foreach (var rule in GetPicklistPipelineRules(
                validationContext,
                pipeline,
                pipelineSchema))
            {
                yield return rule;
            }

            foreach (var rule in GetStepRules(validationContext, pipeline))
            {
                yield return rule;
            }

            foreach (var rule in _lastStepValidationRuleSet.GetRules(
                validationContext,
                pipeline,
                pipelineSchema,
                dataInfoProvider))
            {
                yield return rule;
            }

            // Loader rules receive only the pipeline's loader, plus the parameter resolver and
            // connection provider.
            foreach (var rule in _loaderRuleSet.GetRules(validationContext, pipeline.Loader, parameterResolver, _modelConnectionProvider))
            {
                yield return rule;
            }

            foreach (var rule in DataScriptDependenciesRules(validationContext, pipeline))
            {
                yield return rule;
            }

            foreach (var rule in GetIndexRules(validationContext, pipeline, pipelineSchema))
            {
                yield return rule;
            }
        }

        private IEnumerable<IValidationRule> GetRelationshipRules(
            ValidationContext validationContext,
            IPipeline pipeline,
            IPipelineTableSchema pipelineSchema,
            ITabularRelationshipGraphProvider tabularRelationshipGraphProvider,
            IParameterResolver parameterResolver,
            CubeRelationshipSet cubeRelationshipSet,
            bool hasCube)
        {
            // Relationship rules are chained in a fixed order: all relationships first, then
            // many-to-many, then reference relationships. Only the first group uses the overload
            // that also gets the schema, the graph provider, the parameter resolver and the cube
            // data.
            return
                Enumerable.Empty<IValidationRule>()
                    .Concat(pipeline.AllRelationships.SelectMany(r => _relationshipRuleSet.GetRules(validationContext, pipelineSchema, r, tabularRelationshipGraphProvider, parameterResolver, cubeRelationshipSet, hasCube)))
                    .Concat(pipeline.ManyToManyRelationships.SelectMany(r => _relationshipRuleSet.GetRules(validationContext, r)))
                    .Concat(pipeline.ReferenceRelationships.SelectMany(r => _relationshipRuleSet.GetRules(validationContext, r)));
        }

        private IEnumerable<IValidationRule> GetWarehouseKeyRules(
            ValidationContext validationContext,
            IPipeline pipeline,
            IPipelineTableSchema pipelineSchema)
        {
            // The primary key column id is resolved against the pipeline schema. The key rules
            // below are produced only when this gives a column.
            var originalKeyColumn = pipeline.Analytics.PrimaryKeyColumnId
                .Safe(id => pipelineSchema[id]);

            if (originalKeyColumn != null)
            {
                foreach (var rule in GetPrimaryKeyColumnRules(validationContext, pipeline, pipelineSchema, originalKeyColumn))
                {
                    yield return rule;
                }
            }

            // History key rules depend only on whether a history step exists, not on whether a
            // primary key column was found above.
            var historyStep = _historyStepProvider.GetHistoryStep(pipeline);

            if (historyStep != null)
            {
                foreach (var rule in GetHistoricalPipelineKeyRules(validationContext, pipeline, historyStep))
                {
                    yield return rule;
                }
            }
        }

        private IEnumerable<IValidationRule> GetPrimaryKeyColumnRules(
            ValidationContext validationContext,
            IPipeline pipeline,
            IPipelineTableSchema pipelineSchema,
            IColumn primaryKeyColumn)
        {
            // The with expression makes a modified copy of the record, so the caller's context
            // keeps its own Step and Column. Last needs the pipeline to have at least one step.
            validationContext = validationContext with { Step = pipeline.Steps.Last(), Column = primaryKeyColumn };

            // The accumulated schema is generated once and shared by every key rule this call
            // yields.
            var accumulatedSchema = _accumulatedSchemaGenerator.GenerateAccumulatedPipelineSchema(pipeline);

            // The primary key reference is placed first, followed by the additional keys.
            var keys =
                pipeline.Analytics.PrimaryKeyColumnReference.ToEnumerable()
                    .Concat(pipeline.Analytics.AdditionalKeys)
                    .NotNull();

            // validate any additional warehouse keys (exclude original key)
            foreach (var keyColumnReference in keys.Where(k => k.ColumnId != validationContext.Column.Id))
            {
                // Any key whose ColumnId equals the primary key column is skipped. For example,
                // keys A (primary), B, C give rules for B and C only, and an additional key that
                // repeats A is skipped as well.
                yield return new PipelineKeyColumnExistsValidationRule(
                    validationContext,
                    pipelineSchema,
                    keyColumnReference,
                    accumulatedSchema);
            }
        }

        private IEnumerable<IValidationRule> GetHistoricalPipelineKeyRules(
            ValidationContext validationContext,
            IPipeline pipeline,
            Pipelines.Steps.IHistoryStep historyStep)
        {
            // Only Step is replaced here. Column keeps whatever the incoming context carried.
            validationContext = validationContext with { Step = pipeline.Steps.Last() };

            // The revision column rule is always yielded once a history step exists.
            yield return new HistoryRevisionKeyIsWarehouseKeyValidationRule(
                validationContext,
                pipeline,
                historyStep.HistorySettings.RevisionColumnSettings,
                _historyStepProvider);

            // When applied PipelineHistorySettings should ALWAYS have ReportingSettings set
            var settings =
                historyStep.ReportingSettings
                    .Match<ICreatingOutputColumnSettings>(
                        _ => null,
                        s => s.CompensatingColumnSettings,
                        s => s.SnapshotDateColumnSettings);

            // The first Match case maps to null, so this second rule appears only for the other
            // two cases. A history step therefore yields one or two rules.
            if (settings != null)
            {
                yield return new HistoryRevisionKeyIsWarehouseKeyValidationRule(
                    validationContext,
                    pipeline,
                    settings,
                    _historyStepProvider);
            }
        }

        private IEnumerable<IValidationRule> GetPicklistPipelineRules(
            ValidationContext validationContext,
            IPipeline pipeline,
            IPipelineTableSchema pipelineSchema)
        {
            return _picklistPipelineRuleSet.GetRules(
                validationContext,
                pipeline,
                pipelineSchema);
        }

        private IEnumerable<IValidationRule> GetStepRules(ValidationContext validationContext, IPipeline pipeline)
        {
            // Step rules follow the pipeline's step order, with each step's rules grouped
            // together.
            return pipeline.Steps.SelectMany(s => _stepRulesProvider.GetRules(validationContext, pipeline, s));
        }

        private IEnumerable<IValidationRule> DataScriptDependenciesRules(
            IValidationContext validationContext,
            IPipeline pipeline)
        {
            // A new dependency rule factory is created on each call and passed to the process
            // script rule set.
            return _processScriptDependencyRuleSet.GetRules(
                validationContext,
                pipeline.ProcessScriptDependencies,
                new ExpectedPipelineScriptDependencyValidationRuleFactory());
        }

        private IEnumerable<IValidationRule> GetIndexRules(
            ValidationContext validationContext,
            IPipeline pipeline,
            IPipelineTableSchema pipelineSchema)
        {
            // Only the pipeline's user indexes are checked, each through the index rules provider.
            return pipeline.UserIndexes
                .SelectMany(i => _indexRulesProvider.GetRules(validationContext, pipeline, pipelineSchema, i));
        }
    }

    /// <summary>
    /// Checks the Database part of the pipeline's derived name against the warehouse's pipeline
    /// name checker. The ?. chain makes Validate return null when there is no model server or no
    /// name checker, instead of a pass or a fail.
    /// </summary>
    class PipelineDatabaseNameValidationRule : IValidationRule
    {
        private readonly IModelConnectionProvider _modelConnectionProvider;

        public PipelineDatabaseNameValidationRule(
            IValidationContext validationContext,
            IModelConnectionProvider modelConnectionProvider)
        {
            _modelConnectionProvider = modelConnectionProvider;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.InvalidPipelineDatabaseName;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The message takes no arguments.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            var nameChecker = ModelServer?.Warehouse.NameCheckerFactory.CreatePipelineNameChecker();
            return nameChecker?.IsNameValid(ValidationContext.Pipeline.DerivedPipelineName.Database);
        }

        /// <summary>
        /// The provider is read on every access, so Validate uses whichever server is connected at
        /// the time it runs.
        /// </summary>
        private ILegacyModelServer ModelServer => _modelConnectionProvider.ModelServer;
    }

    /// <summary>
    /// Passes only when exactly one pipeline in the model has this display name, compared in the
    /// default culture with EqualsIgnoreCase. For example, pipelines named Sales and sales give a
    /// count of 2 and fail. A count of 0 also fails.
    /// </summary>
    class PipelineNameIsUniqueValidationRule : IValidationRule
    {
        public PipelineNameIsUniqueValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.PipelineNoUniqueName;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Pipeline.Name.Display.DefaultCultureValue);

        public bool? Validate()
        {
            var pipelineName = ValidationContext.Pipeline.Name.Display.DefaultCultureValue;
            return
                ValidationContext.Model.AllPipelines.Count(pipeline => pipeline.Name.Display.DefaultCultureValue.EqualsIgnoreCase(pipelineName)) == 1;
        }
    }
}
