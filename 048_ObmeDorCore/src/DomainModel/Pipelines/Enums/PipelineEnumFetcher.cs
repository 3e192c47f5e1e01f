/*
 * Runs a preview of the pipeline's last step and reads up to 100 value/caption pairs from the
 * table that the preview produced. FetchEnumMembers awaits PreviewLastStep and turns an errored
 * preview into an EnumFetchException. Otherwise GetEnumsFromPreview resolves the value and caption
 * columns against the pipeline schema and queries the preview table through the warehouse
 * executor. GetEnumRows then converts each result row, and the fetch ends by materializing those
 * rows into a list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Enums;

/// <summary>
/// A service for fetching 'enum' members for a pipeline
/// </summary>
public class PipelineEnumFetcher : IPipelineEnumFetcher
{
	/// <summary>
	/// Row cap used as the query's Top, so larger result sets are cut off rather than rejected.
	/// </summary>
	private static readonly int MaxEnums = 100;
	private readonly IWarehouseCommandExecutor _commandExecutor;
	private readonly IValidatingPreviewPipelineStepJobFactory _previewPipelineStepJobFactory;

	/// <summary>
	/// Constructs a new <see cref="PipelineEnumFetcher"/>
	/// </summary>
	public PipelineEnumFetcher(
		IWarehouseCommandExecutor commandExecutor,
		IValidatingPreviewPipelineStepJobFactory previewPipelineStepJobFactory)
	{
		_commandExecutor = commandExecutor;
		_previewPipelineStepJobFactory = previewPipelineStepJobFactory;
	}

	/// <summary>
	/// Preview the enums for the provided pipeline
	/// </summary>
	/// <param name="pipeline">The pipeline to fetch enums for</param>
	/// <param name="cancellationToken">Cancellation token</param>
	/// <returns>The fetched enum rows</returns>
	public async Task<IReadOnlyList<EnumRow>> FetchEnumMembers(IPipeline pipeline, CancellationToken cancellationToken)
	{
		var completedJob = await PreviewLastStep(pipeline, cancellationToken).ConfigureAwait(false);
		if (completedJob.PreviewJob.Result == JobResult.Error)
		{
			// Picks the first non-null exception in this order: warehouse, data source, then step.
			// The cast lets the ?? chain resolve to Exception.
			var exception = completedJob.PreviewJob.LoaderJob.WarehouseException
				?? (Exception)completedJob.PreviewJob.LoaderJob.DataSourceException
				?? completedJob.PreviewJob.PreviewUntilStepJob.Exception;
			// With no exception recorded, the error is still raised, using the default message.
			throw exception == null ? new EnumFetchException() : new EnumFetchException(exception);
		}

		return GetEnumsFromPreview(completedJob, pipeline, cancellationToken);
	}

	private async Task<IValidatingPreviewJob<IPipelineStepPreviewRuleSet, IPreviewPipelineStepJob>> PreviewLastStep(IPipeline pipeline, CancellationToken cancellationToken)
	{
		// Last() throws InvalidOperationException if the pipeline has no steps. Processed data is
		// not reused, so the preview always runs fresh.
		var job = _previewPipelineStepJobFactory.CreateJob(
				pipeline,
				pipeline.Steps.Last(),
				SourcePreviewSize.Regular,
				useProcessedDataIfAvailable: false,
				ImmutableList<IPipelineReference>.Empty);
		await job.RunAsync(Serilog.Log.Logger, cancellationToken)
			.ConfigureAwait(false);
		return job;
	}

	private IReadOnlyList<EnumRow> GetEnumsFromPreview(
		IValidatingPreviewJob<IPipelineStepPreviewRuleSet, IPreviewPipelineStepJob> completedJob,
		IPipeline pipeline,
		CancellationToken cancellationToken)
	{
		var schema = pipeline.Schema;
		// A primary key column is required. If it is missing or does not resolve in the schema,
		// the fetch fails.
		var valueColumnName =
			pipeline.Analytics.PrimaryKeyColumnReference?.Resolve(schema)?.Name.Database.Value
			?? throw new EnumFetchException();

		var captionColumn = pipeline.PicklistConfiguration.CaptionColumn;
		// Without a caption column, the caption falls back to the value column, so both aliases
		// read the same data.
		var captionColumnName = captionColumn == null
			? valueColumnName
			: captionColumn.Resolve(schema)?.Name.Database.Value ?? throw new EnumFetchException();

		var select = new QSelect(completedJob.PreviewJob.PreviewResult.TableId) { Top = MaxEnums };
		// Value must come first and Caption second, because GetEnumRows reads them by index 0 and
		// 1.
		select.AddColumns(new[] { new QColumn(valueColumnName) { Alias = "Value" }, new QColumn(captionColumnName) { Alias = "Caption" } });

		var table = _commandExecutor.ExecuteTableQuery(select, cancellationToken);
		return GetEnumRows(table).ToList();
	}

	private static IEnumerable<EnumRow> GetEnumRows(IDataTable table)
	{
		var valueDataType = table.Schema[0].DataType;
		var captionDataType = table.Schema[1].DataType;
		foreach (var row in table.Rows)
		{
			// EnumRow takes the caption first, so index 1 goes before index 0 here.
			yield return new EnumRow(
				new DataTypeWithValue(captionDataType.ToModellerType(), row[1]),
				new DataTypeWithValue(valueDataType.ToModellerType(), row[0]));
		}
	}
}
