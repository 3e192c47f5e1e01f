/*
 * Generates a new pipeline from a warehouse query by passing NewPipelineResourceId to the
 * generator inside the validation runner's delegate. It is the only command here marked
 * PersistsChanges.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.UI.Helper;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
[PersistsChanges]
public class CreatePipelineFromWarehouseQueryCommand : ICommand
{
	private readonly IFromWarehouseQueryPipelineGenerator _fromWarehouseQueryPipelineGenerator;
	private readonly IValidationRunner _validationRunner;

	public CreatePipelineFromWarehouseQueryCommand(IFromWarehouseQueryPipelineGenerator fromWarehouseQueryPipelineGenerator, IValidationRunner validationRunner)
	{
		_fromWarehouseQueryPipelineGenerator = fromWarehouseQueryPipelineGenerator;
		_validationRunner = validationRunner;
	}

	/// <summary>
	/// Set by the caller before Execute and given to the generator as it stands; the id is not
	/// checked here.
	/// </summary>
	public Guid NewPipelineResourceId { get; set; }

	public void Execute() => _validationRunner.RunAndValidate(() =>
	{
		_fromWarehouseQueryPipelineGenerator.GeneratePipeline(NewPipelineResourceId);
	});

	public void Revert()
	{

	}
}
