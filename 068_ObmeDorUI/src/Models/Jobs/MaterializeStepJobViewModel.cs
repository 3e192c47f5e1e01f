/*
 * Presents one step materialization as a job node captioned with the step's name, with at most one
 * message, built from the step job's warehouse exception.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs
{
    public class MaterializeStepJobViewModel : JobViewModel
    {
        private IMaterializeStepJob _materializeStepJob;
        /// <summary>
        /// Id joins the type name with the owning pipeline's Id, not the step's, and the exception
        /// message below reuses it.
        /// </summary>
        public override string Id => GetType().ToString() + _materializeStepJob.Pipeline.Id;
        public override Enum Code => ProcessModelJobCode.MaterializeStep;

        public override IStringFormatArguments CaptionArguments => new StringFormatArguments(_materializeStepJob.Step.Name);

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // The iterator yields nothing when no warehouse exception is set, so the node then
                // shows no messages.
                if (_materializeStepJob.WarehouseException != null)
                {
                    yield return new JobExceptionViewModel(_materializeStepJob.WarehouseException, Id);
                }
            }
        }
    }
}
