using System;
using System.Collections.Generic;
using System.Web.UI;

namespace GarmeFen.Portal.Controls
{
	/// <summary>
	/// Mounts a client-side React component in an empty div: the component's namespaced name and its
	/// props as JSON go to the client control of this class's full type name (written like
	/// AngularBootstrapControl, which hosts Angular views the same way).
	/// </summary>
	public class ReactBootstrapControl : BaseControl, IScriptControl
	{
		private const string EmptyObjectJson = "{}";

		public ReactBootstrapControl()
		{
		}

		public ReactBootstrapControl(string namespacedComponent, string propsJson)
		{
			NamespacedComponent = namespacedComponent;
			PropsJson = propsJson;
		}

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
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ReactBootstrapControl");

			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.RenderEndTag();
		}
	}
}
