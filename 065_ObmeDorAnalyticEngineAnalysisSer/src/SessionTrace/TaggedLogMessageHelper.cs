namespace ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace
{
    /// <summary>
    /// Puts the friendly name of the cube object a trace event is about in front of its job message.
    /// </summary>
    internal static class TaggedLogMessageHelper
    {
        public static string GenerateFormattedTaggedMessage(string tag, string message)
        {
            return "[" + tag + "] " + message;
        }
    }
}
