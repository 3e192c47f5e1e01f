/*
 * Carries arbitrary text as a log message and rejects null, so Text is always a string.
 */
using System;
using GarmeFen.Core.BackgroundTasks.Messaging;

namespace GarmeFen.Resources.PublicationRules.Status
{
    public class PublicationTextLogMessage : ILogMessage
    {
        public PublicationTextLogMessage(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            Text = text;
        }

        public string Text { get; }
    }
}
