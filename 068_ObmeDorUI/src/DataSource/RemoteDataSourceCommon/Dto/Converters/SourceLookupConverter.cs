/*
 * Assembles a local SourceLookup from three parts of the received DTO. The relationship and the
 * target column each go through their own injected converter, and the source column name is
 * wrapped in a SourceColumnName.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

using Autofac.AttributeExtensions;
using ObmeDor.DataSource.Schema;
using ModellerDataSource = ObmeDor.DataSource;

[SingleInstance(As = new[] { typeof(ISourceLookupConverter) })]
public class SourceLookupConverter : ISourceLookupConverter
{
    private readonly ISourceRelationshipConverter _sourceRelationshipConverter;

    private readonly ISourceLookupTargetConverter _lookupTargetConverter;

    public SourceLookupConverter(
        ISourceRelationshipConverter sourceRelationshipConverter,
        ISourceLookupTargetConverter lookupTargetConverter)
    {
        _sourceRelationshipConverter = sourceRelationshipConverter;
        _lookupTargetConverter = lookupTargetConverter;
    }

    public SourceLookup FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.SourceLookup sourceLookup)
    {
        // Arguments are evaluated left to right, so a relationship that throws during conversion
        // stops the call before the target is converted.
        return new SourceLookup(
            _sourceRelationshipConverter.FromSerializationModel(sourceLookup.Relationship),
            new SourceColumnName(sourceLookup.SourceColumnName),
            _lookupTargetConverter.FromSerializationModel(sourceLookup.TargetColumn));
    }
}
