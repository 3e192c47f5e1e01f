using System;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Resources {
	/// <summary>
	/// ResourceSelectionItem.
	/// Implements the <see cref="IResourceSelectionItem" />
	/// </summary>
	/// <seealso cref="IResourceSelectionItem" />
	public class ResourceSelectionItem : IResourceSelectionItem {
		/// <summary>
		/// Derives name, localized text, icons and menu level from the view itself.
		/// NewResourceParameters is always null, so items built this way create a plain,
		/// unparameterised resource.
		/// </summary>
		public ResourceSelectionItem(IResourceView resourceView, ResourceCategory category, ResourceSelectionDisplayTargets displayTargets,
			int sortOrder = 200, string accelerator = null) {
			ResourceType = resourceView.ResourceType;
			var resourceTypeName = resourceView.ResourceTypeName();
			Name = resourceTypeName;
			Text = ResourceTypeManager.GetLocalizedResourceTypeName(resourceTypeName);
			Accelerator = accelerator;
			Icon = resourceView.IconPath();
			IconName = resourceView.IconName();
			Category = category;
			SortOrder = sortOrder;
			DisplayTargets = displayTargets;
			NewResourceParameters = null;
			MenuLevel = resourceView.MenuLevel();
		}

		/// <summary>
		/// Explicit form for entries whose name, text or icon differ from the view's defaults, or
		/// that carry initial parameters. Both constructors default the sort order to 200.
		/// </summary>
		public ResourceSelectionItem(Type resourceType, string name, string text, ContentPath icon, IconName iconName,
			ResourceCategory category, ResourceSelectionDisplayTargets displayTargets, object? newResourceParameters, int sortOrder = 200,
			string? accelerator = null, MenuLevel menuLevel = MenuLevel.More) {
			ResourceType = resourceType;
			Name = name;
			Text = text;
			Accelerator = accelerator;
			Icon = icon;
			IconName = iconName;
			Category = category;
			SortOrder = sortOrder;
			DisplayTargets = displayTargets;
			NewResourceParameters = newResourceParameters;
			MenuLevel = menuLevel;
		}

		public Type ResourceType { get; }

		/// <summary>
		/// Gets the name of the resource type.
		/// </summary>
		/// <value>The name of the resource type.</value>
		public string ResourceTypeName => ResourceType.Name;

		/// <summary>
		/// Gets the name of the resource.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; }

		/// <summary>
		/// Gets the text.
		/// </summary>
		/// <value>The text.</value>
		public string Text { get; }

		/// <summary>
		/// Gets the accelerator.
		/// </summary>
		/// <value>The accelerator.</value>
		public string? Accelerator { get; }

		/// <summary>
		/// Gets the icon.
		/// </summary>
		/// <value>The icon.</value>
		public ContentPath Icon { get; }
		public IconName IconName { get; }

		/// <summary>
		/// Gets the sort order.  Used when ordering the results.
		/// </summary>
		/// <value>The sort order.</value>
		public int SortOrder { get; }

		/// <summary>
		/// Gets the category where the resource is placed.
		/// </summary>
		/// <value>The category.</value>
		public ResourceCategory Category { get; }

		/// <summary>
		/// Gets the display targets.
		/// </summary>
		/// <value>The display targets.</value>
		public ResourceSelectionDisplayTargets DisplayTargets { get; }

		/// <summary>
		/// If the resource is a parameterized new resource, these are the values the resource is initialized with.
		/// </summary>
		public object? NewResourceParameters { get; }

		public MenuLevel MenuLevel { get; }
	}
}
