namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts ReportingType to and from its serialization model SAttributeType; implemented by <see cref="ReportingTypeConverter"/>.
/// </summary>
public interface IReportingTypeConverter : ISerializationConverter<ReportingType, SAttributeType>
{
}
