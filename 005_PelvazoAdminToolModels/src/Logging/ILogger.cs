namespace Pelvazo.AdminTool.Logging
{
    /// <summary>
    /// The admin tool's log of what a deployment does; the admin tool program hands it in.
    /// </summary>
    public interface ILogger
    {
        void Log(string message);
    }
}
