/*
 * Internal contract returning a mapped EDM model for a published model and a user, with
 * cancellation.
 */
using ObmeDor.Core.Security;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.OData;

namespace ObmeDor.UI.OData;

internal interface IEdmModelProvider
{
    MappedEdmModel GetModel(PublishedModelResource publishedModelResource, UserId user, CancellationToken cancellationToken);
}
