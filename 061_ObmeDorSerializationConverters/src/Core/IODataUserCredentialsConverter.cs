namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ODataUserCredentials to and from its serialization model SODataUserCredentials; implemented by <see cref="ODataUserCredentialsConverter"/>.
/// </summary>
public interface IODataUserCredentialsConverter : ISerializationConverter<ODataUserCredentials, SODataUserCredentials>
{
}
