/*
 * A job composed of three exposed sub-jobs: saving the wizard model, configuring the model, and
 * creating the warehouse and cube.
 */
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public interface IInitializeModelJob : IJob
    {
        ISaveWizardModelJob SaveWizardModelJob { get; }
        IConfigureModelJob ConfigureModelJob { get; }
        ICreateWarehouseAndCubeJob CreateWarehouseAndCubeJob { get; }
    }
}
