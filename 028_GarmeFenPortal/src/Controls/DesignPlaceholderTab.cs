/*
 * Renders one tab of a design placeholder as a span. The span carries guid and tabCaption
 * attributes, an optional 16-pixel augment icon and an HTML-escaped text span. Children and the
 * extra CSS classes are created in CreateChildControls, which Render forces through
 * EnsureChildControls. The tab also registers a client component that receives the tab id, the
 * parent placeholder id, optional extended info and an HTML tooltip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelvazo.Helpers;
using GarmeFen.Portal.Modules;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
	public class DesignPlaceholderTab : WebControl, IScriptControl
	{
		private IContentUrlResolver _urlResolver;

		public string Text { get; set; }
		public string Description { get; set; }

		public Guid TabGuid { get; set; }
		public Guid ParentPlaceholderId { get; set; }

		public bool SuppressTextRotation { get; set; }

		public bool Selected { get; set; }

		public IEnumerable<string> AdditionalCssClasses { get; set; }

		public ContentPath AugmentIconPath { get; set; }

		/// <summary>
		/// Null by default; subclasses can override it to pass data to the client component as
		/// ExtendedInfo.
		/// </summary>
		protected virtual object ExtendedInfo
		{
			get { return null; }
		}

		public DesignPlaceholderTab(string text, string description, Guid tabId, Guid parentPlaceholderId)
		{
			Text = text;
			Description = description;
			TabGuid = tabId;
			ParentPlaceholderId = parentPlaceholderId;
			AdditionalCssClasses = Enumerable.Empty<string>();

			// The server ID comes from a fresh Guid on each construction, so it is unrelated to
			// TabGuid and differs on every request.
			ID = "Tab_" + Pelvazo.Text.ToStringExtensions.ToHexString(Guid.NewGuid());
			AdditionalCssClasses = Enumerable.Empty<string>();
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			GarmeFen.Portal.Modules.FakeInjection.Construct.With<IContentUrlResolver>(urlResolver => _urlResolver = urlResolver);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			EnsureChildControls();
			base.Render(writer);
		}

		protected virtual string TabClass
		{
			// For example, with Selected true and classes "a" and "b" this yields "Tab selected a
			// b"; unselected with no extra classes it yields "Tab " with a trailing space.
			get { return "Tab" + (Selected ? " selected" : "") + " " + AdditionalCssClasses.Join(" "); }
		}

		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			// The class is appended to any existing CssClass; EnsureChildControls builds children
			// once, so the append happens once per instance.
			CssClass += (" " + TabClass);
			Attributes["guid"] = TabGuid.ToString();
			Attributes["tabCaption"] = Text;

			CreateContents();
		}

		protected virtual void CreateContents()
		{
			// Augment image
			if (AugmentIconPath != null)
			{
				var url = _urlResolver.Create(AugmentIconPath);
				var augmentImage = new HtmlImage {Src = url, Width = 16, Height = 16};
				Controls.Add(augmentImage);
			}

			// Text is HTML-escaped before it becomes InnerHtml; an empty Text becomes four
			// non-breaking spaces so the tab still has width.
			var text = Text.IsNotEmpty() ? JavaScriptHelper.EscapeForHtml(Text) : "&nbsp;&nbsp;&nbsp;&nbsp;";
			var contents = new HtmlGenericControl("span") {InnerHtml = text};
			contents.Attributes["class"] = "TabContentText";

			Controls.Add(contents);
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
			ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
		}

		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			AddAttributesToRender(writer);
			// Writes the control's attributes, including id, class, guid and tabCaption, on a span
			// element.
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
		}

		#region IScriptControl Members

		public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			var result = new ExtractableScriptControlDescriptor(typeof(DesignPlaceholderTab).FullName, ClientID);
			result.AddProperty("TabId", TabGuid.ToString());
			result.AddProperty("PlaceholderId", ParentPlaceholderId.ToString());
			result.AddProperty("ExtendedInfo", ExtendedInfo);
			// The description is converted to HTML before it is passed as the client tooltip.
			result.AddProperty("Tooltip", JavaScriptHelper.ToHtml(Description));

			yield return result;
		}

		public IEnumerable<ScriptReference> GetScriptReferences()
		{
			yield break;
		}
		#endregion
	}
}
