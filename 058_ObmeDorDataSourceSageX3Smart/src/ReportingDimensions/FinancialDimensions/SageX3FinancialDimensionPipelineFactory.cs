/*
 * Builds a reporting-dimension pipeline for one source financial dimension, derived from the data
 * source's existing dimensions pipeline. Create runs four steps in a fixed order. First it creates
 * the pipeline and adds it to the model, narrows its columns and filters its rows to the
 * dimension's type code. Then it renames the dimension column after the dimension, makes that
 * column the loader and analytics key, and turns the pipeline into a regular analytics dimension.
 * Source column names come from the column name generator for each data source, so one factory
 * instance serves any configured SageX3 data source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.SageX3.Api;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    public class SageX3FinancialDimensionPipelineFactory : ISageX3FinancialDimensionPipelineFactory
    {
        private readonly IModel _model;
        private readonly IFromPipelinePipelineFactory _pipelineFactory;
        private readonly IFromPipelinePipelineConfigurator _pipelineConfigurator;
        private readonly IPipelineColumnSearch _pipelineColumnSearch;
        private readonly ISageX3ConfigurableSourceColumnNameGenerator _columnNameGenerator;
        private readonly IModelPipelineSearch _modelPipelineSearch;
        private readonly ObmeDor.Core.DomainModel.Pipelines.Loaders.IIsPelvazoSystemColumnJudge _isPelvazoSystemColumnJudge;
        private readonly IPipelineColumnReferencesUpdater _pipelineColumnReferencesUpdater;
        private readonly IChangeColumnSelectionUpdater _changeColumnSelectionUpdater;
        private readonly ISageX3DataSourceSchema _sageX3Schema;
        /// <summary>
        /// Created here rather than injected, and kept for every Create call on this instance.
        /// </summary>
        private readonly IUniqueNameGenerator _uniqueNameGenerator;

        public SageX3FinancialDimensionPipelineFactory(
            IModel model,
            IFromPipelinePipelineFactory pipelineFactory,
            IFromPipelinePipelineConfigurator pipelineConfigurator,
            IPipelineColumnSearch pipelineColumnSearch,
            ISageX3ConfigurableSourceColumnNameGenerator columnNameGenerator,
            IModelPipelineSearch modelPipelineSearch,
            ObmeDor.Core.DomainModel.Pipelines.Loaders.IIsPelvazoSystemColumnJudge isPelvazoSystemColumnJudge,
            IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater,
            IChangeColumnSelectionUpdater changeColumnSelectionUpdater,
            ISageX3DataSourceSchema sageX3Schema)
        {
            _model = model;
            _pipelineFactory = pipelineFactory;
            _pipelineConfigurator = pipelineConfigurator;
            _pipelineColumnSearch = pipelineColumnSearch;
            _columnNameGenerator = columnNameGenerator;
            _modelPipelineSearch = modelPipelineSearch;
            _isPelvazoSystemColumnJudge = isPelvazoSystemColumnJudge;
            _pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
            _changeColumnSelectionUpdater = changeColumnSelectionUpdater;
            _sageX3Schema = sageX3Schema;
            _uniqueNameGenerator = new UniqueNameGenerator();
        }

        /// <summary>
        /// The order matters: SetupKeys reads the dimension column's display and database names
        /// from the schema, so it must run after RenameColumns has renamed it and refreshed
        /// references, or the key would carry the old names.
        /// </summary>
        public IPipeline<IFromPipelineLoader> Create(SageX3Dimension dimension, IConfiguredDataSource dataSource)
        {
            var dimensionPipeline = CreateDimensionPipeline(dimension, dataSource);

            RenameColumns(dimensionPipeline, dimension, dataSource);
            SetupKeys(dimensionPipeline, dataSource);
            ConfigureReporting(dimensionPipeline);

            return dimensionPipeline;
        }

        private IPipeline<IFromPipelineLoader> CreateDimensionPipeline(SageX3Dimension dimension, IConfiguredDataSource dataSource)
        {
            // The new pipeline reads from the first pipeline already built over the dimensions
            // virtual table of this data source.
            var sourcePipeline = FindPipeline(SageX3VirtualTableIdCreator.Create(_sageX3Schema.Dimensions.TableName), dataSource);
            var dimensionPipeline = _pipelineFactory.CreatePipeline(new LocalizableString(dimension.Name), sourcePipeline);

            // The pipeline is added to the model before its columns are selected and it is
            // configured.
            _model.AddPipeline(dimensionPipeline);
            dimensionPipeline.OverrideMaterializationMode(PipelineMaterializationMode.Table);
            dimensionPipeline.Description.SetDefaultCultureValue(SageX3SmartText.FinancialDimensions_Description.FormatWith(dimension.Name));

            // Column selection runs before ConfigurePipeline, and the row filter is added to the
            // first step only after both.
            SetupColumnSelection(dimensionPipeline, dataSource);
            _pipelineConfigurator.ConfigurePipeline(dimensionPipeline);
            // Keeps only the rows whose dimension type code column equals the dimension's code, so
            // each dimension pipeline holds the values of one dimension type out of the shared
            // table.
            dimensionPipeline.Steps.First().FilterSettings.RootClauseGroup.AddNode(new Clause(Guid.NewGuid())
            {
                Column = CreateColumnReferenceToDimensionTypeCode(dimensionPipeline, dataSource),
                Operator = OperatorType.Equal,
                ValueExpression = new FilterLiteralClauseExpression(dimension.Code.Value)
            });

            return dimensionPipeline;
        }

        private void SetupColumnSelection(IPipeline<IFromPipelineLoader> dimensionPipeline, IConfiguredDataSource dataSource)
        {
            // Ids that the loader's source schema does not know (the indexer yields null) are
            // dropped without error, so an absent lookup output or dimension column is simply left
            // unselected.
            var columnIds = InitialColumnSelection(dimensionPipeline, dataSource).Where(id => dimensionPipeline.Loader.SourceSchema[id] != null).ToArray();

            _changeColumnSelectionUpdater.UpdateColumnSelection(columnIds, dimensionPipeline);
        }

        private IEnumerable<ColumnId> InitialColumnSelection(IPipeline<IFromPipelineLoader> dimensionPipeline, IConfiguredDataSource dataSource)
        {
            // Lookup output columns come first, followed by the dimension column itself.
            return GetTranslationLookups(dimensionPipeline, dataSource)
                .Select(l => l.OutputColumnId)
                .Concat(new[]
                {
                    GetDimensionColumnId(dataSource)
                });
        }

        private IEnumerable<IHydratedLookupSettings> GetTranslationLookups(IPipeline pipeline, IConfiguredDataSource dataSource)
        {
            // Finds the lookups from this pipeline into the texts-to-translate pipeline, matched
            // on that table's text column, so their translated outputs stay selected.
            var sourcePipeline = FindPipeline(SageX3VirtualTableIdCreator.Create(_sageX3Schema.TextsToTranslate.TableName), dataSource);

            return _pipelineColumnSearch.GetLookups(pipeline, sourcePipeline, (string)_columnNameGenerator.GetSourceColumnName(_sageX3Schema.TextsToTranslate.Columns.Text, dataSource));
        }

        private ILocalColumnReference CreateColumnReferenceToDimensionTypeCode(IPipeline<IFromPipelineLoader> pipeline, IConfiguredDataSource dataSource)
        {
            var columnName = _columnNameGenerator.GetSourceColumnName(_sageX3Schema.Dimensions.Columns.DimensionTypeCode, dataSource);

            return CreateColumnReferenceSafe(pipeline, columnName);
        }

        /// <summary>
        /// When the pipeline has no column with this name, the reference is built from the raw name
        /// for id, display and database names alike, so the filter clause can still be created.
        /// </summary>
        private ILocalColumnReference CreateColumnReferenceSafe(IPipeline<IFromPipelineLoader> pipeline, DatabaseColumnName columnName)
        {
            var column = _pipelineColumnSearch.GetColumn(pipeline, (string)columnName);

            return column == null ?
                new LocalColumnReference(new ColumnId((string)columnName), new DisplayName((string)columnName), new DatabaseName((string)columnName))
                :
                new LocalColumnReference(column);
        }

        /// <summary>
        /// Only a mapping initial step is renamed; a pass-through step is left as is. In both cases
        /// column references are updated afterwards.
        /// </summary>
        private void RenameColumns(IPipeline<IFromPipelineLoader> dimensionPipeline, SageX3Dimension dimension, IConfiguredDataSource dataSource)
        {
            ((IInitialStep)dimensionPipeline.Steps.First()).Switch(
                initialPassThroughStep =>
                {
                },
                initialMappingStep =>
                {
                    // The dimension name is made unique against every current display and database
                    // name, so a dimension named like an existing column gets a distinct variant.
                    var nameUpdateOptions = CreateNameUpdateOptions(_uniqueNameGenerator.MakeUniqueWithSpaces(dimension.Name, GetAllColumnNames(dimensionPipeline)));
                    // The dimension column is identified by its generated source column name, not
                    // by its current display name.
                    var dimensionColumnSettings = GetSettingForColumn(initialMappingStep.MappingSettings, GetDimensionColumnId(dataSource));

                    dimensionColumnSettings.DisplayName = nameUpdateOptions.Display;
                    dimensionColumnSettings.DatabaseOptions = nameUpdateOptions.DatabaseOptions;
                });

            // Propagates the new names to every reference to the renamed column in the pipeline.
            _pipelineColumnReferencesUpdater.Update(dimensionPipeline);
        }

        private static MappingColumnSettings GetSettingForColumn(
            ColumnMappingTransformSettings mappingSettings,
            ColumnId columnId)
        {
            // Returns the existing settings for the column, or creates empty settings and
            // registers them in the mapping so that the caller's changes take effect.
            var settings = mappingSettings.GetColumnSettings(columnId);
            if (settings == null)
            {
                settings = new MappingColumnSettings(columnId);
                mappingSettings.AddSettings(settings);
            }
            return settings;
        }

        /// <summary>
        /// Both display and database names are returned so the new name collides with neither kind.
        /// </summary>
        private static IEnumerable<string> GetAllColumnNames(IPipeline dimension)
            => dimension.Schema.Columns.SelectMany(c => new[] {c.Name.Display.Value, c.Name.Database});

        /// <summary>
        /// The same string becomes both the display name and the database name.
        /// </summary>
        private static DatabaseObjectNameUpdateOptions CreateNameUpdateOptions(string name)
        {
            return new DatabaseObjectNameUpdateOptions
            {
                Display = new DisplayName(name),
                DatabaseOptions = DatabaseNameUpdateOptions.CreateForDatabase(new DatabaseName(name))
            };
        }

        private void SetupKeys(IPipeline pipeline, IConfiguredDataSource dataSource)
        {
            // Throws if the dimension column is not in the schema, for example when it was dropped
            // at column selection because the source lacked it.
            var dimensionKeyColumn = pipeline.Schema.GetColumnOrThrow(GetDimensionColumnId(dataSource));
            var dimensionColumnReference = new LocalColumnReference(GetDimensionColumnId(dataSource), dimensionKeyColumn.Name.Display, dimensionKeyColumn.Name.Database);

            // Loader and analytics get the same single key column and no additional key columns.
            pipeline.Loader.SetKeys(dimensionColumnReference, Array.Empty<ILocalColumnReference>());
            pipeline.Analytics.SetKeys(dimensionColumnReference, Array.Empty<ILocalColumnReference>());
        }

        private static void ConfigureReporting(IPipeline pipeline)
        {
            // The pipeline acts as a regular, full (not lite) dimension and never as a measure
            // group.
            pipeline.Analytics.DimensionEnabled = true;
            pipeline.Analytics.DimensionAnalytics.DimensionType = AnalyticsDimensionType.Regular;
            pipeline.Analytics.MeasureGroupEnabled = false;
            pipeline.Analytics.DimensionAnalytics.LiteMode = false;
        }

        private IPipeline FindPipeline(VirtualTableId tableId, IConfiguredDataSource dataSource)
        {
            // If the search finds no pipeline for the table, First throws and the whole Create
            // call fails.
            return _modelPipelineSearch.FindExistingPipelines(dataSource, tableId).First();
        }

        private ColumnId GetDimensionColumnId(IConfiguredDataSource dataSource)
        {
            // The column id is the generated source name of the Dimension column, and every step
            // above uses it to refer to that column.
            var dimensionColumnName = _columnNameGenerator.GetSourceColumnName(_sageX3Schema.Dimensions.Columns.Dimension, dataSource);
            return new ColumnId((string)dimensionColumnName);
        }
    }
}
