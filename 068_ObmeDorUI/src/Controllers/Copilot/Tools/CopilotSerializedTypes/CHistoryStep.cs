/*
 * Record that combines history settings and history reporting settings into one step, passing the
 * string "history" to the CStepDefinition constructor.
 */
namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes
{
    public record CHistoryStep(CHistorySettings HistorySettings, CHistoryReportingSettings HistoryReportingSettings) : CStepDefinition ("history")
    {
        /// <summary>
        /// Both fields are declared non-nullable and are set from the primary constructor; an
        /// object initializer's init accessor can still replace either.
        /// </summary>
        private readonly CHistorySettings _HistorySettings = HistorySettings;
        private readonly CHistoryReportingSettings _HistoryReportingSettings = HistoryReportingSettings;

        public CHistorySettings HistorySettings
        {
            get => _HistorySettings;
            init => _HistorySettings = value;
        }

        public CHistoryReportingSettings HistoryReportingSettings
        {
            get => _HistoryReportingSettings;
            init => _HistoryReportingSettings = value;
        }
    }
}
