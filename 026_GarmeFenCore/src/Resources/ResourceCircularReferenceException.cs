/*
 * Exception raised for a circular reference, with the offending resource Id in its message.
 */
using System;

namespace GarmeFen.Core.Resources
{
    public class ResourceCircularReferenceException: Exception
    {
        public ResourceCircularReferenceException(Guid resourceId)
            :base($"Circular reference detected for resource with Id {resourceId}")
        { }
    }
}
