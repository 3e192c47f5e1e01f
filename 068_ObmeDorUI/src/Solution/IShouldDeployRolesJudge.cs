/*
 * Gives a single boolean on whether roles should be deployed.
 */
namespace ObmeDor.UI.Solution
{
    public interface IShouldDeployRolesJudge
    {
        bool ShouldDeployRoles { get; }
    }
}
