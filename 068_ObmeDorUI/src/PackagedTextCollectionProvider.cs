/*
 * Text collection provider backed by a localised JSON resource at a fixed path. It keeps the
 * collection name and the path, and each TextCollection call asks the resource provider for the
 * translations of the requested culture.
 */
using GarmeFen.Core;
using ObmeDor.UI.DataSourceMetadata;

namespace ObmeDor.UI
{
    internal class PackagedTextCollectionProvider : ITextCollectionProvider
    {
        private string path;
        private ILocalisedJsonResourceProvider localisedJsonResourceProvider;

        public PackagedTextCollectionProvider(string collectionName, string path, ILocalisedJsonResourceProvider localisedJsonResourceProvider)
        {
            this.path = path;
            this.localisedJsonResourceProvider = localisedJsonResourceProvider;
            CollectionName = collectionName;
        }

        public string CollectionName
        {
            get;
        }

        public TextCollection TextCollection(System.Globalization.CultureInfo culture)
            => new TextCollection(localisedJsonResourceProvider.GetResourceTranslations(path, culture));
    }
}
