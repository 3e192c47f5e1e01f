/*
 * Declares a localized exception for drilling, taking a log message and an advanced error message.
 */
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace GarmeFen.Resources.CellSets.Drilling;

public class DrillingException(string logMessage, string advancedErrorMessage) : LocalizedException(logMessage, advancedErrorMessage);
