/*
 * Converts a collation, whose only converted part is its sort method, between the domain and
 * serialization models. Both directions hand the sort method to the injected ISortMethodConverter,
 * so the actual mapping lives there.
 */
using Autofac.AttributeExtensions;
using ObmeDor.SerializationModel;
using ObmeDor.SqlGraph;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(ICollationConverter) })]
    public class CollationConverter : ReferenceTypeConverter<Collation, SCollation>, ICollationConverter
    {
        private ISortMethodConverter _sortMethodConverter;

        public CollationConverter(ISortMethodConverter sortMethodConverter)
        {
            _sortMethodConverter = sortMethodConverter;
        }

        protected override SCollation ToSerializationModelWhenNotNull(Collation domainModel)
        {
            return new SCollation()
            {
                SortMethod = _sortMethodConverter.ToSerializationModel(domainModel.SortMethod)
            };
        }

        // Builds a new Collation from the converted sort method alone.
        protected override Collation ToDomainModelWhenNotNull(SCollation serializationModel)
        {
            return new Collation(_sortMethodConverter.ToDomainModel(serializationModel.SortMethod));
        }
    }
}
