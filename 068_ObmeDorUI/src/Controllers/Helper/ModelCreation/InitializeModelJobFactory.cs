/*
 * Builds initialize-model jobs from injected parts. Each call creates a fresh collation job, and a
 * fresh empty-model job for the given module names. The same save-wizard-model job and
 * warehouse-and-cube job instances injected here go into every job this factory creates.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class InitializeModelJobFactory : IInitializeModelJobFactory
    {
        private readonly IInitializeModelCollationJobFactory initializeModelCollationJobFactory;
        private readonly ISaveWizardModelJob saveWizardModelJob;
        private readonly CreateWarehouseAndCubeJob createWarehouseAndCubeJob;
        private readonly IInitializeEmptyModelJobFactory initializeEmptyModelJobFactory;

        public InitializeModelJobFactory(IInitializeModelCollationJobFactory initializeModelCollationJobFactory,
                                         ISaveWizardModelJob saveWizardModelJob,
                                         CreateWarehouseAndCubeJob createWarehouseAndCubeJob,
                                         IInitializeEmptyModelJobFactory initializeEmptyModelJobFactory)
        {
            this.initializeModelCollationJobFactory = initializeModelCollationJobFactory;
            this.saveWizardModelJob = saveWizardModelJob;
            this.createWarehouseAndCubeJob = createWarehouseAndCubeJob;
            this.initializeEmptyModelJobFactory = initializeEmptyModelJobFactory;
        }

        /// <summary>
        /// Only the empty-model job factory receives moduleNames. The arguments follow the order of
        /// InitializeModelJob's constructor: collation, save, warehouse-and-cube, then empty-model.
        /// </summary>
        public IInitializeModelJob CreateInitializeModelJob(IReadOnlyList<string> moduleNames) =>
            new InitializeModelJob(initializeModelCollationJobFactory.Create(),
                                   saveWizardModelJob,
                                   createWarehouseAndCubeJob,
                                   initializeEmptyModelJobFactory.CreateJob(moduleNames));
    }
}
