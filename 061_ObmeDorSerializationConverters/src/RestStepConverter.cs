/*
 * Converts a REST pipeline step between RestStepState and SRestStep. Calculation, lookup, unmap
 * and filter settings use converters passed to StepConverterBase and reached through its members.
 * The table schema, data info, column notes and REST settings use converters kept here.
 * Calculation and lookup settings have no field of their own: they are packed into
 * StepOperationGroups on writing and pulled back out per group on reading, so both directions rely
 * on the base class's grouping helpers agreeing.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.Serialization.Converters.TransformSettings;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IRestStepConverter) })]
    public class RestStepConverter : StepConverterBase<RestStepState, SRestStep>, IRestStepConverter
    {
        // Four converters go to the base constructor and are later used through its properties;
        // the other four are stored in the readonly fields below.
        public RestStepConverter(
            ICalculationTransformSettingsConverter calculationTransformSettingsConverter,
            ILookupTransformSettingsConverter lookupTransformSettingsConverter,
            IUnmapTransformSettingsConverter unmapTransformSettingsConverter,
            IFilterSettingsConverter filterSettingsConverter,
            IPipelineTableSchemaConverter pipelineTableSchemaConverter,
            IStepDataInfoConverter stepDataInfoConverter,
            IColumnNoteConverter columnNoteConverter,
            IRestSettingsConverter restSettingsConverter)
            : base(calculationTransformSettingsConverter, lookupTransformSettingsConverter, unmapTransformSettingsConverter, filterSettingsConverter)
        {
            _pipelineTableSchemaConverter = pipelineTableSchemaConverter;
            _stepDataInfoConverter = stepDataInfoConverter;
            _columnNoteConverter = columnNoteConverter;
            _restSettingsConverter = restSettingsConverter;
        }

        protected override SRestStep ToSerializationModelWhenNotNull(RestStepState domainModel)
        {
            var serializationModel = new SRestStep
            {
                Id = domainModel.Id,
                Name = domainModel.Name,
                StepOperationGroups = CreateOperationGroups(domainModel),
                Unmap = UnmapTransformSettingsConverter.ToSerializationModel(domainModel.UnmapTransformSettings),
                FilterSettings = FilterSettingsConverter.ToSerializationModel(domainModel.FilterSettings),
                InputSchema = _pipelineTableSchemaConverter.ToSerializationModel(domainModel.InputSchema),
                DataInfo = _stepDataInfoConverter.ToSerializationModel(domainModel.DataInfo),
                ColumnNotes = _columnNoteConverter.ToSerializationModel(domainModel.ColumnNotes),
                RestSettings = _restSettingsConverter.ToSerializationModel(domainModel.RestSettings)
            };
            return serializationModel;
        }

        protected override RestStepState ToDomainModelWhenNotNull(SRestStep serializationModel)
        {
            // RestStepState takes its ten arguments by position, with the calculation and lookup
            // settings taken from operation groups ahead of unmap and filter. Any reordering of
            // the converter calls here must match its constructor.
            return new RestStepState(
                serializationModel.Id,
                serializationModel.Name,
                CalculationTransformSettingsConverter.ToDomainModel(GetCalculationOperationGroup(serializationModel)),
                LookupTransformSettingsConverter.ToDomainModel(GetLookupOperationGroup(serializationModel)),
                UnmapTransformSettingsConverter.ToDomainModel(serializationModel.Unmap),
                FilterSettingsConverter.ToDomainModel(serializationModel.FilterSettings),
                _pipelineTableSchemaConverter.ToDomainModel(serializationModel.InputSchema),
                _stepDataInfoConverter.ToDomainModel(serializationModel.DataInfo),
                _columnNoteConverter.ToDomainModel(serializationModel.ColumnNotes),
                _restSettingsConverter.ToDomainModel(serializationModel.RestSettings));
        }

        // Set once in the constructor and read-only afterwards, which suits the single shared
        // instance that Autofac registers.
        private readonly IColumnNoteConverter _columnNoteConverter;
        private readonly IPipelineTableSchemaConverter _pipelineTableSchemaConverter;
        private readonly IStepDataInfoConverter _stepDataInfoConverter;
        private readonly IRestSettingsConverter _restSettingsConverter;
    }
}
