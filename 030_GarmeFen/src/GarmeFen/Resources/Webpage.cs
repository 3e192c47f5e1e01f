/*
 * A resource holding a webpage URL, shown among dashboard items, with its type details supplied by
 * WebpageTypeInfo.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Attributes;

namespace GarmeFen.Resources
{
  [Serializable]
  [DisplayTargets(DisplayTarget.DashboardItems)]
  [ResourceTypeInfo(typeof(WebpageTypeInfo))]
  public class Webpage : Resource
  {
    public string Url { get; set; }
  }
}
