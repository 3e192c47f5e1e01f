/*
 * Exception thrown when a resource type cannot hold a blob of the given type; the message names
 * both types.
 */
using System;

namespace ObmeDor.UI.Resources
{
    public class UnsupportedChildBlobTypeException : Exception
    {
        public UnsupportedChildBlobTypeException(Type parent, Type blobType)
            : base($"{parent.Name} does not support children of type '{blobType.Name}'")
        { }
    }
}
