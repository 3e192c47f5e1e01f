/*
 * Produces an InitializeModelCollationJob, taking no arguments.
 */
namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public interface IInitializeModelCollationJobFactory
    {
        InitializeModelCollationJob Create();
    }
}
