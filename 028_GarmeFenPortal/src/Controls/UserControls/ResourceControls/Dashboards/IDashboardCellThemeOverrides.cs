/*
 * Lists the theme overrides that apply to one dashboard cell, identified by its Guid, as a
 * sequence of ITheme.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public interface IDashboardCellThemeOverrides
    {
        IEnumerable<ITheme> ForCell(Guid cellId);
    }
}
