namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// The Teams bot a copilot conversation or AI notification came through (stored as its number with the Teams
    /// conversation, 028). Disabled (the default) means none: the request did not come from Teams. The other
    /// numbers stand for the bot environments whose settings TeamsBotSettings (028) holds; no file names them.
    /// </summary>
    public enum TeamsBotEnvironment
    {
        Disabled = 0
    }
}
