/*
 * Renders an empty div for a client-side component and tells the page's ScriptManager how to build
 * that component on it. OnPreRender registers the control and its descriptors.
 * GetScriptDescriptors then gives one descriptor bound to the div's ClientID, carrying the
 * template path, the navigation pane setting and the parameters JSON. No script files are
 * referenced.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace GarmeFen.Portal.Controls
{
	internal class AngularBootstrapControl : BaseControl, IScriptControl
	{
		private const string EmptyObjectJson = "{}";

		protected virtual string ParametersJson { get; }
		protected virtual string TemplatePath { get; }

		public AngularBootstrapControl(string templatePath = null, string parametersJson = null)
		{
			ParametersJson = parametersJson;
			TemplatePath = templatePath;
		}

		#region Script Control
		
		public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			var desc = ScriptControlDescriptor;
			
			desc.AddProperty("ViewPath", TemplatePath);
			desc.AddProperty("NavigationPaneConfig", NavigationPaneConfig.ResourceExplorer);

			// Parameters goes through AddScriptProperty, so its text is emitted as script rather
			// than as a quoted string; when no JSON was given, "{}" gives the client an empty
			// object.
			desc.AddScriptProperty("Parameters", ParametersJson ?? EmptyObjectJson);
			
			yield return desc;
		}
		
		protected virtual ExtractableScriptControlDescriptor ScriptControlDescriptor
		{
			get
			{
				// The client type is the runtime type's full name, so a subclass names its own
				// client component.
				return new ExtractableScriptControlDescriptor(GetType().FullName, ClientID);
			}
		}

		protected virtual string ViewStateKey { get; set; }

		public IEnumerable<ScriptReference> GetScriptReferences()
		{
			yield break;
		}

		#endregion
		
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
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "AngularBootstrapControl");

			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.RenderEndTag();
		}
	}
}
