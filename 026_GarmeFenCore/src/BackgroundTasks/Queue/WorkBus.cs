using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Persistence;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Core.BackgroundTasks.Queue
{
	/// <summary>
	/// The work bus: puts work items on the persisted work queue (where the work pump picks them up) and
	/// cancels tasks by taking their items off the queue and cancelling the token a running item holds.
	/// Written from its callers (068's ModelResource/ModelProcessEnqueuer, 030's PublicationEnqueuer,
	/// 085's BackgroundTasksController, 028's DatabaseConnectionManager). <see cref="Instance"/> is set at
	/// start-up, as <see cref="MessengerFactory.Instance"/> is.
	/// </summary>
	[SingleInstance( As = new[] { typeof( IWorkBus ), typeof( IStartable ) } )]
	public class WorkBus : IWorkBus, IStartable
	{
		public static IWorkBus Instance { get; set; }

		// The start's StartStartables sets Instance, as 068's ProvisionedAnalysisServicesConnectionInfoProvider does its own.
		public void Start() => Instance = this;

		private readonly IWorkQueue _queue;
		private readonly ICancellationTokenManager _tokens;
		private readonly IMessengerFactory _messengers;

		public WorkBus( IWorkQueue queue, ICancellationTokenManager tokens, IMessengerFactory messengers )
		{
			_queue = queue;
			_tokens = tokens;
			_messengers = messengers;
		}

		public EnqueueResult Enqueue( IWorkItem workItem )
		{
			return _queue.Enqueue( new[] { workItem } ).Single();
		}

		public void Enqueue( IEnumerable<IWorkItem> workItems )
		{
			_queue.Enqueue( workItems.ToList() ).ToList();
		}

		public Task Cancel( TaskId taskId )
		{
			_queue.RemoveTaskItems( taskId );
			CancelRunning( taskId );
			return Task.CompletedTask;
		}

		public Task CancelAll()
		{
			foreach( var taskId in _queue.RemoveAllItems().Distinct().ToList() )
			{
				CancelRunning( taskId );
			}
			return Task.CompletedTask;
		}

		private void CancelRunning( TaskId taskId )
		{
			_tokens.CancelTask( taskId );
			_messengers.ForTask( taskId ).Send( new CancellingMessage() );
		}
	}
}
