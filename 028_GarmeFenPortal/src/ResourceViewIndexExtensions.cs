/*
 * Tells whether a resource type is offered only for download, which holds exactly when its indexed
 * view is a blob view.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Blobs;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal;

internal static class ResourceViewIndexExtensions
{
	public static bool IsDownloadOnly(this IResourceViewIndex resourceViewIndex, string resourceTypeName)
	{
		var view = resourceViewIndex[resourceTypeName];
		return view is BlobView;
	}
}
