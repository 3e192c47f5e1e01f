/*
 * Keeps the DISM API initialised for the object's lifetime, with errors and warnings logged. Each
 * session it opens first cleans up mount points, and Dispose shuts the API down.
 */
using System;
using Microsoft.Dism;

namespace Setup.WindowsFeatures.Dism
{
    public class DismSessionManager : IDisposable
    {
        public DismSessionManager()
        {
            DismApi.Initialize(DismLogLevel.LogErrorsWarnings);
        }

        public DismSession OpenSession()
        {
            DismApi.CleanupMountpoints();

            return DismApi.OpenOnlineSession();
        }

        public void Dispose()
        {
            DismApi.Shutdown();
        }
    }
}
