using System;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Represents a message to be logged during a resource upgrade operation.
    /// </summary>
    [Serializable]
    public class UpgradeMessage
    {
        /// <summary>
        /// Lets the message be created empty and filled in through its properties afterwards.
        /// </summary>
        public UpgradeMessage()
        {
            
        }

        /// <summary>
        /// Sets only the text; Id and KbId stay null until assigned.
        /// </summary>
        public UpgradeMessage(string message)
        {
            Message = message;
        }

        /// <summary>Gets or sets the message text.</summary>
        public string Message { get; set; }
        /// <summary>Gets or sets an optional message id.</summary>
        public string Id { get; set; }

        /// <summary>Gets or sets an optional knowledgebase article id.</summary>
        public string KbId { get; set; }
    }
}
