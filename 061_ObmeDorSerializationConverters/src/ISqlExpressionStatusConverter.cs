namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts SqlExpressionStatus to and from its serialization model SSqlExpressionStatus; implemented by <see cref="SqlExpressionStatusConverter"/>.
/// </summary>
public interface ISqlExpressionStatusConverter : ISerializationConverter<SqlExpressionStatus, SSqlExpressionStatus>
{
}
