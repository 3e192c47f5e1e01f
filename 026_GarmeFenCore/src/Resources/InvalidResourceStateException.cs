/*
 * Localized exception for a resource found in an invalid state; it is serializable and keeps the
 * protected serialization constructor so instances can be rebuilt from serialized data.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using Pelvazo.Exceptions;
using Pelvazo.Localization;

namespace GarmeFen.Core.Resources
{
    [Serializable]
    public class InvalidResourceStateException : LocalizedException
    {
        public InvalidResourceStateException()
        {
        }

        /// <summary>
        /// Both strings go to the base constructor unchanged.
        /// </summary>
        public InvalidResourceStateException(string technicalMessage, string advancedMessage)
            : base(technicalMessage, advancedMessage)
        {
        }

        protected InvalidResourceStateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
