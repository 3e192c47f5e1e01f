/*
 * Disposable database monitor with Start to begin monitoring and CheckNow for an immediate check.
 */
using System;

namespace GarmeFen.Portal.Helpers
{
    public interface IAppDatabaseMonitor : IDisposable
    {
        void Start();
        void CheckNow();
    }
}
