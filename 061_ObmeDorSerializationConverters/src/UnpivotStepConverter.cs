/*
 * Converts an unpivot pipeline step between its domain state and its serialized form. The
 * calculation, lookup, unmap and filter converters and the operation group helpers come from the
 * base StepConverterBase. This class adds converters for the unpivot settings, input schema, data
 * info and column notes, all set once in the constructor. Reading pulls calculation and lookup
 * settings out of the serialized operation groups, and writing rebuilds those groups with
 * CreateOperationGroups.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.TransformSettings;

namespace ObmeDor.Serialization.Converters {
    /// <summary>
    /// An implementation of <see cref="IUnpivotStepConverter"/>.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IUnpivotStepConverter) })]
    public class UnpivotStepConverter : StepConverterBase<UnpivotStepState, SUnpivotStep>, IUnpivotStepConverter {
        // Converts UnpivotSettings. Unlike the union step's settings converter, it is given no
        // step Id.
        private readonly IUnpivotSettingsConverter unpivotSettingsConverter;
        private readonly IPipelineTableSchemaConverter pipelineTableSchemaConverter;
        private readonly IStepDataInfoConverter stepDataInfoConverter;
        private readonly IColumnNoteConverter columnNoteConverter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public UnpivotStepConverter(
            IUnpivotSettingsConverter unpivotSettingsConverter,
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
            this.unpivotSettingsConverter = unpivotSettingsConverter;
            this.pipelineTableSchemaConverter = pipelineTableSchemaConverter;
            this.stepDataInfoConverter = stepDataInfoConverter;
            this.columnNoteConverter = columnNoteConverter;
        }

        /// <summary>
        /// Converts a serializationModel to domain model when not null.
        /// </summary>
        protected override UnpivotStepState ToDomainModelWhenNotNull(SUnpivotStep serializationModel) {
            // Unlike the union step, a missing UnpivotSettings gets no default here and goes
            // straight to the converter. Arguments are positional in the UnpivotStepState
            // constructor order. The schema cast throws InvalidCastException if the converter
            // returns a schema that is not an IMutablePipelineTableSchema.
            return new UnpivotStepState(
                serializationModel.Id,
                serializationModel.Name,
                unpivotSettingsConverter.ToDomainModel(serializationModel.UnpivotSettings),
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
        protected override SUnpivotStep ToSerializationModelWhenNotNull(UnpivotStepState domainModel) {
            // The settings, unmap, filter, schema, data info and column notes are each written
            // through their own converter. The base CreateOperationGroups packs the calculation
            // and lookup parts into StepOperationGroups, so reading them back depends on the base
            // Get...OperationGroup helpers finding the same groups.
            return new SUnpivotStep {
                Id = domainModel.Id,
                Name = domainModel.Name,
                UnpivotSettings = unpivotSettingsConverter.ToSerializationModel(domainModel.UnpivotSettings),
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
