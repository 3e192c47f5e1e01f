/*
 * Maps measure aggregation types between the domain and serialization enums with ConvertByName in
 * both directions. It holds no state, so one shared instance serves all callers.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters
{
	[SingleInstance( As = new[] { typeof( IAggregationTypeConverter ) } )]
	public class AggregationTypeConverter : IAggregationTypeConverter
	{
		public MeasureAggregationType ToDomainModel( SAggregationType serializationModel ) => serializationModel.ConvertByName<MeasureAggregationType>();
		public SAggregationType ToSerializationModel( MeasureAggregationType domainModel ) => domainModel.ConvertByName<SAggregationType>();
	}
}
