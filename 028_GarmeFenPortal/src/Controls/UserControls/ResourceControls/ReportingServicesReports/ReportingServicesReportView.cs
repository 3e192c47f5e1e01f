/*
 * Shows a Reporting Services report from a URL and lets the user attach query filters to it. Init
 * binds the option provider, builds the placeholder helper and wires the slicer and parameter
 * panes. The helper's filter sets are copied onto the resource, so validation and later use see
 * them. Loading a report stores the decoded URL on the resource. PopulateControlValues then splits
 * that URL into a page address and a name/value parameter map, both kept in the state pocket, and
 * the client script gets the address of a redirector page.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.QueryParameters.SimpleParameters;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Resources.Query;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Filters;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core.Resources;

using GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportingServicesReports;
using GarmeFen.Portal.Controls.QueryParameters;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportingServicesReports
{
	public class ReportingServicesReportView : InteractiveResourceControl<global::GarmeFen.Resources.ReportingServicesReports.ReportingServicesReport>, IRefreshableView, IExpressionTemplateEditor, IHasPlaceholders
	{
		protected ReportingServicesReportQueryPlaceholderHelper _placeholderHelper;

		internal const string ReportingServicesParametersKey = "ReportingServicesParams";

		internal const string PageAddressKey = "PageAddress";

		internal const string PassThroughParameterKey = "PelvazoPassThrough";

		internal const string ParametersParameterKey = "rc:Parameters";

		internal const string ParametersParameterDefaultValue = "false";

		internal const string CommandParameterKey = "rs:Command";

		internal const string CommandParameterValue = "Render";

		internal const string LinkTargetParameterKey = "rc:LinkTarget";

		internal const string LinkTargetParameterValue = "_blank";

		protected QueryParameterContainer filterPane;

		protected TemplateInstanceStack TemplateInstanceStack;

		protected DesignPlaceholderBin queryPlaceholderBin;

		protected QueryPlaceholder filtersPlaceholder;

		protected TextBox txtReportUrl;

		protected Button loadReportButton;

		public static IEnumerable<string> StyleSheets => Array.Empty<string>();

		public override IEnumerable<string> ResourceStyleSheets => StyleSheets;

		protected override void OnInitSafe(EventArgs e)
		{
			base.OnInitSafe(e);
			MyOptionProvider.Bind(this);
			InitializePlaceholderHelper();
			// On a first load of an interactive view that has no report URL yet, the design
			// placeholders are shown.
			if (base.FirstTimeLoaded && base.ResourceInstance.ReportUrl.IsNullOrEmpty() && DesiredViewMode == ResourceControlType.Interactive)
			{
				base.ControlElementStates.DesignPlaceholdersVisible = true;
			}
			// The slicer pane is set up with an empty slicer list.
			SimpleSlicerController.SetupSlicer(this, filterPane.SimpleSlicer, new GarmeFen.Resources.Slicers.Slicer[0]);
			SimpleParameterController.SetupParameters(this, filterPane.SimpleParameterView);
		}

		private void InitializePlaceholderHelper()
		{
			// A helper tied to the resource, state pocket and template controller is built only on
			// a first load with no helper yet. Otherwise, for example on a later request or a
			// connection change, the helper is rebuilt from the state pocket alone and updates the
			// existing filter placeholder.
			if (base.FirstTimeLoaded && _placeholderHelper == null)
			{
				_placeholderHelper = new ReportingServicesReportQueryPlaceholderHelper(base.ResourceReference, StatePocket, TemplateInstanceStack.Controller);
				_placeholderHelper.AddFilterQueryPlaceholder(filtersPlaceholder);
			}
			else
			{
				_placeholderHelper = new ReportingServicesReportQueryPlaceholderHelper(StatePocket);
				_placeholderHelper.UpdateQueryPlaceholders(filtersPlaceholder);
			}
			// The sets are copied to the resource before the helper gets the resource's current
			// connection. This runs again on each connection change.
			base.ResourceInstance.FilterSets = _placeholderHelper.CopyOfSets;
			_placeholderHelper.Connection = ((Pelvazo.Query.OlapResource)base.ResourceInstance).Connection;
		}

		protected override void OnPreRenderWhenRenderingSafe(EventArgs e)
		{
			base.OnPreRenderWhenRenderingSafe(e);
			// Validation runs only on a first load that has a connection and at least one filter
			// set.
			if (base.FirstTimeLoaded && ((Pelvazo.Query.OlapResource)base.ResourceInstance).Connection != null && base.ResourceInstance.FilterSets.Sets.Any())
			{
				try
				{
					QueryHelper.ValidateSetList(base.ResourceInstance.FilterSets, ((Pelvazo.Query.OlapResource)base.ResourceInstance).Connection);
				}
				catch (QueryPartDiagnosisException diagnosis)
				{
					// A diagnosis is raised as a query error event rather than rethrown, so
					// rendering continues.
					EventManager.Current.InvokeQueryError(this, diagnosis);
				}
			}
		}

		protected void LoadReport_Click(object sender, EventArgs e)
		{
			// The typed URL is decoded before the comparison, so an encoded form of the stored URL
			// does not mark the resource unsaved.
			string reportUrl = HttpUtility.UrlDecode(txtReportUrl.Text);
			if (base.ResourceInstance.ReportUrl != reportUrl)
			{
				((Resource)base.ResourceInstance).MarkAsUnsaved();
			}
			// The URL is stored, and an update requested, even when it is unchanged.
			base.ResourceInstance.ReportUrl = reportUrl;
			this.RequestUpdate();
		}

		protected Dictionary<string, string> ReportingServicesParameters
		{
			get
			{
				Dictionary<string, string> parameters = StatePocket[ReportingServicesParametersKey] as Dictionary<string, string>;
				// Created on first read and stored in the pocket, so later reads through this
				// property return the same dictionary.
				if (parameters == null)
				{
					parameters = new Dictionary<string, string>();
					StatePocket[ReportingServicesParametersKey] = parameters;
				}
				return parameters;
			}
		}

		protected string PageAddress
		{
			get
			{
				return StatePocket[PageAddressKey] as string;
			}
			set
			{
				StatePocket[PageAddressKey] = value;
			}
		}

		public void RefreshDataContent()
		{
			((Resource)base.ResourceInstance).RefreshResourceContent();
			this.RequestUpdate();
		}

		protected override IOptionProvider OptionProvider => MyOptionProvider;

		private ReportingServicesReportViewOptionProvider MyOptionProvider => OptionProviderService.FromStatePocketKey<ReportingServicesReportViewOptionProvider>(StatePocket.StatePocketKey);

		/// <summary>
		/// Parsing happens only for a non-empty URL. Binding placeholders relies on the helper
		/// built during init and happens only in interactive mode.
		/// </summary>
		internal override void PopulateControlValues()
		{
			if (base.ResourceInstance.ReportUrl.IsNotEmpty())
			{
				txtReportUrl.Text = base.ResourceInstance.ReportUrl;
				ExtractStatePocketValues(base.ResourceInstance.ReportUrl);
			}
			if (DesiredViewMode == ResourceControlType.Interactive)
			{
				_placeholderHelper.BindPlaceholders();
			}
		}

		private void ExtractStatePocketValues(string rawUrl)
		{
			// Only the first two '?'-separated parts are read; text after a second '?' is not
			// used.
			string[] urlParts = rawUrl.Split(new char[1]
			{
				'?'
			});
			PageAddress = urlParts[0];
			string queryString = urlParts.Length > 1 ? urlParts[1] : string.Empty;
			// Clearing first stops parameters from an earlier URL from lingering.
			ReportingServicesParameters.Clear();
			// Each match is one &-separated piece. For "a=1&b=2&x", the map gets a=1 and b=2, and
			// the nameless piece "x" is appended to the page address as "?x".
			foreach (Match match in _extractStatePocketRegex.Matches(queryString))
			{
				Group nameGroup = match.Groups["name"];
				string value = match.Groups["value"].Value;
				if (nameGroup.Success)
				{
					ReportingServicesParameters[nameGroup.Value] = value;
					continue;
				}
				PageAddress = PageAddress + "?" + value;
			}
		}

		internal override void ConnectionChanged()
		{
			base.ConnectionChanged();
			InitializePlaceholderHelper();
		}

		/// <summary>
		/// The name is optional text before '=', the value runs up to the next '&amp;', and one
		/// trailing '&amp;' is consumed with the match.
		/// </summary>
		private static readonly Regex _extractStatePocketRegex = new Regex("(?:(?<name>[^=&]+)=)?(?<value>[^&]+)&?", RegexOptions.IgnoreCase | RegexOptions.Compiled);

		protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
		{
			get
			{
				ExtractableScriptControlDescriptor extractableScriptControlDescriptor = new ExtractableScriptControlDescriptor(typeof(ReportingServicesReportView).FullName, base.ClientID);
				// The client script receives the resolved address of the redirector page.
				extractableScriptControlDescriptor.AddProperty("RedirectorPageAddress", ResolveUrl("~/Controls/UserControls/ResourceControls/ReportingServicesReports/RSRedirectorPage.aspx"));
				return extractableScriptControlDescriptor;
			}
		}

		public TemplateInstanceStackController TemplateInstanceStackController => TemplateInstanceStack.Controller;

		public void ExposeFaultyQueryPart(QueryPartDiagnosisException diagnosis)
		{
			// Uses this view's placeholder helper, so the faulty part is shown among its
			// placeholders.
			TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, _placeholderHelper);
		}

		public bool AllowTogglePlaceholders => true;

		public void ToggleShowSlicersInlineHandler(object sender, OptionItemEventArgs args)
		{
			// Flipping the setting notifies listeners of a global options change and marks the
			// resource unsaved.
			base.ResourceInstance.ShowSlicersInline = !base.ResourceInstance.ShowSlicersInline;
			EventManager.Current.InvokeGlobalOptionsChanged(this);
			((Resource)base.ResourceInstance).MarkAsUnsaved();
		}
	}
}
