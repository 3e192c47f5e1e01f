/*
 * Creates pipelines that load a single data source table, then configures them in a separate call.
 * Each public CreateSourcePipeline overload settles on a pipeline name and a
 * PipelineNameAndDescriptionsUpdater and passes them to one private core. The core creates the
 * loader, hydrates a minimal state against the model, wraps it in a Pipeline and applies names and
 * descriptions. It then makes the name a sanitized database object name and resets the default
 * count measure name from that name. ConfigurePipeline is called afterwards on the created
 * pipeline. It runs the loader, key, step and translation setup in a fixed order and ends with the
 * optional lookup and relationship imports and a data source model update.
 */
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines;

public class OldPipelineFactory : IOldPipelineFactory
{
    private IModelConnectionProvider _modelConnectionProvider;

    private LoaderFactory _loaderFactory;

    private ISourceTableDescriptionsProvider _sourceTableDescriptionsProvider;

    private IPipelineHydrater _pipelineHydrater;

    private IUniqueNameGenerator _uniqueNameGenerator;

    private IPipelineReferenceFactory _pipelineReferenceFactory;

    private IDataSourceReferenceFactory _dataSourceReferenceFactory;

    private IDataSourceModelUpdater _dataSourceModelUpdater;

    private IDataSupplierTransformSchema _dataSupplierTransformSchema;

    private IDefaultKeyPopulator _defaultPrimaryKeyPopulator;

    private ISourceLookupsImporter _sourceLookupsImporter;

    private IDataSupplierColumnsAdder _dataSupplierColumnsAdder;

    private IDataSupplierKeyColumnsUpdater _dataSupplierKeyColumnsUpdater;

    private IColumnTranslationsUpdater _columnTranslationsUpdater;

    private ISourceColumnNameSanitizer _sourceColumnNameSanitizer;

    private ICopyLoaderKeysToPipelineKeysUpdater _copyLoaderKeysToPipelineKeysUpdater;

    private IStepsChanger _stepChanger;

    private ISourceRelationshipsImporter _sourceRelationshipsImporter;

    private IMutableProcessScriptReferenceFactory _processScriptReferenceFactory;

    private ICommonOutputStepTemplateReferenceHydrater _templateReferenceHydrater;

    /// <summary>
    /// Only stores the injected collaborators; the factory holds no other state.
    /// </summary>
    public OldPipelineFactory(IModelConnectionProvider modelConnectionProvider, LoaderFactory loaderFactory, ISourceTableDescriptionsProvider sourceTableDescriptionsProvider, IPipelineHydrater pipelineHydrater, IUniqueNameGenerator uniqueNameGenerator, IPipelineReferenceFactory pipelineReferenceFactory, IDataSourceReferenceFactory dataSourceReferenceFactory, IDataSourceModelUpdater dataSourceModelUpdater, IDataSupplierTransformSchema dataSupplierTransformSchema, IDefaultKeyPopulator defaultPrimaryKeyPopulator, ISourceLookupsImporter sourceLookupsImporter, IDataSupplierColumnsAdder dataSupplierColumnsAdder, IDataSupplierKeyColumnsUpdater dataSupplierKeyColumnsUpdater, IColumnTranslationsUpdater columnTranslationsUpdater, ISourceColumnNameSanitizer columnNameSanitizer, ICopyLoaderKeysToPipelineKeysUpdater copyLoaderKeysToPipelineKeysUpdater, IStepsChanger stepsChanger, ISourceRelationshipsImporter sourceRelationshipsImporter, IMutableProcessScriptReferenceFactory processScriptReferenceFactory, ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater)
    {
        _modelConnectionProvider = modelConnectionProvider;
        _loaderFactory = loaderFactory;
        _sourceTableDescriptionsProvider = sourceTableDescriptionsProvider;
        _pipelineHydrater = pipelineHydrater;
        _uniqueNameGenerator = uniqueNameGenerator;
        _pipelineReferenceFactory = pipelineReferenceFactory;
        _dataSourceReferenceFactory = dataSourceReferenceFactory;
        _dataSourceModelUpdater = dataSourceModelUpdater;
        _dataSupplierTransformSchema = dataSupplierTransformSchema;
        _defaultPrimaryKeyPopulator = defaultPrimaryKeyPopulator;
        _sourceLookupsImporter = sourceLookupsImporter;
        _dataSupplierColumnsAdder = dataSupplierColumnsAdder;
        _dataSupplierKeyColumnsUpdater = dataSupplierKeyColumnsUpdater;
        _columnTranslationsUpdater = columnTranslationsUpdater;
        _sourceColumnNameSanitizer = columnNameSanitizer;
        _copyLoaderKeysToPipelineKeysUpdater = copyLoaderKeysToPipelineKeysUpdater;
        _stepChanger = stepsChanger;
        _sourceRelationshipsImporter = sourceRelationshipsImporter;
        _processScriptReferenceFactory = processScriptReferenceFactory;
        _templateReferenceHydrater = templateReferenceHydrater;
    }

    public async Task<IPipeline<IFromDataSourceTableLoader>> CreateSourcePipeline(IReadOnlyModel model, IConfiguredDataSource dataSource, VirtualTableId virtualTableId, CancellationToken cancellationToken)
    {
        // The display name is used only when the PreferDisplayNames switch is on and the data
        // source knows the table. In that case a table "CUST01" labelled "Customers" gets display
        // name "Customers" and database name "CUST01", and an empty label falls back to "CUST01".
        // Otherwise the name is built from the table name alone.
        PipelineName pipelineName = ((!ModellerCoreSwitch.PreferDisplayNames.Enabled || !dataSource.SourceTables.ContainsTable(virtualTableId)) ? new PipelineName(new LocalizableString(virtualTableId.Table)) : new PipelineName(new LocalizableString(dataSource.SourceTables.GetTable(virtualTableId).Label.NullIfEmpty() ?? virtualTableId.Table), new DatabaseName(virtualTableId.Table), true));
        using PipelineNameAndDescriptionsUpdater pipelineNameAndDescriptionsUpdater = new PipelineNameAndDescriptionsUpdater(dataSource, new[] { virtualTableId }, _sourceTableDescriptionsProvider);
        // Awaited inside the using: the updater's description read must outlive the loader's await.
        return await CreateSourcePipeline(model, dataSource, virtualTableId, pipelineName, AdditionalTablesSelection.Empty, pipelineNameAndDescriptionsUpdater, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The caller owns the updater and must keep it alive until the returned task completes,
    /// because this overload neither awaits the task nor disposes the updater.
    /// </summary>
    public Task<IPipeline<IFromDataSourceTableLoader>> CreateSourcePipeline(IReadOnlyModel model, IConfiguredDataSource dataSource, VirtualTableId virtualTableId, AdditionalTablesSelection additionalTablesSelection, PipelineNameAndDescriptionsUpdater nameAndDescriptionsUpdater, CancellationToken cancellationToken)
    {
        // Picks the name by the same rule as the first overload.
        PipelineName pipelineName = ((!ModellerCoreSwitch.PreferDisplayNames.Enabled || !dataSource.SourceTables.ContainsTable(virtualTableId)) ? new PipelineName(new LocalizableString(virtualTableId.Table)) : new PipelineName(new LocalizableString(dataSource.SourceTables.GetTable(virtualTableId).Label.NullIfEmpty() ?? virtualTableId.Table), new DatabaseName(virtualTableId.Table), true));
        return CreateSourcePipeline(model, dataSource, virtualTableId, pipelineName, additionalTablesSelection, nameAndDescriptionsUpdater, cancellationToken);
    }

    /// <summary>
    /// Uses the caller's name as given, with no display-name selection, and creates and disposes
    /// its own updater like the first overload.
    /// </summary>
    public async Task<IPipeline<IFromDataSourceTableLoader>> CreateSourcePipeline(IModel model, IConfiguredDataSource dataSource, VirtualTableId virtualTableId, PipelineName pipelineName, CancellationToken cancellationToken)
    {
        using PipelineNameAndDescriptionsUpdater pipelineNameAndDescriptionsUpdater = new PipelineNameAndDescriptionsUpdater(dataSource, new[] { virtualTableId }, _sourceTableDescriptionsProvider);
        // Awaited inside the using: the updater's description read must outlive the loader's await.
        return await CreateSourcePipeline(model, dataSource, virtualTableId, pipelineName, AdditionalTablesSelection.Empty, pipelineNameAndDescriptionsUpdater, cancellationToken).ConfigureAwait(false);
    }

    private async Task<IPipeline<IFromDataSourceTableLoader>> CreateSourcePipeline(IReadOnlyModel model, IConfiguredDataSource dataSource, VirtualTableId virtualTableId, IPipelineName pipelineName, AdditionalTablesSelection additionalTablesSelection, PipelineNameAndDescriptionsUpdater nameAndDescriptionsUpdater, CancellationToken cancellationToken)
    {
        // Creating the loader state is the only awaited step before the pipeline object exists, so
        // cancellation here leaves nothing behind.
        IFromDataSourceTableLoaderState loaderState = await _loaderFactory.CreateFromDataSourceTableLoader(dataSource, virtualTableId, additionalTablesSelection, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        
        var minimalState = new PipelineState(pipelineName, loaderState);
        
        // Hydration turns the state, which holds just the name and the loader, into a full state,
        // resolving references through the given factories and the model.
        var hydratedState = _pipelineHydrater.Hydrate(
            minimalState,
            _pipelineReferenceFactory,
            _dataSourceReferenceFactory,
            _processScriptReferenceFactory,
            _templateReferenceHydrater,
            model);

        Pipeline<IFromDataSourceTableLoader> pipeline = new Pipeline<IFromDataSourceTableLoader>(hydratedState);
        // Runs before sanitization, so whatever name the pipeline holds after this update is the
        // one made into a valid, unique database object name.
        await nameAndDescriptionsUpdater.Update(pipeline, virtualTableId, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        pipeline.Name = new PipelineNameSanitizer(model, _modelConnectionProvider, _uniqueNameGenerator).CreateSanitizedDatabaseObjectName(pipeline.Name);
        // Must follow the sanitization so that the default count measure name is derived from the
        // final pipeline name.
        pipeline.Analytics.MeasureGroupAnalytics.ResetToDefaultCountMeasureName(pipeline.Name);
        return pipeline;
    }


    /// <summary>
    /// Expects a pipeline from CreateSourcePipeline. The steps are order dependent: the loader is
    /// configured before its data source capabilities and schema are read, and keys are populated
    /// on the loader before they are copied to the pipeline.
    /// </summary>
    public async Task ConfigurePipeline(IPipeline<IFromDataSourceTableLoader> pipeline, bool importSourceLookups, bool importSourceRelationships, CancellationToken cancellationToken)
    {
        await _loaderFactory.ConfigureLoader(pipeline.Loader, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        // Deletes are synchronized exactly when the resolved data source reports frequent
        // deletions.
        pipeline.SynchronizeDeletes = new SynchronizeDeletes(pipeline.Loader.DataSource.Resolve().Capabilities.HasFrequentDeletions);
        _sourceColumnNameSanitizer.EnsureColumnNamesValidAndUnique(pipeline);
        ConfigureInitialStep(pipeline);
        // Must run before the next line, which copies the loader's keys, including these defaults,
        // onto the pipeline.
        _defaultPrimaryKeyPopulator.Populate(pipeline.Loader);
        _copyLoaderKeysToPipelineKeysUpdater.UpdatePipelineKeys(pipeline);

        // store the source column descriptions as column translations
        pipeline.Loader.SourceTableSchema.Columns.ForEach(delegate(SourceSchemaColumn c)
        {
            // Derives the id the same way the loader does for a source column, so each description
            // lands on the matching pipeline column.
            ColumnId id = FromDataSourceLoaderColumnIdGenerator.GetColumnIdFromSourceColumn(c);
            pipeline.ColumnDescriptions.SetMasterTranslation(id, c.Description);
        });

        // update translations
        _columnTranslationsUpdater.Update(pipeline);

        await ConfigurePipelineFromSource(pipeline, importSourceLookups, importSourceRelationships, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
    }


    private void ConfigureInitialStep(IPipeline<IFromDataSourceTableLoader> pipeline)
    {
        // A pass-through step over the loader's staging schema. Every column of the data supplier
        // transform schema is registered as unmapped, so that step does not map those columns.
        InitialPassThroughStepState initialPassThroughStep = new InitialPassThroughStepState(DomainObjectNames.InitialStep_Name, pipeline.Loader.StagingSchema);
        _dataSupplierTransformSchema.Columns.Select((IColumn c) => c.Id).ForEach(delegate(ColumnId id)
        {
            initialPassThroughStep.UnmapTransformSettings.AddUnmappedColumn(id);
        });
        _stepChanger.AddStep(pipeline, initialPassThroughStep);
    }

    private async Task ConfigurePipelineFromSource(IPipeline<IFromDataSourceTableLoader> pipeline, bool importSourceLookups, bool importSourceRelationships, CancellationToken cancellationToken)
    {
        // The data supplier columns are added before the optional imports. The model update at the
        // end runs whether or not either flag is set.
        AddDataSupplierColumns(pipeline);

        if (importSourceLookups)
        {
            await _sourceLookupsImporter.ImportAll(pipeline, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }
        if (importSourceRelationships)
        {
            await _sourceRelationshipsImporter.ImportSourceRelationships(pipeline, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }

        await _dataSourceModelUpdater.UpdateForPipelineCreation(pipeline, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <summary>
    /// Each column is added before it is added to the keys, so the key updates refer to columns
    /// that already exist.
    /// </summary>
    private void AddDataSupplierColumns(IPipeline pipeline)
    {
        _dataSupplierColumnsAdder.AddDataSourceColumn(pipeline);
        _dataSupplierColumnsAdder.AddSourceTableColumn(pipeline);

        _dataSupplierKeyColumnsUpdater.AddDataSourceColumnToKeys(pipeline);
        _dataSupplierKeyColumnsUpdater.AddSourceTableColumnToKeys(pipeline);
    }
}
