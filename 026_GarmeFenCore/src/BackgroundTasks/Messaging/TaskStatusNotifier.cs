/*
 * Broadcasts task updates to subscribers through a shared subject; only those subscribed when
 * TaskUpdated runs see the update, and earlier updates are not replayed.
 */
using System;
using Autofac.AttributeExtensions;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace GarmeFen.Core.BackgroundTasks.Messaging
{
	[SingleInstance(As = new []{typeof(ITaskStatusNotifier)})]
	public class TaskStatusNotifier : ITaskStatusNotifier
	{
		private readonly Subject<ITask> _subject = new Subject<ITask>();

		public void TaskUpdated(ITask task)
		{
			_subject.OnNext(task);
		}

		public IObservable<ITask> Observe()
		{
			return _subject;
		}
	}
}
