/*
 * Extends the cell set option provider for drill-through cell sets. It always reports visual
 * column summaries as on. It adds editing controls to the base Data ribbon tab, but only for users
 * who can edit: a max-results spinner seeded from the drill-through query's MaxRows, and, outside
 * the new UI, a button to clear columns.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
  using GarmeFen.Core.Security;
  using GarmeFen.Portal;
  using GarmeFen.Portal.ClientControls.Ribbon;
  using SpinEdit = GarmeFen.Portal.ClientControls.Ribbon.SpinEdit;
  using GarmeFen.Portal.Controls.UserControls;
  using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
  using GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets;
  using GarmeFen.Portal.OptionItemTypes.Data;
  using GarmeFen.Resources.CellSets;
  using Pelvazo.Reflection;
  using Pelvazo.UI.OptionItems;
  using Pelvazo.Utilities;
  using Pelvazo.Web.Core.Api;

  /// <summary>Drill through cellset option provider.</summary>
  public class DrillThroughOptionProvider:CellSetOptionProvider
  {
    /// <summary>Default constructor.</summary>
    /// <param name="resource">CellSet resource.</param>
    /// <param name="urlResolver">Url resolver.</param>
    /// <param name="viewState">View State.</param>
    /// <param name="profile">Organization scoped profile.</param>
    ///  <param name="copilotAccess">Copilot Access Levels</param>
    public DrillThroughOptionProvider(CellSetResource resource,IUrlResolver urlResolver,Pelvazo.Web.Core.Resources.IViewState viewState,Core.Security.IOrganizationScopedProfile profile,Core.Copilot.ICopilotAccessLevels copilotAccess):base(resource,urlResolver,viewState,profile,copilotAccess)
    {
    }

    /// <summary>A flag indicating whether we should display additional columns to add summary rows and columns.</summary>
    public override bool VisualColumnSummaries{get{return true;}}

    /// <summary>Builds the data Ribbon tab.</summary>
    /// <returns>Ribbon tab definition.</returns>
    protected override RibbonItem DataTab()
    {
      // The base tab keeps its standard items; the controls below are appended to its Items
      // collection.
      var tab=base.DataTab();

      // Read-only users get the base tab unchanged.
      if(CanEdit)
      {
        // The spinner starts at the query's current MaxRows. It accepts whole numbers of at least
        // 1 and steps by 10, so 100 moves to 110 or 90. The cast requires Resource to be a
        // DrillThroughCellSet. SortOrder 16 places it among the tab's other items.
        tab.Items.Add(new SpinEdit(EventHandlerLocation.Client)
        {
          Name=typeof(MaxResults),
          Text=DrillThroughCellSetText.Label_MaxResults,
          ToolTip=DrillThroughCellSetText.ToolTip_MaxResults,
          SortOrder=16,
          NumericValue=((DrillThroughCellSet)Resource).DrillThroughQuery.MaxRows,
          Minimum=1,
          Increment=10,
          IntegerOnly=true,
          Size=OptionItemSize.Small,
          Group=GarmeFen.Portal.Controls.UserControls.UserControlText.Group_Data,
        });

        // The Clear Columns button exists only for profiles still on the older UI.
        if(!Profile.IsUsingNewUI())
        {
          // Sort order 42 within the Axes group positions this button.
          tab.Items.Add(new RibbonItem(EventHandlerLocation.Client)
          {
            Name=typeof(ClearColumns),
            SortOrder=42,
            Group=CellSetText.Group_Axes,
            Text=DrillThroughCellSetText.Label_ClearColumns,
            ToolTip=DrillThroughCellSetText.ToolTip_ClearColumns,
            ImageContentPath=PortalContent.Controls_UserControls_ResourceControls_DrillThroughCellSets_ClearColumns_svg,
          });
        }
      }

      return tab;
    }
  }
}
