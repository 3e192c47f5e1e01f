/*
 * Converts a received table description into the local SourceTableDescription, with the table id
 * going through the injected converter.
 */
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

[SingleInstance(As = new[] { typeof(ISourceTableDescriptionConverter) })]
public class SourceTableDescriptionConverter : ISourceTableDescriptionConverter
{
    private readonly IVirtualTableIdConverter _tableIdConverter;

    public SourceTableDescriptionConverter(
        IVirtualTableIdConverter tableIdConverter)
    {
        _tableIdConverter = tableIdConverter;
    }

    public SourceTableDescription FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.SourceTableDescription sourceTableDescription)
    {
        // Description comes before label in this positional call. Keep that order, because
        // arguments of the same type would swap without any compile error.
        return new SourceTableDescription(
            _tableIdConverter.FromSerializationModel(sourceTableDescription.TableId),
            sourceTableDescription.Description,
            sourceTableDescription.Label);
    }
}
