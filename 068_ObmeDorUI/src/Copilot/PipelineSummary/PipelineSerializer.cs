/*
 * Converts a modeller pipeline to and from the copilot's CPipeline summary and writes copilot
 * edits back into the pipeline state. Serialization walks the loader and then each step, giving
 * every step the schema produced by the step before it, or the loader staging schema for the first
 * step. Relationships, analytics and warehouse settings go through their own static serializers.
 * Applying an update first checks the fixed fields, then writes the source filter and load
 * settings, then step edits. After each step edit it compares the column IDs of the before and
 * after schemas and passes the differences to add, remove and rename cascaders, which work on a
 * hydrated copy of the pipeline. ApplyColumnSelection builds a separate updater graph for changing
 * the loader's selected columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Localization;
using GarmeFen.Licensing;
using Pelvazo.DataSource.Api.Common;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.SqlGraph;
using ObmeDor.SqlParser;
using ObmeDor.UI.Models.Step;
using ObmeDor.UI.Resources;
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.UI.Copilot.PipelineSummary
{
    /// <summary>
    ///  Supports serialization and re-application of modeller pipelines for copilot.
    /// </summary>
    [SingleInstance]
    public class PipelineSerializer
    {
        #region Injected

        /// <summary>
        /// Injected services kept for the life of the single shared instance. Per-call objects such
        /// as PipelineColumnReferencesUpdater and the various cascaders are built inside each
        /// method and never stored in fields, so this class keeps nothing tied to one pipeline
        /// between calls.
        /// </summary>
        private readonly IStepSchemaBuilder stepSchemaBuilder;
        private readonly ILicensedFeaturesProvider licensedFeaturesProvider;
        private readonly IColumnTranslationsUpdater columnTranslationsUpdater;
        private readonly AddColumnStepUpdater addColumnStepUpdater;
        private readonly UpdateInputSchemaStepUpdater updateInputSchemaStepUpdater;
        private readonly IRemoveColumnsStepCascader removeColumnsStepCascader;
        private readonly IStepsChanger stepsChanger;
        private readonly IChangeColumnIdUpdater changeColumnIdUpdater;
        private readonly IStepSnapshotter stepSnapshotter;
        /// <summary>
        /// Handed to the UpdateSqlStatementStepUpdater that CreateUpdateColumnsCascader builds,
        /// which carries column renames into SQL statements.
        /// </summary>
        private readonly NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser;
        private readonly IPipelineHydrater pipelineHydrater;
        private readonly IFlexibleRelationshipHydrater flexibleRelationshipHydrater;
        private readonly IRemoveColumnsUpdater removeColumnsUpdater;
        private readonly IRemoveKeyUpdater removeKeyUpdater;
        private readonly IColumnAnalyticsRemover columnAnalyticsRemover;
        private readonly IFlexibleRelationshipPrimaryKeyClauseExpressionHydrater flexibleRelationshipPrimaryKeyClauseExpressionHydrater;
        private readonly IAccumulatedSchemaGenerator accumulatedSchemaGenerator;
        private readonly IFromDataSourceLoaderInitialStreamTransform fromDataSourceLoaderInitialStreamTransform;
        private readonly IChangeColumnStepCascader changeColumnStepCascader;
        private readonly IRestoreAdditionalWarehouseKeyUpdater restoreAdditionalWarehouseKeyUpdater;
        private readonly IFromDataSourceTableStagingSchemaTransformer fromDataSourceTableStagingSchemaTransformer;
        private readonly IFromDataSourceQueryStagingSchemaTransformer fromDataSourceQueryStagingSchemaTransformer;
        private readonly IFromDateSettingsStagingSchemaTransformer fromDateSettingsStagingSchemaTransformer;
        private readonly IFromDataEntryStagingSchemaTransformer fromDataEntryStagingSchemaTransformer;
        /// <summary>
        /// Used here only through its instance method SerializedStep. Checking step types and
        /// applying step edits go through static members of StepSerializer instead.
        /// </summary>
        private readonly StepSerializer stepSerializer;

        #endregion

        /// <summary>
        /// Autofac supplies all 25 dependencies. The constructor only stores them and does no work
        /// of its own.
        /// </summary>
        public PipelineSerializer(IStepSchemaBuilder stepSchemaBuilder,
                                    ILicensedFeaturesProvider licensedFeaturesProvider,
                                    IColumnTranslationsUpdater columnTranslationsUpdater,
                                    AddColumnStepUpdater addColumnStepUpdater,
                                    UpdateInputSchemaStepUpdater updateInputSchemaStepUpdater,
                                    IRemoveColumnsStepCascader removeColumnsStepCascader,
                                    IStepsChanger stepsChanger,
                                    IChangeColumnIdUpdater changeColumnIdUpdater,
                                    IStepSnapshotter stepSnapshotter,
                                    NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser,
                                    IPipelineHydrater pipelineHydrater,
                                    IFlexibleRelationshipHydrater flexibleRelationshipHydrater,
                                    IRemoveColumnsUpdater removeColumnsUpdater,
                                    IRemoveKeyUpdater removeKeyUpdater,
                                    IColumnAnalyticsRemover columnAnalyticsRemover,
                                    IFlexibleRelationshipPrimaryKeyClauseExpressionHydrater flexibleRelationshipPrimaryKeyClauseExpressionHydrater,
                                    IAccumulatedSchemaGenerator accumulatedSchemaGenerator,
                                    IFromDataSourceLoaderInitialStreamTransform fromDataSourceLoaderInitialStreamTransform,
                                    IChangeColumnStepCascader changeColumnStepCascader,
                                    IRestoreAdditionalWarehouseKeyUpdater restoreAdditionalWarehouseKeyUpdater,
                                    IFromDataSourceTableStagingSchemaTransformer fromDataSourceTableStagingSchemaTransformer,
                                    IFromDataSourceQueryStagingSchemaTransformer fromDataSourceQueryStagingSchemaTransformer,
                                    IFromDateSettingsStagingSchemaTransformer fromDateSettingsStagingSchemaTransformer,
                                    IFromDataEntryStagingSchemaTransformer fromDataEntryStagingSchemaTransformer,
                                    StepSerializer stepSerializer)
        {
            this.stepSchemaBuilder = stepSchemaBuilder;
            this.licensedFeaturesProvider = licensedFeaturesProvider;
            this.columnTranslationsUpdater = columnTranslationsUpdater;
            this.addColumnStepUpdater = addColumnStepUpdater;
            this.updateInputSchemaStepUpdater = updateInputSchemaStepUpdater;
            this.removeColumnsStepCascader = removeColumnsStepCascader;
            this.stepsChanger = stepsChanger;
            this.changeColumnIdUpdater = changeColumnIdUpdater;
            this.stepSnapshotter = stepSnapshotter;
            this.noUnparsedPipelinesSqlStatementsParser = noUnparsedPipelinesSqlStatementsParser;
            this.pipelineHydrater = pipelineHydrater;
            this.flexibleRelationshipHydrater = flexibleRelationshipHydrater;
            this.removeColumnsUpdater = removeColumnsUpdater;
            this.removeKeyUpdater = removeKeyUpdater;
            this.columnAnalyticsRemover = columnAnalyticsRemover;
            this.flexibleRelationshipPrimaryKeyClauseExpressionHydrater = flexibleRelationshipPrimaryKeyClauseExpressionHydrater;
            this.accumulatedSchemaGenerator = accumulatedSchemaGenerator;
            this.fromDataSourceLoaderInitialStreamTransform = fromDataSourceLoaderInitialStreamTransform;
            this.changeColumnStepCascader = changeColumnStepCascader;
            this.restoreAdditionalWarehouseKeyUpdater = restoreAdditionalWarehouseKeyUpdater;
            this.fromDataSourceTableStagingSchemaTransformer = fromDataSourceTableStagingSchemaTransformer;
            this.fromDataSourceQueryStagingSchemaTransformer = fromDataSourceQueryStagingSchemaTransformer;
            this.fromDateSettingsStagingSchemaTransformer = fromDateSettingsStagingSchemaTransformer;
            this.fromDataEntryStagingSchemaTransformer = fromDataEntryStagingSchemaTransformer;
            this.stepSerializer = stepSerializer;
        }

        /// <summary>
        /// Return the pipeline resource as a copilot summary.
        /// </summary>
        public CPipeline ToCopilotPipelineDetails(PipelineResource pipelineResource,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IDataSourceReferenceFactory dataSourceReferenceFactory)
        {
            // Name and Description use only DefaultCultureValue, and ApplyCopilotPipelineDetails
            // compares against those same values. SerializedSteps is lazy, so ToArray forces every
            // step to be serialized here.
            var pipelineState = pipelineResource.Data;
            return new CPipeline
            {
                ResourceId = pipelineResource.Id,
                PipelineId = pipelineState.Id,
                Name = pipelineResource.Name.DefaultCultureValue,
                Description = pipelineResource.Description.DefaultCultureValue,
                Source = SerializedSource(pipelineState.Loader, pipelineReferenceFactory, dataSourceReferenceFactory),
                Steps = SerializedSteps(pipelineState.Steps, pipelineState.Loader, pipelineReferenceFactory).ToArray(),
                Relationships = RelationshipSerializer.SerializedRelationships(pipelineState),
                Analytics = PipelineAnalyticsSerializer.SerializedPipelineAnalytics(pipelineState),
                WarehouseSettings = PipelineWarehouseSerializer.SerializedWarehouseSettings(pipelineState)
            };
        }

        /// <summary>
        /// Applies a copilot pipeline summary to a modeller pipeline.
        /// </summary>
        public void ApplyCopilotPipelineDetails(PipelineResource pipelineResource,
            CPipeline update,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IPipelineReferenceStateFactory pipelineReferenceStateFactory,
            IDataSourceReferenceFactory dataSourceReferenceFactory,
            IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            var pipelineState = pipelineResource.Data;

            // The identity fields must come back unchanged. A mismatch throws
            // InvalidToolUsageException before this method writes anything.
            if (pipelineResource.Id != update.ResourceId)
                throw new InvalidToolUsageException("Cannot update the resource ID");
            if (pipelineState.Id != update.PipelineId)
                throw new InvalidToolUsageException("Cannot update the pipeline ID");

            // Any difference in the name is rejected. A different description is replaced by a new
            // LocalizableString built from the update's text, while an equal one is left as it is.
            if (pipelineResource.Name.DefaultCultureValue != update.Name)
                throw new InvalidToolUsageException("This resource can only be renamed in the UI.");
            if (pipelineResource.Description.DefaultCultureValue != update.Description)
                pipelineResource.Description = new LocalizableString(update.Description);

            // The source is applied first, so the hydration done inside ApplySteps sees the
            // updated loader settings. Steps run their own per-step cascades, and the three static
            // serializers then apply their sections to the state.
            ApplySource(pipelineState.Loader, update.Source, pipelineReferenceFactory, dataSourceReferenceFactory);
            ApplySteps(pipelineState, update.Steps, pipelineReferenceFactory, dataSourceReferenceFactory, processScriptReferenceFactory, optimizeForWarehouseReportingProvider);
            RelationshipSerializer.ApplyRelationships(pipelineState, update.Relationships, pipelineReferenceStateFactory);
            PipelineAnalyticsSerializer.ApplyPipelineAnalytics(pipelineState, update.Analytics);
            PipelineWarehouseSerializer.ApplyWarehouseSettings(pipelineState, update.WarehouseSettings);

            // After applying all changes to the steps, cascade other updates that only take place after a step's columns are finalized
            var hydratedPipeline = HydratePipeline(pipelineState, pipelineReferenceFactory, dataSourceReferenceFactory, processScriptReferenceFactory, optimizeForWarehouseReportingProvider);
            // This rehydrates from the state after relationships, analytics and warehouse settings
            // have been applied. Update then refreshes column references over that fresh object
            // graph rather than the one ApplySteps worked on.
            var pipelineColumnReferencesUpdater = new PipelineColumnReferencesUpdater(accumulatedSchemaGenerator, flexibleRelationshipHydrater, flexibleRelationshipPrimaryKeyClauseExpressionHydrater, pipelineReferenceFactory);
            pipelineColumnReferencesUpdater.Update(hydratedPipeline);
        }

        /// <summary>
        /// Matches update entries to existing steps by ID, in order. Existing steps left out of the
        /// update are deleted with a cascade. Listed steps get their edits, and column changes from
        /// each edit are cascaded downstream. Entries with unknown IDs count as additions and are
        /// rejected. The checks on the initial step, on step types and on order all run before any
        /// change is made.
        /// </summary>
        private void ApplySteps(IPipelineState state, CStepDefinition[] update, IPipelineReferenceFactory pipelineReferenceFactory, IDataSourceReferenceFactory dataSourceReferenceFactory, IMutableProcessScriptReferenceFactory processScriptReferenceFactory, IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            // Hydrated once and reused through every deletion and edit, so each cascade works on
            // the result of the ones before it.
            var hydratedPipeline = HydratePipeline(state, pipelineReferenceFactory, dataSourceReferenceFactory, processScriptReferenceFactory, optimizeForWarehouseReportingProvider);
            var pipelineColumnReferencesUpdater = new PipelineColumnReferencesUpdater(accumulatedSchemaGenerator, flexibleRelationshipHydrater, flexibleRelationshipPrimaryKeyClauseExpressionHydrater, pipelineReferenceFactory);

            // ToDictionary throws if the state holds duplicate step IDs. existingStepIds keeps the
            // pipeline order, which the queue below depends on.
            var stepsById = state.Steps.ToDictionary(s => s.Id);
            var existingStepIds = state.Steps.Select(s => s.Id).ToArray();

            // Validate initial step-—it can't be removed or replaced.
            if (update.Length == 0 || update[0].Id.Value != existingStepIds[0])
            {
                // An empty update, or one whose first entry is not the current first step, is
                // rejected. For example, with existing [A,B] and update [B], this throws instead
                // of deleting A.
                throw new InvalidToolUsageException("The initial step cannot be removed or replaced.");
            }

            // Prevent steps from changing types. This means that any step type we support must be legitimately created through the UI. The reason for this is that delete cascades can be pretty deep.
            foreach (var step in update)
            {
                // Only entries whose IDs match existing steps are checked here; unknown IDs pass
                // and are rejected later in the main loop. The update's runtime type must equal
                // the copilot type StepSerializer expects for the existing step.
                if (stepsById.TryGetValue(step.Id.Value, out var existingStep) && step.GetType() != StepSerializer.ExpectedCopilotType(existingStep))
                {
                    throw new InvalidToolUsageException($"Step type cannot be changed for step '{step.Id.Value}'.");
                }
            }

            // Listed existing steps must keep the pipeline's current order, checked before anything is changed.
            var listedPositions = update.Select(s => Array.IndexOf(existingStepIds, s.Id.Value)).Where(i => i >= 0).ToArray();
            // Positions of listed existing steps must strictly increase. With existing [A,B,C,D],
            // update [A,C,B] gives positions [0,2,1], and 1 <= 2 throws. Update [A,C,C] gives
            // [0,2,2] and also throws because equal positions fail, so each existing step can
            // appear at most once. Unknown IDs give -1 and are filtered out before this check.
            for (var i = 1; i < listedPositions.Length; ++i)
            {
                if (listedPositions[i] <= listedPositions[i - 1])
                    throw new InvalidToolUsageException("Existing steps must be listed once each, in their current pipeline order.");
            }

            // appliedStepIds records each step already kept or deleted, so no step is deleted
            // twice. unappliedStepIds walks the existing steps in pipeline order.
            var appliedStepIds = new HashSet<Guid>();
            var unappliedStepIds = new Queue<Guid>(existingStepIds);

            foreach (var step in update)
            {
                // A matched ID means an existing step is kept and edited. Any unlisted steps in
                // front of it in the queue are deleted first.
                if (stepsById.TryGetValue(step.Id.Value, out var existing))
                {
                    // Delete steps not included in the update, cascading to dependencies.
                    while (unappliedStepIds.Any() && unappliedStepIds.Peek() != step.Id.Value)
                    {
                        // Trace for existing [A,B,C,D] and update [A,C]. For A the queue head is
                        // already A, so nothing is deleted. For C, B is dequeued and deleted, and
                        // the head becomes C. D is left and is deleted in the cleanup loop at the
                        // end. Because the order was checked earlier, the queue head reaches the
                        // listed step before the queue runs empty.
                        var skipped = unappliedStepIds.Dequeue();
                        if (!appliedStepIds.Contains(skipped))
                        {
                            DeleteStepAndCascade(pipelineColumnReferencesUpdater, hydratedPipeline, skipped);
                            appliedStepIds.Add(skipped);
                        }
                    }

                    // After the while loop the listed step is at the head of the queue. Dequeuing
                    // it here keeps it from being treated as skipped later.
                    if (unappliedStepIds.Count > 0)
                    {
                        // This removes the listed step itself.
                        unappliedStepIds.Dequeue();
                    }
                    appliedStepIds.Add(step.Id.Value);

                    // Looked up by Guid in the shared hydrated pipeline. The deletions above
                    // removed only unlisted steps, so this step is still there.
                    var hydratedStep = hydratedPipeline[step.Id.Value];

                    // Handle initial step--requires special loader override handling
                    if (existing.MatchSpecific<bool>(null, _ => true, null, null, null, null, null, null, null, null, null, null, _ => false))
                    {
                        // The staging schema is captured on both sides of ApplyLoaderOverrides so
                        // that CascadeLoaderChanges can compare column IDs. The update for this
                        // step is cast to CInitialPassThroughStep, so any other type here throws
                        // InvalidCastException.
                        var beforeSchema = LoaderStagingSchema(state.Loader);
                        ApplyLoaderOverrides(state.Loader, ((CInitialPassThroughStep)step).Overrides);
                        var afterSchema = LoaderStagingSchema(state.Loader);
                        CascadeLoaderChanges(pipelineColumnReferencesUpdater, hydratedPipeline, hydratedStep, beforeSchema, afterSchema);
                    }

                    // Apply step changes and keep track of the cascade
                    var beforeSchemaNonInitial = hydratedStep.GetSchema();
                    // The before schema is read after any loader cascade, so the comparison below
                    // reflects only this step's own edit. The branch runs for the initial step as
                    // well.
                    StepSerializer.ApplyStep(existing, step);
                    var afterSchemaNonInitial = hydratedStep.GetSchema();

                    // For example, an edit that turns the step's output columns from IDs {1,2}
                    // into {2,3} cascades the addition of 3 and the removal of 1 to later steps.
                    // Column 2 is passed on as a possible rename.
                    CascadeStepChanges(pipelineColumnReferencesUpdater, hydratedPipeline, hydratedStep, beforeSchemaNonInitial, afterSchemaNonInitial);
                }
                else
                {
                    // Validate new step-—steps can only be added through the UI if they are potentially licensed
                    if (ModellerCoreSwitch.LicensedAdvancedPipelineSteps.Enabled)
                    {
                        // The license check runs only when the switch is enabled. Unless it throws
                        // first, control always reaches the throw below, so this method never adds
                        // a step.
                        var stepType = GetDomainStepType(step);
                        licensedFeaturesProvider.EnsureIsLicensed(stepType);
                    }

                    throw new InvalidToolUsageException("Steps can only be added in the UI.");
                }
            }

            // Clean up any other unapplied steps
            while (unappliedStepIds.Count > 0)
            {
                // Steps after the last listed one are deleted here. The applied check skips any
                // step already handled.
                var skipped = unappliedStepIds.Dequeue();
                if (!appliedStepIds.Contains(skipped))
                {
                    DeleteStepAndCascade(pipelineColumnReferencesUpdater, hydratedPipeline, skipped);
                }
            }
        }

        /// <summary>
        /// Builds a fresh DeleteStepUpdater whose add-and-update and remove cascaders share the
        /// caller's PipelineColumnReferencesUpdater. It then deletes the step by its ID from the
        /// shared hydrated pipeline.
        /// </summary>
        private void DeleteStepAndCascade(PipelineColumnReferencesUpdater pipelineColumnReferencesUpdater, IPipeline hydratedPipeline, Guid skipped)
        {
            var deleteStepUpdater = new DeleteStepUpdater(
                CreateAddAndUpdateColumnsCascader(pipelineColumnReferencesUpdater),
                CreateRemoveColumnsCascader(pipelineColumnReferencesUpdater),
                changeColumnIdUpdater,
                columnTranslationsUpdater,
                removeColumnsStepCascader,
                stepsChanger
            );

            deleteStepUpdater.DeleteStep(hydratedPipeline, skipped);
        }

        private void CascadeLoaderChanges(IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater, IPipeline pipeline, IStep initialStep, IPipelineTableSchema beforeSchema, IPipelineTableSchema afterSchema)
        {
            // Calculate the differences
            var beforeColumns = beforeSchema.Columns.Select(c => c.Id).ToHashSet();
            var afterColumns = afterSchema.Columns.Select(c => c.Id).ToHashSet();

            // Columns are matched by ID only. For example, before {1,2,3} and after {2,3,4} gives
            // add [4], remove [1] and possibly renamed [2,3]. A column whose name changed keeps
            // its ID, so it lands in the third set and is passed to the rename cascade.
            var columnsToAdd = afterColumns.Except(beforeColumns).ToArray();
            var columnsToRemove = beforeColumns.Except(afterColumns).ToArray();
            var columnsMightBeRenamed = afterColumns.Intersect(beforeColumns).ToArray();

            // Columns added by the loader are cascaded through all steps. Removed columns start
            // from the initial step.
            if (columnsToAdd.Any())
            {
                var cascader = CreateAddAndUpdateColumnsCascader(pipelineColumnReferencesUpdater);
                cascader.CascadeAddAndUpdateColumnsForAllSteps(columnsToAdd, pipeline);
            }

            if (columnsToRemove.Any())
            {
                var cascader = CreateRemoveColumnsCascader(pipelineColumnReferencesUpdater);
                cascader.RemoveFromInitialStep(pipeline, columnsToRemove);
            }

            if (columnsMightBeRenamed.Any())
            {
                var cascader = CreateUpdateColumnsCascader(pipelineColumnReferencesUpdater);
                // The snapshot is taken after the add and remove cascades above have already run.
                var stepSnapshot = stepSnapshotter.TakeSnapshot(initialStep);

                cascader.CascadeColumnNameChangesInPipeline(pipeline, columnsMightBeRenamed, stepSnapshot);
            }
        }

        /// <summary>
        /// Does the same ID comparison as CascadeLoaderChanges, but every cascade starts from the
        /// given step: additions through CascadeAddAndUpdateColumns, removals and renames by
        /// step.Id.
        /// </summary>
        private void CascadeStepChanges(IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater, IPipeline pipeline, IStep step, IPipelineTableSchema beforeSchema, IPipelineTableSchema afterSchema)
        {
            // Calculate the differences
            var beforeColumns = beforeSchema.Columns.Select(c => c.Id).ToHashSet();
            var afterColumns = afterSchema.Columns.Select(c => c.Id).ToHashSet();

            var columnsToAdd = afterColumns.Except(beforeColumns).ToArray();
            var columnsToRemove = beforeColumns.Except(afterColumns).ToArray();
            var columnsMightBeRenamed = afterColumns.Intersect(beforeColumns).ToArray();

            if (columnsToAdd.Any())
            {
                var cascader = CreateAddAndUpdateColumnsCascader(pipelineColumnReferencesUpdater);
                cascader.CascadeAddAndUpdateColumns(columnsToAdd, step, pipeline);
            }

            if (columnsToRemove.Any())
            {
                var cascader = CreateRemoveColumnsCascader(pipelineColumnReferencesUpdater);
                cascader.RemoveFromStep(pipeline, step.Id, columnsToRemove);
            }

            if (columnsMightBeRenamed.Any())
            {
                var cascader = CreateUpdateColumnsCascader(pipelineColumnReferencesUpdater);
                var stepSnapshot = stepSnapshotter.TakeSnapshot(step);

                cascader.CascadeColumnNameChanges(pipeline, step.Id, columnsMightBeRenamed, stepSnapshot);
            }
        }

        private IPipeline HydratePipeline(IPipelineState state, IPipelineReferenceFactory pipelineReferenceFactory, IDataSourceReferenceFactory dataSourceReferenceFactory, IMutableProcessScriptReferenceFactory processScriptReferenceFactory, IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            // Each call builds a new object graph from the state with a new
            // CommonOutputStepTemplateReferenceHydrater. This is the graph the cascaders and
            // PipelineColumnReferencesUpdater work on.
            return pipelineHydrater.Hydrate(state, pipelineReferenceFactory, dataSourceReferenceFactory, processScriptReferenceFactory, new CommonOutputStepTemplateReferenceHydrater(), optimizeForWarehouseReportingProvider);
        }

        private IRemoveColumnsCascader CreateRemoveColumnsCascader(IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater)
        {
            // Joins the injected updaters with the per-call references updater, plus a new
            // DateRelationshipRemover over a new PipelineRelationshipMutator.
            return new RemoveColumnsCascader(
                removeColumnsUpdater,
                removeKeyUpdater,
                pipelineColumnReferencesUpdater,
                columnTranslationsUpdater,
                columnAnalyticsRemover,
                removeColumnsStepCascader,
                new DateRelationshipRemover(new PipelineRelationshipMutator())
            );
        }

        private IAddAndUpdateColumnsStepCascader CreateAddAndUpdateColumnsCascader(IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater)
        {
            // Used for columns added by the loader or by a step, and also passed to
            // DeleteStepUpdater and to the column-selection updaters.
            return new AddAndUpdateColumnsStepCascader(
                pipelineColumnReferencesUpdater,
                columnTranslationsUpdater,
                addColumnStepUpdater,
                updateInputSchemaStepUpdater
            );
        }

        private IChangeColumnDisplayAndDatabaseNameUpdater CreateUpdateColumnsCascader(IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater)
        {
            // A ColumnReferenceRenamer that uses the SQL Server identifier generator drives both
            // the SQL statement renamer and the calculation renamer. The same sqlUpdater instance
            // goes to UpdateInputSchemaAndSqlStatementStepUpdater and directly to
            // ChangeColumnDisplayAndDatabaseNameUpdater.
            var stepRenamer = new ColumnReferenceRenamer(new MsSqlServerIdentifierSqlGenerator());
            var sqlStatementColumnRenamer = new SqlStatementColumnRenamer(stepRenamer);
            var calculationColumnRenamer = new CalculationColumnRenamer(stepRenamer, new CalculationExpressionChangedNotifier());
            var sqlUpdater = new UpdateSqlStatementStepUpdater(sqlStatementColumnRenamer, calculationColumnRenamer, noUnparsedPipelinesSqlStatementsParser, new SqlStatementExplicitlyUsedSourceColumnsProviderFactory());

            return new ChangeColumnDisplayAndDatabaseNameUpdater(
                pipelineColumnReferencesUpdater,
                columnTranslationsUpdater,
                new UpdateInputSchemaAndSqlStatementStepUpdater(stepSnapshotter, updateInputSchemaStepUpdater, sqlUpdater),
                sqlUpdater
            );
        }

        private static StepType GetDomainStepType(CStepDefinition update)
        {
            // Both initial copilot types map to StepType.Initial. Any unmatched type falls back to
            // StepType.Basic, so the license check treats it like a mapping step.
            return update switch
            {
                CInitialPassThroughStep or CInitialMappingStep => StepType.Initial,
                CMappingStep => StepType.Basic,
                CUnionStep => StepType.Union,
                CSqlStep => StepType.Sql,
                CAggregateStep => StepType.Aggregate,
                CUnpivotStep => StepType.Unpivot,
                CHistoryStep => StepType.History,
                CClassificationStep => StepType.Classification,
                CExternalLookupStep => StepType.Rest,
                CForecastingStep => StepType.Forecasting,
                _ => StepType.Basic
            };
        }

        #region Serialize

        private IEnumerable<CStepDefinition> SerializedSteps(IEnumerable<IStepState> steps, ILoaderState loader, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // The array lets the loop reach the previous step by index. Each step is serialized
            // with its input schema. For steps [S0,S1,S2], S0 gets the loader staging schema, S1
            // gets the schema built from S0 and S2 gets the schema built from S1.
            var stepsList = steps.ToArray();
            for (var i = 0; i < stepsList.Length; ++i)
            {
                var schema = i > 0
                    ? stepSchemaBuilder.GetSchema(stepsList[i - 1], new CommonOutputStepTemplateReferenceHydrater())
                    : LoaderStagingSchema(loader);
                yield return stepSerializer.SerializedStep(stepsList[i], loader, schema, pipelineReferenceFactory);
            }
        }

        /// <summary>
        /// The handlers run in the order table, query, date settings, data entry, pipeline,
        /// warehouse query, the same order as the other Match and Switch calls here. Table and
        /// query loaders build a stream schema from their SelectedColumns and then turn it into a
        /// staging schema. Pipeline and warehouse query loaders return a schema they already hold.
        /// </summary>
        private IPipelineTableSchema LoaderStagingSchema(ILoaderState loader) => loader.Match(
            dataSourceTableLoader => fromDataSourceTableStagingSchemaTransformer.GetStagingSchema(fromDataSourceLoaderInitialStreamTransform.StreamGenerateSchema(dataSourceTableLoader.SelectedColumns), dataSourceTableLoader),
            dataSourceQueryLoader => fromDataSourceQueryStagingSchemaTransformer.GetStagingSchema(fromDataSourceLoaderInitialStreamTransform.StreamGenerateSchema(dataSourceQueryLoader.SelectedColumns), dataSourceQueryLoader),
            dateSettingsLoader => fromDateSettingsStagingSchemaTransformer.GetStagingSchema(dateSettingsLoader),
            dataEntryLoader => fromDataEntryStagingSchemaTransformer.GetStagingSchema(dataEntryLoader),
            pipelineLoader => pipelineLoader.CachedSourceSchema,
            warehouseQueryLoader => warehouseQueryLoader.SourceSchema);

        private static void ApplyLoaderOverrides(ILoaderState loader, CLoaderOverride[] update)
        {
            // Makes the loader's overrides match the update list exactly. For example, with
            // override keys {a,b} and update [b with a name, c with neither name nor type], the
            // first loop clears a, b gets its override and c is cleared. Pipeline and warehouse
            // query loaders map to null and are left unchanged.
            var overrideSettings = loader.Match<FromSourceLoaderOverrideSettings?>(
                dataSourceTableLoader => dataSourceTableLoader.OverrideSettings,
                dataSourceQueryLoader => dataSourceQueryLoader.OverrideSettings,
                dateSettingsLoader => dateSettingsLoader.OverrideSettings,
                dataEntryLoader => dataEntryLoader.OverrideSettings,
                _ => null,
                _ => null);

            if (overrideSettings is not { } settings)
            {
                return;
            }

            // ToArray fixes the set of keys to clear before SetOverride can change Options inside
            // the loop.
            foreach (var columnId in settings.Options.Keys.Except(update.Select(u => u.ColumnId)).ToArray())
            {
                settings.SetOverride(new ColumnId(columnId), null);
            }

            foreach (var union in update)
            {
                var columnId = new ColumnId(union.ColumnId);
                // Name and data type are deserialized only when present. Either one alone creates
                // an override, with the other option left null.
                var name = union.Name is { } nameSettings ? DatabaseObjectNameSerialization.DeserializeDatabaseObjectName(nameSettings) : (IDatabaseObjectName?)null;
                var dataType = union.DataType is { } dataTypeSettings ? DataTypeSerialization.DeserializeDataType(dataTypeSettings) : null;
                if (name is not null || dataType != null)
                {
                    var updateOptions = new LoaderColumnUpdateOptions
                    {
                        NameUpdateOptions = name,
                        DataType = dataType
                    };

                    settings.SetOverride(columnId, updateOptions);
                }
                else
                {
                    // There are no overrides for this column, remove any existing overrides
                    settings.SetOverride(columnId, null);
                }
            }
        }

        private static void ApplyLoaderSourceFilter(IFromDataSourceLoaderState loader, string sourceFilter)
        {
            // Only table and query loaders reach here, since those are the only two cases in this
            // Match. The existing root clause group is kept and its children and logical operator
            // are replaced with the parsed ones.
            var filterSettings = loader.Match(
                dataSourceTableLoader => dataSourceTableLoader.FilterSettings,
                dataSourceQueryLoader => dataSourceQueryLoader.FilterSettings
            );

            var parsedClauses = LoaderFilterSerialization.Parse(sourceFilter);
            var root = filterSettings.RootClauseGroup;
            root.SetChildren(parsedClauses.Children);
            root.SetLogicalOperator(parsedClauses.LogicalOperator);
        }

        /// <summary>
        /// ApplySource also uses this as the baseline to compare against. A table loader with no
        /// primary source table serializes SourceTable as an empty string. Date settings and data
        /// entry sources carry no fields.
        /// </summary>
        private static CPipelineSource SerializedSource(ILoaderState loader, IPipelineReferenceFactory pipelineReferenceFactory, IDataSourceReferenceFactory dataSourceReferenceFactory) => loader.Match<CPipelineSource>(
            dataSourceTableLoader => new CDataSourceTableSource
            {
                DataSourceId = dataSourceReferenceFactory.CreateDataSourceProxy(dataSourceTableLoader.DataSource).Id,
                SourceTable = dataSourceTableLoader.PrimarySourceTable?.EncodedId ?? string.Empty,
                SourceFilter = LoaderFilterSerialization.Serialize(dataSourceTableLoader.FilterSettings.RootClauseGroup),
                SourceLoadSettings = SerializeSourceLoadSettings(dataSourceTableLoader)
            },
            dataSourceQueryLoader => new CDataSourceQuerySource
            {
                DataSourceId = dataSourceReferenceFactory.CreateDataSourceProxy(dataSourceQueryLoader.DataSource).Id,
                SourceQuery = dataSourceQueryLoader.Query,
                SourceFilter = LoaderFilterSerialization.Serialize(dataSourceQueryLoader.FilterSettings.RootClauseGroup),
                SourceLoadSettings = SerializeSourceLoadSettings(dataSourceQueryLoader)
            },
            _ => new CDateSettingsSource(),
            _ => new CDataEntrySource(),
            pipelineLoader => new CPipelineLoaderSource
            {
                SourcePipelineId = pipelineReferenceFactory.CreatePipelineReference(pipelineLoader.SourcePipelineReference).Id
            },
            warehouseQueryLoader => new CWarehouseQuerySource { WarehouseQuery = SqlExpressionSerialization.Serialize(warehouseQueryLoader.SqlStatement, warehouseQueryLoader.Tokens) }
        );

        public static CEffectiveSourceLoadSettings SerializeEffectiveSourceLoadSettings(IFromDataSourceLoader loader)
        {
            // Reads SourceLoadSettings from the hydrated loader. SerializeSourceLoadSettings
            // instead reads the configured state, grouped by load type.
            var sourceLoadSettings = loader.SourceLoadSettings;
            return new CEffectiveSourceLoadSettings
            {
                TimestampSettings = SerializeTimestampSettings(sourceLoadSettings.IncrementalLoadSettings),
                PartitionSettings = SerializePartitionSettings(sourceLoadSettings.PartitionLoadSettings),
                DeleteHandling = sourceLoadSettings.DeleteHandlingStrategy,
                DataLoading = sourceLoadSettings.DataLoadingStrategy,
                ActiveRange = SerializeActiveRange(sourceLoadSettings.ActiveRange)
            };
        }

        private static CSourceIncrementalSettings SerializeSourceLoadSettings(IFromDataSourceLoaderState loader)
        {
            // For incremental loads, TimestampSettings is filled only when the loader overrides
            // the data source, and InheritFromDataSource is the inverse of that flag. Bulk
            // settings are filled only when bulk partitioning is enabled. A SourceLoadType outside
            // the five listed cases throws.
            return loader.SourceLoadType switch
            {
                SourceLoadType.Auto => new CAutoSourceLoad
                {
                    CreatedDateColumnName = loader.AutoLoadSettings.CreatedDateColumnName,
                    ModifiedDateColumnName = loader.AutoLoadSettings.ModifiedDateColumnName,
                    HasDeletes = loader.AutoLoadSettings.HasDeletes,
                    ActiveDataRange = loader.AutoLoadSettings.ActiveDataRange
                },
                SourceLoadType.Incremental => new CIncrementalSourceLoad
                {
                    InheritFromDataSource = !loader.OverrideSourceIncrementalSettings,
                    TimestampSettings = loader.OverrideSourceIncrementalSettings
                        ? SerializeTimestampSettings(loader.ConfiguredSourceIncrementalSettings.IncrementalLoadSettings)
                        : null,
                    BulkPartitioningEnabled = loader.BulkIncrementalPartitionConfiguration.Enabled,
                    BulkPartitionSettings = loader.BulkIncrementalPartitionConfiguration.Enabled
                        ? SerializeBulkPartitionSettings(loader.BulkIncrementalPartitionConfiguration)
                        : null
                },
                SourceLoadType.Partitioned => new CPartitionedSourceLoad
                {
                    PartitionSettings = SerializePartitionSettings(loader.PartitionConfiguration)
                },
                SourceLoadType.FullRefresh => new CFullRefreshSourceLoad(),
                SourceLoadType.OneTime => new COneTimeSourceLoad(),
                _ => throw new ArgumentOutOfRangeException(nameof(loader.SourceLoadType), loader.SourceLoadType, null)
            };
        }

        private static CBulkPartitionConfiguration SerializeBulkPartitionSettings(BulkIncrementalPartitionConfiguration bulkPartition) => new()
        {
            PartitionColumnName = bulkPartition.PartitionColumnName,
            PartitionSize = bulkPartition.PartitionSize,
            PartitionPeriod = bulkPartition.PartitionPeriod,
            BulkLoadEmptyPartitionThreshold = bulkPartition.BulkLoadEmptyPartitionThreshold,
            StartOfYear = bulkPartition.StartOfYear
        };

        /// <summary>
        /// A null input gives a null result, which is also how SerializeSourceLoadSettings reports
        /// inherited timestamp settings.
        /// </summary>
        private static CIncrementalTimestampSettings? SerializeTimestampSettings(IncrementalLoadTimestampColumnSettings? settings) => settings is null ? null : new CIncrementalTimestampSettings
        {
            ColumnName = settings.ColumnName,
            ComparisonOperator = settings.ComparisonOperator,
            LastValueExpression = settings.LastValueExpression
        };

        /// <summary>
        /// Despite the non-nullable parameter type, a null configuration is checked and serialized
        /// as null.
        /// </summary>
        private static CPartitionConfiguration? SerializePartitionSettings(PartitionConfiguration partition) => partition is null ? null : new CPartitionConfiguration
        {
            PartitionColumnName = partition.PartitionColumnName,
            ActivePartitions = partition.ActivePartitions,
            PartitionSize = partition.PartitionSize,
            PartitionPeriod = partition.PartitionPeriod,
            BulkLoadEmptyPartitionThreshold = partition.BulkLoadEmptyPartitionThreshold,
            StartOfYear = partition.StartOfYear
        };

        private static CActiveRange? SerializeActiveRange(ActiveRange? activeRange) => activeRange is null ? null : new CActiveRange
        {
            ColumnName = activeRange.ColumnName,
            Span = activeRange.Span
        };

        #endregion

        #region Apply

        private static void ApplySource(ILoaderState loader, CPipelineSource update, IPipelineReferenceFactory pipelineReferenceFactory, IDataSourceReferenceFactory dataSourceReferenceFactory)
        {
            // Re-serializes the current loader the same way and compares runtime types. The casts
            // in each handler below match because the types are equal at this point. For data
            // source loaders only the filter and the load settings can be written. Pipeline and
            // warehouse query sources are only checked against their current values.
            var current = SerializedSource(loader, pipelineReferenceFactory, dataSourceReferenceFactory);
            if (update.GetType() != current.GetType())
                throw new InvalidToolUsageException("The pipeline source type cannot be changed.");

            loader.Switch(
                dataSourceTableLoader =>
                {
                    var c = (CDataSourceTableSource)current;
                    var u = (CDataSourceTableSource)update;
                    if (u.DataSourceId != c.DataSourceId)
                        throw new InvalidToolUsageException("The pipeline's data source can only be changed in the UI.");
                    if (u.SourceTable != c.SourceTable)
                        throw new InvalidToolUsageException("The source table can only be changed in the UI.");
                    ApplyLoaderSourceFilter(dataSourceTableLoader, u.SourceFilter);
                    ApplySourceLoadSettings(dataSourceTableLoader, u.SourceLoadSettings);
                },
                dataSourceQueryLoader =>
                {
                    var c = (CDataSourceQuerySource)current;
                    var u = (CDataSourceQuerySource)update;
                    if (u.DataSourceId != c.DataSourceId)
                        throw new InvalidToolUsageException("The pipeline's data source can only be changed in the UI.");
                    if (u.SourceQuery != c.SourceQuery)
                        throw new InvalidToolUsageException("The source query can only be changed in the UI.");
                    ApplyLoaderSourceFilter(dataSourceQueryLoader, u.SourceFilter);
                    ApplySourceLoadSettings(dataSourceQueryLoader, u.SourceLoadSettings);
                },
                _ => { }, // Date settings loaders has no source configuration (nothing to apply)
                _ => { }, // Data entry loaders has no source configuration (nothing to apply)
                _ =>
                {
                    var c = (CPipelineLoaderSource)current;
                    var u = (CPipelineLoaderSource)update;
                    if (u.SourcePipelineId != c.SourcePipelineId)
                        throw new InvalidToolUsageException("The source pipeline can only be changed in the UI.");
                },
                _ =>
                {
                    var c = (CWarehouseQuerySource)current;
                    var u = (CWarehouseQuerySource)update;
                    if (u.WarehouseQuery != c.WarehouseQuery)
                        throw new InvalidToolUsageException("The warehouse query can only be changed in the UI.");
                });
        }

        private static void ApplySourceLoadSettings(IFromDataSourceLoaderState loader, CSourceIncrementalSettings? update)
        {
            // A null update matches no case and reaches the default, which throws
            // ArgumentOutOfRangeException. Each case sets SourceLoadType and that type's own
            // settings only. Settings that belong to other load types stay on the loader
            // unchanged.
            switch (update)
            {
                case CAutoSourceLoad auto:
                    loader.SourceLoadType = SourceLoadType.Auto;
                    loader.AutoLoadSettings = new AutoLoadSettings(auto.CreatedDateColumnName, auto.ModifiedDateColumnName, auto.HasDeletes, auto.ActiveDataRange);
                    break;
                case CIncrementalSourceLoad incremental:
                    loader.SourceLoadType = SourceLoadType.Incremental;
                    // When the loader does not inherit from the data source, timestamp settings
                    // are required. Without them this throws before the configured settings are
                    // replaced.
                    if (!incremental.InheritFromDataSource)
                    {
                        loader.OverrideSourceIncrementalSettings = true;
                        var timestamp = incremental.TimestampSettings ?? throw new InvalidToolUsageException("Incremental timestamp settings are required when not inheriting from the data source.");
                        loader.ConfiguredSourceIncrementalSettings = new ConfiguredSourceIncrementalSettings(new IncrementalLoadTimestampColumnSettings(
                            timestamp.ColumnName,
                            timestamp.ComparisonOperator,
                            timestamp.LastValueExpression));
                    }
                    else
                    {
                        loader.OverrideSourceIncrementalSettings = false;
                    }

                    if (incremental.BulkPartitioningEnabled)
                    {
                        var bulk = incremental.BulkPartitionSettings ?? throw new InvalidToolUsageException("Bulk partition settings are required when enabling bulk partitioning.");
                        loader.BulkIncrementalPartitionConfiguration = new BulkIncrementalPartitionConfiguration(
                            true,
                            bulk.PartitionColumnName,
                            bulk.PartitionSize,
                            bulk.PartitionPeriod,
                            bulk.BulkLoadEmptyPartitionThreshold,
                            bulk.StartOfYear);
                    }
                    else
                    {
                        // Disabling bulk partitioning keeps the stored column, size and period
                        // through the with-expression and only sets Enabled to false.
                        // Serialization then leaves those values out.
                        loader.BulkIncrementalPartitionConfiguration = loader.BulkIncrementalPartitionConfiguration with { Enabled = false };
                    }
                    break;
                case CPartitionedSourceLoad partitioned:
                    loader.SourceLoadType = SourceLoadType.Partitioned;
                    // A partitioned load needs partition settings. They replace the whole
                    // PartitionConfiguration.
                    var partitionSettings = partitioned.PartitionSettings ?? throw new InvalidToolUsageException("Partition settings are required for a partitioned load.");
                    loader.PartitionConfiguration = new PartitionConfiguration(
                        partitionSettings.PartitionColumnName,
                        partitionSettings.ActivePartitions,
                        partitionSettings.PartitionSize,
                        partitionSettings.PartitionPeriod,
                        partitionSettings.BulkLoadEmptyPartitionThreshold,
                        partitionSettings.StartOfYear);
                    break;
                case CFullRefreshSourceLoad:
                    loader.SourceLoadType = SourceLoadType.FullRefresh;
                    break;
                case COneTimeSourceLoad:
                    loader.SourceLoadType = SourceLoadType.OneTime;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(update));
            }
        }

        #endregion

        /// <summary>
        /// Update column selection for the pipeline based on the given pipeline state.
        /// </summary>
        public void ApplyColumnSelection(IPipelineState pipelineState, CSourceColumnSelection update, IPipelineReferenceFactory pipelineReferenceFactory, IDataSourceReferenceFactory dataSourceReferenceFactory, IMutableProcessScriptReferenceFactory processScriptReferenceFactory, IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            // Builds the column-selection updater graph over one hydrated pipeline.
            // addColumnsCascader and resetColumnMappingUpdater are shared by several updaters.
            // removeColumnsCascader is used by both the remap updater and ColumnDifferenceUpdater,
            // so every cascade goes through the same references updater.
            var hydratedPipeline = HydratePipeline(pipelineState, pipelineReferenceFactory, dataSourceReferenceFactory, processScriptReferenceFactory, optimizeForWarehouseReportingProvider);
            var pipelineColumnReferencesUpdater = new PipelineColumnReferencesUpdater(accumulatedSchemaGenerator, flexibleRelationshipHydrater, flexibleRelationshipPrimaryKeyClauseExpressionHydrater, pipelineReferenceFactory);
            var addColumnsCascader = CreateAddAndUpdateColumnsCascader(pipelineColumnReferencesUpdater);
            var resetColumnMappingUpdater = new ResetColumnMappingUpdater(addColumnsCascader);
            var resetColumnForInitialStepUpdater = new ResetColumnForInitialStepUpdater(
                resetColumnMappingUpdater,
                new RemoveLoaderOverrideUpdater(
                    new ChangeColumnNameUpdater(changeColumnStepCascader, pipelineColumnReferencesUpdater, columnTranslationsUpdater)
                ));

            var removeColumnsCascader = CreateRemoveColumnsCascader(pipelineColumnReferencesUpdater);

            var mapColumnUpdater = new MapColumnUpdater(
                new ResetColumnUnmapUpdater(addColumnsCascader),
                restoreAdditionalWarehouseKeyUpdater,
                resetColumnForInitialStepUpdater,
                resetColumnMappingUpdater,
                changeColumnIdUpdater
            );

            var columnSelectionUpdater = new ChangeColumnSelectionUpdater(
                new ColumnDifferenceUpdater(
                    new AddColumnStepCascader(pipelineColumnReferencesUpdater, columnTranslationsUpdater, addColumnStepUpdater),
                    new RemapSelectedColumnOnFirstStepUpdater(mapColumnUpdater, pipelineColumnReferencesUpdater, removeColumnsCascader),
                    resetColumnForInitialStepUpdater,
                    removeColumnsCascader),
                changeColumnStepCascader);

            // Raw IDs are wrapped as ColumnId values, and the hydrated pipeline is wrapped as a
            // Pipeline<ILoaderWithColumnSelection> for the selection updater.
            columnSelectionUpdater.UpdateColumnSelection(update.SelectedColumnIds.Select(id => new ColumnId(id)).ToArray(), new Pipeline<ILoaderWithColumnSelection>(hydratedPipeline));
        }
    }
}
