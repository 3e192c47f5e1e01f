/*
 * Holds a pipeline's identifier, name and description as one immutable value.
 */
using System;

namespace ObmeDor.UI.Controllers.Copilot.Tools;

/// <summary>
/// Two instances are equal when all three values match.
/// </summary>
public record PipelineSummary(Guid ResourceId, string Name, string Description);
