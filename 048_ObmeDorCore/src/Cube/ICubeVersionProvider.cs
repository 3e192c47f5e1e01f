/*
 * Supplies a loaded CubeVersion and a latest CubeVersion through two parameterless calls.
 */
namespace ObmeDor.Core.Cube
{
    public interface ICubeVersionProvider
    {
        CubeVersion LoadCubeVersion();
        CubeVersion LatestCubeVersion();
    }
}
