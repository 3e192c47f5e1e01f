namespace ObmeDor.Serialization.Converters;

using ObmeDor.SerializationModel;
using ObmeDor.Core.Analytics;
using Pelvazo.Text;

/// <summary>
/// Converts OrderBy to and from its serialization model SOrderBy; implemented by <see cref="OrderByConverter"/>.
/// </summary>
public interface IOrderByConverter : ISerializationConverter<OrderBy, SOrderBy>
{
}
