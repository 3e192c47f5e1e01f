/*
 * Creates preview view models from a sampled data table. The timed variant also takes the query
 * execution time and returns a timed view model type.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Controllers.Helper;

namespace ObmeDor.UI.Models.Preview
{
    public interface ISampledPreviewResultViewModelFactory
    {
        SampledPreviewResultViewModel CreatePreviewResultViewModel(IColumnIdProvider columnIdProvider, SampledDataTable dataTable, int rowLimit);

        TimedSampledPreviewResultViewModel CreateTimedPreviewResultViewModel(IColumnIdProvider columnIdProvider, SampledDataTable dataTable, int rowLimit, TimeSpan queryExecutionTime);
    }
}
