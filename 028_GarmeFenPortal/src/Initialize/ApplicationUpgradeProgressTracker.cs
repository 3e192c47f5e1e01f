using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Initialization;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The start's upgrade progress, kept in memory for the whole application (the upgrade page and the
    /// upgraders share it): the last percentage and message, whether the upgrade failed, and the
    /// application ready (100 %). Reset starts over.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IApplicationUpgradeProgressTracker) })]
    public class ApplicationUpgradeProgressTracker : IApplicationUpgradeProgressTracker
    {
        private readonly object _lock = new object();

        public int PercentComplete { get; private set; }
        public string Message { get; private set; }
        public bool HasFailed { get; private set; }

        public void Update(string message)
        {
            lock (_lock)
                Message = message;
        }

        public void Update(int percentComplete, string message)
        {
            lock (_lock)
            {
                PercentComplete = percentComplete;
                Message = message;
            }
        }

        public void Failed()
        {
            lock (_lock)
                HasFailed = true;
        }

        public void Reset()
        {
            lock (_lock)
            {
                PercentComplete = 0;
                Message = null;
                HasFailed = false;
            }
        }

        public void ApplicationReady(Guid upgradeReportId)
        {
            lock (_lock)
                PercentComplete = 100;
        }
    }
}
