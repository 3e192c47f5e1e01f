/*
 * Implementations list their content as a sequence of ContentPath values.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core
{
    [RegisterAllImplementations]
    public interface IContentListing
    {
        IEnumerable<ContentPath> Content { get; }
    }
}
