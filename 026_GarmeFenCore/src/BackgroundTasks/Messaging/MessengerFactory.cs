using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.BackgroundTasks.Messaging
{
    /// <summary>
    /// A task's messenger sends each message to every registered message handler. <see cref="Instance"/> is the
    /// container's factory, set by the portal at start.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IMessengerFactory) })]
    public class MessengerFactory(IEnumerable<IMessageHandler> messageHandlers) : IMessengerFactory
    {
        public static IMessengerFactory Instance { get; set; }

        public IMessenger ForTask(TaskId taskId) => new Messenger(messageHandlers, taskId);
    }
}
