/*
 * Declares a factory that starts a SolutionUpgradeTelemetrySession for a solution Folder.
 */
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public interface ISolutionUpgradeTelemetrySessionFactory
{
    SolutionUpgradeTelemetrySession StartTracking(Folder solutionFolder);
}
