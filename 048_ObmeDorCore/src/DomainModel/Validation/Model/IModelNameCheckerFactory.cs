/*
 * Creates an INameChecker for each kind of name (model, pipeline, relationship, column, role or
 * user); call the method that matches the object being checked.
 */
namespace ObmeDor.Core.DomainModel.Validation.Model
{
    public interface IModelNameCheckerFactory
    {
        INameChecker CreateModelNameChecker();

        INameChecker CreatePipelineNameChecker();

        INameChecker CreateRelationshipNameChecker();

        INameChecker CreateColumnNameChecker();

        INameChecker CreateRoleNameChecker();

        INameChecker CreateUserNameChecker();
    }
}
