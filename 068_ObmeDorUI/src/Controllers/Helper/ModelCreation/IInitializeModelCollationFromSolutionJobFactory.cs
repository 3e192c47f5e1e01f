/*
 * Produces an InitializeModelCollationJob without arguments, with the same signature as
 * IInitializeModelCollationJobFactory.
 */
namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public interface IInitializeModelCollationFromSolutionJobFactory
    {
        InitializeModelCollationJob Create();
    }
}
