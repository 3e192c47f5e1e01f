namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ILocalColumnReference to and from its serialization model SColumnReference; implemented by <see cref="LocalColumnReferenceConverter"/>.
/// </summary>
public interface ILocalColumnReferenceConverter : ISerializationConverter<ILocalColumnReference, SColumnReference>
{
}
