/*
 * Gives portal and consumer-page URL strings for a resource, from its Guid id or its properties,
 * and a URL for a permalink.
 */
using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Api
{
    public interface IResourceUrlResolver
    {
        string Portal(Guid resourceId);

        string Portal(ResourceProperties resourceProperties);

        string ConsumerPage(Guid resourceId);

        string ConsumerPage(ResourceProperties resourceProperties);

        string Permalink(Permalink permalink);
    }
}
