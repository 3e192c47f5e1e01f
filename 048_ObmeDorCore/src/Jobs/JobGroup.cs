/*
 * Holds the jobs that make up a group, keeping the given list reference as it is.
 */
using System.Collections.Generic;
using Serilog;
using Pelvazo.Primitives;

namespace ObmeDor.Core.Jobs
{
	public class JobGroup : IJobGroup
	{
		public IReadOnlyList<IJob> Jobs { get; }


		public JobGroup(IReadOnlyList<IJob> jobs)
		{
			this.Jobs = jobs;
		}
	}
}
