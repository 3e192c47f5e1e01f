/*
 * Reports that a resource path matches more than one resource, carrying the joined path in its
 * messages.
 */
namespace Pelvazo.Web.Core.Resources
{
  using System.Collections.Generic;
  using GarmeFen.Core.Resources;
  using Pelvazo.Exceptions;
  using Pelvazo.Text;

  public class DuplicateResourcePathException : LocalizedException
  {
    /// <summary>
    /// Segments a, b, c are joined once as "a/b/c" for the plain message and again for the
    /// formatted technical text.
    /// </summary>
    public DuplicateResourcePathException(IReadOnlyCollection<string> resourcePath)
      : base(
        "This path (" + resourcePath.Join("/") + ") corresponds to more than one resource",
        CoreResourceText.Message_DuplicateResourcePathTechnical.FormatWith(resourcePath.Join("/")),
        CoreResourceText.Message_DuplicateResourcePath)
    {
    }
  }
}
