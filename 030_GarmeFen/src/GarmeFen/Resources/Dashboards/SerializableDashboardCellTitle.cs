/*
 * Wraps a cell title as XML text with xml:space set to preserve; the setter ignores incoming
 * values, so the attribute never changes.
 */
using System;
using System.Xml.Serialization;

namespace GarmeFen.Resources.Dashboards
{
  [Serializable]
  [XmlRoot]
  public class SerializableDashboardCellTitle
  {
    [XmlAttribute("xml:space")]
    public string Space
    {
      get => "preserve";
      set { }
    }

    [XmlText]
    public string Value { get; set; }
  }
}
