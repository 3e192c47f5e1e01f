using System;
using System.Collections.Generic;
using System.Web.UI;

namespace GarmeFen.Portal.Controls.UserControls.Explorer
{
	/// <summary>
	/// Pane content that mounts a client-side React component: its namespaced name and props (JSON)
	/// go to the client control of this class's full type name (written like AngularPaneControl).
	/// </summary>
	public class ReactPaneControl : PanedControl, IScriptControl
	{
		private const string EmptyObjectJson = "{}";

		public string NamespacedComponent { get; set; }

		public string PropsJson { get; set; }

		public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			var desc = new ExtractableScriptControlDescriptor(GetType().FullName, ClientID);
			desc.AddProperty("NamespacedComponent", NamespacedComponent);
			// A script literal; null props become an empty object.
			desc.AddScriptProperty("Props", PropsJson ?? EmptyObjectJson);
			yield return desc;
		}

		public IEnumerable<ScriptReference> GetScriptReferences()
		{
			yield break;
		}

		protected override void OnPreRender(EventArgs e)
		{
			ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
			ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);

			base.OnPreRender(e);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ReactBootstrapView");
			// Marks the div as a container for popups on the client, as the Angular pane does.
			writer.AddAttribute("popup-container", string.Empty);

			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.RenderEndTag();
		}
	}
}
