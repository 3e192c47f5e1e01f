/*
 * In DEBUG builds only, sleeps the calling thread for a random time under 300 ms, then traces the
 * caller's type and method under "Interleaving" to vary how threads interleave.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace Pelvazo.Threading
{
    public static class InterleavingHelper
    {
        private const int MaxSleepMilliseconds = 300;
        private static readonly Random Random = new Random();
        private static readonly object TraceMutex = new object();

        [Conditional("DEBUG")]
        public static void WaitRandom()
        {
            Thread.Sleep(Random.Next(MaxSleepMilliseconds));
            using (PelvazoLock.Lock(TraceMutex))
            {
                // Skipping one frame makes frame 0 the method that called WaitRandom.
                MethodBase methodBase = new StackTrace(1).GetFrame(0).GetMethod();
                Trace.WriteLine($"{methodBase.DeclaringType.FullName}.{methodBase.Name}", "Interleaving");
            }
        }
    }
}
