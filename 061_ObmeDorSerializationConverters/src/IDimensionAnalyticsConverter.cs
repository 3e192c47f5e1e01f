namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;
using System.Linq;

/// <summary>
/// Converts IDimensionAnalytics to and from its serialization model SDimensionAnalytics; implemented by <see cref="DimensionAnalyticsConverter"/>.
/// </summary>
public interface IDimensionAnalyticsConverter : ISerializationConverter<IDimensionAnalytics, SDimensionAnalytics>
{
}
