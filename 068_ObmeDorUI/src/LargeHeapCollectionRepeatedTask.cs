/*
 * Every hour, asks the runtime for one large-object-heap compaction at the next blocking full
 * collection.
 */
using System;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.Threading;

namespace ObmeDor.UI
{
	[SingleInstance(As = new[] { typeof(IRepeatedTask) })]
	public class LargeHeapCollectionRepeatedTask : IRepeatedTask
	{
		public Task Run(CancellationToken cancellationToken)
		{
			// The runtime resets this to Default after compacting, so each run sets it again;
			// nothing here forces a collection.
			GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
			return Task.CompletedTask;
		}

		public TimeSpan Interval => TimeSpan.FromHours(1d);
	}
}
