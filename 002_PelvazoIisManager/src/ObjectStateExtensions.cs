/*
 * Sorts IIS object states into running or stopped groups and picks the less healthy of two states
 * by a fixed severity ranking.
 */
using Microsoft.Web.Administration;

namespace Pelvazo.IisManager
{
    public static class ObjectStateExtensions
    {
        /// <summary>
        /// Starting counts as running; Stopped, Stopping and Unknown do not.
        /// </summary>
        public static bool IsRunning(this ObjectState objectState)
        {
            return objectState == ObjectState.Started || objectState == ObjectState.Starting;
        }

        /// <summary>
        /// Stopping counts as stopped; Unknown is neither running nor stopped.
        /// </summary>
        public static bool IsStopped(this ObjectState objectState)
        {
            return objectState == ObjectState.Stopped || objectState == ObjectState.Stopping;
        }

        /// <summary>
        /// The less healthy of two states, from best to worst: Started, Starting, Stopping, Stopped,
        /// Unknown.
        /// </summary>
        public static ObjectState WorstState(this ObjectState objectState, ObjectState otherState)
        {
            // Ties keep objectState. For example, Started.WorstState(Stopping) compares severities
            // 0 and 2 and returns Stopping.
            return Severity(otherState) > Severity(objectState) ? otherState : objectState;
        }

        private static int Severity(ObjectState objectState)
        {
            switch (objectState)
            {
                case ObjectState.Started: return 0;
                case ObjectState.Starting: return 1;
                case ObjectState.Stopping: return 2;
                case ObjectState.Stopped: return 3;
                // Unknown and any value not listed above rank worst, at 4.
                default: return 4;
            }
        }
    }
}
