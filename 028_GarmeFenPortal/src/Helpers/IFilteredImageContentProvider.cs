/*
 * Lists the image content paths chosen for a given HTML string.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers
{
    public interface IFilteredImageContentProvider
    {
        IReadOnlyList<ContentPath> GetImagesForHtml(string html);
    }
}
