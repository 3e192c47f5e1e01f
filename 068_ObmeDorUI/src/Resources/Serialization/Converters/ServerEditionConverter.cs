/*
 * Converts server editions between the domain and serialization enums by calling
 * EnumTypeHelper.ConvertByName, with the target enum given as the type argument in each direction.
 */
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Converters;

public class ServerEditionConverter
: IServerEditionConverter
{
    public SServerEdition ToSerializationModel(ServerEdition domainModel)
    {
        return EnumTypeHelper.ConvertByName<SServerEdition>(domainModel);
    }

    public ServerEdition ToDomainModel(SServerEdition serializationModel)
    {
        return EnumTypeHelper.ConvertByName<ServerEdition>(serializationModel);
    }
}
