/*
 * Anything that exposes a List of filter providers; the property is get-only, but the list itself
 * can be edited.
 */
using System.Collections.Generic;
using Pelvazo.Query.Filters;

namespace GarmeFen.Resources.Query.Filters
{
    public interface IFilterable
    {
        List<IFilterProvider> FilterProviders { get; }
    }
}
