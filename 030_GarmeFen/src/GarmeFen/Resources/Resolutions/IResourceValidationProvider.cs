/*
 * Exposes the resource references to validate and whether valid resources are shown too; the
 * interface carries AllowLegacyDeserialization.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Resolutions
{
  [AllowLegacyDeserialization]
  public interface IResourceValidationProvider
  {
    bool DisplayValidResources { get; }
    IEnumerable<IResourceReference> ResourceReferences { get; }
  }
}
