/*
 * Specialises the table-reference rule so that it reports calculations reading from warehouse
 * tables under the CalculationReferencesWarehouseTable code. Parsing, resolution and message text
 * all come from the base class, and the constructor only forwards its dependencies.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.SqlParser;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rules;

internal class CalculationDoesNotReferenceWarehouseTableValidationRule : CalculationDoesNotReferencePelvazoTableValidationRule
{
	public override Enum Code => ValidationCode.CalculationReferencesWarehouseTable;

	protected override PelvazoTableType TableType => PelvazoTableType.Warehouse;

	public CalculationDoesNotReferenceWarehouseTableValidationRule(IValidationContext validationContext, IHydratedSqlExpressionCalculationSettings calculationSettings, IModelConnectionProvider modelConnectionProvider, NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser)
		: base(validationContext, calculationSettings, modelConnectionProvider, noUnparsedPipelinesSqlStatementsParser)
	{
	}
}
