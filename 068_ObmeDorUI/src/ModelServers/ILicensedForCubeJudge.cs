/*
 * Reports whether cube use is licensed.
 */
namespace ObmeDor.UI.ModelServers
{
    public interface ILicensedForCubeJudge
    {
        bool IsLicensedForCube();
    }
}
