/*
 * Adds a SQL-expression calculated column to a pipeline step. A settings object with a fresh
 * column id and the localized default name is added at the target step, then given its expression,
 * and the same object is returned.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.UI.Localization;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Helper.CxMigration;

public class CxMigrationCalculatedColumnAdder
{
	private IAddCalculationUpdater addCalculationUpdater;
	private ISetCalculatedColumnExpressionUpdater setExpressionUpdater;

	public CxMigrationCalculatedColumnAdder(
		IAddCalculationUpdater addCalculationUpdater,
		ISetCalculatedColumnExpressionUpdater setExpressionUpdater
		)
	{
		this.addCalculationUpdater = addCalculationUpdater;
		this.setExpressionUpdater = setExpressionUpdater;
	}
	
	public SqlExpressionCalculationSettings AddCalculatedColumn(IPipeline pipeline, IStep targetStep, string expression)
	{
		var calculationSettings = new SqlExpressionCalculationSettings(ColumnId.New(), new DisplayName(ColumnText.Calculation_DefaultName)) { };
		addCalculationUpdater.AddCalculation(pipeline, targetStep, calculationSettings);

		// The expression is set only after the calculation is in the pipeline, and it is passed an
		// empty list of pipeline references.
		setExpressionUpdater.Update(calculationSettings, expression, Array.Empty<IPipelineReferenceState>());

		return calculationSettings;
	}
}
