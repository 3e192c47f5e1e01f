/*
 * Declares a two-way name map between original and OData names for entity types and properties.
 * Register calls return the OData name, and lookups go in either direction.
 */
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.OData
{
    public interface IEdmModelMapping
    {
        string RegisterEntityType(string originalEntityTypeName);
        /// <summary>
        /// Property mappings are keyed by namespace and entity type as well as by the property
        /// name.
        /// </summary>
        string RegisterProperty(string namespaceName, string entityTypeName, string originalPropertyName);
        /// <summary>
        /// Lookups return a Maybe rather than a bare string, so callers must handle the case of no
        /// value.
        /// </summary>
        Maybe<string> GetOriginalEntityTypeName(string oDataEntityTypeName);
        Maybe<string> GetODataEntityTypeName(string originalEntityTypeName);
        Maybe<string> GetOriginalPropertyName(string namespaceName, string entityTypeName, string oDataPropertyName);
        Maybe<string> GetODataPropertyName(string namespaceName, string entityTypeName, string originalPropertyName);
    }
}
