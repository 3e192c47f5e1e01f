/*
 * Exception whose message quotes the comma-joined names of unused parameters.
 */
using System;

namespace ObmeDor.Warehouse
{
    public class ParameterNotUsedInQueryException : Exception
    {
        public ParameterNotUsedInQueryException(string parameters) :
            base($"Parameter(s) \"{parameters}\" not used in query.")
        {
        }
    }
}
