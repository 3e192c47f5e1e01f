/*
 * Converts the state of an initial mapping step to and from its serialized form by splitting the
 * work among injected converters. The calculation, lookup, unmap and filter converters go to the
 * shared step base, which also supplies the helpers that pack calculation and lookup settings into
 * StepOperationGroups and read them back. This class adds the column mapping, input schema, data
 * info and column notes converters. Each direction builds its result in one expression, so no
 * state is kept between calls and the one shared instance holds only the converters.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters;

/// <summary>
/// Converts an <see cref="InitialMappingStepState"/> to <see cref="SInitialMappingStep"/>.
/// </summary>
[SingleInstance(As = new[] { typeof(IInitialMappingStepConverter) })]
public class InitialMappingStepConverter : StepConverterBase<InitialMappingStepState, SInitialMappingStep>,
    IInitialMappingStepConverter
{

    #region Private Fields
    // Held here rather than passed to the base because the column mapping belongs to this step;
    // the pass-through step converter takes no such converter.
    private readonly TransformSettings.IColumnMappingTransformSettingsConverter _columnMappingTransformSettingsConverter;
    private readonly IPipelineTableSchemaConverter _pipelineTableSchemaConverter;
    private readonly IStepDataInfoConverter _stepDataInfoConverter;
    private readonly IColumnNoteConverter _columnNoteConverter;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="InitialMappingStepConverter"/> class.
    /// </summary>
    public InitialMappingStepConverter(
        TransformSettings.ICalculationTransformSettingsConverter calculationTransformSettingsConverter,
        TransformSettings.ILookupTransformSettingsConverter lookupTransformSettingsConverter,
        TransformSettings.IUnmapTransformSettingsConverter unmapTransformSettingsConverter,
        TransformSettings.IColumnMappingTransformSettingsConverter columnMappingTransformSettingsConverter,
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
        _columnMappingTransformSettingsConverter = columnMappingTransformSettingsConverter;
        _pipelineTableSchemaConverter = pipelineTableSchemaConverter;
        _stepDataInfoConverter = stepDataInfoConverter;
        _columnNoteConverter = columnNoteConverter;
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToDomainModelWhenNotNull"/>
    protected override InitialMappingStepState ToDomainModelWhenNotNull(SInitialMappingStep serializationModel)
    {
        // Calculation and lookup settings are taken from the serialized step by the base helpers
        // GetCalculationOperationGroup and GetLookupOperationGroup, since serialization stores
        // them together in StepOperationGroups. Arguments are positional and must follow the
        // InitialMappingStepState constructor's order. The schema result is cast to
        // IMutablePipelineTableSchema: if the schema converter returns another implementation the
        // cast throws InvalidCastException, while null passes through.
        return new InitialMappingStepState(
            serializationModel.Id,
            serializationModel.Name,
            _columnMappingTransformSettingsConverter.ToDomainModel(serializationModel.ColumnMapping),
            CalculationTransformSettingsConverter.ToDomainModel(GetCalculationOperationGroup(serializationModel)),
            LookupTransformSettingsConverter.ToDomainModel(GetLookupOperationGroup(serializationModel)),
            UnmapTransformSettingsConverter.ToDomainModel(serializationModel.Unmap),
            FilterSettingsConverter.ToDomainModel(serializationModel.FilterSettings),
            (IMutablePipelineTableSchema)_pipelineTableSchemaConverter.ToDomainModel(serializationModel.InputSchema),
            _stepDataInfoConverter.ToDomainModel(serializationModel.DataInfo),
            _columnNoteConverter.ToDomainModel(serializationModel.ColumnNotes)
        );
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToSerializationModelWhenNotNull"/>
    protected override SInitialMappingStep ToSerializationModelWhenNotNull(InitialMappingStepState domainModel)
    {
        // CreateOperationGroups from the base packs the calculation and lookup settings into
        // StepOperationGroups, the counterpart of the two Get helpers used on the way back.
        // InputSchema must be a PipelineTableSchema or null; any other implementation makes the
        // cast throw InvalidCastException before the object is built.
        var serializationModel =  new SInitialMappingStep
        {
            Id = domainModel.Id,
            Name = domainModel.Name,
            ColumnMapping = _columnMappingTransformSettingsConverter.ToSerializationModel(domainModel.MappingSettings),
            StepOperationGroups = CreateOperationGroups(domainModel),
            Unmap = UnmapTransformSettingsConverter.ToSerializationModel(domainModel.UnmapTransformSettings),
            FilterSettings = FilterSettingsConverter.ToSerializationModel(domainModel.FilterSettings),
            InputSchema = _pipelineTableSchemaConverter.ToSerializationModel((PipelineTableSchema)domainModel.InputSchema),
            DataInfo = _stepDataInfoConverter.ToSerializationModel(domainModel.DataInfo),
            ColumnNotes = _columnNoteConverter.ToSerializationModel(domainModel.ColumnNotes),
        };
        
        return serializationModel;
    }
}
