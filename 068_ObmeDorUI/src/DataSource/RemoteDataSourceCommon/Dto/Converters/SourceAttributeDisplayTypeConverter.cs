namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

using System;
using Autofac.AttributeExtensions;
using DataSourceProcessApiDto = Pelvazo.DataSourceProcess.Api.Dto;
using ModellerDataSource = ObmeDor.DataSource;

/// <summary>
/// Maps display types one to one between the transfer enum and the tool's enum.
/// </summary>
[SingleInstance(As = new[] { typeof(ISourceAttributeDisplayTypeConverter) })]
public class SourceAttributeDisplayTypeConverter : ISourceAttributeDisplayTypeConverter
{
    public ModellerDataSource.Analytics.SourceAttributeDisplayType FromSerializationModel(
        DataSourceProcessApiDto.SourceAttributeDisplayType serializationModel)
    {
        // Each member is matched by name rather than cast by number, so the two enums may number
        // their members differently.
        switch (serializationModel)
        {
            case DataSourceProcessApiDto.SourceAttributeDisplayType.Attribute:
                return ModellerDataSource.Analytics.SourceAttributeDisplayType.Attribute;
            case DataSourceProcessApiDto.SourceAttributeDisplayType.Owc:
                return ModellerDataSource.Analytics.SourceAttributeDisplayType.Owc;
            case DataSourceProcessApiDto.SourceAttributeDisplayType.Property:
                return ModellerDataSource.Analytics.SourceAttributeDisplayType.Property;
            case DataSourceProcessApiDto.SourceAttributeDisplayType.Tabular:
                return ModellerDataSource.Analytics.SourceAttributeDisplayType.Tabular;
            case DataSourceProcessApiDto.SourceAttributeDisplayType.OwcAsTabular:
                return ModellerDataSource.Analytics.SourceAttributeDisplayType.OwcAsTabular;
            default:
                // An unmapped value throws here instead of passing through as an undefined enum
                // value.
                throw new ArgumentOutOfRangeException(
                    "serializationModel", serializationModel, null);
        }
    }
}
