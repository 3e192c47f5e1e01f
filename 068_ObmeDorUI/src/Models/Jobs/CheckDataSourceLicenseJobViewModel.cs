/*
 * Shows the data-source license check as a tree node with the CheckDataSourceLicense code. An
 * exceeded license limit becomes a single error message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    public class CheckDataSourceLicenseJobViewModel : JobViewModel
    {
        private CheckDataSourceLicenseJob _job;

        public CheckDataSourceLicenseJobViewModel(CheckDataSourceLicenseJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _job = job;
        }

        /// <inheritdoc />
        public override string Id
        {
            get { return GetType().ToString(); }
        }

        /// <inheritdoc />
        public override Enum Code
        {
            get { return ProcessModelJobCode.CheckDataSourceLicense; }
        }

        /// <inheritdoc />
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // A message is produced only when the flag equals true; any other value yields an
                // empty sequence.
                if (_job.LicensedDataSourceLimitExceeded == true)
                {
                    // The message Id is this node's Id plus a fixed suffix. The text is the
                    // LicensedDataSourcesQuotaExceeded string from DataSourceText.
                    yield return new JobMessageViewModel($"{Id}LicensedCountExceeded message",
                                                         new JobMessage(Core.Jobs.JobMessageType.Error, DataSourceText.LicensedDataSourcesQuotaExceeded));
                }
            }
        }
    }
}
