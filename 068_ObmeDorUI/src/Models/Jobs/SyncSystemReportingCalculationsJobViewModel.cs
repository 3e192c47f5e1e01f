/*
 * Presents the system reporting calculation sync as a leaf node with a fixed localized caption
 * argument and a fixed code. It keeps no reference to the job beyond what the base class receives.
 */
using System;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Localization;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class SyncSystemReportingCalculationsJobViewModel : JobViewModel
    {
        public SyncSystemReportingCalculationsJobViewModel(ISyncSystemReportingCalculationsJob job, ITimeFormatter timeFormatter) : base(job, timeFormatter)
        {
        }

        public override IStringFormatArguments CaptionArguments
        {
            get
            {
                return new StringFormatArguments(ProcessModelJobCodeText.ProcessModelJobCode_SystemReportingCalculations);
            }
        }

        public override Enum Code
        {
            get
            {
                return ProcessModelJobCode.SystemReportingCalculations;
            }
        }

        public override string Id
        {
            get
            {
                // Id is the runtime type name, so it is the same for every instance.
                return GetType().ToString();
            }
        }
    }
}
