/*
 * Web Forms control for a webpage resource, made of a URL text box, a refresh button and a content
 * frame. Init enables the URL input only for users who can design this resource type and wires
 * client handlers for edits and the Enter key. Populating loads the stored URL and shows it when
 * the resource is persisted. ExecuteUrl accepts only absolute http or https addresses: it sets the
 * frame's src or shows an error and clears the frame.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources;
using Pelvazo.Helpers;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Webpages
{
	public partial class WebpageView : InteractiveResourceControl<Webpage>, IRefreshableView, IHasPlaceholders
	{
		public static IEnumerable<string> StyleSheets
		{
			get { return Array.Empty<string>(); }
		}

		public override IEnumerable<string> ResourceStyleSheets => StyleSheets;

		protected override void OnInitSafe(EventArgs e)
		{
			base.OnInitSafe(e);

			UrlInput.Enabled = SecurityService.CanDesignType(ResourceInstance, User.CurrentUser);

			// Any edit to the URL marks the resource as having unsaved changes on the client.
			UrlInput.Attributes["onchange"] = this.JavaScriptObjectName() + ".markAsUnsavedChanges();";
			// Enter (key code 13) clicks the refresh button on the client. Returning false cancels
			// the key's default action, so the form is not submitted by Enter itself.
			UrlInput.Attributes["onkeydown"] = "if(event.keyCode == 13) { $('#" + ForceRefresh.ClientID + "').click(); return false; }";

			if (FirstTimeLoaded)
			{
				// Set only on the first load, so later postbacks keep whatever placeholder
				// visibility the state already holds.
				ControlElementStates.DesignPlaceholdersVisible =  DesiredViewMode == ResourceControlType.Design;
			}
		}

		protected override void OnPreRenderWhenRenderingSafe(EventArgs e)
		{
			base.OnPreRenderWhenRenderingSafe(e);

			if (UrlInput.Text.IsNullOrEmpty())
			{
				UrlInput.Text = "http://";
			}
		}

		public void RefreshDataContent()
		{
			ExecuteUrl();
		}

		internal override void PopulateControlValues()
		{
			UrlInput.Text = ResourceInstance.Url;

			// Only persisted resources load their page when populated, so a new resource shows an
			// empty frame until refreshed.
			if (ResourceInstance.IsPersisted)
			{
				ExecuteUrl();
			}
		}

		public override void UpdateResource()
		{
			ResourceInstance.Url = UrlInput.Text;
		}

		private void ExecuteUrl()
		{
			// Clears any earlier error so that only the current attempt's message is shown.
			UrlValid.Text = string.Empty;

			try
			{
				Uri uri = new Uri(UrlInput.Text);
				if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
				{
					throw new FormatException(ResourceControlText.Address_InvalidProtocol);
				}
				UrlContent.Attributes["src"] = uri.AbsoluteUri;
			}
			catch (FormatException e)
			{
				// The word "URI" in the message is replaced with the localized URL label, and src
				// is cleared so the frame shows no stale page.
				UrlValid.Text = e.Message.Replace("URI", ResourceControlText.Label_Url);
				UrlContent.Attributes["src"] = string.Empty;
			}

			// An update is requested on success and on failure alike, so the message and the frame
			// re-render.
			this.RequestUpdate();
		}

		protected void ForceRefresh_Click(object sender, EventArgs e)
		{
			ExecuteUrl();
		}

		protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
		{
			get
			{
				ExtractableScriptControlDescriptor scriptControlDescriptor = new ExtractableScriptControlDescriptor(typeof (WebpageView).FullName, ClientID);

				scriptControlDescriptor.AddScriptProperty("RibbonItems", new[] { PelvazoOptionItemBase.OptionId<GarmeFen.Portal.OptionItemTypes.Data.ToggleDesignControls>() }.LegacyToJson());

				return scriptControlDescriptor;
			}
		}

		/// <summary>
		/// Placeholders can be toggled only in design mode, matching the visibility set at first
		/// load.
		/// </summary>
		public bool AllowTogglePlaceholders => DesiredViewMode == ResourceControlType.Design;
	}
}
