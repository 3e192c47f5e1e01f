/*
 * Builds sampled preview view models on top of the shared preview factory. Both methods first
 * produce the capped table and the row-limit flag from the inner data table. They then attach the
 * collection of pipelines whose preview came from a sample. The timed variant also turns the query
 * execution time into its long text form before storing it. A new instance is created for each
 * dependency and registered under its interface.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Controllers.Helper;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Preview;

[InstancePerDependency(As = new[] { typeof(ISampledPreviewResultViewModelFactory) })]
public class SampledPreviewResultViewModelFactory : ISampledPreviewResultViewModelFactory
{
    private PreviewResultViewModelFactory _previewResultViewModelFactory;
    private ITimeFormatter _timeFormatter;

    public SampledPreviewResultViewModelFactory(
        PreviewResultViewModelFactory previewResultViewModelFactory, 
        ITimeFormatter timeFormatter)
    {
        _previewResultViewModelFactory = previewResultViewModelFactory;
        _timeFormatter = timeFormatter;
    }

    public SampledPreviewResultViewModel CreatePreviewResultViewModel(
        IColumnIdProvider columnIdProvider, SampledDataTable dataTable, int rowLimit)
    {
        var previewModel = _previewResultViewModelFactory.CreatePreviewResultViewModel(
            columnIdProvider,
            dataTable.DataTable,
            rowLimit);

        // The sampled pipelines collection is passed through unchanged. The resulting view model
        // reports IsFromSample only when that collection is non-empty.
        return new SampledPreviewResultViewModel(
            previewModel.Table, 
            dataTable.PreviewedFromSample, 
            previewModel.HasExceededRowLimit);
    }

    public TimedSampledPreviewResultViewModel CreateTimedPreviewResultViewModel(
        IColumnIdProvider columnIdProvider,
        SampledDataTable dataTable,
        int rowLimit,
        TimeSpan queryExecutionTime)
    {
        var previewModel = _previewResultViewModelFactory.CreatePreviewResultViewModel(
            columnIdProvider,
            dataTable.DataTable,
            rowLimit);

        return new TimedSampledPreviewResultViewModel(
            previewModel.Table,
            dataTable.PreviewedFromSample,
            queryExecutionTime: _timeFormatter.GetLongFormattedTime(queryExecutionTime), 
            previewModel.HasExceededRowLimit);
    }
}
