/*
 * Converts the whole collection of source tables by passing each table, in order, through the
 * injected ISourceTableConverter.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;
using ObmeDor.Core;
using ObmeDor.SerializationModel;

[SingleInstance(As = new[] { typeof(ISourceTablesConverter) })]
public class SourceTablesConverter : ReferenceTypeConverter<ISourceTables, SSourceTables>,
                                     ISourceTablesConverter
{
    private readonly ISourceTableConverter _sourceTableConverter;

    public SourceTablesConverter(ISourceTableConverter sourceTableConverter) =>
        _sourceTableConverter = sourceTableConverter;

    // The tables are copied into a new list, so the serialized model does not depend on the domain
    // collection afterward.
    protected override SSourceTables ToSerializationModelWhenNotNull(ISourceTables domainModel)
        => new() { Tables = domainModel.Tables.Select(t=>_sourceTableConverter.ToSerializationModel(t)).ToList() };

    // Whatever ISourceTables implementation was serialized, reading back always produces a
    // RelatedSourceTables.
    protected override ISourceTables ToDomainModelWhenNotNull(SSourceTables serializationModel) =>
        new RelatedSourceTables(serializationModel.Tables.Select(t=>_sourceTableConverter.ToDomainModel(t)));
}
