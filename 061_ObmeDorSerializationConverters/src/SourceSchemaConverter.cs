/*
 * Converts a source schema to and from its serialized column list, handing each column to the
 * injected source column converter.
 */
namespace ObmeDor.Serialization.Converters;

using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

/// <summary>
/// Saves a source schema as its columns in order, each through the source column converter.
/// </summary>
[SingleInstance(As = new[] { typeof(ISourceSchemaConverter) })]
public class SourceSchemaConverter : ReferenceTypeConverter<ISourceSchema, SSourceSchema>, ISourceSchemaConverter
{
    private readonly ISourceColumnConverter sourceColumnConverter;

    public SourceSchemaConverter(ISourceColumnConverter sourceColumnConverter)
    {
        this.sourceColumnConverter = sourceColumnConverter;
    }

    protected override SSourceSchema ToSerializationModelWhenNotNull(ISourceSchema domainModel) =>
        new() { Columns = domainModel.Columns.Select(sourceColumnConverter.ToSerializationModel).ToList() };

    // The columns are handed over as a deferred Select, so each column is converted only when
    // SourceSchema enumerates the sequence, and any converter failure surfaces there.
    protected override ISourceSchema ToDomainModelWhenNotNull(SSourceSchema serializationModel) =>
        new SourceSchema(serializationModel.Columns.Select(sourceColumnConverter.ToDomainModel));
}
