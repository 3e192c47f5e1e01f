/*
 * Converts a common output step between its domain state and its serialized form. Id and Name are
 * copied as they are. Input schema, data info, column notes and output settings are each handed to
 * their own converter, so this class only assembles the parts. The four transform settings
 * converters are accepted only to be passed to the base class; neither conversion method here uses
 * them. One shared instance is registered under its interface.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Serialization.Converters.TransformSettings;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    [SingleInstance(As = new[] { typeof(ICommonOutputStepConverter) })]
    public class CommonOutputStepConverter : StepConverterBase<
            CommonOutputStepState,
            SCommonOutputStep>,

        ICommonOutputStepConverter
    {
        // Converts the step's input table schema; when loading, its domain result is cast to the
        // mutable schema interface.
        private readonly IPipelineTableSchemaConverter pipelineTableSchemaConverter;
        private readonly IStepDataInfoConverter stepDataInfoConverter;
        private readonly IColumnNoteConverter columnNoteConverter;
        // Handles CdmSettings, which hold the step's column mappings and template reference.
        private readonly ICommonOutputSettingsConverter commonOutputSettingsConverter;

        public CommonOutputStepConverter(
            ICalculationTransformSettingsConverter calculationTransformSettingsConverter,
            ILookupTransformSettingsConverter lookupTransformSettingsConverter,
            IUnmapTransformSettingsConverter unmapTransformSettingsConverter,
            IFilterSettingsConverter filterSettingsConverter,
            IPipelineTableSchemaConverter pipelineTableSchemaConverter,
            IStepDataInfoConverter stepDataInfoConverter,
            IColumnNoteConverter columnNoteConverter,
            ICommonOutputSettingsConverter commonOutputSettingsConverter
        ) : base(
            calculationTransformSettingsConverter, lookupTransformSettingsConverter, unmapTransformSettingsConverter, filterSettingsConverter
        )
        {
            this.pipelineTableSchemaConverter = pipelineTableSchemaConverter;
            this.stepDataInfoConverter = stepDataInfoConverter;
            this.columnNoteConverter = columnNoteConverter;
            this.commonOutputSettingsConverter = commonOutputSettingsConverter;
        }


        protected override SCommonOutputStep ToSerializationModelWhenNotNull(CommonOutputStepState domainModel)
        {

            return new SCommonOutputStep
            {
                Id = domainModel.Id,
                Name = domainModel.Name,
                InputSchema = pipelineTableSchemaConverter.ToSerializationModel(domainModel.InputSchema),
                DataInfo = stepDataInfoConverter.ToSerializationModel(domainModel.DataInfo),
                ColumnNotes = columnNoteConverter.ToSerializationModel(domainModel.ColumnNotes),
                CdmSettings = commonOutputSettingsConverter.ToSerializationModel(domainModel.CommonOutputTransformSettings)

            };
        }

        protected override CommonOutputStepState ToDomainModelWhenNotNull(SCommonOutputStep serializationModel)
        {
            // Arguments follow the constructor order of the step state: id, name, input schema,
            // data info, column notes, output settings. The explicit cast throws
            // InvalidCastException if the schema converter returns an object that does not
            // implement IMutablePipelineTableSchema; a null result passes through the cast as
            // null.
            return new CommonOutputStepState(serializationModel.Id, serializationModel.Name, (IMutablePipelineTableSchema)pipelineTableSchemaConverter.ToDomainModel(serializationModel.InputSchema), stepDataInfoConverter.ToDomainModel(serializationModel.DataInfo), columnNoteConverter.ToDomainModel(serializationModel.ColumnNotes), commonOutputSettingsConverter.ToDomainModel(serializationModel.CdmSettings));
        }


    }
}
