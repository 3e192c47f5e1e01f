/*
 * Converts a history pipeline step between HistoryStepState and SHistoryStep in both directions.
 * Calculation, lookup, unmap and filter settings go through the converters inherited from
 * StepConverterBase. Schema, data info, column notes, history settings and history reporting
 * settings go through the five converters held here. The history table id is carried as a plain
 * string. The class is registered as one shared Autofac instance, and its fields are set only in
 * the constructor.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.Core.TransformSettings.History;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.Serialization.Converters.TransformSettings;
using ObmeDor.SqlGraph;

namespace ObmeDor.Serialization.Converters;

[SingleInstance(As = [ typeof(IHistoryStepConverter) ])]
public class HistoryStepConverter : StepConverterBase<HistoryStepState, SHistoryStep>, IHistoryStepConverter
{
	/// <summary>
	/// Converters for the step parts this class handles itself; the first four constructor
	/// arguments are passed to the base class instead.
	/// </summary>
	private IPipelineTableSchemaConverter  pipelineTableSchemaConverter;
	private IStepDataInfoConverter		   stepDataInfoConverter;
	private IColumnNoteConverter		   columnNoteConverter;
	private IHistorySettingsConverter	   historySettingsConverter;
	private IHistoryReportingSettingsConverter reportingSettingsConverter;

	public HistoryStepConverter(ICalculationTransformSettingsConverter	calculationTransformSettingsConverter, 
								ILookupTransformSettingsConverter		lookupTransformSettingsConverter, 
								IUnmapTransformSettingsConverter		unmapTransformSettingsConverter, 
								IFilterSettingsConverter				filterSettingsConverter,
								IPipelineTableSchemaConverter			pipelineTableSchemaConverter,
								IStepDataInfoConverter					stepDataInfoConverter,
								IColumnNoteConverter					columnNoteConverter,
								IHistorySettingsConverter				historySettingsConverter,
								IHistoryReportingSettingsConverter      reportingSettingsConverter)
	: base(calculationTransformSettingsConverter, lookupTransformSettingsConverter, unmapTransformSettingsConverter, filterSettingsConverter)
	{
		this.pipelineTableSchemaConverter =	  pipelineTableSchemaConverter;
		this.stepDataInfoConverter		 =	  stepDataInfoConverter;
		this.columnNoteConverter		 =	  columnNoteConverter;
		this.historySettingsConverter		 =	  historySettingsConverter;
		this.reportingSettingsConverter  =	  reportingSettingsConverter;
	}

	protected override SHistoryStep ToSerializationModelWhenNotNull(HistoryStepState domainModel)
	{
		var serializationModel = new SHistoryStep
		{
			Id = domainModel.Id,
			Name = domainModel.Name,
			HistorySettings = historySettingsConverter.ToSerializationModel(domainModel.HistorySettings),
			HistoryReportingSettings = reportingSettingsConverter.ToSerializationModel(domainModel.ReportingSettings),
			StepOperationGroups = CreateOperationGroups(domainModel),
			Unmap = UnmapTransformSettingsConverter.ToSerializationModel(domainModel.UnmapTransformSettings),
			FilterSettings = FilterSettingsConverter.ToSerializationModel(domainModel.FilterSettings),
			InputSchema = pipelineTableSchemaConverter.ToSerializationModel((PipelineTableSchema)domainModel.InputSchema),
			DataInfo = stepDataInfoConverter.ToSerializationModel(domainModel.DataInfo),
			ColumnNotes = columnNoteConverter.ToSerializationModel(domainModel.ColumnNotes),
			HistoryTableId = domainModel.HistoryTableId.PhysicalName
		};

		return serializationModel;
	}

	protected override HistoryStepState ToDomainModelWhenNotNull(SHistoryStep serializationModel)
	{
		// Arguments are positional and follow the HistoryStepState constructor order, with history
		// and reporting settings before the transform settings. Calculation and lookup groups are
		// pulled out of StepOperationGroups before conversion. The schema cast throws
		// InvalidCastException if the returned schema does not implement
		// IMutablePipelineTableSchema. The last argument builds a HistoryTableId from the stored
		// physical name string.
		var domainModel = new HistoryStepState(serializationModel.Id,
											   serializationModel.Name,
											   historySettingsConverter.ToDomainModel(serializationModel.HistorySettings),
											   reportingSettingsConverter.ToDomainModel(serializationModel.HistoryReportingSettings),
											   CalculationTransformSettingsConverter.ToDomainModel(GetCalculationOperationGroup(serializationModel)),
											   LookupTransformSettingsConverter.ToDomainModel(GetLookupOperationGroup(serializationModel)),
											   UnmapTransformSettingsConverter.ToDomainModel(serializationModel.Unmap),
											   FilterSettingsConverter.ToDomainModel(serializationModel.FilterSettings),
											   (IMutablePipelineTableSchema)pipelineTableSchemaConverter.ToDomainModel(serializationModel.InputSchema),
											   stepDataInfoConverter.ToDomainModel(serializationModel.DataInfo),
											   columnNoteConverter.ToDomainModel(serializationModel.ColumnNotes),
											   new HistoryTableId(serializationModel.HistoryTableId));

		return domainModel;
	}
}
