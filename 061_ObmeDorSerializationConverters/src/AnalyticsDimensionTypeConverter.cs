/*
 * Maps analytics dimension types between the domain enum and its serialization counterpart using
 * ConvertByName each way. It keeps no state and is registered in Autofac as a single shared
 * instance.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters
{
	[SingleInstance( As = new[] { typeof( IAnalyticsDimensionTypeConverter ) } )]
	public class AnalyticsDimensionTypeConverter : IAnalyticsDimensionTypeConverter
	{
		public AnalyticsDimensionType ToDomainModel( SAnalyticsDimensionType serializationModel ) => serializationModel.ConvertByName<AnalyticsDimensionType>();
		public SAnalyticsDimensionType ToSerializationModel( AnalyticsDimensionType domainModel ) => domainModel.ConvertByName<SAnalyticsDimensionType>();
	}
}
