/*
 * Converts calculation settings between the domain model and the serialization model, in both
 * directions, for three kinds of calculation: SQL expression, time-zone conversion and template.
 * Each direction calls Match on the incoming object and hands the value to the private overload
 * written for that kind. Each overload builds the target object field by field and passes most
 * fields to one of the injected converters. The shared fields are id, name, status, detected data
 * type, overridden data type, analytics flag and parent column, and all three kinds map them the
 * same way. Only the fields that belong to one kind differ between the overloads.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using OneOf;
using GarmeFen.Core;
using ObmeDor.CalculationTemplates;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters.Core
{
    /// <summary>
    /// Registered once and exposed as ICalculationSettingsConverter. Its only state is the readonly
    /// converters set in the constructor, so all callers share the one instance.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICalculationSettingsConverter) })]
    public class CalculationSettingsConverter : ReferenceTypeConverter<ICalculationSettings, SCalculation>,
        ICalculationSettingsConverter
    {
        // Each field converts one kind of sub-value. Both directions use the same fields, so a
        // change to one sub-format reaches save and load together.
        private readonly IPersistedPipelineReferenceConverter _persistedPipelineReferenceConverter;
        private readonly IColumnIdConverter _columnIdConverter;
        private readonly IColumnDataTypeConverter _columnDataTypeConverter;
        private readonly IDatabaseObjectNameConverter _databaseObjectNameConverter;
        private readonly ICalculationStatusConverter _calculationStatusConverter;
        private readonly ILocalColumnReferenceConverter _localColumnReferenceConverter;
        private readonly ICalculationTimeZoneSourceConverter _calculationTimeZoneSourceConverter;
        private readonly ICalculationTemplateSettingConverter _calculationTemplateSettingConverter;

        public CalculationSettingsConverter(IPersistedPipelineReferenceConverter persistedPipelineReferenceConverter,
            IColumnIdConverter columnIdConverter,
            IColumnDataTypeConverter columnDataTypeConverter,
            IDatabaseObjectNameConverter databaseObjectNameConverter,
            ICalculationStatusConverter calculationStatusConverter,
            ILocalColumnReferenceConverter columnReferenceConverter,
            ICalculationTimeZoneSourceConverter calculationTimeZoneSourceConverter,
            ICalculationTemplateSettingConverter calculationTemplateSettingConverter)
        {
            _persistedPipelineReferenceConverter = persistedPipelineReferenceConverter;
            _columnIdConverter = columnIdConverter;
            _columnDataTypeConverter = columnDataTypeConverter;
            _databaseObjectNameConverter = databaseObjectNameConverter;
            _calculationStatusConverter = calculationStatusConverter;
            _localColumnReferenceConverter = columnReferenceConverter;
            _calculationTimeZoneSourceConverter = calculationTimeZoneSourceConverter;
            _calculationTemplateSettingConverter = calculationTemplateSettingConverter;
        }

        protected override SCalculation ToSerializationModelWhenNotNull(ICalculationSettings domainModel)
        {
            // Match takes one handler per kind of calculation. Overload resolution picks each
            // ToSerializationModel by its parameter type. If a kind is added to
            // ICalculationSettings, a new private overload is needed here before this compiles.
            return domainModel.Match(ToSerializationModel, ToSerializationModel, ToSerializationModel);
        }

        private SCalculation ToSerializationModel(SqlExpressionCalculationSettings domainModel)
        {
            // DataType is filled from DataTypeOverride, while DetectedDataType is kept in its own
            // field. Dependencies are converted eagerly with ToList, so a converter failure
            // surfaces here and not later during serialization.
            var result = new SSqlExpressionCalculation
            {
                Id = _columnIdConverter.ToSerializationModel(domainModel.OutputColumnId),
                Expression = domainModel.Expression,
                DetectedDataType = _columnDataTypeConverter.ToSerializationModel(domainModel.DetectedDataType),
                Name = _databaseObjectNameConverter.ToSerializationModel(domainModel.Name),
                DataType = _columnDataTypeConverter.ToSerializationModel(domainModel.DataTypeOverride),
                AnalyticsPopulated = domainModel.AnalyticsPopulated,
                Status = _calculationStatusConverter.ToSerializationModel(domainModel.Status),
                Dependencies = domainModel.Dependencies.Select(d => _persistedPipelineReferenceConverter.ToSerializationModel(d)).ToList(),
                CalculationType = EnumTypeHelper.ConvertByName<SCalculationType>(domainModel.CalculationType),
                ParentColumnId = _columnIdConverter.ToSerializationModel(domainModel.ParentColumnId),
                IncrementalOverrideCondition = domainModel.IncrementalOverrideCondition,
                Prompt = domainModel.Prompt
            };

            return result;
        }

        private SCalculation ToSerializationModel(TimeZoneConversionSettings domainModel)
        {
            // The domain target time zone has two cases: a parameter name or a BCL id. The
            // serialization converter takes the three-case form that also includes
            // InputColumnTimeZone. The inner Match widens the value: the first case is cast
            // explicitly and the second is converted implicitly. A target can therefore never be
            // saved as an input-column time zone.
            var result = new STimeZoneConversionCalculation
            {
                Id = _columnIdConverter.ToSerializationModel(domainModel.OutputColumnId),
                DetectedDataType = _columnDataTypeConverter.ToSerializationModel(domainModel.DetectedDataType),
                Name = _databaseObjectNameConverter.ToSerializationModel(domainModel.Name),
                DataType = _columnDataTypeConverter.ToSerializationModel(domainModel.DataTypeOverride),
                AnalyticsPopulated = domainModel.AnalyticsPopulated,
                Status = _calculationStatusConverter.ToSerializationModel(domainModel.Status),
                ParentColumnId = _columnIdConverter.ToSerializationModel(domainModel.ParentColumnId),
                InputColumn = _localColumnReferenceConverter.ToSerializationModel(domainModel.InputColumn),
                SourceTimeZoneId = _calculationTimeZoneSourceConverter.ToSerializationModel(domainModel.SourceTimeZoneId),
                TargetTimeZoneId = _calculationTimeZoneSourceConverter.ToSerializationModel(domainModel.TargetTimeZoneId.Match(x => (OneOf<InputColumnTimeZone, ParameterName, BclTimeZoneId>)x, x => x))
            };

            return result;
        }

        private SCalculation ToSerializationModel(CalculationTemplateSettings domainModel)
        {
            // TemplateId is stored as its raw Value. The load side wraps it again in a new
            // CalculationTemplateId.
            var result = new STemplateCalculation
            {
                Id = _columnIdConverter.ToSerializationModel(domainModel.OutputColumnId),
                DetectedDataType = _columnDataTypeConverter.ToSerializationModel(domainModel.DetectedDataType),
                Name = _databaseObjectNameConverter.ToSerializationModel(domainModel.Name),
                DataType = _columnDataTypeConverter.ToSerializationModel(domainModel.DataTypeOverride),
                AnalyticsPopulated = domainModel.AnalyticsPopulated,
                Status = _calculationStatusConverter.ToSerializationModel(domainModel.Status),
                ParentColumnId = _columnIdConverter.ToSerializationModel(domainModel.ParentColumnId),
                TemplateId = domainModel.TemplateId.Value,
                Settings = domainModel.Settings.Select(_calculationTemplateSettingConverter.ToSerializationModel).ToList()
            };

            return result;
        }

        protected override ICalculationSettings ToDomainModelWhenNotNull(SCalculation serializationModel)
        {
            // The explicit ICalculationSettings type argument lets the three overloads return
            // different concrete types while Match still yields one common result.
            return serializationModel.Match<ICalculationSettings>(ToDomainModel, ToDomainModel, ToDomainModel);
        }

        private SqlExpressionCalculationSettings ToDomainModel(SSqlExpressionCalculation serializationModel)
        {
            // Dependencies go in as a deferred Select, so each reference is converted when the
            // sequence is enumerated, not here. A missing Prompt becomes string.Empty. A null
            // prompt saved earlier therefore loads back as an empty string.
            return new SqlExpressionCalculationSettings(
                _columnIdConverter.ToDomainModel(serializationModel.Id),
                _databaseObjectNameConverter.ToDomainModel(serializationModel.Name),
                serializationModel.Expression,
                serializationModel.Dependencies.Select(d => _persistedPipelineReferenceConverter.ToDomainModel(d)),
                EnumTypeHelper.ConvertByName<CalculationType>(serializationModel.CalculationType),
                _calculationStatusConverter.ToDomainModel(serializationModel.Status),
                _columnDataTypeConverter.ToDomainModel(serializationModel.DetectedDataType),
                _columnDataTypeConverter.ToDomainModel(serializationModel.DataType),
                serializationModel.AnalyticsPopulated,
                _columnIdConverter.ToDomainModel(serializationModel.ParentColumnId),
                serializationModel.IncrementalOverrideCondition,
                serializationModel.Prompt ?? string.Empty);
        }

        private TimeZoneConversionSettings ToDomainModel(STimeZoneConversionCalculation serializationModel)
        {
            // This is the reverse of the widening in the save path. An InputColumnTimeZone target
            // throws ArgumentOutOfRangeException, which stops the whole load. A ParameterName is
            // cast down to the two-case type, and a BclTimeZoneId passes through. The source time
            // zone is not narrowed and keeps all three cases.
            return new TimeZoneConversionSettings(
                _columnIdConverter.ToDomainModel(serializationModel.Id),
                _databaseObjectNameConverter.ToDomainModel(serializationModel.Name),
                _localColumnReferenceConverter.ToDomainModel(serializationModel.InputColumn),
                _calculationTimeZoneSourceConverter.ToDomainModel(serializationModel.SourceTimeZoneId),
                _calculationTimeZoneSourceConverter.ToDomainModel(serializationModel.TargetTimeZoneId)
                    .Match(x => throw new ArgumentOutOfRangeException(), x => (OneOf<ParameterName, BclTimeZoneId>) x, x => x),
                _calculationStatusConverter.ToDomainModel(serializationModel.Status),
                _columnDataTypeConverter.ToDomainModel(serializationModel.DetectedDataType),
                _columnDataTypeConverter.ToDomainModel(serializationModel.DataType),
                serializationModel.AnalyticsPopulated,
                _columnIdConverter.ToDomainModel(serializationModel.ParentColumnId));
        }

        private CalculationTemplateSettings ToDomainModel(STemplateCalculation serializationModel)
        {
            // The settings are converted with ToArray, so every template setting is converted, and
            // any failure raised, while this object is built.
            return new CalculationTemplateSettings(
                _columnIdConverter.ToDomainModel(serializationModel.Id),
                _databaseObjectNameConverter.ToDomainModel(serializationModel.Name),
                new CalculationTemplateId(serializationModel.TemplateId),
                serializationModel.Settings.Select(s => _calculationTemplateSettingConverter.ToDomainModel(s)).ToArray(),
                _calculationStatusConverter.ToDomainModel(serializationModel.Status),
                _columnDataTypeConverter.ToDomainModel(serializationModel.DetectedDataType),
                _columnDataTypeConverter.ToDomainModel(serializationModel.DataType),
                serializationModel.AnalyticsPopulated,
                _columnIdConverter.ToDomainModel(serializationModel.ParentColumnId));
        }
    }
}
