/*
 * Pairs a message text with its JobMessageType. Both are set once in the constructor, since the
 * setters are private.
 */
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Processing.Loader
{
    public class CubeMessage
    {
        public CubeMessage(JobMessageType messageType, string message)
        {
            MessageType = messageType;
            Message = message;
        }

        public JobMessageType MessageType { get; private set; }
        public string Message { get; private set; }
    }
}
