/*
 * Declares adding calculations to a target step of a pipeline, using table, dimension and measure
 * group information from the migration cube model.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.MigrationAssistant.CubeModel;

namespace ObmeDor.UI.Helper.CxMigration;

public interface ICxMigrationDsvCalculationAdder {
	void AddDsvCalculations(IPipeline pipeline, IStep targetStep, CubeModelDsvTableInformation dsvTableInfo, CubeModelDimensionInformation dimInfo, CubeModelMeasureGroupInformation mgInfo);
}
