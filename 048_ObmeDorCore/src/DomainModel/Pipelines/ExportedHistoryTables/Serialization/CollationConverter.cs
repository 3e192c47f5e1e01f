/*
 * Converts column collations between the domain Collation and its serializable SCollation form, in
 * both directions, one sort method at a time.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;

[SingleInstance(typeof(ICollationConverter))]
internal class CollationConverter : ICollationConverter
{
    public SCollation ToSerializationModel(Collation domain)
    {
        // Binary sorts store both sensitivity flags as false, because reading a binary collation
        // back ignores those flags and yields Collation.BinarySort.
        return domain.SortMethod.Match(
            binary => new SCollation
            {
                SortMethod = SCollationSortMethod.Binary,
                AccentSensitive = false,
                CaseSensitive = false,
            },
            dictionary => new SCollation
            {
                SortMethod = SCollationSortMethod.Dictionary,
                AccentSensitive = dictionary.AccentSensitive,
                CaseSensitive = dictionary.CaseSensitive
            }
        );
    }

    public Collation ToDomainModel(SCollation serialization)
    {
        // A SortMethod value outside the two known members, such as an integer cast to the enum,
        // throws ArgumentOutOfRangeException.
        return serialization.SortMethod switch
        {
            SCollationSortMethod.Binary => Collation.BinarySort,
            SCollationSortMethod.Dictionary => Collation.DictionarySort(
                serialization.CaseSensitive,
                serialization.AccentSensitive),
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
