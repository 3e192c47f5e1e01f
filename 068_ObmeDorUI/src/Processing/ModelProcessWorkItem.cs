/*
 * Describes one model process request for the work queue: which model, which process
 * configuration, who it runs as, what triggered it and whom to email. The queue-facing members are
 * derived from these. ConflictId is the model id, and CanBeQueuedWith decides whether two requests
 * may sit in the queue together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Processing
{
	public class ModelProcessWorkItem : IWorkItem
	{
		public TimeSpan QueueTimeLimit
		{
			get
			{
				// Minus one millisecond is the value .NET uses for an infinite timeout.
				return TimeSpan.FromMilliseconds( -1 );
			}
		}

		public Guid ConflictId
		{
			get
			{
				return ModelId;
			}
		}

		public Guid ModelId { get; set; }

		public User RunAs { get; set; }

		public XmlSerializableProcessConfiguration ProcessConfiguration { get; set; }

		[CanBeNull]
		public string Trigger
		{
			get
			{
				return TriggerInfo.Description;
			}
		}

		public bool IsScheduled
		{
			get
			{
				return TriggerInfo.Type == TriggerType.Scheduled;
			}
		}

		public WorkItemType WorkItemType
		{
			get
			{
				return WorkItemType.ModelProcess;
			}
		}

		public bool CanBeQueuedWith( IWorkItem obj )
		{
			ModelProcessWorkItem item = obj as ModelProcessWorkItem;
			if ( item == null )
				return true;
			// Only a request for the same model with the same configuration id blocks queuing, and
			// two null ids count as equal. So the same ModelId with both ids null gives false,
			// while a work item of another type always gives true.
			return ( ProcessConfigurationId != item.ProcessConfigurationId ) || ( ModelId != item.ModelId );
		}

		public Guid? ProcessConfigurationId { get; set; }

		public ProcessEmailTrigger EmailOn { get; set; }

		public int Attempts { get; set; }

		public DateTime? FirstRunTime { get; set; }

		public IWorkItemLogInfo LogInfo
		{
			get
			{
				// A new log snapshot is built on every read, with user full names copied out of
				// RunAs and EmailTo.
				return new ModelProcessWorkItemLogInfo( TaskId, ConflictId, ModelId, RunAs?.FullName, TriggerInfo, Attempts, FirstRunTime, ProcessConfigurationId, EmailOn, EmailTo.Select( u => u.FullName ).ToList() );
			}
		}

		public TriggerInfo TriggerInfo { get; set; } = TriggerInfo.Unknown;

		public TaskId TaskId { get; set; } = TaskId.New();

		public List<User> EmailTo { get; set; } = new List<User>();
	}
}
