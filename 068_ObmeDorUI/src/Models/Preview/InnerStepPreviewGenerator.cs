/*
 * Produces the preview of one pipeline step, either from the step itself or from a SQL statement
 * run against it. Each method runs the matching previewer to get a sampled table, creates a column
 * id provider for the same pipeline and step, and passes both, with the row limit, to the view
 * model factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational.Query;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview;

namespace ObmeDor.UI.Models.Preview;

public class InnerStepPreviewGenerator : IInnerStepPreviewGenerator
{
    private IStepPreviewer _stepPreviewer;
    private ISampledPreviewResultViewModelFactory _viewModelFactory;
    private IStepColumnIdProviderFactory _stepColumnIdProviderFactory;
    private IStepSqlPreviewer _stepSqlPreviewer;
    private LookupSettingsBuilder _lookupSettingsBuilder;

    public InnerStepPreviewGenerator(
        IStepPreviewer stepPreviewer,
        ISampledPreviewResultViewModelFactory viewModelFactory,
        IStepColumnIdProviderFactory stepColumnIdProviderFactory,
        IStepSqlPreviewer stepSqlPreviewer,
        LookupSettingsBuilder lookupSettingsBuilder)
    {
        _stepPreviewer = stepPreviewer;
        _viewModelFactory = viewModelFactory;
        _stepColumnIdProviderFactory = stepColumnIdProviderFactory;
        _stepSqlPreviewer = stepSqlPreviewer;
        _lookupSettingsBuilder = lookupSettingsBuilder;
    }

    public async Task<IPreviewResultViewModel> Preview(
        IPipeline pipeline,
        Guid stepId,
        IReadOnlyList<LookupInfo> extraLookups,
        int rowLimit,
        bool useProcessedDataIfAvailable,
        CancellationToken cancellationToken)
    {
        // Built once into an array so that each lookup's settings are created a single time and
        // the same objects feed both the previewer and the column id provider. An empty
        // extraLookups gives an empty array.
        var lookupSettings = extraLookups
            .Select(s => _lookupSettingsBuilder.CreateLookupSettings(pipeline, s))
            .ToArray();

        var sampledTable = await _stepPreviewer.Preview(
            pipeline,
            stepId,
            Array.Empty<string>(),
            lookupSettings,
            SourcePreviewSize.Regular,
            useProcessedDataIfAvailable,
            cancellationToken).ConfigureAwait(false);

        // Each lookup adds its database name and its output column id, which is reached through
        // the ICommonColumnSettings cast. The provider is therefore built from the same lookups
        // that shaped the previewed table.
        var columnIdProvider = _stepColumnIdProviderFactory.Create(
            pipeline,
            stepId,
            lookupSettings.Select(d => (d.Name.Database.Value, ((ICommonColumnSettings)d).OutputColumnId)));

        return _viewModelFactory.CreatePreviewResultViewModel(columnIdProvider, sampledTable, rowLimit);
    }

    public async Task<IPreviewResultViewModel> PreviewSql(
        IPipeline pipeline,
        Guid stepId,
        ITokenizedSqlStatement sqlExpression,
        int rowLimit,
        CancellationToken cancellationToken)
    {
        // Here the fifth argument is fixed to true and no lookups are used. The elapsed time
        // returned with the table goes into the timed view model.
        var (sampledTable, elapsed) = await _stepSqlPreviewer.Preview(
            pipeline,
            stepId,
            sqlExpression,
            SourcePreviewSize.Regular,
            true,
            cancellationToken).ConfigureAwait(false);

        return _viewModelFactory
            .CreateTimedPreviewResultViewModel(
                _stepColumnIdProviderFactory.Create(pipeline, stepId),
                sampledTable,
                rowLimit,
                elapsed);
    }
}
