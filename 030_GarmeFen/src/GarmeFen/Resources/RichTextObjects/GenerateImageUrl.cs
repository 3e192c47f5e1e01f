/*
 * Delegate that maps a resource's Guid to a string, named as an image URL.
 */
namespace GarmeFen.Resources.RichTextObjects
{
  public delegate string GenerateImageUrl(Guid resourceId);
}
