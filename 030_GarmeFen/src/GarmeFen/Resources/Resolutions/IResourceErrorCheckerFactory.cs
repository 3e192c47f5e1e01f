/*
 * Turns a sequence of resource references into a checker for their errors.
 */
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Resolutions
{
  public interface IResourceErrorCheckerFactory
  {
    IResourceErrorChecker CreateChecker(IEnumerable<IResourceReference> references);
  }
}
