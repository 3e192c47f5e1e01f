namespace Pelvazo.Logging
{
    /// <summary>An object that says how it appears in the logs.</summary>
    public interface ILoggable
    {
        LogContent GetLogContent();
    }

    /// <summary>An exception that adds properties of its own to the log event that records it.</summary>
    public interface ILoggableException
    {
        LogProperties GetLogProperties();
    }
}
