/*
 * Lets callers ask whether the model has a Tableau connection.
 */
namespace ObmeDor.Core.DomainModel.Dependencies;

public interface IModelHasTableauConnectionJudge
{
    bool HasTableauConnection();
}
