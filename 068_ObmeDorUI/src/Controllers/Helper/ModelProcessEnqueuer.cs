/*
 * Puts a model process work item on the background work bus and sends a CreateModelProcessMessage
 * through the messenger for the item's task only when that enqueue succeeds. The message carries
 * the model id, the given model name, the trigger info, the configuration id and a summary string
 * built from process options derived from the work item.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.BackgroundTasks.Queue;
using ObmeDor.UI.Processing;

namespace ObmeDor.UI.Controllers.Helper
{
    [SingleInstance(As = new[] { typeof(IModelProcessEnqueuer) })]
    public class ModelProcessEnqueuer : IModelProcessEnqueuer
    {
        private IWorkBus _workBus;
        private IMessengerFactory _messengerFactory;
        private IProcessOptionsSummaryFormatter _processOptionsFormatter;
        private IProcessOptionsFactory _processOptionsFactory;

        public ModelProcessEnqueuer(IWorkBus workBus, IMessengerFactory messengerFactory, IProcessOptionsSummaryFormatter processOptionsFormatter, IProcessOptionsFactory processOptionsFactory)
        {
            _workBus = workBus;
            _messengerFactory = messengerFactory;
            _processOptionsFormatter = processOptionsFormatter;
            _processOptionsFactory = processOptionsFactory;
        }

        public void Enqueue(ModelProcessWorkItem workItem, string modelName)
        {
            var messenger = _messengerFactory.ForTask(workItem.TaskId);

            var enqueued = _workBus.Enqueue(workItem);
            // A failed enqueue sends no message and raises nothing, so the caller gets no signal
            // of it from this method.
            if (enqueued.Success)
            {
                messenger.Send(new CreateModelProcessMessage(workItem.ModelId, modelName, workItem.TriggerInfo, this.FormatProcessConfiguration(workItem), workItem.ProcessConfigurationId, null));
            }
        }

        // Derives process options from the work item first, then formats them into the summary
        // text the message carries.
        private string FormatProcessConfiguration(ModelProcessWorkItem workItem)
        {
            return this._processOptionsFormatter.Format(this._processOptionsFactory.CreateFrom(workItem));
        }
    }
}
