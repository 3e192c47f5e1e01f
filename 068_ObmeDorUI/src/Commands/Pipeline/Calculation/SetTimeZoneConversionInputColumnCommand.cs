/*
 * Points a time zone conversion calculation at a new input column. The column is looked up in the
 * step's pre-calculation schema and stored as a local column reference. Revert is not supported.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands.Pipeline.Calculation;

[UsedInTypeScript]
public class SetTimeZoneConversionInputColumnCommand : Pelvazo.Web.Core.Commands.ICommand
{
	private readonly IValidationRunner _validationRunner;
	private readonly IPipeline _pipeline;

	public SetTimeZoneConversionInputColumnCommand(IValidationRunner validationRunner, IPipeline pipeline)
	{
		_validationRunner = validationRunner;
		_pipeline = pipeline;
	}

	public System.Guid StepId { get; set; }
	public string CalculationId { get; set; }
	public string InputColumnId { get; set; }

	public void Execute()
	{
		_validationRunner.RunAndValidate(DoExecute);
	}

	private void DoExecute()
	{
		// The input column is resolved against GetPreCalculationSchema rather than the step's
		// output. The reference therefore wraps a column as it exists before the step's
		// calculations run.
		_pipeline[StepId].CalculationTransformSettings
			.GetColumnSettings<IHydratedTimeZoneConversionSettings>(new ColumnId(CalculationId)).InputColumn =
				new LocalColumnReference(_pipeline[StepId].GetPreCalculationSchema()[new ColumnId(InputColumnId)]);
	}

	public void Revert()
	{
		throw new System.NotSupportedException();
	}
}
