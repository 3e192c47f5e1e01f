/*
 * Describes the scorecard resource to the portal: its stylesheets, its design user control path,
 * its icon and its menu level. It also offers scorecards as a new or associated report, but only
 * when the legacy scorecards setting is on. Consumer view, save and save-as are always allowed.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.Scorecards;
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Portal;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards
{
	/// <summary>
	/// One shared instance is registered and can be resolved as either view interface.
	/// </summary>
	[SingleInstance(
		typeof(IResourceView),
		typeof(IWebFormsResourceView)
		)]
	public class ScorecardResourceView : InteractiveResourceView<CompositeKpi>, IWebFormsResourceView, IResourceView
	{
		private LegacyScorecards legacyScorecards;

		public ScorecardResourceView( LegacyScorecards legacyScorecards )
		{
			this.legacyScorecards = legacyScorecards;
		}

		public override IEnumerable<string> ResourceStyleSheets
		{
			get { return ScorecardView.StyleSheets; }
		}

		public override bool ConsumerViewSupported
		{
			get { return true; }
		}

		public override string DesignUserControlPath
		{
			get { return ResourceControl.ResourceControlPath("Scorecards/ScorecardView.ascx"); }
		}

		protected override ContentPath DefaultIconPath
		{
			get { return PortalContent.Images_Sprited_scorecard_svg; }
		}

		public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
		{
			get
			{
				// When the setting is off, the iterator yields nothing, so scorecards drop out of
				// resource selection entirely. When it is on, exactly one item is shown for both
				// associating and creating, with sort order 200.
				if ( legacyScorecards.Value )
					yield return new ResourceSelectionItem( this, ResourceCategory.Report, ResourceSelectionDisplayTargets.AssociateWithResource | ResourceSelectionDisplayTargets.NewResource, sortOrder: 200 );
			}
		}

		/// <summary>
		/// Ignores the properties, so every scorecard gets the same icon.
		/// </summary>
		public IconName IconName( ResourceProperties resourceProperties )
		{
			return IconNames.Scorecard;
		}

		public MenuLevel MenuLevel( ResourceProperties resourceProperties )
		{
			// The full qualification is needed because inside this class the name MenuLevel refers
			// to this method, not the type.
			return Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
		}

		public bool CanSave
		{
			get { return true; }
		}

		public bool AllowSaveAs
		{
			get { return true; }
		}
	}
}
