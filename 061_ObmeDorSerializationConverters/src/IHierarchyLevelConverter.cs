namespace ObmeDor.Serialization.Converters;

using OneOf;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts HierarchyLevel to and from its serialization model SHierarchyLevel; implemented by <see cref="HierarchyLevelConverter"/>.
/// </summary>
public interface IHierarchyLevelConverter : ISerializationConverter<HierarchyLevel, SHierarchyLevel>
{
}
