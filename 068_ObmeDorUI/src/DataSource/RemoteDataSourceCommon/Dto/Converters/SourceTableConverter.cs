/*
 * Builds a local source table from the received DTO, converting the table id through the injected
 * converter and copying the other values.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

[SingleInstance(As = new[] { typeof(ISourceTableConverter) })]
public class SourceTableConverter : ISourceTableConverter
{
    private readonly IVirtualTableIdConverter _tableIdConverter;

    public SourceTableConverter(
        IVirtualTableIdConverter tableIdConverter)
    {
        _tableIdConverter = tableIdConverter;
    }

    public ISourceTable FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.SourceTable sourceTable)
    {
        // Arguments are positional, so swapping two of the same type would compile silently yet
        // put values in the wrong fields.
        return new SourceTable(
            _tableIdConverter.FromSerializationModel(sourceTable.TableId),
            sourceTable.RowCount,
            sourceTable.SelectByDefault,
            sourceTable.Label,
            sourceTable.Description,
            sourceTable.Module,
            sourceTable.IsHidden,
            sourceTable.IsCustom);
    }
}
