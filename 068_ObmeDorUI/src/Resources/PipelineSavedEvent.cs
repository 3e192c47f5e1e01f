/*
 * Client event raised when a pipeline is saved; it adds the pipeline's domain id to the resource
 * and model resource ids passed to the base event.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.UI.Controllers.Helper;

namespace ObmeDor.UI.Resources
{
	[UsedInTypeScript]
	public class PipelineSavedEvent : ModelSubResourceEvent
	{
		public PipelineSavedEvent(Guid resourceId, Guid pipelineId, Guid modelResourceId)
			: base(resourceId, modelResourceId)
		{
			PipelineId = pipelineId;
		}

		public Guid PipelineId { get; }
	}
}
