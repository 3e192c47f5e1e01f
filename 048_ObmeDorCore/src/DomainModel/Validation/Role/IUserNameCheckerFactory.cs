/*
 * Contract for factories that create the name checker used for user names.
 */
namespace ObmeDor.Core.DomainModel.Validation.Role
{
    public interface IUserNameCheckerFactory
    {
        INameChecker CreateUserNameChecker();
    }
}
