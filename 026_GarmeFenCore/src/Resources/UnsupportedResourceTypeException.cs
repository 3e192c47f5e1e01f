/*
 * Exception whose message names the resource type string that could not be handled.
 */
using System;

namespace GarmeFen.Core.Resources
{
    public class UnsupportedResourceTypeException : Exception
    {
        public UnsupportedResourceTypeException(string resourceType)
            : base("Unsupported resource type: " + resourceType)
        {
            
        }
    }
}
