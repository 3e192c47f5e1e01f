/*
 * Builds a model-configuring job from a read-only list of module names.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public interface IInitializeEmptyModelJobFactory
    {
        IConfigureModelJob CreateJob(IReadOnlyList<string> moduleNames);
    }
}
