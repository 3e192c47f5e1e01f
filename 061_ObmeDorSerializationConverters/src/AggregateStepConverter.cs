/*
 * Converts an aggregate pipeline step between its domain state and its serialization model, field
 * by field in both directions. The calculation, lookup, unmap and filter settings go through
 * converters held by StepConverterBase. The aggregate settings, input schema, data info and column
 * notes use the four converters stored here. Calculation and lookup settings live inside
 * StepOperationGroups: reading pulls each group out with the base helpers, and writing rebuilds
 * the groups with CreateOperationGroups.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Serialization.Converters.TransformSettings;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
	/// <summary>
	/// Autofac registers one shared instance, resolved through IAggregateStepConverter, so the
	/// class keeps nothing per call beyond its injected converters.
	/// </summary>
	[SingleInstance( As = new[] { typeof( IAggregateStepConverter ) } )]
	public class AggregateStepConverter : StepConverterBase<AggregateStepState, SAggregateStep>, IAggregateStepConverter
	{
		private readonly IAggregateSettingsConverter m_AggregateSettingsConverter;
		private readonly IPipelineTableSchemaConverter m_PipelineTableSchemaConverter;
		private readonly IStepDataInfoConverter m_StepDataInfoConverter;
		private readonly IColumnNoteConverter m_ColumnNoteConverter;

		// Four of the eight converters go to the base class and are reached through its
		// properties; the other four are kept in the fields below.
		public AggregateStepConverter(
			IAggregateSettingsConverter aggregateSettingsConverter,
			ICalculationTransformSettingsConverter calculationTransformSettingsConverter,
			ILookupTransformSettingsConverter lookupTransformSettingsConverter,
			IUnmapTransformSettingsConverter unmapTransformSettingsConverter,
			IFilterSettingsConverter filterSettingsConverter,
			IPipelineTableSchemaConverter pipelineTableSchemaConverter,
			IStepDataInfoConverter stepDataInfoConverter,
			IColumnNoteConverter columnNoteConverter
		) : base( calculationTransformSettingsConverter, lookupTransformSettingsConverter, unmapTransformSettingsConverter, filterSettingsConverter )
		{
			m_AggregateSettingsConverter = aggregateSettingsConverter;
			m_PipelineTableSchemaConverter = pipelineTableSchemaConverter;
			m_StepDataInfoConverter = stepDataInfoConverter;
			m_ColumnNoteConverter = columnNoteConverter;
		}

		// The input schema cast throws InvalidCastException if the schema converter returns an
		// object that does not implement IMutablePipelineTableSchema.
		protected override AggregateStepState ToDomainModelWhenNotNull( SAggregateStep serializationModel ) =>
			new(
				serializationModel.Id,
				serializationModel.Name,
				m_AggregateSettingsConverter.ToDomainModel( serializationModel.AggregateSettings ),
				CalculationTransformSettingsConverter.ToDomainModel( GetCalculationOperationGroup( serializationModel ) ),
				LookupTransformSettingsConverter.ToDomainModel( GetLookupOperationGroup( serializationModel ) ),
				UnmapTransformSettingsConverter.ToDomainModel( serializationModel.Unmap ),
				FilterSettingsConverter.ToDomainModel( serializationModel.FilterSettings ),
				(IMutablePipelineTableSchema)m_PipelineTableSchemaConverter.ToDomainModel( serializationModel.InputSchema ),
				m_StepDataInfoConverter.ToDomainModel( serializationModel.DataInfo ),
				m_ColumnNoteConverter.ToDomainModel( serializationModel.ColumnNotes )
			);

		// This mirrors the read path. Here the input schema must be a PipelineTableSchema at
		// runtime, or the cast throws InvalidCastException.
		protected override SAggregateStep ToSerializationModelWhenNotNull( AggregateStepState domainModel ) =>
			new()
			{
				Id = domainModel.Id,
				Name = domainModel.Name,
				AggregateSettings = m_AggregateSettingsConverter.ToSerializationModel( domainModel.AggregateSettings ),
				StepOperationGroups = CreateOperationGroups( domainModel ),
				Unmap = UnmapTransformSettingsConverter.ToSerializationModel( domainModel.UnmapTransformSettings ),
				FilterSettings = FilterSettingsConverter.ToSerializationModel( domainModel.FilterSettings ),
				InputSchema = m_PipelineTableSchemaConverter.ToSerializationModel( (PipelineTableSchema)domainModel.InputSchema ),
				DataInfo = m_StepDataInfoConverter.ToSerializationModel( domainModel.DataInfo ),
				ColumnNotes = m_ColumnNoteConverter.ToSerializationModel( domainModel.ColumnNotes )
			};
	}
}
