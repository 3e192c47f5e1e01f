/*
 * Decides whether a cube server is present: the installation must be licensed for cubes, and the
 * server, whether a state or a configured server, must not be the null cube server.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// Autofac registers this class as a single shared instance, exposed as IHasCubeServerJudge.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IHasCubeServerJudge) })]
    public class HasCubeServerJudge : IHasCubeServerJudge
    {
        private readonly ILicensedForCubeJudge licensedForCubeJudge;

        public HasCubeServerJudge(ILicensedForCubeJudge licensedForCubeJudge)
        {
            this.licensedForCubeJudge = licensedForCubeJudge;
        }

        public bool HasCubeServer(ICubeServerState cubeServer)
        {
            // Because && stops early, an unlicensed installation answers false without calling
            // Match, so an unrecognised server cannot throw here.
            return IsLicensedForCube() && !IsNullCubeServer(cubeServer);
        }

        public bool HasCubeServer(IConfiguredCubeServer cubeServer)
        {
            return IsLicensedForCube() && !IsNullCubeServer(cubeServer);
        }

        private bool IsLicensedForCube()
        {
            return licensedForCubeJudge.IsLicensedForCube();
        }

        private static bool IsNullCubeServer(ICubeServerState cubeServer)
        {
            // Only the no-cube case answers true; all three real server kinds answer false.
            return cubeServer.Match(
                analysisServices: _ => false,
                provisionedAnalysisServices: _ => false,
                azureAnalysisServices: _ => false,
                noCubeServer: _ => true);
        }

        private static bool IsNullCubeServer(IConfiguredCubeServer configuredCubeServer)
        {
            return configuredCubeServer.Match(
                analysisServices: _ => false,
                provisionedAnalysisServices: _ => false,
                azureAnalysisServices: _ => false,
                noCubeServer: _ => true);
        }
    }
}
