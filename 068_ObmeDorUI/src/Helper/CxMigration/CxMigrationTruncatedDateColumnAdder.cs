/*
 * Adds a truncated-date calculation at a target pipeline step for each date value column listed in
 * a Dsv table. For each entry it does three things. It resolves the source column against the
 * step's pre-calculation schema, asks the updater to add the calculation under a new id, and
 * configures the resulting calculation from cube metadata. After the loop it cascades all new
 * columns through the steps after the target step. Every collaborator comes through the
 * constructor.
 */
namespace ObmeDor.UI.Helper.CxMigration
{
    using System;
    using System.Collections.Generic;

    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Results;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
    using ObmeDor.Core.DomainModel.Pipelines.Updaters;
    using ObmeDor.Core.Relational;
    using ObmeDor.MigrationAssistant.CubeModel;

    /// <summary>
    /// A helper class for the CxMigrationWorker responsible for adding pipeline calculations for the Value columns of COM_DateRules
    /// </summary>
    public class CxMigrationTruncatedDateColumnAdder : ICxMigrationTruncatedDateColumnAdder
    {
        private readonly IPipeline _pipeline;
        private readonly IStep _targetStep;
        private readonly CubeModelDsvTableInformation _dsvTableInfo;
        private readonly IAddTruncatedDateColumnUpdater _addDateColumnUpdater;
        private readonly CxMigrationLocalColumnReferenceProvider _columnReferenceProvider;
        private readonly CxMigrationCalculationConfigurationWorker _calculationColumnConfigurationWorker;
        private readonly ChangeColumnStepCascader _changeColumnStepCascader;

        /// <summary>
        /// Constructor for CxMigration_DateValueColumnAdder - helper class for the CxMigrationWorker responsible for adding pipeline calculations for the Value columns of COM_DateRules
        /// </summary>
        public CxMigrationTruncatedDateColumnAdder(IPipeline pipeline, IStep targetStep, CubeModelDsvTableInformation dsvTableInfo, IAddTruncatedDateColumnUpdater addDateColumnUpdater, CxMigrationLocalColumnReferenceProvider columnReferenceProvider, CxMigrationCalculationConfigurationWorker calculationColumnConfigurationWorker, ChangeColumnStepCascader changeColumnStepCascader)
        {
            _pipeline = pipeline;
            _targetStep = targetStep;
            _dsvTableInfo = dsvTableInfo;
            _addDateColumnUpdater = addDateColumnUpdater;
            _columnReferenceProvider = columnReferenceProvider;
            _calculationColumnConfigurationWorker = calculationColumnConfigurationWorker;
            _changeColumnStepCascader = changeColumnStepCascader;
        }

        /// <summary>
        /// Adds the DateValue columns from COM_DateRules as pipeline calculations, if possible
        /// </summary>
        public void AddDateValueColumns()
        {
            // Without Dsv information there is nothing to add, and no cascade is run either.
            if (_dsvTableInfo == null)
            {
                return;
            }

            // Taken once and used for every entry, so every source column is resolved in the
            // schema the step sees before its calculations.
            IPipelineTableSchema preCalculationSchema = _targetStep.GetPreCalculationSchema();
            var columnIds = new List<ColumnId>();

            foreach (var columnInfo in _dsvTableInfo.DateValueColumns)
            {
                // The reference is resolved against the pre-calculation schema, and only its id is
                // kept for the lookup and the new calculation.
                ColumnId sourceColumnId = _columnReferenceProvider.CreateColumnReference(columnInfo.SourceColumn)
                    .GetLatestReference(preCalculationSchema)
                    .ColumnId;

                // A source column absent from that schema is skipped without error, so its date
                // value column is simply not added.
                if (preCalculationSchema[sourceColumnId] != null)
                {
                    IHydratedCalculationSettings calculationSettings = AddTruncatedDateColumn(_targetStep, sourceColumnId);
                    // Configured under the date value column's name rather than the source
                    // column's name.
                    _calculationColumnConfigurationWorker.ConfigureCalculatedColumn(calculationSettings, columnInfo.ColumnName);
                    columnIds.Add(calculationSettings.OutputColumnId);
                }
            }
            // Runs even when no calculation was added, in which case it is passed an empty id
            // list.
            _changeColumnStepCascader.CascadeColumnChangesAfterStep(_pipeline, _targetStep.Id, columnIds);
        }

        private IHydratedCalculationSettings AddTruncatedDateColumn(IStep step, ColumnId sourceColumnId)
        {
            // A fresh GUID string gives each calculated column its own id, so two date value
            // columns built on the same source column do not collide.
            var targetColumnId = new ColumnId(Guid.NewGuid().ToString());
            _addDateColumnUpdater.AddTruncatedDateColumn(_pipeline, step, sourceColumnId, targetColumnId);

            // Reads back the settings the updater created under that id, which the caller then
            // configures and records for cascading.
            return step.CalculationTransformSettings.GetColumnSettings(targetColumnId);
        }
    }
}
