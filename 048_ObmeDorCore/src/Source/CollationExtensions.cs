/*
 * Maps a data-source collation onto the graph model's collation: binary sort stays binary, and
 * dictionary sort keeps its case and accent sensitivity flags.
 */
using ObmeDor.DataSource.Collations;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Source
{
    public static class CollationExtensions
    {
        public static Collation ToModellerCollation(this SourceCollation sourceCollation)
        {
            return sourceCollation.SortMethod.Match(
                binary => Collation.BinarySort,
                dictionary => Collation.DictionarySort(dictionary.CaseSensitive, dictionary.AccentSensitive));
        }
    }
}
