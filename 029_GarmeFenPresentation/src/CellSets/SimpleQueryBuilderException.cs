namespace GarmeFen.Presentation.CellSets;

/// <summary>
///     Exception for problems with built <see cref="SimpleQuery" />.
/// </summary>
public class SimpleQueryBuilderException(string logMessage, string advancedErrorMessage)
    : LocalizedException(logMessage, advancedErrorMessage);
