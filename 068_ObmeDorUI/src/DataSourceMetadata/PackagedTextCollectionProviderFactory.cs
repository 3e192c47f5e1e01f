/*
 * Creates a new PackagedTextCollectionProvider on each Build call from the collection name and
 * file. Every provider it creates gets the same localised JSON resource provider this factory
 * received.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using ObmeDor.UI.Modules;

namespace ObmeDor.UI.DataSourceMetadata
{
    [SingleInstance(As = new[] { typeof(IPackagedTextCollectionProviderFactory) })]
    public class PackagedTextCollectionProviderFactory : IPackagedTextCollectionProviderFactory
    {
        private readonly ILocalisedJsonResourceProvider localisedJsonResourceProvider;

        public PackagedTextCollectionProviderFactory(ILocalisedJsonResourceProvider localisedJsonResourceProvider)
        {
            this.localisedJsonResourceProvider = localisedJsonResourceProvider;
        }

        public ITextCollectionProvider Build(string collectionName, string file)
        {
            return new PackagedTextCollectionProvider(collectionName, file, localisedJsonResourceProvider);
        }
    }
}
