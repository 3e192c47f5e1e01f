namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.Security;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ModelRoleDimensionPermissionAttributeInfo to and from its serialization model SRoleDimensionAttributeInfo; implemented by <see cref="RoleDimensionAttributeInfoConverter"/>.
/// </summary>
public interface IRoleDimensionAttributeInfoConverter : ISerializationConverter<ModelRoleDimensionPermissionAttributeInfo, SRoleDimensionAttributeInfo>
{
}
