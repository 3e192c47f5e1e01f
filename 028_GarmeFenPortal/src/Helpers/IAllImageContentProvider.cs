/*
 * Exposes the content paths of all available images.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers
{
    public interface IAllImageContentProvider
    {
        IEnumerable<ContentPath> Images { get; }
    }
}
