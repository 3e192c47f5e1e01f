/*
 * Tracks upgrade progress as a percentage and a message, records failure, can be reset, and
 * signals readiness with an upgrade report id.
 */
using System;

namespace GarmeFen.Core.Initialization;

public interface IApplicationUpgradeProgressTracker
{
    int PercentComplete { get; }
    string Message { get; }
    void Update(string message);
    void Update(int percentComplete, string message);
    void Failed();
    bool HasFailed { get; }
    void Reset();
    void ApplicationReady(Guid upgradeReportId);
}
