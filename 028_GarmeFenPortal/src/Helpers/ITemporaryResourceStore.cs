/*
 * Stores a Resource under a key for a time span, optionally for single use. It tries to read a
 * resource by key, and a true result guarantees a non-null resource.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers
{
    public interface ITemporaryResourceStore
    {
        void StoreResource(string resourceKey, Resource resource, TimeSpan removeAfter, bool singleUse = false);
        bool TryGetResource(string resourceKey, [NotNullWhen(true)] out Resource? resource);
    }
}
