/*
 * A client event that carries the id of the step that changed.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class StepChangedEvent : IClientEvent
    {
        public StepChangedEvent(Guid stepId)
        {
            StepId = stepId;
        }

        public Guid StepId { get; }
    }
}
