/*
 * One parameterless call that returns a ModelResources snapshot.
 */
namespace ObmeDor.UI.Processing;

public interface IModelResourcesSnapshotter
{
    ModelResources CreateSnapshot();
}
