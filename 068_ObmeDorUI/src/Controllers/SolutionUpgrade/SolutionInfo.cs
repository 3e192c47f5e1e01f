/*
 * Identifies a solution by key and display name; its log entry is titled with the name and carries
 * the key as a property.
 */
using Pelvazo.Logging;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public record SolutionInfo(string SolutionKey, string SolutionName) : ILoggable
{
    public LogContent GetLogContent()
    {
        var logContent = new LogContent(SolutionName);

        logContent.Add("SolutionKey", SolutionKey);

        return logContent;
    }
}
