/*
 * Bundles saving the model with marking the wizard's model as created. Children yields
 * SaveModelJob first, then a private job that sets ModelWizardResource.ModelCreated to true. The
 * flag job is built once in the constructor from the given wizard resource, and SaveModelJob is
 * exposed so callers can reach the save job directly.
 */
using System.Collections.Generic;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class SaveWizardModelJob : AggregateJob, ISaveWizardModelJob
    {
        private readonly SetModelCreatedJob _setModelCreatedJob;

        public SaveWizardModelJob(SaveModelJob saveModelJob, ModelWizardResource modelWizardResource)
        {
            SaveModelJob = saveModelJob;
            _setModelCreatedJob = new SetModelCreatedJob(modelWizardResource);
        }

        public SaveModelJob SaveModelJob { get; private set; }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.AlwaysContinue;

        /// <summary>
        /// This is an iterator, so the two children are produced in this fixed order on each
        /// enumeration.
        /// </summary>
        protected override IEnumerable<IJob> Children
        {
            get
            {
                yield return SaveModelJob;
                yield return _setModelCreatedJob;
            }
        }

        private class SetModelCreatedJob : Job
        {
            private readonly ModelWizardResource _modelWizardResource;

            public SetModelCreatedJob(ModelWizardResource modelWizardResource)
            {
                _modelWizardResource = modelWizardResource;
            }

            public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.AlwaysContinue;

            protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
            {
                _modelWizardResource.ModelCreated = true;
            }
        }
    }
}
