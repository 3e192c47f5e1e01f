/*
 * Converts the state of an initial pass-through step to and from its serialized form. The
 * calculation, lookup, unmap and filter converters go to the shared step base, and this class adds
 * converters for the input schema, data info and column notes. Unlike the mapping step there is no
 * column mapping, so only operation groups, unmap, filter, schema, data info and notes travel with
 * the id and name. Both directions are single expressions with no state beyond the injected
 * converters.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters;

/// <summary>
/// Converts an <see cref="InitialPassThroughStepState"/> to <see cref="SInitialPassThroughStep"/>.
/// </summary>
[SingleInstance(As = new[] { typeof(IInitialPassThroughStepConverter) })]
public class InitialPassThroughStepConverter : StepConverterBase<InitialPassThroughStepState, SInitialPassThroughStep>,
    IInitialPassThroughStepConverter
{

    #region Private Fields
    private readonly IPipelineTableSchemaConverter _pipelineTableSchemaConverter;
    private readonly IStepDataInfoConverter _stepDataInfoConverter;
    private readonly IColumnNoteConverter _columnNoteConverter;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="InitialPassThroughStepConverter"/> class.
    /// </summary>
    public InitialPassThroughStepConverter(
        TransformSettings.ICalculationTransformSettingsConverter calculationTransformSettingsConverter,
        TransformSettings.ILookupTransformSettingsConverter lookupTransformSettingsConverter,
        TransformSettings.IUnmapTransformSettingsConverter unmapTransformSettingsConverter,
        TransformSettings.IFilterSettingsConverter filterSettingsConverter,
        IPipelineTableSchemaConverter pipelineTableSchemaConverter,
        IStepDataInfoConverter stepDataInfoConverter,
        IColumnNoteConverter columnNoteConverter
    ) : base(
        calculationTransformSettingsConverter,
        lookupTransformSettingsConverter,
        unmapTransformSettingsConverter,
        filterSettingsConverter)
    {
        _pipelineTableSchemaConverter = pipelineTableSchemaConverter;
        _stepDataInfoConverter = stepDataInfoConverter;
        _columnNoteConverter = columnNoteConverter;
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToDomainModelWhenNotNull"/>
    protected override InitialPassThroughStepState ToDomainModelWhenNotNull(SInitialPassThroughStep serializationModel)
    {
        // Argument order must follow the InitialPassThroughStepState constructor, which has no
        // mapping settings slot. Calculation and lookup settings come from the serialized
        // operation groups via the base helpers. A schema that is not an
        // IMutablePipelineTableSchema makes the cast throw InvalidCastException.
        return new InitialPassThroughStepState(
            serializationModel.Id,
            serializationModel.Name,
            CalculationTransformSettingsConverter.ToDomainModel(GetCalculationOperationGroup(serializationModel)),
            LookupTransformSettingsConverter.ToDomainModel(GetLookupOperationGroup(serializationModel)),
            UnmapTransformSettingsConverter.ToDomainModel(serializationModel.Unmap),
            FilterSettingsConverter.ToDomainModel(serializationModel.FilterSettings),
            (IMutablePipelineTableSchema) _pipelineTableSchemaConverter.ToDomainModel(serializationModel.InputSchema),
            _stepDataInfoConverter.ToDomainModel(serializationModel.DataInfo),
            _columnNoteConverter.ToDomainModel(serializationModel.ColumnNotes)
        );
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToSerializationModelWhenNotNull"/>
    protected override SInitialPassThroughStep ToSerializationModelWhenNotNull(InitialPassThroughStepState domainModel)
    {
        // Operation groups are built by the base from the calculation and lookup settings,
        // mirroring the Get helpers used when reading. InputSchema is cast to PipelineTableSchema,
        // so any other non-null implementation throws InvalidCastException here.
        var serializationModel =  new SInitialPassThroughStep
        {
            Id = domainModel.Id,
            Name = domainModel.Name,
            StepOperationGroups = CreateOperationGroups(domainModel),
            Unmap = UnmapTransformSettingsConverter.ToSerializationModel(domainModel.UnmapTransformSettings),
            FilterSettings = FilterSettingsConverter.ToSerializationModel(domainModel.FilterSettings),
            InputSchema = _pipelineTableSchemaConverter.ToSerializationModel((PipelineTableSchema)domainModel.InputSchema),
            DataInfo = _stepDataInfoConverter.ToSerializationModel(domainModel.DataInfo),
            ColumnNotes = _columnNoteConverter.ToSerializationModel(domainModel.ColumnNotes)
        };
        
        return serializationModel;
    }
}
