/*
 * Contract for factories that create the name checker used for column names.
 */
namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    public interface ITransformNameCheckerFactory
    {
        INameChecker CreateColumnNameChecker();
    }
}
