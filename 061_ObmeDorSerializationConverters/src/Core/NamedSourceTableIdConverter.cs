namespace ObmeDor.Serialization.Converters.Core;

using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.SerializationModel;

/// <summary>
/// A source table id saved as its schema and table, like <see cref="NamedTableIdConverter"/> does for a virtual table id.
/// </summary>
[SingleInstance(As = new[] { typeof(INamedSourceTableIdConverter) })]
public class NamedSourceTableIdConverter : ReferenceTypeConverter<SourceTableId, STableId>, INamedSourceTableIdConverter
{
    protected override SourceTableId ToDomainModelWhenNotNull(STableId serializationModel) =>
        new(serializationModel.Schema, serializationModel.Table);

    protected override STableId ToSerializationModelWhenNotNull(SourceTableId domainModel)
        => new() { Schema = domainModel.Schema, Table = domainModel.Table };
}
