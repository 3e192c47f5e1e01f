/*
 * Decorates another measure group updater. Enabling or disabling the measure group is delegated
 * first. Then, if the pipeline has a history step, a StepChangedEvent with that step's id goes out
 * through the view-state message sender.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UI.Commands;
using Pelvazo.Web.Core.ClientMessaging;

namespace ObmeDor.UI.Helper
{
    internal class EventRaisingPipelineMeasureGroupUpdater : IPipelineMeasureGroupUpdater
    {
        private readonly IPipelineMeasureGroupUpdater updater;
        private readonly IViewStateMessageSender messageSender;
        private readonly IHistoryStepProvider historyStepProvider;

        public EventRaisingPipelineMeasureGroupUpdater(IPipelineMeasureGroupUpdater updater,
            IViewStateMessageSender messageSender, IHistoryStepProvider historyStepProvider)
        {
            this.updater = updater;
            this.messageSender = messageSender;
            this.historyStepProvider = historyStepProvider;
        }

        public void EnableMeasureGroup(IPipeline pipeline)
        {
            updater.EnableMeasureGroup(pipeline);
            IfExistsFireHistoryStepChanged(pipeline);
        }

        public void DisableMeasureGroup(IPipeline pipeline)
        {
            updater.DisableMeasureGroup(pipeline);
            IfExistsFireHistoryStepChanged(pipeline);
        }

        /// <summary>
        /// Called only after the inner updater returns, so the event follows the completed change.
        /// When the provider returns null for the pipeline, no event is sent.
        /// </summary>
        private void IfExistsFireHistoryStepChanged(IPipeline pipeline)
        {
            var step = historyStepProvider.GetHistoryStep(pipeline);
            if (step != null) messageSender.SendEvent(new StepChangedEvent(((IStep) step).Id));
        }
    }
}
