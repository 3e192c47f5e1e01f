/*
 * Maps a resource id to a content URL string.
 */
using System;

namespace Pelvazo.Web.Core
{
    public interface IResourceBlobUrlResolver
    {
        string GetContentUrl(Guid resourceId);
    }
}
