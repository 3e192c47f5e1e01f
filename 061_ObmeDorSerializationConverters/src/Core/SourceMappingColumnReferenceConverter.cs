/*
 * Converts a reference to a source column, made of its column id and data type, between domain and
 * serialization form by passing each part to its own injected converter.
 */
namespace ObmeDor.Serialization.Converters.Core;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;

[SingleInstance(As = [typeof(ISourceMappingColumnReferenceConverter)])]
public class SourceMappingColumnReferenceConverter(IColumnIdConverter columnIdConverter, IColumnDataTypeConverter columnDataTypeConverter)
    : ReferenceTypeConverter<ISourceMappingColumnReference, SerializationModel.SSourceMappingColumnReference>, ISourceMappingColumnReferenceConverter
{
    protected override SerializationModel.SSourceMappingColumnReference ToSerializationModelWhenNotNull(ISourceMappingColumnReference domainModel)
    {
        // The serialized reference holds exactly these two parts, so anything else on the domain
        // reference is not written.
        return new SerializationModel.SSourceMappingColumnReference
               {
                   SourceColumnId = columnIdConverter.ToSerializationModel(domainModel.SourceColumnId),
                   SourceColumnDataType = columnDataTypeConverter.ToSerializationModel(domainModel.SourceColumnDataType)
               };
    }

    protected override ISourceMappingColumnReference ToDomainModelWhenNotNull(SerializationModel.SSourceMappingColumnReference serializationModel)
    {
        // Rebuilds the reference positionally, id first and then data type, as the
        // SourceMappingColumnReference constructor takes them.
        return new SourceMappingColumnReference(columnIdConverter.ToDomainModel(serializationModel.SourceColumnId),
                                                columnDataTypeConverter.ToDomainModel(serializationModel.SourceColumnDataType));
    }
}
