/*
 * Client event that carries the identifier of a pipeline whose analytics were deployed; it exposes
 * only that identifier.
 */
using System;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Controllers.Events
{
    public class PipelineAnalyticsDeployedEvent : IClientEvent
    {
        public PipelineAnalyticsDeployedEvent(Guid pipelineId)
        {
            PipelineId = pipelineId;
        }

        public Guid PipelineId { get; private set; }
    }
}
