/*
 * Changes the data type of one output column in a pipeline step. The column view model is built
 * from StepId and ColumnId. The incoming DataTypeViewModel is converted by
 * DataTypeViewModelConverter using the pipeline provider. The column's data info is then cleared
 * through the updater. Both steps run in one delegate handed to the validation runner.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.OutColumn;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
	[UsedInTypeScript]
	public class ColumnSetDataTypeCommand : ICommand
	{
		private readonly IValidationRunner _validationRunner;
		private readonly IOutColumnViewModelFactory _outColumnViewModelFactory;
		private readonly IClearColumnDataInfoUpdater _clearColumnDataInfoUpdater;
		private readonly IPipeline _pipeline;
		private readonly IPipelineProvider _pipelineProvider;

		public ColumnSetDataTypeCommand(IValidationRunner validationRunner, IOutColumnViewModelFactory outColumnViewModelFactory, IClearColumnDataInfoUpdater clearColumnDataInfoUpdater, IPipeline pipeline, IPipelineProvider pipelineProvider)
		{
			_validationRunner = validationRunner;
			_outColumnViewModelFactory = outColumnViewModelFactory;
			_clearColumnDataInfoUpdater = clearColumnDataInfoUpdater;
			_pipeline = pipeline;
			_pipelineProvider = pipelineProvider;
		}

		public Guid StepId { get; set; }
		public string? ColumnId { get; set; }
		public DataTypeViewModel DataType { get; set; }

		/// <summary>
		/// Target is not cached: each read asks the factory for a new view model. ColumnId has to
		/// be set first, because the ! operator does no run-time check.
		/// </summary>
		private IOutColumnViewModel Target => _outColumnViewModelFactory.CreateOutColumnModel(StepId, new ColumnId(ColumnId!));

		public void Execute() => _validationRunner.RunAndValidate(() =>
		{
			Target.SetDataType(DataTypeViewModelConverter.FromViewModel(DataType, _pipelineProvider));
			// Runs after the type is set, in the same delegate, with a new ColumnId built from the
			// same string.
			_clearColumnDataInfoUpdater.ClearColumnDataInfo(_pipeline, new ColumnId(ColumnId!), StepId);
		});

		public void Revert()
		{
		}
	}
}
