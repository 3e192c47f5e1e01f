/*
 * Exception for enum fetch failures; the wrapping constructor reuses the inner exception's
 * message.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Picklists
{
    public class EnumFetchException : Exception
    {
        public EnumFetchException()
            : base("An error occurred while fetching enums")
        { }
        public EnumFetchException(Exception inner)
            : base(inner.Message, inner)
        { }
    }
}
