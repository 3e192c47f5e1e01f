/*
 * Describes a pane whose content is an Angular-style view. It keeps the template path, parameters
 * JSON, view state key and optional client type, and passes them to a new AngularPaneControl
 * whenever the pane's control is created. Title, image and icon are handled by BaseBootstrapPane.
 */
using System.Web.UI;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Controls
{
	internal class AngularBootstrapPane : BaseBootstrapPane
	{
		private readonly string _parametersJson;
		private readonly string _clientControlType;
		private readonly string _viewStateKey;
		public string TemplatePath { get; }

		/// <summary>
		/// The public form reuses the template path as the legacy pane help tag.
		/// </summary>
		public AngularBootstrapPane(string templatePath, string title, ContentPath imageContentPath, IconName iconName, string viewStateKey, string parametersJson, string clientControlType = null)
			: this(templatePath, title, imageContentPath, iconName, viewStateKey, parametersJson, clientControlType, templatePath)
		{ }

		protected AngularBootstrapPane(string templatePath, string title, ContentPath imageContentPath, IconName iconName, string viewStateKey, string parametersJson, string clientControlType, string legacyPaneHelpTag)
			: base(title, imageContentPath, iconName)
		{
			TemplatePath = templatePath;
			_parametersJson = parametersJson;
			_clientControlType = clientControlType;
			_viewStateKey = viewStateKey;
			LegacyPaneHelpTag = legacyPaneHelpTag;
		}
		
		/// <summary>
		/// The form a fixed pane with no view state key and no parameters calls (WelcomePane,
		/// SettingsDisplay).
		/// </summary>
		public AngularBootstrapPane(string templatePath, string title, ContentPath image, IconName icon)
			: this(templatePath, title, image, icon, null, null)
		{ }

		public override string LegacyPaneHelpTag { get; }

		public override PanedControl CreateControlInstance(TemplateControl container, string id)
		{
			// The container argument is not used and each call builds a fresh control. A null
			// client type lets AngularPaneControl fall back to its own type name.
			return new AngularPaneControl(TemplatePath, _viewStateKey, id, _parametersJson, _clientControlType);
		}
	}
}
