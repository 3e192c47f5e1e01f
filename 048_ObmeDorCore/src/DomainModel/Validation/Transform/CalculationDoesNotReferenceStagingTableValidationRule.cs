/*
 * Staging variant of the calculation reference rule. It only sets the validation code and the
 * staging table type. The calculation settings, connection provider and parser pass to the base
 * class unchanged.
 */
using ObmeDor.Core.DomainModel.Validation.Transform.Rules;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.SqlParser;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class CalculationDoesNotReferenceStagingTableValidationRule : CalculationDoesNotReferencePelvazoTableValidationRule
{
	public CalculationDoesNotReferenceStagingTableValidationRule(
		IValidationContext validationContext,
		IHydratedSqlExpressionCalculationSettings calculationSettings,
		IModelConnectionProvider modelConnectionProvider,
		NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser)
		: base(validationContext, calculationSettings, modelConnectionProvider, noUnparsedPipelinesSqlStatementsParser) { }

	public override Enum Code => ValidationCode.CalculationReferencesStagingTable;

	protected override PelvazoTableType TableType => PelvazoTableType.Staging;
}
