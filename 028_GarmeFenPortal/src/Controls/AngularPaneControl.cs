/*
 * Server side of a pane whose content is built in the browser: it renders an empty div and,
 * through the page's ScriptManager, attaches a client component to that div. During PreRender the
 * control registers itself. The descriptor it then supplies names the client type and passes the
 * view path, view state key, navigation pane setting and parameters JSON. The pane adds no style
 * sheets or script references and asks for the Home ribbon tab.
 */
using System.Collections.Generic;
using System.Web.UI;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using Pelvazo.Web.Core.StyleSheets;
using IStyleSheet = Pelvazo.Web.Core.StyleSheets.IStyleSheet;

namespace GarmeFen.Portal.Controls
{
	internal class AngularPaneControl : PanedControl, IScriptControl
	{
		private readonly string _templatePath;
		private readonly string _viewStateKey;
		private readonly string _parametersJson;
		private readonly string _clientControlType;
		private const string EmptyObjectJson = "{}";

		public AngularPaneControl(string templatePath, string viewStateKey, string id, string parametersJson, string clientControlType = null)
		{
			_templatePath = templatePath;
			_viewStateKey = viewStateKey;
			ID = id;
			_parametersJson = parametersJson;
			// With no client type given, the runtime type's full name is used, so each subclass
			// maps to its own client component.
			_clientControlType = clientControlType ?? GetType().FullName;
		}

		/// <summary>
		/// The form the Angular-module views (summary, branding) call: the module name is the view
		/// path; no module dependencies are passed on by this version (callers give none).
		/// </summary>
		protected AngularPaneControl(string angularModuleName, string viewStateKey, string id, string parametersJson, IEnumerable<string> angularModuleDependencies)
			: this(angularModuleName, viewStateKey, id, parametersJson)
		{
		}

		#region Script Control

		public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			var desc = new ExtractableScriptControlDescriptor(_clientControlType, ClientID);
			desc.AddProperty("ViewPath", _templatePath);
			desc.AddProperty("ViewStateKey", _viewStateKey);
			desc.AddProperty("NavigationPaneConfig", NavigationPaneConfig.ResourceExplorer);
			
			// AddScriptProperty sends the text as script, not as a quoted string, so the "{}"
			// fallback gives the client an empty object when no parameters were supplied.
			desc.AddScriptProperty("Parameters", _parametersJson ?? EmptyObjectJson);
			
			yield return desc;
		}

		public IEnumerable<ScriptReference> GetScriptReferences()
		{
			yield break;
		}

		#endregion

		#region Content Manager

		public override IEnumerable<IStyleSheet> ContentStyleSheets
		{
			get { yield break; }
		}

		#endregion

		#region Ribbon Manager

		protected override System.Type PreferredRibbonTab
		{
			get { return typeof(Home); }
		}

		#endregion

		protected override void OnPreRender(System.EventArgs e)
		{
			// GetCurrent returns null when the page has no ScriptManager, so this control needs
			// one on the page.
			ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
			ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
			
			base.OnPreRender(e);
		}
		
		protected override void Render(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "AngularBootstrapView");
			writer.AddAttribute("popup-container", string.Empty);

			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.RenderEndTag();
		}
	}
}
