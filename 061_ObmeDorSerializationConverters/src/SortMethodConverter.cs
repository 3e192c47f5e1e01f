/*
 * Converts a sort method between domain and serialization forms by matching on its two kinds,
 * binary and dictionary.
 */
using Autofac.AttributeExtensions;
using ObmeDor.SerializationModel;
using ObmeDor.SqlGraph;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = [typeof (ISortMethodConverter)])]
    public class SortMethodConverter : ReferenceTypeConverter<ISortMethod, SSortMethod>, ISortMethodConverter
    {
        protected override SSortMethod ToSerializationModelWhenNotNull(ISortMethod domainModel)
        {
            // A binary sort carries no settings, so an empty SBinarySort is written. A dictionary
            // sort copies its case and accent sensitivity flags.
            return domainModel.Match<SSortMethod>(binary => new SBinarySort{}, dictionary => new SDictionarySort
            {
                CaseSensitive = dictionary.CaseSensitive,
                AccentSensitive = dictionary.AccentSensitive
            });
        }

        protected override ISortMethod ToDomainModelWhenNotNull(SSortMethod serializationModel)
        {
            // The reverse mapping rebuilds the same two kinds, passing case sensitivity before
            // accent sensitivity to the DictionarySort constructor.
            return serializationModel.Match<ISortMethod>(binary => new BinarySort(), dictionary => new DictionarySort(dictionary.CaseSensitive, dictionary.AccentSensitive));
        }
    }
}
