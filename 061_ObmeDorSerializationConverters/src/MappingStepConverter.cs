/*
 * Converts a mapping pipeline step between MappingStepState and SMappingStep. It extends
 * StepConverterBase, which owns the calculation, lookup, unmap and filter converters, and adds
 * converters for column mapping, input schema, data info and column notes. Going out, the
 * calculation and lookup settings are packed together into StepOperationGroups by
 * CreateOperationGroups. Coming back, GetCalculationOperationGroup and GetLookupOperationGroup
 * take them out again. So those helpers must agree on the group layout, or the settings will not
 * survive a round trip.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Serialization.Converters.TransformSettings;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IMappingStepConverter) })]
    public class MappingStepConverter :
        StepConverterBase<MappingStepState, SMappingStep>,
        IMappingStepConverter
    {
        private IColumnMappingTransformSettingsConverter columnMappingTransformSettingsConverter;
        private IPipelineTableSchemaConverter pipelineTableSchemaConverter;
        private IStepDataInfoConverter stepDataInfoConverter;
        private IColumnNoteConverter columnNoteConverter;
        
        // Four converters are forwarded to the base constructor and exposed through its
        // properties. The other four are kept in this class's own fields.
        public MappingStepConverter(
            ICalculationTransformSettingsConverter calculationTransformSettingsConverter,
            ILookupTransformSettingsConverter lookupTransformSettingsConverter,
            IUnmapTransformSettingsConverter unmapTransformSettingsConverter,
            IColumnMappingTransformSettingsConverter columnMappingTransformSettingsConverter,
            IFilterSettingsConverter filterSettingsConverter,
            IPipelineTableSchemaConverter pipelineTableSchemaConverter,
            IStepDataInfoConverter stepDataInfoConverter,
            IColumnNoteConverter columnNoteConverter
            ) : base(
                calculationTransformSettingsConverter,
                lookupTransformSettingsConverter,
                unmapTransformSettingsConverter,
                filterSettingsConverter
            )
        {
            this.columnMappingTransformSettingsConverter = columnMappingTransformSettingsConverter;
            this.pipelineTableSchemaConverter = pipelineTableSchemaConverter;
            this.stepDataInfoConverter = stepDataInfoConverter;
            this.columnNoteConverter = columnNoteConverter;
        }

        // Id and Name are copied as they are, while every other member goes through its own
        // converter.
        protected override MappingStepState ToDomainModelWhenNotNull(SMappingStep serializationModel)
        {
            return new MappingStepState(
                id: serializationModel.Id,
                name: serializationModel.Name,
                columnMappingTransformSettings: columnMappingTransformSettingsConverter.ToDomainModel(serializationModel.ColumnMapping),
                calculationTransformSettings: CalculationTransformSettingsConverter.ToDomainModel(GetCalculationOperationGroup(serializationModel)),
                lookupTransformSettings: LookupTransformSettingsConverter.ToDomainModel(GetLookupOperationGroup(serializationModel)),
                unmapTransformSettings: UnmapTransformSettingsConverter.ToDomainModel(serializationModel.Unmap),      
                filterSettings: FilterSettingsConverter.ToDomainModel(serializationModel.FilterSettings),  
                inputSchema: (IMutablePipelineTableSchema)pipelineTableSchemaConverter.ToDomainModel(serializationModel.InputSchema),      
                dataInfo: stepDataInfoConverter.ToDomainModel(serializationModel.DataInfo),
                columnNotes: columnNoteConverter.ToDomainModel(serializationModel.ColumnNotes)
            );
        }

        protected override SMappingStep ToSerializationModelWhenNotNull(MappingStepState domainModel)
        {
            var serializationModel = new SMappingStep
            {
                Id = domainModel.Id,
                Name = domainModel.Name,
                ColumnMapping = columnMappingTransformSettingsConverter.ToSerializationModel(domainModel.MappingSettings),
                StepOperationGroups = CreateOperationGroups(domainModel),
                Unmap = UnmapTransformSettingsConverter.ToSerializationModel(domainModel.UnmapTransformSettings),
                FilterSettings = FilterSettingsConverter.ToSerializationModel(domainModel.FilterSettings),
                InputSchema = pipelineTableSchemaConverter.ToSerializationModel((PipelineTableSchema)domainModel.InputSchema),
                DataInfo = stepDataInfoConverter.ToSerializationModel(domainModel.DataInfo),
                ColumnNotes = columnNoteConverter.ToSerializationModel(domainModel.ColumnNotes),
            };
            return serializationModel;
        }
    }
}
