/*
 * Holds a dashboard's own theme and the theme reference applied to cells by default. Each property
 * starts as a new, non-null instance.
 */
using System;

using GarmeFen.Core.Resources;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Resources.Dashboards
{
  [Serializable]
  public class DashboardAppearance
  {
    public ResourceReference<Theme> Theme { get; set; }
      = new ResourceReference<Theme>(new Theme());

    public ThemeReference DefaultCellTheme { get; set; } = new ThemeReference();
  }
}
