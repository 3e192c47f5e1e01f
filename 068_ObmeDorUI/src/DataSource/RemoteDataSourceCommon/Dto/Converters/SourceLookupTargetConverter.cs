/*
 * Converts a received lookup target into one of two local target kinds, chosen by its type. Its
 * name and caption parts are first mapped through the injected name part converter.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

[SingleInstance(As = new[] { typeof(ISourceLookupTargetConverter) })]
public class SourceLookupTargetConverter : ISourceLookupTargetConverter
{
    private readonly ISourceLookupTargetNamePartConverter _namePartConverter;

    public SourceLookupTargetConverter(
        ISourceLookupTargetNamePartConverter namePartConverter)
    {
        _namePartConverter = namePartConverter;
    }

    public ISourceLookupTarget FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.SourceLookupTarget lookupTarget)
    {
        // Both part sequences are deferred Selects, so the parts are converted only when the
        // constructed target enumerates them.
        var nameParts = lookupTarget.NameParts.Select(_namePartConverter.FromSerializationModel);

        var captionParts = lookupTarget.CaptionParts.Select(_namePartConverter.FromSerializationModel);

        switch (lookupTarget.Type)
        {
            case LookupTargetType.Column:
                // A plain column target accepts only fixed parts: Cast throws InvalidCastException
                // on enumeration if a Name or Caption part is present.
                return new ObmeDor.DataSource.Schema.SourceLookupTarget(nameParts.Cast<FixedSourceLookupTargetNamePart>(),
                    captionParts.Cast<FixedSourceLookupTargetNamePart>());
            case LookupTargetType.NameColumn:
                // A name column target keeps parts of any kind and also gets the value column
                // names, each wrapped in a SourceColumnName.
                return new NameColumnSourceLookupTarget(nameParts, captionParts,
                    lookupTarget.ValueColumnNames.Select(c =>
                        new SourceColumnName(c)));
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
