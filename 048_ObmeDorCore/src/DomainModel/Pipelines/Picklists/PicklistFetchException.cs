/*
 * Signals a failed picklist fetch, either with its own message or by wrapping another exception
 * and reusing that exception's message.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Picklists
{
    public class PicklistFetchException : Exception
    {
        public PicklistFetchException(string message) : base(message)
        {
        }

        public PicklistFetchException(Exception inner) : base(inner.Message, inner)
        {
        }
    }
}
