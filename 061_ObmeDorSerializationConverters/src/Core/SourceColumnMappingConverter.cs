/*
 * Converts a source column mapping, a pair of foreign-key and primary-key column references,
 * between domain and serialization form, handing both references to the one injected
 * ISourceMappingColumnReferenceConverter.
 */
namespace ObmeDor.Serialization.Converters.Core;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;

[SingleInstance(As = [typeof(ISourceColumnMappingConverter)])]
public class SourceColumnMappingConverter(ISourceMappingColumnReferenceConverter sourceMappingColumnReferenceConverter)
    : ReferenceTypeConverter<ISourceColumnMapping, SerializationModel.SSourceColumnMapping>, ISourceColumnMappingConverter
{
    /// <summary>
    /// Both key references go through the same converter, and domainModel is dereferenced
    /// unchecked, so it must be non-null.
    /// </summary>
    protected override SerializationModel.SSourceColumnMapping ToSerializationModelWhenNotNull(ISourceColumnMapping domainModel)
    {
        return new SerializationModel.SSourceColumnMapping
               {
                   ForeignKeyColumnReference = sourceMappingColumnReferenceConverter.ToSerializationModel(domainModel.ForeignKeyColumnReference),
                   PrimaryKeyColumnReference = sourceMappingColumnReferenceConverter.ToSerializationModel(domainModel.PrimaryKeyColumnReference)
               };
    }

    /// <summary>
    /// The foreign-key reference is passed first and the primary-key reference second, as the
    /// SourceColumnMapping constructor takes them; both arguments share one type, so the compiler
    /// would not catch a swap.
    /// </summary>
    protected override ISourceColumnMapping ToDomainModelWhenNotNull(SerializationModel.SSourceColumnMapping serializationModel)
    {
        return new SourceColumnMapping(sourceMappingColumnReferenceConverter.ToDomainModel(serializationModel.ForeignKeyColumnReference),
                                       sourceMappingColumnReferenceConverter.ToDomainModel(serializationModel.PrimaryKeyColumnReference));
    }
}
