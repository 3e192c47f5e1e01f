using System.Collections.Generic;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Models;

/// <summary>
/// Client provided information about how the UI should get to the view area for the
/// <see cref="Dashboard"/> resource type.
/// </summary>
public class DashboardViewInfo : ResourceViewInfo<Dashboard>
{
    /// <summary>
    /// The dashboard view sheet is appended before the dashboard print sheet, keeping print rules
    /// after the view rules.
    /// </summary>
    public override IEnumerable<string> PrintStyleSheets =>
        base.PrintStyleSheets.
            Append("GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards.DashboardView.less").
            Append("GarmeFen.Portal.Styles.Print.DashboardPrint.less");
}
