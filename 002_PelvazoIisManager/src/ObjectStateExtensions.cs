using Microsoft.Web.Administration;

namespace Pelvazo.IisManager
{
    public static class ObjectStateExtensions
    {
        /// <summary>
        /// Transitional states count with their target: Starting is running and Stopping is
        /// stopped.
        /// </summary>
        public static bool IsRunning(this ObjectState objectState)
        {
            return objectState == ObjectState.Started || objectState == ObjectState.Starting;
        }

        public static bool IsStopped(this ObjectState objectState)
        {
            return objectState == ObjectState.Stopped || objectState == ObjectState.Stopping;
        }
    }
}
