/*
 * Imports one migrated cube table as a pipeline. An add-pipeline job creates the pipeline for the
 * table. The loader's column selection is then narrowed to the columns the cube settings select.
 * Captions and analytics flags are copied from the table's cube dimension and measure group onto
 * the pipeline and onto each staging column. Staging-stage calculated columns are then added to
 * the first step, and column references and translations are updated last. The pipeline from the
 * first stage is kept in a field that every later step reads, and ImportCxPipelineInformation
 * exposes it.
 */
using System;
using System.Collections.Generic;
using Serilog;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Pelvazo.Text;
using GarmeFen.Core.Localization;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.MigrationAssistant.CubeModel;
using ObmeDor.MigrationAssistant.CubeSettings;
using ObmeDor.UI.Helper.CxMigration;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Jobs.CxMigration
{
    internal class ImportCxPipelineJob : AsyncJob, IImportCxPipelineJob
    {
        private readonly CubeSettingsTableInformation _tableInformation;
        private readonly CubeModelInformation _modelInformation;
        private readonly PipelineNameAndDescriptionsUpdater _nameAndDescriptionsUpdater;
        private readonly IPipelineColumnReferencesUpdater _pipelineColumnReferencesUpdater;
        private readonly IChangeColumnSelectionUpdater _changeColumnSelectionUpdater;
        private readonly IAddPipelineJobFactory _addPipelineJobFactory;
        private readonly IColumnTranslationsUpdater _columnTranslationsUpdater;
        private readonly IAddCalculationUpdater _addCalculationUpdater;
        private readonly IConfiguredDataSource _dataSource;
        /// <summary>
        /// Holds only the messages flagged for the job tree, and Messages exposes this list
        /// read-only.
        /// </summary>
        private readonly List<string> _messages;
        /// <summary>
        /// Stays null until ImportPipeline runs, and also stays null if the add-pipeline job
        /// returns no pipeline.
        /// </summary>
        private IPipeline<IFromDataSourceTableLoader> _pipeline;

        public ImportCxPipelineJob(
            CubeSettingsTableInformation tableInformation,
            CubeModelInformation cubeModelInformation,
            PipelineNameAndDescriptionsUpdater nameAndDescriptionsUpdater,
            IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater,
            IChangeColumnSelectionUpdater changeColumnSelectionUpdater,
            IAddPipelineJobFactory addPipelineJobFactory,
            IColumnTranslationsUpdater columnTranslationsUpdater,
            IAddCalculationUpdater addCalculationUpdater,
            IConfiguredDataSource dataSource)
        {
            _tableInformation = tableInformation;
            _modelInformation = cubeModelInformation;
            _nameAndDescriptionsUpdater = nameAndDescriptionsUpdater;
            _pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
            _changeColumnSelectionUpdater = changeColumnSelectionUpdater;
            _addPipelineJobFactory = addPipelineJobFactory;
            _columnTranslationsUpdater = columnTranslationsUpdater;
            _addCalculationUpdater = addCalculationUpdater;
            _dataSource = dataSource;
            _messages = new List<string>();
        }

        /// <summary>
        /// A message with showInJobTree false is dropped and not stored anywhere, so the
        /// column-level messages never reach Messages.
        /// </summary>
        private void AddMessage(string message, bool showInJobTree)
        {
            if (showInJobTree)
            {
                _messages.Add(message);
            }
        }

        public IReadOnlyList<string> Messages => _messages;

        public CubeSettingsTableInformation TableInformation => _tableInformation;

        /// <summary>
        /// Returns null while no pipeline exists; otherwise each read builds a new information
        /// object from the current pipeline.
        /// </summary>
        public ImportCxPipelineJobInformation ImportCxPipelineInformation =>
            _pipeline == null
                ? null
                : new ImportCxPipelineJobInformation(_pipeline, TableInformation);

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            return ImportPipeline(logger, cancellationToken);
        }

        private async Task ImportPipeline(ILogger logger, CancellationToken cancellationToken)
        {
            // The unsanitized id names the table for the add-pipeline job and for messages, while
            // the cube model lookups below key on CxTableId instead.
            var tableId = _tableInformation.UnsanitizedTableId;
            AddMessage("Importing pipeline from " + tableId.Schema + "." + tableId.Table, true);

            // Add pipeline
            _pipeline = await AddPipeline(tableId, logger, cancellationToken).ConfigureAwait(false);
            // The job ends quietly after a message rather than throwing, because every later step
            // works on the added pipeline.
            if (_pipeline == null)
            {
                AddMessage("Failed to import pipeline for table " + tableId.Schema + "." + tableId.Table, true);
                return;
            }

            // Configure column selection
            SetColumnSelection(_pipeline, _tableInformation);

            // The dimension and measure group lookups can each return null, for example for a
            // table that is only a fact table; the providers built from them are used for both the
            // caption and the per-column work.
            var cxTableId = _tableInformation.CxTableId;
            var dimInfo = new DimensionInformationProvider(_modelInformation)
                .GetDimensionInformationForTable(cxTableId);
            var mgInfo = new MeasureGroupInformationProvider(_modelInformation)
                .GetMeasureGroupInformationForTable(cxTableId);
            var dsvColumnInfo = new DsvColumnInformationProvider(new DsvTableInformationProvider(_modelInformation).GetDsvInformationForTable(cxTableId));
            var attributeInfoProvider = new AttributeInformationProvider(dimInfo, dsvColumnInfo);
            var measureInfoProvider = new MeasureInformationProvider(mgInfo);
            var columnNamesProvider = new CxMigrationColumnNamesProvider(attributeInfoProvider, measureInfoProvider, dsvColumnInfo);

            var referenceProvider = new CxMigrationLocalColumnReferenceProvider(columnNamesProvider);
            var columnAnalyticsPopulator = new CxMigrationColumnAnalyticsPopulator(_pipeline, referenceProvider, dsvColumnInfo);

            ImportPipelineCaption(_pipeline, dimInfo, mgInfo);
            PopulatePipelineAnalytics(_pipeline, dimInfo, mgInfo);

            // Each staging column's database name is the key for its cube caption, matching
            // attribute and matching measure.
            foreach (var originalColumn in _pipeline.Loader.StagingSchema.Columns)
            {
                ImportSourceColumnCaptions(originalColumn.Id, (string)originalColumn.Name.Database, _pipeline, columnNamesProvider);

                var attributeInfo = FindMatchingAttribute((string)originalColumn.Name.Database, attributeInfoProvider);
                var measureInfo = FindMatchingMeasure((string)originalColumn.Name.Database, measureInfoProvider);
                columnAnalyticsPopulator.PopulateColumnAnalytics(originalColumn.Id, originalColumn.Name.Database, attributeInfo, measureInfo);
            }

            // Add calculations
            AddCalculations(_pipeline, columnAnalyticsPopulator, attributeInfoProvider, measureInfoProvider, columnNamesProvider);

            // These updates run only after all renames and calculated columns are in place, so
            // they act on the finished pipeline.
            _pipelineColumnReferencesUpdater.Update(_pipeline);
            _columnTranslationsUpdater.Update(_pipeline);
        }

        private async Task<IPipeline<IFromDataSourceTableLoader>> AddPipeline(
            VirtualTableId tableId,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            // With an empty additional selection, only the one table is added.
            var additionalTablesSelection = AdditionalTablesSelection.Empty;

            // No refresh-model job is created here (the add-pipeline job makes none); refreshing is left to whoever runs this job.
            var job = _addPipelineJobFactory.CreateJob(_dataSource, tableId, additionalTablesSelection, _nameAndDescriptionsUpdater);

            // The job is awaited to completion before its Pipeline is read, and that value may be
            // null.
            await job.RunAsync(logger, cancellationToken).ConfigureAwait(false);

            return job.Pipeline;
        }

        private void SetColumnSelection(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            CubeSettingsTableInformation table)
        {
            // Names are matched by exact, case-sensitive string equality against each source
            // column's database name. For example, settings naming Id and Name against a source
            // with Id, Name and Code select the ids of Id and Name only. Names missing from the
            // source are ignored.
            var selectedColumnsFromTableInformation = table
                .SelectedColumns
                .Select(c => c.ColumnName).ToHashSet();

            var selectedColumns = pipeline.Loader.SourceSchema.Columns
                .Where(c => selectedColumnsFromTableInformation.Contains((string)c.Name.Database)).Select(c => c.Id)
                .ToArray();

            // This message is not flagged for the job tree, so it is discarded.
            AddMessage("Column selection: " + selectedColumns.Select(c => c.Value).Join(", "), false);

            _changeColumnSelectionUpdater.UpdateColumnSelection(selectedColumns, pipeline);
        }

        private void ImportPipelineCaption
        (
            IPipeline pipeline,
            CubeModelDimensionInformation dimInfo,
            CubeModelMeasureGroupInformation mgInfo
        )
        {
            // With no cube object to take a caption from, the pipeline's display name is set to
            // its own database name.
            if (dimInfo == null && mgInfo == null)
            {
                AddMessage(pipeline.Name.Database.Value + " has no dimension or measure group in cube", false);
                UpdatePipelineDisplayName(pipeline, pipeline.Name.Database.Value);
                return;
            }

            // The order of precedence is dimension caption, dimension name, measure group caption,
            // measure group name, then empty. A dimension with no caption and the name Customer
            // yields Customer even if a measure group has a caption. An empty but non-null caption
            // is used as it stands.
            var captionFromCube =
                dimInfo?.Caption
                ?? dimInfo?.Name
                ?? mgInfo?.Caption
                ?? mgInfo?.Name
                ?? string.Empty;

            var caption = new DisplayName(captionFromCube);
            UpdatePipelineDisplayName(pipeline, (string)caption);
        }

        private void ImportSourceColumnCaptions
        (
            ColumnId columnId,
            string columnName,
            IPipeline<IFromDataSourceTableLoader> pipeline,
            CxMigrationColumnNamesProvider columnNamesProvider)
        {
            // The cube caption is looked up by the column's database name.
            var captionFromCube = columnNamesProvider.GetColumnDisplayName(columnName);

            UpdateSourceColumnDisplayName(pipeline, columnId, columnName, captionFromCube);
        }

        private void UpdateSourceColumnDisplayName
        (
            IPipeline<IFromDataSourceTableLoader> addedPipeline,
            ColumnId columnId,
            string columnName,
            DisplayName displayName
        )
        {
            // After the override, the cascader carries the column change through the pipeline's
            // steps.
            var cascader = new ChangeColumnStepCascader();

            AddMessage($"Updating name for column {columnName} to {displayName}", false);
            // The override keeps the original column name as the database name and changes only
            // the display name.
            var updateOptions = new LoaderColumnUpdateOptions
            {
                NameUpdateOptions = new DatabaseObjectName(displayName, new DatabaseName(columnName))
            };
            addedPipeline.Loader.SetOverride(columnId, updateOptions);

            cascader.CascadeColumnChangesInPipeline(addedPipeline, columnId);
        }

        private void UpdatePipelineDisplayName
        (
            IPipeline addedPipeline,
            string newPipelineName
        )
        {
            AddMessage("Updating name for pipeline '" + addedPipeline.Name.Database.Value + "' to '" + newPipelineName + "'", true);
            var oldDatabaseName = addedPipeline.Name.Database;
            // A null new name falls back to the current default-culture display value.
            var newDatabaseObjectName = addedPipeline.Name.CloneAndSet(new LocalizableString(newPipelineName ?? addedPipeline.Name.Display.DefaultCultureValue));
            // If setting the display name also changed the database name, the old database name is
            // restored, so only the display name differs.
            if (newDatabaseObjectName.Database != oldDatabaseName)
            {
                newDatabaseObjectName = newDatabaseObjectName.CloneAndUpdate(new DatabaseObjectNameUpdateOptions()
                {
                    DatabaseOptions = DatabaseNameUpdateOptions.CreateForDatabase(oldDatabaseName)
                });
            }
            addedPipeline.Name = newDatabaseObjectName;
        }

        private void AddCalculations(
            IPipeline pipeline,
            CxMigrationColumnAnalyticsPopulator columnAnalyticsPopulator,
            AttributeInformationProvider attributeInfoProvider,
            MeasureInformationProvider measureInfoProvider,
            CxMigrationColumnNamesProvider columnNamesProvider)
        {
            // Calculated columns are added to the first step; a pipeline with no steps gets none
            // and no cascade.
            var firstStep = pipeline.Steps.FirstOrDefault();
            if (null == firstStep)
            {
                return;
            }

            var columnSettingsConfiguratorFactory = new CxMigrationCalculationConfigurationWorker(columnAnalyticsPopulator, attributeInfoProvider, measureInfoProvider, columnNamesProvider);
            var columnCascader = new ChangeColumnStepCascader();
            // The new ids are collected so that a single cascade covers all of them after the
            // loop.
            var calcColumnIds = new List<ColumnId>();

            // Only remote-stage calculated columns (populated into staging from the source) are
            // imported; columns at other stages are skipped.
            foreach (var calculatedColumn in _tableInformation.CalculatedColumns.Where(c => c.CalculationStage == ObmeDor.MigrationAssistant.CubeXpress.StagingModel.ComputedCalcType.PopulateStaging))
            {
                AddMessage("Adding calculated column " + calculatedColumn.ColumnName + ": " + calculatedColumn.Expression, false);
                // The column is created with the default calculation name and then given the
                // expression from cube settings.
                var calculationSettings = AddCalculatedColumn(pipeline, firstStep, calculatedColumn.Expression, _addCalculationUpdater);
                // A data type from the cube replaces the detected type only when one is given.
                if (calculatedColumn.DataType != null)
                {
                    calculationSettings.DetectedDataType = calculatedColumn.DataType;
                }
                // The column's settings are then configured from the cube information under the
                // calculated column's name.
                var columnSettings = firstStep.CalculationTransformSettings.GetColumnSettings(calculationSettings.OutputColumnId);
                columnSettingsConfiguratorFactory.ConfigureCalculatedColumn(columnSettings, calculatedColumn.ColumnName);
                calcColumnIds.Add(calculationSettings.OutputColumnId);
            }

            // The cascade runs even when no calculated column matched, in which case the id list
            // is empty.
            columnCascader.CascadeColumnChangesAfterStep(pipeline, firstStep.Id, calcColumnIds);
        }


        private static SqlExpressionCalculationSettings AddCalculatedColumn(
            IPipeline pipeline,
            IStep firstStep,
            string expression,
            IAddCalculationUpdater addCalculationUpdater)
        {
            // Each call creates a fresh column id, so importing two calculated columns gives two
            // distinct output columns.
            var settings = new SqlExpressionCalculationSettings(ColumnId.New(),
                new DisplayName(ColumnText.Calculation_DefaultName));
            addCalculationUpdater.AddCalculation(pipeline, firstStep, settings);

            var expressionUpdater = new SetCalculatedColumnExpressionUpdater();
            // The expression is set with an empty reference-state list; column references across
            // the pipeline are updated at the end of ImportPipeline.
            var noReferences = Array.Empty<IPipelineReferenceState>();
            expressionUpdater.Update(settings, expression, noReferences);
            return settings;
        }

        private static void PopulatePipelineAnalytics(
            IPipeline pipeline,
            CubeModelDimensionInformation dimInfo,
            CubeModelMeasureGroupInformation mgInfo)
        {
            // These flags are only ever switched on here; a missing dimension or measure group
            // leaves the pipeline's existing values as they are.
            if (dimInfo != null)
            {
                pipeline.Analytics.DimensionEnabled = true;
                pipeline.Analytics.DimensionAnalytics.LiteMode = dimInfo.LiteMode;
            }

            if (mgInfo != null)
            {
                pipeline.Analytics.MeasureGroupEnabled = true;

                // Only the first count measure is used, and its name becomes the default-culture
                // count measure name.
                var countMeasure = mgInfo.Measures.FirstOrDefault(m => m.IsCountMeasure);
                if (countMeasure != null)
                {
                    pipeline.Analytics.CountMeasureEnabled = true;
                    pipeline.Analytics.CountMeasureName.SetDefaultCultureValue(countMeasure.Name);
                }
            }
        }

        /// <summary>
        /// The result goes straight to PopulateColumnAnalytics for the same column, together with
        /// the attribute match.
        /// </summary>
        private static CubeModelMeasureInformation FindMatchingMeasure(string columnName, MeasureInformationProvider measureInfoProvider)
        {
            return measureInfoProvider.FindMatchingMeasure(columnName);
        }

        private static CubeModelAttributeInformation FindMatchingAttribute(string columnName, AttributeInformationProvider attributeInfoProvider)
        {
            return attributeInfoProvider.FindMatchingAttribute(columnName);
        }
    }
}
