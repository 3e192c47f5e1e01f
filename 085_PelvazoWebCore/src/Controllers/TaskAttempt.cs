/*
 * Pairs an attempt number with the job's progress view model.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.BackgroundTasks;

namespace Pelvazo.Web.Core.Controllers;

[UsedInTypeScript]
public record TaskAttempt(int Attempt, IJobProgressViewModel Progress);
