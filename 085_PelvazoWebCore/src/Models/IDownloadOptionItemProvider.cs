/*
 * Lists the download option items for a resource.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Models 
{
    public interface IDownloadOptionItemProvider
    {
        IReadOnlyList<DownloadOptionItem> DownloadItems(ResourceProperties resource);
    }
}
