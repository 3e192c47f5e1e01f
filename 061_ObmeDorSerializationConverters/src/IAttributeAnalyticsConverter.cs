namespace ObmeDor.Serialization.Converters;

using System.Linq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

/// <summary>
/// Converts IAttributeAnalytics to and from its serialization model SAttributeAnalytics; implemented by <see cref="AttributeAnalyticsConverter"/>.
/// </summary>
public interface IAttributeAnalyticsConverter : ISerializationConverter<IAttributeAnalytics, SAttributeAnalytics>
{
}
