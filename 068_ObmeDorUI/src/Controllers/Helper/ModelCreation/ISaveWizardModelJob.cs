/*
 * A job that exposes its inner SaveModelJob as a read-only property.
 */
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public interface ISaveWizardModelJob : IJob
    {
        SaveModelJob SaveModelJob { get; }
    }
}
