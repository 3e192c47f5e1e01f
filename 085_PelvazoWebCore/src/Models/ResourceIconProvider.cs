/*
 * Resolves a resource's icon as a CSS class, a content URL or an icon name. It looks up the view
 * registered for the resource type and asks that view for its icon path or icon name. Each method
 * has two overloads: one takes ResourceProperties and looks up by its ResourceType, and the other
 * takes a Type, looks up by the type's short Name and passes null properties. Autofac registers
 * the class as one shared instance exposed as IResourceIconProvider, and it holds only the two
 * injected services.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core.Models
{
	[global::Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IResourceIconProvider) })]
	public class ResourceIconProvider : IResourceIconProvider
	{
		private readonly IResourceViewIndex resourceViewIndex;
		private readonly IContentUrlResolver contentUrlResolver;

		public ResourceIconProvider(IResourceViewIndex resourceViewIndex, IContentUrlResolver contentUrlResolver)
		{
			this.resourceViewIndex = resourceViewIndex;
			this.contentUrlResolver = contentUrlResolver;
		}

		public string GetIconClass(ResourceProperties resourceProperties)
		{
			var resourceType = resourceProperties.ResourceType;

			var view = resourceViewIndex[resourceType];
			var iconPath = view.IconPath(resourceProperties);
			var iconCssClassName = iconPath.CssClass();

			return iconCssClassName;
		}

		public string GetIconClass(Type type)
		{
			var resourceType = type.Name;

			var view = resourceViewIndex[resourceType];
			// Passing null means the view must produce an icon path without an instance, so every
			// resource of this type gets the same result.
			var iconPath = view.IconPath(null);
			var iconCssClassName = iconPath.CssClass();

			return iconCssClassName;
		}

		public string GetIconUrl(ResourceProperties resourceProperties)
		{
			var resourceType = resourceProperties.ResourceType;

			var view = resourceViewIndex[resourceType];
			var iconPath = view.IconPath(resourceProperties);
			var iconUrl = contentUrlResolver.Create(iconPath);

			return iconUrl;
		}

		public string GetIconUrl(Type type)
		{
			var resourceType = type.Name;

			var view = resourceViewIndex[resourceType];
			var iconPath = view.IconPath(null);
			var iconUrl = contentUrlResolver.Create(iconPath);

			return iconUrl;
		}

		public IconName GetIconName(ResourceProperties resourceProperties)
		{
			var resourceType = resourceProperties.ResourceType;

			var view = resourceViewIndex[resourceType];
			var iconName = view.IconName(resourceProperties);

			return iconName;
		}

		public IconName GetIconName(Type type)
		{
			var resourceType = type.Name;

			var view = resourceViewIndex[resourceType];
			var iconName = view.IconName(null);

			return iconName;
		}
	}
}
