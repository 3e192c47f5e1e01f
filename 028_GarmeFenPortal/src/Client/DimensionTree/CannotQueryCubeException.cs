/*
 * Exception type that hands its log message and advanced error message unchanged to
 * LocalizedException.
 */
using Pelvazo.Exceptions;

namespace GarmeFen.Portal.Client.DimensionTree;

/// <summary>
/// Adds no members, so callers can catch this case by type alone.
/// </summary>
public class CannotQueryCubeException(string logMessage,
                                      string advancedErrorMessage) : LocalizedException(logMessage, advancedErrorMessage)
{

}
