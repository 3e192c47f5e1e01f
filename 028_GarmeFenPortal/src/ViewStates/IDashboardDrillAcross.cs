/*
 * Prepares a drill-across target resource from a dashboard cell, under a given view state key.
 */
using System;
using GarmeFen.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
    public interface IDashboardDrillAcross
    {
        void PrepareDrillAcrossResource(Guid cellInstanceId, Guid drillTargetId, ViewStateKey viewStateKey);
    }
}
