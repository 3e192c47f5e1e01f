using System;
using GarmeFen.Core.BackgroundTasks;

namespace Pelvazo.Web.Core.Models.BackgroundTasks;

/// <summary>
/// Equality compares all three values; PreviousStatus may be null.
/// </summary>
public record StatusTimeDetails(TimeSpan StatusDuration, DateTime StatusStartTime, TaskStatus? PreviousStatus);
