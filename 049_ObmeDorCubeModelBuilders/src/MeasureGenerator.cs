/*
 * Builds cube measures for a pipeline: one column measure per analytics-bearing column, and one
 * count measure whose form depends on how the pipeline stores history. Column measures get their
 * cube column, names, identifiers and aggregation from injected generators, and their caption from
 * the derived column translations, with a localized suffix appended when the column is a
 * compensated measure. The count measure has three variants. Change-tracking pipelines sum a fixed
 * compensating warehouse column. Pipelines whose history step names a compensating output column
 * sum that column. All other pipelines get a plain count over the cube table. All variants share
 * the same count name and identifier, so the choice of variant does not change how the measure is
 * addressed.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.CubeModel;
using ObmeDor.Core;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.CubeModelBuilders
{
    [SingleInstance(As = new[] { typeof(IMeasureGenerator) })]
    public class MeasureGenerator : IMeasureGenerator
    {
        private readonly ICubeModelIdentifiersGenerator identifiersGenerator;
        private readonly IColumnGenerator columnGenerator;
        private readonly ICubeMeasureAggregationTypeConverter aggregationTypeConverter;
        private readonly ILocalizedStringGenerator localizedStringGenerator;
        // Supplies the pipeline's history step, if any, whose reporting settings decide whether a
        // compensating column exists.
        private readonly IHistoryStepProvider historyStepProvider;
        // Decides per column whether a measure is compensated and so receives the caption suffix.
        private readonly IHistoryStepCompensatedMeasures historyStepCompensatedMeasures;

        public MeasureGenerator(
            ICubeModelIdentifiersGenerator identifiersGenerator,
            IColumnGenerator columnGenerator,
            ICubeMeasureAggregationTypeConverter aggregationTypeConverter,
            ILocalizedStringGenerator localizedStringGenerator,
            IHistoryStepProvider historyStepProvider,
            IHistoryStepCompensatedMeasures historyStepCompensatedMeasures)
        {
            this.identifiersGenerator = identifiersGenerator;
            this.columnGenerator = columnGenerator;
            this.aggregationTypeConverter = aggregationTypeConverter;
            this.localizedStringGenerator = localizedStringGenerator;
            this.historyStepProvider = historyStepProvider;
            this.historyStepCompensatedMeasures = historyStepCompensatedMeasures;
        }

        // Every measure shares one derived translations instance per pipeline, created by the
        // caller; display names are bare or qualified depending on the flag passed through to the
        // identifier generator.
        public CColumnMeasure GenerateColumnMeasure(
            IPipeline pipeline,
            IColumnWithAnalytics column,
            IDerivedColumnTranslations derivedColumnTranslations,
            bool useBareDisplayNamesForMeasures)
        {
            // The column is generated with the Measure role, so the cube column is typed as a
            // measure source, not as a key or attribute.
            var cubeColumn = this.columnGenerator.Generate(pipeline, column, ColumnType.Measure);

            return new CColumnMeasure(
                name: this.identifiersGenerator.GenerateColumnMeasureName(
                    pipeline,
                    column,
                    useBareDisplayNamesForMeasures),
                identifier: this.identifiersGenerator.GenerateColumnMeasureId(pipeline, column),
                cubeColumn: cubeColumn,
                aggregationType: this.aggregationTypeConverter.Convert(column.MeasureAnalytics.AggregationType),
                formatString: column.MeasureAnalytics.FormatString,
                isHidden: column.MeasureAnalytics.IsHidden,
                caption: this.localizedStringGenerator.Generate(
                    this.ColumnMeasureCaption(pipeline, column, derivedColumnTranslations)),
                description: this.localizedStringGenerator.Generate(
                    pipeline.ColumnDescriptions.Get(column.Id)));
        }

        // Starts from the translated caption of the column and appends the compensated suffix only
        // when the column is compensated and the feature switch is off; for example, a compensated
        // column captioned "Amount" becomes "Amount" followed by a space and the suffix text.
        private LocalizableString ColumnMeasureCaption(
            IPipeline pipeline,
            IColumnWithAnalytics column,
            IDerivedColumnTranslations derivedColumnTranslations)
        {
            var baseCaption = derivedColumnTranslations.Get(column.Id);

            // With the switch enabled, compensated measures keep their bare caption, the same as
            // ordinary measures.
            if (!this.historyStepCompensatedMeasures.IsCompensatedMeasure(pipeline, column)
                || ModellerCoreSwitch.ChrisMagicArchive.Enabled)
            {
                return baseCaption;
            }

            return AppendCompensatedMeasureSuffix(baseCaption);
        }

        public ICubeMeasure GenerateCountMeasure(
            IPipeline pipeline,
            IPipelineTableSchema pipelineSchema)
        {
            // Change tracking is checked first, so for such pipelines the history step is never
            // consulted, even when one exists.
            if (pipeline.MaterializationMode == PipelineMaterializationMode.TrackChanges)
            {
                return this.CreateChangeTrackingCompensatedCountMeasure(pipeline);
            }

            // A null result means no history compensation applies and a plain row count is
            // produced instead.
            var compensatingColumn = this.GetHistoryCompensatingColumn(pipeline, pipelineSchema);

            return compensatingColumn is null
                ? this.CreateCountMeasure(pipeline)
                : this.CreateCompensatedCountMeasure(pipeline, compensatingColumn);
        }

        // Sums the history step's own compensating output column, suffixing the count caption
        // unless the feature switch is enabled.
        private ICubeMeasure CreateCompensatedCountMeasure(
            IPipeline pipeline,
            IColumn column)
        {
            var cubeColumn = this.columnGenerator.Generate(pipeline, column, ColumnType.Measure);
            LocalizableString caption = ModellerCoreSwitch.ChrisMagicArchive.Enabled
                ? pipeline.Analytics.CountMeasureName
                : AppendCompensatedMeasureSuffix(pipeline.Analytics.CountMeasureName);
            return this.CreateCompensatedCountMeasure(pipeline, cubeColumn, caption);
        }

        // Builds an in-memory column with a fixed name and the compensating data type of the
        // change tracking view, rather than reading one from the pipeline schema; the caption is
        // left without the suffix.
        private ICubeMeasure CreateChangeTrackingCompensatedCountMeasure(
            IPipeline pipeline)
        {
            var compensatingColumn = new WarehouseTableColumn(
                "Pelvazo_Compensating",
                ChangeTrackingCompensatingView.CompensatingDataType,
                collation: null);
            var cubeColumn = this.columnGenerator.Generate(pipeline, compensatingColumn, ColumnType.Measure);

            return this.CreateCompensatedCountMeasure(pipeline, cubeColumn, pipeline.Analytics.CountMeasureName);
        }

        // Compensated counts are column measures with Sum aggregation: each row contributes its
        // compensating value instead of 1, so summing yields the compensated row count. Name and
        // identifier match the plain count measure.
        private ICubeMeasure CreateCompensatedCountMeasure(
            IPipeline pipeline,
            CColumn cubeColumn,
            LocalizableString countMeasureCaption)
        {
            return new CColumnMeasure(
                name: this.identifiersGenerator.GenerateCountMeasureName(pipeline.Analytics),
                identifier: this.identifiersGenerator.GenerateCountMeasureId(pipeline),
                cubeColumn: cubeColumn,
                aggregationType: this.aggregationTypeConverter.Convert(MeasureAggregationType.Sum),
                formatString: "#",
                isHidden: false,
                caption: this.localizedStringGenerator.Generate(countMeasureCaption),
                description: null!);
        }

        // A plain count is bound to the cube table's identifier rather than to a column.
        private CountMeasure CreateCountMeasure(IPipeline pipeline)
        {
            return new CountMeasure(
                name: this.identifiersGenerator.GenerateCountMeasureName(pipeline.Analytics),
                id: this.identifiersGenerator.GenerateCountMeasureId(pipeline),
                cubeTableId: this.identifiersGenerator.GenerateTableId(pipeline),
                caption: this.localizedStringGenerator.Generate(pipeline.Analytics.CountMeasureName));
        }

        // Returns a column only when a history step exists, its reporting settings are the
        // compensating kind, and those settings carry compensating column settings; SCD and
        // snapshotting settings yield null.
        private IColumn? GetHistoryCompensatingColumn(
            IPipeline pipeline,
            IPipelineTableSchema pipelineSchema)
        {
            var historyStep = this.historyStepProvider.GetHistoryStep(pipeline);
            if (historyStep is null)
            {
                return null;
            }

            return historyStep.ReportingSettings.Match<IColumn>(
                scdSettings => null,
                compensatingSettings =>
                {
                    var compensatingColumnSettings = compensatingSettings.CompensatingColumnSettings;
                    return compensatingColumnSettings is null
                        ? null
                        : compensatingColumnSettings.OutputColumnId.Safe(columnId => pipelineSchema[columnId]);
                },
                snapshottingSettings => null);
        }

        // The suffix is a resource reference rather than literal text, so each culture of the
        // caption gets its own localized suffix, joined to it by a single space.
        private static LocalizableString AppendCompensatedMeasureSuffix(
            LocalizableString caption)
        {
            return caption.Concat(" ").Concat(
                new LocalizableString(
                    new ResxReference(typeof(CubeModelText), nameof(CubeModelText.CompensatedMeasureSuffix))));
        }
    }
}
