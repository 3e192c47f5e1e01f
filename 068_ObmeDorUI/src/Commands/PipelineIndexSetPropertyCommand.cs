/*
 * Sets a property on a user index of a pipeline through the generic property-setting command.
 * Execute and Revert both run inside the validation runner. The target view model comes from a
 * factory that finds the index by id among the pipeline's user indexes.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.UI.Models;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class IndexSetPropertyCommand : SetPropertyCommand<UserPipelineIndexViewModel>
{
	private readonly IndexViewModelFactory _viewModelFactory;
	private readonly IValidationRunner _validationRunner;

	public IndexSetPropertyCommand(IPelvazoPropertyBinder propertyBinder, IndexViewModelFactory viewModelFactory, IValidationRunner validationRunner) : base(propertyBinder)
	{
		_viewModelFactory = viewModelFactory;
		_validationRunner = validationRunner;
	}

	public PipelineIndexId IndexId { get; set; }
	/// <summary>
	/// Built again on each read, so an unknown IndexId throws the factory's ArgumentException from
	/// both Execute and Revert.
	/// </summary>
	protected override UserPipelineIndexViewModel Target => _viewModelFactory.CreateViewModel(IndexId);

	public override void Execute()
	{
		_validationRunner.RunAndValidate(() => base.Execute());
	}

	public override void Revert()
	{
		_validationRunner.RunAndValidate(() => base.Revert());
	}
}

public class IndexViewModelFactory
{
	private readonly IPipeline _pipeline;

	public IndexViewModelFactory(IPipeline pipeline)
	{
		_pipeline = pipeline;
	}

	public UserPipelineIndexViewModel CreateViewModel(PipelineIndexId indexId)
	{
		// FirstOrDefault takes the first of any indexes sharing an id. A missing id becomes an
		// ArgumentException naming the parameter instead of a null view model.
		var index = _pipeline.UserIndexes.FirstOrDefault(i => i.Id == indexId);
		if (index is null)
		{
			throw new ArgumentException("Index with the given ID was not found", nameof(indexId));
		}
		return new UserPipelineIndexViewModel(index);
	}
}
