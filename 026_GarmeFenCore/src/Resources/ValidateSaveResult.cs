/*
 * Pairs a save status with an optional message, which defaults to null.
 */
namespace GarmeFen.Core.Resources;

public record ValidateSaveResult(ValidateSaveStatus Status, string Message = null);
