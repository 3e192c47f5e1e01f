// Written from DynamicsAx6VersionConverter: the wire version turned into the connector's own.
namespace ObmeDor.DataSource.DynamicsAx6.Smart.SourceVersion
{
    public interface IDynamicsAx6VersionConverter
    {
        DynamicsAx6Version FromSerializationModel(Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx6Version serializationModel);
    }
}
