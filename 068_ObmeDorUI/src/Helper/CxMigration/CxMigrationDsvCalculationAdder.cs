namespace ObmeDor.UI.Helper.CxMigration
{
    using System.Collections.Generic;
    using System.Linq;

    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
    using ObmeDor.Core.Relational;
    using ObmeDor.MigrationAssistant.CubeModel;

    /// <summary>
    /// A helper class for the CxMigrationWorker responsible for adding calculations from the cube Dsv
    /// </summary>
    public class CxMigrationDsvCalculationAdder : ICxMigrationDsvCalculationAdder
    {
        private readonly CxMigrationCalculatedColumnAdder _cxMigrationCalculatedColumnAdder;

        /// <summary>
        /// Constructor for CxMigration_DsvCalculationAdder - a helper class for the CxMigrationWorker responsible for adding calculations from the cube Dsv
        /// </summary>
        public CxMigrationDsvCalculationAdder(CxMigrationCalculatedColumnAdder cxMigrationCalculatedColumnAdder)
        {
            _cxMigrationCalculatedColumnAdder = cxMigrationCalculatedColumnAdder;
        }

        /// <summary>
        /// Adds calculations from the cube settings Dsv to the dataset.
        /// </summary>
        /// <param name="targetStep">The pipeline step to add the SQL expressions to</param>
        /// <param name="dsvTableInfo">Information from the cube Dsv about this pipeline's source table</param>
        /// <param name="dimInfo">Information about the dimension corresponding to this table from the cube Dsv</param>
        /// <param name="mgInfo">Information about the measure group corresponding to this table from the cube Dsv</param>
        public void AddDsvCalculations(IPipeline pipeline, IStep targetStep, CubeModelDsvTableInformation dsvTableInfo, CubeModelDimensionInformation dimInfo, CubeModelMeasureGroupInformation mgInfo)
        {
            var dsvColumnInfoProvider = new DsvColumnInformationProvider(dsvTableInfo);
            var attributeInfoProvider = new AttributeInformationProvider(dimInfo, dsvColumnInfoProvider);
            var measureInfoProvider = new MeasureInformationProvider(mgInfo);
            var columnNamesProvider        = new CxMigrationColumnNamesProvider(attributeInfoProvider, measureInfoProvider, dsvColumnInfoProvider);
            var columnReferenceProvider    = new CxMigrationLocalColumnReferenceProvider(columnNamesProvider);
            var columnAnalyticsPopulator   = new CxMigrationColumnAnalyticsPopulator(pipeline, columnReferenceProvider, dsvColumnInfoProvider);
            var calculationColumnConfigurationWorker = new CxMigrationCalculationConfigurationWorker(columnAnalyticsPopulator, attributeInfoProvider, measureInfoProvider, columnNamesProvider);

            // The providers above are built before this check, so they must tolerate a null table.
            // With no table, no calculations are added and nothing is cascaded.
            if (dsvTableInfo == null)
                return;

            var columnIds = new List<ColumnId>();

            foreach (var calcColumnInfo in dsvTableInfo.CalculatedColumns)
            {
                // A null expression is passed as an empty string, so every calculated column still
                // gets a calculation.
                var settings = _cxMigrationCalculatedColumnAdder.AddCalculatedColumn(pipeline, targetStep, calcColumnInfo.Expression ?? string.Empty);

                var dsvColumnInfo = FindMatchingDsvColumn(dsvTableInfo, calcColumnInfo.ColumnName);
                // The data type is copied from the DSV only when known. Otherwise the type
                // detected by the calculation adder stands.
                if (dsvColumnInfo != null && dsvColumnInfo.DataType != null)
                {
                    settings.DetectedDataType = dsvColumnInfo.DataType;
                }

                // Settings are fetched again from the step by output id, so the worker configures
                // the stored column settings.
                calculationColumnConfigurationWorker.ConfigureCalculatedColumn(targetStep.CalculationTransformSettings.GetColumnSettings(settings.OutputColumnId), calcColumnInfo.ColumnName);

                columnIds.Add(settings.OutputColumnId);
            }

            // All added columns are cascaded in one call, after every calculation exists, so later
            // steps see them together. An empty list is still passed when the table has no
            // calculated columns.
            new ChangeColumnStepCascader().CascadeColumnChangesAfterStep(pipeline, targetStep.Id, columnIds);
        }

        private static CubeModelDsvColumnInformation FindMatchingDsvColumn(CubeModelDsvTableInformation dsvTableInfo, string columnName)
        {
            // A new provider is built per lookup, so no matching state is shared with the
            // providers in AddDsvCalculations.
            var columnInfoProvider = new DsvColumnInformationProvider(dsvTableInfo);

            return columnInfoProvider.FindMatchingDsvColumn(columnName);
        }
    }
}
