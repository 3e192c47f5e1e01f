/*
 * Restores a column in a pipeline step by calling RemoveUnmappedColumn on the updater. The call
 * receives the whole pipeline, the step found by StepId and a ColumnId built from the string.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class RestoreColumnCommand : ICommand
{
	private readonly IPipeline _pipeline;
	private readonly IValidationRunner _validationRunner;

	private readonly IResetColumnUnmapUpdater _resetColumnUnmapUpdater;

	public RestoreColumnCommand(IPipeline pipeline, IValidationRunner validationRunner, IResetColumnUnmapUpdater resetColumnUnmapUpdater)
	{
		_pipeline = pipeline;
		_validationRunner = validationRunner;
		_resetColumnUnmapUpdater = resetColumnUnmapUpdater;
	}

	public Guid StepId { get; set; }
	public string? ColumnId { get; set; }

	/// <summary>
	/// The step is fetched through the pipeline indexer when Execute runs, inside the runner's
	/// delegate. ColumnId has to be set first, because ! does no run-time check.
	/// </summary>
	public void Execute() => _validationRunner.RunAndValidate(() => _resetColumnUnmapUpdater.RemoveUnmappedColumn(_pipeline, _pipeline[StepId], new ColumnId(ColumnId!)));

	public void Revert()
	{

	}
}
