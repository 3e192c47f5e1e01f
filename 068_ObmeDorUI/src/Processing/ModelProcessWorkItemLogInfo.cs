/*
 * Carries the identifiers, trigger, attempt count and email settings of a model-processing work
 * item as an immutable positional record, exposed through IWorkItemLogInfo.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Pelvazo.Attributes;
using GarmeFen.Core.BackgroundTasks.Queue;
using ObmeDor.Core.DomainModel;



namespace ObmeDor.UI.Processing
{
	/// <summary>
	/// RunAs, FirstRunTime and ProcessConfigurationId may be null, and record equality compares
	/// EmailTo by list reference, not by its contents.
	/// </summary>
	public record ModelProcessWorkItemLogInfo(
		Guid TaskId,
		Guid ConflictId,
		Guid ModelId,
		[CanBeNull] string RunAs,
		TriggerInfo TriggerInfo,
		int Attempts,
		DateTime? FirstRunTime,
		Guid? ProcessConfigurationId,
		ProcessEmailTrigger EmailOn,
		List<string> EmailTo
		) : IWorkItemLogInfo;
}
