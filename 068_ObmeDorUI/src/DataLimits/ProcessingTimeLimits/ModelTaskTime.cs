/*
 * One recorded task run of a model: when it started in UTC and how long it took.
 */
using System;

namespace ObmeDor.UI.DataLimits.ProcessingTimeLimits
{
    public record ModelTaskTime(DateTime StartDateUtc, TimeSpan ProcessingTime);
}
