/*
 * Builds local SourceAnalytics from the received DTO. It copies the measure-group and dimension
 * flags and converts each attribute through the injected attribute converter.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.Analytics;
using ObmeDor.DataSource.Schema;
using Pelvazo.Utilities;

[SingleInstance(As = new[] { typeof(ISourceAnalyticsConverter) })]
public class SourceAnalyticsConverter : ISourceAnalyticsConverter
{
    private readonly ISourceAttributeConverter _sourceAttributeConverter;

    public SourceAnalyticsConverter(
        ISourceAttributeConverter sourceAttributeConverter)
    {
        _sourceAttributeConverter = sourceAttributeConverter;
    }

    public SourceAnalytics FromSerializationModel(
        Pelvazo.DataSourceProcess.Api.Dto.SourceAnalytics sourceAnalytics)
    {
        // ToList converts all attributes immediately, in DTO order. The measures argument is
        // always an empty sequence, since nothing measure-related is read from the DTO.
        return new SourceAnalytics(
            sourceAnalytics.IsMeasureGroup,
            sourceAnalytics.IsDimension,
            sourceAnalytics.Attributes.Select(_sourceAttributeConverter.FromSerializationModel).ToList(), 
            Enumerable.Empty<SourceMeasure>());
    }
}
