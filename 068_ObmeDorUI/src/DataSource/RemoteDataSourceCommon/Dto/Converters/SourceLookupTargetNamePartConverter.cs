/*
 * Maps a received name part onto a local lookup target name part, choosing the kind by its type.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

[SingleInstance(As = new[] { typeof(ISourceLookupTargetNamePartConverter) })]
public class SourceLookupTargetNamePartConverter : ISourceLookupTargetNamePartConverter
{
    public ISourceLookupTargetNamePart FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.NamePart namePart)
    {
        // Only Fixed reads namePart.Value; Name and Caption parts are created without data. Any
        // other type throws ArgumentOutOfRangeException.
        switch (namePart.Type)
        {
            case NamePartType.Fixed:
                return new FixedSourceLookupTargetNamePart(namePart.Value);
            case NamePartType.Name:
                return new NameSourceLookupTargetNamePart();
            case NamePartType.Caption:
                return new CaptionSourceLookupTargetNamePart();
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
