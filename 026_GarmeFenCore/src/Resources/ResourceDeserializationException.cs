/*
 * A serializable exception that carries only a message, which it passes to the base Exception.
 */
using System;

namespace GarmeFen.Core.Resources
{
    [Serializable]
    public class ResourceDeserializationException : Exception
    {
        public ResourceDeserializationException(string message) :
            base(message)
        {
        }
    }
}
