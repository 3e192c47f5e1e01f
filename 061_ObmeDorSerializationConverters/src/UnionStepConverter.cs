/*
 * Converts a union pipeline step between its domain state and its serialized form. The base
 * StepConverterBase supplies the calculation, lookup, unmap and filter converters, along with the
 * helpers that read and build step operation groups. This class adds converters for the union
 * settings, input schema, data info and column notes. On read, the calculation and lookup settings
 * are taken out of the serialized operation groups, and on write CreateOperationGroups builds
 * those groups again.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.TransformSettings;

namespace ObmeDor.Serialization.Converters {
    /// <summary>
    /// An implementation of <see cref="IUnionStepConverter"/>.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IUnionStepConverter) })]
    public class UnionStepConverter : StepConverterBase<UnionStepState, SUnionStep>, IUnionStepConverter {
        // Converts UnionSettings. On read it is the only converter that also receives the step Id.
        private readonly IUnionSettingsConverter unionSettingsConverter;
        private readonly IPipelineTableSchemaConverter pipelineTableSchemaConverter;
        private readonly IStepDataInfoConverter stepDataInfoConverter;
        private readonly IColumnNoteConverter columnNoteConverter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public UnionStepConverter(
            IUnionSettingsConverter unionSettingsConverter,
            ICalculationTransformSettingsConverter calculationTransformSettingsConverter,
            ILookupTransformSettingsConverter lookupTransformSettingsConverter,
            IUnmapTransformSettingsConverter unmapTransformSettingsConverter,
            IFilterSettingsConverter filterSettingsConverter,
            IPipelineTableSchemaConverter pipelineTableSchemaConverter,
            IStepDataInfoConverter stepDataInfoConverter,
            IColumnNoteConverter columnNoteConverter) : base(
                calculationTransformSettingsConverter,
                lookupTransformSettingsConverter,
                unmapTransformSettingsConverter,
                filterSettingsConverter) {
            this.unionSettingsConverter = unionSettingsConverter;
            this.pipelineTableSchemaConverter = pipelineTableSchemaConverter;
            this.stepDataInfoConverter = stepDataInfoConverter;
            this.columnNoteConverter = columnNoteConverter;
        }

        /// <summary>
        /// Converts a serializationModel to domain model when not null.
        /// </summary>
        protected override UnionStepState ToDomainModelWhenNotNull(SUnionStep serializationModel) {
            // A serialized step with no UnionSettings gets a default UnionSettings here instead of
            // null reaching the converter. On write the converter is always called, so that
            // default is written back as well.
            var unionSettings = serializationModel.UnionSettings == null ?
                               new UnionSettings() :
                               unionSettingsConverter.ToDomainModel(serializationModel.Id, serializationModel.UnionSettings);

            // Arguments are positional and must match the UnionStepState constructor: id, name,
            // union settings, calculation, lookup, unmap, filter, input schema, data info, then
            // column notes. The cast throws InvalidCastException if the schema converter returns a
            // schema that is not an IMutablePipelineTableSchema. A null result passes through the
            // cast.
            return new UnionStepState(
                serializationModel.Id,
                serializationModel.Name,
                unionSettings,
                CalculationTransformSettingsConverter.ToDomainModel(GetCalculationOperationGroup(serializationModel)),
                LookupTransformSettingsConverter.ToDomainModel(GetLookupOperationGroup(serializationModel)),
                UnmapTransformSettingsConverter.ToDomainModel(serializationModel.Unmap),
                FilterSettingsConverter.ToDomainModel(serializationModel.FilterSettings),
                (IMutablePipelineTableSchema)pipelineTableSchemaConverter.ToDomainModel(serializationModel.InputSchema),
                stepDataInfoConverter.ToDomainModel(serializationModel.DataInfo),
                columnNoteConverter.ToDomainModel(serializationModel.ColumnNotes));
        }

        /// <summary>
        /// Converts a domainModel to serialization model when not null.
        /// </summary>
        protected override SUnionStep ToSerializationModelWhenNotNull(UnionStepState domainModel) {
            return new SUnionStep {
                Id = domainModel.Id,
                Name = domainModel.Name,
                UnionSettings = unionSettingsConverter.ToSerializationModel(domainModel.UnionSettings),
                StepOperationGroups = CreateOperationGroups(domainModel),
                Unmap = UnmapTransformSettingsConverter.ToSerializationModel(domainModel.UnmapTransformSettings),
                FilterSettings = FilterSettingsConverter.ToSerializationModel(domainModel.FilterSettings),
                InputSchema = pipelineTableSchemaConverter.ToSerializationModel(domainModel.InputSchema),
                DataInfo = stepDataInfoConverter.ToSerializationModel(domainModel.DataInfo),
                ColumnNotes = columnNoteConverter.ToSerializationModel(domainModel.ColumnNotes)
            };
        }
    }
}
