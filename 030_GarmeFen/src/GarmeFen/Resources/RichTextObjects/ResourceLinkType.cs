/*
 * Three kinds of resource link, valued 0 to 2 in declared order.
 */
namespace GarmeFen.Resources.RichTextObjects
{
  public enum ResourceLinkType
  {
    Viewer,
    Portal,
    OpenResource
  }
}
