namespace ObmeDor.Serialization.Converters.Core;

using SM = ObmeDor.Core.Tableau;
using SDM = ObmeDor.SerializationModel;

/// <summary>
/// Converts SM.TableauReaderCredentials to and from its serialization model SDM.STableauReaderCredentials; implemented by <see cref="TableauReaderCredentialsConverter"/>.
/// </summary>
public interface ITableauReaderCredentialsConverter : ISerializationConverter<SM.TableauReaderCredentials, SDM.STableauReaderCredentials>
{
}
