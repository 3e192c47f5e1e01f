/*
 * Declares building a text collection provider from a collection name and a file.
 */
using GarmeFen.Core;

namespace ObmeDor.UI.DataSourceMetadata;

public interface IPackagedTextCollectionProviderFactory {
    ITextCollectionProvider Build(string collectionName, string file);
}
