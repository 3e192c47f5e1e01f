namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts OperatorType to and from its serialization model SOperatorType; implemented by <see cref="OperatorTypeConverter"/>.
/// </summary>
public interface IOperatorTypeConverter : ISerializationConverter<OperatorType, SOperatorType>
{
}
