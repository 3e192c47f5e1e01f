/*
 * Shows the model update job, listing each message the job has collected followed by its
 * exception, if there is one.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
	public class UpdateModelJobViewModel : JobViewModel
	{
		private readonly UpdateModelJob _updateModelJob;

		public UpdateModelJobViewModel(UpdateModelJob job, ITimeFormatter timeFormatter)
			: base(job, timeFormatter)
		{
			_updateModelJob = job;
		}

		public override string Id => GetType().ToString();
		public override Enum Code => ProcessModelJobCode.UpdateModel;

		public override IEnumerable<IJobMessageViewModelTreeNode> Messages
		{
			get
			{
				// This is an iterator, so the job's Messages are read again on each enumeration.
				// Message ids are Id plus the index, so the third message gets the type name
				// followed by 2.
				for (int i = 0; i < _updateModelJob.Messages.Count; i++)
				{
					yield return new JobMessageViewModel(Id + i, _updateModelJob.Messages[i]);
				}

				// The exception node comes after all messages and uses Id without an index suffix.
				if (_updateModelJob.Exception != null)
				{
					yield return new JobExceptionViewModel(_updateModelJob.Exception, Id);
				}
			}
		}
	}
}
