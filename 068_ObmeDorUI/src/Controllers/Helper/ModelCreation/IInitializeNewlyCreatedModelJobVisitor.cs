using ObmeDor.UI.Controllers.Helper.Solution;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    /// <summary>
    /// One result per kind of new-model job (the two that InitializeNewlyCreatedModelJobExtensions.Match tells apart).
    /// </summary>
    public interface IInitializeNewlyCreatedModelJobVisitor<out T>
    {
        T Visit(DeploySolutionJob job);

        T Visit(SaveDataSourceJob job);
    }
}
