using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore.JobViewModels;

/// <summary>
/// One message a job reports, with its severity, as shown in the job tree.
/// </summary>
public class JobMessage
{
    public JobMessage(JobMessageType messageType, string message)
    {
        MessageType = messageType;
        Message = message;
    }

    public JobMessageType MessageType { get; }

    public string Message { get; }
}
