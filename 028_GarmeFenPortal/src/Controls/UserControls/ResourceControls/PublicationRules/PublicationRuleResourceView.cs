/*
 * Describes how publication rule resources appear in the portal: they are editable only in design
 * mode through a fixed user control, with their own style sheets and icon. They are listed under
 * configuration resources and placed at the less-frequent menu level. The properties are constant
 * or rebuilt on each read, so one shared instance can serve every request.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Portal;
using GarmeFen.Portal.Controls;

using GarmeFen.Resources.PublicationRules;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PublicationRules
{
		/// <summary>
		/// Autofac attribute registering one shared instance under both view interfaces.
		/// </summary>
		[SingleInstance( As =  new[] { typeof( IResourceView ), typeof( IWebFormsResourceView ) } )]
		public class PublicationRuleResourceView
		:
				InteractiveResourceView< PublicationRule >, IWebFormsResourceView
		{
				// Inherited from IResourceView  ---------------------------------------------

				public override IEnumerable< string >  ResourceStyleSheets { get { return  PublicationRuleView.StyleSheets; } }
				// Design is the only advertised mode.
				public override IEnumerable< ResourceControlType >  AdvertisedViewModes { get { return  new[] { ResourceControlType.Design }; } }

				public override string  DesignUserControlPath 
				{
						// nameof keeps the file name in step if the view class is renamed.
						get { return  ResourceControl.ResourceControlPath( "PublicationRules/" + nameof( PublicationRuleView ) + ".ascx" ); }
				}

				protected override ContentPath DefaultIconPath {
						get { return  PortalContent.Images_publicationrule_svg; }
				}


				// Saving is permitted for every publication rule.
				public bool CanSave {
						get {
								return  true;
						}
				}

				public bool AllowSaveAs {
						get {
								return  true;
						}
				}

				public override IEnumerable< IResourceSelectionItem > ResourceSelectionItems {
						get {
								// A single selection entry is yielded, offered to all display
								// targets.
								yield return  new ResourceSelectionItem( this, ResourceCategory.Configuration, ResourceSelectionDisplayTargets.All, 70, "p" );
						}
				}

		    #region Implementation of IWebFormsResourceView

		    // The resource properties are ignored, so every rule gets the same icon.
		    public IconName IconName( ResourceProperties resourceProperties )
		    {
		      return Pelvazo.Web.Core.IconNames.PublicationRule;
		    }

		    public Pelvazo.Web.Core.Resources.MenuLevel MenuLevel(ResourceProperties resourceProperties)
		    {
		      return Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
		    }
        #endregion
    }
}
