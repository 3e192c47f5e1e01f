/*
 * Carries the arguments for a model process run through the background task queue. When CreateTask
 * is called with the queue's id and queued time, it turns them into a ModelProcessTask.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;

namespace ObmeDor.UI.Processing
{
	public class CreateModelProcessMessage : ITaskMessage
	{
		public CreateModelProcessMessage( Guid modelId, string modelName, TriggerInfo triggerInfo, string triggerOptions, Guid? processConfigurationId, string trigger = null)
		{
			_modelId = modelId;
			_modelName = modelName;
			_triggerInfo = triggerInfo;
			_triggerOptions = triggerOptions;
			_processConfigurationId = processConfigurationId;
			_trigger = trigger;
		}

		public ITask CreateTask( TaskId id, DateTime queuedTime )
		{
			// A non-null trigger string wins and is wrapped with type Unknown. Otherwise the given
			// TriggerInfo is used, or TriggerInfo.Unknown if that is null, so a trigger of
			// "Nightly" ignores any TriggerInfo passed in.
			return new ModelProcessTask( id, _modelId, _modelName, queuedTime, _trigger != null ? new TriggerInfo(_trigger, TriggerType.Unknown) : _triggerInfo ?? TriggerInfo.Unknown, _triggerOptions, _processConfigurationId );
		}

		private readonly Guid _modelId;
		private readonly string _modelName;
		private readonly TriggerInfo _triggerInfo;
		private readonly string _trigger;
		private readonly string _triggerOptions;
		private readonly Guid? _processConfigurationId;
	}
}
