/*
 * Reads an application pool's run state without letting failures escape. Any exception thrown by
 * the State getter becomes ObjectState.Unknown.
 */
using System;
using Microsoft.Web.Administration;

namespace Pelvazo.IisManager
{
    public static class ApplicationPoolExtensions
    {
        public static ObjectState GetStateSafe(this ApplicationPool applicationPool)
        {
            try
            {
                return applicationPool.State;
            }
            catch (Exception)
            {
                return ObjectState.Unknown;
            }
        }
    }
}
