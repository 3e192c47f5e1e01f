/*
 * Builds content URLs for resources: by id, by state-pocket key with or without an id, or by
 * view-state key and id.
 */
using System;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers
{
    public interface IResourceContentUrlHelper
    {
        /// <summary>
        /// asAt is optional and defaults to null.
        /// </summary>
        string GetContentUrl(Guid resourceId, DateTimeOffset? asAt = null);
        string GetContentUrlWithStatePocketKey(string statePocketKey, Guid resourceId);
        string GetContentUrlWithViewStateKey(string viewStateKey, Guid resourceId);
        string GetContentUrlWithStatePocketKey(string statePocketKey);
    }
}
