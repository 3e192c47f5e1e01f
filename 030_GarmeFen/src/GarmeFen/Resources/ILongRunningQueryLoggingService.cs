/*
 * Logs a query only if it counts as long running, judged from its duration, the cube query timeout
 * and the query details.
 */
using System;

namespace GarmeFen.Resources
{
    public interface ILongRunningQueryLoggingService
    {
        void LogIfLongRunning(TimeSpan queryDuration, int cubeQueryTimeout, CubeQueryDetails cubeQueryResourceMetadata);
    }
}
