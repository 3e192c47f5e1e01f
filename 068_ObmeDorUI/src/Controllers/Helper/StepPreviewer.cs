/*
 * Builds a sampled data preview of one pipeline step, optionally widened with extra lookup
 * columns. Preview renames clashing lookup display names, hydrates the lookups, and awaits a
 * preview job for the step that also receives every lookup's dependencies. The finished job's
 * table is then read from the warehouse under a query cancellation context, either directly or
 * through a generated lookup query. The rows, the job's sampled lookup pipelines and the column
 * list are combined into a SampledDataTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview;
using ObmeDor.SqlGraph;

namespace ObmeDor.UI.Controllers.Helper;

public class StepPreviewer : IStepPreviewer
{
    private readonly IWarehouseOperationContext _warehouseOperationContext;
    private readonly IPreviewPipelineStepJobRunner _previewPipelineStepJobRunner;
    private readonly IPipelinePreviewSampledDataTableFactory _pipelinePreviewSampledDataTableFactory;
    private readonly ILookupQueryBuilder _lookupQueryBuilder;
    private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
    private readonly IPipelineParametersProvider _pipelineParametersProvider;
    private readonly ILookupSettingsHydrater _lookupSettingsHydrater;
    private readonly IUniqueNameGenerator _uniqueNameGenerator;
    private readonly ITableIdGeneratorFactory _tableIdGeneratorFactory;
    private readonly IQueryCancellationContextManager _queryCancellationContextManager;

    public StepPreviewer(IWarehouseOperationContext warehouseOperationContext, IPreviewPipelineStepJobRunner previewPipelineStepJobRunner, IPipelinePreviewSampledDataTableFactory pipelinePreviewSampledDataTableFactory, ILookupQueryBuilder lookupQueryBuilder, IPipelineReferenceFactory pipelineReferenceFactory, IPipelineParametersProvider pipelineParametersProvider, ILookupSettingsHydrater lookupSettingsHydrater, IUniqueNameGenerator uniqueNameGenerator, ITableIdGeneratorFactory tableIdGeneratorFactory, IQueryCancellationContextManager queryCancellationContextManager)
    {
        _warehouseOperationContext = warehouseOperationContext;
        _previewPipelineStepJobRunner = previewPipelineStepJobRunner;
        _pipelinePreviewSampledDataTableFactory = pipelinePreviewSampledDataTableFactory;
        _lookupQueryBuilder = lookupQueryBuilder;
        _pipelineReferenceFactory = pipelineReferenceFactory;
        _pipelineParametersProvider = pipelineParametersProvider;
        _lookupSettingsHydrater = lookupSettingsHydrater;
        _uniqueNameGenerator = uniqueNameGenerator;
        _tableIdGeneratorFactory = tableIdGeneratorFactory;
        _queryCancellationContextManager = queryCancellationContextManager;
    }

    /// <summary>
    /// previewSize and useProcessedDataIfAvailable are only forwarded to the job runner. columns
    /// and extraLookups shape what is read back afterwards.
    /// </summary>
    public async Task<SampledDataTable> Preview(IPipeline pipeline, Guid stepId, IReadOnlyList<string> columns, IReadOnlyList<ILookupSettings> extraLookups, SourcePreviewSize previewSize, bool useProcessedDataIfAvailable, CancellationToken cancellationToken)
    {
        var step = pipeline[stepId];

        var relationshipProviderReference = new InstanceRelationshipProviderReference(pipeline.State);
        var isParentPipelineJudge = new IsParentPipelineJudge(pipeline.Id);

        // This must run before hydration because it may replace a setting's Name on the caller's
        // objects, so hydration sees the renamed display names.
        MakeColumnNamesUnique(step, extraLookups);
        // ToArray hydrates each setting exactly once, although the array is enumerated again for
        // dependencies and for the query.
        var hydratedLookups = extraLookups.Select(s => _lookupSettingsHydrater.Hydrate(s, relationshipProviderReference, isParentPipelineJudge, _pipelineReferenceFactory)).ToArray();

        // The flattened dependencies of every hydrated lookup go to the job together. After
        // ConfigureAwait(false) the rest may continue without the original context.
        var completedJob = await _previewPipelineStepJobRunner.RunJob(
            pipeline,
            step,
            previewSize,
            useProcessedDataIfAvailable,
            hydratedLookups.SelectMany(l => l.LookupDependencies()).ToArray(),
            cancellationToken).ConfigureAwait(false);
        // cancellationToken is still honoured after the job completes, by the warehouse query that
        // reads its output.
        return GetSamplePreviewData(pipeline, step, columns, hydratedLookups, completedJob, cancellationToken);
    }

    /// <summary>
    /// Headers are the caller's columns followed by each lookup's database name in lookup order,
    /// e.g. columns [A, B] with lookups X and Y give [A, B, X, Y].
    /// </summary>
    private SampledDataTable GetSamplePreviewData(IPipeline pipeline, IStep step, IReadOnlyList<string> columns, IReadOnlyList<IHydratedLookupSettings> extraLookups, IPreviewPipelineStepJob completedJob, CancellationToken cancellationToken)
    {
        var previewData = GetPreviewData(pipeline, step, extraLookups, completedJob, cancellationToken);
        var sampledLookupPipelines = PreviewJobSampledPipelineProvider.GetSampledPipelines(completedJob).ToList();
        return _pipelinePreviewSampledDataTableFactory.Create(previewData, sampledLookupPipelines, columns.Concat(extraLookups.Select(l => l.Name.Database.Value)));
    }

    /// <summary>
    /// A plain select of the job's TableId is used when there are no lookups; otherwise the lookup
    /// query builder joins the lookups onto that table using the step schema.
    /// </summary>
    private IDataTable GetPreviewData(IPipeline pipeline, IStep step, IReadOnlyList<IHydratedLookupSettings> extraLookups, IPreviewPipelineStepJob completedJob, CancellationToken cancellationToken)
    {
        IQuerySql query;
        if (extraLookups.Any())
        {
            // The query uses a preview table id generator on the current executor, an AddOnly
            // value stamped with the current UTC instant, and the executor's schema info.
            query = _lookupQueryBuilder.GenerateQuery(completedJob.TableId, _tableIdGeneratorFactory.CreateForPreview(_warehouseOperationContext.CommandExecutor), step.GetSchema(), extraLookups, pipeline, _pipelineParametersProvider, new AddOnly(new WarehouseTimeStamp(NodaTime.Instant.FromDateTimeUtc(DateTime.UtcNow))), _warehouseOperationContext.CommandExecutor.SchemaInfo);
            return ExecuteQueryWithQueryCancellation(query, cancellationToken);
        }

        // With no lookups, the job table is returned as it stands.
        query = new QSelect(completedJob.TableId);
        return ExecuteQueryWithQueryCancellation(query, cancellationToken);
    }

    /// <summary>
    /// The manager is keyed by the executor's warehouse identifier, and the lambda uses the token
    /// ct the manager passes in, not cancellationToken directly.
    /// </summary>
    private IDataTable ExecuteQueryWithQueryCancellation(IQuerySql query, CancellationToken cancellationToken)
    {
        var commandExecutor = _warehouseOperationContext.CommandExecutor;
        return _queryCancellationContextManager.RunInCancellationContext(ct => commandExecutor.ExecuteTableQuery(query, ct), commandExecutor.WarehouseIdentifier, cancellationToken);
    }

    /// <summary>
    /// Renames lookups whose display name clashes with a step column or an earlier lookup, changing
    /// the settings in place.
    /// </summary>
    private void MakeColumnNamesUnique(IStep step, IReadOnlyList<ILookupSettings> lookupSettings)
    {
        // With no lookups there is nothing to rename, and the step schema is never fetched.
        if (lookupSettings.None())
        {
            return;
        }

        var schema = step.GetSchema();
        var displayColumnNames = schema.Columns.Select(c => c.Name.Display.Value);
        var databaseColumnNames = schema.Columns.Select(c => c.Name.Database.Value);
        // The set holds both the database and display names of every step column, compared
        // case-insensitively, so a lookup named "amount" clashes with a column "Amount".
        var names = databaseColumnNames.Concat(displayColumnNames).ToHashSet(StringComparer.OrdinalIgnoreCase);
        lookupSettings.ForEach(s =>
        {
            var lookupName = _uniqueNameGenerator.MakeUniqueWithSpaces(s.Name.Display.Value, names);
            // Name is replaced only when the generator changed it. This check is ordinal and
            // case-sensitive, unlike the set.
            if (s.Name.Display.Value != lookupName)
            {
                s.Name = s.Name.CloneAndSet(new DisplayName(lookupName));
            }

            // Adding each chosen name makes a later lookup with the same display name get checked
            // against this one, so the two end up distinct.
            names.Add(lookupName);
        });
    }
}
