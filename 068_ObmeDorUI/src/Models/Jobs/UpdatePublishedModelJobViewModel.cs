/*
 * Presents an UpdatePublishedModelJob to the UI through the JobViewModel base, adding a fixed job
 * code and an id taken from the type.
 */
using System;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.UI.Jobs;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class UpdatePublishedModelJobViewModel : JobViewModel
    {
        public UpdatePublishedModelJobViewModel( UpdatePublishedModelJob job, ITimeFormatter timeFormatter ) : base( (IJob)job, timeFormatter ) { }

        public override string Id
        {
            // The id is the full type name, so every instance of this view model reports the same
            // Id.
            get { return GetType().ToString(); }
        }

        public override Enum Code
        {
            get { return ProcessModelJobCode.UpdatePublishedModel;}
        }
    }
}
