/*
 * Presents the job that clears user reporting calculations as a job view model with a fixed
 * caption and job code. It also shows one information message that describes the removal of those
 * calculations.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Localization;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
	public class ClearUserReportingCalculationsJobViewModel : JobViewModel
	{
		public ClearUserReportingCalculationsJobViewModel(IClearUserReportingCalculationsJob job, ITimeFormatter timeFormatter)
			: base(job, timeFormatter)
		{
		}

		public override IStringFormatArguments CaptionArguments => new StringFormatArguments(ProcessModelJobCodeText.ProcessModelJobCode_UserReportingCalculations);

		public override Enum Code => ProcessModelJobCode.UserReportingCalculations;

		/// <summary>
		/// A new message node is built on every read. Its id is Id plus a fixed suffix, and because
		/// Id is only the type name, two instances of this view model would produce the same
		/// message id.
		/// </summary>
		public override IEnumerable<IJobMessageViewModelTreeNode> Messages
			=> new[] { new JobMessageViewModel(Id + "MESSAGE", new JobMessage(JobMessageType.Information, ProcessModelJobCodeText.ProcessModelJobCode_RemoveUserReportingCalculations)) };

		public override string Id => GetType().ToString();
	}
}
