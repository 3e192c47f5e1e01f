/*
 * A job that exposes two sub-jobs: one initializing a newly created model and one creating default
 * roles.
 */
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public interface IConfigureModelJob : IJob
    {
        IInitializeNewlyCreatedModelJob InitializeNewlyCreatedModelJob { get; }
        CreateDefaultRolesJob CreateDefaultRolesJob { get; }
    }
}
