/*
 * Converts a source table and its metadata to and from the serialization model. The table's own id
 * and every related table id go through the injected INamedTableIdConverter; the other fields are
 * copied one to one.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

[SingleInstance(As = new[] { typeof(ISourceTableConverter) })]
public class SourceTableConverter : ReferenceTypeConverter<ISourceTable, SSourceTable>, ISourceTableConverter
{
    private readonly INamedTableIdConverter _namedTableIdConverter;

    public SourceTableConverter(INamedTableIdConverter namedTableIdConverter) =>
        _namedTableIdConverter = namedTableIdConverter;

    protected override SSourceTable ToSerializationModelWhenNotNull(ISourceTable domainModel)
        => new()
        {
            TableId = _namedTableIdConverter.ToSerializationModel(domainModel.TableId),
            RowCount = domainModel.RowCount,
            SelectByDefault = domainModel.SelectByDefault,
            Label = domainModel.Label,
            Description = domainModel.Description,
            Module = domainModel.Module,
            IsHidden = domainModel.IsHidden,
            IsCustom = domainModel.IsCustom,
            RelatedTableIds = domainModel.RelatedTables.Select(t => _namedTableIdConverter.ToSerializationModel(t))
                .ToList()
        };

    // The SourceTable constructor takes Description before Label, the reverse of the initializer
    // above. All arguments are passed by position, so keep this order when editing.
    protected override ISourceTable ToDomainModelWhenNotNull(SSourceTable serializationModel) =>
        new SourceTable(_namedTableIdConverter.ToDomainModel(serializationModel.TableId), serializationModel.Description,
            serializationModel.Label, serializationModel.RowCount, serializationModel.SelectByDefault,
            serializationModel.Module, serializationModel.RelatedTableIds.Select(t => _namedTableIdConverter.ToDomainModel(t))
                .ToList(), serializationModel.IsHidden, serializationModel.IsCustom);
}
