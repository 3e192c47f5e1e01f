/*
 * Base for controllers that act on one resource kept in a session state pocket. The resource
 * reference lives in the pocket under a shared key, and ResourceInstance casts its writable
 * resource to T on each read. The theme manager is handed in through a callback when the
 * controller is constructed.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Themes;
using Pelvazo.Query.Filters;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Portal.Modules;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	/// <summary>
	/// Represents a specific resource controller.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class ResourceController<T> : Controller, IResourceController where T : Resource
	{
		protected ResourceController(string statePocketKey) : base(statePocketKey)
		{
			// ThemeManager is set only from this callback, since its setter is private; the second
			// constructor does the same.
			GarmeFen.Portal.Modules.FakeInjection.ForStatePocket(statePocketKey).With<GarmeFen.Resources.Themes.IThemeManager>(delegate(GarmeFen.Resources.Themes.IThemeManager themeManager)
			{
				ThemeManager = themeManager;
			});
		}

		protected ResourceController(string statePocketKey, bool allowInitialize) : base(statePocketKey, allowInitialize)
		{
			GarmeFen.Portal.Modules.FakeInjection.ForStatePocket(statePocketKey).With<GarmeFen.Resources.Themes.IThemeManager>(delegate(GarmeFen.Resources.Themes.IThemeManager themeManager)
			{
				ThemeManager = themeManager;
			});
		}
		/// <summary>
		/// Each read fetches ResourceForWrite again and casts it to T; a resource of another type
		/// throws InvalidCastException.
		/// </summary>
		public T ResourceInstance => (T)(object)ResourceReference.ResourceForWrite;

		public IResourceReference ResourceReference
		{
			get
			{
				return (IResourceReference)StatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey];
			}
			set
			{
				StatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey] = value;
			}
		}

		public Resource GenericResourceInstance => (Resource)(object)ResourceInstance;

		public IThemeManager ThemeManager { get; private set; }

		public virtual IFilterProvider CreateFilterProvider()
		{
			return null;
		}

		/// <summary>
		/// Read from the pocket on each access; the entry must hold a ResourceControlType or the
		/// cast throws.
		/// </summary>
		public ResourceControlType DesiredViewMode => (ResourceControlType)StatePocket["DesiredViewMode"];
	}
}
