namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using Pelvazo.Text;

/// <summary>
/// Converts IModelState to and from its serialization model SerializationModel.SModel; implemented by <see cref="ModelConverter"/>.
/// </summary>
public interface IModelConverter : ISerializationConverter<IModelState, SerializationModel.SModel>
{
}
