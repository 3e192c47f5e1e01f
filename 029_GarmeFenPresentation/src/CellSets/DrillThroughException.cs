using Pelvazo.Exceptions;

namespace GarmeFen.Presentation.CellSets
{
    /// <summary>
    /// A drill-through that cannot be prepared (CellSetDrillThrough): the log message and the message shown to the
    /// user (empty when there is none to show). Localized, so CreateDrillThroughResource passes it on.
    /// </summary>
    public class DrillThroughException : LocalizedException
    {
        public DrillThroughException(string logMessage, string advancedErrorMessage) : base(logMessage, advancedErrorMessage)
        {
        }
    }
}
