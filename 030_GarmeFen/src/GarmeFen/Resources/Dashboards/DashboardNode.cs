/*
 * Forms the dashboard layout tree, in which a node may hold a cell and child nodes with relative
 * sizes. Parent is excluded from every serializer, so the written tree has no back-references that
 * would form a cycle.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Pelvazo.Collections.Trees;

namespace GarmeFen.Resources.Dashboards
{
  [Serializable]
  public class DashboardNode : ITreeNode<DashboardNode>
  {
    public DashboardCell Cell { get; set; }

    [ScriptIgnore]
    [JsonIgnore]
    [XmlIgnore]
    public DashboardNode Parent { get; set; }

    public static readonly int DefaultMinimumSize = 64;

    public double Size { get; set; } = 100;

    public double PrintSize { get; set; } = 100;

    public List<DashboardNode> Children { get; set; } = new List<DashboardNode>();

    IEnumerable<DashboardNode> ITreeNode<DashboardNode>.Children => Children;

    public static DashboardNode CreateNewLeafNode()
    {
      // A leaf node carries a new cell with its own fresh InstanceId.
      return new DashboardNode { Cell = new DashboardCell() };
    }
  }
}
