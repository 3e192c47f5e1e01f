/*
 * Creates an IDisposable for a connection, which the caller disposes when done.
 */
using System;

namespace GarmeFen.Core.Persistence.Sql.Configuration
{
    public interface IImpersonationContextFactory
    {
        IDisposable Create(SqlServerConnectionInfo connectionInfo);
    }
}
