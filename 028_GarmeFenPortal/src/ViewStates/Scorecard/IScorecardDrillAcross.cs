/*
 * Prepares a drill-across target resource from a scorecard node, under the target's view state
 * key.
 */
using System;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates.Scorecard
{
    public interface IScorecardDrillAcross
    {
        void PrepareDrillAcrossResource(Guid sourceNodeId, Guid drillTargetId, ViewStateKey drillTargetViewStateKey);
    }
}
