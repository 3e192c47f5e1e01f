#region

using GarmeFen.Core;

#endregion

namespace ObmeDor.Core.DomainModel
{
/// <summary>
///   Allows to retrieve the effective time zone id for a model. Works with solution folder merges and falls back to the agent's time zone.
/// </summary>
public interface IEffectiveTimeZoneProvider
{
    /// <summary>
    ///   Gets the effective time zone id.
    /// </summary>
    BclTimeZoneId TimeZoneId(IReadOnlyModel model);
}
}
