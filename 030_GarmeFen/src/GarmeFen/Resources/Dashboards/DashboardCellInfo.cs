/*
 * Links a dashboard cell to the resource it shows, together with per-cell filters, slicers, themes
 * and linked resources. The resource-taking constructor decides from the resource's capabilities
 * whether filters and a slicer exist. Resource resolves the reference each time it is read.
 */
using System;
using System.Xml.Serialization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Slicers;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Query.Connections;
using Pelvazo.Olap.Query;

namespace GarmeFen.Resources.Dashboards
{
  [Serializable]
  public class DashboardCellInfo : IDashboardCellInfo
  {
    public DashboardCellInfo()
    {
    }

    public DashboardCellInfo(ResourceReference<Resource> resourceReference)
      : this()
    {
      ResourceReference = resourceReference;

      // Only filterable resources get a filter collection. Among those, resources with cube
      // connections also get a new slicer, unless the resource is itself a Slicer.
      if (Resource is IFilterable)
      {
        Filters = new FilterCollection();

        if (Resource is IHasCubeConnections && !(Resource is Slicer))
        {
          this.Slicers = new ResourceReference<Slicer>(new Slicer());
        }
      }
    }

    #region Properties

    [XmlIgnore]
    public Resource Resource
    {
      get
      {
        // An unusable reference becomes a NullResource built from it, so callers still get an
        // object; a null reference gives null.
        if (ResourceReference != null && !ResourceReference.IsUsable)
        {
          return NullResource.MakeFromResourceReference(ResourceReference);
        }

        return ResourceReference?.ResourceForWrite;
      }
    }

    public ResourceReference<Resource> ResourceReference { get; set; }

    public FilterCollection Filters { get; set; }

    public ResourceReference<Slicer> Slicers { get; set; }

    #endregion

    #region Other Methods & Functions

    public bool IsEmpty => ResourceReference == null;

    public void ClearResourceCache()
    {
      if (ResourceReference != null)
      {
        ResourceReference.RefreshFromPersistence();
      }
    }

    #endregion

    [XmlElement("ThemeReference")]
    public ThemeReference ColorScheme { get; set; } = new ThemeReference();

    [XmlElement("Theme")]
    public ResourceReference<Theme> CellStyles { get; set; } = new ResourceReference<Theme>(new Theme());

    public SerializableUnknownTypeList<IResourceReference> LinkedResources { get; set; }
       = new SerializableUnknownTypeList<IResourceReference>();

    /// <summary>
    /// This shared instance has no resource, so IsEmpty is true. Its properties are settable, so a
    /// change made through it is seen by every user of Empty.
    /// </summary>
    public static DashboardCellInfo Empty { get; } = new DashboardCellInfo();
  }
}
