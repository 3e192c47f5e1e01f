namespace GarmeFen.Core.BackgroundTasks
{
    /// <summary>
    /// Server names compared as full DNS host names (028's ServerNameChecker): which machine this
    /// is, and whether a configured name means it.
    /// </summary>
    public interface IServerNameChecker
    {
        bool MatchesThisMachine(string serverName);

        string CurrentMachineName { get; }

        /// <summary>
        /// The server's full host name, or null when it can't be resolved.
        /// </summary>
        string GetNormalizedServerName(string server);
    }
}
