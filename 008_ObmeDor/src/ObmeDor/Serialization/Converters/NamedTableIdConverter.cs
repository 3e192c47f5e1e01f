/*
 * Maps between VirtualTableId and the serialized STableId by copying Schema and Table; null maps
 * to null through the base class. SourceTableConverter uses it for a table's own id and for its
 * related ids.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.SerializationModel;

[SingleInstance(As = new[] { typeof(INamedTableIdConverter) })]
public class NamedTableIdConverter : ReferenceTypeConverter<VirtualTableId, STableId>, INamedTableIdConverter
{
    protected override VirtualTableId ToDomainModelWhenNotNull(STableId serializationModel) =>
        new(serializationModel.Schema, serializationModel.Table);

    protected override STableId ToSerializationModelWhenNotNull(VirtualTableId domainModel)
        => new() { Schema = domainModel.Schema, Table = domainModel.Table };
}
