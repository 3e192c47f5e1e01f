using GarmeFen.Core.Localization;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    /// <summary>
    /// IsNotEmpty for the interface the relationships' descriptions are typed with (026 has it for
    /// LocalizableString only): a string with a non-empty default culture value.
    /// </summary>
    internal static class LocalizableStringExtensions
    {
        public static bool IsNotEmpty(this ILocalizableString value) =>
            value != null && !string.IsNullOrEmpty(value.DefaultCultureValue);
    }
}
