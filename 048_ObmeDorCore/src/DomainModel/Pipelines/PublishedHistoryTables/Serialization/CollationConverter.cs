/*
 * Maps a Collation between its domain form and the flat SCollation model. Binary sort carries only
 * its sort method. Dictionary sort also carries the case and accent sensitivity flags. Reading
 * back gives the shared BinarySort value, or rebuilds a dictionary collation from both flags.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.SqlGraph;

using ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;
namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization
{
    [SingleInstance(As = [typeof(ICollationConverter)])]
    internal class CollationConverter : ICollationConverter
    {
        public SCollation ToSerializationModel(Collation domain)
        {
            return domain.SortMethod.Match<SCollation>(
                binary =>
                {
                    return new SCollation
                    {
                        SortMethod = SCollationSortMethod.Binary,
                    };
                },
                dictionary =>
                {
                    return new SCollation
                    {
                        SortMethod = SCollationSortMethod.Dictionary,
                        AccentSensitive = dictionary.AccentSensitive,
                        CaseSensitive = dictionary.CaseSensitive,
                    };
                });
        }

        public Collation ToDomainModel(SCollation serialization)
        {
            return serialization.SortMethod switch
            {
                SCollationSortMethod.Binary => Collation.BinarySort,
                SCollationSortMethod.Dictionary => Collation.DictionarySort(serialization.CaseSensitive, serialization.AccentSensitive),
                _ => throw new ArgumentOutOfRangeException(),
            };
        }
    }
}
