/*
 * Converts a forecasting step between its domain state and its serialization model in both
 * directions. Common step data (id, name, unmap and filter settings, input schema, data info and
 * column notes) is handled through the base class and injected converters. Calculation and lookup
 * settings travel inside operation groups built by the base class and are read back from them.
 * Private helper pairs map the forecasting settings and their aggregation settings, handing column
 * and relationship references to further injected converters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Serialization.Converters.TransformSettings;
using ObmeDor.SerializationModel;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.Serialization.Converters
{
    /// <summary>
    /// SingleInstance registers one shared instance for IForecastingStepConverter. After
    /// construction the converter only reads its fields, so no call leaves state behind for the
    /// next one.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IForecastingStepConverter) })]
    public class ForecastingStepConverter : StepConverterBase<ForecastingStepState, SForecastingStep>, IForecastingStepConverter
    {

        // The first four converters go to the base class, which exposes them as the properties
        // used below. The remaining five are kept in this class's own fields.
        public ForecastingStepConverter(
            ICalculationTransformSettingsConverter calculationTransformSettingsConverter,
            ILookupTransformSettingsConverter lookupTransformSettingsConverter,
            IUnmapTransformSettingsConverter unmapTransformSettingsConverter,
            IFilterSettingsConverter filterSettingsConverter,
            IPipelineTableSchemaConverter pipelineTableSchemaConverter,
            IStepDataInfoConverter stepDataInfoConverter,
            IColumnNoteConverter columnNoteConverter,
            ILocalColumnReferenceConverter columnReferenceConverter,
            IRelationshipReferenceConverter relationshipReferenceConverter
            ) : base(calculationTransformSettingsConverter, lookupTransformSettingsConverter, unmapTransformSettingsConverter, filterSettingsConverter)
        {
            _pipelineTableSchemaConverter = pipelineTableSchemaConverter;
            _stepDataInfoConverter = stepDataInfoConverter;
            _columnNoteConverter = columnNoteConverter;
            _columnReferenceConverter = columnReferenceConverter;
            _relationshipReferenceConverter = relationshipReferenceConverter;
        }

        private IPipelineTableSchemaConverter _pipelineTableSchemaConverter;
        private IStepDataInfoConverter _stepDataInfoConverter;
        private IColumnNoteConverter _columnNoteConverter;
        private ILocalColumnReferenceConverter _columnReferenceConverter;
        private IRelationshipReferenceConverter _relationshipReferenceConverter;

        protected override SForecastingStep ToSerializationModelWhenNotNull(ForecastingStepState domainModel)
        {
            SForecastingStep result = new SForecastingStep { ForecastingSettings = ToSerializationModelForecastingSettings(domainModel.ForecastingSettings) };
            ((SStep)result).Id = ((StepState)domainModel).Id;
            ((SStep)result).Name = ((StepState)domainModel).Name;
            ((SStep)result).StepOperationGroups = (IList<SStepOperationGroup>)CreateOperationGroups(domainModel);
            ((SStep)result).Unmap = UnmapTransformSettingsConverter.ToSerializationModel(((StepState)domainModel).UnmapTransformSettings);
            ((SStep)result).FilterSettings = FilterSettingsConverter.ToSerializationModel(((StepState)domainModel).FilterSettings);
            ((SStep)result).InputSchema = _pipelineTableSchemaConverter.ToSerializationModel((PipelineTableSchema)(object)((StepState)domainModel).InputSchema);
            ((SStep)result).DataInfo = _stepDataInfoConverter.ToSerializationModel(((StepState)domainModel).DataInfo);
            ((SStep)result).ColumnNotes = _columnNoteConverter.ToSerializationModel(((StepState)domainModel).ColumnNotes);

            return result;
        }

        // Arguments reach the ForecastingStepState constructor by position, so their order must
        // match it. Calculation and lookup settings are recovered from the operation groups
        // through the base helpers. The converted schema is cast to IMutablePipelineTableSchema,
        // which throws if the schema converter returns another type.
        protected override ForecastingStepState ToDomainModelWhenNotNull(SForecastingStep serializationModel)
        {

            return new ForecastingStepState(
                ((SStep)serializationModel).Id, 
                ((SStep)serializationModel).Name, 
                CalculationTransformSettingsConverter.ToDomainModel(GetCalculationOperationGroup(serializationModel)), 
                LookupTransformSettingsConverter.ToDomainModel(GetLookupOperationGroup(serializationModel)), 
                UnmapTransformSettingsConverter.ToDomainModel(((SStep)serializationModel).Unmap), 
                FilterSettingsConverter.ToDomainModel(((SStep)serializationModel).FilterSettings), 
                (IMutablePipelineTableSchema)_pipelineTableSchemaConverter.ToDomainModel(((SStep)serializationModel).InputSchema), 
                _stepDataInfoConverter.ToDomainModel(((SStep)serializationModel).DataInfo), 
                _columnNoteConverter.ToDomainModel(((SStep)serializationModel).ColumnNotes), 
                ToDomainModelForecastingSettings(serializationModel.ForecastingSettings));
        }

        // The result table is copied as is, and each column reference goes through the column
        // converter. Input time and aggregation settings are passed through Safe with their
        // converters. Additional input columns become a List here and an array on the way back;
        // for example, two domain columns give a two-item list, and that list gives a two-element
        // array.
        private SForecastingSettings ToSerializationModelForecastingSettings(global::ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.ForecastingSettings forecastingSettings)
        {
            return new SForecastingSettings
            {
                ResultTable = forecastingSettings.ResultTable,
                SeriesIdentifierColumn = _columnReferenceConverter.ToSerializationModel(forecastingSettings.SeriesIdentifierColumn),
                InputTimeColumn = forecastingSettings.InputTimeColumn.Safe<ILocalColumnReference, SColumnReference>(_columnReferenceConverter.ToSerializationModel),
                ForecastingAggregationSettings = forecastingSettings.ForecastingAggregationSettings.Safe(ToSerializationModelForecastingAggregationSettings),
                AdditionalInputColumns = forecastingSettings.AdditionalInputColumns.Select(c => _columnReferenceConverter.ToSerializationModel(c)).ToList(),
                ValueColumn = _columnReferenceConverter.ToSerializationModel(forecastingSettings.ValueColumn),
            };
        }

        // Mirrors the method above with positional constructor arguments in this order: result
        // table, series identifier, input time, aggregation, additional inputs, value column.
        private global::ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.ForecastingSettings ToDomainModelForecastingSettings(SForecastingSettings sForecastingSettings)
        {
            return new global::ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.ForecastingSettings(
                sForecastingSettings.ResultTable,
                _columnReferenceConverter.ToDomainModel(sForecastingSettings.SeriesIdentifierColumn),
                _columnReferenceConverter.ToDomainModel(sForecastingSettings.InputTimeColumn),
                sForecastingSettings.ForecastingAggregationSettings.Safe(ToDomainModelForecastingAggregationSettings),
                sForecastingSettings.AdditionalInputColumns.Select(c => _columnReferenceConverter.ToDomainModel(c)).ToArray(),
                _columnReferenceConverter.ToDomainModel(sForecastingSettings.ValueColumn)
                );
        }

        // The calendar id is copied and the relationship reference is converted. The domain
        // Granularity becomes AggregationLevels through EnumTypeHelper.ConvertByName, so a change
        // to either granularity enum affects both this method and its counterpart below.
        private SForecastingAggregationSettings ToSerializationModelForecastingAggregationSettings(ForecastingAggregationSettings forecastingAggregationSettings)
        {
            return new SForecastingAggregationSettings
            {
                CalendarId = forecastingAggregationSettings.CalendarId,
                Relationship = _relationshipReferenceConverter.ToSerializationModel(forecastingAggregationSettings.Relationship),
                AggregationLevels = EnumTypeHelper.ConvertByName<SForecastingGranularityViewModel>(forecastingAggregationSettings.Granularity),
            };
        }

        // The calendar id is read first but passed second, because the
        // ForecastingAggregationSettings constructor takes the relationship before the calendar
        // id. This differs from the field order of the serialized object.
        private ForecastingAggregationSettings ToDomainModelForecastingAggregationSettings(SForecastingAggregationSettings sForecastingAggregationSettings)
        {
            Guid calendarId = sForecastingAggregationSettings.CalendarId;
            return new ForecastingAggregationSettings(
                _relationshipReferenceConverter.ToDomainModel(sForecastingAggregationSettings.Relationship),
                calendarId,
                EnumTypeHelper.ConvertByName<ForecastingGranularity>(sForecastingAggregationSettings.AggregationLevels)
            );
        }

        // Wraps the column converter's ToSerializationModel as a single method taking one local
        // column reference.
        private SColumnReference ToSerializationModelColumn(ILocalColumnReference c) => _columnReferenceConverter.ToSerializationModel(c);
    }
}
