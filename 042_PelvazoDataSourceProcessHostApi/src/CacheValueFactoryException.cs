/*
 * Exception that carries a message plus a separately supplied type name string, read-only after
 * construction.
 */
using System;

namespace Pelvazo.DataSourceProcess.Host.Api
{
    public class CacheValueFactoryException : Exception
    {
        public string OriginalTypeFullName { get; }

        public CacheValueFactoryException(string message, string originalTypeFullName) : base(message)
        {
            OriginalTypeFullName = originalTypeFullName;
        }
    }
}
