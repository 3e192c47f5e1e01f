using System;
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Resources {
	/// <summary>
	/// Extension helpers for resource views.
	/// </summary>
	public static class ResourceViewExtensions {
		/// <summary>
		/// Gets the name of the type of resource.
		/// </summary>
		/// <param name="resourceView">The resource view.</param>
		/// <returns>System.String.</returns>
		public static string ResourceTypeName(this IResourceView resourceView) => ResourceTypeManager.GetResourceTypeName(resourceView.ResourceType);

		/// <summary>
		/// Gets a value indicating whether this instance has form view.
		/// </summary>
		/// <param name="view">The view.</param>
		/// <returns><c>true</c> if this instance has form view; otherwise, <c>false</c>.</returns>
		public static bool HasOwnWebFormView(this IResourceView view) => (view as IWebFormsResourceView)?.InteractiveUserControlPath.IsNotEmpty() == true;

		// The view's icon, icon name and menu level for its resource type as a whole (no particular resource's
		// properties), as the resource selection items and task lists ask for them.
		public static ContentPath IconPath(this IResourceView view) => view.IconPath(null);

		public static IconName IconName(this IResourceView view) => view.IconName(null);

		public static MenuLevel MenuLevel(this IResourceView view) => view.MenuLevel(null);
	}

	public static class ResourceControlTypeExtensions {
		/// <summary>
		/// Design mode counts as view mode here.
		/// </summary>
		public static bool IsResourceViewMode(this ResourceControlType controlType) =>
			controlType == ResourceControlType.Interact || controlType == ResourceControlType.Design;
	}
}
