/*
 * Renders a bin area with CSS class DesignPlaceholderBin. It holds two 24-pixel images: a bin icon
 * marked to hide while a placeholder is in progress, and a progress indicator. The control
 * registers with the page's ScriptManager, which creates a client component named after this
 * type's full name and bound to its ClientID. The URL resolver is assigned in OnInit and used in
 * RenderContents, so rendering needs init to have run first.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
	public class DesignPlaceholderBin : WebControl, IScriptControl
	{
		private IContentUrlResolver _urlResolver;

		public DesignPlaceholderBin()
		{
			CssClass = "DesignPlaceholderBin";
		}

		protected override void OnInit(System.EventArgs e)
		{
			base.OnInit(e);
			// The resolver is delivered through a callback that stores it in _urlResolver.
			GarmeFen.Portal.Modules.FakeInjection.Construct.With<IContentUrlResolver>(urlResolver => _urlResolver = urlResolver);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			var binImage = new HtmlImage
			{
				Src = _urlResolver.Create(PortalContent.Pages_Images_Bin_svg),
				Attributes = {["class"] = "HideWhenPlaceholderInProgress"}
			};
			binImage.Width = binImage.Height = 24;
			binImage.RenderControl(writer);
			var spinner = new HtmlImage
			{
				Src = _urlResolver.Create(PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_bin_progress_gif),
				Attributes = {["class"] = "PlaceholderProgressIndicator"},
			};
			spinner.Width = spinner.Height = 24;
			spinner.RenderControl(writer);
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			// Registering both the control and its descriptors makes ScriptManager emit the client
			// component created in GetScriptDescriptors.
			ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
			ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
		}

		#region IScriptControl Members

		public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			yield return new ExtractableScriptControlDescriptor(typeof(DesignPlaceholderBin).FullName, ClientID);
		}

		public IEnumerable<ScriptReference> GetScriptReferences()
		{
			// The control adds no script files of its own.
			yield break;
		}
		#endregion
	}
}
