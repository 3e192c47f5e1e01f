/*
 * Converts a classification pipeline step between its domain state (ClassificationStepState) and
 * its serialization model (SClassificationStep), in both directions. Calculation, lookup, unmap
 * and filter settings go through the converters inherited from StepConverterBase. Schema, data
 * info, column notes and classification settings go through the four converters held here. The
 * class is registered with Autofac as one shared instance behind IClassificationStepConverter. Its
 * fields are set only in the constructor, so calls share no per-call state.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.Core.TransformSettings.History;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.Serialization.Converters.TransformSettings;

namespace ObmeDor.Serialization.Converters;

[SingleInstance(As = [ typeof(IClassificationStepConverter) ])]
public class ClassificationStepConverter : StepConverterBase<ClassificationStepState, SClassificationStep>, IClassificationStepConverter
{
	/// <summary>
	/// Converters for the step parts this class handles itself; the first four constructor
	/// arguments are passed to the base class instead.
	/// </summary>
	private IPipelineTableSchemaConverter	  pipelineTableSchemaConverter;
	private IStepDataInfoConverter			  stepDataInfoConverter;
	private IColumnNoteConverter			  columnNoteConverter;
	private IClassificationSettingsConverter  classificationSettingsConverter;

	public ClassificationStepConverter(ICalculationTransformSettingsConverter		calculationTransformSettingsConverter, 
									   ILookupTransformSettingsConverter			lookupTransformSettingsConverter, 
									   IUnmapTransformSettingsConverter				unmapTransformSettingsConverter, 
									   IFilterSettingsConverter						filterSettingsConverter,
									   IPipelineTableSchemaConverter				pipelineTableSchemaConverter,
									   IStepDataInfoConverter						stepDataInfoConverter,
									   IColumnNoteConverter							columnNoteConverter,
									   IClassificationSettingsConverter				classificationSettingsConverter)
	: base(calculationTransformSettingsConverter, lookupTransformSettingsConverter, unmapTransformSettingsConverter, filterSettingsConverter)
	{
		this.pipelineTableSchemaConverter	  = pipelineTableSchemaConverter;
		this.stepDataInfoConverter			  = stepDataInfoConverter;
		this.columnNoteConverter			  = columnNoteConverter;
		this.classificationSettingsConverter  = classificationSettingsConverter;
	}

	protected override SClassificationStep ToSerializationModelWhenNotNull(ClassificationStepState domainModel)
	{
		var serializationModel = new SClassificationStep
		{
			Id = domainModel.Id,
			Name = domainModel.Name,
			StepOperationGroups = CreateOperationGroups(domainModel),
			Unmap = UnmapTransformSettingsConverter.ToSerializationModel(domainModel.UnmapTransformSettings),
			FilterSettings = FilterSettingsConverter.ToSerializationModel(domainModel.FilterSettings),
			InputSchema = pipelineTableSchemaConverter.ToSerializationModel((PipelineTableSchema)domainModel.InputSchema),
			DataInfo = stepDataInfoConverter.ToSerializationModel(domainModel.DataInfo),
			ColumnNotes = columnNoteConverter.ToSerializationModel(domainModel.ColumnNotes),
			ClassificationSettings = classificationSettingsConverter.ToSerializationModel(domainModel.ClassificationSettings)
		};

		return serializationModel;
	}

	protected override ClassificationStepState ToDomainModelWhenNotNull(SClassificationStep serializationModel)
	{
		// Arguments are positional and follow the ClassificationStepState constructor order.
		// Calculation and lookup settings are first pulled out of StepOperationGroups by
		// GetCalculationOperationGroup and GetLookupOperationGroup, then converted.
		var domainModel = new ClassificationStepState(serializationModel.Id,
													  serializationModel.Name,
													  CalculationTransformSettingsConverter.ToDomainModel(GetCalculationOperationGroup(serializationModel)),
													  LookupTransformSettingsConverter.ToDomainModel(GetLookupOperationGroup(serializationModel)),
													  UnmapTransformSettingsConverter.ToDomainModel(serializationModel.Unmap),
													  FilterSettingsConverter.ToDomainModel(serializationModel.FilterSettings),
													  (IMutablePipelineTableSchema)pipelineTableSchemaConverter.ToDomainModel(serializationModel.InputSchema),
													  stepDataInfoConverter.ToDomainModel(serializationModel.DataInfo),
													  columnNoteConverter.ToDomainModel(serializationModel.ColumnNotes),
													  classificationSettingsConverter.ToDomainModel(serializationModel.ClassificationSettings));

		return domainModel;
	}
}
