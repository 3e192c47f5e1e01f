using System.Web.UI;
using GarmeFen.Portal.Controls.UserControls.Explorer;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
	/// <summary>
	/// A pane that mounts a client-side React component (the React counterpart of
	/// AngularBootstrapPane): ResourceLoadManager opens it for the "react" named pane and
	/// SettingsDisplay for React settings pages; both find an open one again by
	/// NamespacedComponent.
	/// </summary>
	internal class ReactBootstrapPane : BaseBootstrapPane
	{
		private readonly string _propsJson;

		public string NamespacedComponent { get; }

		public ReactBootstrapPane(string title, ContentPath imageContentPath, IconName iconName, string namespacedComponent, string propsJson = null)
			: base(title, imageContentPath, iconName)
		{
			NamespacedComponent = namespacedComponent;
			_propsJson = propsJson;
		}

		/// <summary>
		/// The component name doubles as the legacy help tag, as the template path does for
		/// AngularBootstrapPane.
		/// </summary>
		public override string LegacyPaneHelpTag => NamespacedComponent;

		public override PanedControl CreateControlInstance(TemplateControl container, string id)
		{
			return new ReactPaneControl { ID = id, NamespacedComponent = NamespacedComponent, PropsJson = _propsJson };
		}
	}
}
