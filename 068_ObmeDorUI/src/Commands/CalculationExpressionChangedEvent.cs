/*
 * Client event naming a step and the output column whose calculation expression changed. The
 * column id is exposed as its string Value.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.Relational;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class CalculationExpressionChangedEvent(Guid stepId, ColumnId outputColumnId) : IClientEvent
    {
        public Guid StepId { get; } = stepId;
        public string OutputColumnId { get; } = outputColumnId.Value;
    }
}
