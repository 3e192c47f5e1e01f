/*
 * Exception with no message or data, visible only within its assembly.
 */
using System;

namespace GarmeFen.Core.ApiService
{
    class MissingApiServiceSecretException : Exception
    {
        public MissingApiServiceSecretException()
        {
        }
    }
}
