/*
 * Maps StorageEngine to SStorageEngine and back through ConvertByName, implementing
 * IStorageEngineConverter directly with no ReferenceTypeConverter base and no state.
 */
namespace ObmeDor.Serialization.Converters.Core;

using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using SerializationModel;
using Pelvazo.Text;

[SingleInstance(As = [typeof(IStorageEngineConverter)])]
public class StorageEngineConverter : IStorageEngineConverter
{
    public SStorageEngine ToSerializationModel(StorageEngine domainModel)
    {
        return domainModel.ConvertByName<SStorageEngine>();
    }

    public StorageEngine ToDomainModel(SStorageEngine serializationModel)
    {
        return serializationModel.ConvertByName<StorageEngine>();
    }
}
