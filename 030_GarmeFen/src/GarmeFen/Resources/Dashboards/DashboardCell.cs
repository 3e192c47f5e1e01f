/*
 * Describes one dashboard cell's display options and identity. The title is stored through a
 * wrapper object so that XML keeps its whitespace, while JSON and script serializers see only the
 * plain CellTitle string.
 */
using System;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Slicers;
using Pelvazo.Olap.Query;

namespace GarmeFen.Resources.Dashboards
{
  [Serializable]
  public class DashboardCell
  {
    public DashboardCell()
    {
      // Each new cell gets a unique id when it is constructed; XML deserialization can then
      // overwrite it through the public setter.
      InstanceId = Guid.NewGuid();
    }

    [XmlIgnore]
    public string CellTitle
    {
      get => SerializedCellTitle.Value;
      set => SerializedCellTitle.Value = value;
    }

    [XmlElement("CellTitle")]
    [ScriptIgnore]
    [JsonIgnore]
    public SerializableDashboardCellTitle SerializedCellTitle
    {
      // The wrapper is created lazily, so reading or setting CellTitle never meets a null wrapper;
      // a null assigned here is replaced the same way.
      get => _cellTitle ?? (_cellTitle = new SerializableDashboardCellTitle());
      set => _cellTitle = value ?? new SerializableDashboardCellTitle();
    }

    private SerializableDashboardCellTitle _cellTitle;

    public bool CenterHorizontally { get; set; }

    public bool CenterVertically { get; set; }

    public ImageDisplay ImageDisplay { get; set; }

    public int Transparency { get; set; }

    [XmlIgnore]
    public bool HasResource { get; set; }
    
    [XmlIgnore]
    public string ResourceName { get; set; }

    [XmlIgnore]
    public int ExtraPadding { get; set; }

    public Guid InstanceId { get; set; }

    public System.Collections.Generic.List<Guid> SlicerInstanceIds { get; set; } = new System.Collections.Generic.List<Guid>();

    public bool ShowSlicersInline { get; set; } = true;
  }
}
