/*
 * Translates the DTO attribute display type enum into the local enum that uses the same member
 * names. Each member has its own case, and there is no fallback mapping.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

using System;
using Autofac.AttributeExtensions;
using DataSourceProcessApiDto = Pelvazo.DataSourceProcess.Api.Dto;
using ModellerDataSource = ObmeDor.DataSource;

[SingleInstance(As = new[] { typeof(ISourceAttributeDisplayTypeConverter) })]
public class SourceAttributeDisplayTypeConverter : ISourceAttributeDisplayTypeConverter
{
    public ModellerDataSource.Analytics.SourceAttributeDisplayType FromSerializationModel(
        DataSourceProcessApiDto.SourceAttributeDisplayType serializationModel)
    {
        // Matching is by member, not by numeric value, so Hierarchy maps to Hierarchy even if the
        // two enums number it differently. A value outside the five cases, such as an undefined
        // integer cast to the enum, throws ArgumentOutOfRangeException carrying the parameter name
        // and the offending value. A new DTO member therefore needs a case here.
        switch (serializationModel)
        {
            case DataSourceProcessApiDto.SourceAttributeDisplayType.Attribute:
                return ModellerDataSource.Analytics.SourceAttributeDisplayType.Attribute;
            case DataSourceProcessApiDto.SourceAttributeDisplayType.Level:
                return ModellerDataSource.Analytics.SourceAttributeDisplayType.Level;
            case DataSourceProcessApiDto.SourceAttributeDisplayType.MemberProperty:
                return ModellerDataSource.Analytics.SourceAttributeDisplayType.MemberProperty;
            case DataSourceProcessApiDto.SourceAttributeDisplayType.Hierarchy:
                return ModellerDataSource.Analytics.SourceAttributeDisplayType.Hierarchy;
            case DataSourceProcessApiDto.SourceAttributeDisplayType.ParentChildHierarchy:
                return ModellerDataSource.Analytics.SourceAttributeDisplayType.ParentChildHierarchy;
            default:
                throw new ArgumentOutOfRangeException(
                    "serializationModel", serializationModel, null);
        }
    }
}
