/*
 * Presents a job that checks whether a cube needs republishing as a leaf in the job tree. It
 * reports the job's exception and, separately, a warning when republishing is needed.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class CheckCubeStatusJobViewModel : JobViewModel
    {
        private readonly CheckCubeNeedsRepublishingJob job;

        public CheckCubeStatusJobViewModel(CheckCubeNeedsRepublishingJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            this.job = job;
        }

        public override String Id
        {
            get
            {
                // Id is the runtime type name, so every instance of this class shares one Id.
                return GetType().ToString();
            }
        }

        public override Enum Code
        {
            get
            {
                return ProcessModelJobCode.CheckCubeStatus;
            }
        }

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // The two checks are independent: a job that has an exception and also has
                // NeedsRepublishing set yields two messages, the exception first.
                if (job.Exception != null) {
                    yield return new JobExceptionViewModel(job.Exception, Id);
                }

                if (job.NeedsRepublishing) {
                    // The message Id is this node's Id plus a fixed suffix, which keeps it
                    // distinct from the exception message that reuses Id itself.
                    yield return new JobMessageViewModel
                        (Id + "NeedsRepublishingMessage",
                         new JobMessage
                             (JobMessageType.Warning,
                              ProcessingJobText.CubeNeedsRepublishing));
                }
            }
        }
    }
}
