/*
 * Builds refresh-input-schema jobs for one pipeline at a time, in either of two modes: merge
 * schema or refresh input schema. The factory holds fifteen collaborators that it gets once and
 * shares across every job it creates. Only the loader schema refresher differs per call: each
 * public method asks the refresher factory for a refresher in its mode, using the model and
 * pipeline. The private Create method then passes that refresher, with the fourteen shared
 * collaborators, into a new RefreshPipelineInputSchemaJob. The model is used only to build the
 * refresher and is not handed to the job itself.
 */
using ObmeDor.Core.Analytics.AnalyticsPopulation;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class RefreshPipelineInputSchemaJobFactory : IRefreshPipelineInputSchemaJobFactory
{
    private readonly IClearStepDataInfoUpdater _clearStepDataInfoUpdater;
    private readonly IPipelineColumnReferencesUpdater _pipelineColumnReferencesUpdater;
    private readonly IColumnAnalyticsPopulator _columnAnalyticsPopulator;
    private readonly IRemapInputSchemaDisconnectedColumnsUpdater _remapInputSchemaDisconnectedColumnsUpdater;
    private readonly IColumnTranslationsUpdater _columnTranslationsUpdater;
    private readonly IOrphanedLoaderSettingsCleaner _orphanedLoaderSettingsCleaner;
    /// <summary>
    /// The only collaborator that is not passed straight to jobs: it is called on each request to
    /// build a refresher bound to that request's model and pipeline.
    /// </summary>
    private readonly ILoaderSchemaRefresherFactory _loaderSchemaRefresherFactory;
    private readonly IRemoveOrphanedInputColumnsUpdater _removeOrphanedInputColumnsUpdater;
    private readonly IAddColumnStepCascader _addColumnStepCascader;
    private readonly ISqlColumnsRemapper _sqlColumnsRemapper;
    private readonly IMapColumnUpdater _mapColumnUpdater;
    private readonly IRemoveColumnsCascader _removeColumnsCascader;
    private readonly IChangeColumnStepCascader _changeColumnStepCascader;
    private readonly IFromDataSourceTableLoaderColumnNameSanitizer _fromDataSourceTableLoaderColumnNameSanitizer;
    private readonly IFromDataSourceQueryLoaderColumnNameSanitizer _fromDataSourceQueryLoaderColumnNameSanitizer;

    public RefreshPipelineInputSchemaJobFactory(
        IClearStepDataInfoUpdater clearStepDataInfoUpdater,
        IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater,
        IColumnAnalyticsPopulator columnAnalyticsPopulator,
        IRemapInputSchemaDisconnectedColumnsUpdater remapInputSchemaDisconnectedColumnsUpdater,
        IColumnTranslationsUpdater columnTranslationsUpdater,
        IOrphanedLoaderSettingsCleaner orphanedLoaderSettingsCleaner,
        ILoaderSchemaRefresherFactory loaderSchemaRefresherFactory,
        IRemoveOrphanedInputColumnsUpdater removeOrphanedInputColumnsUpdater,
        IAddColumnStepCascader addColumnStepCascader,
        ISqlColumnsRemapper sqlColumnsRemapper,
        IMapColumnUpdater mapColumnUpdater,
        IRemoveColumnsCascader removeColumnsCascader,
        IChangeColumnStepCascader changeColumnStepCascader,
        IFromDataSourceTableLoaderColumnNameSanitizer fromDataSourceTableLoaderColumnNameSanitizer,
        IFromDataSourceQueryLoaderColumnNameSanitizer fromDataSourceQueryLoaderColumnNameSanitizer)
    {
        _clearStepDataInfoUpdater = clearStepDataInfoUpdater;
        _pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
        _columnAnalyticsPopulator = columnAnalyticsPopulator;
        _remapInputSchemaDisconnectedColumnsUpdater = remapInputSchemaDisconnectedColumnsUpdater;
        _columnTranslationsUpdater = columnTranslationsUpdater;
        _orphanedLoaderSettingsCleaner = orphanedLoaderSettingsCleaner;
        _loaderSchemaRefresherFactory = loaderSchemaRefresherFactory;
        _removeOrphanedInputColumnsUpdater = removeOrphanedInputColumnsUpdater;
        _addColumnStepCascader = addColumnStepCascader;
        _sqlColumnsRemapper = sqlColumnsRemapper;
        _mapColumnUpdater = mapColumnUpdater;
        _removeColumnsCascader = removeColumnsCascader;
        _changeColumnStepCascader = changeColumnStepCascader;
        _fromDataSourceTableLoaderColumnNameSanitizer = fromDataSourceTableLoaderColumnNameSanitizer;
        _fromDataSourceQueryLoaderColumnNameSanitizer = fromDataSourceQueryLoaderColumnNameSanitizer;
    }

    /// <summary>
    /// Merge mode: the two public methods differ only in which refresher factory method they call,
    /// so the mode lives entirely in the refresher.
    /// </summary>
    public IRefreshPipelineInputSchemaJob CreateForMergeSchema(IReadOnlyModel model, IPipeline pipeline)
    {
        var loaderSourceSchemaRefresher = _loaderSchemaRefresherFactory.CreateForMergeSchema(model, pipeline);
        return Create(pipeline, loaderSourceSchemaRefresher);
    }

    /// <summary>
    /// Refresh-input mode: the same assembly as merge mode, but with the refresher from
    /// CreateForRefreshInputSchema.
    /// </summary>
    public IRefreshPipelineInputSchemaJob CreateForRefreshInputSchema(IReadOnlyModel model, IPipeline pipeline)
    {
        var loaderSourceSchemaRefresher = _loaderSchemaRefresherFactory.CreateForRefreshInputSchema(model, pipeline);
        return Create(pipeline, loaderSourceSchemaRefresher);
    }

    /// <summary>
    /// Every call returns a new job, so jobs never share per-pipeline state through this factory.
    /// Only the injected collaborators are shared between them.
    /// </summary>
    private IRefreshPipelineInputSchemaJob Create(IPipeline pipeline, ILoaderInputSchemaRefresher loaderSourceSchemaRefresher)
    {
        // The arguments follow the job constructor's parameter order, not the field order above.
        // Each argument has its own interface type, so a mismatch would fail at compile time
        // rather than swap two collaborators.
        return new RefreshPipelineInputSchemaJob(pipeline,
            _addColumnStepCascader,
            _changeColumnStepCascader,
            _removeOrphanedInputColumnsUpdater,
            _clearStepDataInfoUpdater,
            _fromDataSourceTableLoaderColumnNameSanitizer,
            _fromDataSourceQueryLoaderColumnNameSanitizer,
            loaderSourceSchemaRefresher,
            _columnAnalyticsPopulator,
            _sqlColumnsRemapper,
            _pipelineColumnReferencesUpdater,
            _remapInputSchemaDisconnectedColumnsUpdater,
            _columnTranslationsUpdater,
            _orphanedLoaderSettingsCleaner,
            _mapColumnUpdater,
            _removeColumnsCascader);
    }
}
