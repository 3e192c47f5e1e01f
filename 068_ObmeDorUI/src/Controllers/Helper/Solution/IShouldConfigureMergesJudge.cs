/*
 * Declares a single read-only boolean, ShouldConfigureMerges, for implementers to supply.
 */
using GarmeFen.Core.Settings;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public interface IShouldConfigureMergesJudge
{
    bool ShouldConfigureMerges { get; }
}
