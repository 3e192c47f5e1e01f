namespace ObmeDor.Serialization.Converters;

using System.Linq;
using OneOf;
using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;
using Pelvazo.Primitives;

/// <summary>
/// Converts IHierarchyAnalytics to and from its serialization model SHierarchyAnalytics; implemented by <see cref="HierarchyAnalyticsConverter"/>.
/// </summary>
public interface IHierarchyAnalyticsConverter : ISerializationConverter<IHierarchyAnalytics, SHierarchyAnalytics>
{
}
