/*
 * Plain exception type that carries only a message.
 */
using System;

namespace Pelvazo.Web.Core.Api
{
    public class InvalidApiRouteException : Exception
    {
        public InvalidApiRouteException(string message)
            : base(message)
        {
        }
    }
}
