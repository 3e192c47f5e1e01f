/*
 * Converts one aggregation column setting between the domain and serialization models. The setting
 * is an output column id, an aggregation kind and update options, and the id and options are
 * delegated to injected converters.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
	[SingleInstance( As = new[] { typeof( IAggregationConverter ) } )]
	public class AggregationConverter : ReferenceTypeConverter<AggregationColumnSettings, SAggregation>, IAggregationConverter
	{
		private readonly IColumnIdConverter m_ColumnIdConverter;
		private readonly IColumnUpdateOptionsConverter m_ColumnUpdateOptionsConverter;

		public AggregationConverter( IColumnIdConverter columnIdConverter, IColumnUpdateOptionsConverter columnUpdateOptionsConverter )
		{
			m_ColumnIdConverter = columnIdConverter;
			m_ColumnUpdateOptionsConverter = columnUpdateOptionsConverter;
		}

		// The aggregation enum is carried across with ConvertByText, and the domain OutputColumnId
		// is stored under the serialized name ColumnId.
		protected override SAggregation ToSerializationModelWhenNotNull( AggregationColumnSettings domainModel ) =>
			new()
			{
				ColumnId = m_ColumnIdConverter.ToSerializationModel( domainModel.OutputColumnId ),
				AggregationType = domainModel.ColumnAggregationType.ConvertByText<ColumnAggregationType, SColumnAggregationType>(),
				Options = m_ColumnUpdateOptionsConverter.ToSerializationModel( domainModel.ColumnUpdateOptions )
			};

		// The ! on ColumnId only silences the nullable warning; a null ColumnId still reaches the
		// column id converter unchanged.
		protected override AggregationColumnSettings ToDomainModelWhenNotNull( SAggregation serializationModel ) =>
			new( m_ColumnIdConverter.ToDomainModel( serializationModel.ColumnId! ), serializationModel.AggregationType.ConvertByText<SColumnAggregationType, ColumnAggregationType>(), m_ColumnUpdateOptionsConverter.ToDomainModel( serializationModel.Options ) );
	}
}
