/*
 * Turns a received collation DTO into the local SourceCollation by switching on its sort method
 * type.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

using System;
using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Api.Dto.Collations;
using SourceCollation = ObmeDor.DataSource.Collations.SourceCollation;

[SingleInstance(As = new[] { typeof(ISourceCollationConverter) })]
public class SourceCollationConverter : ISourceCollationConverter
{
    public SourceCollation FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.Collations.SourceCollation serializationModel)
    {
        // Binary ignores the sensitivity flags, while Dictionary passes both of them. For example,
        // CaseSensitive true with AccentSensitive false gives Dictionary(true, false). Any other
        // type throws.
        switch (serializationModel.SortMethod.Type)
        {
            case SortMethodType.Binary:
                return SourceCollation.Binary;
            case SortMethodType.Dictionary:
                return SourceCollation.Dictionary(
                    serializationModel.SortMethod.CaseSensitive, serializationModel.SortMethod.AccentSensitive);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
