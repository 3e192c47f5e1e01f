/*
 * Contract for factories that create the name checker used for role names.
 */
namespace ObmeDor.Core.DomainModel.Validation.Role
{
    public interface IRoleNameCheckerFactory
    {
        INameChecker CreateRoleNameChecker();
    }
}
