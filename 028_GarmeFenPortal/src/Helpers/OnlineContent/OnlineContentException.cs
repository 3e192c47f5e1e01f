/*
 * Exception type with a message-only constructor and a message-with-inner constructor; the latter
 * keeps the underlying cause.
 */
using System;

namespace GarmeFen.Portal.Helpers.OnlineContent
{
    public class OnlineContentException : Exception
    {
        public OnlineContentException(string message) : base(message) { }
        public OnlineContentException(string message, Exception inner) : base(message, inner) { }
    }
}
