/*
 * Turns a calculation expression change on one column of a step into a
 * CalculationExpressionChangedEvent. The event carries the step's id and the column id and is sent
 * through the injected view-state message sender.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Commands;
using Pelvazo.Web.Core.ClientMessaging;

namespace ObmeDor.UI.Helper
{
    public class CalculationExpressionChangedNotifier : ICalculationExpressionChangedNotifier
    {
        private readonly IViewStateMessageSender messageSender;

        public CalculationExpressionChangedNotifier(IViewStateMessageSender messageSender)
        {
            this.messageSender = messageSender;
        }

        public void Raise(IStep step, ColumnId columnId)
        {
            messageSender.SendEvent(new CalculationExpressionChangedEvent(step.Id, columnId));
        }
    }
}
