/*
 * Copies a process artifact from a source model resource to a destination one.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface IModelProcessArtifactCopier
    {
        void CopyArtifact(ModelResource source, ModelResource destination);
    }
}
