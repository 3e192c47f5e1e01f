/*
 * Represents a successful solution upgrade carrying a message; its log entry is titled "successful
 * result" and has the message attached as a property.
 */
using Pelvazo.Logging;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public class SolutionUpgradeSuccessResponse  : ISolutionUpgradeResponse
{
    public SolutionUpgradeSuccessResponse(string message)
    {
        Message = message;
    }

    public string Message { get; }

    public LogContent GetLogContent()
    {
        var logContent = new LogContent("successful result");

        logContent.Add("Message", Message);

        return logContent;
    }
}
