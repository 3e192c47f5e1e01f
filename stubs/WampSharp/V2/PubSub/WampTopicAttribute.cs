// Part of the WampSharp stand-in (not served here): marks a subscriber method as the handler of a topic.
using System;

namespace WampSharp.V2.PubSub
{
    /// <summary>The method receives every event published to <see cref="Topic"/>, its arguments bound to its parameters.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class WampTopicAttribute : Attribute
    {
        public WampTopicAttribute(string topic)
        {
            Topic = topic;
        }

        public string Topic { get; }
    }
}
