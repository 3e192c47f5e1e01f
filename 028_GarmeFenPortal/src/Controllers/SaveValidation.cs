/*
 * Immutable records carrying a save's validity result and an action with its message.
 */
namespace GarmeFen.Portal.Controllers;

using System;
using Pelvazo.Attributes;

/// <summary>
/// Message and TargetId default to null when omitted.
/// </summary>
[UsedInTypeScript]
public record PreSaveValidation(bool IsValid, string? Message = null, Guid? TargetId = null);

[UsedInTypeScript]
public record SaveValidation(SaveValidationAction Action, string Message);
