/*
 * Converts a data source reference to and from SDataSourceReference, with no injected
 * dependencies. A reference carries three values: the resource id, the domain object id held as a
 * raw Guid, and the name. One shared instance is registered under
 * IPersistedDataSourceReferenceConverter.
 */
namespace ObmeDor.UI.Resources.Serialization.Converters
{
    using Autofac.AttributeExtensions;

    using ObmeDor.Core.Source;
    using ObmeDor.Serialization.Converters;
    using ObmeDor.Serialization.Converters.DataSources;
    using ObmeDor.SerializationModel;
    using ObmeDor.UI.Resources.DomainReferences;

    [SingleInstance(As = new[] { typeof(IPersistedDataSourceReferenceConverter) })]
    public class PersistedDataSourceReferenceConverter
        : ReferenceTypeConverter<IDataSourceReferenceState, SDataSourceReference>, IPersistedDataSourceReferenceConverter
    {
        protected override SDataSourceReference ToSerializationModelWhenNotNull(IDataSourceReferenceState domainModel)
        {
            return new SDataSourceReference
            {
                ResourceId = domainModel.ResourceId,
                DomainId = (System.Guid)domainModel.Id,
                Name = domainModel.Name,
            };
        }

        protected override IDataSourceReferenceState ToDomainModelWhenNotNull(SDataSourceReference serializationModel)
        {
            // Arguments go in the order domain id, resource id, name, which differs from the
            // property order written above.
            return new DataSourceReferenceState(
                new ObmeDor.Core.DomainModel.DomainObjectId(serializationModel.DomainId),
                serializationModel.ResourceId,
                serializationModel.Name);
        }
    }
}
