/*
 * Converts a received source attribute into the local SourceAttribute. The column name goes to the
 * constructor, the display type goes through the injected display type converter, and the
 * remaining properties are copied.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.Analytics;

[SingleInstance(As = new[] { typeof(ISourceAttributeConverter) })]
public class SourceAttributeConverter : ISourceAttributeConverter
{
    private readonly ISourceAttributeDisplayTypeConverter _displayTypeConverter;

    public SourceAttributeConverter(
        ISourceAttributeDisplayTypeConverter displayTypeConverter)
    {
        _displayTypeConverter = displayTypeConverter;
    }

    public SourceAttribute FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.SourceAttribute sourceAttribute)
    {
        // AdditionalKeyColumns is copied into a new list, so later changes to the DTO's collection
        // do not reach the result. A null collection would make ToList throw.
        return new SourceAttribute(
            sourceAttribute.ColumnName)
        {
            DisplayType = _displayTypeConverter.FromSerializationModel(sourceAttribute.DisplayType),
            Enabled = sourceAttribute.Enabled,
            AdditionalKeyColumns = sourceAttribute.AdditionalKeyColumns.ToList(),
            NameColumn = sourceAttribute.NameColumn,
            OrderByName = sourceAttribute.OrderByName,
        };
    }
}
