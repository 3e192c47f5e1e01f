/*
 * Lets an implementer report whether a cube connection supports query processing.
 */
namespace GarmeFen.Core.Resources.DataSources;

public interface ISupportsQueryProcessingService
{
    bool SupportsQueryProcessing(ICubeConnectionInfo cubeConnectionInfo);
}
