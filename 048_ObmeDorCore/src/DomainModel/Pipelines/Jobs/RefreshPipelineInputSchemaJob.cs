/*
 * Refreshes a pipeline's loader input schema and then repairs everything downstream that depends
 * on its columns. PerformActionForPipeline first captures the loader's previous source and staging
 * schemas and the staging column ids mapped to their database names. It then runs a fixed
 * sequence: refresh and cascade new columns, optionally clear data info, optionally reconnect
 * disconnected columns, update references, cascade column changes, sanitize names, remap SQL
 * columns, populate analytics, clean up orphans and update translations. Per-loader behaviour is
 * chosen with Match/Switch over six loader kinds. A RefreshSourceSchemaException stops the
 * sequence and is kept in ErrorMessage, while other exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.FeatureSwitching;
using ObmeDor.Core.Analytics.AnalyticsPopulation;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using Pelvazo.Threading;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class RefreshPipelineInputSchemaJob : PipelineJob, IRefreshPipelineInputSchemaJob
{
    private readonly IAddColumnStepCascader addColumnStepCascader;
    private readonly IChangeColumnStepCascader changeColumnStepCascader;
    private readonly IRemoveOrphanedInputColumnsUpdater removeOrphanedInputColumnsUpdater;
    private readonly IClearStepDataInfoUpdater clearStepDataInfoUpdater;
    private readonly IFromDataSourceTableLoaderColumnNameSanitizer dataSourceTableLoaderColumnNameSanitizer;
    private readonly IFromDataSourceQueryLoaderColumnNameSanitizer dataSourceQueryLoaderColumnNameSanitizer;
    private readonly ILoaderInputSchemaRefresher loaderSchemaRefresher;
    private readonly IColumnAnalyticsPopulator columnAnalyticsPopulator;
    private readonly ISqlColumnsRemapper sqlColumnsRemapper;
    private readonly IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater;
    private readonly IRemapInputSchemaDisconnectedColumnsUpdater remapInputSchemaDisconnectedColumnsUpdater;
    private readonly IColumnTranslationsUpdater columnTranslationsUpdater;
    private readonly IOrphanedLoaderSettingsCleaner orphanedLoaderSettingsCleaner;
    private readonly IMapColumnUpdater mapColumnUpdater;
    private readonly IRemoveColumnsCascader removeColumnsCascader;

    public RefreshPipelineInputSchemaJob(
        IPipeline pipeline,
        IAddColumnStepCascader addColumnStepCascader,
        IChangeColumnStepCascader changeColumnStepCascader,
        IRemoveOrphanedInputColumnsUpdater removeOrphanedInputColumnsUpdater,
        IClearStepDataInfoUpdater clearStepDataInfoUpdater,
        IFromDataSourceTableLoaderColumnNameSanitizer dataSourceTableLoaderColumnNameSanitizer,
        IFromDataSourceQueryLoaderColumnNameSanitizer dataSourceQueryLoaderColumnNameSanitizer,
        ILoaderInputSchemaRefresher loaderSchemaRefresher,
        IColumnAnalyticsPopulator columnAnalyticsPopulator,
        ISqlColumnsRemapper sqlColumnsRemapper,
        IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater,
        IRemapInputSchemaDisconnectedColumnsUpdater remapInputSchemaDisconnectedColumnsUpdater,
        IColumnTranslationsUpdater columnTranslationsUpdater,
        IOrphanedLoaderSettingsCleaner orphanedLoaderSettingsCleaner,
        IMapColumnUpdater mapColumnUpdater,
        IRemoveColumnsCascader removeColumnsCascader)
        : base(pipeline)
    {
        this.addColumnStepCascader = addColumnStepCascader;
        this.changeColumnStepCascader = changeColumnStepCascader;
        this.removeOrphanedInputColumnsUpdater = removeOrphanedInputColumnsUpdater;
        this.clearStepDataInfoUpdater = clearStepDataInfoUpdater;
        this.dataSourceTableLoaderColumnNameSanitizer = dataSourceTableLoaderColumnNameSanitizer;
        this.dataSourceQueryLoaderColumnNameSanitizer = dataSourceQueryLoaderColumnNameSanitizer;
        this.loaderSchemaRefresher = loaderSchemaRefresher;
        this.columnAnalyticsPopulator = columnAnalyticsPopulator;
        this.sqlColumnsRemapper = sqlColumnsRemapper;
        this.pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
        this.remapInputSchemaDisconnectedColumnsUpdater = remapInputSchemaDisconnectedColumnsUpdater;
        this.columnTranslationsUpdater = columnTranslationsUpdater;
        this.orphanedLoaderSettingsCleaner = orphanedLoaderSettingsCleaner;
        this.mapColumnUpdater = mapColumnUpdater;
        this.removeColumnsCascader = removeColumnsCascader;
    }

    /// <summary>
    /// A caught refresh error is not rethrown, so the failure is reported through IsInError rather
    /// than by an exception.
    /// </summary>
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
    /// <summary>
    /// True only after the catch block in PerformActionForPipeline has set ErrorMessage.
    /// </summary>
    protected override bool IsInError => ErrorMessage != null;

    /// <summary>
    /// Null until a RefreshSourceSchemaException is caught; it then holds only that exception's
    /// message.
    /// </summary>
    public RefreshSourceSchemaError? ErrorMessage { get; private set; }

    protected override async Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        // Both schemas are captured before the refresh so later steps can compare the pipeline's
        // old columns with the refreshed ones.
        IPipelineTableSchema previousSourceSchema = Pipeline.Loader.SourceSchema;
        IPipelineTableSchema previousStagingSchema = Pipeline.Loader.StagingSchema;
        // Maps pre-refresh staging column ids to their database names for the sanitizers below;
        // ToDictionary throws if two staging columns share an id.
        IDictionary<ColumnId, IDatabaseObjectName> previousDatabaseNames =
            Pipeline.Loader.StagingSchema.Columns.ToDictionary(c => c.Id, c => c.Name);

        // Evaluated before the refresh, because it must reflect freshness as it was beforehand.
        // Data entry loaders always clear, date settings loaders never do, and the rest clear only
        // when their source schema was not already fresh.
        var shouldClearDataInfo = Pipeline.Loader.Match(
            dataSourceTableLoader: static loader => !loader.IsSourceSchemaFresh,
            dataSourceQueryLoader: static loader => !loader.IsSourceSchemaFresh,
            dateSettingsLoader: static _ => false,
            dataEntryLoader: static _ => true,
            pipelineLoader: static loader => !loader.IsSourceSchemaFresh,
            warehouseQueryLoader: static loader => !loader.IsSourceSchemaFresh);

        try
        {
            // Must run first, because every later step reads the refreshed StagingSchema and
            // SourceSchema.
            await RefreshInputSchema(previousStagingSchema, logger, cancellationToken).ConfigureAwait(false);

            if (shouldClearDataInfo)
                ClearPipelineDataInfo();

            // Behind a feature switch, only the data source table and pipeline loader kinds try to
            // reconnect columns the first step still expects; the other kinds do nothing.
            if (ModellerCoreSwitch.SelectMissingColumnsOnSchemaUpdate.Enabled)
            {
                Pipeline.Loader.Switch(
                    dataSourceTableLoader: SelectDisconnectedColumns,
                    dataSourceQueryLoader: static _ => { },
                    dateSettingsLoader: static _ => { },
                    dataEntryLoader: static _ => { },
                    pipelineLoader: SelectDisconnectedColumns,
                    warehouseQueryLoader: static _ => { });
            }

            pipelineColumnReferencesUpdater.Update(Pipeline);
            // Cascades changes for every current staging column id, not only the ids that changed.
            changeColumnStepCascader.CascadeColumnChangesInPipeline(
                Pipeline,
                Pipeline.Loader.StagingSchema.Columns.Select(c => c.Id).ToArray());

            // The sanitizers receive the database names captured before the refresh, so they can
            // compare the new names with the old ones.
            Pipeline.Switch(
                dataSourceTableLoader: dataSourceTableLoader =>
                    dataSourceTableLoaderColumnNameSanitizer.SanitizeColumnNames(
                        dataSourceTableLoader, previousDatabaseNames),
                dataSourceQueryLoader: dataSourceQueryLoader =>
                    dataSourceQueryLoaderColumnNameSanitizer.SanitizeColumnNames(
                        dataSourceQueryLoader, previousDatabaseNames),
                dateSettingsLoader: static _ => { },
                dataEntryLoader: static _ => { },
                pipelineLoader: static _ => { },
                warehouseQueryLoader: static _ => { });

            // Only the two query-based loader kinds remap SQL columns, using both pre-refresh
            // schemas.
            Pipeline.Loader.Switch(
                dataSourceTableLoader: static _ => { },
                dataSourceQueryLoader: _ => sqlColumnsRemapper.RemapSqlColumns(Pipeline, previousStagingSchema, previousSourceSchema),
                dateSettingsLoader: static _ => { },
                dataEntryLoader: static _ => { },
                pipelineLoader: static _ => { },
                warehouseQueryLoader: _ => sqlColumnsRemapper.RemapSqlColumns(Pipeline, previousStagingSchema, previousSourceSchema));

            // New columns are judged against the source schema captured before the refresh, not
            // the current one.
            PopulateAnalyticsOnNewColumns(previousSourceSchema);

            CleanupOrphanedInputColumns();

            columnTranslationsUpdater.Update(Pipeline);
        }
        catch(RefreshSourceSchemaException ex)
        {
            // Only the message is kept; the exception itself goes to the warning log.
            ErrorMessage = new RefreshSourceSchemaError(ex.Message);
            logger.Warning(ex, "An error occurred when refreshing the source schema for {PipelineName}");
        }
    }

    /// <summary>
    /// Refreshes through the loader refresher, then finds staging ids that did not exist before.
    /// For example, previous ids {A, B} and refreshed ids {A, B, C} give [C]. Disconnected columns
    /// are remapped before those new ids are cascaded through all steps.
    /// </summary>
    private async Task RefreshInputSchema(IPipelineTableSchema previousStagingSchema, ILogger logger, CancellationToken cancellationToken)
    {
        await loaderSchemaRefresher.RefreshInputSchema(logger, cancellationToken).ConfigureAwait(false);

        var newPipelineColumnIds = Pipeline.Loader.StagingSchema.Columns
            .Select(c => c.Id)
            .Except(previousStagingSchema.Columns.Select(c => c.Id))
            .ToList();

        remapInputSchemaDisconnectedColumnsUpdater.RemapDisconnectedColumns(Pipeline);
        addColumnStepCascader.CascadeAddColumnsForAllSteps(newPipelineColumnIds, Pipeline);
    }

    private void ClearPipelineDataInfo()
    {
        // Clears the loader's data info first and then the data info of every step.
        Pipeline.Loader.DataInfo.Clear();
        clearStepDataInfoUpdater.ClearAllStepsDataInfo(Pipeline);
    }

    private void PopulateAnalyticsOnNewColumns(IPipelineTableSchema previousSourceSchema)
    {
        // Materialised before the loop, so the loop's writes to Pipeline.Analytics happen after
        // the new columns are already chosen.
        foreach (IColumn column in Pipeline.Loader.SourceSchema.Columns
            .Where(c => IsNewColumn(c, previousSourceSchema))
            .ToArray()
        )
        {
            // Resets any existing analytics entry for this id to null before Populate fills it
            // from the loader's data info and cube relationships.
            Pipeline.Analytics[column.Id] = null;
            columnAnalyticsPopulator.Populate(
                column,
                Pipeline.Loader.DataInfo,
                Pipeline.CubeRelationships,
                Pipeline.Analytics);
        }
    }

    /// <summary>
    /// Only the fifth loader case matches by id and then by display name; every other case matches
    /// by database name.
    /// </summary>
    private bool IsNewColumn(IColumn column, IPipelineTableSchema previousSourceSchema) =>
        Pipeline.Loader.Match(
            _ => MatchByDatabaseName(previousSourceSchema, column),
            _ => MatchByDatabaseName(previousSourceSchema, column),
            _ => MatchByDatabaseName(previousSourceSchema, column),
            _ => MatchByDatabaseName(previousSourceSchema, column),
            _ => MatchByIdThenDisplayName(previousSourceSchema, column),
            _ => MatchByDatabaseName(previousSourceSchema, column));

    /// <summary>
    /// A column counts as new when the previous source schema has no column with the same database
    /// name, compared ignoring case.
    /// </summary>
    private static bool MatchByDatabaseName(IPipelineTableSchema previousSourceSchema, IColumn column) =>
        previousSourceSchema.Safe(s => s.GetColumnByNameIgnoreCase(column.Name.Database)) is null;

    /// <summary>
    /// A column is new only if the previous schema has neither its id nor a column with exactly the
    /// same display name. For example, a renamed column that keeps its id is not new.
    /// </summary>
    private static bool MatchByIdThenDisplayName(IPipelineTableSchema previousSourceSchema, IColumn column) =>
        previousSourceSchema.Safe(s => s[column.Id] ?? s.GetColumnByName(column.Name.Display)) is null;

    /// <summary>
    /// Reselection by id runs first. Columns it adds become selected and are then skipped by the
    /// name-based remap, which looks only at unselected source columns.
    /// </summary>
    private void SelectDisconnectedColumns(ILoaderWithColumnSelection loader)
    {
        ReselectDisconnectedColumns(loader);
        RemapDisconnectedColumns(loader);
    }

    private void ReselectDisconnectedColumns(ILoaderWithColumnSelection loader)
    {
        // With no steps, there is no first-step input schema to compare against.
        if (Pipeline.Steps.None())
            return;
        
        IStep firstStep = Pipeline.Steps.First();
        IPipelineTableSchema stagingSchema = loader.StagingSchema;

        // Unselected source columns are candidates for reselection.
        IColumn[] sourceColumnsNotSelected = loader.SourceSchema.Columns
            .Where(c =>
                !loader.ColumnSelection.ContainsColumn(c.Id))
            .ToArray();
        // Columns the first step expects that the staging schema no longer has, matched by id.
        IColumn[] columnsMissingInStaging = firstStep.InputSchema.Columns
            .Where(c => stagingSchema[c.Id] is null)
            .ToArray();
        // A column is reselected when it is unselected in the source and its id is also missing
        // from staging but expected by the first step. For example, if source column X is
        // unselected and the first step still has X, then X is added back.
        IColumn[] sourceColumnsNotSelectedThatShouldBeConnectedAndHaveBeenMissing = sourceColumnsNotSelected
            .Where(c => columnsMissingInStaging.Any(cc => c.Id == cc.Id))
            .ToArray();
        
        sourceColumnsNotSelectedThatShouldBeConnectedAndHaveBeenMissing.ForEach(c =>
        {
            loader.ColumnSelection.AddColumn(c.Id);
        });

        // Called even when the array is empty.
        addColumnStepCascader.CascadeAddColumnsForAllSteps(
            sourceColumnsNotSelectedThatShouldBeConnectedAndHaveBeenMissing.Select(c => c.Id).ToArray(),
            Pipeline);
    }

    private void RemapDisconnectedColumns(ILoaderWithColumnSelection loader)
    {
        if (Pipeline.Steps.None())
            return;

        IStep firstStep = Pipeline.Steps.First();
        IPipelineTableSchema stagingSchema = loader.StagingSchema;

        // Pairs each unselected source column with a first-step input column that has the same
        // display name and whose id is missing from staging. For example, unselected source S
        // "Price" and first-step F "Price" with F absent from staging give the pair (S, F).
        var sourceColumnNamesThatShouldBeConnectedAndAreMissing = loader.SourceSchema.Columns
            .ToArray()
            .Where(sourceColumn => !loader.ColumnSelection.ContainsColumn(sourceColumn.Id))
            .Select(sourceColumn => (sourceColumn.Id, ColumnInFirstStepWithSameName: GetColumnWithSameNameInFirstStep(sourceColumn.Name.Display, firstStep)))
            .Where(pair => pair.ColumnInFirstStepWithSameName is not null && ColumnIsMissingFromStaging(pair.ColumnInFirstStepWithSameName, stagingSchema))
            .Select(pair => (pair.Id, ColumnInFirstStep: pair.ColumnInFirstStepWithSameName!))
            .ToArray();

        sourceColumnNamesThatShouldBeConnectedAndAreMissing
            .ForEach(c =>
            {
                loader.ColumnSelection.AddColumn(c.Id);
            });
        
        // The add and remove cascades run only when at least one pair was found.
        if (sourceColumnNamesThatShouldBeConnectedAndAreMissing.Any())
        {
            ColumnId[] sourceColumnIdsThatShouldBeConnected = sourceColumnNamesThatShouldBeConnectedAndAreMissing
                .Select(c => c.Id)
                .ToArray();

            addColumnStepCascader.CascadeAddColumnsForAllSteps(
                sourceColumnIdsThatShouldBeConnected,
                Pipeline);

            // S is added through all steps but then removed again from the first step, so that
            // step keeps its existing column F instead of gaining a second one with the same name.
            removeColumnsCascader.RemoveFromStep(Pipeline, firstStep.Id, sourceColumnIdsThatShouldBeConnected);
        }

        sourceColumnNamesThatShouldBeConnectedAndAreMissing
            .ForEach(c =>
            {
                // Links each source id to its same-named first-step column within the first step.
                mapColumnUpdater.MapColumn(Pipeline, firstStep.Id, c.Id, c.ColumnInFirstStep.Id);
            });
    }

    private static IColumn? GetColumnWithSameNameInFirstStep(DisplayName name, IStep step) =>
        step.InputSchema.GetColumnByName(name);

    private static bool ColumnIsMissingFromStaging(IColumn column, IPipelineTableSchema stagingSchema) =>
        stagingSchema[column.Id] is null;

    private void CleanupOrphanedInputColumns()
    {
        // Orphaned loader settings are removed first, then orphaned input columns are removed from
        // the initial step.
        orphanedLoaderSettingsCleaner.RemoveOrphanedSettings(Pipeline.Loader);
        removeOrphanedInputColumnsUpdater.RemoveOrphanedColumnsFromInitialStep(Pipeline);
    }
}
